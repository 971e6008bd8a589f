/*
 * Loads the current surface's rows into repeater grids one page at a time, fills the filter list
 * boxes from the same data, and turns the user's list selections into an IN-clause filter string.
 * ReloadControl sets the page size and the New button, rebinds the filter lists, applies a status
 * preselection for the STUD-1 Profiles setup, and then binds the grid. BindSurfaceGrid reads the
 * search box, the filter lists and the page-number box, then fetches a count and one page of rows
 * through xData, using the published-data calls for published surfaces. The filter lists and the
 * grid share state only through the controls under divFilterColumns: BuildSurfaceGridFilter reads
 * whatever is selected there, so the lists must be bound before the filter is built. Aggregate
 * totals and averages are zeroed per field before the bound rows are summed, and further helpers
 * clone an item into a session parcel and switch the heading buttons and the grid and compare
 * panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using framework_business;
using framework_library;
using ASP;

public partial class controls_surface_custom_SurgicalNotes_grid : global::framework_business.ISurfaceBase
{
    /*DECLARATIONS--------------------------------------------------------------------------------------------*/
    protected Label lblPanelHeading;
    protected Label lblSurfaceName;
    protected LinkButton btnNew;
    protected LinkButton btnBulkUpdate;
    protected LinkButton btnEdit;
    protected LinkButton lnkCompareView;
    protected LinkButton lnkGridView;
    protected UpdatePanel upHeading;
    protected HtmlGenericControl divFilterColumns;
    protected DropDownList ddSurfaceEntries;
    protected LinkButton btnPageBack;
    protected HtmlInputText txbPageNumber;
    protected Label lblPageCount;
    protected Label lblCount;
    protected LinkButton btnPageNext;
    protected HtmlInputText txbSearchSurface;
    protected Button btnSearch;
    protected Panel pnlSurfaceGridFilter;
    protected Repeater rptSurgicalNotes0;
    protected Panel pnlSurfaceGrid;
    protected Panel pnlSurfaceCompare;
    protected UpdatePanel upSurface;
    protected controls_module_userLink userLink;
    protected RadAsyncUpload radUpload;
    protected RadProgressManager radProgress;
    protected Panel pnlFiles;
    protected HiddenField hfFieldNameFile;
    protected Button btnCloseFileModal;
    protected UpdatePanel upAddFile;
    protected controls_admin_attachments files;
    protected controls_module_surfacenotes notes;
    protected RadEditor radNewNote;
    protected RadAsyncUpload radUploadNotes;
    protected RadProgressManager radProgressNotes;
    protected Label lblNoteTypeCustom;
    protected DropDownList ddNoteCustom;
    protected HtmlGenericControl divNoteCustom;
    protected Panel pnlNotes;
    protected HiddenField hfFieldNameNote;
    protected Button btnCancelNote;
    protected Button btnSaveNote;
    protected UpdatePanel upAddNote;
    protected controls_admin_imageUpload imageUpload;
    protected ValidationSummary sumBulkUpdate;
    protected Label lblBulkUpdateResult;
    protected Panel pnlBulkUpdateResult;
    protected Panel pnlBulkUpdate;
    protected UpdatePanel upBulkUpdate;
    protected Button btnSaveBulkUpdate;
    protected Label lblModCleanTitle;
    protected Literal litModCleanBody;

    private const string surfacePath = "~/controls/surface/";
    private const string controlPath = "~/controls/";
    private const string tempPath = "~/upload/temp/";
    protected DefaultProfile Profile { get { return (DefaultProfile)Context.Profile; } }
    protected ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)Context.ApplicationInstance; } }

    /*SURFACE CONTROL METHODS---------------------------------------------------------------------------------*/
    public override void ReloadControl(oSurfaceItem item, bool isView, bool isNew, bool isPersisting = false)
    {
        oUser oUser = handler.ReturnUser();
        int startIndex = 0;
        int maxRecords = 50;

        // A positive configured paging count replaces the default of 50 rows per page. The entries
        // dropdown is set only when it already has that value as an option, because setting
        // SelectedValue to a value the list lacks throws.
        if (MainGridOptions.pagingCount > 0)
        {
            maxRecords = MainGridOptions.pagingCount;
            if (ddSurfaceEntries.Items.FindByValue(MainGridOptions.pagingCount.ToString()) != null)
                ddSurfaceEntries.SelectedValue = MainGridOptions.pagingCount.ToString();
        }

        // New is shown when the user's type reaches addAccessType and is not 5, or when a type-5
        // user's mimicked type reaches it. For example, with addAccessType 2, type 3 shows the
        // button, while type 5 mimicking type 1 hides it.
        btnNew.Visible = !(oUser.userType < MainGridOptions.addAccessType || oUser.userType == 5)
                         || (oUser.mimicUserType >= MainGridOptions.addAccessType && oUser.userType == 5);

        // Rebinding without retained selections resets every filter list to the values in the
        // search-only result, so the grid first loads unfiltered.
        BindSurfaceGridColumnFilters(false);

        oSetup setup = handler.ReturnSetup(false);

        // For the STUD-1 Profiles surface, a status value is selected from the route first. The
        // lists are then rebound with selections kept, so the other filters offer only values
        // within that status.
        if (setup.code == "STUD-1" && SurfaceApp.name == "Profiles")
        {
            this.STUD1_PreSelectProfilesFilter();
            this.BindSurfaceGridColumnFilters(true);
        }

        // The startIndex passed here is recomputed inside BindSurfaceGrid from the page-number
        // box, so the grid can open on a page other than the first.
        BindSurfaceGrid(startIndex, maxRecords);
    }

    public override void SaveControl(bool finish, bool draft, bool closing)
    {

    }

    /*SURFACE MAIN GRID METHODS-------------------------------------------------------------------------------*/
    private int BindSurfaceGrid(int startIndex, int maxRecords)
    {
        // Holds the number of rows bound on this page. It stays 0 when SurfaceApp is null or an
        // exception is caught.
        int ret = 0;
        try
        {
            oUser user = handler.ReturnUser();
            oSetup setup = handler.ReturnSetup(false);
            if (SurfaceApp != null)
            {
                oSurface surface = SurfaceApp;

                DataTable surfaceData = new DataTable();

                string filter = BuildSurfaceGridFilter();

                string search = txbSearchSurface.Value;

                int mimicUserId = 0;
                // A user stored in session replaces the one from the handler. On a linked surface,
                // a type-1 user's own recId becomes the mimic id, and both the count and the page
                // query receive it.
                if (utils.verifySession("user"))
                   user = (oUser) Session["user"];
                if (surface.linkUser && user.userType == 1)
                    mimicUserId = user.recId;

                // The count and the page query take the same search and filter arguments, so the
                // page count matches the rows that can be paged through.
                int surfaceDataCount = 0;
                if (surface.isPublished)
                    surfaceDataCount = xData.GetPublishedSurfaceDataCount(surface.recId, mimicUserId, search, filter, false);
                else
                    surfaceDataCount = xData.GetSurfaceQueryDataCount(surface.recId, mimicUserId, search, filter, false);

                //set paging info
                int pageCount = surfaceDataCount / maxRecords;

                // The branch that runs computes the ceiling of count over page size in integer
                // arithmetic as ((count - 1) / maxRecords) + 1. With 120 rows at 50 per page this
                // is 119 / 50 = 2, plus 1 = 3. With 0 rows, -1 / 50 truncates to 0, plus 1 = 1, so
                // an empty result still shows one page.
                if (pageCount.ToString().Contains("."))
                    lblPageCount.Text = (int.Parse(((surfaceDataCount / maxRecords) + 1).ToString().Substring(0, ((surfaceDataCount / maxRecords) + 1).ToString().IndexOf("."))) + 2).ToString();
                else
                    lblPageCount.Text = (((surfaceDataCount - 1) / maxRecords) + 1).ToString();

                // With a single page, back, next and the page box are disabled, since there is
                // nowhere to move.
                if (lblPageCount.Text == "1")
                {
                    btnPageBack.Enabled = false;
                    btnPageNext.Enabled = false;
                    txbPageNumber.Disabled = true;
                }
                else
                {
                    btnPageBack.Enabled = true;
                    btnPageNext.Enabled = true;
                    txbPageNumber.Disabled = false;
                }

                lblCount.Text = surfaceDataCount.ToString();

                // A failed TryParse sets the out value to 0. A page above the page count is
                // clamped to the last page, and 0 or a negative number falls back to page 1.
                int pageNumer = 1;
                if (txbPageNumber.Value != string.Empty)
                    int.TryParse(txbPageNumber.Value, out pageNumer);

                if (pageNumer > int.Parse(lblPageCount.Text))
                    pageNumer = int.Parse(lblPageCount.Text);

                // Converts a 1-based page into a zero-based row offset. Page 3 at 50 rows starts
                // at row 100.
                if (pageNumer > 0)
                    startIndex = (pageNumer - 1) * maxRecords;
                else
                    startIndex = 0;

                if (pageNumer > 0)
                    txbPageNumber.Value = pageNumer.ToString();
                else
                    txbPageNumber.Value = "1";


                //sort order
                string defautlSort = BuildSurfaceOrderBy(SurfaceApp.recId);

                if (surface.isPublished)
                    surfaceData = xData.GetPublishedSurfaceDataPaged(surface.recId, startIndex, maxRecords, defautlSort,
                        search, User.recId, mimicUserId, filter, false, false, false, "");
                else
                   surfaceData = xData.GetSurfaceQueryDataPaged(surface.recId, startIndex, maxRecords, defautlSort,
                        search, User.recId, mimicUserId, filter, false, false);


                if (surfaceData != null)
                    ret = surfaceData.Rows.Count;
                            
                //bind the columns to grid object based on context
                foreach (Control ctrl in pnlSurfaceGrid.Controls)
                {
                    if (ctrl.GetType() == typeof(Repeater))
                    {
                        Repeater thisRepeater = (Repeater)ctrl;

                        // Aggregates are reset and summed before DataBind, so the totals are in
                        // place while the repeater's items are created.
                        SetAggregates(surfaceData, surface.recId);

                        thisRepeater.DataSource = surfaceData;
                        thisRepeater.DataBind();

						// This check uses StartsWith, unlike the exact name match in
						// ReloadControl, so every surface whose name begins with Profiles gets the
						// column visibility rules.
						if (setup.code == "STUD-1" && SurfaceApp.name.StartsWith("Profiles"))
						{
							STUD1_SetProfilesVisibleColumns(thisRepeater, user);
						}
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Redirect with false does not end the response. Execution returns here, and the
            // method still returns the row count it reached.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
        return ret;
    }

    private string BuildSurfaceOrderBy(int surfaceId)
    {
        string sql = "";

        // When several grid option records match, each overwrites sql, so the last one returned
        // wins.
        foreach (oSurfaceGridOptions thisGridOption in xData.GetTypedByCriteriaSpecific("recId", typeof (oSurfaceGridOptions), "surfaceId", surfaceId.ToString(),""))
        {
            sql = thisGridOption.defaultSort;
        }
        return sql;
    }

    /// <summary>
    /// Rebuilds the SurfaceGridTotals and SurfaceGridAverages dictionaries with a zero entry for
    /// each aggregated field, stores them back, and then passes the page's rows to sumDataTable.
    /// </summary>
    private void SetAggregates(DataTable surfaceData, int surfaceId)
    {
        try
        {

            Dictionary<string, decimal> totalsDict = SurfaceGridTotals;
            Dictionary<string, decimal> avgDict = SurfaceGridAverages;

            foreach(oSurfaceGridOptions thisGridOption in xData.GetTypedByCriteriaSpecific("recId", typeof (oSurfaceGridOptions), "surfaceId", surfaceId.ToString(),""))
            {
                // Aggregate fields are reset only when at least one grid option for the surface
                // has showAggregate set. If several do, the same fields are reset again and end
                // with the same zero entries.
                if (thisGridOption.showAggregate)
                {
                    foreach (oSurfaceGridAggregate thisAggregate in xData.GetTypedByCriteriaSpecific("recId", typeof (oSurfaceGridAggregate), "surfaceId", surfaceId.ToString(), ""))
                    {
                        foreach (oSurfaceField targetField in xData.GetTypedByCriteriaSpecific("recId", typeof (oSurfaceField), "recId", thisAggregate.surfaceFieldId.ToString(), ""))
                        {

                            // Removing an existing key before adding it keeps exactly one entry
                            // per field name, and it avoids the exception Add throws on a
                            // duplicate key.
                            if (totalsDict.ContainsKey(targetField.surfaceFieldName))
                                totalsDict.Remove(targetField.surfaceFieldName);

                            totalsDict.Add(targetField.surfaceFieldName, 0);

                            if (avgDict.ContainsKey(targetField.surfaceFieldName))
                                avgDict.Remove(targetField.surfaceFieldName);

                            avgDict.Add(targetField.surfaceFieldName, 0);

                        }
                    }
                }

            }

            SurfaceGridTotals = totalsDict;
            SurfaceGridAverages = avgDict;

            sumDataTable(surfaceData);

        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }

    }
    
	/// <summary>
	/// Hides grid columns according to a companion surface named after the canvas display with "
	/// Columns" appended. In each row of that surface, the field ending in "Field" names a column
	/// and the field ending in "OnGrid" holds its flag.
	/// </summary>
	private void STUD1_SetProfilesVisibleColumns(Repeater repeater, oUser user)
	{
		try
		{
			// Runs only when the routed canvas title contains the lowercased surface name. For
			// example, a title of "profilesactive" with the surface Profiles qualifies.
			if(handler.GetRoutedData("canvas-title").Contains(SurfaceApp.name.ToLower()))
			{
				foreach(oCanvas canvas in xData.GetTypedByCriteriaSpecific("recId", typeof(oCanvas), "name", handler.GetRoutedData("canvas-title"), ""))
				{
					foreach(oSurface surface in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "surface", canvas.display + " Columns", ""))
					{
						// At most 500 rows of the companion surface are read, so only the first
						// 500 column rules are applied.
						DataTable custTable = xData.GetSurfaceQueryDataPaged(surface.recId, 0, 500, "", "", user.recId, 0, "", false, false);

						oSurfaceField mainField = new oSurfaceField();
						oSurfaceField gridField = new oSurfaceField();

						foreach(oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", surface.recId.ToString(), ""))
						{
							// If several fields end in the same suffix, the later one in the
							// returned order replaces the earlier. The rules are applied only when
							// both fields were found and both exist as columns in the data.
							if(field.surfaceFieldName.EndsWith("Field"))
								mainField = field;
							else if(field.surfaceFieldName.EndsWith("OnGrid"))
								gridField = field;
						}

						if(mainField.recId > 0 && gridField.recId > 0 && custTable.Columns[mainField.surfaceFieldName] != null && custTable.Columns[gridField.surfaceFieldName] != null)
						{
							foreach(DataRow row in custTable.Rows)
							{
								// Looks up the header cell with id "th" plus the column name
								// inside the repeater's first child, which holds the header
								// template. Names with no matching cell are skipped.
								HtmlTableCell column = (HtmlTableCell)repeater.Controls[0].Controls[0].FindControl("th" + row[mainField.surfaceFieldName].ToString());

								if(column != null)
								{
									// Any flag other than "1", including empty, marks the header
									// with data-visible false and a data-priority of 99.
									if(row[gridField.surfaceFieldName].ToString() != "1")
									{
										column.Attributes.Add("data-visible", "false");
										column.Attributes["data-priority"] = "99";
									}
									else
									{
										column.Attributes.Remove("date-visible");
									}
								}
							}
						}
                        // Only the first companion surface found for each canvas is processed.
                        break;
					}
				}
			}
		}
		catch(Exception ex)
		{
            // Errors here are logged without a redirect, so the grid stays bound with its columns
            // unchanged.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
		}
	}
    
	/// <summary>
	/// For filter fields displayed as Status, removes the surface name from the routed canvas title
	/// and selects the list item matching what is left. For example, "profilesactive" leaves
	/// "active", which matches an item with the text "Active".
	/// </summary>
	private void STUD1_PreSelectProfilesFilter()
	{
		try
		{
			foreach(oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isFilter,surfaceFieldDisplay", SurfaceApp.recId.ToString() + ",1,Status", "sequence"))
			{
				HtmlGenericControl divFilter = (HtmlGenericControl)divFilterColumns.FindControl("divFilter_" + field.surfaceFieldName);
				ListBox colFilter = (ListBox)divFilterColumns.FindControl("colFilter_" + field.surfaceFieldName);

				if(divFilter == null || colFilter == null)
					continue;

				if(handler.GetRoutedData("canvas-title").Contains(SurfaceApp.name.ToLower()))
				{
					// Replace removes every occurrence of the lowercased surface name. When
					// nothing is left, no item is selected and the list stays enabled.
					string statusSubName = handler.GetRoutedData("canvas-title").Replace(SurfaceApp.name.ToLower(), "");

					if(statusSubName.Length > 0)
					{
						ListItem li = null;
						foreach(ListItem rli in colFilter.Items)
						{
							// Item text is lowercased and stripped of spaces before the
							// comparison, while the remainder of the title is compared as it is.
							if(rli.Text.Replace(" ", "").ToLower() == statusSubName)
							{
								li = rli;
								break;
							}
						}

                        // With no matching status, a "-" item is added and selected, so the filter
                        // becomes Status IN ('-') rather than matching every status.
                        if (li == null)
                        {
                            colFilter.Items.Add(new ListItem("-", "-"));
                            colFilter.Items.FindByValue("-").Selected = true;
                        }
                        else
                        {
                            colFilter.Items.FindByValue(li.Value).Selected = true;
                        }

						// The disabled attribute locks the list in the browser once a status has
						// been chosen from the route.
						colFilter.Attributes.Add("disabled", "true");
					}
				}
			}
		}
		catch(Exception ex)
		{
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
		}
	}


    /*SURFACE FILTER METHODS----------------------------------------------------------------------------------*/
    private string BuildSurfaceGridFilter()
    {
        // Returns an empty string when filtering is off, when nothing is selected, or when an
        // exception is caught. An empty string means no filter is applied.
        string ret = "";
        try
        {
            if (!MainGridOptions.allowFilter)
                return ret;

            StringBuilder filter = new StringBuilder();

            // Fields are processed in sequence order. Filter fields that have no list box under
            // divFilterColumns are skipped.
            foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isFilter", SurfaceApp.recId.ToString() + ",1", "sequence"))
            {
                ListBox colFilter = (ListBox)divFilterColumns.FindControl("colFilter_" + field.surfaceFieldName);

                if (colFilter == null)
                    continue;

                bool fieldIsNum = false;
                // Field types 4 and 5 are treated as numeric, so values that parse as
                // invariant-culture decimals are written without quotes.
                if (field.surfaceFieldTypeId == 4 || field.surfaceFieldTypeId == 5)
                    fieldIsNum = true;


                int[] selectedIndices = colFilter.GetSelectedIndices();
                string vals = "";
                for (int i = 0; i < selectedIndices.Count(); i++)
                {
                    // Single quotes are doubled inside each value. The "(blank)" label set by
                    // BindSurfaceGridColumnFilters maps back to an empty string, which is then
                    // quoted because it does not parse as a number.
                    string val = colFilter.Items[selectedIndices[i]].Value.Replace("'", "''");
                    if (val == "(blank)")
                        val = "";

                    decimal numVal;
                    bool valIsNum = fieldIsNum && decimal.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out numVal);

                    // Values are joined with commas. For example, selecting "Active" and "(blank)"
                    // gives 'Active', '' and selecting 30 on a numeric field gives 30.
                    if (vals == string.Empty)
                        vals = (valIsNum ? "" : "'") + val + (valIsNum ? "" : "'");
                    else
                        vals = vals + ", " + (valIsNum ? "" : "'") + val + (valIsNum ? "" : "'");
                }

                if (vals != string.Empty)
                {
                    // Each field adds its own line, and every line after the first starts with
                    // AND. For example, this produces Status IN ('Active') followed by a new line
                    // and AND Age IN (30).
                    if (filter.ToString() == string.Empty)
                        filter.AppendLine(field.surfaceFieldName + " IN (" + vals + ") ");
                    else
                        filter.AppendLine(" AND " + field.surfaceFieldName + " IN (" + vals + ") ");
                }
            }

            ret = filter.ToString();

        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }

        return ret;
    }

    /// <summary>
    /// Fills each filter list box with the distinct values of its field from every row matching the
    /// search. When retainSelections is true, the current filter also narrows those rows, and the
    /// earlier selections are reselected.
    /// </summary>
    private void BindSurfaceGridColumnFilters(bool retainSelections)
    {
        bool filtersFound = false;

        try
        {
            if (SurfaceApp == null)
                return;

            if (!MainGridOptions.allowFilter)
                return;

            // Without retained selections the filter stays empty, so every list offers all values
            // under the current search.
            string filter = "";

            string search = txbSearchSurface.Value;


            if (retainSelections)
            {
                filter = BuildSurfaceGridFilter();
            }

            int mimicUserId = 0;


            oUser user = new oUser(); if (utils.verifySession("user")) user = (oUser)Session["user"];
                
            if (SurfaceApp.linkUser && user.userType == 1)
                mimicUserId = user.recId;

            int surfaceDataCount = 0;
            if (SurfaceApp.isPublished)
                surfaceDataCount = xData.GetPublishedSurfaceDataCount(SurfaceApp.recId, mimicUserId, search, filter, false);
            else
                surfaceDataCount = xData.GetSurfaceQueryDataCount(SurfaceApp.recId, mimicUserId, search, filter, false);

            // Passing the count as the page size fetches all matching rows in one call, and the
            // distinct values are taken from that full set.
            DataTable surfaceData = new DataTable();

            if (SurfaceApp.isPublished)
                surfaceData = xData.GetPublishedSurfaceDataPaged(SurfaceApp.recId, 0, surfaceDataCount, "", search,
                    User.recId, mimicUserId, filter, false, false, false, "");
            else
                surfaceData = xData.GetSurfaceQueryDataPaged(SurfaceApp.recId, 0, surfaceDataCount, "", search,
                    User.recId, mimicUserId, filter, false, false);

            // When several actions have type 3 and the action "Visible", the last one's recId is
            // used.
            int hideFilterActionId = 0;
            foreach (oSurfaceAction thisAction in xData.GetTypedByCriteriaSpecific("recId", typeof (oSurfaceAction), "actionType,action", ("3,Visible"), ""))
            {
                hideFilterActionId = thisAction.recId;
            }

            bool showFilter = true;
            ArrayList filters = xData.GetTypedByCriteriaSpecific("recId", typeof (oSurfaceField), "surfaceId,isFilter", SurfaceApp.recId.ToString() + ",1", "sequence");
            foreach (oSurfaceField field in filters)
            {
                HtmlGenericControl divFilter = (HtmlGenericControl) divFilterColumns.FindControl("divFilter_" + field.surfaceFieldName);
                ListBox colFilter = (ListBox) divFilterColumns.FindControl("colFilter_" + field.surfaceFieldName);

                if (colFilter == null || divFilter == null)
                    continue;

                showFilter = true;

                // A field linked to that action starts hidden. It is shown only when its source
                // field's list has a selected value among the field's ';'-separated actionValue
                // entries.
                if (field.actionType == 3 && field.action == hideFilterActionId)
                {
                    showFilter = false;

                    var filterValues = "";

                    //get allowable values
                    foreach (string filterValue in field.actionValue.Split(';'))
                    {
                        // Each allowed value is wrapped in pipes, so "A;B" becomes "|A||B|". A
                        // lookup for "|A|" cannot match part of a longer value such as "AB".
                        filterValues = filterValues + "|" + filterValue + "|";
                    }

                    //get selected filter value
                    foreach (oSurfaceField filterField in filters)
                    {
                        // A source field that comes earlier in sequence has already been rebound
                        // in this loop. Its selections therefore count only when retainSelections
                        // has restored them.
                        if (filterField.recId == field.actionSource)
                        {
                            ListBox sourceFilterColumn = (ListBox)
                                                         divFilterColumns.FindControl("colFilter_" +
                                                                                      filterField.surfaceFieldName);

                            if (sourceFilterColumn != null)
                            {
                                foreach (ListItem item in sourceFilterColumn.Items)
                                {
                                    if (item.Selected && filterValues.Contains("|" + item.Value + "|"))
                                    {
                                        showFilter = true;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }

                }

                if (showFilter)
                {
                    divFilter.Visible = true;
                    divFilter.Attributes.Remove("style");
                }
                else
                {
                    // A hidden filter loses all its items, so BuildSurfaceGridFilter adds nothing
                    // for it.
                    colFilter.ClearSelection();
                    colFilter.Items.Clear();
                    divFilter.Attributes.Add("style", "display: none");
                    continue;
                }

                // Selections are captured before DataBind, which replaces the list's items.
                int[] selectedIndices = colFilter.GetSelectedIndices();
                string[] selected = new string[selectedIndices.Count()];

                for (int i = 0; i < selectedIndices.Count(); i++)
                {
                    selected[i] = colFilter.Items[selectedIndices[i]].Value;

                }

                // ToTable with distinct true returns one row for each different value of the
                // field.
                DataTable selectValues = surfaceData.DefaultView.ToTable(true, field.surfaceFieldName);

                foreach (DataRow row in selectValues.Rows)
                {
                    // Blank or whitespace-only values are shown as "(blank)", the label that
                    // BuildSurfaceGridFilter turns back into an empty string.
                    if (row[0].ToString().Trim() == string.Empty)
                        row[0] = "(blank)";

                    // Date fields of date type 3 show only the year of each value that parses as a
                    // date. Values that do not parse are left as they are.
                    if (field.surfaceFieldTypeId == 7)
                    {
                        if (field.surfaceDateTypeId == 3)
                        {
                            DateTime yrDate;
                            if (DateTime.TryParse(row[0].ToString(), out yrDate))
                                row[0] = yrDate.Year.ToString();
                        }
                    }


                }

                colFilter.DataSource = selectValues;

                colFilter.DataTextField = field.surfaceFieldName;
                colFilter.DataValueField = field.surfaceFieldName;
                colFilter.DataBind();

                filtersFound = true;

                // A value that no longer exists after the rebind is dropped. The exception is the
                // STUD-1 Profiles surface, where the value is added back and selected, which keeps
                // a preselected status or "-" in place.
                if (retainSelections)
                { 
                    foreach (string value in selected)
                    {
                        if (colFilter.Items.FindByValue(value) !=  null)
                        {
                            colFilter.Items.FindByValue(value).Selected = true;
                        }
						else
						{
							oSetup setup = handler.ReturnSetup(false);

							if (setup.code == "STUD-1" && SurfaceApp.name == "Profiles")
							{
								colFilter.Items.Add(new ListItem(value, value));
								colFilter.Items.FindByValue(value).Selected = true;
							}
						}
                    }
                }

            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
        finally
        {
            // The filter area is shown only when at least one list was bound. Early returns also
            // pass through this block, so the area is hidden when SurfaceApp is null or filtering
            // is off.
            if (filtersFound)
                divFilterColumns.Visible = true;
            else
                divFilterColumns.Visible = false;
        }
    }


    /*SURFACE UTILITY METHODS---------------------------------------------------------------------------------*/
    private void CloneSurface(int itemId)
    {
        try
        {
            // Every matching item is stored as the session parcel in turn. Because Redirect with
            // false lets the loop continue, the last match is the one the next page load receives.
            foreach (oSurfaceItem cloneItem in xData.GetTypedByCriteriaSpecific("rcId", typeof (oSurfaceItem), "recId", itemId.ToString(),""))
            {
                this.IsClone = true;

                oSurfaceControlParcel parcel = new oSurfaceControlParcel();

                parcel.SurfaceApp = this.SurfaceApp;
                parcel.SurfaceAppItem = cloneItem;
                parcel.IsClone = true;

                //store the parcel in session for next page load
                Session["SurfaceControlParcel"] = parcel;
                
                // Reloads the same path with its query string replaced by mode=form. The form mode
                // then picks up the parcel stored in session.
                Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
            }
        }
        catch (Exception ex)
        {
            framework_library.exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex,
                                                        Session["user"]);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Shows a button by removing the noShowSurfaceAdd class and hides it by adding that class once
    /// at the end. Empty tokens and repeated class names are dropped because Except returns
    /// distinct values, so "btn btn noShowSurfaceAdd" becomes "btn" when shown. Exceptions are
    /// ignored and leave the class unchanged.
    /// </summary>
    private void ToggleHeadingButtonVisibility(bool show, LinkButton btn)
    {
        try
        {
            string visibilityClass = "noShowSurfaceAdd";

            if (show)
            {
                //Swtich to inherited
                btn.CssClass = string.Join(" ", btn.CssClass.Split(' ').Except(new [] { "", visibilityClass }).ToArray());
            }
            else
            {
                 btn.CssClass = string.Join(" ", btn.CssClass.Split(' ').Except(new[] { "", visibilityClass }).Concat(new[] { visibilityClass }).ToArray());
            }
        }
        catch
        {}
    }

    /// <summary>
    /// Both known panel names show New and Bulk Update and hide Edit. An unknown name changes
    /// nothing, but the heading panel is still refreshed.
    /// </summary>
    private void TogglePanels(string panelName)
    {
        switch (panelName)
        {
            case "pnlSurfaceGrid":
                ToggleHeadingButtonVisibility(true, btnNew);
                ToggleHeadingButtonVisibility(true, btnBulkUpdate);
                ToggleHeadingButtonVisibility(false, btnEdit);
                this.pnlSurfaceGrid.Visible = true;
                this.pnlSurfaceCompare.Visible = false;
                break;
            case "pnlSurfaceCompare":
                ToggleHeadingButtonVisibility(true, btnNew);
                ToggleHeadingButtonVisibility(true, btnBulkUpdate);
                ToggleHeadingButtonVisibility(false, btnEdit);
                this.pnlSurfaceGrid.Visible = false;
                this.pnlSurfaceCompare.Visible = true;
                break;
        }

        upHeading.Update();
    }
}
