// Piece of the view's code-behind that no src/ file held: its Edit and back handlers.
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
            // With no surface app or item loaded, the click does nothing.
            if (SurfaceApp != null && SurfaceAppItem != null)
            {
                oSurfaceControlParcel sp = Parcel(SurfaceApp, SurfaceAppItem);
                sp.IsClone = false;
                OpenForm(sp);
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            // Passing false lets the request finish normally instead of aborting the thread
            // mid-handler.
            Response.Redirect("/error", false);
        }
    }

    protected void lnkBack_Click(object sender, EventArgs e)
    {
        // Splitting on '?' reloads the same page without its query string, so "/notes?item=5"
        // becomes "/notes".
        Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0], false);
    }
}
