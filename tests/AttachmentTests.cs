/*
 * Drives the site through a Browser to check notes, attachments and the surgical drawing end to
 * end, then checks the results in the database through site.Sql and on disk. Each test first
 * creates its own item with Saved, whose procedure text carries the tag, and Row then finds that
 * item's list row by that text. Pages are reached by posting server IDs in the order the page
 * needs: a row's link opens its panel before the grid link or Upload posts to it. Upload builds
 * the multipart body itself and writes the reply back into the Browser's Url and Html, so later
 * Get and Post calls continue from that page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Job tests of the notes, the attachments and the surgical image of a note made through the form, from the list, the form and the view,
/// with the rules they rest on: a note and its files go to the item they were opened from, newest note first, files stored under the
/// item's folder (images in image/ and thumb/, others in file/) and listed with the image or file icon of their extension.
/// </summary>
[Collection("site")]
public class AttachmentTests
{
    /// <summary>
    /// G is a prefix that a field name completes, as in G + "Procedure"; N, A and Drawing are whole
    /// server IDs that other suffixes extend, such as N + "_txtNewNote" or Drawing + "_hfDrawing".
    /// </summary>
    const string G = "GeneralSurgicalNotes_GeneralSurgicalNotesGroup_", N = "ArthroscopicProcedures_NotesProceduresDone_Notes", A = "SurgicalImages_SurgicalAttachments_SurgicalAttachments",
        Drawing = "SurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy";
    // An 8x6 red PNG and a text file, as a user would pick them.
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAEUlEQVR4nGM4ISeHFTEMpAQAaYgwwWSFouIAAAAASUVORK5CYII="), Txt = Encoding.ASCII.GetBytes("Post-op report\n");
    readonly SiteFixture site;
    /// <summary>
    /// The tag is "a" plus the first six hex digits of a new GUID. xUnit builds a new instance for
    /// each test, so each test's procedure names and note texts are its own in the shared site and
    /// database.
    /// </summary>
    readonly string tag = "a" + Guid.NewGuid().ToString("N").Substring(0, 6);

    /// <summary>
    /// The fixture is shared by the "site" collection, so all of these tests run against one site
    /// and one database, and only the tag keeps their rows apart.
    /// </summary>
    public AttachmentTests(SiteFixture site) { this.site = site; }

    // New from the list, filled and saved (the Notes field's box holds a first note); returns the item's id.
    int Saved(Browser b, string procedure, Dictionary<string, string> more = null)
    {
        b.Get("/");
        b.Post("btnNew");
        // The primary ICD-10 posts back on its own before the save, as it does when a user changes
        // it; the save then carries the remaining values.
        b.Post("ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10", new Dictionary<string, string> { ["ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10"] = "2001" });
        var values = new Dictionary<string, string> { [G + "PlaceofService"] = "1506", [G + "Procedure"] = procedure, [N + "_txtNewNote"] = "first " + procedure };
        // A key in more replaces the default with the same key, so a caller can override the
        // procedure's fields or add a field such as the drawing.
        if (more != null) foreach (var v in more) values[v.Key] = v.Value;
        b.Post("btnSave", values);
        Assert.Contains("your item was created successfully.", b.Html);
        // The item is looked up by its procedure text, which the tag makes unique to the calling
        // test.
        return int.Parse(site.Sql("SELECT itemID FROM publ_SurgicalNotes WHERE " + G + "Procedure = @p0", procedure));
    }

    // The list row of the procedure ("..._ctl01"), to press its links.
    static string Row(Browser b, string procedure)
    {
        b.Get("/");
        // For a label id ending "_rptSurgicalNotes_ctl01_lbl" + G + "Procedure" whose text is the
        // procedure, the group captures "rptSurgicalNotes_ctl01". The procedure is escaped and
        // must be followed by "<", so a longer procedure that starts with the same text does not
        // match.
        Match row = Regex.Match(b.Html, "_(rptSurgicalNotes\\d*_ctl\\d+)_lbl" + G + "Procedure\">" + Regex.Escape(procedure) + "<");
        Assert.True(row.Success, procedure + " is not listed");
        return row.Groups[1].Value;
    }

    // Presses a button with files in its file inputs (server ID → name and bytes), posted as multipart like a browser does.
    static void Upload(Browser b, string press, Dictionary<string, string> values, params (string input, string name, byte[] bytes)[] files)
    {
        // Starts from b.Fields(), the page's current field values keyed by client name, and then
        // overwrites the given values under the client names of their server IDs.
        var fields = b.Fields();
        if (values != null) foreach (var v in values) fields[b.NameOf(v.Key)] = v.Value;
        // The pressed button is posted under its name with any value; that name is how the page
        // tells which button was pressed.
        fields[b.NameOf(press)] = "x";
        var content = new MultipartFormDataContent();
        // Every ordinary field becomes a plain part named in quotes, sent as UTF-8 bytes.
        foreach (var f in fields) { var part = new ByteArrayContent(Encoding.UTF8.GetBytes(f.Value)); content.Add(part, "\"" + f.Key + "\""); }
        foreach (var f in files)
        {
            var part = new ByteArrayContent(f.bytes);
            // The content type follows only the file name's ending: ".png" gives image/png, and
            // any other name gives text/plain.
            part.Headers.ContentType = new MediaTypeHeaderValue(f.name.EndsWith(".png") ? "image/png" : "text/plain");
            // The part's name is the full name of the file input whose name ends in the given
            // server ID. Two files for the same input become two parts with the same name, as a
            // multiple-file pick would send them.
            content.Add(part, "\"" + Regex.Match(b.Html, "<input[^>]*type=\"file\"[^>]*name=\"([^\"]*" + Regex.Escape(f.input) + ")\"").Groups[1].Value + "\"", "\"" + f.name + "\"");
        }
        // The harness's client keeps the session cookie.
        var http = (HttpClient)typeof(Browser).GetField("http", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);
        string baseUrl = (string)typeof(Browser).GetField("baseUrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);
        var response = http.PostAsync(baseUrl + b.Url, content).Result;
        // The Url is taken from the request that produced the reply. If the reply came through a
        // redirect, later posts therefore go to the page that was actually shown.
        b.Url = response.RequestMessage.RequestUri.PathAndQuery;
        b.Html = response.Content.ReadAsStringAsync().Result;
    }

    /// <summary>
    /// Returns the text from the first "from" (included) up to the next "to" after it (excluded),
    /// and fails the test if "from" is absent. If "to" is absent, IndexOf gives -1, the length is
    /// negative and Substring throws.
    /// </summary>
    static string Between(string html, string from, string to)
    {
        int start = html.IndexOf(from);
        Assert.True(start >= 0, "no " + from);
        return html.Substring(start, html.IndexOf(to, start) - start);
    }

    [Fact]
    public void GridNoteWithItsFileGoesToTheRowsItemNewestFirst()
    {
        var b = new Browser(site);
        string procedure = "Grid notes " + tag;
        int item = Saved(b, procedure);
        string row = Row(b, procedure);
        // The row's note link opens the notes panel of that item; the grid's notes button then
        // opens the add form inside it.
        b.Post(row + "_lnkNote_367");
        b.Post("SurgicalNotes_grid_" + N);
        Upload(b, "btnSaveNote", new Dictionary<string, string> { ["radNewNote"] = "second " + tag }, ("radUploadNotes", "scan.png", Png));

        // The join keeps each attachment row pointing at a note with this caption. "1|1" means
        // exactly one such pair exists and its note belongs to the item.
        Assert.Equal("1|1", site.Sql("SELECT count(*) || '|' || sum(n.entityId = @p1) FROM pal_Note n JOIN pal_Attachment a ON a.moduleId = 17 AND a.entityId = n.recId WHERE n.caption = @p0", "second " + tag, item));
        // The panel is opened again from a fresh list, so the check reads what the server renders
        // for the item, not the reply to the upload.
        b.Post(Row(b, procedure) + "_lnkNote_367");
        string list = Between(b.Html, "id=\"modNotesSurgicalNotes\"", "id=\"modAddNoteSurgicalNotes\"");
        // IndexOf returns -1 when the text is missing, so requiring the second note's index to be
        // above 0 also proves that it is listed; a lower index than the first note's means it
        // comes first.
        Assert.True(list.IndexOf("second " + tag) < list.IndexOf("first " + procedure) && list.IndexOf("second " + tag) > 0, list);
        // The stored file is named digits, underscore, word characters and ".png" in the item's
        // image folder, and the link text is the picked name without its extension.
        Assert.Matches("href=\"/upload/surface/" + item + "/image/\\d+_\\w+\\.png\">scan<", list);
    }

    [Fact]
    public void GridFilesAreStoredUnderTheItemListedByTypeAndRemoved()
    {
        var b = new Browser(site);
        string procedure = "Grid files " + tag;
        int item = Saved(b, procedure);
        b.Post(Row(b, procedure) + "_" + A);
        b.Post("SurgicalNotes_grid_" + A);
        // Both files go through the same input in one post.
        Upload(b, "btnCloseFileModal", null, ("radUpload", "shoulder.png", Png), ("radUpload", "report.txt", Txt));

        string upload = Path.Combine(site.Root, "site", "upload", "surface", item.ToString());
        // Each stored file name is read back from its attachment row, matched by the field name
        // and the item's folder "surface/" plus the id.
        string png = site.Sql("SELECT fileName FROM pal_Attachment WHERE moduleId = 10 AND typeId = 1 AND folderName = @p1 AND fieldName = @p0", A, "surface/" + item);
        string txt = site.Sql("SELECT fileName FROM pal_Attachment WHERE moduleId = 10 AND typeId = 2 AND folderName = @p1 AND fieldName = @p0", A, "surface/" + item);
        // The image must exist under both image/ and thumb/, while the text file must sit under
        // file/ with exactly the uploaded bytes.
        Assert.True(File.Exists(Path.Combine(upload, "image", png)) && File.Exists(Path.Combine(upload, "thumb", png)), png);
        Assert.Equal(Txt, File.ReadAllBytes(Path.Combine(upload, "file", txt)));

        b.Post(Row(b, procedure) + "_" + A);
        string list = Between(b.Html, "id=\"modFilesSurgicalNotes\"", "id=\"modAddFileSurgicalNotes\"");
        Assert.Matches("glyphicon-picture\"></span>\\s*<a href=\"/upload/surface/" + item + "/image/" + png + "\"", list);
        Assert.Matches("glyphicon-file\"></span>\\s*<a href=\"/upload/surface/" + item + "/file/" + txt + "\"", list);
        // Regex.Match takes the first remove link in the list. Afterwards one attachment row and
        // one list entry must be left.
        b.Post(Regex.Match(list, "id=\"[^\"]*_(files_rptFiles_ctl\\d+_lnkRemoveFile)\"").Groups[1].Value);
        Assert.Equal("1", site.Sql("SELECT count(*) FROM pal_Attachment WHERE moduleId = 10 AND entityId = @p0", item));
        Assert.Single(Regex.Matches(Between(b.Html, "id=\"modFilesSurgicalNotes\"", "id=\"modAddFileSurgicalNotes\""), "class=\"list-group-item\""));
    }

    [Fact]
    public void FormAttachesAFileAndAddsANote()
    {
        var b = new Browser(site);
        string procedure = "Form files " + tag;
        int item = Saved(b, procedure);
        b.Post(Row(b, procedure) + "_lnkEdit");
        b.Post(A);
        // The name with "&" and spaces checks how a picked file name is written back into the
        // page.
        Upload(b, "btnCloseFileModal", null, ("radUpload", "shoulder.png", Png), ("radUpload", "Pre & post.png", Png));
        Assert.Matches("class=\"palette-preview list-group-item\"[^>]*data-image=\"[^\"]*/upload/surface/" + item + "/image/\\d+_\\w+\\.png\"[^>]*><img[^>]*/>shoulder</a>",
            Between(b.Html, A + "fAttachments", "</div>"));
        // A file's name is shown as text, in the link and its title.
        Assert.Matches("data-title=\"Pre &amp; post\"[^>]*><img[^>]*/>Pre &amp; post</a>", Between(b.Html, A + "fAttachments", "</div>"));

        // The note is typed, then cancelled, and the add form is opened again. The last check
        // proves that the cancelled text was never stored.
        b.Post("lnkNote_367");
        b.Post("lnkAddNote");
        b.Post("btnCancelNote", new Dictionary<string, string> { ["radNewNote"] = "dropped " + tag });
        b.Post("lnkAddNote");
        Upload(b, "btnSaveNote", new Dictionary<string, string> { ["radNewNote"] = "form note " + tag }, ("radUploadNotes", "report.txt", Txt));
        // The notes are read from the sorted notes container up to the note link that follows it.
        string notes = Between(b.Html, "srt" + N, "lnkNote_367");
        // The uploaded file's link must follow straight after the note text in its own list group,
        // under the item's file folder.
        Assert.Matches("form note " + tag + "<div class=\"list-group\"><a [^>]*href=\"/upload/surface/" + item + "/file/\\d+_\\w+\\.txt\">report</a>", notes);
        Assert.True(notes.IndexOf("form note " + tag) < notes.IndexOf("first " + procedure), notes);
        Assert.Equal("0", site.Sql("SELECT count(*) FROM pal_Note WHERE caption = @p0", "dropped " + tag));
    }

    [Fact]
    public void ViewListsTheNotesAndFilesAndAddsThem()
    {
        var b = new Browser(site);
        string procedure = "View notes " + tag;
        int item = Saved(b, procedure);
        b.Post(Row(b, procedure) + "_lnkView");
        // The first note, saved with the item, already shows in the view's notes section.
        Assert.Contains("first " + procedure, Between(b.Html, "togArthroscopicProcedures_NotesProceduresDone\"", "Add note"));
        // Posting the notes field's ID opens the add-note form in the view.
        b.Post(N);
        // The editor's HTML is shown with its formatting, less script.
        Upload(b, "btnSaveNote", new Dictionary<string, string> { ["radNewNote"] = "<b>view note " + tag + "</b><img src=x onerror=alert(1)>" });
        string notes = Between(b.Html, "togArthroscopicProcedures_NotesProceduresDone\"", "Add note");
        // The bold tag must survive as markup, and the new note must come before the first one.
        Assert.True(notes.IndexOf("<b>view note " + tag + "</b>") > 0 && notes.IndexOf("view note " + tag) < notes.IndexOf("first " + procedure), notes);
        Assert.DoesNotContain("onerror", notes);

        b.Post(A);
        Upload(b, "btnCloseFileModal", null, ("radUpload", "report.txt", Txt));
        // In the view, a file is listed as a link to its stored path that opens in a new window.
        Assert.Matches("<a class=\"list-group-item\" href=\"[^\"]*/upload/surface/" + item + "/file/\\d+_\\w+\\.txt\" target=\"_blank\"><img[^>]*/>report</a>", Between(b.Html, A + "vAttachments", "</div>"));
    }

    [Fact]
    public void DrawingIsSavedWithTheNoteAndShownAgain()
    {
        var b = new Browser(site);
        // The drawing is posted as a data URL that wraps the PNG bytes in base64, which is the
        // form the drawing's hidden field carries.
        string procedure = "Drawing " + tag, drawing = "data:image/png;base64," + Convert.ToBase64String(Png);
        int item = Saved(b, procedure, new Dictionary<string, string> { [Drawing + "_hfDrawing"] = drawing });
        // The data URL is stored verbatim as the drawing field's text value for the item.
        Assert.Equal(drawing, site.Sql("SELECT surfaceFieldValueChar FROM pal_SurfaceFieldData WHERE surfaceFieldID = 943 AND surfaceItemId = @p0", item));
        b.Post(Row(b, procedure) + "_lnkEdit");
        // The edit form renders an editable canvas (data-readonly 0) whose hidden field holds the
        // stored data URL unchanged.
        Assert.Matches("data-readonly=\"0\">\\s*<canvas[^>]*></canvas>\\s*<input[^>]*_" + Drawing + "_hfDrawing\"[^>]*value=\"" + Regex.Escape(drawing) + "\"", b.Html);
        b.Post(Row(b, procedure) + "_lnkView");
        // The view renders the same drawing read-only (data-readonly 1), under the "View"-suffixed
        // field ID.
        Assert.Matches("data-readonly=\"1\">\\s*<canvas[^>]*></canvas>\\s*<input[^>]*_" + Drawing + "View_hfDrawing\"[^>]*value=\"" + Regex.Escape(drawing) + "\"", b.Html);
    }

    [Fact]
    public void StoredImageMapTakesThePlaceOfTheDrawing()
    {
        var b = new Browser(site);
        string procedure = "Image map " + tag;
        int item = Saved(b, procedure);
        // An active image-map row is added for the same field and item straight in the database,
        // before the form is opened.
        site.Sql("INSERT INTO pal_ImageMap (surfaceFieldId, surfaceItemId, isActive) VALUES (943, @p0, 1)", item);
        b.Post(Row(b, procedure) + "_lnkEdit");
        // With the image map present, the form renders neither the drawing's hidden field nor the
        // drawing-notes box.
        Assert.DoesNotContain("_" + Drawing + "_hfDrawing", b.Html);
        Assert.DoesNotContain("_SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes\"", b.Html);
        // Points are posted as "x,y" pairs joined by ";", and the string is stored unchanged in
        // the same field value the drawing would use.
        b.Post("btnSave", new Dictionary<string, string> { ["imageMap" + Drawing + "_hfPoints"] = "120,80;300,210" });
        Assert.Equal("120,80;300,210", site.Sql("SELECT surfaceFieldValueChar FROM pal_SurfaceFieldData WHERE surfaceFieldID = 943 AND surfaceItemId = @p0", item));
        b.Post(Row(b, procedure) + "_lnkView");
        Assert.DoesNotContain(Drawing + "View_hfDrawing", b.Html);
        Assert.Matches("class=\"surface-imagemap\" data-readonly=\"1\">\\s*<canvas[^>]*></canvas>\\s*<input[^>]*_imageMap" + Drawing + "View_hfPoints\"[^>]*value=\"120,80;300,210\"", b.Html);
    }
}
