/*
 * Reloads and saves a surgical-notes surface form, and in an older region fills child grids, grid
 * aggregates, the active tab and content labels from data fetched through xData. ReloadControl
 * fills the form through the published or unpublished route, then derives ages, the patient type
 * and panel visibility. SaveControl hands its flags straight to PerformSave. BindChildGrid finds
 * the grid fields that point at a child surface and loads that surface's rows by one of several
 * routes. It binds them to the grid's repeater after SetAggregates has reset and summed the
 * totals, then refreshes an update panel. In each helper in the older region, a failure is logged
 * and redirects to /error without ending the response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    /// <summary>
    /// Casts the request's profile to DefaultProfile; a direct cast throws InvalidCastException if
    /// the configured profile is another type.
    /// </summary>
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// Same pattern for the application instance: a direct cast to the generated global application
    /// class, throwing if the types differ.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }
    /// <summary>
    /// Rebuilds the form for an item; when isPersisting is true the method does nothing beyond
    /// fetching the user.
    /// </summary>
    public override void ReloadControl(oSurfaceItem item, bool isView, bool isNew, bool isPersisting = false)
    {
        var user = handler.ReturnUser();
        if (isPersisting == false)
        {
            // Runs only for a stored item (recId above zero) or a new one, so an item with recId 0
            // that is not new leaves the form untouched.
            if (item.recId > 0 || isNew)
            {
                // Layout toggling, inline buttons and parent surface options are hidden whenever a
                // form is shown.
                chkToggleLayout.Visible = false;
                EnableInlineButtons(false);

                pnlParentSurfaceOptions.Visible = false;
                // A published surface goes through the custom population path and an unpublished
                // one through the generic path, both with the same item and isNew flag.
                if (this.SurfaceApp.isPublished)
                    PopulateSurfaceFormCustom(item, isNew);
                else
                    PopulateSurfaceForm(item, isNew);

                /*set page specific settings*/
                CalculateAge("PatientInformation_PatientDetails_DateofBirth", "PatientInformation_PatientDetails_Age");
                // Each age call pairs a source and a target control by field name, so these
                // strings must match the generated field names exactly or the lookup finds
                // nothing.
                CalculateAge("Application_PartADETAILSOFAPPLICANT_DateofBirth", "ApplicantInfo_ApplicantInformation_Age");
                SetPatientType("PatientType_PatientType_PatientType");
                // Called last, after population and the derived values, with the name of the form
                // panel.
                TogglePanels("pnlSurfaceForm");
            }
        }
    }
    /// <summary>
    /// Passes finish, draft and closing through unchanged; all save logic lives in PerformSave.
    /// </summary>
    public override void SaveControl(bool finish, bool draft, bool closing)
    {
        PerformSave(finish, draft, closing);
    }


    #region Older
    /// <summary>
    /// For each grid option of the surface with showAggregate set, every aggregate of that surface
    /// has its field's total and average reset to 0; sumDataTable then fills them from the table.
    /// For example, a field "Cost" holding a total of 12.5 goes back to 0 before the new sum is
    /// taken.
    /// </summary>
    void SetAggregates(DataTable surfaceData, int surfaceId)
    {
        try
        {
            // Both dictionaries are written back to their properties at the end, so whatever
            // storage the setters use receives the reset keys before summing.
            Dictionary<string, decimal> lstTotals = this.SurfaceGridTotals;
            Dictionary<string, decimal> lstAverages = this.SurfaceGridAverages;
            // If several options show aggregates, the inner loops repeat the same resets, which
            // leaves the same result since each reset sets 0.
            foreach (oSurfaceGridOptions option in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", surfaceId.ToString(), "", "pal_", false))
            {
                if (option.showAggregate)
                {
                    foreach (oSurfaceGridAggregate aggregate in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridAggregate), "surfaceId", surfaceId.ToString(), "", "pal_", false))
                    {
                        foreach (oSurfaceField _field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", aggregate.surfaceFieldId.ToString(), "", "pal_", false))
                        {
                            // Remove before Add keeps Add from throwing ArgumentException on a key
                            // that is already there; the net effect is an overwrite with 0.
                            if (lstTotals.ContainsKey(_field.surfaceFieldName))
                                lstTotals.Remove(_field.surfaceFieldName);
                            lstTotals.Add(_field.surfaceFieldName, 0);

                            if (lstAverages.ContainsKey(_field.surfaceFieldName))
                                lstAverages.Remove(_field.surfaceFieldName);
                            lstAverages.Add(_field.surfaceFieldName, 0);
                        }
                    }
                }
            }
            this.SurfaceGridTotals = lstTotals;
            this.SurfaceGridAverages = lstAverages;
            // Runs only after the resets, so sums start from zero rather than adding to earlier
            // totals.
            sumDataTable(surfaceData);
        }
        catch (Exception ex)
        {
            // The redirect passes false for endResponse, so the rest of the page lifecycle still
            // runs after the error is logged.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
    /// <summary>
    /// Loads and binds data for every grid field whose relationalSurface equals the child surface's
    /// name, handling the first matching group row for each such field.
    /// </summary>
    void BindChildGrid(oSurface childSurface)
    {
        try
        {
            foreach (oSurface surface in this.MainSurface)
            {
                // Picks MainFieldTable rows with surfaceFieldTypeId 11 whose relationalSurface
                // equals the child surface name.
                var rows = from grids in this.MainFieldTable.AsEnumerable()
                           where grids.Field<int>("surfaceFieldTypeId").Equals(11) && grids.Field<string>("relationalSurface").Equals(childSurface.name)
                           select grids;

                foreach (DataRow row in rows.ToList())
                {
                    bool isControlled = false;
                    // TryParse leaves the flag false when the column is empty or not a boolean
                    // string.
                    bool.TryParse(row["isControlled"].ToString(), out isControlled);
                    bool isReadOnly = false;
                    bool.TryParse(row["isReadOnly"].ToString(), out isReadOnly);
                    // int.Parse throws on a non-numeric value, which drops into the catch block
                    // and the error redirect.
                    int uniqueId = int.Parse(row["surfaceId"].ToString());
                    int _parentId = int.Parse(row["parentId"].ToString());
                    string fieldName = row["surfaceFieldName"].ToString();
                    string relatedSurface = row["relationalSurface"].ToString();
                    string relatedEntities = row["relationalValues"].ToString();
                    bool defaultToCurrent = false;
                    bool.TryParse(row["defaultToCurrent"].ToString(), out defaultToCurrent);
                    bool isComparable = false;
                    bool.TryParse(row["isComparable"].ToString(), out isComparable);

                    // Looks up the row with surfaceFieldTypeId 2 whose recId equals the grid
                    // field's parentId; its name keys the update panel.
                    var groupRows = from groups in this.MainFieldTable.AsEnumerable()
                                    where groups.Field<int>("surfaceFieldTypeId").Equals(2) && groups.Field<int>("recId").Equals(_parentId)
                                    select groups;

                    foreach (DataRow groupRow in groupRows.ToList())
                    {
                        HtmlGenericControl divGroup = null;
                        Panel pnlGrid = null;
                        Panel pnlGridEditP = null;
                        Panel pnlGridEditF = null;
                        UpdatePanel updatePanel = null;

                        string groupName = groupRow["surfaceFieldName"].ToString();
                        // Controls are found by naming convention, for example app recId 7 and
                        // field "Notes" give "divNotes" and "pnlSurfaceGrid_7_Notes"; any missing
                        // control leaves its variable null.
                        if (pnlSurfaceForm.FindControl("div" + fieldName) != null)
                            divGroup = (HtmlGenericControl)pnlSurfaceForm.FindControl("div" + fieldName);
                        if (pnlSurfaceForm.FindControl("pnlSurfaceGrid_" + this.SurfaceApp.recId.ToString() + "_" + fieldName) != null)
                            pnlGrid = (Panel)pnlSurfaceForm.FindControl("pnlSurfaceGrid_" + this.SurfaceApp.recId.ToString() + "_" + fieldName);
                        if (pnlSurfaceForm.FindControl("pnlSurfaceCompare_" + this.SurfaceApp.recId.ToString() + "_" + fieldName) != null)
                            pnlGridEditP = (Panel)pnlSurfaceForm.FindControl("pnlSurfaceCompare_" + this.SurfaceApp.recId.ToString() + "_" + fieldName);
                        if (pnlSurfaceForm.FindControl("pnlSurfaceForm_" + this.SurfaceApp.recId.ToString() + "_" + fieldName) != null)
                            pnlGridEditF = (Panel)pnlSurfaceForm.FindControl("pnlSurfaceForm_" + this.SurfaceApp.recId.ToString() + "_" + fieldName);

                        if (pnlSurfaceForm.FindControl("up" + groupName) != null)
                            updatePanel = (UpdatePanel)pnlSurfaceForm.FindControl("up" + groupName);


                        // Without the div container nothing is loaded or bound for this field.
                        if (divGroup != null)
                        {
                            DataTable dt = new DataTable();
                            int iSurfaceId = childSurface.recId;
                            if (iSurfaceId > 0)
                            {
                                int iItem = 0;
                                // A non-numeric relationalValues string leaves iItem at 0, which
                                // is what the child queries then receive.
                                int.TryParse(relatedEntities, out iItem);
                                // Two setup-specific routes replace the generic queries when the
                                // setup code is "STUD-1" and both the app name and child surface
                                // name match; the device route also disables the grid panel.
                                if (handler.ReturnSetup(false).code == "STUD-1" && this.SurfaceApp.name == "Profiles" && childSurface.name.EndsWith("DeviceManagement"))
                                {
                                    List<oDynamicParam> lstParams = new List<oDynamicParam>();
                                    lstParams.Add(new oDynamicParam { paramDisplayName = "itemId", paramObject = this.SurfaceAppItemId  });
                               
                                    dt = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_STUD1_GetDeviceManagerChildData", lstParams, "pal_", false);
                                    if (pnlGrid != null)
                                        pnlGrid.Enabled = false;
                                }
                                else if (handler.ReturnSetup(false).code == "STUD-1" && this.SurfaceApp.name == "ScholarInformation" && childSurface.name.Contains("Mentorship"))
                                {
                                    List<oDynamicParam> lstParams = new List<oDynamicParam>();
                                    lstParams.Add(new oDynamicParam { paramDisplayName = "ProfilesItemId", paramObject = this.SurfaceAppItemId });
                                    // The option is "2" when the field name contains "MENTEE" in
                                    // any letter case, since it is upper-cased first, e.g.
                                    // "MenteeList" gives "2"; otherwise "1".
                                    lstParams.Add(new oDynamicParam { paramDisplayName = "option", paramObject = fieldName.ToUpper().Contains("MENTEE") ? "2" : "1" });
                                    dt = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_STUD1_GetMentorshipChildSurfaceData", lstParams, "pal_", false);
                                }
                                else
                                {
                                    // Controlled grids use the summarized query; other grids use
                                    // the published or unpublished child query depending on the
                                    // child surface.
                                    if (isControlled)
                                    {
                                        dt = xData.GetChildSurfaceQueryDataSummarized(iSurfaceId, this.SurfaceAppItemId, iItem, false);
                                    }
                                    else
                                    {
                                        if (childSurface.isPublished)
                                            dt = xData.GetChildPublishedSurfaceData(iSurfaceId, this.SurfaceAppItemId, handler.ReturnUser().recId, iItem, "", false, false);
                                        else
                                            dt = xData.GetChildSurfaceQueryData(iSurfaceId, this.SurfaceAppItemId, iItem, false);
                                        // Falls back to rows not tied to this app item when the
                                        // first query returns none and defaultToCurrent is set;
                                        // the published route passes the session user's recId, or
                                        // 0 without a session user.
                                        if (dt.Rows.Count == 0 && defaultToCurrent)
                                        {
                                            int currentUser = 0;
                                            if (utils.verifySession("user"))
                                                currentUser = ((oUser)Session["user"]).recId;
                                            if (childSurface.isPublished)
                                                dt = xData.GetChildPublishedSurfaceData(iSurfaceId, 0, currentUser, 0, "", false, false);
                                            else
                                                dt = xData.GetChildSurfaceQueryData(iSurfaceId, 0, 0, false);
                                        }
                                    }
                                }
                                // Only direct children of the grid panel are checked, and each
                                // Repeater found is bound; rpSurfaceData ends up holding the last
                                // one.
                                if (pnlGrid != null)
                                {
                                    Repeater rpSurfaceData = null;
                                    foreach (Control childControl in pnlGrid.Controls)
                                    {
                                        if (childControl.GetType() == typeof(Repeater))
                                        {
                                            rpSurfaceData = (Repeater)childControl;
                                            // Aggregates are reset and summed from dt before
                                            // DataBind, so the totals are ready while the repeater
                                            // binds.
                                            SetAggregates(dt, childSurface.recId);
                                            rpSurfaceData.DataSource = dt;
                                            rpSurfaceData.DataBind();

                                            utils.disposeSession("childButtons");
                                        }

                                    }
                                    if (rpSurfaceData != null)
                                    {
                                        // Opens the first row for editing only when there are
                                        // rows, dt has an itemId column, the field is neither
                                        // read-only nor controlled, and the first grid option
                                        // allows edit with surfaceGridEditTypeId 3.
                                        if (rpSurfaceData.Items.Count > 0 && dt.Rows.Count > 0)
                                        {
                                            if (dt.Columns["itemId"] != null)
                                            {
                                                if (!isReadOnly && !isControlled)
                                                {
                                                    foreach (oSurfaceGridOptions option in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", childSurface.recId.ToString(), "", "pal_", false))
                                                    {
                                                        if (option.allowEdit)
                                                        {
                                                            if (option.surfaceGridEditTypeId == 3)
                                                            {
                                                                int faIid = int.Parse(dt.Rows[0]["itemId"].ToString());
                                                                RepeaterItem rpItem = rpSurfaceData.Items[0];
                                                                EditChild(faIid, rpItem, false);
                                                            }
                                                        }
                                                        // Breaks after the first option whatever its flags,
                                                        // so only the first grid option returned is
                                                        // examined.
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // When relationalValues is exactly "1", the form panel for the
                                // field is shown; with rows present, the first row's item is
                                // loaded and the update panel may be replaced.
                                if (relatedEntities == "1" && pnlGridEditF != null)
                                {
                                    pnlGridEditF.Visible = true;
                                    if (dt.Rows.Count > 0)
                                    {
                                        int recId = dt.Rows[0].Field<int>("itemID");
                                        oSurfaceItem itm = new oSurfaceItem();
                                        foreach (oSurfaceItem sItem in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", recId.ToString(), "", "pal_", false))
                                        {
                                            itm = sItem;
                                        }
                                        foreach (oSurfaceField fieldVal in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId", childSurface.recId.ToString() + ",2", "", "pal_", false))
                                        {
                                            // A later match overwrites an earlier one, so the last
                                            // type-2 field of the child surface with an existing
                                            // "upv" control decides which panel is updated.
                                            if (pnlSurfaceForm.FindControl("upv" + childSurface.recId.ToString() + fieldVal.surfaceFieldName) != null)
                                                updatePanel = (UpdatePanel)pnlSurfaceForm.FindControl("upv" + childSurface.recId.ToString() + fieldVal.surfaceFieldName);
                                        }
                                    }
                                }
                                // The refresh is skipped when no update panel was found.
                                if (updatePanel != null)
                                    updatePanel.Update();

                            }
                        }
                        // Only the first matching group row is processed for each grid field.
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
    }
    /// <summary>
    /// Walks from the child surface to the current app's grid field that references it, then to its
    /// parent group and that group's parent tab, and stores the tab item's ClientID in
    /// ActiveTabPanel.
    /// </summary>
    void SetActiveTabForChild(int surfaceId)
    {
        try
        {
            foreach (oSurface surface in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", surfaceId.ToString(), "", "pal_", false))
            {
                // Fields are ordered by sequence, so the first active type-11 field that
                // references the child surface is the one used.
                ArrayList lstFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId", this.SurfaceApp.recId.ToString() + ",1,11", "sequence", "pal_", false);
                foreach (oSurfaceField _field in lstFields)
                {
                    if (_field.relationalSurface == surface.name)
                    {
                        foreach (oSurfaceField _fieldGroup in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", _field.parentId.ToString(), "", "pal_", false))
                        {
                            foreach (oSurfaceField _fieldTab in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", _fieldGroup.parentId.ToString(), "", "pal_", false))
                            {
                                HtmlGenericControl tabLi;
                                // The "li_f" prefix is used while the form panel is visible and
                                // "li_v" otherwise, though both are searched inside
                                // pnlSurfaceForm.
                                if (pnlSurfaceForm.Visible)
                                {
                                    tabLi = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_f" + _fieldTab.surfaceFieldName);
                                }
                                else
                                {
                                    tabLi = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_v" + _fieldTab.surfaceFieldName);
                                }
                                // When no tab item is found, ActiveTabPanel keeps its earlier
                                // value.
                                if (tabLi != null)
                                    ActiveTabPanel = tabLi.ClientID;
                                // These breaks stop each level at its first record, so at most one
                                // tab is chosen per call.
                                break;
                            }
                            break;
                        }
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
    }
    /// <summary>
    /// For every active type-18 field of the item's surface, copies the linked content's HTML into
    /// the label named after the field and into the label with the "lblf" prefix.
    /// </summary>
    void PopulateSurfaceFormContentType(oSurfaceItem _surfaceItem)
    {
        try
        {
            ArrayList lstFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId", _surfaceItem.surfaceId.ToString() + ",1,18", "sequence", "pal_", false);
            ArrayList lstFieldValues = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", _surfaceItem.surfaceId.ToString() + "," + _surfaceItem.recId.ToString(), "recId", "pal_", false);
            foreach (oSurfaceField _field in lstFields)
            {
                if (_field.surfaceFieldTypeId != 1)
                {
                    if (_field.surfaceFieldTypeId == 18)
                    {
                        // A control with this ID that is not a Label makes the cast throw, which
                        // ends in the error redirect.
                        Label lblContent = (Label)pnlSurfaceForm.FindControl(_field.surfaceFieldName);
                        if (lblContent != null)
                        {
                            // If several content records match, the last one assigned is the text
                            // that remains.
                            foreach (oContent c in xData.GetTypedByCriteriaSpecific("recId", typeof(oContent), "recId", _field.contentId.ToString(), "", "pal_", false))
                                lblContent.Text = c.contentHTML;
                        }
                        Label lblfContent = (Label)pnlSurfaceForm.FindControl("lblf" + _field.surfaceFieldName);
                        if (lblfContent != null)
                        {
                            foreach (oContent c in xData.GetTypedByCriteriaSpecific("recId", typeof(oContent), "recId", _field.contentId.ToString(), "", "pal_", false))
                                lblfContent.Text = c.contentHTML;
                        }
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
    #endregion
}
