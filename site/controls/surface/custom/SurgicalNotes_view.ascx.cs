// Piece of the view's code-behind that no src/ file held: its Edit and back handlers (written for issue 6).
using System;
using System.Reflection;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_view : ISurfaceBase
{
    protected void btnEdit_Click(object sender, EventArgs e)
    {
        try
        {
            if (SurfaceApp != null && SurfaceAppItem != null)
            {
                oSurfaceControlParcel sp = new oSurfaceControlParcel();
                sp.SurfaceApp = SurfaceApp;
                sp.SurfaceAppItem = SurfaceAppItem;
                sp.ParentSurfaceId = ParentSurfaceId;
                sp.ParentSurfaceItemId = ParentSurfaceItemId;
                sp.IsChildSurface = IsChildSurface;
                sp.IsClone = false;
                Session["SurfaceControlParcel"] = sp;
                Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    protected void lnkBack_Click(object sender, EventArgs e)
    {
        Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0], false);
    }
}
