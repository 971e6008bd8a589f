using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

// The designer's grid-options screen: paging count, edit type, allowed actions and aggregate fields of the current surface.
public partial class controls_admin_surfaceGrids : UserControl
{
    protected DropDownList ddPagingCount, ddGridEditType;
    protected CheckBox chkAllowEdit, chkAllowView, chkAllowRemove, chkAllowClone, chkAllowFilter, chkShowAggregate;
    protected CheckBoxList cblAggregates;
    protected Label lblGridResult;

    private oSurface CurrentSurface()
    {
        for (Control c = Parent; c != null; c = c.Parent)
            if (c is ISurfaceBase && ((ISurfaceBase)c).SurfaceApp != null) return ((ISurfaceBase)c).SurfaceApp;
        if (Session["surface"] is oSurface) return (oSurface)Session["surface"];
        oSurfaceControlParcel parcel = Session["SurfaceControlParcel"] as oSurfaceControlParcel;
        return parcel == null ? null : parcel.SurfaceApp;
    }

    private oSurfaceGridOptions Options(int surfaceId)
    {
        oSurfaceGridOptions options = new oSurfaceGridOptions();
        foreach (oSurfaceGridOptions o in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", surfaceId.ToString(), "", "pal_", false))
            options = o;
        return options;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        oSurface surface = CurrentSurface();
        if (surface == null || (ViewState["gridSurfaceId"] != null && (int)ViewState["gridSurfaceId"] == surface.recId)) return;
        ViewState["gridSurfaceId"] = surface.recId;

        oSurfaceGridOptions options = Options(surface.recId);
        ddGridEditType.Items.Clear();
        foreach (var type in Enum.GetNames(typeof(pNums.SurfaceGridEditType)).GroupBy(n => (int)Enum.Parse(typeof(pNums.SurfaceGridEditType), n)))
            ddGridEditType.Items.Add(new ListItem(type.First().Replace("_", " "), type.Key.ToString()));
        if (ddGridEditType.Items.FindByValue(options.surfaceGridEditTypeId.ToString()) != null) ddGridEditType.SelectedValue = options.surfaceGridEditTypeId.ToString();
        // The grid pages by its own entry counts (10, 25, 50, 100); another stored count shows as 50, the grid's default.
        ddPagingCount.SelectedValue = ddPagingCount.Items.FindByValue(options.pagingCount.ToString()) != null ? options.pagingCount.ToString() : "50";
        chkAllowEdit.Checked = options.allowEdit;
        chkAllowView.Checked = options.allowView;
        chkAllowRemove.Checked = options.allowRemove;
        chkAllowClone.Checked = options.allowClone;
        chkAllowFilter.Checked = options.allowFilter;
        chkShowAggregate.Checked = options.showAggregate;

        var aggregates = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridAggregate), "surfaceId", surface.recId.ToString(), "", "pal_", false).OfType<oSurfaceGridAggregate>().Select(a => a.surfaceFieldId).ToList();
        cblAggregates.Items.Clear();
        foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,isGrid", surface.recId + ",1,1", "sequence", "pal_", false))
            cblAggregates.Items.Add(new ListItem(field.surfaceFieldDisplay, field.recId.ToString()) { Selected = aggregates.Contains(field.recId) });
    }

    protected void btnSaveGridOptions_Click(object sender, EventArgs e)
    {
        try
        {
            oSurface surface = CurrentSurface();
            if (surface == null) return;
            oSurfaceGridOptions options = Options(surface.recId);
            options.surfaceId = surface.recId;
            options.pagingCount = int.Parse(ddPagingCount.SelectedValue);
            options.surfaceGridEditTypeId = int.Parse(ddGridEditType.SelectedValue);
            options.allowEdit = chkAllowEdit.Checked;
            options.allowView = chkAllowView.Checked;
            options.allowRemove = chkAllowRemove.Checked;
            options.allowClone = chkAllowClone.Checked;
            options.allowFilter = chkAllowFilter.Checked;
            options.showAggregate = chkShowAggregate.Checked;
            if (options.recId > 0)
                xData.UpdateTyped("recId", options.recId.ToString(), typeof(oSurfaceGridOptions), options, "pal_", false);
            else
                options.recId = xData.SaveTyped("recId", typeof(oSurfaceGridOptions), options, "pal_", false);

            var aggregates = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridAggregate), "surfaceId", surface.recId.ToString(), "", "pal_", false).OfType<oSurfaceGridAggregate>().ToList();
            foreach (ListItem item in cblAggregates.Items)
            {
                int fieldId = int.Parse(item.Value);
                var stored = aggregates.Where(a => a.surfaceFieldId == fieldId).ToList();
                if (item.Selected && stored.Count == 0)
                {
                    oSurfaceGridAggregate aggregate = new oSurfaceGridAggregate();
                    aggregate.surfaceId = surface.recId;
                    aggregate.surfaceFieldId = fieldId;
                    xData.SaveTyped("recId", typeof(oSurfaceGridAggregate), aggregate, "pal_", false);
                }
                else if (!item.Selected)
                    foreach (oSurfaceGridAggregate aggregate in stored)
                        xData.DeleteTyped("recId", aggregate.recId.ToString(), typeof(oSurfaceGridAggregate), "pal_", false);
            }
            lblGridResult.Text = "The grid options were saved.";
        }
        catch (Exception ex)
        {
            exception.HandleException("surfaceGrids:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
}
