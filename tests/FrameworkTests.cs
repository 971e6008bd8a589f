using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.UI;
using framework_business;
using framework_library;
using Xunit;

/// <summary>
/// Rule tests of the framework itself: stored enum numbers, ISurfaceBase state across a postback, utils' date and number rules, the error logger.
/// </summary>
public class FrameworkTests
{
    [Fact]
    public void EnumNumbersMatchStoredIdsAndLiterals()
    {
        // Field type ids as stored in pal_SurfaceField.surfaceFieldTypeId by the seed (data.md section 5).
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 17, 18, 20, 21, 24, 25, 26, 28, 29, 30 }, new[] { pNums.FieldType.Tab, pNums.FieldType.TabStripChild,
            pNums.FieldType.TextBox, pNums.FieldType.Integer, pNums.FieldType.Decimal, pNums.FieldType.DropDown, pNums.FieldType.CALENDAR, pNums.FieldType.CheckBox,
            pNums.FieldType.RadioButtonList, pNums.FieldType.SurfaceControl, pNums.FieldType.Image, pNums.FieldType.StaticHTML, pNums.FieldType.TextArea,
            pNums.FieldType.Note, pNums.FieldType.composite, pNums.FieldType.Address, pNums.FieldType.CheckBoxList, pNums.FieldType.Control,
            pNums.FieldType.TextBoxLabel, pNums.FieldType.ListBox }.Select(v => (int)v));
        // The same role under other enums that src/ names.
        Assert.Equal(new[] { 1, 11, 8, 21, 21, 28 }, new[] { (int)pNums.SurfaceFieldType.Tab, (int)Surface.FieldType.SurfaceControl, (int)surfaceFieldTypeEnum.yesno,
            (int)surfaceFieldTypeEnum.note, (int)pNums.SurfaceFieldType.pal_notes, (int)pNums.SurfaceFieldType.Standard });
        // Grid edit type 3 (literal in src/), user type 5 (mimic user), modules 10/17/38 (seeded pal_Module rows), actions 1/6, date subtypes 3/2, note and attachment types.
        Assert.Equal(new[] { 3, 3, 3, 3, 1 }, new[] { (int)pNums.SurfaceGridEditType.Always_Show_Form_In_Grid, (int)pNums.SurfaceGridEditType.Grid,
            (int)Surface.GridEditType.EditAsForm, (int)pNums.SurfaceEditType.Batch, (int)pNums.SurfaceGridEditType.Unique_Form });
        Assert.Equal(5, (int)userHandler.userTypes.SuperUser);
        Assert.Equal(5, (int)UserType.User);
        Assert.Equal(new[] { 10, 10, 10, 17, 17, 38, 38 }, new[] { (int)pNums.Module.Surface, (int)pNums.Module.SurfaceForm, (int)SurfaceModule.Surface,
            (int)pNums.Module.SurfaceNoteAttachment, (int)SurfaceModule.Notes, (int)pNums.Module.BodyMap, (int)pNums.Module.SurfaceDrawing });
        Assert.Equal(new[] { 1, 1, 1, 6, 6 }, new[] { (int)pNums.SurfaceActionType.Calculation, (int)pNums.SurfaceActionType.Arithmetic,
            (int)pNums.SurfaceActionTypes.Calculate, (int)pNums.SurfaceActionType.Aggregation, (int)pNums.SurfaceActionTypes.AggregateData });
        Assert.Equal(new[] { 3, 3, 3, 2, 2 }, new[] { (int)pNums.SurfaceDateType.YEAR, (int)pNums.SurfaceDateType.yearOnly, (int)pNums.DateType.Year,
            (int)pNums.SurfaceDateType.MONTH, (int)pNums.SurfaceDateType.monthAndYear });
        Assert.Equal(new[] { 1, 1, 6, 1, 2 }, new[] { (int)pNums.NoteType.general, (int)CRMNote.Note, (int)pNums.NoteType.System,
            (int)pNums.AttachmentType.image, (int)pNums.AttachmentType.file });
        // Names that differ only in case share one value, in every framework enum.
        foreach (Type e in typeof(pNums).Assembly.GetTypes().Where(t => t.IsEnum && t.Namespace == "framework_business"))
            foreach (var g in Enum.GetNames(e).GroupBy(n => n.ToLowerInvariant()))
                Assert.True(g.Select(n => Convert.ToInt32(Enum.Parse(e, n))).Distinct().Count() == 1, e.FullName + ": " + string.Join("/", g));
    }

    class Probe : ISurfaceBase
    {
        public object Save() { return SaveViewState(); }
        public void Load(object state) { TrackViewState(); LoadViewState(state); }
        public void Track() { TrackViewState(); }
    }

    [Fact]
    public void SurfaceStateSurvivesPostback()
    {
        Probe before = new Probe();
        // Set before the control joins the page (LoadControl, set, add), then more after tracking starts.
        before.SurfaceApp = new oSurface { recId = 12, name = "SurgicalNotes", isPublished = true };
        before.ParentSurfaceItemId = 77;
        before.IsChildSurface = true;
        before.Track();
        before.SurfaceAppItem = new oSurfaceItem { recId = 345, surfaceId = 12 };
        before.SurfaceAppItemId = 345;
        before.IsClone = true;
        before.ActiveTabPanel = "ArthroscopyIATab";

        // The page serialises the state into __VIEWSTATE and reads it back on the postback.
        ObjectStateFormatter formatter = new ObjectStateFormatter();
        Probe after = new Probe();
        after.Load(formatter.Deserialize(formatter.Serialize(before.Save())));
        Assert.Equal("SurgicalNotes", after.SurfaceApp.name);
        Assert.True(after.SurfaceApp.isPublished);
        Assert.Equal(345, after.SurfaceAppItem.recId);
        Assert.Equal(345, after.SurfaceAppItemId);
        Assert.Equal(77, after.ParentSurfaceItemId);
        Assert.True(after.IsClone && after.IsChildSurface);
        Assert.Equal("ArthroscopyIATab", after.ActiveTabPanel);
        // Unset state reads as empty, as the callers test it (ActiveTabPanel != string.Empty, ids > 0).
        Probe fresh = new Probe();
        Assert.Equal(string.Empty, fresh.ActiveTabPanel);
        Assert.Equal(0, fresh.ParentSurfaceId);
        Assert.False(fresh.IsClone);
    }

    [Fact]
    public void UtilsDateAndNumberRules()
    {
        DateTime notSet = new DateTime(1900, 1, 1);
        // Dates are typed and shown as dd/MM/yyyy; year-only boxes append "/01/01"; month boxes show "MMMM yyyy".
        Assert.Equal(new DateTime(2024, 3, 5), utils.formatStringToDate("05/03/2024"));
        Assert.Equal("05/03/2024", utils.formatDateToString(utils.formatStringToDate(" 05/03/2024 ")));
        Assert.Equal(new DateTime(2024, 1, 1), utils.formatStringToDate("2024" + "/01/01"));
        Assert.Equal(new DateTime(2024, 3, 1), utils.formatStringToDate(new DateTime(2024, 3, 1).ToString("MMMM yyyy")));
        // Empty or unreadable text is the "not set" date, which the view hides (Year > 1900/1901).
        Assert.Equal(notSet, utils.formatStringToDate(""));
        Assert.Equal(notSet, utils.formatStringToDate("31/02/2024"));
        Assert.Equal(notSet, utils.formatStringToDate("not a date"));
        // Note and attachment captions: a DateTime or a stored date's text gives dd/MM/yyyy HH:mm; other text is kept.
        DateTime saved = new DateTime(2024, 3, 5, 14, 30, 0);
        Assert.Equal("05/03/2024 14:30", utils.fixDate(saved));
        Assert.Equal("05/03/2024 14:30", utils.fixDate("2024-03-05 14:30:00"));
        Assert.Equal("05/03/2024 14:30", utils.fixDate(saved.ToString()));
        Assert.Equal("unknown", utils.fixDate("unknown"));
        // Ages in whole years (the caller's example); birthdays from a South African ID's yyMMdd, the century before today's.
        Assert.Equal(23, utils.FormatAge(new DateTime(2000, 6, 15), new DateTime(2024, 6, 14)).years);
        Assert.Equal(24, utils.FormatAge(new DateTime(2000, 6, 15), new DateTime(2024, 6, 15)).years);
        Assert.Equal(new DateTime(1985, 1, 31), utils.FormatBirthdayFromID("8501315009087"));
        Assert.Equal(new DateTime(2005, 3, 12), utils.FormatBirthdayFromID("0503125009087"));
        Assert.Equal(notSet, utils.FormatBirthdayFromID("12ab"));
        // Money: two decimals, thousands grouped unless asked not to.
        Assert.Equal("1,234.50", utils.returnFormattedDecimal(1234.5m.ToString()));
        Assert.Equal("1234.50", utils.returnFormattedDecimal(1234.5m.ToString(), false));
        // Field names and modifier values (joined with '_' and ';') keep letters, digits and spaces only.
        Assert.Equal("MP 012345", utils.stripCharacters("MP 012;34-5!"));
        Assert.Equal("DateofBirthDOB", utils.stripCharacters("Date of Birth (DOB)?").Replace(" ", ""));
        // Rows map onto entities by column name whatever its case, with the reader's types converted; NULL keeps the default.
        DataTable dt = new DataTable();
        dt.Columns.Add("RECID", typeof(long));
        dt.Columns.Add("surfaceFieldId", typeof(int));
        dt.Columns.Add("SurfaceFieldValueBool", typeof(long));
        dt.Columns.Add("surfaceFieldValueDecimal", typeof(double));
        dt.Columns.Add("surfaceFieldValueDate", typeof(string));
        dt.Columns.Add("surfaceFieldValueChar", typeof(string));
        dt.Columns.Add("Tab_Group_Other", typeof(string));
        dt.Rows.Add(9L, 839, 1L, 12.5, "2024-03-05 00:00:00", DBNull.Value, "x");
        oSurfaceFieldData d = (oSurfaceFieldData)utils.ConvertDataTableToList(dt, typeof(oSurfaceFieldData))[0];
        Assert.Equal(9, d.recId);
        Assert.Equal(839, d.surfaceFieldID);
        Assert.True(d.surfaceFieldValueBool);
        Assert.Equal(12.5m, d.surfaceFieldValueDecimal);
        Assert.Equal(new DateTime(2024, 3, 5), d.surfaceFieldValueDate);
        Assert.Equal("", d.surfaceFieldValueChar);
    }

    [Fact]
    public void HandleExceptionLogsWithoutThrowing()
    {
        TextWriter old = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(TextWriter.Synchronized(log));
        try
        {
            string marker = "boom-" + Guid.NewGuid().ToString("N");
            exception.HandleException("surface:", "SaveControl", new InvalidOperationException(marker), new oUser { recId = 7 }, true);
            // Outside a site there is no App_Data: the entry goes to stderr.
            Assert.Contains(marker, log.ToString());
            Assert.Contains("surface:SaveControl (user 7, session severed)", log.ToString());
        }
        finally { Console.SetError(old); }
    }
}
