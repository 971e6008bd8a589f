/*
 * Fills and saves the note form through the Browser and checks both what the page shows and what
 * publ_SurgicalNotes holds. General gives the values typed on the General tab, NewNote opens a new
 * form and sends the postbacks that must come before those values, Saved adds the save, and Edit
 * reopens a saved note from its list row. Tests that save use their own procedure text, and both
 * the list and the table are searched by that text.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Job tests of the note form: a new note saved from its buttons, an Other answer's reason box over postbacks, loaded back for editing, saved and back to the list, a multi-line box kept over saves.
/// </summary>
[Collection("site")]
public class FormTests
{
    const string G = "GeneralSurgicalNotes_GeneralSurgicalNotesGroup_", I = "ModifierandICD10Confirmation_ICD10Confirmation_", M = "ModifierandICD10Confirmation_ModifierConfirmation_";
    readonly SiteFixture site;

    public FormTests(SiteFixture site) { this.site = site; }

    // What a user types on the General tab (server ID → value; a list's lookup recId, several joined by commas).
    static Dictionary<string, string> General(string procedure)
    {
        // A checkbox is posted as "on". The box keyed with "Text" after a checkbox holds that
        // option's text, which ends up inside the stored medication value.
        return new Dictionary<string, string>
        {
            [G + "Date"] = "03/11/2026", [G + "PlaceofService"] = "1506", [G + "Side"] = "1510", [G + "Procedure"] = procedure, [G + "Position"] = "1512",
            [G + "Anaesthetist"] = "1517", ["reason" + G + "Anaesthetist"] = "Dr Z Guest", [G + "MedicationAdministered_1370"] = "on",
            [G + "MedicationAdministered_1457"] = "on", [G + "MedicationAdministered_1457Text"] = "Ketamine", [G + "AuthorizationNumber"] = "AUTH-77",
            [G + "ReferringDoctor"] = "Dr R Ref", [G + "ReferringDrPracticeNumber"] = "PR123", [I + "PrimaryICD10"] = "2006", [I + "SecondaryICD10"] = "2001,2004",
            [I + "ExternalCauseCode"] = "W19.9XXA", [M + "0009AssistantFee20_1453"] = "on", [M + "Heightcm"] = "181", [M + "Weightkg"] = "90",
            [M + "0018BMI50_1453"] = "on", [M + "0011EmergencyProcedure_1453"] = "on", [M + "TimeInMinutes"] = "45",
        };
    }

    // New from the list; the external ICD-10, the modifiers and the assistant post back first (they open the cause code and the modifiers' fields, and fill the assistant's number).
    Browser NewNote()
    {
        var b = new Browser(site);
        b.Get("/");
        b.Post("btnNew");
        b.Post(I + "PrimaryICD10", new Dictionary<string, string> { [I + "PrimaryICD10"] = "2006" });
        foreach (string modifier in new[] { "0009AssistantFee20_1453", "0018BMI50_1453", "0011EmergencyProcedure_1453" })
            b.Post(M + modifier, new Dictionary<string, string> { [M + modifier] = "on" });
        // The assistant's value joins a lookup recId and a registration number with "_"; the part
        // after the underscore is the number that the saved row and the edit form then hold.
        b.Post(M + "Assistant", new Dictionary<string, string> { [M + "Assistant"] = "1519_MP0456789" });
        return b;
    }

    Browser Saved(string procedure)
    {
        Browser b = NewNote();
        b.Post("btnSave", General(procedure));
        Assert.Contains("your item was created successfully.", b.Html);
        return b;
    }

    static void Edit(Browser b, string procedure)
    {
        b.Get("/");
        Match row = Regex.Match(b.Html, "_(rptSurgicalNotes\\d*_ctl\\d+)_lbl" + G + "Procedure\">" + Regex.Escape(procedure) + "<");
        Assert.True(row.Success, procedure + " is not listed");
        b.Post(row.Groups[1].Value + "_lnkEdit");
        // A list row's edit link must land on the form, which the URL's mode=form shows.
        Assert.Contains("mode=form", b.Url);
    }

    [Fact]
    public void SaveStoresTheNoteAndListsIt()
    {
        Browser b = Saved("Saved note");
        // The form stays open; the Other answer's reason box holds its text and can still be edited.
        string reason = Regex.Match(b.Html, "<input[^>]*_reason" + G + "Anaesthetist\"[^>]*>").Value;
        Assert.Contains("value=\"Dr Z Guest\"", reason);
        Assert.DoesNotContain("disabled", reason);
        // The columns are joined with '|' so one scalar checks them all: one row, the anaesthetist
        // stored as "recId~R~reason", the medication entries, the secondary codes kept as a comma
        // list, the cause code, and the assistant's number and surname from the postback.
        Assert.Equal("1|2026-11-03|1517~R~Dr Z Guest|1370~R~~|~~R~~|~1457~R~Ketamine~|~|2001,2004|W19.9XXA|MP0456789|Naidoo|1453", site.Sql(
            "SELECT count(*) || '|' || date(" + G + "Date) || '|' || " + G + "Anaesthetist || '|' || " + G + "MedicationAdministered || '|' || " + I + "SecondaryICD10 || '|' || "
            + I + "ExternalCauseCode || '|' || " + M + "RegistrationNumber || '|' || " + M + "Surname || '|' || " + M + "0009AssistantFee20 FROM publ_SurgicalNotes WHERE " + G + "Procedure = @p0", "Saved note"));
        b.Post("lnkBack");
        // Back returns to the list, whose URL carries no mode.
        Assert.DoesNotContain("mode=", b.Url);
        Assert.Contains(">Saved note<", b.Html);
    }

    [Fact]
    public void ReasonBoxStaysOpenWhileOtherIsPickedAcrossPostbacks()
    {
        var b = new Browser(site);
        b.Get("/");
        b.Post("btnNew");
        Func<string> reason = () => Regex.Match(b.Html, "<input[^>]*_reason" + G + "Anaesthetist\"[^>]*>").Value;
        // Other was picked in the browser (its script opened the box); another field posts back.
        b.Post(I + "PrimaryICD10", new Dictionary<string, string> { [I + "PrimaryICD10"] = "2006", [G + "Anaesthetist"] = "1517", ["reason" + G + "Anaesthetist"] = "Dr Z Guest" });
        Assert.Contains("value=\"Dr Z Guest\"", reason());
        Assert.DoesNotContain("disabled", reason());
        // A different anaesthetist posted with the next postback must disable the reason box.
        b.Post(M + "0011EmergencyProcedure_1453", new Dictionary<string, string> { [M + "0011EmergencyProcedure_1453"] = "on", [G + "Anaesthetist"] = "1515" });
        Assert.Contains("disabled", reason());
    }

    [Fact]
    public void EditBringsBackEveryValue()
    {
        Browser b = Saved("Edited note");
        Edit(b, "Edited note");
        Dictionary<string, string> fields = b.Fields();
        // Every typed value must come back under its client name; on a mismatch, the message shows
        // the key and the value that was found.
        foreach (var typed in General("Edited note")) Assert.True(typed.Value == fields[b.NameOf(typed.Key)], typed.Key + ": " + fields[b.NameOf(typed.Key)]);
        // Values the assistant postback filled in come back too, although the user never typed
        // them.
        Assert.Equal("MP0456789", fields[b.NameOf(M + "RegistrationNumber")]);
        Assert.Equal("Naidoo", fields[b.NameOf(M + "Surname")]);
    }

    [Fact]
    public void SaveAndBackListsTheChange()
    {
        Browser b = Saved("Note before");
        Edit(b, "Note before");
        // Only the procedure is overwritten; every other field is posted as the form currently
        // holds it.
        b.Post("btnSaveBack", new Dictionary<string, string> { [G + "Procedure"] = "Note after" });
        Assert.DoesNotContain("mode=", b.Url);
        Assert.Contains(">Note after<", b.Html);
        Assert.DoesNotContain(">Note before<", b.Html);
        // Each sum counts the rows whose procedure equals one name, so "0|1" means the note was
        // renamed and not copied.
        Assert.Equal("0|1", site.Sql("SELECT sum(" + G + "Procedure = @p0) || '|' || sum(" + G + "Procedure = @p1) FROM publ_SurgicalNotes", "Note before", "Note after"));
    }

    [Fact]
    public void MultiLineTextStaysAsTypedOverSaves()
    {
        Browser b = NewNote();
        Dictionary<string, string> values = General("Note with drawing notes");
        values["SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes"] = "line one\nline two";
        b.Post("btnSave", values);
        // The second save posts the box exactly as the page rendered it after the first save, so
        // any change the rendering made to the line break would reach the stored value.
        b.Post("btnSave");
        Assert.Equal("line one\nline two", site.Sql("SELECT SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes FROM publ_SurgicalNotes WHERE " + G + "Procedure = @p0", "Note with drawing notes"));
    }
}
