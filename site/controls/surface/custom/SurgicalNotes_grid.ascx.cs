// Piece of the grid's code-behind that no src/ file held: its heading Edit and file-modal close handlers (written for issue 6).
using System;
using System.Reflection;
using System.Web.UI;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_grid : ISurfaceBase
{
    protected void btnEdit_Click(object sender, EventArgs e)
    {
        try
        {
            if (SurfaceApp != null && SurfaceAppItemId > 0)
                EditSurface(SurfaceAppItemId, null);
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    protected void btnCloseFileModal_Click(object sender, EventArgs e)
    {
        if (SurfaceAppItemId != 0)
        {
            int start = 0;
            Int32.TryParse(txbPageNumber.Value, out start);
            BindSurfaceGrid(start, Int32.Parse(ddSurfaceEntries.SelectedValue));
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "forceFileRefresh", "forcePostBack('" + pnlSurfaceGrid.ClientID + "');", true);
        }
    }
}
