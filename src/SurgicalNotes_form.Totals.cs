/*
 * Supports the surgical notes surface control in four ways: it opens a child surface in an edit
 * modal for one item, it reads per-field totals and averages for grid display, it adds those
 * totals up from a DataTable, and it appends a selected landlord, tenant or lease id to custom
 * note values. sumDataTable writes into SurfaceGridTotals and SurfaceGridAverages, which
 * getTotalFor and getAverageFor then read. Only keys already in those dictionaries are
 * accumulated, so the keys must be seeded before summing. PersistChildEdit loads the child .ascx,
 * building it first if it is missing, passes the parent and item ids to it, places it in the
 * parent's placeholder and registers a script that opens the modal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Reflection;
using framework_business;

public partial class controls_surface_custom_SurgicalNotes_form : framework_business.ISurfaceBase {

    /// <summary>
    /// Does nothing when itemId is zero or negative. For each matching surface item it looks up the
    /// grid options of that item's surface, and it only loads a child when the edit type is
    /// ChildApp.
    /// </summary>
    private void PersistChildEdit(
        int itemId
    ) {
        if (itemId > 0) {
            foreach (oSurfaceItem surfaceItem in framework_business.xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", itemId.ToString(), "", "pal_")) {
                foreach (oSurfaceGridOptions surfaceOption in framework_business.xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", surfaceItem.surfaceId.ToString(), "", "pal_")) {
                    if ((framework_business.pNums.SurfaceGridEditType)surfaceOption.surfaceGridEditTypeId == framework_business.pNums.SurfaceGridEditType.ChildApp) {
                        foreach (
                            oSurface childSurfaceApp in framework_business.xData.GetTypedByCriteriaSpecific(
                                "recId", typeof(oSurface), "recId", surfaceItem.surfaceId.ToString(), "", "pal_")
                        ) {
                            // The control file is generated when it is absent, so that LoadControl
                            // below has a file to load.
                            if (!System.IO.File.Exists(Server.MapPath(surfacePath + childSurfaceApp.name + ".ascx"))) {
                                BuildControl(childSurfaceApp);
                            }
                            framework_business.ISurfaceBase childSurface =
                                (framework_business.ISurfaceBase)LoadControl(surfacePath + childSurfaceApp.name + ".ascx");
                            // The ID joins the surface name and the item id; for example, name
                            // "Notes" with recId 12 gives "Notes12".
                            childSurface.ID = childSurfaceApp.name + surfaceItem.recId.ToString();
                            childSurface.SurfaceApp = childSurfaceApp;
                            childSurface.ParentSurfaceItemId = this.SurfaceAppItemId;    // pass along the parent surface itemId
                            childSurface.ParentSurfaceId = this.SurfaceApp.recId;        // pass along the parent surface id
                            childSurface.SurfaceAppItem = surfaceItem;                   // pass along the surface item
                            childSurface.SurfaceAppItemId = surfaceItem.recId;           // pass along the surface item id
                            childSurface.IsChildSurface = true;

                            // hide the child's own edit field modal popup so it does not load inside the child edit
                            Panel pnl = ((Panel)((Control)childSurface).FindControl("pnlSurfaceFieldModal"));
                            if (pnl != null) pnl.Visible = false;

                            // When this control is itself a child, the "Sub" suffix selects the
                            // second-level placeholder, label, update panel and modal
                            // (plcChildAppSub, modChildAppSub), so a nested edit does not replace
                            // the first-level one.
                            string subAdjustIdentifier = string.Empty;
                            if (this.IsChildSurface) {
                                subAdjustIdentifier = "Sub";
                                childSurface.IsSubChildSurface = true;
                            }

                            PlaceHolder phChildApp = this.Parent.FindControl("plcChildApp" + subAdjustIdentifier) as PlaceHolder;
                            Label lblChildAppTitle = this.Parent.FindControl("lblChildAppTitle" + subAdjustIdentifier) as Label;
                            UpdatePanel upChildApp = this.Parent.FindControl("upChildApp" + subAdjustIdentifier) as UpdatePanel;
                            // Clearing first leaves only this child in the placeholder, and
                            // ReloadControl opens it in edit mode, neither as a view nor as a new
                            // item.
                            if(phChildApp != null) {
                                phChildApp.Controls.Clear();
                                phChildApp.Controls.Add(childSurface);
                                lblChildAppTitle.Text = childSurfaceApp.surface;
                                this.ChildAppItem = surfaceItem;
                                this.ChildIsView = false;
                                this.ChildIsNew = false;
                                childSurface.ReloadControl(this.ChildAppItem, this.ChildIsView, this.ChildIsNew);
                                upChildApp.Update();
                            }
                            // The modal script is registered whether or not the placeholder was
                            // found, and it uses the same suffix to choose the modal id.
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(),
                                                                "myChildAppEdit", "$('#modChildApp" + subAdjustIdentifier + "').modal();", true);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Formats the accumulated total with the given format string; a field missing from the
    /// dictionary gives a formatted 0, because TryGetValue leaves total at its default.
    /// </summary>
    protected string getTotalFor(string field, string formatString) {
        decimal total = 0;
        SurfaceGridTotals.TryGetValue(field,out total);
        return total.ToString(formatString);
    }

    /// <summary>
    /// Works like getTotalFor but reads SurfaceGridAverages, so a missing field likewise gives a
    /// formatted 0.
    /// </summary>
    protected string getAverageFor(string field, string formatString) {
        decimal average = 0;
        SurfaceGridAverages.TryGetValue(field, out average);
        return average.ToString(formatString);
    }

    /// <summary>
    /// Sums only fields already keyed in SurfaceGridTotals and skips missing columns and empty
    /// cells; for example, cells "2", "" and "4" add 6 to that field's total. An empty table leaves
    /// both dictionaries unchanged.
    /// </summary>
    private void sumDataTable(DataTable dt) {
        try {
            if (dt.Rows.Count > 0) {

                // The keys are copied into a list so the dictionary can be written to while they
                // are iterated.
                List<string> keys = new List<string>(SurfaceGridTotals.Keys);

                for (int row = 0; row < dt.Rows.Count; row++) {
                    foreach (string field in keys) {
                        if (dt.Columns.Contains(field) && dt.Rows[row][field].ToString() != "") SurfaceGridTotals[field] += Convert.ToDecimal(dt.Rows[row][field].ToString());
                    }
                }

                // now come up with averages
                List<string> averageKeys = new List<string>(SurfaceGridAverages.Keys);
                // Each average divides by the full row count, including rows whose cell was empty,
                // so a total of 6 over 3 rows gives 2. Each average key must also exist in
                // SurfaceGridTotals; otherwise the indexer throws and the catch block takes over.
                foreach (string field in averageKeys) {
                    SurfaceGridAverages[field] = SurfaceGridTotals[field] / dt.Rows.Count;
                }
            }
        } catch (Exception ex) {
            // handle error
            framework_library.exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            // Passing false lets the rest of the request finish instead of ending the response at
            // this point, after the exception has been handled.
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Appends context to known custom values: "Landlords" with selected value "7" becomes
    /// "Landlords_7", and if the dropdown is missing it becomes "Landlords_". Any other value is
    /// returned unchanged.
    /// </summary>
    private string FindNoteCustomValue(string customValue) {
        // Check to see if we need to tweak any custom values from the app definition

        switch (customValue) {
            case "Landlords":
                DropDownList landlord = (DropDownList)this.pnlSurfaceForm.FindControl("Landlord_LandlordDetails_Landlord");
                string selectedLandlord = landlord != null ? landlord.SelectedValue : "";
                customValue += "_" + selectedLandlord;
                break;
            case "Tenants":
                DropDownList tenant = (DropDownList)this.pnlSurfaceForm.FindControl("Tenant_CurrentTenant_Tenant");
                string selectedTenant = tenant != null ? tenant.SelectedValue : "";
                customValue += "_" + selectedTenant;
                break;
            case "LeaseManagement":
                // Uses the recId of the current SurfaceAppItem; for example, 15 gives
                // "LeaseManagement_15".
                int leaseId = this.SurfaceAppItem.recId;
                customValue = string.Format("{0}_{1}", customValue, leaseId);
                break;
            default:
                break;
        }
        return customValue;
    }
}
