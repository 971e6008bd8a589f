// Stand-in for the framework's per-surface custom methods: printable HTML reports of an item, and the open-surgery write-up (a later issue).
using System;
using System.Collections;
using System.Text;
using System.Web;

namespace framework_business
{
    public static class xSurfaceCustomMethod
    {
        public static string GenerateSBFProfileReport(int surfaceId, int surfaceItemId) { return ItemReport("SBF Profile", surfaceId, surfaceItemId); }

        public static string GeneratePRINORAProfileReport(int surfaceId, int surfaceItemId) { return ItemReport("PRINORA Candidate Report", surfaceId, surfaceItemId); }

        // Declared only: the open-surgery write-up PDF is written by a later issue.
        public static bool CreateOpenSurgeryWriteUpBRAVEBEX(string title, string html, oAccount account, string webAddress, string icdCode, ref string filePath, ref string fileName)
        {
            return false;
        }

        // An HTML page listing every active field of the item with its stored value.
        private static string ItemReport(string title, int surfaceId, int surfaceItemId)
        {
            StringBuilder sb = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body><h1>" + HttpUtility.HtmlEncode(title) + "</h1><table>");
            ArrayList data = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", surfaceId + "," + surfaceItemId, "recId", "pal_", false);
            foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive", surfaceId + ",1", "sequence", "pal_", false))
                foreach (oSurfaceFieldData d in data)
                    if (d.surfaceFieldID == field.recId)
                    {
                        string value = d.surfaceFieldValueChar;
                        if (string.IsNullOrEmpty(value)) value = d.surfaceFieldValueDate.Year > 1901 ? d.surfaceFieldValueDate.ToString("dd/MM/yyyy") : d.surfaceFieldValueDecimal != 0 ? d.surfaceFieldValueDecimal.ToString() : d.surfaceFieldValueNum != 0 ? d.surfaceFieldValueNum.ToString() : d.surfaceFieldValueBool ? "Yes" : "";
                        sb.Append("<tr><th>" + HttpUtility.HtmlEncode(field.surfaceFieldDisplay) + "</th><td>" + HttpUtility.HtmlEncode(value) + "</td></tr>");
                        break;
                    }
            return sb.Append("</table></body></html>").ToString();
        }
    }
}
