// The framework's per-surface custom actions: the ICD-10 code of an examination item and the "Surface Save" hook.
using System.Collections;

namespace framework_business
{
    public static class xSurfaceCustomAction
    {
        // The first non-empty primary ICD-10 value stored for the examination item (or for its child items); unavailable is left as given.
        public static string BuildICDList(int examItemId, int examSurfaceId, ref string unavailable)
        {
            ArrayList itemIds = new ArrayList { examItemId };
            foreach (oSurfaceField parentField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldName", "ParentSurfaceItemId", "", "pal_", false))
                foreach (oSurfaceFieldData child in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceFieldID,surfaceFieldValueNum", parentField.recId + "," + examItemId, "", "pal_", false))
                    itemIds.Add(child.surfaceItemId);
            foreach (int itemId in itemIds)
                foreach (oSurfaceFieldData data in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceItemId", itemId.ToString(), "recId", "pal_", false))
                {
                    if (string.IsNullOrEmpty(data.surfaceFieldValueChar)) continue;
                    foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", data.surfaceFieldID.ToString(), "", "pal_", false))
                        if (field.surfaceFieldName.EndsWith("PrimaryICD10")) return data.surfaceFieldValueChar;
                }
            return "";
        }

        // Surfaces with a "Surface Save" action get no custom step here: no redirect.
        public static string SurfaceSave(oSurface surface, oSurfaceItem item, int userId, string webAddress, string adminAddress, string fromAddress, int parentSurfaceItemId)
        {
            return string.Empty;
        }
    }
}
