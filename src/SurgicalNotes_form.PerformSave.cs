/*
 * Saves a surface item and the records that hang off it for this partial form control. PerformSave
 * either updates the loaded item or inserts a new one. Field capture goes through
 * SaveSurfaceFormCustom or SaveSurfaceForm. The item id is then stamped on pending records held in
 * session and an audit note is written. For non-draft saves, child grids go through
 * SaveChildSurfaceData or SaveChildSurfaceDataSpecificTab, which find rendered repeaters by
 * composed control ids and so only act on grids already in the control tree. PerformBulkUpdate and
 * ClearBulkUpdate serve a separate bulk edit panel, and CalculateAge fills one textbox from
 * another.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;      
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Configuration;
using System.Reflection;
using System.Collections;
using System.Linq;

using Telerik.Web.UI;

using framework_library;
using framework_business;
     
public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    #region surface helpers
    
    /// <summary>
    /// The row is switched only when its lnkEdit CommandArgument equals the item's recId. A missing
    /// lnkEdit throws a NullReferenceException and a non-numeric argument throws a FormatException;
    /// the catch turns either into a logged error and a redirect.
    /// </summary>
    private void SaveSurfaceRow(ref oSurfaceItem _surfaceItem, ref ArrayList surfaceData, RepeaterItem rptItem )
    {
        try
        {
            // Looks up the active fields of the item's surface, ordered by sequence. The column
            // list and the comma-joined value list are built in the same order, so surfaceId 12
            // gives the values "12,1".
            ArrayList surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive", _surfaceItem.surfaceId + ",1", "sequence", "pal_", false);

            // Both buttons are looked up by their fixed ids inside this repeater row, not in the
            // whole page.
            LinkButton lnkEdit = (LinkButton)rptItem.FindControl("lnkEdit");
            LinkButton lnkSaveRow = (LinkButton)rptItem.FindControl("lnkSaveRow");

            // CommandArgument holds the row's record id as text, so int.Parse lets it be compared
            // numerically with the item id. For example, "57" matches recId 57, and any other row
            // is left untouched.
            if (int.Parse(lnkEdit.CommandArgument) == _surfaceItem.recId)
            {
                // Passes false as the mode flag and hands over the shared surfaceData list by
                // reference, so SetRowMode can change both the row and that list.
                SetRowMode(rptItem, _surfaceItem, false, ref surfaceData);
            }    
        }
        catch (Exception ex)
        {
            // Logs under the "surface:" prefix with the current method name and the session user,
            // then the next line sends the browser to the error page.
            framework_library.exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            // Redirect with false does not end the response, so control comes back here and the
            // method finishes normally after the redirect is queued.
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Walks every active Surface-type field of the current app, finds that field's rendered grid
    /// panel, and saves the rows of the child surface the field points to. A childSurfaceId of 0
    /// means every child surface; any other value limits the work to that surface. Read-only grids
    /// only refresh query table rows, while editable grids with the Tab edit type go through
    /// SaveSurfaceGrid. Each matched grid is rebound unless isClosing is set.
    /// </summary>
    private bool SaveChildSurfaceData(int parentSurfaceItemId, bool isClosing, int childSurfaceId = 0)
    {
        bool success = true;

        try
        {
            //grid editors
            if (SurfaceApp != null)
            {
                // Filters on active fields of the app whose type is Surface. The enum is cast to
                // int so the value string reads as app id, 1, then the type number, in the same
                // order as the column names.
                ArrayList surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId", SurfaceApp.recId.ToString() + ",1," + ((int)framework_business.pNums.FieldType.Surface), "", "pal_", false);
                foreach (oSurfaceField _surfaceField in surfaceFields)
                {
                    //must be rendered already
                    Panel pnlSurfaceData = (Panel)pnlSurfaceForm.FindControl("pnlSurfaceGrid_" + SurfaceApp.recId.ToString() + "_" + _surfaceField.surfaceFieldName);
                    // A null panel means the grid for this field is not in the control tree yet,
                    // so the field is skipped without error.
                    if (pnlSurfaceData != null)
                    {
                        // If no surface carries the name stored in relationalSurface, this newly
                        // built object stays in place, and the recId test below decides whether it
                        // is used.
                        oSurface _surface = new oSurface();
                        // Only the first match is taken; the break stops after one surface even if
                        // several share the name.
                        foreach (oSurface _surface1 in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "name", _surfaceField.relationalSurface, "", "pal_", false))
                        {
                            _surface = _surface1;
                            break;
                        }

                        //if we are saving a specific surface, then check only those specific surfaces that correspond to the specified id...
                        if (_surface.recId > 0 && childSurfaceId == 0 || _surface.recId == childSurfaceId)
                        {
                            // Reached when either recId is above 0 and childSurfaceId is 0, or
                            // recId equals childSurfaceId, because && binds tighter than ||. Grid
                            // options stay a new object when the child surface has none stored;
                            // otherwise the first stored row wins.
                            oSurfaceGridOptions _surfaceGridOptions = new oSurfaceGridOptions();                            
                            foreach (oSurfaceGridOptions _surfaceGridOptions1 in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", _surface.recId.ToString(), "", "pal_", false))
                            {
                                _surfaceGridOptions = _surfaceGridOptions1;
                                break;
                            }

                            // Read-only grids are not edited here. Each listed row is only pushed
                            // into the query table of the child surface.
                            if (_surfaceField.isReadOnly)
                            {
                                //read only grids are always tabbed, never have MDI or action
                                ArrayList gridFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", _surface.recId.ToString() + ",1,0," + ((int)framework_business.pNums.FieldType.TabStrip).ToString(), "sequence", "pal_", false);                                               
                                // Tab strips are the child surface's active top-level TabStrip
                                // fields in sequence order. One repeater per strip exists only
                                // when there is more than one strip and the options say tabbed;
                                // otherwise a single repeater with tab id 0 is used.
                                if (gridFields.Count > 1 && _surfaceGridOptions.isTabbed)
                                {
                                    //NO TABS IN PREDETERMINED VALUES WE USE THE RAW ID!
                                    foreach (oSurfaceField _gridField in gridFields)
                                    {
                                        // The raw recId of the tab strip field becomes part of the
                                        // repeater id.
                                        int gridFieldId = _gridField.recId;

                                        // Repeater ids are built as "rpt", the surface name,
                                        // "Child", the tab id and the field name. For example,
                                        // surface "Meds", tab 40 and field "medList" give
                                        // "rptMedsChild40medList".
                                        Repeater rptChild = (Repeater)pnlSurfaceData.FindControl("rpt" + _surface.name + "Child" + gridFieldId.ToString() + _surfaceField.surfaceFieldName);
                                        if (rptChild != null)
                                        {
                                            // Both count checks require the repeater to hold at
                                            // least one child control that itself has children. An
                                            // empty or unbound repeater is skipped.
                                            if (rptChild.Controls.Count > 0)
                                            {
                                                if (rptChild.Controls[0].Controls.Count > 0)
                                                {
                                                    foreach (RepeaterItem rptItem in rptChild.Items)
                                                    {
                                                        // Rows without an lnkEdit button are skipped. Rows
                                                        // that have one carry their record id as text in its
                                                        // CommandArgument.
                                                        LinkButton _lnkEdit = (LinkButton)rptItem.FindControl("lnkEdit");
                                                        if (_lnkEdit == null)
                                                            continue;

                                                        // A non-numeric CommandArgument throws here and ends
                                                        // the whole method through the catch, leaving later
                                                        // fields unsaved.
                                                        int recId = int.Parse(_lnkEdit.CommandArgument);
                                                        // Writes the child surface id and this row's id to
                                                        // the query table, with both flags false.
                                                        xData.SaveSurfaceItemToQueryTable(_surface.recId, recId, false, false);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //even if no tabs are rendered, child item expects tabs and values as if they exist, so load a fake 0 version...                             
                                    int gridFieldId = 0;

                                    // With tab id 0 the lookup becomes, for example,
                                    // "rptMedsChild0medList"; the rows are then handled exactly as
                                    // in the tabbed loop.
                                    Repeater rptChild = (Repeater)pnlSurfaceData.FindControl("rpt" + _surface.name + "Child" + gridFieldId.ToString() + _surfaceField.surfaceFieldName);
                                    if (rptChild != null)
                                    {
                                        if (rptChild.Controls.Count > 0)
                                        {
                                            if (rptChild.Controls[0].Controls.Count > 0)
                                            {
                                                foreach (RepeaterItem rptItem in rptChild.Items)
                                                {
                                                    LinkButton _lnkEdit = (LinkButton)rptItem.FindControl("lnkEdit");
                                                    if (_lnkEdit == null)
                                                        continue;

                                                    int recId = int.Parse(_lnkEdit.CommandArgument);
                                                    xData.SaveSurfaceItemToQueryTable(_surface.recId, recId, false, false);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //don't automatically render MDI data, we assume it has been rendered and it's being clicked as it's on a seperate tab.....
                                if (_surfaceGridOptions.surfaceGridEditTypeId == ((int)framework_business.pNums.GridEditor.Tab))
                                {
                                    // Only editable grids whose edit type is Tab reach this query;
                                    // this method does not save other edit types.
                                    ArrayList gridFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", _surface.recId.ToString() + ",1,0," + ((int)framework_business.pNums.FieldType.TabStrip).ToString(), "sequence", "pal_", false);                                                              
                                    if (gridFields.Count > 1 && _surfaceGridOptions.isTabbed) //tab control and tabs are a surface item too....
                                    {
                                        //NO TABS IN PREDETERMINED VALUES WE USE THE RAW ID!
                                        foreach (oSurfaceField _gridField in gridFields)
                                        {
                                            // Each tab strip's recId selects its own repeater, so
                                            // every tab of the child grid is saved in turn.
                                            int gridFieldId = _gridField.recId;

                                            Repeater rptChild = (Repeater)pnlSurfaceData.FindControl("rpt" + _surface.name + "Child" + gridFieldId.ToString() + _surfaceField.surfaceFieldName);
                                            if (rptChild != null)
                                            {
                                                if (rptChild.Controls.Count > 0)
                                                {
                                                    if (rptChild.Controls[0].Controls.Count > 0)
                                                    {
                                                        // SaveSurfaceGrid gets the whole repeater, the child
                                                        // surface id, true, and the parent item id passed in
                                                        // from PerformSave.
                                                        SaveSurfaceGrid(rptChild, _surface.recId, true, parentSurfaceItemId);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //even if no tabs are rendered, child item expects tabs and values as if they exist, so load a fake 0 version...                             
                                        int gridFieldId = 0;

                                            // Untabbed fallback with tab id 0, saved by the same
                                            // SaveSurfaceGrid call as the tabbed loop.
                                            Repeater rptChild = (Repeater)pnlSurfaceData.FindControl("rpt" + _surface.name + "Child" + gridFieldId.ToString() + _surfaceField.surfaceFieldName);
                                            if (rptChild != null)
                                            {
                                                if (rptChild.Controls.Count > 0)
                                                {
                                                    if (rptChild.Controls[0].Controls.Count > 0)
                                                    {
                                                        SaveSurfaceGrid(rptChild, _surface.recId, true, parentSurfaceItemId);
                                                    }
                                                }
                                            }                                      
                                    }
                                }
                            }
                            
                            // Rebinding is skipped when isClosing is true, so a save that closes
                            // the form does no extra binding.
                            if (!isClosing)
                                BindChildGrid(_surface);                     
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            framework_library.exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

        // No path sets this to false, so the method returns true even after the catch has run.
        return success;
    }

    //hooking into a specific tab only...
    private bool SaveChildSurfaceDataSpecificTab(int parentSurfaceItemId, bool isClosing, string tabName)
    {
        // Saves child grids under one named tab only. It finds the app field named tabName with
        // type id 1, then the TabStripChild fields whose parentId is that field, then the active
        // Surface fields under each of those. From there it follows the same read-only and
        // Tab-edit paths as SaveChildSurfaceData. Unlike that method, any child surface with a
        // recId above 0 is processed, and no childSurfaceId filter applies. It returns true in
        // every case.
        bool success = true;

        try
        {
            //grid editors
            if (SurfaceApp != null)
            {
                // tabName arrives from PerformSave as the text after the last "_f" of the active
                // tab panel id; type id 1 is fixed in the value list.
                ArrayList surfaceItems = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,surfaceFieldName", SurfaceApp.recId + ",1," + tabName, "", "pal_", false); //only allow normal surface field items
                foreach (oSurfaceField _surfaceItem in surfaceItems)
                {
                    // GetHashCode on an int returns the int itself, so this is just the
                    // TabStripChild value. parentId ties each tab to the field found above.
                    ArrayList surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,parentId", SurfaceApp.recId.ToString() + "," + ((int)framework_business.pNums.FieldType.TabStripChild).GetHashCode() + "," + _surfaceItem.recId, "", "pal_", false);
                    foreach (oSurfaceField _surfaceField in surfaceFields)
                    {
                        // Active Surface-type fields whose parentId is the tab, so only grids
                        // placed on that tab are saved.
                        ArrayList childSurfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId,parentId", SurfaceApp.recId.ToString() + ",1," + ((int)framework_business.pNums.FieldType.Surface).GetHashCode() + "," + _surfaceField.recId, "", "pal_", false);
                        foreach (oSurfaceField _childSurfaceField in childSurfaceFields)
                        {
                            //must be rendered already
                            Panel pnlSurfaceData = (Panel)pnlSurfaceForm.FindControl("pnlSurfaceGrid_" + SurfaceApp.recId.ToString() + "_" + _childSurfaceField.surfaceFieldName);
                            // The panel is named after the child field; it is skipped when not yet
                            // rendered.
                            if (pnlSurfaceData != null)
                            {
                                oSurface _surface = new oSurface();
                                // First surface whose name matches the child field's
                                // relationalSurface; any further matches are ignored.
                                foreach (oSurface _surface1 in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "name", _childSurfaceField.relationalSurface, "", "pal_", false))
                                {
                                    _surface = _surface1;
                                    break;
                                }

                                // A missing surface leaves recId at the new object's value, and
                                // only a positive id goes on to be saved.
                                if (_surface.recId > 0)
                                {
                                    oSurfaceGridOptions _surfaceGridOptions = new oSurfaceGridOptions();
                                    foreach (oSurfaceGridOptions _surfaceGridOptions1 in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", _surface.recId.ToString(), "", "pal_", false))
                                    {
                                        _surfaceGridOptions = _surfaceGridOptions1;
                                        break;
                                    }

                                    // The read-only flag and the repeater id suffix come from the
                                    // child field here, where the general method uses the
                                    // top-level field.
                                    if (_childSurfaceField.isReadOnly)
                                    {
                                        //read only grids are always tabbed, never have MDI or action
                                        ArrayList gridFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", _surface.recId.ToString() + ",1,0," + ((int)framework_business.pNums.FieldType.TabStrip).ToString(), "sequence", "pal_", false);
                                        if (gridFields.Count > 1 && _surfaceGridOptions.isTabbed)
                                        {
                                            //NO TABS IN PREDETERMINED VALUES WE USE THE RAW ID!
                                            foreach (oSurfaceField _gridField in gridFields)
                                            {
                                                int gridFieldId = _gridField.recId;

                                                // For example, surface "Meds", tab 40 and child
                                                // field "medList" give "rptMedsChild40medList".
                                                Repeater rptChild = (Repeater)pnlSurfaceData.FindControl("rpt" + _surface.name + "Child" + gridFieldId.ToString() + _childSurfaceField.surfaceFieldName);
                                                if (rptChild != null)
                                                {
                                                    if (rptChild.Controls.Count > 0)
                                                    {
                                                        if (rptChild.Controls[0].Controls.Count > 0)
                                                        {
                                                            foreach (RepeaterItem rptItem in rptChild.Items)
                                                            {
                                                                LinkButton _lnkEdit = (LinkButton)rptItem.FindControl("lnkEdit");
                                                                if (_lnkEdit == null)
                                                                    continue;

                                                                // A non-numeric argument throws and ends the method
                                                                // through the catch.
                                                                int recId = int.Parse(_lnkEdit.CommandArgument);
                                                                xData.SaveSurfaceItemToQueryTable(_surface.recId, recId, false, false);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //even if no tabs are rendered, child item expects tabs and values as if they exist, so load a fake 0 version...                             
                                            int gridFieldId = 0;

                                            // Untabbed case with tab id 0, using the same per-row
                                            // query table refresh as above.
                                            Repeater rptChild = (Repeater)pnlSurfaceData.FindControl("rpt" + _surface.name + "Child" + gridFieldId.ToString() + _childSurfaceField.surfaceFieldName);
                                            if (rptChild != null)
                                            {
                                                if (rptChild.Controls.Count > 0)
                                                {
                                                    if (rptChild.Controls[0].Controls.Count > 0)
                                                    {
                                                        foreach (RepeaterItem rptItem in rptChild.Items)
                                                        {
                                                            LinkButton _lnkEdit = (LinkButton)rptItem.FindControl("lnkEdit");
                                                            if (_lnkEdit == null)
                                                                continue;

                                                            int recId = int.Parse(_lnkEdit.CommandArgument);
                                                            xData.SaveSurfaceItemToQueryTable(_surface.recId, recId, false, false);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //don't automatically render MDI data, we assume it has been rendered and it's being clicked as it's on a seperate tab.....
                                        if (_surfaceGridOptions.surfaceGridEditTypeId == ((int)framework_business.pNums.GridEditor.Tab))
                                        {
                                            // Same Tab-edit-only rule as SaveChildSurfaceData;
                                            // other edit types are not saved by this method.
                                            ArrayList gridFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", _surface.recId.ToString() + ",1,0," + ((int)framework_business.pNums.FieldType.TabStrip).ToString(), "sequence", "pal_", false);
                                            if (gridFields.Count > 1 && _surfaceGridOptions.isTabbed) //tab control and tabs are a surface item too....
                                            {
                                                //NO TABS IN PREDETERMINED VALUES WE USE THE RAW ID!
                                                foreach (oSurfaceField _gridField in gridFields)
                                                {
                                                    int gridFieldId = _gridField.recId;

                                                    Repeater rptChild = (Repeater)pnlSurfaceData.FindControl("rpt" + _surface.name + "Child" + gridFieldId.ToString() + _childSurfaceField.surfaceFieldName);
                                                    if (rptChild != null)
                                                    {
                                                        if (rptChild.Controls.Count > 0)
                                                        {
                                                            if (rptChild.Controls[0].Controls.Count > 0)
                                                            {
                                                                // SaveSurfaceGrid receives parentSurfaceItemId
                                                                // exactly as PerformSave passed it.
                                                                SaveSurfaceGrid(rptChild, _surface.recId, true, parentSurfaceItemId);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                //even if no tabs are rendered, child item expects tabs and values as if they exist, so load a fake 0 version...                             
                                                int gridFieldId = 0;

                                                Repeater rptChild = (Repeater)pnlSurfaceData.FindControl("rpt" + _surface.name + "Child" + gridFieldId.ToString() + _childSurfaceField.surfaceFieldName);
                                                if (rptChild != null)
                                                {
                                                    if (rptChild.Controls.Count > 0)
                                                    {
                                                        if (rptChild.Controls[0].Controls.Count > 0)
                                                        {
                                                            // Untabbed case with tab id 0, saved by the same
                                                            // call as the tabbed loop.
                                                            SaveSurfaceGrid(rptChild, _surface.recId, true, parentSurfaceItemId);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Rebinding is skipped when the form is closing.
                                    if (!isClosing)
                                        BindChildGrid(_surface);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            framework_library.exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

        // Always true, since no path assigns false.
        return success;
    }

    /// <summary>
    /// Updates the item when SurfaceAppItem has a positive recId and IsClone is false; otherwise
    /// inserts a new one. finish requests an edit note on updates. draft stores the item inactive
    /// and skips child grids and the query table refresh. isClosing is passed on to the child
    /// savers. The returned success is set only after the item row itself is written; child saves,
    /// session linking and the custom action never change it.
    /// </summary>
    private bool PerformSave(bool finish, bool draft, bool isClosing)
    {
        // Set through ref by the form save routine. It gates the parent bubble event after an
        // insert and is separate from the returned success.
        bool saveSuccess = false;
        bool success = false;

        // Starts empty. On update it is replaced by SurfaceAppItem; on insert it is filled field
        // by field below.
        oSurfaceItem surfaceItem = new oSurfaceItem();
        // Without a user session this empty oUser stays, and its recId goes into createdBy,
        // updatedBy and the note author.
        oUser _user = new oUser();

        // Filled with oSurfaceFieldData rows only by SaveSurfaceForm. SaveSurfaceFormCustom never
        // receives it, so published surfaces leave it empty.
        ArrayList important = new ArrayList();

        try
        {
            if (framework_library.utils.verifySession("user"))
                _user = (oUser)Session["user"];

            if (SurfaceApp != null)
            {
                // Local reference to the app; the insert branch takes surfaceId from it.
                oSurface _surface = SurfaceApp; //store current surface id

                //check if current item is dirty and update
                if (SurfaceAppItem != null && SurfaceAppItem.recId > 0 && !IsClone)
                {
                    //perform an update - should cover all sections and base on similar surfaces types              
                    surfaceItem = SurfaceAppItem;
                    // Update branch: the timestamp and user are stamped before capture. A draft
                    // save stores isActive false, and isDeleted is cleared on every save.
                    surfaceItem.dateUpdated = DateTime.Now;
                    surfaceItem.updatedBy = _user.recId;
                    surfaceItem.isActive = !draft;
                    surfaceItem.isDeleted = false;

                    bool okay = false;

                    //to route different types of save (currently two)
                    if (SurfaceApp.isPublished)
                    {
                        // Published surfaces use the custom capture. Both routines return whether
                        // the save should continue and may set saveSuccess.
                        okay = SaveSurfaceFormCustom(ref surfaceItem, ref saveSuccess);
                    }
                    else
                    {
                        okay = SaveSurfaceForm(ref surfaceItem, ref important, ref saveSuccess);
                    }                   

                    if (okay)
                    {                        
                        // The item row is written first. Field data rows, the cached item and the
                        // result label change only when this returns true.
                        if (xData.UpdateTyped("recId", surfaceItem.recId.ToString(), typeof(oSurfaceItem), surfaceItem, "pal_", false))
                        {
                            //save all "important fields to the field value table
                            if (important.Count > 0)   
                                xData.UpdateTypedCollection("recId", typeof(oSurfaceFieldData), important, "pal_", false);

                            //success!
                            SurfaceAppItem = surfaceItem;
                            // The cached item and id now reflect the saved row for later requests
                            // on this form.
                            SurfaceAppItemId = surfaceItem.recId;

                            success = true;
                            lblResult.Text = "your item was updated successfully.";
                            
                            // A finishing update writes an edit note, except for the first finish
                            // right after a create. The insert branch sets Session newItem to
                            // "saved", and that value is used up here by disposing it instead of
                            // writing a note.
                            if (finish)
                            {
                                if (!utils.verifySession("newItem") || Session["newItem"].ToString() != "saved")
                                {
                                    //create note
                                    string fieldName = string.Empty;
                                    // The note records the name of the first active NoteTitleLabel
                                    // field on the app, or an empty string when there is none.
                                    foreach (oSurfaceField _surfaceField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive", SurfaceApp.recId.ToString() + "," + ((int)framework_business.pNums.FieldType.NoteTitleLabel).ToString() + ",1", "", "pal_", false))
                                    {
                                        fieldName = _surfaceField.surfaceFieldName;
                                        break;
                                    }

                                    oNote note = new oNote();

                                    note.moduleId = (int)framework_business.pNums.Module.Surface; //surface items
                                    note.typeId = (int)framework_business.pNums.NoteType.SurfaceItemEdit; //update
                                    note.entityId = SurfaceAppItemId; //unique item id
                                    note.title = "Surface Item Details Edited";//extended surface title
                                    note.caption = "The surface item details were edited.";//extended surface title
                                    note.dateSaved = DateTime.Now;
                                    note.userIdSaved = _user.recId;
                                    note.isActive = true;
                                    note.fieldName = fieldName;
                                    // SaveTyped returns the new note id, which is stored on the
                                    // note.
                                    note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);
                                }
                                else
                                    utils.disposeSession("newItem");
                            }
                        }
                    }
                }
                else
                {
                    //perform a save and set the id and sessio object.
                    surfaceItem.surfaceId = _surface.recId;
                    // New items take surfaceId from the app and start active unless this is a
                    // draft.
                    surfaceItem.isActive = !draft;
                    surfaceItem.isDeleted = false;
                    surfaceItem.dateCreated = DateTime.Now;
                    surfaceItem.createdBy = _user.recId;

                    bool okay = false;

                    //to route different types of save
                    if (SurfaceApp.isPublished)
                    {
                        //an insert is required for new rows
                        surfaceItem.recId = xData.SaveTyped("recId", typeof(oSurfaceItem), surfaceItem, "pal_", false);

                        // For published surfaces the row is inserted before capture, so the custom
                        // routine receives an item that already has its recId. RefreshControls
                        // runs here unless the setup code is "SHOU-1", and runs again after a
                        // successful save below.
                        if (handler.ReturnSetup(false).code != "SHOU-1")
                        {
                            //look for specific refreshes if they are required...
                            RefreshControls(surfaceItem);
                        }

                        okay = SaveSurfaceFormCustom(ref surfaceItem, ref saveSuccess);
                    }
                    else
                    {
                        // Unpublished surfaces capture fields first and are inserted once
                        // afterwards.
                        okay = SaveSurfaceForm(ref surfaceItem, ref important, ref saveSuccess);
                    }

                    if (okay)
                    {
                        // For unpublished surfaces the recId exists only after this insert. A
                        // non-positive id skips all the linking below and leaves success false.
                        if (!SurfaceApp.isPublished)
                            surfaceItem.recId = xData.SaveTyped("recId", typeof(oSurfaceItem), surfaceItem, "pal_", false); //only inserting once now, saves a couple of hops on the DB
                        
                        if (surfaceItem.recId > 0)
                        {
                            //look for specific refreshes if they are required...
                            RefreshControls(surfaceItem);

                            //save all "important fields to the field value table
                            if (important.Count > 0)
                            {
                                // Each collected row gets the new item id before the batch insert,
                                // because the id did not exist when SaveSurfaceForm filled the
                                // list.
                                foreach (oSurfaceFieldData _surfaceFieldData in important)
                                {
                                    _surfaceFieldData.surfaceItemId = surfaceItem.recId;
                                }
                                xData.SaveTypedCollection("recId", typeof(oSurfaceFieldData), important, "pal_", false);
                            }

                            //success!
                            success = true;

                            SurfaceAppItem = surfaceItem;
                            SurfaceAppItemId = surfaceItem.recId;
                            lblResult.Text = "your item was created successfully.";

                            //specific to surface images in particular of an uploader..unlink and move temp images - do a check to prevent errors...
                            string sourceFile, destFile, destDir, imgField;

                            // Session SurfaceItemImagesNotLinked holds entries separated by ';',
                            // each made of a source folder prefix, a file name and a field id
                            // separated by '|'. Files uploaded before the item existed are moved
                            // into a folder named after the new id.
                            if (utils.verifySession("SurfaceItemImagesNotLinked"))
                            {
                                sourceFile = string.Empty;
                                destFile = string.Empty;
                                destDir = string.Empty;
                                imgField = string.Empty;

                                // An entry with fewer than three '|' parts throws
                                // IndexOutOfRangeException. The catch then ends the save with
                                // success already true.
                                string[] imgSplit = Session["SurfaceItemImagesNotLinked"].ToString().Split(';');
                                foreach (string img in imgSplit)
                                {
                                    sourceFile = img.Split('|')[0];
                                    destFile = img.Split('|')[1];
                                    imgField = img.Split('|')[2];
                                    // destDir keeps sourceFile up to, but not including, the
                                    // character just before its last backslash, then appends the
                                    // item id and a backslash.
                                    destDir = sourceFile.Substring(0, sourceFile.LastIndexOf(@"\") - 1) + surfaceItem.recId.ToString() + @"\";

                                    // The target folder is made sure of before the move. File.Move
                                    // throws if the target file already exists.
                                    utils.validateFolder(destDir);
                                    System.IO.File.Move(sourceFile + destFile, destDir + destFile);


                                    // The field data row for this item and image field gets its
                                    // value rewritten as id, '/' and file name. For example, item
                                    // 57 and "scan.png" give "57/scan.png".
                                    foreach (oSurfaceFieldData _fieldData in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceItemId,surfaceFieldID", surfaceItem.recId + "," + imgField, "", "pal_", false))
                                    {
                                        _fieldData.surfaceFieldValueChar = surfaceItem.recId.ToString() + @"/" + destFile;
                                        xData.UpdateTyped("recId", _fieldData.recId.ToString(), typeof(oSurfaceFieldData), _fieldData, "pal_", false);
                                    }
                                }

                                //clear..
                                utils.disposeSession("SurfaceItemImagesNotLinked");
                            }

                            //specific to link patient diagnosis (replace all at once)
                            if (utils.verifySession("PatientDiagnosisItemsNotLinked"))
                            {
                                // Diagnoses created before the item existed are linked by setting
                                // surfaceItemId on each and updating its row.
                                ArrayList _items = (ArrayList)Session["PatientDiagnosisItemsNotLinked"];
                                foreach (oMedicalPatientDiagnosis _item in _items)
                                {                                    
                                    _item.surfaceItemId = surfaceItem.recId;
                                    xData.UpdateTyped("recId", _item.recId.ToString(), typeof(oMedicalPatientDiagnosis), _item, "pal_", false);
                                }
                            }

                            //PatientBookingItemsNotLinked
                            if (utils.verifySession("PatientBookingItemsNotLinked"))
                            {
                                // Procedure bookings from session are linked to the new item the
                                // same way.
                                ArrayList _items = (ArrayList)Session["PatientBookingItemsNotLinked"];
                                foreach (oMedicalPatientProcedureBooking _item in _items)
                                {
                                    _item.surfaceItemId = surfaceItem.recId;
                                    xData.UpdateTyped("recId", _item.recId.ToString(), typeof(oMedicalPatientProcedureBooking), _item, "pal_", false);
                                }
                            }

                            //create note
                            string fieldName = string.Empty;
                            // Same title-field lookup as the update note; empty when no such field
                            // exists.
                            foreach (oSurfaceField _surfaceField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive", SurfaceApp.recId.ToString() + "," + ((int)framework_business.pNums.FieldType.NoteTitleLabel).ToString() + ",1", "", "pal_", false))
                            {
                                fieldName = _surfaceField.surfaceFieldName;
                                break;
                            }


                            oNote note = new oNote();

                            note.moduleId = (int)framework_business.pNums.Module.Surface; //surface items
                            note.typeId = 4;
                            note.entityId = SurfaceAppItemId; //surface item
                            note.title = "Surface Item Created";//extended surface title
                            note.caption = "A new surface item was created.";//extended surface title
                            note.dateSaved = DateTime.Now;
                            note.userIdSaved = _user.recId;
                            note.isActive = true;
                            note.fieldName = fieldName;
                            note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);

                            //new
                            Session["newItem"] = "saved";

                            //check if this child must be linked to its parent... this is performed automatically, but is done an an absolutely specific surface by surface basis...
                            if (saveSuccess && base.ParentSurfaceItemId > 0)
                            {
                                // Runs only after an insert whose form save set saveSuccess, and
                                // only when this form has a parent item. The command argument
                                // carries the parent item id, and RaiseBubbleEvent passes it up to
                                // the containing controls.
                                CommandEventArgs e = new System.Web.UI.WebControls.CommandEventArgs("SaveParentSurfaceItem", base.ParentSurfaceItemId); //indicate to parent that child must be saved, pass on the surfaceitemid
                                RaiseBubbleEvent(null, e);
                            }
                        }
                    }

                    //finish removing sessions we don't require
                    utils.disposeSession("PatientDiagnosisItemsNotLinked"); //specific to link patient diagnosis (replace all at once)
                    // These two lists are dropped after any insert attempt, even a failed one, so
                    // unlinked entries do not carry over to the next save. Updates leave them in
                    // session.
                    utils.disposeSession("PatientBookingItemsNotLinked"); //specific to link patient bookings (replace all at once)
                }


                // Runs after both branches, so image maps take whatever recId surfaceItem now
                // holds: the existing id on update, or the new id on insert. Each one is also set
                // active.
                if (utils.verifySession("ImageMapItemsNotLinked"))
                {
                    ArrayList _items = (ArrayList)Session["ImageMapItemsNotLinked"];
                    foreach (oImageMap _item in _items)
                    {
                        _item.surfaceItemId = surfaceItem.recId;
                        _item.isActive = true;
                        xData.UpdateTyped("recId", _item.recId.ToString(), typeof(oImageMap), _item, "pal_", false);
                    }
                }
                // Disposed whether or not the list existed.
                utils.disposeSession("ImageMapItemsNotLinked"); //specific to link image maps (replace all at once)

                //specific to link patient complaints (replace all at once)
                if (utils.verifySession("PatientComplaintItemsNotLinked"))
                {
                    // Complaints are linked the same way on both update and insert.
                    ArrayList _items = (ArrayList)Session["PatientComplaintItemsNotLinked"];
                    foreach (oMedicalPatientComplaints _item in _items)
                    {
                        _item.surfaceItemId = surfaceItem.recId;
                        xData.UpdateTyped("recId", _item.recId.ToString(), typeof(oMedicalPatientComplaints), _item, "pal_", false);
                    }
                }
                utils.disposeSession("PatientComplaintItemsNotLinked"); //specific to link patient complaints (replace all at once)

                // Session surfaceCodeUsed holds a value whose first character is dropped before
                // parsing; "A42" gives 42. That number is written as lastUsed on every Active code
                // of the user. If parsing fails, TryParse sets lastUsed to 0, which replaces the
                // value read from the record.
                if (utils.verifySession("surfaceCodeUsed"))
                {
                    foreach (oSurfaceItemCode _surfaceCode in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItemCode), "userId,status", _user.recId + "," + "Active", "", "pal_", false))
                    {
                        int lastUsed = _surfaceCode.lastUsed;
                        int.TryParse(Session["surfaceCodeUsed"].ToString().Substring(1), out lastUsed);
                        _surfaceCode.lastUsed = lastUsed;
                        xData.UpdateTyped("recId", _surfaceCode.recId.ToString(), typeof(oSurfaceItemCode), _surfaceCode, "pal_", false);
                    }
                }            
                
                // Called after every save attempt, including failed ones, because it sits outside
                // the success checks.
                SetPatientType("PatientType_PatientType_PatientType");

                // Child grids, dependent action fields and query table rows are refreshed only
                // after a completed non-draft save.
                if (success && !draft)
                {
                    //update query table for specific item..........
                    if (!SurfaceApp.isPublished)
                        xData.SaveSurfaceItemToQueryTable(surfaceItem.surfaceId, surfaceItem.recId, false, false);

                    // The tab name is the text after the last "_f" of the active panel id;
                    // "pnlTab_f123" gives "123". An id with no "_f", or with it at index 0, gives
                    // an empty name.
                    string tabName = ActiveTabPanel;
                    if (tabName.Length > 0 && tabName.LastIndexOf("_f") > 0)
                        tabName = tabName.Substring(tabName.LastIndexOf("_f") + 2);
                    else
                        tabName = string.Empty;
                        
                    // The tab-only save applies when the setup code is "STUD-1", the app is a
                    // wizard showing its wizard buttons but not its form buttons, and a tab name
                    // was found. Every other case saves all child grids.
                    if (handler.ReturnSetup(false).code == "STUD-1" && SurfaceApp.isWizzard && pnlWizzardButtons.Visible && !pnlFormButtons.Visible &&  tabName != string.Empty)
                        SaveChildSurfaceDataSpecificTab(surfaceItem.recId, isClosing, tabName);
                    else
                        SaveChildSurfaceData(surfaceItem.recId, isClosing);

                    //***CALL AGAIN TO REFRESH DEPENDANT FIELDS**
                    UpdateSurfaceActionFields(surfaceItem);

                    // Unpublished items are written to the query table before and after the child
                    // saves; this second call passes true as the third argument.
                    if (!SurfaceApp.isPublished)
                        xData.SaveSurfaceItemToQueryTable(surfaceItem.surfaceId, surfaceItem.recId, true, false);
                }
                
                //hooking into specific surface custom action
                if (success && SurfaceApp.surfaceActionId > 0)
                {
                    // The action row is looked up by the app's surfaceActionId, and only an action
                    // named "Surface Save" is run.
                    foreach (oSurfaceAction _surfaceAction in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceAction), "recId", SurfaceApp.surfaceActionId.ToString(), "", "pal_", false))
                    {
                        if (_surfaceAction.action == "Surface Save")
                        {
                            //put in static call to _surfaceAction function accessor function
                            string redirect = framework_business.xSurfaceCustomAction.SurfaceSave(SurfaceApp, SurfaceAppItem, _user.recId, ConfigurationManager.AppSettings["WebAddy"], ConfigurationManager.AppSettings["admin"], ConfigurationManager.AppSettings["from"], base.ParentSurfaceItemId);
                            // The action receives the app, the cached item, the user id, the
                            // parent item id and the WebAddy, admin and from settings. A non-empty
                            // return is kept in session under SaveSurfaceActionRedirect; an empty
                            // one leaves the session unchanged.
                            if (redirect != string.Empty)
                                Session["SaveSurfaceActionRedirect"] = redirect; //bit of a hack...bubbling up does not give a pass for response redirect...
                        }
                    }
                }                
            }
        }
        catch (Exception ex)
        {
            // An exception raised after success was set still returns true, because the catch only
            // logs and queues the redirect.
            framework_library.exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

        return success;
    }

    /// <summary>
    /// Applies a bulk edit to one item. SaveBulkUpdate fills the field data list from the bulk
    /// fields. Then the item row is updated, the field data rows are updated as one batch, the
    /// query table is refreshed and an edit note is written. Returns true once the item row update
    /// succeeds.
    /// </summary>
    private bool PerformBulkUpdate(oSurfaceItem item, ArrayList bulkFields)
    {
        bool success = false;

        try
        {
            
            // The user comes from handler.ReturnUser rather than the session, and its recId stamps
            // updatedBy and the note.
            oUser _user = handler.ReturnUser();

            item.dateUpdated = DateTime.Now;
            item.updatedBy = _user.recId;
            item.isActive = true; //don't allow this to be changed to false, won't do anything...smart validators next time....
            item.isDeleted = false; //don't allow this to be changed to false, won't do anything...smart validators next time....

            ArrayList important = new ArrayList();            

            // Nothing is written when SaveBulkUpdate returns false, and success stays false.
            if (SaveBulkUpdate(item, bulkFields, ref important))
            {
                //SAVE to table!
                if (xData.UpdateTyped("recId", item.recId.ToString(), typeof(oSurfaceItem), item, "pal_", false))
                {
                    //save all "important fields to the field value table
                    xData.UpdateTypedCollection("recId", typeof(oSurfaceFieldData), important, "pal_", false);

                    //update query table for specific item..........
                    xData.SaveSurfaceItemToQueryTable(item.surfaceId, item.recId, false, false);

                    //success!
                    success = true;

                    //create a note visible in front screen and inside the edited item surface
                    string fieldName = string.Empty;
                    // The note field name comes from base.SurfaceApp, as in PerformSave, and is
                    // empty when no NoteTitleLabel field exists.
                    foreach (oSurfaceField _surfaceField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive", base.SurfaceApp.recId.ToString() + "," + ((int)framework_business.pNums.FieldType.NoteTitleLabel).ToString() + ",1", "", "pal_", false))
                    {
                        fieldName = _surfaceField.surfaceFieldName;
                        break;
                    }

                    oNote note = new oNote();

                    note.moduleId = (int)framework_business.pNums.Module.Surface; //surface items
                    note.typeId = (int)framework_business.pNums.NoteType.SurfaceItemEdit; //update
                    note.entityId = item.recId; //unique item id
                    note.title = "Surface Item Details Edited";//extended surface title
                    note.caption = "The surface item details were edited.";//extended surface title
                    note.dateSaved = DateTime.Now;
                    note.userIdSaved = _user.recId;
                    note.isActive = true;
                    note.fieldName = fieldName;
                    note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);
                }
            }            
        }
        catch (Exception ex)
        {
            framework_library.exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

        return success;
    }

    private void ClearBulkUpdate(ArrayList bulkFields)
    {
        //reset fields client side and server side
        try
        {
            // Resets the bulk edit controls in pnlBulkUpdate, each named "bulk_" plus the field
            // name. Tab strips and tabs are skipped. Short text, long text and slider boxes are
            // emptied, dropdowns lose their selection, and any other field type is left alone.
            foreach (oSurfaceField _surfaceField in bulkFields)
            {
                if ((_surfaceField.surfaceFieldTypeId == ((int)framework_business.pNums.FieldType.TabStrip).GetHashCode()) || //ignore tab strips
                    (_surfaceField.surfaceFieldTypeId == ((int)framework_business.pNums.FieldType.TabStripChild).GetHashCode())) //ignore tabs
                    continue;

                // Enum.ToObject accepts any int, so an id outside the enum gives a value that
                // matches no case below.
                framework_business.pNums.FieldType _type = (framework_business.pNums.FieldType)Enum.ToObject(typeof(framework_business.pNums.FieldType), _surfaceField.surfaceFieldTypeId);
                switch (_type)
                {
                    case framework_business.pNums.FieldType.ShortText:
                        TextBox txtShort = (TextBox)pnlBulkUpdate.FindControl("bulk_" + _surfaceField.surfaceFieldName);
                        if (txtShort != null)
                        {
                            txtShort.Text = "";
                        }
                        break;
                    case framework_business.pNums.FieldType.LongText:
                        TextBox txtLong = (TextBox)pnlBulkUpdate.FindControl("bulk_" + _surfaceField.surfaceFieldName);
                        if (txtLong != null)
                        {
                            txtLong.Text = "";
                        }
                        break;
                    case framework_business.pNums.FieldType.Dropdown:
                        DropDownList ddlList = (DropDownList)pnlBulkUpdate.FindControl("bulk_" + _surfaceField.surfaceFieldName);
                        if (ddlList != null)
                        {
                            // ClearSelection leaves the list items in place and only unselects
                            // them.
                            ddlList.ClearSelection();
                        }
                        break;
                    case framework_business.pNums.FieldType.ValueSlider:
                        TextBox txtSlide = (TextBox)pnlBulkUpdate.FindControl("bulk_" + _surfaceField.surfaceFieldName);
                        if (txtSlide != null)
                        {
                            txtSlide.Text = "";
                        }
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            framework_library.exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Reads a date from the source textbox and writes the years between it and now into the
    /// destination. Nothing happens when either box is missing or the source is empty. There is no
    /// try block here, so any exception from the date helpers reaches the caller.
    /// </summary>
    private void CalculateAge(string sourceID, string destinationID)
    {
        framework_library.oAge age = new framework_library.oAge();
        TextBox txtSource = (TextBox)pnlSurfaceForm.FindControl(sourceID);
        TextBox txtDestination = (TextBox)pnlSurfaceForm.FindControl(destinationID);
        if (txtSource != null && txtSource.Text != string.Empty && txtDestination != null)
        {
            age = framework_library.utils.FormatAge(framework_library.utils.formatStringToDate(txtSource.Text), DateTime.Now); //uses date of birth and current date
            // Only the years part of the computed age is written.
            txtDestination.Text = age.years.ToString();
        }
    }

    #endregion
}
