using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;

/// <summary>
/// The host page of the SurgicalNotes surface: shows the grid, the form (?mode=form) or the view
/// (?mode=view) on one URL. Sign-in is not rebuilt here: a plain stand-in puts the seeded user whose
/// e-mail the signInUser appSetting (web.config) names into Session["user"].
/// </summary>
public partial class _Default : Page
{
    protected PlaceHolder phSurface;
    private ISurfaceBase surfaceControl;

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        if (Session["user"] == null)
            Session["user"] = xData.GetTypedByCriteriaSpecific("recId", typeof(oUser), "email", System.Configuration.ConfigurationManager.AppSettings["signInUser"], "", "pal_", false)[0];

        string mode = Request.QueryString["mode"] ?? "";
        string name = mode == "form" ? "form" : mode == "view" ? "view" : "grid";
        surfaceControl = (ISurfaceBase)LoadControl("~/controls/surface/custom/SurgicalNotes_" + name + ".ascx");
        surfaceControl.ID = "SurgicalNotes_" + name;

        oSurfaceControlParcel parcel = Session["SurfaceControlParcel"] as oSurfaceControlParcel;
        if (parcel != null && parcel.SurfaceApp != null)
            surfaceControl.SurfaceApp = parcel.SurfaceApp;
        else
            surfaceControl.SurfaceApp = (oSurface)xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "name", "SurgicalNotes", "", "pal_", false)[0];

        phSurface.Controls.Add(surfaceControl);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        oSurfaceControlParcel parcel = Session["SurfaceControlParcel"] as oSurfaceControlParcel;
        // The view has no Page_Load of its own: on its first load it is filled from the parcel.
        if (Request.QueryString["mode"] == "view" && !IsPostBack && parcel != null && parcel.SurfaceAppItem != null)
        {
            surfaceControl.SurfaceAppItem = parcel.SurfaceAppItem;
            surfaceControl.SurfaceAppItemId = parcel.SurfaceAppItem.recId;
            surfaceControl.ParentSurfaceId = parcel.ParentSurfaceId;
            surfaceControl.ParentSurfaceItemId = parcel.ParentSurfaceItemId;
            surfaceControl.IsChildSurface = parcel.IsChildSurface;
            surfaceControl.IsClone = parcel.IsClone;
            Session.Remove("SurfaceControlParcel");
            surfaceControl.ReloadControl(parcel.SurfaceAppItem, true, false);
        }
    }
}
