/*
 * Saves a note through the form, reopens it from the list's Edit link and presses the Gerber
 * approach button, which fills the write-up text. Saving the write-up should list a PDF link. The
 * PDF is read from disk with pdftotext and must hold the heading, the primary ICD-10 code and the
 * typed lines. Removing the file must drop the link. PdfConverterTests reuses PdfText to check
 * utils.ConvertHTMLToPDFFile on its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using framework_library;
using Xunit;

/// <summary>
/// Job test of the open-surgery write-up: a saved note's procedure button, its template, the PDF saved to the note's files and removed again.
/// </summary>
[Collection("site")]
public class WriteUpTests
{
    const string G = "GeneralSurgicalNotes_GeneralSurgicalNotesGroup_";
    readonly SiteFixture site;

    public WriteUpTests(SiteFixture site) { this.site = site; }

    [Fact]
    public void WriteUpIsSavedAsPdfListedAndRemoved()
    {
        string procedure = "Write-up " + Guid.NewGuid().ToString("N").Substring(0, 8);
        var b = new Browser(site);
        b.Get("/");
        b.Post("btnNew");
        b.Post("btnSave", new Dictionary<string, string> { [G + "Date"] = "05/11/2026", [G + "PlaceofService"] = "1506", [G + "Procedure"] = procedure, ["ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10"] = "2001" });
        b.Get("/");
        // The procedure goes into the pattern unescaped; it holds only letters, a hyphen, a space
        // and hex digits.
        b.Post(Regex.Match(b.Html, "_(rptSurgicalNotes\\d*_ctl\\d+)_lbl" + G + "Procedure\">" + procedure + "<").Groups[1].Value + "_lnkEdit");

        b.Post("OpenSurgery_OpenSurgeryGroup_OpenSurgery_GerberApproach");
        Assert.Contains("Gerber lift-off assessment", b.Fields()[b.NameOf("txtWriteUp")]);
        b.Post("btnSaveWriteUp", new Dictionary<string, string> { ["txtWriteUp"] = "Anchors: three\nTyped for " + procedure });
        // Each dot matches whichever quote encloses the href. Singleline lets the match reach the
        // file's caption across line breaks.
        Match file = Regex.Match(b.Html, "href=.(/upload/note/\\d+/file/[^']+\\.pdf).[^>]*>.*?Open Surgery Gerber Approach", RegexOptions.Singleline);
        Assert.True(file.Success, "the write-up is not listed");
        // The href is site-relative, so the file lies under the site folder of the repository
        // root.
        string text = PdfText(Path.Combine(site.Root, "site") + file.Groups[1].Value);
        foreach (string s in new[] { "Open Surgery: Gerber Approach", "ICD-10: M75.1", "Anchors: three", "Typed for " + procedure }) Assert.Contains(s, text);

        // ctl00 is the first row of the files repeater, the one file saved here.
        b.Post("rptOpenSurgeryFiles_ctl00_lnkRemoveOpenSurgeryFile");
        Assert.DoesNotContain(file.Groups[1].Value, b.Html);
    }

    /// <summary>
    /// The "-" output argument sends the text to standard output. It is read in full before
    /// WaitForExit so that a full pipe cannot block the child.
    /// </summary>
    internal static string PdfText(string pdf)
    {
        var p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return text;
    }
}

/// <summary>
/// Rule test of the HTML-to-PDF converter (wkhtmltopdf) on a page made here.
/// </summary>
public class PdfConverterTests
{
    [Fact]
    public void ConvertsHtmlToPdfAndFailsWithoutTargetFolder()
    {
        string pdf = Path.Combine(Path.GetTempPath(), "sn-pdf-" + Guid.NewGuid().ToString("N") + ".pdf");
        Assert.True(utils.ConvertHTMLToPDFFile("<html><body><h1>Café note</h1><p>first<br />second</p></body></html>", pdf));
        // \s+ requires the br to separate the lines, and the accented word must come through
        // intact.
        Assert.Matches("Café note\\s+first\\s+second", WriteUpTests.PdfText(pdf));
        File.Delete(pdf);
        // The GUID-named folder does not exist, so the converter must return false; an exception
        // would fail the test.
        Assert.False(utils.ConvertHTMLToPDFFile("<p>x</p>", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "x.pdf")));
    }
}
