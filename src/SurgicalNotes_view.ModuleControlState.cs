/*
 * Loads saved field values into a surface item's view controls and routes an item into the chosen
 * edit mode. Both SetSurfaceControlState overloads get the field's module from the module record
 * that matches its controlled value, or a related field's value. They then build an
 * oSurfaceFieldData for the field and either register the BodyMap startup script or find the named
 * view control and hand it to ReloadControl. EditSurface makes the loaded item the active item and
 * then redirects to form mode with a parcel in session, or puts a repeater row or grid into edit
 * mode. TogglePanels swaps the view and compare panels, sets the heading buttons through
 * ToggleHeadingButtonVisibility, and then refreshes the heading update panel.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;
using System.Data;
using System.Reflection;
using updateColParam = System.Data.SqlClient.SqlParameter;
using pEnums = framework_business.pNums;
using System.Web;

public partial class controls_surface_custom_SurgicalNotes_view : framework_business.ISurfaceBase
{
    /// <summary>
    /// Finds the stored value row for one field in surfaceFieldDataTable, matched on
    /// surfaceFieldID, and pushes it into that field's view control. A non-null relatedField
    /// replaces fieldRow's controlledValue and recId, so the module and data row come from the
    /// related field. The control name is the module's objectName + surfaceFieldName + "View", so
    /// objectName "txt" and field "Notes" give "txtNotesView".
    /// </summary>
    private void SetSurfaceControlState(oSurfaceItem _surfaceItem, DataTable surfaceFieldDataTable, DataRow fieldRow, oSurfaceField relatedField = null)
    {

        string ctrlName = fieldRow["surfaceFieldName"].ToString();
        string moduleId = fieldRow["controlledValue"].ToString();
        bool alternateView = (bool)fieldRow["alternateView"];
        int fieldRecId = (int)fieldRow["recId"];

        // Clone copies only the schema, so dtPart starts with no rows but has the right columns to
        // hold the field's row.
        DataTable dtPart = surfaceFieldDataTable.Clone();
        if (relatedField != null)
        {
            moduleId = relatedField.controlledValue;
            fieldRecId = relatedField.recId;
        }

        string module = string.Empty;
        string control = string.Empty;
        string objectName = string.Empty;

        // If several modules come back, the last one wins. If none come back, module stays empty
        // and the default branch searches with an empty objectName.
        foreach (oModule _module in framework_business.xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", moduleId, "", "pal_", false))
        {
            // grab our module information from the idenitfier given
            module = _module.module;
            control = _module.control;
            objectName = _module.objectName + ctrlName + "View";
        }

        // currRow starts as a detached blank row. It is replaced only when the table has a row for
        // fieldRecId, and if several rows match, the last one is used.
        DataRow currRow = dtPart.NewRow();
        if (surfaceFieldDataTable != null && surfaceFieldDataTable.Rows.Count > 0)
        {
            dtPart.Clear();
            var EnumDT = surfaceFieldDataTable.AsEnumerable().Where(enVal => enVal.Field<int>("surfaceFieldID") == fieldRecId);
            EnumDT.CopyToDataTable(dtPart, LoadOption.OverwriteChanges);
            foreach (DataRow cRow in dtPart.Rows)
            {
                currRow = cRow;
            }
        }

        // Keys are stamped when surfaceFieldID is not DBNull and equals 0, or when IsClone is set.
        // So a matched row with id 42 keeps its keys unless cloning, and cloning re-points the
        // copied value at the current item and surface.
        if (!(currRow["surfaceFieldID"] == System.DBNull.Value || (int)currRow["surfaceFieldID"] != 0) || IsClone)
        {
            currRow["surfaceFieldID"] = fieldRecId;
            currRow["surfaceItemId"] = _surfaceItem.recId;
            currRow["surfaceId"] = _surfaceItem.surfaceId;
        }

        switch (module)
        {
            // we need to do some custom work for certain field types.
            case "BodyMap":

                // The BodyMap value is JavaScript-string-encoded and passed to the client function
                // SetupBodyParts, which runs at page startup. The method then returns without
                // reloading any server control.
                string rawPersonVal = currRow["surfaceFieldValueChar"].ToString();
                ScriptManager.RegisterStartupScript(
                    Page,
                    Page.GetType(),
                    "SetupBodyParts", "SetupBodyParts('" + HttpUtility.JavaScriptStringEncode(rawPersonVal) + "','1');",
                    true);
                return;

            default:
                // This control is in an inactive tab for display, so find it and control it
                dynamic t = FindControl(objectName);
                if (t != null)
                {
                    // Clearing first leaves a copy of currRow as the only row, so item [0] of the
                    // converted list is the value for this field.
                    object[] currValues = currRow.ItemArray;
                    dtPart.Clear();
                    dtPart.Rows.Add(currValues);
                    oSurfaceFieldData sfData = (oSurfaceFieldData)utils.ConvertDataTableToList(dtPart, typeof(oSurfaceFieldData))[0];
                    // alternateView is taken straight from the field row, and ReloadControl
                    // decides how it changes the control's display.
                    ReloadControl(t, sfData, alternateView);
                }
                break;
        }

    }

    /// <summary>
    /// Refreshes a field control when there is no stored data. The new oSurfaceFieldData carries
    /// only the field, item and surface keys. TryParse turns a missing or non-boolean isControlled
    /// or alternateView into false instead of throwing, while a non-numeric recId still makes
    /// int.Parse throw.
    /// </summary>
    private void SetSurfaceControlState(oSurfaceItem _surfaceItem, DataRow fieldRow, oSurfaceField relatedField = null)
    {

        string ctrlName = fieldRow["surfaceFieldName"].ToString();
        string moduleId = fieldRow["controlledValue"].ToString();
        bool isControlled = false;
        bool blRes = false;
        bool.TryParse(fieldRow["isControlled"].ToString(), out isControlled);
        bool.TryParse(fieldRow["alternateView"].ToString(), out blRes);
        int fieldRecId = int.Parse(fieldRow["recId"].ToString());
        if (relatedField != null)
        {
            moduleId = relatedField.controlledValue;
            fieldRecId = relatedField.recId;
        }

        string module = string.Empty;
        string control = string.Empty;
        string objectName = string.Empty;

        foreach (oModule _module in framework_business.xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", moduleId, "", "pal_", false))
        {
            // grab our module information from the idenitfier given
            module = _module.module;
            control = _module.control;
            objectName = _module.objectName + ctrlName + "View";
        }

        oSurfaceFieldData fieldData = new oSurfaceFieldData();
        fieldData.surfaceFieldID = fieldRecId;
        fieldData.surfaceItemId = _surfaceItem.recId;
        fieldData.surfaceId = _surfaceItem.surfaceId;

        switch (module)
        {
            // we need to do some custom work for certain field types.
            case "BodyMap":

                // The value comes from the new, unfilled record and not from any saved field data.
                string rawPersonVal = fieldData.surfaceFieldValueChar;
                ScriptManager.RegisterStartupScript(
                    Page,
                    Page.GetType(),
                    "SetupBodyParts", "SetupBodyParts('" + HttpUtility.JavaScriptStringEncode(rawPersonVal) + "','1');",
                    true);
                return;
            // Notes controls also get Confidential set from the field's isControlled flag before
            // reloading. Because the call is dynamic, it binds at run time to whatever control
            // FindControl returns.
            case "Surface Notes":
                // This control is in an inactive tab for display, so find it and control it
                dynamic txB = FindControl(objectName);
                if (txB != null)
                {
                    txB.Confidential = isControlled;
                    ReloadControl(txB, fieldData, blRes);
                }
                break;
            default:
                // This control is in an inactive tab for display, so find it and control it
                dynamic t = FindControl(objectName);
                if (t != null)
                {
                    ReloadControl(t, fieldData, blRes);
                }
                break;
        }

    }

    /// <summary>
    /// Loads the item by id and makes it the active surface item, clearing the active tab. If the
    /// surface is published, it always opens the form. Otherwise the grid edit type decides between
    /// the form, in-row editing or whole-grid editing.
    /// </summary>
    private void EditSurface(int itemId, RepeaterItem rptItem)
    {
        try
        {
            foreach (oSurfaceItem surfaceItem in framework_business.xData.GetTypedByCriteriaSpecific("rcId", typeof(oSurfaceItem), "recId", itemId.ToString(), "", "pal_", false))
            {
                // Set the active data holder, and set the surface edit url to a reload/edit mode with new data
                SurfaceAppItem = surfaceItem;
                SurfaceAppItemId = surfaceItem.recId;
                ActiveTabPanel = string.Empty;

                // Enum.ToObject does not check the number, so an undefined edit type id lands in
                // the default branch and opens the form.
                pEnums.SurfaceGridEditType mode = (pEnums.SurfaceGridEditType)Enum.ToObject(typeof(pEnums.SurfaceGridEditType), SurfaceAppGridEditTypeId);
                oSurfaceControlParcel surfC = new oSurfaceControlParcel();
                if (SurfaceApp.isPublished)
                {
                    // if this is a published surface set it on the url
                    surfC.SurfaceApp = SurfaceApp;
                    surfC.SurfaceAppItem = surfaceItem;
                    surfC.ParentSurfaceId = ParentSurfaceId;
                    surfC.ParentSurfaceItemId = ParentSurfaceItemId;
                    surfC.IsChildSurface = IsChildSurface;
                    surfC.IsClone = IsClone;
                    Session["SurfaceControlParcel"] = surfC;
                    // The parcel in session carries the surface, item, parent ids and clone flags
                    // to the form request. The query string is dropped and replaced by mode=form,
                    // and passing false to Redirect lets the current request finish instead of
                    // ending it at once.
                    Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                }
                else
                {
                    switch (mode)
                    {
                        case pEnums.SurfaceGridEditType.Form:
                            surfC.SurfaceApp = SurfaceApp;
                            surfC.SurfaceAppItem = surfaceItem;
                            surfC.ParentSurfaceId = ParentSurfaceId;
                            surfC.ParentSurfaceItemId = ParentSurfaceItemId;
                            surfC.IsChildSurface = IsChildSurface;
                            surfC.IsClone = IsClone;
                            Session["SurfaceControlParcel"] = surfC;
                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                            break;
                        case pEnums.SurfaceGridEditType.GridRow:
                            // Row and grid editing need the repeater item that raised the edit.
                            // When rptItem is null, nothing changes in either case.
                            if (rptItem != null)
                            {
                                ToggleRowEdit(itemId, surfaceItem, true, rptItem);
                                // The exact type is compared, so the grid tab is kept only when
                                // the direct parent is a Repeater and not a subclass of one.
                                if (rptItem.Parent.GetType() == typeof(Repeater))
                                {
                                    KeepSelectedGridTab((Repeater)rptItem.Parent);
                                }
                            }

                            break;
                        case pEnums.SurfaceGridEditType.Grid:
                            if (rptItem != null)
                            {
                                ToggleGridEdit(true, (Repeater)rptItem.Parent, itemId, surfaceItem.surfaceId);
                            }

                            break;
                        default:
                            surfC.SurfaceApp = SurfaceApp;
                            surfC.SurfaceAppItem = surfaceItem;
                            surfC.ParentSurfaceId = ParentSurfaceId;
                            surfC.ParentSurfaceItemId = ParentSurfaceItemId;
                            surfC.IsChildSurface = IsChildSurface;
                            surfC.IsClone = IsClone;
                            Session["SurfaceControlParcel"] = surfC;
                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                            break;// open in a standard sub view form
                    }
                }

                // Stops after the first matching item, so at most one item is ever put into edit
                // mode.
                break;
            }
        }
        catch (Exception ex)
        {
            // Any failure, including one from the redirects or the toggle calls, is logged with
            // the session user and the user is sent to the error page.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);

            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// <para>Type:      Code-Behind</para>
    /// <para>Memo: Show / Hide header button *</para>
    /// </summary> 
    private void ToggleHeadingButtonVisibility(bool show, LinkButton btn)
    {
        // Shows a button by removing the hiding class and hides it by adding that class once.
        // Splitting on spaces and using the set-based Except also drops empty entries and
        // duplicate class names. For example, "btn  noShowSurfaceAdd btn" becomes "btn" when shown
        // and "btn noShowSurfaceAdd" when hidden. Any exception is swallowed and the class is left
        // as it was.
        try
        {
            string noShowCss = "noShowSurfaceAdd";
            if (show)
            {
                btn.CssClass = string.Join(" ", btn.CssClass.Split(' ').Except(new[] { "", noShowCss }).ToArray());
            }
            else
            {
                btn.CssClass = string.Join(" ", btn.CssClass.Split(' ').Except(new[] { "", noShowCss }).Concat(new string[] { noShowCss }).ToArray());
            }
        }
        catch { }
    }

    /// <summary>
    /// <para>Type:      Code-Behind</para>
    /// <para>Memo: Code to Hide and Toggle Panels *</para>
    /// </summary> 
    private void TogglePanels(string panelName)
    {
        // Any other panel name changes no panel, but the heading is still updated.
        switch (panelName)
        {

            case "pnlSurfaceView":
                ToggleHeadingButtonVisibility(false, btnNew);
                // Edit is offered only for grid edit type 1 on a surface that is not modal.
                if (SurfaceAppGridEditTypeId == 1 && !SurfaceApp.isModal)
                    ToggleHeadingButtonVisibility(true, btnEdit);
                else
                    ToggleHeadingButtonVisibility(false, btnEdit);
                pnlSurfaceView.Visible = true;
                pnlSurfaceCompare.Visible = false;

                break;
            case "pnlSurfaceCompare":
                ToggleHeadingButtonVisibility(true, btnNew);
                ToggleHeadingButtonVisibility(false, btnEdit);
                pnlSurfaceView.Visible = false;
                pnlSurfaceCompare.Visible = true;
                // Compare mode hides the refresh and back links, but the view case leaves them as
                // they were, so they stay hidden after returning from compare.
                lnkRefresh.Visible = false;
                lnkBack.Visible = false;
                break;
        }
        // Refreshes the heading update panel so the new button classes and link visibility reach
        // the page on a partial postback.
        upHeading.Update();
    }

}
