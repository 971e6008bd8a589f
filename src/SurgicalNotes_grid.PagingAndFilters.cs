/*
 * Collects bulk-edit values, resolves band lookups, fills the compare dropdowns, sums grid
 * columns, and routes the first page load and the paging and filter events for a surface grid
 * control. On a first request Page_Load restores context from the one-shot
 * Session["SurfaceControlParcel"] handoff, binds the column filters and the grid, and then either
 * redirects to form or view mode, shows the compare panel, or shows the grid. Every redirect to
 * another mode stores a fresh parcel in that same session key first. Paging handlers read the page
 * number from txbPageNumber and the page size from ddSurfaceEntries before calling
 * BindSurfaceGrid. sumDataTable fills SurfaceGridTotals and SurfaceGridAverages, which getTotalFor
 * and getAverageFor then read; many methods log failures through exception.HandleException and
 * send the browser to /error.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using framework_library;
using framework_business;
using Telerik.Web.UI;

public partial class controls_surface_custom_SurgicalNotes_grid : ISurfaceBase
{
    /// <summary>
    /// Builds one oSurfaceFieldData per bulk field, except file and logo fields, and appends it to
    /// surfaceData, reusing the item's stored row for that field when one exists. Returns true when
    /// every field was processed. On an exception it returns false, but entries already appended
    /// stay in surfaceData.
    /// </summary>
    private bool SaveBulkUpdate(oSurfaceItem _surfaceItem, ArrayList bulkFields, ref ArrayList surfaceData)
    {			
			try
			{
				// Loads every stored field value of this surface item in one query, ordered by
				// recId, so the loop below can filter it in memory instead of querying once per
				// field.
				DataTable dtSurfaceData = (DataTable)xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", _surfaceItem.surfaceId + "," + _surfaceItem.recId, "recId", "pal_", false);
				DataTable dtSurfaceDataRow = new DataTable();
                // Clone copies only the schema, giving an empty table with the same columns to
                // receive each field's filtered rows.
                dtSurfaceDataRow = dtSurfaceData.Clone();

                foreach (oSurfaceField bulkField in bulkFields)
                {
                    // File and logo fields get no entry at all, so they are not carried into
                    // surfaceData.
                    if (bulkField.surfaceFieldTypeId != framework_business.pNums.FieldType.file.GetHashCode()
                        && bulkField.surfaceFieldTypeId != framework_business.pNums.FieldType.logo.GetHashCode())
                    {

                        oSurfaceFieldData sfd = new oSurfaceFieldData();
                        // Emptied on each pass so rows copied for the previous field do not remain
                        // when the next field is converted.
                        dtSurfaceDataRow.Clear();
                        var sfds = dtSurfaceData.AsEnumerable().Where(enVal => enVal.Field<Int32>("surfaceFieldID") == bulkField.recId);
                        sfds.CopyToDataTable(dtSurfaceDataRow, LoadOption.OverwriteChanges);

                        // Takes the first stored row for this field, the lowest recId given the
                        // query's order. If the field has no stored value yet, sfd stays the new
                        // empty object created above.
                        foreach (oSurfaceFieldData data in utils.ConvertDataTableToList(dtSurfaceDataRow, typeof(oSurfaceFieldData)))
                        {
                            sfd = data;
                            break;
                        }

                        // The identifying ids are set in every case, so a newly created object is
                        // still tied to this field, surface and item.
                        sfd.surfaceFieldID = bulkField.recId;
                        sfd.surfaceId = _surfaceItem.surfaceId;
                        sfd.surfaceItemId = _surfaceItem.recId;

                        switch ((pNums.FieldType)System.Enum.ToObject(typeof(pNums.FieldType), bulkField.surfaceFieldTypeId))
                        {
                            case framework_business.pNums.FieldType.number:

                                TextBox txbBulkText = (TextBox)pnlBulkUpdate.FindControl("bulk_" + bulkField.surfaceFieldName);
                                if (txbBulkText != null)
                                {
                                    // The ParentSurfaceItemId number field is left with whatever
                                    // value was already stored, even when a bulk textbox exists
                                    // for it.
                                    if (bulkField.surfaceFieldName != "ParentSurfaceItemId")
                                    {
                                        int txbBulkTextValue = 0;
                                        // TryParse leaves 0 on failure, so a blank or non-numeric
                                        // entry is saved as 0, not skipped; the money case below
                                        // does the same with decimal.Zero.
                                        Int32.TryParse(txbBulkText.Text, out txbBulkTextValue);

                                        sfd.surfaceFieldValueNum = txbBulkTextValue;
                                    }

                                }
                                break;
                            case framework_business.pNums.FieldType.money:
                                TextBox txbBulkDecimal = (TextBox)pnlBulkUpdate.FindControl("bulk_" + bulkField.surfaceFieldName);
                                if (txbBulkDecimal != null)
                                {
                                    decimal txbBulkDecimalValue = decimal.Zero;
                                    decimal.TryParse(txbBulkDecimal.Text, out txbBulkDecimalValue);

                                    sfd.surfaceFieldValueDecimal = txbBulkDecimalValue;
                                }
                                break;

                            case framework_business.pNums.FieldType.lookup:
                                DropDownList ddBulkLookup = (DropDownList)pnlBulkUpdate.FindControl("bulk_" + bulkField.surfaceFieldName);

                                if (ddBulkLookup != null)
                                {
                                    // A field with a relationalObject other than empty or "0"
                                    // keeps the selected value as text. Otherwise the value is
                                    // parsed into surfaceFieldLookupID, and a non-numeric
                                    // selection gives 0.
                                    if (bulkField.relationalObject.Length > 0 && bulkField.relationalObject != "0")
                                    {
                                        sfd.surfaceFieldValueChar = ddBulkLookup.SelectedValue.ToString();
                                    }
                                    else
                                    {
                                        int ddBulkLookupValue = 0;
                                        Int32.TryParse(ddBulkLookup.SelectedValue, out ddBulkLookupValue);

                                        sfd.surfaceFieldLookupID = ddBulkLookupValue;
                                    }
                                }
                                break;
                            case framework_business.pNums.FieldType.textarea:

                                TextBox txbBulkTextArea = (TextBox)pnlBulkUpdate.FindControl("bulk_" + bulkField.surfaceFieldName);

                                if (txbBulkTextArea != null)
                                {
                                    sfd.surfaceFieldValueChar = txbBulkTextArea.Text;
                                }
                                break;
                        }

                        // Fields of any type the switch does not handle are still added here,
                        // carrying their existing stored values and the ids set above.
                        surfaceData.Add(sfd);
                    }
                }

				return true;
			}
			catch (Exception ex)
			{
				// Redirect with false does not end the request, so the method still reaches the
				// return statement.
				exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
				Response.Redirect("/error", false);
				return false;
			}
    }
    /// <summary>
    /// Maps sourceValue to a band in another surface's table whose columns end in _Bottom, _Top and
    /// _Lookup, and returns that row's Lookup text. It returns "" when actionValue names no
    /// surface, when a column is missing, or when no band matches.
    /// </summary>
    private string CalculateLookup(oSurfaceField lookupField, decimal sourceValue)
    {
        string lookupValue = "";
        try
        {
            #region Setup

            int lookupSurfaceId = 0;
            // actionValue holds the id of the surface used as the lookup table; a blank or
            // non-numeric value gives 0, which ends the method here.
            Int32.TryParse(lookupField.actionValue, out lookupSurfaceId);

            //completing returning the lookup value is only supported for width,height lookup tables.
            //for other types you must use the distinct sumList sql function to retrieve the value
            if (lookupSurfaceId <= 0)
                return lookupValue;

            DataTable dtLookup = xData.GetSurfaceDataAll(lookupSurfaceId, true, false);

            #endregion

            #region Rename Table

            // Column names are normalised so the band logic can use fixed names whatever prefix
            // the lookup surface gives them. A second column with the same ending would clash with
            // the name already taken and raise, which the catch sends to the error page.
            foreach (DataColumn dc in dtLookup.Columns)
            {
                if (dc.ColumnName.EndsWith("_Bottom"))
                    dc.ColumnName = "Bottom";
                else if (dc.ColumnName.EndsWith("_Top"))
                    dc.ColumnName = "Top";
                else if (dc.ColumnName.EndsWith("_Lookup"))
                    dc.ColumnName = "Lookup";
            }

            // Indexing Columns by a missing name returns null rather than throwing, which makes
            // this check possible.
            if (dtLookup.Columns["Bottom"] == null || dtLookup.Columns["Top"] == null || dtLookup.Columns["Lookup"] == null)
                return lookupValue;
            
            #endregion

            // The view orders rows by the Bottom column's own type, so the band index below
            // follows ascending Bottom values only when that column is numeric; a text column
            // sorts "100" before "20".
            dtLookup.DefaultView.Sort = "Bottom";
            for (int currentRow = 0; currentRow < dtLookup.DefaultView.Count; currentRow++)
            {
                DataRowView currentLookupValue = dtLookup.DefaultView[currentRow];
                decimal bottom = decimal.Zero;
                // Only the first band may have an unreadable Bottom, because the first band never
                // tests its Bottom value. Any other row with an unreadable Bottom is skipped.
                if (!decimal.TryParse(currentLookupValue["Bottom"].ToString(), out bottom) && currentRow != 0)
                    continue;

                decimal top = decimal.Zero;
                // Likewise only the last band may leave Top blank, since the last band never tests
                // its Top value. The last index comes from Rows.Count, which equals the view count
                // while the view has no row filter.
                if (!decimal.TryParse(currentLookupValue["Top"].ToString(), out top) && currentRow != dtLookup.Rows.Count - 1)
                    continue;

                // The first band is open below: it matches any value up to its Top. With bands
                // 0-100 A, 100-200 B and 200-blank C, a value of 100 stops here and returns A,
                // because the first match wins and boundaries are inclusive on both sides.
                if (currentRow == 0)
                {
                    if (sourceValue <= top)
                    {
                        lookupValue = currentLookupValue["Lookup"].ToString(); ;
                        break;
                    }
                }
                else if (currentRow == dtLookup.Rows.Count - 1)
                {
                    // The last band is open above. In the same example 250 fails the first two
                    // bands and matches C here, since 250 is at least 200.
                    if (sourceValue >= bottom)
                    {
                        lookupValue = currentLookupValue["Lookup"].ToString(); ;
                        break;
                    }
                }
                else
                {
                    // Middle bands include both ends, so 150 returns B. A value in a gap between
                    // bands matches nothing and leaves the result "".
                    if (sourceValue >= bottom && sourceValue <= top)
                    {
                        lookupValue = currentLookupValue["Lookup"].ToString(); ;
                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

        return lookupValue;
    }
    /// <summary>
    /// Performs the same band lookup as the overload above, but reads the lookup surface id from
    /// the actionValue column of a field data row.
    /// </summary>
    private string CalculateLookup(DataRow lookupFieldRow, decimal sourceValue)
    {
        string lookupValue = "";
        try
        {
            #region Setup

            int lookupSurfaceId = 0;
            // A DBNull actionValue turns into "", which fails to parse and returns "" below. A row
            // without an actionValue column raises, and the catch sends the browser to the error
            // page.
            Int32.TryParse(lookupFieldRow["actionValue"].ToString(), out lookupSurfaceId);

            //completing returning the lookup value is only supported for width,height lookup tables.
            //for other types you must use the distinct sumList sql function to retrieve the value
            if (lookupSurfaceId <= 0)
                return lookupValue;

            DataTable dtLookup = xData.GetSurfaceDataAll(lookupSurfaceId, true, false);

            #endregion

            #region Rename Table

            foreach (DataColumn dc in dtLookup.Columns)
            {
                if (dc.ColumnName.EndsWith("_Bottom"))
                    dc.ColumnName = "Bottom";
                else if (dc.ColumnName.EndsWith("_Top"))
                    dc.ColumnName = "Top";
                else if (dc.ColumnName.EndsWith("_Lookup"))
                    dc.ColumnName = "Lookup";
            }

            if (dtLookup.Columns["Bottom"] == null || dtLookup.Columns["Top"] == null || dtLookup.Columns["Lookup"] == null)
                return lookupValue;

            #endregion

            dtLookup.DefaultView.Sort = "Bottom";
            for (int currentRow = 0; currentRow < dtLookup.DefaultView.Count; currentRow++)
            {
                DataRowView currentLookupValue = dtLookup.DefaultView[currentRow];
                decimal bottom = decimal.Zero;
                if (!decimal.TryParse(currentLookupValue["Bottom"].ToString(), out bottom) && currentRow != 0)
                    continue;

                decimal top = decimal.Zero;
                if (!decimal.TryParse(currentLookupValue["Top"].ToString(), out top) && currentRow != dtLookup.Rows.Count - 1)
                    continue;

                if (currentRow == 0)
                {
                    if (sourceValue <= top)
                    {
                        lookupValue = currentLookupValue["Lookup"].ToString(); ;
                        break;
                    }
                }
                else if (currentRow == dtLookup.Rows.Count - 1)
                {
                    if (sourceValue >= bottom)
                    {
                        lookupValue = currentLookupValue["Lookup"].ToString(); ;
                        break;
                    }
                }
                else
                {
                    if (sourceValue >= bottom && sourceValue <= top)
                    {
                        lookupValue = currentLookupValue["Lookup"].ToString(); ;
                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

        return lookupValue;
    }
    /// <summary>
    /// On a tabbed grid, reselects in the browser the tab that holds the given repeater, so a
    /// postback does not land on the first tab.
    /// </summary>
    private void KeepSelectedGridTab(Repeater repeater)
    {
        if (SurfaceApp != null)
        {
            if (this.MainGridOptions.isTabbed)
            {
                // The repeater ID must be "rpt" followed by the tab field's recId, for example
                // "rpt42" gives 42; anything else makes int.Parse throw, and this method has no
                // catch.
                int recId = int.Parse(repeater.ID.Replace("rpt", ""));
                // The tabs are the surface's active, top-level separator fields ordered by
                // sequence, so their position here must match the order of the tab list items on
                // the page.
                ArrayList sfList = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", SurfaceApp.recId + ",1,0," + (int)pNums.FieldType.seperator, "sequence", "pal_", false);

                int index = 0;
                foreach (oSurfaceField sf in sfList)
                {
                    index++;

                    if (sf.recId == recId)
                    {
                        // jQuery's :eq is zero-based, hence index - 1. If separators 10, 42 and 55
                        // are listed, repeater rpt42 is second and shows li:eq(1).
                        string jscript = "$('#gSurfaceTabs li:eq(" + (index - 1).ToString() + ") a').tab('show');";
                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "ClickGridTab", jscript, true);

                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the surface's app template from the control of the module whose recId is 10. It is
    /// static, so controlPath and surfacePath must be static members of this class.
    /// </summary>
    private static void BuildControl(oSurface surface)
    {
        //get the module control linked to this surface
        foreach (oModule module in xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", 10.ToString(), "", "pal_", false))
        {
            surfaceHandler.BuildSurfaceAppTemplate(surface, controlPath + module.control, surfacePath, true);
        }
    }
    /// <summary>
    /// Fills one compare dropdown per surface column with the items of the surface's first
    /// filterable, comparable field, preselects a different item in each, and fires the selection
    /// handler for each one.
    /// </summary>
    private void BindCompareDropdowns(oSurface surface, string parentSurface = "")
    {
        try
        {
            oSurfaceField surfaceField = null;
            // Only the first field by sequence is used. If the surface has none, no dropdown is
            // touched.
            foreach (oSurfaceField obj in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isFilter,isComparable", surface.recId + ",1,1", "sequence", "pal_", false))
            {
                surfaceField = obj;
                break;
            }

            if (surfaceField != null)
            {
                for (int i = 1; i <= surface.columnCount; i++)
                {
                    DropDownList ddl = null;
                    // Dropdown IDs are ddlCompare_{column}__{surface recId}, with
                    // __{parentSurface} appended for a parent surface. A dropdown must exist for
                    // every column from 1 to columnCount, or ddl stays null and the binding below
                    // raises.
                    if (parentSurface != "")
                    {
                        if (pnlSurfaceCompare.FindControl("ddlCompare_" + i.ToString() + "__" + surface.recId + "__" + parentSurface) != null)
                            ddl = (DropDownList)pnlSurfaceCompare.FindControl("ddlCompare_" + i.ToString() + "__" + surface.recId + "__" + parentSurface);
                    }
                    else
                    {
                        if (pnlSurfaceCompare.FindControl("ddlCompare_" + i.ToString() + "__" + surface.recId) != null)
                            ddl = (DropDownList)pnlSurfaceCompare.FindControl("ddlCompare_" + i.ToString() + "__" + surface.recId);
                    }

                    // Inside a child surface the items come from the child data procedure, keyed
                    // by itemID and showing the column named after the compare field.
                    if (IsChildSurface)
                    {
                        DataTable dt = new DataTable();
                        List<oDynamicParam> dynParams = new List<oDynamicParam>();
                        oDynamicParam dynParam = new oDynamicParam();
                        dynParam.paramDisplayName = "SurfaceID";
                        // This branch passes SurfaceApp.recId, not surface.recId, as the surface
                        // whose children are read.
                        dynParam.paramObject = SurfaceApp.recId;
                        dynParams.Add(dynParam);
                        oDynamicParam dynParam2 = new oDynamicParam();
                        dynParam2.paramDisplayName = "ParentSurfaceItemId";
                        dynParam2.paramObject = ParentSurfaceItemId;
                        dynParams.Add(dynParam2);

                        dt = (DataTable)xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetChildSurfaceData", dynParams, "pal_", false);

                        ddl.DataSource = dt;
                        ddl.DataValueField = "itemID";
                        ddl.DataTextField = surfaceField.surfaceFieldName;
                        if (surfaceField.surfaceFieldTypeId == (int)pNums.FieldType.date)
                        {
                            // The computed DateTime column copies the text column so that the
                            // dd/MM/yyyy format applies; a format string has no effect on a plain
                            // string value.
                            dt.Columns.Add("dateField", typeof(DateTime), surfaceField.surfaceFieldName);
                            ddl.DataTextField = "dateField";
                            ddl.DataTextFormatString = "{0:dd/MM/yyyy}";
                        }
                    }
                    else if (parentSurface != "")
                    {
                        // With no current item there is no parent id to pass, so no data source is
                        // set for this dropdown.
                        if (SurfaceAppItem != null)
                        {
                            DataTable dt = new DataTable();
                            List<oDynamicParam> dynParams = new List<oDynamicParam>();
                            oDynamicParam dynParam = new oDynamicParam();
                            dynParam.paramDisplayName = "SurfaceID";
                            dynParam.paramObject = surface.recId;
                            dynParams.Add(dynParam);
                            oDynamicParam dynParam2 = new oDynamicParam();
                            dynParam2.paramDisplayName = "ParentSurfaceItemId";
                            dynParam2.paramObject = SurfaceAppItem.recId;
                            dynParams.Add(dynParam2);

                            dt = (DataTable)xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetChildSurfaceData", dynParams, "pal_", false);
                            ddl.DataSource = dt;
                            ddl.DataValueField = "itemID";
                            ddl.DataTextField = surfaceField.surfaceFieldName;
                            if (surfaceField.surfaceFieldTypeId == (int)pNums.FieldType.date)
                            {
                                dt.Columns.Add("dateField", typeof(DateTime), surfaceField.surfaceFieldName);
                                ddl.DataTextField = "dateField";
                                ddl.DataTextFormatString = "{0:dd/MM/yyyy}";
                            }
                        }
                    }
                    else
                    {
                        // For a top-level surface the stored field values are bound directly, with
                        // the item id as value. Only date and text fields get a display column;
                        // other types leave DataTextField as it was.
                        ArrayList arrData = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceFieldID", surface.recId + "," + surfaceField.recId, "", "pal_", false);
                        ddl.DataSource = arrData;
                        ddl.DataValueField = "surfaceItemId";
                        switch ((pNums.FieldType)System.Enum.ToObject(typeof(pNums.FieldType), surfaceField.surfaceFieldTypeId))
                        {
                            case pNums.FieldType.date:
                                ddl.DataTextField = "surfaceFieldValueDate";
                                ddl.DataTextFormatString = "{0:dd/MM/yyyy}";
                                break;
                            case pNums.FieldType.text:
                                ddl.DataTextField = "surfaceFieldValueChar";
                                break;

                        }

                    }

                    // The selection below depends on the item count that exists only after
                    // binding.
                    ddl.DataBind();

                    // Column i preselects item min(i - 1, 3) when the list is long enough,
                    // otherwise the highest index it can. With 2 items, column 1 keeps index 0 and
                    // columns 2 and 3 both select index 1; with 10 items, columns 1 to 5 get 0, 1,
                    // 2, 3 and 3.
                    if (i > 3 && ddl.Items.Count > 3)
                    {
                        ddl.SelectedIndex = 3;
                        ddlCompare_SelectedIndexChanged(ddl, EventArgs.Empty);
                    }
                    else if (i > 2 && ddl.Items.Count > 2)
                    {
                        ddl.SelectedIndex = 2;
                        ddlCompare_SelectedIndexChanged(ddl, EventArgs.Empty);
                    }
                    else if (i > 1 && ddl.Items.Count > 1)
                    {
                        ddl.SelectedIndex = 1;
                        ddlCompare_SelectedIndexChanged(ddl, EventArgs.Empty);
                    }
                    else
                    {
                        ddlCompare_SelectedIndexChanged(ddl, EventArgs.Empty);
                    }

                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }


    }

    /// <summary>
    /// Returns a field's running total formatted with formatString; a field with no entry reads as
    /// 0. getAverageFor below does the same with the averages.
    /// </summary>
    protected string getTotalFor(string field, string formatString)
    {
        decimal fieldTotal = decimal.Zero;
        SurfaceGridTotals.TryGetValue(field, out fieldTotal);

        return fieldTotal.ToString(formatString);
    }
    protected string getAverageFor(string field, string formatString)
    {
        decimal fieldAverage = decimal.Zero;
        SurfaceGridAverages.TryGetValue(field, out fieldAverage);

        return fieldAverage.ToString(formatString);
    }
    /// <summary>
    /// Adds each row's value for every total key that is also a column in dt, then sets each
    /// average to its total divided by the row count. An empty table changes nothing.
    /// </summary>
    private void sumDataTable(DataTable dt)
    {
        try
        {
            if (dt.Rows.Count > 0)
            {
                // The keys are copied because assigning to a dictionary entry while enumerating
                // its Keys collection raises an exception.
                List<string> keys = new List<string>(SurfaceGridTotals.Keys);

                for (int rowCount = 0; rowCount < dt.Rows.Count; rowCount++)
                {
                    foreach (string key in keys)
                    {

                        if (dt.Columns.Contains(key))
                        {
                            // A blank cell is written back into dt as 0, so the caller's table is
                            // changed, and the row still counts toward the averages.
                            if (dt.Rows[rowCount][key].ToString() == "")
                                dt.Rows[rowCount][key] = 0;

                            // Adds to whatever the dictionary already holds rather than starting
                            // from zero. A value Convert.ToDecimal cannot read raises, and the
                            // catch sends the browser to the error page.
                            SurfaceGridTotals[key] += Convert.ToDecimal(dt.Rows[rowCount][key]);
                        }
                    }
                }

                List<string> keys2 = new List<string>(SurfaceGridAverages.Keys);

                foreach (string key in keys2)
                {
                    // Divides by all rows, blanks included: values 10, blank and 20 give a total
                    // of 30 and an average of 10. An average key with no matching total key raises
                    // here.
                    SurfaceGridAverages[key] = SurfaceGridTotals[key] / dt.Rows.Count;
                }

            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

    }


    protected void Page_Init(object sender, EventArgs e)
    {
        if (SurfaceApp != null)
        {
            #region Build Template

            if (SurfaceAppItem == null)
            {
                oSurfaceItem surfaceItem = new oSurfaceItem();
                surfaceItem.surfaceId = SurfaceApp.recId;
            }
            #endregion
        }
    }
    /// <summary>
    /// On a first request restores the handed-over context, binds filters and grid, and routes to
    /// form mode, view mode, the compare panel or the grid. On every request it fills in the grid
    /// edit type when none is set.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            #region local variables

            oUser currentUser = handler.ReturnUser();
            oSurfaceControlParcel parcel = new oSurfaceControlParcel();

            #endregion

            if (SurfaceApp != null)
            {
                if (!Page.IsPostBack)
                {

                    #region Session

                    // The parcel is a one-shot handoff from a redirect; it is removed right after
                    // use so a later plain visit does not reuse it. A parcel whose SurfaceAppItem
                    // is null raises at the recId read.
                    if (utils.verifySession("SurfaceControlParcel"))
                    {
                        parcel = (oSurfaceControlParcel)Session["SurfaceControlParcel"];

                        SurfaceApp = parcel.SurfaceApp;
                        SurfaceAppItem = parcel.SurfaceAppItem;
                        SurfaceAppItemId = parcel.SurfaceAppItem.recId;
                        ParentSurfaceItemId = parcel.ParentSurfaceItemId;
                        ParentSurfaceId = parcel.ParentSurfaceId;
                        ChildParentSurfaceId = parcel.ChildParentSurfaceId;
                        ChildParentSurfaceItemId = parcel.ChildParentSurfaceItemId;
                        IsChildSurface = parcel.IsChildSurface;
                        IsSubChildSurface = parcel.IsSubChildSurface;
                        IsClone = parcel.IsClone;

                        utils.disposeSession("SurfaceControlParcel");
                    }

                    #endregion

                    #region Panels

                    pnlSurfaceGrid.Enabled = true;

                    btnNew.Enabled = true;

                    #endregion

                    #region Variables

                    // These resets run after the parcel restore, so the item the parcel carried is
                    // cleared; only the surface and parent or child context survive into this
                    // load.
                    this.SurfaceAppItem = null;
                    this.SurfaceAppItemId = 0;
                    this.SurfaceAppGridEditTypeId = 0;
                    this.ActiveTabPanel = string.Empty;

                    // The page size defaults to 50 unless the grid options give a positive count,
                    // which is also selected in ddSurfaceEntries when it appears there.
                    int start = 0;
                    int end = 50;
                    if (this.MainGridOptions.pagingCount > 0)
                    {
                        end = this.MainGridOptions.pagingCount;

                        if (ddSurfaceEntries.Items.FindByValue(this.MainGridOptions.pagingCount.ToString()) != null)
                            ddSurfaceEntries.SelectedValue = this.MainGridOptions.pagingCount.ToString();
                    }

                    // Ordinary users are compared by their own userType; a SuperUser is compared
                    // by the mimicUserType being impersonated. A non-super user of type 3 sees New
                    // when addAccessType is 2.
                    btnNew.Visible = (currentUser.userType >= this.MainGridOptions.addAccessType && currentUser.userType != (int)userHandler.userTypes.SuperUser) || (currentUser.mimicUserType >= this.MainGridOptions.addAccessType && currentUser.userType == (int)userHandler.userTypes.SuperUser) ? true : false;

                    #endregion

                    BindSurfaceGridColumnFilters(false);

                    oSetup currentSetup = handler.ReturnSetup(false);
                    // For setup STUD-1 on the Profiles surface the filters are bound,
                    // pre-selected, and bound again before the grid is loaded;
                    // lnkRemoveFilterSurfaceGrid_Click repeats this same sequence.
                    if (currentSetup.code == "STUD-1" && SurfaceApp.name == "Profiles")
                    {
                        STUD1_PreSelectProfilesFilter();
                        BindSurfaceGridColumnFilters(true);
                    }

                    BindSurfaceGrid(start, end);

                    oSurface surfaceApp = this.SurfaceApp;

                    parcel = new oSurfaceControlParcel();

                    bool redirected = false;
                    
                    #region Surface ItemId

                    // An item id left in session selects that item and marks redirected, which the
                    // view-mode branch below relies on.
                    if (utils.verifySession("surfaceItemId") == true)
                    {
                        foreach (oSurfaceItem surfaceItem in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", Session["surfaceItemId"].ToString(), "", "pal_", false))
                        {
                            this.SurfaceAppItem = surfaceItem;
                            this.SurfaceAppItemId = surfaceItem.recId;
                            redirected = true;
                            break;
                        }

                        utils.disposeSession("surfaceItemId");
                    }

                    #endregion

                    // Default-to-form surfaces skip the grid. Non-students are always sent to form
                    // mode with a new item carrying only the surface id.
                    if (surfaceApp.isDefaultToForm)
                    {
                        oSurfaceItem surfaceItem = new oSurfaceItem();
                        surfaceItem.surfaceId = surfaceApp.recId;

                        bool redirect = false;
                        if (currentUser.userType == (int)userHandler.userTypes.Student)
                        {
                            // A student who already has an active, undeleted item linked to them
                            // stays on the grid. redirect is set only in that case, and it stops
                            // the form redirect in the block below.
                            if (xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "surfaceId,isActive,isDeleted,userLink", surfaceApp.recId + ",1,0," + currentUser.recId, "dateCreated Desc", "pal_", false).Count > 0)
                            {
                                redirect = true;
                                TogglePanels("pnlSurfaceGrid");
                            }
                            else
                            {
                                btnNew.Visible = false;
                                // Otherwise the student's most recent active item is opened,
                                // whatever its deleted state; with none, the blank item is used.
                                foreach (oSurfaceItem obj in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "surfaceId,isActive,userLink", surfaceApp.recId + ",1," + currentUser.recId, "dateCreated Desc", "pal_", false))
                                {
                                    this.SurfaceAppItem = obj;
                                    this.SurfaceAppItemId = obj.recId;

                                    surfaceItem = obj;
                                    break;
                                }

                                parcel.SurfaceApp = this.SurfaceApp;
                                parcel.SurfaceAppItem = surfaceItem;
                                parcel.ParentSurfaceId = this.ParentSurfaceId;
                                parcel.ParentSurfaceItemId = this.ParentSurfaceItemId;
                                parcel.ChildParentSurfaceId = this.ChildParentSurfaceId;
                                parcel.ChildParentSurfaceItemId = this.ChildParentSurfaceItemId;
                                parcel.IsChildSurface = this.IsChildSurface;
                                parcel.IsSubChildSurface = this.IsSubChildSurface;
                                parcel.IsClone = this.IsClone;
                                Session["SurfaceControlParcel"] = parcel;

                                // Redirect with false lets the page keep running after this call.
                                // Everything from the first '?' on is dropped, so mode=form
                                // replaces any existing query string.
                                Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                            }
                        }

                        // Runs whenever redirect is still false, which includes the student branch
                        // just above, and stores the parcel and target again.
                        if (!redirect)
                        {
                            parcel.SurfaceApp = this.SurfaceApp;
                            parcel.SurfaceAppItem = surfaceItem;
                            parcel.ParentSurfaceId = this.ParentSurfaceId;
                            parcel.ParentSurfaceItemId = this.ParentSurfaceItemId;
                            parcel.ChildParentSurfaceId = this.ChildParentSurfaceId;
                            parcel.ChildParentSurfaceItemId = this.ChildParentSurfaceItemId;
                            parcel.IsChildSurface = this.IsChildSurface;
                            parcel.IsSubChildSurface = this.IsSubChildSurface;
                            parcel.IsClone = this.IsClone;
                            Session["SurfaceControlParcel"] = parcel;

                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                        }

                    }
                    else if (surfaceApp.isComparable)
                    {
                        // Compare surfaces show the compare panel with dropdowns preselected, plus
                        // a link back to grid view.
                        BindCompareDropdowns(surfaceApp); 
                        lnkGridView.Visible = true;

                        TogglePanels("pnlSurfaceCompare");
                    }
                    else if (this.RowLimit == 1 | redirected && this.SurfaceAppItem != null)
                    {
                        // The condition reads (RowLimit == 1 or redirected) and an item exists.
                        // Since SurfaceAppItem was cleared above and only the surfaceItemId block
                        // sets it again, this view-mode redirect happens only when that block
                        // found an item.
                        parcel.SurfaceApp = this.SurfaceApp;
                        parcel.SurfaceAppItem = this.SurfaceAppItem;
                        parcel.ParentSurfaceId = this.ParentSurfaceId;
                        parcel.ParentSurfaceItemId = this.ParentSurfaceItemId;
                        parcel.ChildParentSurfaceId = this.ChildParentSurfaceId;
                        parcel.ChildParentSurfaceItemId = this.ChildParentSurfaceItemId;
                        parcel.IsChildSurface = this.IsChildSurface;
                        parcel.IsSubChildSurface = this.IsSubChildSurface;
                        parcel.IsClone = this.IsClone;
                        Session["SurfaceControlParcel"] = parcel;

                        Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=view", false);
                    }
                    else
                    {
                        TogglePanels("pnlSurfaceGrid");
                    }

                    #region refterm

                    // Runs after the branches above whatever they chose; when the item is found,
                    // its parcel overwrites any stored earlier and another form-mode redirect is
                    // issued.
                    if (utils.verifySession("referItem"))
                    {
                        // A non-numeric referItem raises before the session entry is removed, and
                        // the catch sends the browser to the error page.
                        int itemId = Int32.Parse(Session["referItem"].ToString());
                        utils.disposeSession("referItem");

                        foreach (oSurfaceItem surfaceItem in framework_business.xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", itemId.ToString(), "", "pal_", false))
                        {
                            redirected = true;

                            parcel.SurfaceApp = this.SurfaceApp;
                            parcel.SurfaceAppItem = surfaceItem;
                            parcel.ParentSurfaceId = this.ParentSurfaceId;
                            parcel.ParentSurfaceItemId = this.ParentSurfaceItemId;
                            parcel.ChildParentSurfaceId = this.ChildParentSurfaceId;
                            parcel.ChildParentSurfaceItemId = this.ChildParentSurfaceItemId;
                            parcel.IsChildSurface = this.IsChildSurface;
                            parcel.IsSubChildSurface = this.IsSubChildSurface;
                            parcel.IsClone = this.IsClone;
                            Session["SurfaceControlParcel"] = parcel;

                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                            break;
                        }
                    }
                    #endregion
                }

                // Runs on postbacks too. The default 1 is always replaced by the grid option, so
                // an option of 0 leaves the edit type at 0 and this block runs again on the next
                // load.
                if (this.SurfaceAppGridEditTypeId <= 0)
                {
                    int editTypeId = 1; //single edit (default)

                    editTypeId = this.MainGridOptions.surfaceGridEditTypeId;

                    this.SurfaceAppGridEditTypeId = editTypeId;
                }

            }
        }

        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Rebinds with the new page size, keeping the page value from txbPageNumber, where a blank or
    /// non-numeric value gives 0. The dropdown value must be numeric, since Int32.Parse throws and
    /// nothing catches it here.
    /// </summary>
    protected void ddSurfaceEntries_SelectedIndexChanged(object sender, EventArgs e)
    {
        int start = 0;
        Int32.TryParse(txbPageNumber.Value, out start);

        int end = Int32.Parse(ddSurfaceEntries.SelectedValue);

        BindSurfaceGrid(start, end);
    }
    /// <summary>
    /// Moves forward a page while the current page is below count divided by page size, with the
    /// row count taken from the text of lblCount. BindSurfaceGrid receives the page number as it
    /// was before the increment.
    /// </summary>
    protected void btnPageNext_Click(object sender, EventArgs e)
    {
        int count = 0;
        Int32.TryParse(lblCount.Text, out count);

        int pageNum = 0;
        Int32.TryParse(this.txbPageNumber.Value, out pageNum);

        int pageLimit = Int32.Parse(ddSurfaceEntries.SelectedValue);

        if (count > 0)
        {
            if (pageNum > 1)
            {
                // With 120 rows and 50 per page the limit is 2.4: page 2 gives 1 < 2.4, so the
                // field becomes 3 and BindSurfaceGrid(2, 50) runs; page 4 gives 3 < 2.4, which
                // fails, so nothing happens.
                if (((decimal)pageNum - decimal.One) < ((decimal)count / (decimal)pageLimit))
                {
                    txbPageNumber.Value = (pageNum + 1).ToString();
                    BindSurfaceGrid(pageNum, pageLimit);
                }
            }
            else
            {
                if ((decimal)pageNum < ((decimal)count / (decimal)pageLimit))
                {
                    txbPageNumber.Value = (pageNum + 1).ToString();
                    BindSurfaceGrid(pageNum, pageLimit);
                }
            }
        }
    }
    /// <summary>
    /// Steps back only from page 2 or higher. As in the forward handler, BindSurfaceGrid gets the
    /// value from before the decrement, so page 3 stores 2 and binds with 3.
    /// </summary>
    protected void btnPageBack_Click(object sender, EventArgs e)
    {
        int pageNum = 0;
        int pageLimit = Int32.Parse(ddSurfaceEntries.SelectedValue);
        Int32.TryParse(this.txbPageNumber.Value, out pageNum);

        if (pageNum > 1)
        {
            txbPageNumber.Value = (pageNum - 1).ToString();
            BindSurfaceGrid(pageNum, pageLimit);
        }
    }
    /// <summary>
    /// The grid is rebound before the filters here, the reverse of Page_Load's order;
    /// lnkFilterSurfaceGrid_Click follows the same order inside a catch.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        int start = 0;
        Int32.TryParse(txbPageNumber.Value, out start);

        int end = Int32.Parse(ddSurfaceEntries.SelectedValue);

        BindSurfaceGrid(start, end);
        BindSurfaceGridColumnFilters(true);
    }

    /// <summary>
    /// Rebinds only the filters, passing true, and leaves the grid rows as they are.
    /// </summary>
    protected void lnkRefreshFilterSurfaceGrid_Click(object sender, EventArgs e)
    {
        try
        {
            BindSurfaceGridColumnFilters(true);
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
    /// <summary>
    /// Rebinds the filters with false, the same first call Page_Load makes, repeats the STUD-1
    /// Profiles pre-selection, and reloads the grid from 0 at the selected page size.
    /// </summary>
    protected void lnkRemoveFilterSurfaceGrid_Click(object sender, EventArgs e)
    {
        try
        {
            BindSurfaceGridColumnFilters(false);
            
            oSetup currentSetup = handler.ReturnSetup(false);
            if (currentSetup.code == "STUD-1" && SurfaceApp.name == "Profiles")
            {
                STUD1_PreSelectProfilesFilter();
                BindSurfaceGridColumnFilters(true);
            }

            BindSurfaceGrid(0, Int32.Parse(ddSurfaceEntries.SelectedValue));
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
    /// <summary>
    /// Reapplies the filters to the grid at the current page and size, then rebinds the filters
    /// with true.
    /// </summary>
    protected void lnkFilterSurfaceGrid_Click(object sender, EventArgs e)
    {
        try
        {
            int start = 0;
            Int32.TryParse(txbPageNumber.Value, out start);

            int end = Int32.Parse(ddSurfaceEntries.SelectedValue);

            BindSurfaceGrid(start, end);
            BindSurfaceGridColumnFilters(true);
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
}
