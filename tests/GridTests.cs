/*
 * Tests the list of notes on the site fixture. Notes come in through the form with Note, or as raw
 * published rows with Insert when many are needed. List reads the list back by posting a search
 * for the test's tag, and Column and Row pull cell text and row prefixes from the markup by id
 * suffix. Grid options and surface flags change only inside With, which restores the seed value in
 * a finally block. The tag, a t followed by six hex characters, goes into every procedure name, so
 * searches and SQL see only the current test's rows in the shared database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Job tests of the list of notes on notes made through the form, and tests of the rules its paging, filters, sort and totals rest on.
/// Grid options and surface flags are set in the database for a test, and put back afterwards.
/// </summary>
[Collection("site")]
public class GridTests
{
    /// <summary>
    /// T is the modifier group's time-in-minutes field, the column whose totals are checked below.
    /// </summary>
    const string G = "GeneralSurgicalNotes_GeneralSurgicalNotesGroup_", P = G + "Procedure", D = G + "Date", T = "ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes";
    readonly SiteFixture site;
    readonly string tag = "t" + Guid.NewGuid().ToString("N").Substring(0, 6);

    public GridTests(SiteFixture site) { this.site = site; }

    // New from the list; the primary ICD-10 and the emergency tick post back first (the tick shows the time box).
    Browser Note(string procedure, string date, string minutes = "")
    {
        var b = new Browser(site);
        b.Get("/");
        b.Post("btnNew");
        // The primary ICD-10 is posted on its own first, before the save posts the other values.
        b.Post("ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10", new Dictionary<string, string> { ["ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10"] = "2001" });
        var values = new Dictionary<string, string> { [D] = date, [G + "PlaceofService"] = "1506", [G + "Side"] = "1510", [P] = procedure };
        if (minutes != "")
        {
            // A note with minutes first ticks the emergency modifier, which brings up the time box
            // that takes them.
            b.Post("ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure_1453", new Dictionary<string, string> { ["ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure_1453"] = "on" });
            values[T] = minutes;
        }
        b.Post("btnSave", values);
        // A save that fails validation does not show this message, so a failed save stops the test
        // here.
        Assert.Contains("your item was created successfully.", b.Html);
        return b;
    }

    // The list narrowed by the search box to this test's notes.
    Browser List(string search = null)
    {
        var b = new Browser(site);
        b.Get("/");
        // A null search falls back to the tag, and a given search replaces it.
        b.Post("btnSearch", new Dictionary<string, string> { ["txbSearchSurface"] = search ?? tag });
        return b;
    }

    static List<string> Column(Browser b, string field)
    {
        // Returns the text of every label whose id ends in _lbl plus the field name, in page
        // order. A label with markup inside its text would not match.
        return Regex.Matches(b.Html, "_lbl" + field + "\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
    }

    // The server ID prefix of the row that lists the procedure, e.g. rptSurgicalNotes0_ctl01.
    static string Row(Browser b, string procedure)
    {
        // The procedure is HTML-encoded the way the page shows it (' becomes &#39;) and
        // regex-escaped. The captured group is the row's repeater prefix.
        Match row = Regex.Match(b.Html, "_(rptSurgicalNotes0_ctl\\d+)_lbl" + P + "\">" + Regex.Escape(procedure.Replace("'", "&#39;")) + "<");
        Assert.True(row.Success, procedure + " is not listed");
        return row.Groups[1].Value;
    }

    // Runs the test with the grid options / surface flags set, then puts the seed's values back.
    void With(string table, string column, object value, object seedValue, Action test)
    {
        // Surface flags live on the row of surface 2, and grid options on the rows keyed by
        // surfaceId 2.
        string where = table == "pal_Surface" ? " WHERE recId = 2" : " WHERE surfaceId = 2";
        // Only the value is a parameter; the table and column names are joined into the SQL text.
        site.Sql("UPDATE " + table + " SET " + column + " = @p0" + where, value);
        try { test(); }
        finally { site.Sql("UPDATE " + table + " SET " + column + " = @p0" + where, seedValue); }
    }

    // Notes put straight into the published table, for the rules that need many rows.
    void Insert(string procedure, string date, string minutes)
    {
        // Both statements run in one call. The text returned is the new item's id, which becomes
        // itemID below.
        string item = site.Sql("INSERT INTO pal_SurfaceItem (surfaceId, isActive, isDeleted) VALUES (2, 1, 0); SELECT last_insert_rowid();");
        // The date goes in as yyyy-MM-dd HH:mm:ss text and the minutes as text, so an empty string
        // gives a blank cell.
        site.Sql("INSERT INTO publ_SurgicalNotes (itemID, surfaceId, isActive, " + P + ", " + D + ", " + T + ") VALUES (@p0, 2, 1, @p1, @p2, @p3)", item, procedure, date, minutes);
    }

    [Fact]
    public void ListShowsTheSavedNotesWithTheColumnsTheOptionsChoose()
    {
        // Two notes made through the form. The list shows them newest date first.
        Note(tag + " first", "01/02/2026", "40");
        Note(tag + " second", "15/03/2026", "55");
        Browser b = List();
        Assert.Equal(new[] { tag + " second", tag + " first" }, Column(b, P));
        Assert.Equal(new[] { "15/03/2026", "01/02/2026" }, Column(b, D));
        Assert.Equal(new[] { "Right", "Right" }, Column(b, G + "Side"));
        // Side shows the option's text, and the minutes show as entered.
        Assert.Equal(new[] { "55", "40" }, Column(b, T));
        Assert.Contains("_lblCount\">2<", b.Html);
        Assert.Contains("_lnkClone\"", b.Html);
        // With cloning off, both the clone header and the clone link disappear, but View stays.
        With("pal_SurfaceGridOptions", "allowClone", 0, 1, () =>
        {
            b = List();
            Assert.DoesNotContain("_thClone\"", b.Html);
            Assert.DoesNotContain("_lnkClone\"", b.Html);
            Assert.Contains("_lnkView\"", b.Html);
        });
    }

    [Fact]
    public void PagingKeepsToThePagesThereAre()
    {
        // 21 rows, numbered and dated 01 to 21, so the newest-first list starts with page 21.
        for (int i = 1; i <= 21; i++) Insert(tag + " page " + i.ToString("00"), "2026-01-" + i.ToString("00") + " 00:00:00", "");
        Browser b = List();
        b.Post("ddSurfaceEntries", new Dictionary<string, string> { ["ddSurfaceEntries"] = "10" });
        // Ten per page over 21 rows gives 3 pages of 10, 10 and 1.
        Assert.Contains("_lblPageCount\">3<", b.Html);
        Assert.Equal(10, Column(b, P).Count);
        Assert.Equal(tag + " page 21", Column(b, P)[0]);
        b.Post("btnPageNext");
        b.Post("btnPageNext");
        // Page three holds only the oldest row, page 01, and Next on the last page stays there.
        Assert.Equal(new[] { tag + " page 01" }, Column(b, P));
        b.Post("btnPageNext");
        Assert.Equal(new[] { tag + " page 01" }, Column(b, P));
        b.Post("btnPageBack");
        // Back from page three shows page two, which starts at the eleventh newest row, page 11.
        Assert.Equal(tag + " page 11", Column(b, P)[0]);
        // A page number past the end is clamped to the last page, 3.
        b.Post("btnSearch", new Dictionary<string, string> { ["txbPageNumber"] = "9" });
        Assert.Matches("_txbPageNumber\" type=\"text\" value=\"3\"", b.Html);
        // Flagging one item deleted drops it from the list: 20 rows, so 2 pages.
        site.Sql("UPDATE pal_SurfaceItem SET isDeleted = 1 WHERE recId = (SELECT itemID FROM publ_SurgicalNotes WHERE " + P + " = @p0)", tag + " page 01");
        b.Post("btnSearch");
        Assert.Contains("_lblPageCount\">2<", b.Html);
        Assert.Contains("_lblCount\">20<", b.Html);
    }

    [Fact]
    public void DefaultSortFollowsTheGridOptions()
    {
        Insert(tag + " b", "2026-01-01 00:00:00", "");
        Insert(tag + " a", "2026-01-03 00:00:00", "");
        Insert(tag + " c", "2026-01-02 00:00:00", "");
        // By date descending, the order is a, c, b. With the option set to procedure ascending, it
        // becomes a, b, c.
        Assert.Equal(new[] { tag + " a", tag + " c", tag + " b" }, Column(List(), P));
        With("pal_SurfaceGridOptions", "defaultSort", P + " ASC", G + "Date DESC", () => Assert.Equal(new[] { tag + " a", tag + " b", tag + " c" }, Column(List(), P)));
        // Each row carries a hidden sort key holding the date in sortable yyyy-MM-dd form.
        Assert.Contains("_lblToSort" + D + "\" class=\"noShow sortKey\">2026-01-03<", List().Html);
    }

    [Fact]
    public void TotalsAndAveragesCoverTheRowsOfThePage()
    {
        Insert(tag + " one", "2026-01-01 00:00:00", "10");
        Insert(tag + " two", "2026-01-02 00:00:00", "25");
        Insert(tag + " blank", "2026-01-03 00:00:00", "");
        Browser b = List();
        // The time column's footer shows the sum 10 + 25 = 35 and the average 35 / 3 = 11.67, so
        // the blank row counts in the average.
        Assert.Matches("_tf" + T + "\">35<br />11.67</td>", b.Html);
        b.Post("btnSearch", new Dictionary<string, string> { ["txbSearchSurface"] = tag + " two" });
        // Narrowed to one row, the sum and the average are both 25, so the totals cover only the
        // listed rows.
        Assert.Matches("_tf" + T + "\">25<br />25</td>", b.Html);
        // With showAggregate off, the footer cell is gone.
        With("pal_SurfaceGridOptions", "showAggregate", 0, 1, () => Assert.DoesNotContain("_tf" + T + "\"", List().Html));
    }

    [Fact]
    public void SearchAndColumnFiltersNarrowTheList()
    {
        // The apostrophe tests quoting in the search and the filters. The page shows it as &#39;.
        Note(tag + " O'Brien repair", "02/02/2026");
        Note(tag + " Bankart repair", "03/02/2026");
        Browser b = List(tag + " O'Brien");
        Assert.Equal(new[] { tag + " O&#39;Brien repair" }, Column(b, P));
        b = List();
        string list = "colFilter_" + P;
        // The column filter list offers both of this test's procedures.
        Assert.Equal(2, Regex.Matches(b.Html, "<option[^>]* value=\"" + tag).Count);
        // Filtering on one value leaves its row. Refreshing then narrows the options to that value
        // and marks it selected.
        b.Post("lnkFilterSurfaceGrid", new Dictionary<string, string> { [list] = tag + " O'Brien repair" });
        Assert.Equal(new[] { tag + " O&#39;Brien repair" }, Column(b, P));
        b.Post("lnkRefreshFilterSurfaceGrid");
        Assert.Single(Regex.Matches(b.Html, "<option[^>]* value=\"" + tag).Cast<Match>());
        Assert.Contains("<option selected=\"selected\" value=\"" + tag + " O&#39;Brien repair\">", b.Html);
        // Removing the filter brings back both options and both rows.
        b.Post("lnkRemoveFilterSurfaceGrid");
        Assert.Equal(2, Regex.Matches(b.Html, "<option[^>]* value=\"" + tag).Count);
        Assert.Equal(2, Column(b, P).Count);
        With("pal_SurfaceGridOptions", "allowFilter", 0, 1, () => Assert.DoesNotContain("colFilter_" + P, List().Html));
    }

    [Fact]
    public void CloneSavesANewNoteWithTheSameValues()
    {
        Note(tag + " cloned", "06/02/2026", "21");
        Browser b = List();
        // Clone opens the form filled with the note's values. Saving under a new procedure makes a
        // second note with the same date.
        b.Post(Row(b, tag + " cloned") + "_lnkClone");
        Assert.Contains("mode=form", b.Url);
        Assert.Equal(tag + " cloned", b.Fields()[b.NameOf(P)]);
        b.Post("btnSave", new Dictionary<string, string> { [P] = tag + " cloned copy" });
        Assert.Contains("your item was created successfully.", b.Html);
        b = List();
        // The two procedures are ordered before comparing, since the notes share a date.
        Assert.Equal(new[] { tag + " cloned", tag + " cloned copy" }, Column(b, P).OrderBy(x => x));
        Assert.Equal(new[] { "06/02/2026", "06/02/2026" }, Column(b, D));
    }

    [Fact]
    public void RemoveTakesTheNoteOffTheList()
    {
        Note(tag + " kept", "07/02/2026");
        Note(tag + " removed", "08/02/2026");
        string item = site.Sql("SELECT itemID FROM publ_SurgicalNotes WHERE " + P + " = @p0", tag + " removed");
        Browser b = List();
        // Remove takes the published row away and flags the item deleted, which the SQL reads as
        // count 0 and isDeleted 1.
        b.Post(Row(b, tag + " removed") + "_lnkRemove");
        Assert.Equal(new[] { tag + " kept" }, Column(b, P));
        Assert.Equal("0|1", site.Sql("SELECT count(*) || '|' || (SELECT isDeleted FROM pal_SurfaceItem WHERE recId = @p0) FROM publ_SurgicalNotes WHERE itemID = @p0", item));
    }

    // Inline edit and the compare view work on the per-field data that only an unpublished surface keeps (a published one always opens the form).
    void Unpublished(Action test) { With("pal_Surface", "isPublished", 0, 1, test); }

    [Fact]
    public void InlineRowEditSavesTheRowAndCancelKeepsIt()
    {
        // Edit type 2 on an unpublished surface gives inline row editing. Both settings go back
        // afterwards.
        Unpublished(() => With("pal_SurfaceGridOptions", "surfaceGridEditTypeId", 2, 1, () =>
        {
            Note(tag + " inline", "09/02/2026", "15");
            Browser b = List();
            string row = Row(b, tag + " inline");
            b.Post(row + "_lnkEdit");
            // In edit mode the row shows a date picker and a save link, and the date box holds the
            // stored date.
            Assert.Matches(row + "_dvdt" + D + "\" class=\"input-group date \"", b.Html);
            Assert.Matches(row + "_lnkSaveRow\" href=", b.Html);
            Assert.Equal("09/02/2026", b.Fields()[b.NameOf(row + "_" + D)]);
            // The posted inputs are named with the row prefix. Saving shows the new date and
            // minutes in the row.
            b.Post(row + "_lnkSaveRow", new Dictionary<string, string> { [row + "_" + D] = "10/02/2026", [row + "_" + T] = "16" });
            Assert.Equal(new[] { "10/02/2026" }, Column(b, D));
            Assert.Equal(new[] { "16" }, Column(b, T));
            b.Post(row + "_lnkEdit");
            // Cancel discards the changed minutes.
            b.Post(row + "_lnkCancel", new Dictionary<string, string> { [row + "_" + T] = "99" });
            Assert.Equal(new[] { "16" }, Column(b, T));
            // On the unpublished surface the values are read from the q_ query table, with the
            // date stored as yyyy-MM-dd.
            Assert.Equal("2026-02-10|16", site.Sql("SELECT " + D + " || '|' || " + T + " FROM q_SurgicalNotes WHERE " + P + " = @p0", tag + " inline"));
        }));
    }

    [Fact]
    public void BulkUpdateChangesEachTickedNote()
    {
        Note(tag + " bulk a", "11/02/2026", "5");
        Note(tag + " bulk b", "12/02/2026", "6");
        Note(tag + " bulk c", "13/02/2026", "7");
        Browser b = List();
        b.Post("btnBulkUpdate");
        Assert.Contains("$('#modBulkUpdate').modal('show');", b.Html);
        // Ticks rows a and c by their checkbox names and sets the bulk minutes field to 120, while
        // b keeps 6.
        b.Post("btnSaveBulkUpdate", new Dictionary<string, string> { [Row(b, tag + " bulk a") + "_chkBulkUpdate"] = "on", [Row(b, tag + " bulk c") + "_chkBulkUpdate"] = "on", ["bulk_" + T] = "120" });
        Assert.Contains("All selected items have been updated successfully.", b.Html);
        Assert.Equal(new[] { "120", "6", "120" }, Column(b, T));
        // Read in procedure order a, b, c, the same order as the list.
        Assert.Equal("120|6|120", site.Sql("SELECT group_concat(" + T + ", '|') FROM (SELECT " + T + " FROM publ_SurgicalNotes WHERE " + P + " LIKE @p0 ORDER BY " + P + ")", tag + " bulk %"));
        // With nothing ticked, the save reports that no items were selected.
        b.Post("btnSaveBulkUpdate", new Dictionary<string, string> { ["bulk_" + T] = "1" });
        Assert.Contains("No items have been selected.", b.Html);
    }

    [Fact]
    public void CompareViewEditsAndClonesTheChosenNotes()
    {
        // The compare view needs a surface that is both unpublished and comparable. Both flags go
        // back afterwards.
        Unpublished(() => With("pal_Surface", "isComparable", 1, 0, () =>
        {
            Note(tag + " compared", "14/02/2026");
            string item = site.Sql("SELECT itemId FROM q_SurgicalNotes WHERE " + P + " = @p0", tag + " compared");
            var b = new Browser(site);
            b.Get("/");
            // The comparable surface opens on its compare view, where a drop-down lists the note
            // by its date, and shows no grid until the grid link is posted.
            Assert.Contains("<option value=\"" + item + "\">14/02/2026</option>", b.Html);
            Assert.DoesNotContain("rptSurgicalNotes0", b.Html);
            b.Post("lnkGridView");
            Assert.Contains("rptSurgicalNotes0", b.Html);
            b.Post("lnkCompareView");
            // Choosing the note in one compare panel's list and posting Edit opens the form with
            // its values. Clone in another panel does the same.
            b.Post("lnkEdit_2__2", new Dictionary<string, string> { ["ddlCompare_2__2"] = item });
            Assert.Contains("mode=form", b.Url);
            Assert.Equal(tag + " compared", b.Fields()[b.NameOf(P)]);
            b.Get("/");
            b.Post("lnkClone_3__2", new Dictionary<string, string> { ["ddlCompare_3__2"] = item });
            Assert.Contains("mode=form", b.Url);
            Assert.Equal(tag + " compared", b.Fields()[b.NameOf(P)]);
        }));
    }

    [Fact]
    public void UserLinkLinksTheNoteToAUser()
    {
        Note(tag + " linked", "15/02/2026");
        Browser b = List();
        string row = Row(b, tag + " linked");
        // An unlinked row's icon carries the palette-remove class and a no-link title.
        Assert.Matches(row + "_lnkUserLink\" class=\"fa fa-users palette-remove\" title=\"no link found\"", b.Html);
        b.Post(row + "_lnkUserLink");
        Assert.Contains("$('#modUserLinksSurgicalNotes').modal();", b.Html);
        // Saving in the modal links the note to user 2. The row's icon then loses the class and
        // takes that user's login as its title.
        b.Post("btnSaveUserLink", new Dictionary<string, string> { ["ddUsers"] = "2" });
        b = List();
        Assert.Matches(Row(b, tag + " linked") + "_lnkUserLink\" class=\"fa fa-users\" title=\"researcher@clinic.local\"", b.Html);
        // With linkUser off, the link icon disappears from the list.
        With("pal_Surface", "linkUser", 0, 1, () => Assert.DoesNotContain("_lnkUserLink\"", List().Html));
    }
}
