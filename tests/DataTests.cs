/*
 * Gives each test a database of its own, built from a temporary copy of the shipped scripts, and
 * exercises the typed data layer against it. The scripts are copied once, when the type is first
 * used. Each test instance then points the static xData.DatabasePath at a new file in that copy.
 * Field and NewItem are helpers: Field looks up seeded fields, and NewItem creates surface items
 * with their field values, an optional parent link and a query-table row. The procedure,
 * query-table and aggregation tests build their data with NewItem. The tests assert how criteria
 * strings, typed tables, saves, updates, deletes, collection saves, named procedure parameters,
 * paging, counts and sums behave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using framework_business;
using Xunit;

/// <summary>
/// Rule tests of the data layer, each on a fresh database made from the shipped schema and seed in a temporary folder.
/// </summary>
public class DataTests
{
    /// <summary>
    /// A static initializer runs once per type, before the first test instance is built, so every
    /// database file of the run goes into this one folder.
    /// </summary>
    static readonly string dir = CopyAppData();

    /// <summary>
    /// Copies the scripts into a folder outside the source tree, so the test databases are never
    /// created next to the shipped files.
    /// </summary>
    static string CopyAppData()
    {
        // Starts at the test binary folder and, on the next line, climbs one parent at a time
        // until a folder holds site/App_Data/schema.sql.
        string root = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "site", "App_Data", "schema.sql"))) root = Path.GetDirectoryName(root);
        // The N format gives 32 hex digits with no dashes, so each run gets a folder name of its
        // own.
        string src = Path.Combine(root, "site", "App_Data"), to = Path.Combine(Path.GetTempPath(), "sn-data-" + Guid.NewGuid().ToString("N"));
        // Creating the procedures subfolder also creates its parent, which the copies below need.
        Directory.CreateDirectory(Path.Combine(to, "procedures"));
        // Only the top-level .sql files of App_Data are copied, because GetFiles does not recurse,
        // but every file of procedures is copied. Replace maps each source path onto the same
        // relative path under the copy.
        foreach (string f in Directory.GetFiles(src, "*.sql").Concat(Directory.GetFiles(Path.Combine(src, "procedures"))))
            File.Copy(f, f.Replace(src, to));
        return to;
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so each test sets the shared static path to a
    /// fresh file name before it touches the data layer.
    /// </summary>
    public DataTests()
    {
        xData.DatabasePath = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".db");
    }

    /// <summary>
    /// Matches on the name alone, across all surfaces, and takes the first hit. If no field
    /// matches, indexing the empty list throws.
    /// </summary>
    static oSurfaceField Field(string name)
    {
        return (oSurfaceField)xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldName", name)[0];
    }

    /// <summary>
    /// Saves the item row first, so that its new recId can key the data rows. It then saves all
    /// values in one collection call and refreshes the item's query-table row. A positive
    /// parentItemId also adds a ParentSurfaceItemId value.
    /// </summary>
    static oSurfaceItem NewItem(int surfaceId, int parentItemId, params (oSurfaceField field, object value)[] values)
    {
        oSurfaceItem item = new oSurfaceItem { surfaceId = surfaceId, isActive = true, dateCreated = DateTime.Now, createdBy = 1 };
        item.recId = xData.SaveTyped("recId", typeof(oSurfaceItem), item);
        ArrayList data = new ArrayList();
        foreach (var v in values)
        {
            oSurfaceFieldData d = new oSurfaceFieldData { surfaceId = surfaceId, surfaceItemId = item.recId, surfaceFieldID = v.field.recId };
            // An int goes to the numeric column and any other value is cast to string, so a value
            // of another type throws here.
            if (v.value is int) d.surfaceFieldValueNum = (int)v.value; else d.surfaceFieldValueChar = (string)v.value;
            data.Add(d);
        }
        if (parentItemId > 0)
        {
            // Names and values pair by position, giving surface id and the literal field name.
            // That field must already exist on the item's surface, or indexing [0] throws.
            oSurfaceField parent = (oSurfaceField)xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldName", surfaceId + ",ParentSurfaceItemId")[0];
            data.Add(new oSurfaceFieldData { surfaceId = surfaceId, surfaceItemId = item.recId, surfaceFieldID = parent.recId, surfaceFieldValueNum = parentItemId });
        }
        xData.SaveTypedCollection("recId", typeof(oSurfaceFieldData), data, "pal_", false);
        // Writes the item's row in the surface's query table, which the count, paging, aggregation
        // and children reads below depend on.
        xData.SaveSurfaceItemToQueryTable(surfaceId, item.recId, true, false);
        return item;
    }

    [Fact]
    public void CriteriaPairByPositionWithNotEqualAndInList()
    {
        // Names and values are comma-separated and paired by position, and the next argument
        // orders the rows. Surface 2 with field type 1, ordered by sequence, is expected to give
        // seven fields with 839 first.
        ArrayList tabs = xData.GetTypedByCriteriaSpecific("rcId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId", "2,1", "sequence", "pal_", false);
        Assert.Equal(7, tabs.Count);
        Assert.Equal(839, ((oSurfaceField)tabs[0]).recId);
        // A value starting with ~<> is a not-equal test. Excluding 839 from those seven leaves
        // six.
        Assert.Equal(6, xData.GetTypedByCriteriaSpecific("redId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,recId", "2,1,~<>839").Count);
        // A value starting with ~() takes a pipe-separated list, so this matches active actions
        // whose type is 1, 3 or 6.
        Assert.Equal(6, xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceAction), "isActive,actionType", "1,~()1|3|6").Count);
        Assert.Empty(xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceAction), "actionType,action", "3,"));
        // SURFACEID in capitals still matches, so criteria names are matched regardless of case.
        Assert.True(xData.VerifyExists("recId", typeof(oSurfaceField), "SURFACEID,surfaceFieldName", "2,ParentSurfaceItemId", "", "", false));
        Assert.Single(xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookupCategory), "lookupCategory,isActive", "Side,1", "", "pal_", false));
    }

    [Fact]
    public void TablesAreTypedLikeTheProperties()
    {
        // The column types come from the entity's property types: int, bool and string here, and
        // DateTime and decimal for the field data below.
        DataTable dt = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId", "2", "recId");
        Assert.Equal(typeof(int), dt.Columns["surfaceFieldTypeId"].DataType);
        Assert.Equal(typeof(bool), dt.Columns["isActive"].DataType);
        Assert.Equal(typeof(string), dt.Columns["relationalSurface"].DataType);
        // Every seeded field of surface 2 is expected to be active, and its text column to read
        // back as a string, never a null.
        Assert.True(dt.AsEnumerable().All(r => r.Field<bool>("isActive") && r.Field<string>("relationalSurface") != null));
        // A bool cell prints as True rather than a number.
        Assert.Equal("True", dt.Rows[0]["isActive"].ToString());
        DataTable data = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId", "0", "");
        Assert.Equal(typeof(DateTime), data.Columns["surfaceFieldValueDate"].DataType);
        Assert.Equal(typeof(decimal), data.Columns["surfaceFieldValueDecimal"].DataType);
        // The typed table must serialize with the binary formatter without throwing. The stream is
        // not kept.
        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(new MemoryStream(), dt);
    }

    [Fact]
    public void SaveReadUpdateDelete()
    {
        // The time has zero seconds, so the value read back can be compared exactly.
        oNote note = new oNote { moduleId = 10, typeId = 1, entityId = 5, title = "Seen", dateSaved = new DateTime(2024, 3, 1, 9, 30, 0), isActive = true };
        int id = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);
        Assert.True(id > 0);
        // The argument after the values orders the rows, here by newest dateSaved first.
        oNote back = (oNote)xData.GetTypedByCriteriaSpecific("recId", typeof(oNote), "moduleId,entityId,typeId", "10,5,1", "dateSaved DESC", "pal_", false)[0];
        Assert.Equal(id, back.recId);
        Assert.Equal(new DateTime(2024, 3, 1, 9, 30, 0), back.dateSaved);
        // The caption was never set, yet it reads back as an empty string.
        Assert.Equal("", back.caption);
        back.caption = "Follow up";
        // The key value is passed as text. The call returns true for an existing row, and for an
        // id with no row it returns false, as the next check shows.
        Assert.True(xData.UpdateTyped("recId", id.ToString(), typeof(oNote), back, "pal_", false));
        Assert.Equal("Follow up", ((oNote)xData.GetTypedByCriteriaSpecific("recId", typeof(oNote), "recId", id.ToString())[0]).caption);
        Assert.False(xData.UpdateTyped("recId", "999999", typeof(oNote), back));
        // Published rows use the publ_ prefix, and their columns carry the surface's field names.
        oSurgicalNotes sn = new oSurgicalNotes { itemID = 7, surfaceId = 2, isActive = true, GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side = 1502 };
        sn.recId = xData.SaveTyped("recId", typeof(oSurgicalNotes), sn, "publ_", false);
        // The criteria name is itemId while the property is itemID, and the lookup still finds the
        // row.
        Assert.Equal(1502, ((oSurgicalNotes)xData.GetTypedByCriteriaSpecific("recId", typeof(oSurgicalNotes), "itemId", "7", "", "publ_", false)[0]).GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side);
        // After the delete, the same recId lookup finds nothing.
        Assert.True(xData.DeleteTyped("recId", id.ToString(), typeof(oNote), "pal_", false));
        Assert.Empty(xData.GetTypedByCriteriaSpecific("recId", typeof(oNote), "recId", id.ToString()));
    }

    [Fact]
    public void CollectionsUpsert()
    {
        // a starts without a recId, so this first collection save inserts it.
        oSurfaceFieldData a = new oSurfaceFieldData { surfaceId = 2, surfaceItemId = 1, surfaceFieldID = 301, surfaceFieldValueChar = "a" };
        xData.SaveTypedCollection("recId", typeof(oSurfaceFieldData), new ArrayList { a }, "pal_", false);
        a.surfaceFieldValueChar = "b";
        oSurfaceFieldData c = new oSurfaceFieldData { surfaceId = 2, surfaceItemId = 1, surfaceFieldID = 302, surfaceFieldValueDecimal = 2.5m };
        // The update call reports true even though c has not been saved yet.
        Assert.True(xData.UpdateTypedCollection("recId", typeof(oSurfaceFieldData), new ArrayList { a, c }, "pal_", false));
        // Saving a and c again must not duplicate a: two rows are expected in all, with a holding
        // its changed text.
        xData.SaveTypedCollection("recId", typeof(oSurfaceFieldData), new ArrayList { a, c }, "pal_", false);
        // Ordered by recId, so a comes before c.
        ArrayList rows = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", "2,1", "recId");
        Assert.Equal(2, rows.Count);
        Assert.Equal("b", ((oSurfaceFieldData)rows[0]).surfaceFieldValueChar);
        Assert.Equal(2.5m, ((oSurfaceFieldData)rows[1]).surfaceFieldValueDecimal);
    }

    [Fact]
    public void ProceduresBindNamedParameters()
    {
        oSurfaceField number = Field("PatientInformation_PatientDetails_PatientNumber"), mobile = Field("PatientInformation_PatientDetails_MobileNumber");
        // Gives the patient number an action that makes it a lookup on the mobile number field.
        // The procedure below reads that setup.
        number.actionType = 1; number.action = 3; number.actionSource = mobile.recId;
        xData.UpdateTyped("recId", number.recId.ToString(), typeof(oSurfaceField), number);
        NewItem(1, 0, (mobile, "0821234567"), (number, "P1001"));
        // The parameters bind by name. The procedure is expected to find the saved item whose
        // mobile number equals the given value and return that item's patient number in the first
        // cell.
        var p = new List<oDynamicParam> { new oDynamicParam { paramDisplayName = "surfaceFieldId", paramObject = number.recId }, new oDynamicParam { paramDisplayName = "surfaceItemId", paramObject = 0 },
            new oDynamicParam { paramDisplayName = "unsavedItemValueToMatch", paramObject = "0821234567" } };
        Assert.Equal("P1001", xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetSurfaceActionLookupFieldValue", p).Rows[0][0].ToString());
        // Makes a parent item on surface 1 with no values and two children on surface 2 that point
        // to it through ParentSurfaceItemId.
        oSurfaceItem patient = NewItem(1, 0);
        NewItem(2, patient.recId);
        NewItem(2, patient.recId);
        var c = new List<oDynamicParam> { new oDynamicParam { paramDisplayName = "SurfaceID", paramObject = 2 }, new oDynamicParam { paramDisplayName = "ParentSurfaceItemId", paramObject = patient.recId } };
        DataTable children = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetChildSurfaceData", c);
        Assert.Equal(2, children.Rows.Count);
        Assert.Equal(typeof(int), children.Columns["itemID"].DataType);
        // The same list gains RowLimit 1, which limits the summarized procedure to one row.
        c.Add(new oDynamicParam { paramDisplayName = "RowLimit", paramObject = 1 });
        Assert.Single(xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetChildSurfaceDataSummarized", c, "pal_", false).Rows);
    }

    [Fact]
    public void QueryTableRowsAreSavedPagedCountedAndRemoved()
    {
        oSurfaceField surname = Field("PatientInformation_PatientDetails_Surname"), age = Field("PatientInformation_PatientDetails_Age");
        // Three patients on surface 1. NewItem writes each one's query-table row.
        oSurfaceItem first = NewItem(1, 0, (surname, "Botha"), (age, 40));
        NewItem(1, 0, (surname, "Naidoo"), (age, 52));
        NewItem(1, 0, (surname, "Smith"), (age, 33));
        Assert.Equal(3, xData.GetSurfaceQueryDataCount(1, 0, "", "", false));
        // With an empty filter, the search text naid matches part of one surname, so the match
        // ignores case.
        Assert.Equal(1, xData.GetSurfaceQueryDataCount(1, 0, "naid", "", false));
        // The filter is a SQL condition on query-table columns. Two of the three rows meet both IN
        // lists; the age 52 fails.
        Assert.Equal(2, xData.GetSurfaceQueryDataCount(1, 0, "", "PatientInformation_PatientDetails_Surname IN ('Botha', 'Smith')\r\n AND PatientInformation_PatientDetails_Age IN (33, 40)", false));
        // Sorted by age descending, the ages run 52, 40, 33. The one row expected is 40, the
        // second of them.
        DataTable page = xData.GetSurfaceQueryDataPaged(1, 1, 1, "PatientInformation_PatientDetails_Age DESC", "", 1, 0, "", false, false);
        Assert.Single(page.Rows);
        Assert.Equal(40, page.Rows[0].Field<int>("PatientInformation_PatientDetails_Age"));
        Assert.Equal("Botha", xData.GetSurfaceQueryItemData(1, first.recId).Rows[0]["PatientInformation_PatientDetails_Surname"].ToString());
        // The item is flagged deleted and its query-table row removed. After that, both the count
        // and the full read see two rows.
        first.isDeleted = true;
        xData.UpdateTyped("recId", first.recId.ToString(), typeof(oSurfaceItem), first);
        xData.DeleteSurfaceItemFromQueryTable(1, first.recId);
        Assert.Equal(2, xData.GetSurfaceQueryDataCount(1, 0, "", "", false));
        Assert.Equal(2, xData.GetSurfaceDataAll(1, true, false).Rows.Count);
    }

    [Fact]
    public void AggregationSumsTheChildrenOfAParent()
    {
        oSurfaceField age = Field("PatientInformation_PatientDetails_Age");
        // NewItem looks this field up by name on the item's surface, so it has to exist before
        // items with a parent are made.
        oSurfaceField parentField = new oSurfaceField { surfaceId = 1, surfaceFieldTypeId = 4, surfaceFieldName = "ParentSurfaceItemId", isActive = true };
        xData.SaveTyped("recId", typeof(oSurfaceField), parentField, "pal_", false);
        // Children of 9 have ages 10 and 15 and the child of 8 has 99. The sum for 9 is 10 + 15 =
        // 25, leaving out the 99.
        NewItem(1, 9, (age, 10));
        NewItem(1, 9, (age, 15));
        NewItem(1, 8, (age, 99));
        Assert.Equal(25m, xData.GetSurfaceAggregationSum(1, age.recId, 9));
        // A parent with no children sums to 0.
        Assert.Equal(0m, xData.GetSurfaceAggregationSum(1, age.recId, 7, false));
        Assert.Equal(2, xData.GetChildSurfaceQueryData(1, 9).Rows.Count);
    }

    [Fact]
    public void PublishedRowsArePagedAndRemoved()
    {
        // The item is saved with the default arguments. The published row below points to it
        // through itemID.
        oSurfaceItem item = new oSurfaceItem { surfaceId = 2, isActive = true };
        item.recId = xData.SaveTyped("recId", typeof(oSurfaceItem), item);
        // The published row is written directly, with parent 4 and a procedure the search below
        // will match.
        xData.SaveTyped("recId", typeof(oSurgicalNotes), new oSurgicalNotes { itemID = item.recId, surfaceId = 2, ParentSurfaceItemId = 4, isActive = true,
            GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure = "Arthroscopy", GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date = new DateTime(2024, 5, 2) }, "publ_", false);
        // The search arthro finds the procedure Arthroscopy, so the published search also ignores
        // case.
        Assert.Equal(1, xData.GetPublishedSurfaceDataCount(2, 0, "arthro", "", false));
        DataTable page = xData.GetPublishedSurfaceDataPaged(2, 0, 50, "GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date DESC", "", 1, 0, "", false, false, false, "");
        Assert.Equal(item.recId, page.Rows[0].Field<int>("itemId"));
        Assert.Equal(new DateTime(2024, 5, 2), page.Rows[0].Field<DateTime>("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date"));
        // Reading the children of parent 4 returns the single note.
        Assert.Single(xData.GetChildPublishedSurfaceData(2, 4, 1, 0).Rows);
        // Deleting by item id leaves surface 2 with no published rows.
        xData.DeletePublishedSurfaceItem(2, item.recId);
        Assert.Equal(0, xData.GetPublishedSurfaceDataCount(2, 0, "", "", false));
    }
}
