/*
 * Part of a surface view page class, this code loads and lays out child grids inside a parent
 * surface's view. BindChildGrid picks the current app's active SurfaceControl fields whose
 * relationalSurface matches the given surface. It finds each field's div, grid, compare and form
 * panels by building control IDs, and fetches child rows through stored procedures. It binds those
 * rows to a Repeater after SetAggregates zeroes the total and average entries and calls
 * sumDataTable, then picks a compare, edit or form layout and refreshes an UpdatePanel.
 * SetActiveTabForChild climbs the same fields two parent levels to set ActiveTabPanel, and every
 * method logs any exception and redirects to an error page.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Reflection;
using System.Collections.Generic;
using System.Net.Mail;
using System.Data.Sql;
using System.Data.SqlClient;
using Telerik.Web.UI;
using framework_business;
using framework_library;
using telerik = Telerik.Web.UI;
public partial class controls_surface_custom_SurgicalNotes_view : ISurfaceBase
{
    #region Methods
    /// <summary>
    /// Resets the SurfaceGridTotals and SurfaceGridAverages entries to zero for every aggregated
    /// field of the surface, then runs sumDataTable over the given rows, so callers must invoke it
    /// before binding the table.
    /// </summary>
    private void SetAggregates(DataTable surfaceData,int surfaceId)
    {
        try
        {
            // Works on the dictionaries returned by the properties and assigns them back at the
            // end, so the reset reaches the properties whether or not they hand out shared
            // instances.
            Dictionary<string, decimal> totals = SurfaceGridTotals;
            Dictionary<string, decimal> averages = SurfaceGridAverages;
            foreach(oSurfaceGridOptions options in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", surfaceId.ToString()))
            {
                // The aggregate lookup below does not depend on this options record beyond the
                // flag, so each options row with showAggregate set repeats the same reset, which
                // is harmless because the reset is idempotent.
                if(options.showAggregate)
                {
                    foreach(oSurfaceGridAggregate aggregate in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridAggregate), "surfaceId", surfaceId.ToString()))
                    {
                        // Each aggregate row names its column through surfaceFieldId, and the
                        // resolved field's surfaceFieldName is the dictionary key.
                        foreach(oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", aggregate.surfaceFieldId.ToString()))
                        {
                            // Remove-then-Add stores zero (new decimal() is 0m) without the
                            // ArgumentException that Add throws on a duplicate key, so a total
                            // left from an earlier bind starts again at zero.
                            if (totals.ContainsKey(field.surfaceFieldName)) totals.Remove(field.surfaceFieldName);
                            totals.Add(field.surfaceFieldName, new decimal());
                            if (averages.ContainsKey(field.surfaceFieldName)) averages.Remove(field.surfaceFieldName);
                            averages.Add(field.surfaceFieldName, new decimal());
                        }
                    }
                }
            }
            SurfaceGridTotals = totals;
            SurfaceGridAverages = averages;
            // Totals are summed only after every key is zeroed, so a field added here starts from
            // 0 rather than a stale value.
            sumDataTable(surfaceData);
        }
        catch (Exception err)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, err, Session["user"], true);
            // Passing false skips ending the response at once, which keeps Response.Redirect from
            // raising ThreadAbortException inside this handler.
            Response.Redirect("/error", false);
        }
    }
    /// <summary>
    /// For the surface named by surfaceId, finds each matching child-grid field, loads its rows and
    /// binds them, then refreshes the parent's UpdatePanel. A missing div skips the field, and a
    /// missing grid, compare or form panel skips only its own step.
    /// </summary>
    private void BindChildGrid(int surfaceId)
    {
        try
        {
            foreach (oSurface surface in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", surfaceId.ToString()))
            {
                // The field query filters on SurfaceApp.recId, not surfaceId; the comma-joined
                // values line up with the comma-joined column names, for example
                // "12,1,<SurfaceControl value>", ordered by sequence.
                ArrayList fields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId", SurfaceApp.recId.ToString() + "," + 1.ToString() + "," + ((int)Surface.FieldType.SurfaceControl).ToString(),
                    "sequence");
                foreach (oSurfaceField field in fields)
                {
                    // Reset for each field so an UpdatePanel found for an earlier field is not
                    // refreshed again for this one.
                    UpdatePanel panel = null;
                    // The loop body runs only if the field's parentId resolves to a record, and
                    // the break below leaves it after the first matching parent.
                    foreach (oSurfaceField parentField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", field.parentId.ToString()))
                    {
                        //make sure we have the right surface
                        if (field.relationalSurface == surface.name)
                        {
                            HtmlGenericControl div = null;
                            Panel pnlGrid = null;
                            Panel pnlCompare = null;
                            Panel pnlForm = null;
                            // Control IDs are built from the field name (and for the panels the
                            // app recId), e.g. field "Meds" in app 12 gives
                            // "pnlSurfaceGrid_v12_Meds"; each FindControl result is null-checked
                            // because any of these controls may be absent.
                            if (pnlSurfaceView.FindControl("divv" + field.surfaceFieldName) != null)
                            {
                                div = (HtmlGenericControl)pnlSurfaceView.FindControl("divv" + field.surfaceFieldName);
                            }
                            if (pnlSurfaceView.FindControl("pnlSurfaceGrid_v" + SurfaceApp.recId.ToString() + "_" + field.surfaceFieldName) != null)
                            {
                                pnlGrid = (Panel)pnlSurfaceView.FindControl("pnlSurfaceGrid_v" + SurfaceApp.recId.ToString() + "_" + field.surfaceFieldName);
                            }
                            if (pnlSurfaceView.FindControl("pnlSurfaceCompare_v" + SurfaceApp.recId.ToString() + "_" + field.surfaceFieldName) != null)
                            {
                                pnlCompare = (Panel)pnlSurfaceView.FindControl("pnlSurfaceCompare_v" + SurfaceApp.recId.ToString() + "_" + field.surfaceFieldName);
                            }
                            if (pnlSurfaceView.FindControl("pnlSurfaceForm_v" + SurfaceApp.recId.ToString() + "_" + field.surfaceFieldName) != null)
                            {
                                pnlForm = (Panel)pnlSurfaceView.FindControl("pnlSurfaceForm_v" + SurfaceApp.recId.ToString() + "_" + field.surfaceFieldName);
                            }
                            if (pnlSurfaceView.FindControl("upv" + parentField.surfaceFieldName) != null)
                            {
                                panel = (UpdatePanel)pnlSurfaceView.FindControl("upv" + parentField.surfaceFieldName);
                            }
                            // Without the container div nothing is loaded or bound for this field,
                            // though the break below still ends the parent loop.
                            if (div != null)
                            {
                                DataTable dtCloneChild = new DataTable();
                                int rendersurfaceId = 0;
                                oSurface renderSurface = new oSurface();
                                // Looks up the child surface by name and keeps only the first
                                // match; rendersurfaceId stays 0 if none is found, which skips all
                                // binding below.
                                foreach (oSurface renderSrfc in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "name", field.relationalSurface))
                                {
                                    rendersurfaceId = renderSrfc.recId;
                                    renderSurface = renderSrfc;
                                    break;
                                }
                                if (rendersurfaceId > 0)
                                {
                                    int intRowLimit = 0;
                                    // relationalValues doubles as the row limit: "5" gives 5, and
                                    // an empty or non-numeric value leaves intRowLimit at 0
                                    // because TryParse writes 0 on failure.
                                    int.TryParse(field.relationalValues, out intRowLimit);
                                    // Controlled fields load through the summarized procedure and
                                    // are also excluded from the edit-as-form path further down.
                                    if (field.isControlled)
                                    {
                                        List<oDynamicParam> parms = new List<oDynamicParam>();
                                        oDynamicParam parm1 = new oDynamicParam();
                                        parm1.paramDisplayName = "SurfaceID";
                                        parm1.paramObject = rendersurfaceId;
                                        parms.Add(parm1);
                                        oDynamicParam parm2 = new oDynamicParam();
                                        parm2.paramDisplayName = "ParentSurfaceItemId";
                                        parm2.paramObject = SurfaceAppItemId;
                                        parms.Add(parm2);
                                        oDynamicParam parm3 = new oDynamicParam();
                                        parm3.paramDisplayName = "RowLimit";
                                        parm3.paramObject = intRowLimit;
                                        parms.Add(parm3);
                                        dtCloneChild = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetChildSurfaceDataSummarized", parms);
                                    }
                                    else
                                    {
                                        List<oDynamicParam> parms = new List<oDynamicParam>();
                                        oDynamicParam parm1 = new oDynamicParam();
                                        parm1.paramDisplayName = "SurfaceID";
                                        parm1.paramObject = rendersurfaceId;
                                        parms.Add(parm1);
                                        oDynamicParam parm2 = new oDynamicParam();
                                        parm2.paramDisplayName = "ParentSurfaceItemId";
                                        parm2.paramObject = SurfaceAppItemId;
                                        parms.Add(parm2);
                                        oDynamicParam parm3 = new oDynamicParam();
                                        parm3.paramDisplayName = "RowLimit";
                                        parm3.paramObject = intRowLimit;
                                        parms.Add(parm3);
                                        dtCloneChild = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetChildSurfaceData", parms);
                                        // Fallback when the child has no rows for this parent
                                        // item: with defaultToCurrent set, it queries again with
                                        // the parent surface's recId and ParentSurfaceItemId 0 and
                                        // no RowLimit parameter.
                                        if (dtCloneChild.Rows.Count == 0 && field.defaultToCurrent)
                                        {
                                            int userId = 0;
                                            // userId is filled from the session user but is not
                                            // passed in the fallback parameters.
                                            if (utils.verifySession("user"))
                                            {
                                                userId = ((oUser)Session["user"]).recId;
                                            }
                                            List<oDynamicParam> parems = new List<oDynamicParam>();
                                            parm1 = new oDynamicParam();
                                            parm1.paramDisplayName = "SurfaceID";
                                            parm1.paramObject = surface.recId;
                                            parems.Add(parm1);
                                            parm2 = new oDynamicParam();
                                            parm2.paramDisplayName = "ParentSurfaceItemId";
                                            parm2.paramObject = 0;
                                            parems.Add(parm2);
                                            dtCloneChild = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetChildSurfaceData", parems);
                                        }
                                    }

                                    if (pnlGrid != null)
                                    {
                                        Repeater repeater = null;
                                        foreach (var control in pnlGrid.Controls)
                                        {
                                            // Exact type comparison matches only a plain Repeater,
                                            // not a subclass; each Repeater found gets a fresh
                                            // aggregate reset and its own data bind.
                                            if (control.GetType() == typeof(Repeater))
                                            {
                                                repeater = (Repeater)control;
                                                // The aggregates are keyed by the parent surface's
                                                // recId while the rows come from the child surface.
                                                SetAggregates(dtCloneChild, surface.recId);
                                                repeater.DataSource = dtCloneChild;
                                                repeater.DataBind();
                                            }
                                        }
                                        // Compare mode hides the grid and shows the compare panel
                                        // after filling its dropdowns from the child surface, and
                                        // the edit-as-form step is then skipped.
                                        if (field.isComparable && pnlCompare != null)
                                        {
                                            BindCompareDropdowns(renderSurface, field.surfaceFieldName);
                                            pnlCompare.Visible = true;
                                            pnlGrid.Visible = false;
                                        }
                                        else
                                        {
                                            // The first row opens for editing only when something
                                            // bound, the rows carry an itemId column, and the
                                            // field is neither read-only nor controlled.
                                            if (repeater != null && repeater.Items.Count > 0 && dtCloneChild.Rows.Count > 0 && dtCloneChild.Columns["itemId"] != null && !field.isReadOnly && !field.isControlled)
                                            {
                                                // Only the first options record for the child
                                                // surface is checked, since the break runs whether
                                                // or not it matched.
                                                foreach (oSurfaceGridOptions options in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", renderSurface.recId.ToString()))
                                                {
                                                    if (options.allowEdit && options.surfaceGridEditTypeId == (int)Surface.GridEditType.EditAsForm)
                                                    {
                                                        // int.Parse throws on a non-numeric itemId, and that
                                                        // exception reaches the catch block and the error
                                                        // redirect.
                                                        int childitemId = int.Parse(dtCloneChild.Rows[0]["itemId"].ToString());
                                                        RepeaterItem repeaterItem = repeater.Items[0];
                                                        EditChild(childitemId, repeaterItem);
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // A row limit of "1" means a single record, so that record is
                                    // shown in the form panel; the panel is made visible even when
                                    // no rows came back.
                                    if (field.relationalValues == "1" && pnlForm != null)
                                    {
                                        pnlForm.Visible = true;
                                        if (dtCloneChild.Rows.Count > 0)
                                        {
                                            // DataTable column lookup ignores case, so "itemID"
                                            // finds the same column as "itemId"; Field<int> throws
                                            // if the value is DBNull or not an int.
                                            int formitemId = dtCloneChild.Rows[0].Field<int>("itemID");
                                            oSurfaceItem item = new oSurfaceItem();
                                            // Keeps the last matching item; if none matches,
                                            // PopulateSurfaceView gets an empty new oSurfaceItem.
                                            foreach (oSurfaceItem fitem in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", formitemId.ToString()))
                                            {
                                                item = fitem;
                                            }
                                            PopulateSurfaceView(item, true);
                                            // Points panel at the last form field whose ID built
                                            // from surfaceId and the field name resolves,
                                            // replacing the parent-field UpdatePanel found
                                            // earlier.
                                            foreach (oSurfaceField formField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId", surface.recId.ToString() + "," + 2.ToString()))
                                            {
                                                if (pnlSurfaceView.FindControl("upv" + surfaceId.ToString() + formField.surfaceFieldName) != null)
                                                {
                                                    panel = (UpdatePanel)pnlSurfaceView.FindControl("upv" + surfaceId.ToString() + formField.surfaceFieldName);
                                                }
                                            }
                                        }
                                    }
                                    // Refreshes only one UpdatePanel per field: the parent's, or
                                    // the form field's panel if one replaced it.
                                    if(panel != null) panel.Update();
                                }
                            }
                            // Leaves the parent loop once the field matched, so one field is bound
                            // at most once.
                            break;
                        }
                    }
                }
            }
        }
        catch (Exception err)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, err, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// determine if there are any field types of FieldType SurfaceControl, is the recordId from the current application-current user's Surface,
    /// matches the surface field's relationalSurface, is active, and is visible on surface and has a parent field and is not a compare grid
    /// the corresponding div will then get set as the active tab panel
    /// </summary>
    /// <param name="surfaceId"></param>
    private void SetActiveTabForChild(int surfaceId)
    {
        // ActiveTabPanel receives the client ID of the grandparent's "li_v" element for the first
        // matching field only.
        try
        {
            foreach (oSurface surface in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", surfaceId.ToString()))
            {
                ArrayList fields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId", SurfaceApp.recId.ToString() + "," + 1.ToString() + "," + ((int)Surface.FieldType.SurfaceControl).ToString(),
                    "sequence");
                // Same field query as BindChildGrid, ordered by sequence, so the first field in
                // sequence order whose relationalSurface matches decides the tab.
                foreach (oSurfaceField field in fields)
                {
                    //make sure we have the right surface
                    if (field.relationalSurface == surface.name)
                    {
                        // The field's parent and then that parent's parent are each resolved by
                        // recId; if either lookup finds nothing, no tab is set and the method
                        // returns without error.
                        foreach (oSurfaceField parentField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", field.parentId.ToString()))
                        {
                            foreach (oSurfaceField gparentField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", parentField.parentId.ToString()))
                            {
                                // The cast is applied to the FindControl result, so a null result
                                // stays null and is skipped, while a control of another type
                                // throws and reaches the catch block.
                                HtmlGenericControl div = (HtmlGenericControl)pnlSurfaceView.FindControl("li_v" + gparentField.surfaceFieldName);
                                if (div != null) ActiveTabPanel = div.ClientID;
                                break;
                            }
                            break;
                        }
                        // Stops after the first matching field even when its parent chain yielded
                        // no tab element.
                        break;
                    }
                }
            }
        }
        catch (Exception err)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, err, Session["user"], true);
            // Logging and redirecting without ending the response mirror the other methods, so a
            // failure here only leaves the tab unset.
            Response.Redirect("/error", false);
        }
    }
    #endregion
}
