using System;
using System.Data;
using System.IO;
using framework_business;
using framework_library;
using Xunit;

/// <summary>
/// Rule tests of the framework itself: utils' date and number rules, the error logger.
/// </summary>
public class FrameworkTests
{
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
