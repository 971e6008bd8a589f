using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Xunit;

/// <summary>
/// Job tests of the surface designer inside the form (layout mode): fields and groups added, edited and removed,
/// the editor's dependent lists, positions, picklists, lookup categories and grid options, each read back where the code uses it.
/// </summary>
[Collection("site")]
public class DesignerTests
{
    const string G = "GeneralSurgicalNotes_GeneralSurgicalNotesGroup";
    readonly SiteFixture site;
    readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 6);

    public DesignerTests(SiteFixture site) { this.site = site; }

    string Scalar(string sql)
    {
        using (var connection = new SqliteConnection("Data Source=" + site.Db))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = sql;
            return Convert.ToString(command.ExecuteScalar());
        }
    }

    // A new note's form with the layout toggle on.
    Browser Layout()
    {
        var b = new Browser(site);
        b.Get("/");
        b.Post("btnNew");
        b.Post("chkToggleLayout", new Dictionary<string, string> { ["chkToggleLayout"] = "on" });
        Assert.Matches("id=\"[^\"]*lnkInAd" + G + "\"", b.Html);
        return b;
    }

    // Opens the field editor from a group's add link (or the toolbar), picks the type, saves; returns the stored name.
    string Add(Browser b, string opener, string type, string display, Dictionary<string, string> more = null)
    {
        b.Post(opener);
        b.Post("ddFieldTypes", new Dictionary<string, string> { ["ddFieldTypes"] = type });
        var values = new Dictionary<string, string> { ["txtDisplay"] = display, ["chkActiveField"] = "on" };
        if (more != null) foreach (var v in more) values[v.Key] = v.Value;
        b.Post("btnSaveSurfaceField", values);
        Assert.StartsWith("/pages/", b.Url);
        return Scalar("SELECT surfaceFieldName FROM pal_SurfaceField WHERE surfaceId = 2 AND surfaceFieldDisplay = '" + display + "'");
    }

    [Fact]
    public void FieldAddedToAGroupShowsInIt()
    {
        string name = Add(Layout(), "lnkInAd" + G, "6", "Brand " + tag, new Dictionary<string, string> { ["ddLookupCategory"] = "3" });
        Assert.Equal("General_General_Brand" + tag + "|202|6|1", Scalar("SELECT surfaceFieldName || '|' || parentId || '|' || surfaceFieldTypeId || '|' || isActive FROM pal_SurfaceField WHERE surfaceFieldName = '" + name + "'"));
        Browser b = Layout();
        Assert.Matches("<select[^>]*id=\"[^\"]*_" + name + "\"[^>]*>\\s*<option[^>]*>select...</option>\\s*<option value=\"\\d+\">Left</option>", b.Html);
        Assert.Matches("id=\"[^\"]*lnkInEd" + name + "\"", b.Html);
    }

    [Fact]
    public void GroupAddedToATabShowsInIt()
    {
        Browser b = Layout();
        b.Post("btnNewField");
        b.Post("ddFieldTypes", new Dictionary<string, string> { ["ddFieldTypes"] = "2" });
        b.Post("ddParentFields", new Dictionary<string, string> { ["ddParentFields"] = "841" });
        b.Post("btnSaveSurfaceField", new Dictionary<string, string> { ["txtDisplay"] = "Implants " + tag, ["chkActiveField"] = "on" });
        Assert.Equal("841", Scalar("SELECT parentId FROM pal_SurfaceField WHERE surfaceFieldName = '_ArthroscopyIA_Implants" + tag + "'"));
        b = Layout();
        int group = b.Html.IndexOf("divf_ArthroscopyIA_Implants" + tag + "\"");
        Assert.InRange(group, b.Html.IndexOf("fArthroscopyIATabHidden841\""), b.Html.IndexOf("fArthroscopySATabHidden876\""));
        Assert.Matches("id=\"[^\"]*lnkInAd_ArthroscopyIA_Implants" + tag + "\"", b.Html);
    }

    [Fact]
    public void EditedFieldKeepsItsNameAndTakesItsAction()
    {
        Browser b = Layout();
        string name = Add(b, "lnkInAd" + G, "3", "Lot " + tag);
        b = Layout();
        b.Post("lnkInEd" + name);
        Assert.Equal("Lot " + tag, b.Fields()[b.NameOf("txtDisplay")]);
        b.Post("ddActionTypes", new Dictionary<string, string> { ["ddActionTypes"] = "1" });
        Assert.Contains(">VAT</option>", b.Html);
        b.Post("ddActions", new Dictionary<string, string> { ["ddActions"] = "6" });
        Assert.Contains("<option value=\"330\">Time in Minutes</option>", b.Html);
        b.Post("btnSaveSurfaceField", new Dictionary<string, string> { ["txtDisplay"] = "Lot no " + tag, ["ddActionSource"] = "330", ["chkRequired"] = "on", ["chkFilter"] = "on", ["chkGridActive"] = "on" });
        Assert.Equal(name + "|Lot no " + tag + "|1|1|1|1|6|330", Scalar("SELECT surfaceFieldName || '|' || surfaceFieldDisplay || '|' || required || '|' || isFilter || '|' || isGrid || '|' || actionType || '|' || action || '|' || actionSource FROM pal_SurfaceField WHERE surfaceFieldName = '" + name + "'"));
        Assert.Matches("<label[^>]*>Lot no " + tag + "</label>", Layout().Html);
        Scalar("UPDATE pal_SurfaceField SET isGrid = 0, isFilter = 0 WHERE surfaceFieldName = '" + name + "'");
    }

    [Fact]
    public void RemovedFieldLeavesTheForm()
    {
        Browser b = Layout();
        string name = Add(b, "lnkInAd" + G, "3", "Gone " + tag);
        b = Layout();
        b.Post("lnkInDel" + name);
        Assert.Equal("0", Scalar("SELECT count(*) FROM pal_SurfaceField WHERE surfaceFieldName = '" + name + "'"));
        Assert.DoesNotContain(name, Layout().Html);
    }

    [Fact]
    public void EditorShowsWhatTheTypeNeedsAndRefillsItsLists()
    {
        Browser b = Layout();
        b.Post("lnkInAd" + G);
        Assert.DoesNotContain("ddActionTypes\"", b.Html);
        b.Post("ddFieldTypes", new Dictionary<string, string> { ["ddFieldTypes"] = "170" });
        b.Post("ddSurfaceApps", new Dictionary<string, string> { ["ddSurfaceApps"] = "Patients" });
        Assert.Contains("<option value=\"104\">First Names</option>", b.Html);
        b.Post("ddFieldTypes", new Dictionary<string, string> { ["ddFieldTypes"] = "8" });
        Assert.DoesNotContain("txtControlledValue\"", b.Html);
        b.Post("chkIsControlled", new Dictionary<string, string> { ["chkIsControlled"] = "on" });
        Assert.Contains("txtControlledValue\"", b.Html);
    }

    [Fact]
    public void DisplayNameIsRequired()
    {
        string before = Scalar("SELECT count(*) FROM pal_SurfaceField");
        Browser b = Layout();
        b.Post("lnkInAd" + G);
        b.Post("btnSaveSurfaceField", new Dictionary<string, string> { ["txtDisplay"] = "", ["chkActiveField"] = "on" });
        Assert.Contains("mode=form", b.Url);
        Assert.Equal(before, Scalar("SELECT count(*) FROM pal_SurfaceField"));
    }

    [Fact]
    public void SavedPositionsFollowTheTabs()
    {
        Scalar("UPDATE pal_SurfaceField SET sequence = 40 WHERE recId = 931");
        Browser b = Layout();
        b.Post("btnSavePositions");
        Assert.Contains("Layout was saved successfully.", b.Html);
        Assert.Equal("1|2|7", Scalar("SELECT (SELECT sequence FROM pal_SurfaceField WHERE recId = 839) || '|' || (SELECT sequence FROM pal_SurfaceField WHERE recId = 841) || '|' || (SELECT sequence FROM pal_SurfaceField WHERE recId = 931)"));
    }

    [Fact]
    public void PicklistItemShowsInItsListOnTheForm()
    {
        string position = G + "_Position";
        Browser b = Layout();
        b.Post("lnkInEd" + position);
        b.Post("btnManagePicklists");
        b.Post("ddLookupCategories", new Dictionary<string, string> { ["ddLookupCategories"] = "4" });
        b.Post("btnSaveLookup", new Dictionary<string, string> { ["txtLookupDisplay"] = "Prone " + tag, ["txtLookupCode"] = "P" });
        Assert.Contains("Prone " + tag + "</td>", b.Html);
        Assert.Matches("<label for=\"[^\"]*" + position + "_\\d+\">Prone " + tag + "</label>", Layout().Html);

        Match remove = Regex.Match(b.Html, "Prone " + tag + "</td>.*?id=\"[^\"]*_(rptLookups_ctl\\d+_lnkRemoveLookup)\"", RegexOptions.Singleline);
        b.Post(remove.Groups[1].Value);
        Assert.DoesNotContain("Prone " + tag, Layout().Html);
    }

    [Fact]
    public void NewLookupCategoryReachesTheEditor()
    {
        Browser b = Layout();
        b.Post("btnLookCat");
        b.Post("btnSaveCategory", new Dictionary<string, string> { ["txtCategory"] = "Brands " + tag });
        b.Post("lnkInAd" + G);
        b.Post("ddFieldTypes", new Dictionary<string, string> { ["ddFieldTypes"] = "6" });
        Assert.DoesNotContain(">Brands " + tag + "</option>", Regex.Match(b.Html, "<select[^>]*ddLookupCategory\".*?</select>", RegexOptions.Singleline).Value);
        b.Post("btnCloseCategory");
        Assert.Contains(">Brands " + tag + "</option>", Regex.Match(b.Html, "<select[^>]*ddLookupCategory\".*?</select>", RegexOptions.Singleline).Value);
    }

    [Fact]
    public void PagingCountPagesTheList()
    {
        for (int i = 0; i < 11; i++)
            Scalar("INSERT INTO pal_SurfaceItem (surfaceId, isActive) VALUES (2, 1); INSERT INTO publ_SurgicalNotes (itemID, surfaceId, isActive, " + G + "_Procedure) VALUES (last_insert_rowid(), 2, 1, 'Paged " + tag + "')");
        try
        {
            Browser b = Layout();
            b.Post("btnGrid");
            b.Post("btnSaveGridOptions", new Dictionary<string, string> { ["ddPagingCount"] = "10" });
            Assert.Equal("10|1", Scalar("SELECT pagingCount || '|' || surfaceGridEditTypeId FROM pal_SurfaceGridOptions WHERE surfaceId = 2"));
            b.Get("/");
            Assert.Equal(10, Regex.Matches(b.Html, "_lnkEdit\"").Count);
            int count = int.Parse(Regex.Match(b.Html, "lblCount\">(\\d+)<").Groups[1].Value);
            Assert.Equal(((count + 9) / 10).ToString(), Regex.Match(b.Html, "lblPageCount\">(\\d+)<").Groups[1].Value);
        }
        finally { Scalar("UPDATE pal_SurfaceGridOptions SET pagingCount = 50 WHERE surfaceId = 2"); }
    }
}
