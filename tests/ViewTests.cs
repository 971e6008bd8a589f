/*
 * Drives the site through Browser to check the read-only view of a note. One test saves a note
 * through the New form, opens it from the list's View link and compares each read-only label, then
 * follows Edit to the form and Back to the list. The other inserts a row straight into the
 * database with only the procedure set and checks that the other labels come out empty. Both find
 * their note by a unique procedure name, because every test in the "site" collection shares one
 * running site and one database.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Job tests of the read-only view: a note saved through the form opened from the list's View link, and a note with empty fields.
/// </summary>
[Collection("site")]
public class ViewTests
{
    /// <summary>
    /// Server-ID prefixes of the general group and the ICD-10 confirmation group. They are
    /// prepended both to the keys of posted values and to the names of the lblv labels the view
    /// shows.
    /// </summary>
    const string G = "GeneralSurgicalNotes_GeneralSurgicalNotesGroup_", I = "ModifierandICD10Confirmation_ICD10Confirmation_";
    readonly SiteFixture site;

    public ViewTests(SiteFixture site) { this.site = site; }

    /// <summary>
    /// Reloads the list and presses the View link of the repeater row whose procedure label matches
    /// exactly; the trailing "&lt;" rules out a longer name that merely starts with it. Returns the
    /// same browser so that calls can be chained.
    /// </summary>
    static Browser View(Browser b, string procedure)
    {
        b.Get("/");
        Match row = Regex.Match(b.Html, "_(rptSurgicalNotes\\d*_ctl\\d+)_lbl" + G + "Procedure\">" + Regex.Escape(procedure) + "<");
        Assert.True(row.Success, procedure + " is not listed");
        b.Post(row.Groups[1].Value + "_lnkView");
        Assert.Contains("mode=view", b.Url);
        return b;
    }

    static string Shown(Browser b, string label)
    {
        // The lazy group takes the text up to the first closing span after the label's opening
        // tag.
        Match m = Regex.Match(b.Html, "<span id=\"[^\"]*_lblv" + label + "\"[^>]*>(.*?)</span>");
        Assert.True(m.Success, "no label " + label);
        return WebUtility.HtmlDecode(m.Groups[1].Value);
    }

    [Fact]
    public void ViewShowsTheSavedNoteAndLeadsToFormAndList()
    {
        // The random suffix keeps this note distinct from notes other tests leave in the shared
        // database.
        string procedure = "Viewed " + Guid.NewGuid().ToString("N").Substring(0, 6);
        var b = new Browser(site);
        b.Get("/");
        b.Post("btnNew");
        // Keys are server IDs, which Post maps to posted names. A comma-joined value is split into
        // separate values only when the page's select with that name is multiple.
        b.Post("btnSave", new Dictionary<string, string>
        {
            [G + "Date"] = "03/11/2026", [G + "PlaceofService"] = "1506", [G + "Side"] = "1510", [G + "Procedure"] = procedure, [G + "Anaesthetist"] = "1517",
            ["reason" + G + "Anaesthetist"] = "Dr Z Guest", [G + "MedicationAdministered_1370"] = "on", [G + "MedicationAdministered_1457"] = "on",
            [G + "MedicationAdministered_1457Text"] = "Ketamine", [I + "PrimaryICD10"] = "2001", [I + "SecondaryICD10"] = "2002,2004",
            ["ArthroscopyIATab_Biceps_BicepsDiagnostic_0"] = "1521", ["ArthroscopyIATab_Biceps_BicepsDiagnostic_2"] = "1523",
            ["ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20_1453"] = "on",
        });
        View(b, procedure);
        // The labels are joined in a fixed order, so a failure shows which position differs.
        Assert.Equal("03/11/2026|Outpatient Hospital|Right|Other: Dr Z Guest|Antibiotics, Other: Ketamine|M75.1 Rotator cuff syndrome|M75.4, S46.0|Normal, Partial Tear|Yes", string.Join("|",
            Shown(b, G + "Date"), Shown(b, G + "PlaceofService"), Shown(b, G + "Side"), Shown(b, G + "Anaesthetist"), Shown(b, G + "MedicationAdministered"), Shown(b, I + "PrimaryICD10"),
            Shown(b, I + "SecondaryICD10"), Shown(b, "ArthroscopyIATab_Biceps_BicepsDiagnostic"), Shown(b, "ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20")));
        // In view mode the Edit button must not carry the noShowSurfaceAdd class.
        Assert.DoesNotMatch("id=\"[^\"]*_btnEdit\" class=\"[^\"]*noShowSurfaceAdd", b.Html);
        b.Post("btnEdit");
        Assert.Contains("mode=form", b.Url);
        Assert.Contains("value=\"" + procedure + "\"", b.Html);
        View(b, procedure).Post("lnkBack");
        Assert.DoesNotContain("mode=", b.Url);
    }

    [Fact]
    public void NoteWithEmptyFieldsShowsThemEmpty()
    {
        string procedure = "Empty " + Guid.NewGuid().ToString("N").Substring(0, 6);
        // Both inserts run in one command on one connection, so last_insert_rowid() gives the note
        // the new surface item's id.
        site.Sql("INSERT INTO pal_SurfaceItem (surfaceId, createdBy, dateCreated, isActive) VALUES (2, 1, '2026-11-03 10:00:00', 1);"
            + "INSERT INTO publ_SurgicalNotes (itemID, surfaceId, isActive, " + G + "Procedure) VALUES (last_insert_rowid(), 2, 1, @p0);", procedure);
        var b = View(new Browser(site), procedure);
        // Six empty labels after the procedure give six separators.
        Assert.Equal(procedure + "||||||", string.Join("|", Shown(b, G + "Procedure"), Shown(b, G + "Date"), Shown(b, G + "Side"), Shown(b, G + "Anaesthetist"),
            Shown(b, G + "MedicationAdministered"), Shown(b, I + "SecondaryICD10"), Shown(b, "ArthroscopyIATab_Biceps_BicepsDiagnostic")));
    }
}
