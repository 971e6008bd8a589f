/*
 * Adjusts a patient form to the session's patient type, fills the compare dropdowns, hosts a child
 * surface inside the parent page's modal, and keeps running grid totals and averages.
 * SetCustomVisible and the two Persist methods find controls by fixed ID strings, and the Persist
 * ones look them up on the parent control. PersistChildEdit stores the item it opens in the base
 * ChildAppItem, ChildIsView and ChildIsNew state, which PersistChildApp reads to load the same
 * child control again. sumDataTable fills the SurfaceGridTotals and SurfaceGridAverages
 * dictionaries that getTotalFor and getAverageFor format for display. Four methods log failures
 * and redirect to /error without ending the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Reflection;
using System.IO;

using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Telerik.Web.UI;

using framework_library;
using framework_business;

public partial class controls_surface_custom_SurgicalNotes_view : ISurfaceBase
{
    #region Methods


    /// <summary>
    /// Shows or hides patient form fields and sections by patient type, then refreshes the update
    /// panels that hold them so the change reaches the browser.
    /// </summary>
    private void SetCustomVisible()
    {
        try
        {
            // Nothing changes when the session has no PatientType. A non-numeric value makes
            // Convert.ToInt32 throw, and control goes to the catch.
            if (utils.verifySession("PatientType"))
            {
                // Outpatients see contact, family-size and employment fields and the spouse
                // options. Inpatients see age, birth and current measurements and the mother and
                // father sections. A type that is neither makes both flags false and hides both
                // groups.
                bool bVisibleOPD = Convert.ToInt32(Session["PatientType"].ToString()) == (int)pNums.PatientType.OPD;
                bool bVisibleIPD = Convert.ToInt32(Session["PatientType"].ToString()) == (int)pNums.PatientType.IPD;

                #region IDPassportNumber
                // Each lookup is null-checked, so a surface whose generated markup lacks a field
                // still works. The ID strings must match the generated control IDs exactly,
                // including the lower-case unit suffixes such as cm and kg.
                Control ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_IDPassportNumber");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region TelephoneH
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_TelephoneH");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region TelephoneW
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_TelephoneW");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region EmailAddress
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_EmailAddress");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region NumberOfChildren
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_NumberofChildren");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region AgesOfChildren
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_AgesofChildren");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region EmployerName
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_EmployerName");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region Occupation
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_Occupation");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region Age
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_Age");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region BirthHeightCm
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_BirthHeightcm");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region BirthWeightKg
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_BirthWeightkg");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region CurrentHeightCm
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_CurrentHeightcm");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region CurrentWeightKg
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_CurrentWeightkg");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region Placeholder
                ctrl = this.FindControl(@"srtPatientInformation_PatientDetails_Placeholder");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region MotherDetails
                // Whole sections use the divf prefix instead of srt. Hiding the container hides
                // every field inside it.
                ctrl = this.FindControl(@"divfPatientInformation_MotherDetails");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region FatherDetails
                ctrl = this.FindControl(@"divfPatientInformation_FatherDetails");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region SpouseDetailsifapplicable
                ctrl = this.FindControl(@"divfPatientInformation_SpouseDetailsifapplicable");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region PersonResponsibleForAccountPayment_CopyFromPatient
                // Copy buttons follow the same split, so the only copy sources offered are the
                // people shown for this patient type.
                ctrl = this.FindControl(@"srtPatientInformation_PersonResponsibleforAccountPayment_CopyFromPatient");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region PersonResponsibleForAccountPayment_CopyFromSpouse
                ctrl = this.FindControl(@"srtPatientInformation_PersonResponsibleforAccountPayment_CopyFromSpouse");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region PersonResponsibleForAccountPayment_CopyFromMother
                ctrl = this.FindControl(@"srtPatientInformation_PersonResponsibleforAccountPayment_CopyFromMother");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region PersonResponsibleForAccountPayment_CopyFromFather
                ctrl = this.FindControl(@"srtPatientInformation_PersonResponsibleforAccountPayment_CopyFromFather");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region EmergencyContact_CopyFromSpouse
                ctrl = this.FindControl(@"srtPatientInformation_EmergencyContact_CopyFromSpouse");
                if (ctrl != null) ctrl.Visible = bVisibleOPD;
                #endregion
                #region EmergencyContact_CopyFromMother
                ctrl = this.FindControl(@"srtPatientInformation_EmergencyContact_CopyFromMother");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region EmergencyContact_CopyFromFather
                ctrl = this.FindControl(@"srtPatientInformation_EmergencyContact_CopyFromFather");
                if (ctrl != null) ctrl.Visible = bVisibleIPD;
                #endregion
                #region Update Panels
                //PatientDetails
                if (this.FindControl(@"upPatientInformation_PatientDetails") != null)
                {
                    // During an asynchronous postback, visibility changes only reach the browser
                    // if their update panel is refreshed. That is why Update is called on each
                    // panel that exists.
                    UpdatePanel upPatDetails = (UpdatePanel)this.FindControl(@"upPatientInformation_PatientDetails");
                    upPatDetails.Update();
                }
                //SpouseDetails
                if (this.FindControl(@"upPatientInformation_SpouseDetailsifapplicable") != null)
                {
                    UpdatePanel upSpouseDetails = (UpdatePanel)this.FindControl(@"upPatientInformation_SpouseDetailsifapplicable");
                    upSpouseDetails.Update();
                }
                //Father Details
                if (this.FindControl(@"upPatientInformation_FatherDetails") != null)
                {
                    UpdatePanel upFatherDetails = (UpdatePanel)this.FindControl(@"upPatientInformation_FatherDetails");
                    upFatherDetails.Update();
                }
                //Mother Details
                if (this.FindControl(@"upPatientInformation_MotherDetails") != null)
                {
                    UpdatePanel upMotherDetails = (UpdatePanel)this.FindControl(@"upPatientInformation_MotherDetails");
                    upMotherDetails.Update();
                }
                //Person Responsible for Account Payment
                if (this.FindControl(@"upPatientInformation_PersonResponsibleforAccountPayment") != null)
                {
                    UpdatePanel upDetails = (UpdatePanel)this.FindControl(@"upPatientInformation_PersonResponsibleforAccountPayment");
                    upDetails.Update();
                }
                //Emergency Contact
                if (this.FindControl(@"upPatientInformation_EmergencyContact") != null)
                {
                    UpdatePanel upDetails = (UpdatePanel)this.FindControl(@"upPatientInformation_EmergencyContact");
                    upDetails.Update();
                }
                #endregion
            }
        }
        catch (Exception ex)
        {
            // Passing false to Redirect does not end the request with a thread abort, so the rest
            // of the page lifecycle still runs after the error is logged.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Fills one compare dropdown per surface column. Each is named
    /// ddlCompare_{column}__{surfaceId}, with __{parentSurface} appended when a parent name is
    /// given. An item is then preselected and the change handler runs for each dropdown.
    /// </summary>
    private void BindCompareDropdowns(oSurface surface, string parentSurface = "")
    {
        try
        {
            oSurfaceField field = null;
            // The query asks for fields of this surface whose isFilter and isComparable are both
            // 1, and the loop stops after the first result. If no such field exists, nothing is
            // bound.
            foreach (oSurfaceField fiel in xData.GetTypedByCriteriaSpecific(@"recId", typeof(oSurfaceField), @"surfaceId,isFilter,isComparable", surface.recId + ",1,1", @"sequence"))
            {
                field = fiel;
                break;
            }

            if (field != null)
            {
                // Columns are numbered from 1 to match the number in the dropdown IDs.
                for (int intX = 1; intX <= surface.columnCount; intX++)
                {
                    DropDownList ddlCompare = null;
                    if (parentSurface != "")
                    {
                        if (pnlSurfaceCompare.FindControl(@"ddlCompare_" + intX + @"__" + surface.recId + "__" + parentSurface) != null)
                            ddlCompare = (DropDownList)pnlSurfaceCompare.FindControl(@"ddlCompare_" + intX + @"__" + surface.recId + "__" + parentSurface);
                    }
                    else
                        if (pnlSurfaceCompare.FindControl(@"ddlCompare_" + intX + @"__" + surface.recId) != null)
                            ddlCompare = (DropDownList)pnlSurfaceCompare.FindControl(@"ddlCompare_" + intX + @"__" + surface.recId);

                    // There are three data sources. A child surface loads rows under its parent
                    // item. A named parent surface loads rows of the given surface under the
                    // current item. A top-level surface reads the stored field values directly.
                    if (base.IsChildSurface)
                    {
                        DataTable dt = new DataTable();

                        List<oDynamicParam> dynamicParams = new List<oDynamicParam>();
                        oDynamicParam oSurfaceId = new oDynamicParam();
                        oSurfaceId.paramDisplayName = @"SurfaceID";
                        // Here the IDs come from base SurfaceApp and ParentSurfaceItemId. The next
                        // branch instead uses the surface argument and the current SurfaceAppItem.
                        oSurfaceId.paramObject = base.SurfaceApp.recId;
                        dynamicParams.Add(oSurfaceId);

                        oDynamicParam oParentItemId = new oDynamicParam();
                        oParentItemId.paramDisplayName = @"ParentSurfaceItemId";
                        oParentItemId.paramObject = base.ParentSurfaceItemId;
                        dynamicParams.Add(oParentItemId);

                        dt = xData.GetTypedTableByProc(@"recId", typeof(oSurfaceFieldData), "sp_GetChildSurfaceData", dynamicParams);

                        ddlCompare.DataSource = dt;
                        ddlCompare.DataValueField = @"itemID";
                        // The returned table must have a column named after the field's
                        // surfaceFieldName, because DataBind reads the item text from it.
                        ddlCompare.DataTextField = field.surfaceFieldName;

                        if (field.surfaceFieldTypeId == (int)pNums.FieldType.Date)
                        {
                            // A date field gets a computed DateTime column whose expression is the
                            // field name. The dd/MM/yyyy format then applies to a DateTime value,
                            // showing the day first with zero-padded day and month.
                            dt.Columns.Add(@"dateField", typeof(DateTime), field.surfaceFieldName);
                            ddlCompare.DataTextField = @"dateField";
                            ddlCompare.DataTextFormatString = @"{0:dd/MM/yyyy}";
                        }
                    }
                    else if (parentSurface != "")
                    {
                        // With no current item, this branch assigns no data source.
                        if (base.SurfaceAppItem != null)
                        {
                            DataTable dt = new DataTable();

                            List<oDynamicParam> dynamicParams = new List<oDynamicParam>();
                            oDynamicParam oSurfaceId = new oDynamicParam();
                            oSurfaceId.paramDisplayName = @"SurfaceID";
                            oSurfaceId.paramObject = surface.recId;
                            dynamicParams.Add(oSurfaceId);

                            oDynamicParam oParentItemId = new oDynamicParam();
                            oParentItemId.paramDisplayName = @"ParentSurfaceItemId";
                            oParentItemId.paramObject = base.SurfaceAppItem.recId;
                            dynamicParams.Add(oParentItemId);

                            // This calls the same procedure as the child branch, scoped to the
                            // surface argument and the current item.
                            dt = xData.GetTypedTableByProc(@"recId", typeof(oSurfaceFieldData), "sp_GetChildSurfaceData", dynamicParams);

                            ddlCompare.DataSource = dt;
                            ddlCompare.DataValueField = @"itemID";
                            ddlCompare.DataTextField = field.surfaceFieldName;

                            // Date handling is the same as in the child branch.
                            if (field.surfaceFieldTypeId == (int)pNums.FieldType.Date)
                            {
                                dt.Columns.Add(@"dateField", typeof(DateTime), field.surfaceFieldName);
                                ddlCompare.DataTextField = @"dateField";
                                ddlCompare.DataTextFormatString = @"{0:dd/MM/yyyy}";
                            }
                        }
                    }
                    else
                    {
                        // Top-level case: the rows are the stored values of this field on this
                        // surface, and each option's value is its surfaceItemId.
                        ArrayList fieldData = xData.GetTypedByCriteriaSpecific(@"recId", typeof(oSurfaceFieldData), @"surfaceId,surfaceFieldID",
                            surface.recId + "," + field.recId);

                        ddlCompare.DataSource = fieldData;
                        ddlCompare.DataValueField = @"surfaceItemId";

                        // The stored type ID is mapped to the enum. An ID outside the enum still
                        // converts and matches no case in the switch.
                        pNums.FieldType fieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), field.surfaceFieldTypeId);

                        // Only Date and Char set a text column. For any other type, this branch
                        // leaves DataTextField unset.
                        switch (fieldType)
                        {
                            case pNums.FieldType.Date:
                                ddlCompare.DataTextField = @"surfaceFieldValueDate";
                                ddlCompare.DataTextFormatString = @"{0:dd/MM/yyyy}";
                                break;
                            case pNums.FieldType.Char:
                                ddlCompare.DataTextField = @"surfaceFieldValueChar";
                                break;
                        }
                    }

                    // Every branch ends with this bind. The branches differ only in data source
                    // and text column.
                    ddlCompare.DataBind();

                    // Column n preselects item n-1, capped at index 3 and lowered to fit the list.
                    // For example, column 3 with 5 items selects index 2, column 3 with 2 items
                    // selects index 1, column 6 with 10 items selects index 3, and column 1 keeps
                    // the first item.
                    if (intX > 3 && ddlCompare.Items.Count > 3)
                    {
                        ddlCompare.SelectedIndex = 3;
                        // Setting SelectedIndex in code raises no SelectedIndexChanged event, so
                        // the handler is called directly for the new selection.
                        ddlCompare_SelectedIndexChanged(ddlCompare, EventArgs.Empty);
                    }
                    else if (intX > 2 && ddlCompare.Items.Count > 2)
                    {
                        ddlCompare.SelectedIndex = 2;
                        ddlCompare_SelectedIndexChanged(ddlCompare, EventArgs.Empty);
                    }
                    else if (intX > 1 && ddlCompare.Items.Count > 1)
                    {
                        ddlCompare.SelectedIndex = 1;
                        ddlCompare_SelectedIndexChanged(ddlCompare, EventArgs.Empty);
                    }
                    else
                        ddlCompare_SelectedIndexChanged(ddlCompare, EventArgs.Empty);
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
    /// Builds the child surface control for base.ChildAppItem and places it in the parent's
    /// child-app placeholder. Dynamically added controls must be added again on each request with
    /// the same ID to get their posted values and events back.
    /// </summary>
    private void PersistChildApp()
    {
        try
        {
            if (base.ChildAppItem != null)
            {
                // Loads the surface definition that the child item belongs to.
                foreach (oSurface surface in xData.GetTypedByCriteriaSpecific(@"recId", typeof(oSurface), @"recId", base.ChildAppItem.surfaceId.ToString()))
                {
                    // The .ascx under surfacePath is generated by BuildControl when the file does
                    // not exist yet, so LoadControl below can find it.
                    if (!File.Exists(Server.MapPath(surfacePath + surface.name + @".ascx")))
                    {
                        BuildControl(surface);
                    }

                    ISurfaceBase ctrlSurfaceBase = (ISurfaceBase)LoadControl(surfacePath + surface.name + @".ascx");
                    // The ID joins the surface name and the item recId, so Vitals with item 42
                    // gives Vitals42. The ID stays the same across postbacks for the same item.
                    ctrlSurfaceBase.ID = surface.name + base.ChildAppItem.recId.ToString();
                    ctrlSurfaceBase.SurfaceApp = surface;
                    // Links the child to this control: its parent is this surface and item, and
                    // its own item is the child item.
                    ctrlSurfaceBase.ParentSurfaceItemId = base.SurfaceAppItemId;
                    ctrlSurfaceBase.ParentSurfaceId = base.SurfaceApp.recId;
                    ctrlSurfaceBase.SurfaceAppItem = base.ChildAppItem;
                    ctrlSurfaceBase.SurfaceAppItemId = base.ChildAppItem.recId;
                    ctrlSurfaceBase.IsClone = base.ChildIsClone;
                    ctrlSurfaceBase.IsChildSurface = true;

                    // The child's filter modal panel is hidden when the loaded control has one.
                    Panel pnlFilter = (Panel)ctrlSurfaceBase.FindControl("pnlSurfaceFieldModal");

                    if (pnlFilter != null)
                        pnlFilter.Visible = false;

                    String childString = String.Empty;

                    // When this control is itself a child, the new one is a sub-child. It goes
                    // into the host controls with the Sub suffix, such as plcChildAppSub, which
                    // allows a second nesting level.
                    if (base.IsChildSurface)
                    {
                        childString = "Sub";
                        ctrlSurfaceBase.IsSubChildSurface = true;
                    }

                    // Host controls are looked up on this control's parent, not on this control.
                    PlaceHolder childAppPlaceholder = (((Control)this.Parent).FindControl(@"plcChildApp" + childString) as PlaceHolder);
                    Label childAppTitleLabel = (((Control)this.Parent).FindControl(@"lblChildAppTitle" + childString) as Label);
                    UpdatePanel childAppUpdatePanel = (((Control)this.Parent).FindControl(@"upChildApp" + childString) as UpdatePanel);

                    if (childAppPlaceholder != null)
                    {
                        // Clearing first leaves exactly one child control in the placeholder after
                        // the Add.
                        childAppPlaceholder.Controls.Clear();
                        childAppPlaceholder.Controls.Add(ctrlSurfaceBase);

                        childAppTitleLabel.Text = surface.surface;

                        // ChildIsView and ChildIsNew come from base state set when the child was
                        // opened. The last argument is true here and false in PersistChildEdit.
                        ctrlSurfaceBase.ReloadControl(base.ChildAppItem, base.ChildIsView, base.ChildIsNew, true);
                        childAppUpdatePanel.Update();

                        // After the child reloads, the child grid is rebound for the child item's
                        // surface.
                        BindChildGrid(base.ChildAppItem.surfaceId);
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
    /// Opens an existing item in the child modal for editing, but only when its surface's grid
    /// options use the SEMI_AUTOMATIC edit type; other types do nothing. IDs of zero or less are
    /// ignored. There is no try/catch here, so exceptions reach the caller.
    /// </summary>
    private void PersistChildEdit(int itemId)
    {
        if (itemId > 0)
        {
            foreach (oSurfaceItem surfaceItem in xData.GetTypedByCriteriaSpecific(@"recId", typeof(oSurfaceItem), @"recId", itemId.ToString()))
            {
                // Every grid options row of the item's surface is checked, and each SEMI_AUTOMATIC
                // row loads the control and opens the modal.
                foreach (oSurfaceGridOptions gridOptions in xData.GetTypedByCriteriaSpecific(@"recId", typeof(oSurfaceGridOptions), @"surfaceId", surfaceItem.surfaceId.ToString()))
                {
                    pNums.SurfaceGridEditType editType = (pNums.SurfaceGridEditType)Enum.ToObject(typeof(pNums.SurfaceGridEditType), gridOptions.surfaceGridEditTypeId);

                    switch (editType)
                    {
                        case pNums.SurfaceGridEditType.SEMI_AUTOMATIC:
                            foreach (oSurface surface in xData.GetTypedByCriteriaSpecific(@"recId", typeof(oSurface), @"recId", surfaceItem.surfaceId.ToString()))
                            {
                                if (!File.Exists(Server.MapPath(surfacePath + surface.name + @".ascx")))
                                {
                                    BuildControl(surface);
                                }

                                // The file check, control setup and host lookup match
                                // PersistChildApp, but the item comes from itemId instead of base
                                // state.
                                ISurfaceBase ctrlSurfaceBase = (ISurfaceBase)LoadControl(surfacePath + surface.name + @".ascx");
                                ctrlSurfaceBase.ID = surface.name + surfaceItem.recId.ToString();
                                ctrlSurfaceBase.SurfaceApp = surface;
                                ctrlSurfaceBase.ParentSurfaceItemId = base.SurfaceAppItemId;
                                ctrlSurfaceBase.ParentSurfaceId = base.SurfaceApp.recId;
                                ctrlSurfaceBase.SurfaceAppItem = surfaceItem;
                                ctrlSurfaceBase.SurfaceAppItemId = surfaceItem.recId;
                                ctrlSurfaceBase.IsChildSurface = true;

                                Panel pnlFilter = (Panel)ctrlSurfaceBase.FindControl("pnlSurfaceFieldModal");

                                if (pnlFilter != null)
                                    pnlFilter.Visible = false;

                                String childString = String.Empty;

                                if (base.IsChildSurface)
                                {
                                    childString = "Sub";
                                    ctrlSurfaceBase.IsSubChildSurface = true;
                                }

                                PlaceHolder childAppPlaceholder = (((Control)this.Parent).FindControl(@"plcChildApp" + childString) as PlaceHolder);
                                Label childAppTitleLabel = (((Control)this.Parent).FindControl(@"lblChildAppTitle" + childString) as Label);
                                UpdatePanel childAppUpdatePanel = (((Control)this.Parent).FindControl(@"upChildApp" + childString) as UpdatePanel);

                                if (childAppPlaceholder != null)
                                {
                                    childAppPlaceholder.Controls.Clear();
                                    childAppPlaceholder.Controls.Add(ctrlSurfaceBase);

                                    childAppTitleLabel.Text = surface.surface;

                                    // Stores the opened item with view and new both false in base
                                    // state. PersistChildApp can then rebuild the same edit
                                    // control on later requests.
                                    base.ChildAppItem = surfaceItem;
                                    base.ChildIsView = false;
                                    base.ChildIsNew = false;

                                    ctrlSurfaceBase.ReloadControl(base.ChildAppItem, base.ChildIsView, base.ChildIsNew, false);
                                    childAppUpdatePanel.Update();
                                }

                                // Registers client script that calls jQuery modal() on
                                // modChildApp, or on modChildAppSub for a sub-child. Because the
                                // key is fixed, only the first registration per request takes
                                // effect.
                                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myChildAppEdit", "$('#modChildApp" + childString + "').modal();", true);
                            }
                            break;
                        default:                            
                            break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Formats the running total for a field. A field missing from SurfaceGridTotals gives 0,
    /// because TryGetValue sets the out value to its default on a miss. With format 0.00, a total
    /// of 12.5 returns 12.50.
    /// </summary>
    protected String getTotalFor(string field, String formatString)
    {
        decimal value = 0;

        SurfaceGridTotals.TryGetValue(field, out value);

        return value.ToString(formatString);
    }

    /// <summary>
    /// Works like getTotalFor but reads SurfaceGridAverages. Before sumDataTable has set a value,
    /// or for an unknown field, the result is 0 in the given format.
    /// </summary>
    protected String getAverageFor(string field, String formatString)
    {
        decimal value = 0;

        SurfaceGridAverages.TryGetValue(field, out value);

        return value.ToString(formatString);
    }

    /// <summary>
    /// Adds each row's values into SurfaceGridTotals for every total key that names a column in the
    /// table. Then each average is set to its total divided by the row count. Keys must already be
    /// in both dictionaries, since this method only updates existing entries.
    /// </summary>
    private void sumDataTable(DataTable dt)
    {
        try
        {
            // An empty table changes nothing, which also keeps the average division from dividing
            // by zero.
            if (dt.Rows.Count > 0)
            {
                // Keys are copied to a list first because values are written inside the loops.
                // Changing a value while enumerating a live Keys collection throws
                // InvalidOperationException on .NET Framework.
                List<String> totals = new List<string>(SurfaceGridTotals.Keys);

                for (int x = 0; x < dt.Rows.Count; x++)
                {
                    foreach (String total in totals)
                    {
                        // Total keys without a matching column are skipped. A DBNull cell makes
                        // Convert.ToDecimal throw, and control goes to the catch.
                        if(dt.Columns.Contains(total))
                            SurfaceGridTotals[total] += Convert.ToDecimal(dt.Rows[x][total]);
                    }
                }

                List<String> averages = new List<string>(SurfaceGridAverages.Keys);

                foreach (String average in averages)
                {
                    // Each average key must also be a total key, or the lookup throws into the
                    // catch. For example, a total of 30 over 4 rows gives an average of 7.5.
                    SurfaceGridAverages[average] = (SurfaceGridTotals[average] / dt.Rows.Count);
                }
            }
        }
        catch (Exception ex)
        {
            // A failure partway through the loops leaves the totals partly summed and the averages
            // unchanged.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    #endregion

}
