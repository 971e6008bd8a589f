/*
 * Drives the note form through a Browser on the shared site fixture: it posts buttons and field
 * values, then asserts on the returned HTML, the URL and database rows. Every test starts from
 * NewNote, which opens an empty form from the list. Small helpers use regular expressions to read
 * the visible wizard steps, the shown validators and the disabled inputs from the markup. Tests
 * that need other user or surface settings change them with SQL and restore the seed values in a
 * finally block, so later tests in the site collection find the seed again. A random tag in each
 * procedure name keeps each test's saved notes apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Job tests of the note form: the wizard, the billing parameters and the billing redirect, the surface actions
/// (visibility rules, lookup fields), the validators, the hidden layout toggle, the compare view and the Mediswitch modal.
/// </summary>
[Collection("site")]
public class FormJobTests
{
    /// <summary>
    /// Prefixes of the control names for the general group, the ICD-10 confirmation group and the
    /// modifier confirmation group.
    /// </summary>
    const string G = "GeneralSurgicalNotes_GeneralSurgicalNotesGroup_", I = "ModifierandICD10Confirmation_ICD10Confirmation_", M = "ModifierandICD10Confirmation_ModifierConfirmation_";
    readonly SiteFixture site;
    /// <summary>
    /// Six hex characters per test instance. They go into procedure names so that SQL lookups find
    /// only this test's notes.
    /// </summary>
    readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 6);

    public FormJobTests(SiteFixture site) { this.site = site; }

    /// <summary>
    /// The values a save takes in these tests, keyed by control name: date, place of service, the
    /// given procedure and the primary ICD-10.
    /// </summary>
    static Dictionary<string, string> General(string procedure)
    {
        return new Dictionary<string, string> { [G + "Date"] = "05/03/2026", [G + "PlaceofService"] = "1508", [G + "Procedure"] = procedure, [I + "PrimaryICD10"] = "2001" };
    }

    /// <summary>
    /// Loads the list page and posts its New button, leaving the browser on an empty form.
    /// </summary>
    Browser NewNote()
    {
        var b = new Browser(site);
        b.Get("/");
        b.Post("btnNew");
        return b;
    }

    // The wizard steps the page lists (the li without display: none).
    static string[] Steps(Browser b)
    {
        // Group 1 captures the tab name after _li_f. Group 2 matches only when the li carries
        // display: none, so keeping the matches with an empty group 2 keeps the visible steps.
        return Regex.Matches(b.Html, "<li id=\"[^\"]*_li_f(\\w+)\" class=\"tb-item[^\"]*\"( style=\"display: none\")?>").Cast<Match>().Where(m => m.Groups[2].Value == "").Select(m => m.Groups[1].Value).ToArray();
    }

    /// <summary>
    /// True when any span whose id ends in an underscore followed by the validator name is in the
    /// markup.
    /// </summary>
    static bool Shown(Browser b, string validator) { return Regex.IsMatch(b.Html, "<span[^>]*_" + validator + "\"[^>]*>"); }

    /// <summary>
    /// Takes the first input whose id ends in the given suffix. With no match the value is empty,
    /// which reads as not disabled.
    /// </summary>
    static bool Disabled(Browser b, string id) { return Regex.Match(b.Html, "<input[^>]*_" + id + "\"[^>]*>").Value.Contains("disabled"); }

    [Fact]
    public void WizardStepsThroughTheTabsInOrderFinishesAndCancels()
    {
        string procedure = "Wizard " + tag;
        // The seeded surface is a wizard; it steps for a Researcher (the signed-in user made one for this test).
        site.Sql("UPDATE pal_User SET userType = 3 WHERE recId = 1");
        // The finally puts user type 4 back, so the other tests see the seed's user.
        try
        {
            Browser b = NewNote();
            // Only the first tab is listed at the start, and that step has no Previous button.
            Assert.Equal(new[] { "GeneralSurgicalNotes" }, Steps(b));
            Assert.DoesNotContain("_btnPrevious\"", b.Html);
            // An empty date blocks Next: its required validator shows and the step stays on the
            // first tab.
            b.Post("btnNext", new Dictionary<string, string> { [G + "Date"] = "" });
            Assert.True(Shown(b, "req" + G + "Date"));
            Assert.Equal(new[] { "GeneralSurgicalNotes" }, Steps(b));
            b.Post("btnNext", General(procedure));
            // From here on each step lists one tab, and order collects them to compare with the
            // expected sequence.
            var order = new List<string>(Steps(b));
            // Only the current tab's validators count: an empty date no longer stops Next on the second tab.
            b.Post("btnNext", new Dictionary<string, string> { [G + "Date"] = "" });
            order.AddRange(Steps(b));
            // Posts Next until the button is gone, which marks the last step.
            while (b.Html.Contains("_btnNext\"")) { b.Post("btnNext"); order.AddRange(Steps(b)); }
            // The six tabs after the first make up the seven steps the label reports.
            Assert.Equal(new[] { "ArthroscopyIATab", "ArthroscopySATab", "ArthroscopicProcedures", "OpenSurgery", "SurgicalImages", "BillingParameters" }, order);
            Assert.Contains("(Step 7 of 7)", b.Html);
            // Previous from the last step goes back one tab.
            b.Post("btnPrevious");
            Assert.Equal(new[] { "SurgicalImages" }, Steps(b));
            b.Post("btnNext");
            // Finish shows the completion modal. The saved item is then expected to have
            // isWizardCompleted 1 and lastTabCompleted 0, and the SQL finds it through the note's
            // procedure.
            b.Post("btnFinish");
            Assert.Contains("$('#modCompleteReg').modal();", b.Html);
            Assert.Equal("1|0", site.Sql("SELECT i.isWizardCompleted || '|' || i.lastTabCompleted FROM pal_SurfaceItem i JOIN publ_SurgicalNotes n ON n.itemID = i.recId WHERE n." + G + "Procedure = @p0", procedure));
            b = NewNote();
            // Cancel on a new wizard returns to the list, with no mode in the URL.
            b.Post("btnCancelWizzard");
            Assert.DoesNotContain("mode=", b.Url);
            Assert.Contains("rptSurgicalNotes", b.Html);
        }
        finally { site.Sql("UPDATE pal_User SET userType = 4 WHERE recId = 1"); }
    }

    // Without the wizard the Save validates on the server; on the seeded wizard surface it checks every tab in the browser first (ValidateSurfaceWizardTabs).
    void PlainForm(Action test)
    {
        // Turns the wizard off for surface 2 while the test runs and back on in finally.
        site.Sql("UPDATE pal_Surface SET isWizzard = 0 WHERE recId = 2");
        try { test(); }
        finally { site.Sql("UPDATE pal_Surface SET isWizzard = 1 WHERE recId = 2"); }
    }

    [Fact]
    public void ExternalPrimaryIcd10OpensTheCauseCodeAndRequiresIt()
    {
        PlainForm(() =>
        {
            Browser b = NewNote();
            // The external cause code starts disabled, and posting the primary ICD-10 value 2006
            // enables it.
            Assert.True(Disabled(b, I + "ExternalCauseCode"));
            b.Post(I + "PrimaryICD10", new Dictionary<string, string> { [I + "PrimaryICD10"] = "2006" });
            Assert.False(Disabled(b, I + "ExternalCauseCode"));
            Dictionary<string, string> values = General("External " + tag);
            values[I + "PrimaryICD10"] = "2006";
            // Saving with 2006 and no cause code shows the field's required validator instead of
            // saving.
            b.Post("btnSave", values);
            Assert.True(Shown(b, "req" + I + "ExternalCauseCode"));
            // Choosing 2001 again disables the field, and the next save of the same form stores
            // the note once, as the count of 1 confirms.
            b.Post(I + "PrimaryICD10", new Dictionary<string, string> { [I + "PrimaryICD10"] = "2001" });
            Assert.True(Disabled(b, I + "ExternalCauseCode"));
            b.Post("btnSave");
            Assert.Equal("1", site.Sql("SELECT count(*) FROM publ_SurgicalNotes WHERE " + G + "Procedure = @p0", "External " + tag));
        });
    }

    [Fact]
    public void EmptyOrMalformedDateOrNoPlaceOfServiceStopsTheSave()
    {
        PlainForm(() =>
        {
            // Two attempts. An empty date fires the required validator and a yyyy-MM-dd date fires
            // the format validator. Place of service 0 fires its required validator in both.
            foreach (string date in new[] { "", "2026-03-05" })
            {
                Browser b = NewNote();
                Dictionary<string, string> values = General("Invalid " + tag);
                values[G + "Date"] = date;
                values[G + "PlaceofService"] = "0";
                b.Post("btnSave", values);
                // The page stays on the form, and neither attempt saves, as the final count of 0
                // confirms.
                Assert.Contains("mode=form", b.Url);
                Assert.True(Shown(b, (date == "" ? "req" : "reg") + G + "Date"));
                Assert.True(Shown(b, "req" + G + "PlaceofService"));
            }
            Assert.Equal("0", site.Sql("SELECT count(*) FROM publ_SurgicalNotes WHERE " + G + "Procedure = @p0", "Invalid " + tag));
        });
    }

    [Fact]
    public void ModifierCheckBoxesShowAndClearTheirFields()
    {
        Browser b = NewNote();
        // The assistant panel's div id. Its presence in the markup means the panel is shown.
        string assistant = "divToggleView" + M + "Assistant\"";
        Assert.DoesNotContain(assistant, b.Html);
        // Ticking the assistant-fee modifier shows the assistant panel but not the height panel.
        b.Post(M + "0009AssistantFee20_1453", new Dictionary<string, string> { [M + "0009AssistantFee20_1453"] = "on" });
        Assert.Contains(assistant, b.Html);
        Assert.DoesNotContain("divToggleView" + M + "Heightcm\"", b.Html);
        // Choosing an assistant fills in the registration number and surname. With 1520_MP0789123,
        // the registration number is the part after the underscore, MP0789123.
        b.Post(M + "Assistant", new Dictionary<string, string> { [M + "Assistant"] = "1520_MP0789123" });
        Assert.Equal("MP0789123|Botha", b.Fields()[b.NameOf(M + "RegistrationNumber")] + "|" + b.Fields()[b.NameOf(M + "Surname")]);
        // Unticking hides the panel. Ticking again shows it cleared: assistant 0 and empty texts.
        b.Post(M + "0009AssistantFee20_1453", new Dictionary<string, string> { [M + "0009AssistantFee20_1453"] = "" });
        Assert.DoesNotContain(assistant, b.Html);
        b.Post(M + "0009AssistantFee20_1453", new Dictionary<string, string> { [M + "0009AssistantFee20_1453"] = "on" });
        Assert.Equal("0||", b.Fields()[b.NameOf(M + "Assistant")] + "|" + b.Fields()[b.NameOf(M + "RegistrationNumber")] + "|" + b.Fields()[b.NameOf(M + "Surname")]);
    }

    [Fact]
    public void RedirectToBillingHandsTheAccountAndBillingLinesToTheEnquiryPage()
    {
        string procedure = "Billing " + tag;
        Browser b = NewNote();
        b.Post(I + "PrimaryICD10", new Dictionary<string, string> { [I + "PrimaryICD10"] = "2006" });
        // Ticks the assistant-fee and revision modifiers, each in a postback of its own.
        foreach (string modifier in new[] { "0009AssistantFee20_1453", "0014Revision_1453" })
            b.Post(M + modifier, new Dictionary<string, string> { [M + modifier] = "on" });
        b.Post(M + "Assistant", new Dictionary<string, string> { [M + "Assistant"] = "1519_MP0456789" });
        Dictionary<string, string> values = General(procedure);
        values[I + "PrimaryICD10"] = "2006";
        values[I + "ExternalCauseCode"] = "W01";
        values[G + "AuthorizationNumber"] = "AUTH-9";
        values[G + "ReferringDoctor"] = "Dr R Ref";
        values[G + "ReferringDrPracticeNumber"] = "PR7";
        b.Post("btnSave", values);
        // Appends two tendon entries to the stored cause code text, each ending in ~|~ after the
        // code, so the edit form has two tendon rows to show.
        site.Sql("UPDATE publ_SurgicalNotes SET " + I + "ExternalCauseCode = @p1 WHERE " + G + "Procedure = @p0", procedure, "W01~|~501,0~|~502,0~|~");
        b.Get("/");
        // Finds this note's row prefix in the list so that its edit link can be posted.
        Match row = Regex.Match(b.Html, "_(rptSurgicalNotes\\d*_ctl\\d+)_lbl" + G + "Procedure\">" + procedure + "<");
        b.Post(row.Groups[1].Value + "_lnkEdit");
        Assert.Equal(2, Regex.Matches(b.Html, "_ddTendon\"").Count);
        // Removes the first tendon row while choosing a tendon on the second, which leaves one
        // row.
        b.Post("rptTendons_ctl00_lnkRemoveTendon", new Dictionary<string, string> { ["rptTendons_ctl01_ddTendon"] = "Infraspinatus" });
        Assert.Single(Regex.Matches(b.Html, "_ddTendon\"").Cast<Match>());
        // The billing redirect lands on the enquiry page, which prints the session values it was
        // handed.
        b.Post("BillingParameters_OtherIfApplicable_RedirecttoBillingModule");
        Assert.Equal("/pages/enquiry", b.Url);
        // The fields shared by every billing line, separated by semicolons. The removed tendon
        // appears as REMOVE and the other as the chosen name.
        string line = "0;2026-03-05;W19.9;W01;;AUTH-9;Dr R Ref;PR7;1508;501,REMOVE~|~502,Infraspinatus~|~;";
        // One line per billing code, joined by <br />. The assistant-fee line adds the assistant's
        // registration number and surname, and the revision line and a 0005 line follow.
        Assert.Contains("<td id=\"session_billingLinesSurgicalNotes\">" + line + "0009;MP0456789;Naidoo<br />" + line + "0014<br />" + line + "0005</td>", b.Html);
        Assert.Contains("<td id=\"session_loadType\">Redirected</td>", b.Html);
        // The stored cause code text is rewritten with the same tendon changes.
        Assert.Contains("W01~|~501,REMOVE~|~502,Infraspinatus~|~", site.Sql("SELECT " + I + "ExternalCauseCode FROM publ_SurgicalNotes WHERE " + G + "Procedure = @p0", procedure));
    }

    [Fact]
    public void LookupFieldTakesTheValueOfTheNoteWithTheSameSource()
    {
        // Runs with surface 2 unpublished. The finally restores it and clears the action set on
        // field 317.
        site.Sql("UPDATE pal_Surface SET isPublished = 0 WHERE recId = 2");
        try
        {
            Browser b = NewNote();
            Dictionary<string, string> values = General("Lookup " + tag);
            values[G + "ReferringDrPracticeNumber"] = "PR-" + tag;
            values[G + "ReferringDoctor"] = "Dr L " + tag;
            b.Post("btnSave", values);
            // Gives field 317 a lookup action with field 318 as its source. The second save, which
            // shares the practice number, is expected to replace the typed referring doctor with
            // the first note's.
            site.Sql("UPDATE pal_SurfaceField SET actionType = 1, action = 3, actionSource = 318 WHERE recId = 317");
            b = NewNote();
            values[G + "ReferringDoctor"] = "typed";
            b.Post("btnSave", values);
            Assert.Equal("Dr L " + tag, b.Fields()[b.NameOf(G + "ReferringDoctor")]);
        }
        finally { site.Sql("UPDATE pal_Surface SET isPublished = 1 WHERE recId = 2; UPDATE pal_SurfaceField SET actionType = 0, action = 0, actionSource = 0 WHERE recId = 317"); }
    }

    [Fact]
    public void NoLayoutToggleCompareViewAndMediswitch()
    {
        Browser b = NewNote();
        // This surface offers no layout toggle.
        Assert.DoesNotContain("_chkToggleLayout\"", b.Html);
        // The button's postback opens its modal by script on the returned page.
        b.Post("btnMediswitch");
        Assert.Contains("$('#modMediSwitchMSVSurgicalNotes').modal();", b.Html);
        Assert.Contains("id=\"modMediSwitchMSVSurgicalNotes\"", b.Html);
        b.Post("btnSave", General("Compare " + tag));
        // After the save, the compare link opens the note in view mode, showing its procedure.
        b.Post("lnkCompareView");
        Assert.Contains("mode=view", b.Url);
        Assert.Contains("Compare " + tag, b.Html);
    }
}
