using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using framework_business;

// The surgical drawing field: a canvas (framework.js) whose PNG data URL is kept in a hidden field and stored in surfaceFieldValueChar.
public partial class controls_module_surfaceDrawing : UserControl
{
    protected HtmlGenericControl divDrawing;
    protected HiddenField hfDrawing;

    /// <summary>The view's copies are named {field}View and show read-only.</summary>
    public void ReloadControl(oSurfaceFieldData data, bool alternateView)
    {
        ReloadControl(data, alternateView, ID != null && ID.EndsWith("View"));
    }

    public void ReloadControl(oSurfaceFieldData data, bool alternateView, bool isView)
    {
        data = Stored(data);
        // The view shows the image map instead when one is stored for the field and item, as the form does.
        controls_module_imageMap map = NamingContainer.FindControl("imageMap" + ID) as controls_module_imageMap;
        if (isView && map != null && data.surfaceItemId > 0 && xData.VerifyExists("recId", typeof(oImageMap), "surfaceFieldId,surfaceItemId", data.surfaceFieldID + "," + data.surfaceItemId, "", "", false))
        {
            Visible = false;
            map.Visible = true;
            map.ReloadControl(data, alternateView, true);
            return;
        }
        string value = data.surfaceFieldValueChar ?? "";
        hfDrawing.Value = value.StartsWith("data:image/") ? value : "";
        divDrawing.Attributes["data-readonly"] = isView ? "1" : "0";
    }

    public void SaveControlData(ref oSurfaceFieldData data)
    {
        if (!Visible)
        {
            // With a stored image map the form hides this drawing but still saves through it by the field name.
            controls_module_imageMap map = NamingContainer.FindControl("imageMap" + ID) as controls_module_imageMap;
            if (map != null && map.Visible) map.SaveControlData(ref data);
            return;
        }
        data.surfaceFieldValueChar = hfDrawing.Value.StartsWith("data:image/") ? hfDrawing.Value : "";
        StoreFieldData(ref data);
    }

    /// <summary>The view passes only the ids: the stored value is read then.</summary>
    public static oSurfaceFieldData Stored(oSurfaceFieldData data)
    {
        if (!string.IsNullOrEmpty(data.surfaceFieldValueChar) || data.surfaceItemId <= 0) return data;
        foreach (oSurfaceFieldData row in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceItemId,surfaceFieldID", data.surfaceItemId + "," + data.surfaceFieldID, "", "pal_", false))
            data = row;
        return data;
    }

    /// <summary>
    /// The published-surface save discards the field data it hands to module controls, so for a
    /// published surface the control writes its own pal_SurfaceFieldData row.
    /// </summary>
    public static void StoreFieldData(ref oSurfaceFieldData data)
    {
        if (data.surfaceItemId <= 0) return;
        if (!xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", data.surfaceId.ToString(), "", "pal_", false).OfType<oSurface>().Any(s => s.isPublished)) return;
        foreach (oSurfaceFieldData row in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceItemId,surfaceFieldID", data.surfaceItemId + "," + data.surfaceFieldID, "", "pal_", false))
            data.recId = row.recId;
        if (data.recId > 0)
            xData.UpdateTyped("recId", data.recId.ToString(), typeof(oSurfaceFieldData), data, "pal_", false);
        else
            data.recId = xData.SaveTyped("recId", typeof(oSurfaceFieldData), data, "pal_", false);
    }
}
