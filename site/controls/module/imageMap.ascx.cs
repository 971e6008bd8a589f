using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

// The image-map variant of the surgical image field: numbered points ("x,y;x,y") marked on a canvas (framework.js), kept in surfaceFieldValueChar, with one oImageMap row per field and item.
public partial class controls_module_imageMap : UserControl
{
    protected HtmlGenericControl divImageMap;
    protected HiddenField hfPoints;

    /// <summary>The view's copies are named {field}View and show read-only.</summary>
    public void ReloadControl(oSurfaceFieldData data, bool alternateView)
    {
        ReloadControl(data, alternateView, ID != null && ID.EndsWith("View"));
    }

    public void ReloadControl(oSurfaceFieldData data, bool alternateView, bool isView)
    {
        string value = controls_module_surfaceDrawing.Stored(data).surfaceFieldValueChar ?? "";
        hfPoints.Value = value.StartsWith("data:") ? "" : value;
        divImageMap.Attributes["data-readonly"] = isView ? "1" : "0";
    }

    public void SaveControlData(ref oSurfaceFieldData data)
    {
        if (!Visible) return;
        data.surfaceFieldValueChar = hfPoints.Value;
        controls_module_surfaceDrawing.StoreFieldData(ref data);
        if (hfPoints.Value == "") return;

        if (data.surfaceItemId > 0)
        {
            if (!xData.VerifyExists("recId", typeof(oImageMap), "surfaceFieldId,surfaceItemId", data.surfaceFieldID + "," + data.surfaceItemId, "", "", false))
            {
                oImageMap map = new oImageMap();
                map.surfaceFieldId = data.surfaceFieldID;
                map.surfaceItemId = data.surfaceItemId;
                map.isActive = true;
                xData.SaveTyped("recId", typeof(oImageMap), map, "pal_", false);
            }
        }
        else
        {
            // The item has no id yet: the form links the pending rows to it after its save.
            oImageMap map = new oImageMap();
            map.surfaceFieldId = data.surfaceFieldID;
            map.recId = xData.SaveTyped("recId", typeof(oImageMap), map, "pal_", false);
            ArrayList pending = utils.verifySession("ImageMapItemsNotLinked") ? (ArrayList)Session["ImageMapItemsNotLinked"] : new ArrayList();
            pending.Add(map);
            Session["ImageMapItemsNotLinked"] = pending;
        }
    }
}
