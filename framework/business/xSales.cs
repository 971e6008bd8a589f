// Stand-in for the framework's sales module: the contact (surface item) the sales page opens.
using System.Collections;

namespace framework_business
{
    public static class xSales
    {
        public static object SetSalesContact(int surfaceItemId)
        {
            ArrayList items = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", surfaceItemId.ToString(), "", "pal_", false);
            return items.Count > 0 ? items[0] : null;
        }
    }
}
