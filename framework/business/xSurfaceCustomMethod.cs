// The framework's per-surface custom methods: printable HTML reports of an item, and the open-surgery write-up PDF.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web;
using framework_library;

namespace framework_business
{
    /// <summary>
    /// The reports are returned as complete HTML strings built from Head and FieldTable. Only the
    /// write-up method writes a file.
    /// </summary>
    public static class xSurfaceCustomMethod
    {
        /// <summary>
        /// Both report methods differ only in the title passed to ItemReport.
        /// </summary>
        public static string GenerateSBFProfileReport(int surfaceId, int surfaceItemId) { return ItemReport("SBF Profile", surfaceId, surfaceItemId); }

        public static string GeneratePRINORAProfileReport(int surfaceId, int surfaceItemId) { return ItemReport("PRINORA Candidate Report", surfaceId, surfaceItemId); }

        // The write-up as a PDF in ~/upload/documents/ (path and name come back by ref): the procedure, the date, the account's item (its fields), the ICD-10 code and the write-up html.
        public static bool CreateOpenSurgeryWriteUpBRAVEBEX(string title, string html, oAccount account, string webAddress, string icdCode, ref string filePath, ref string fileName)
        {
            // The title is HTML-encoded inside Head, and the date is the server's local date
            // formatted as dd/MM/yyyy.
            StringBuilder sb = new StringBuilder(Head("Open Surgery: " + title) + "<p>Date: " + DateTime.Now.ToString("dd/MM/yyyy") + "</p>");
            // A null account or a surfaceItemId of 0 leaves the field table out.
            if (account != null && account.surfaceItemId > 0)
                foreach (oSurfaceItem item in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", account.surfaceItemId.ToString(), "", "pal_", false))
                    sb.Append(FieldTable(item.surfaceId, item.recId));
            // icdCode and webAddress are HTML-encoded, but html is inserted as markup, so its tags
            // render in the PDF.
            sb.Append("<p>ICD-10: " + HttpUtility.HtmlEncode(icdCode) + "</p><div>" + html + "</div><p>" + HttpUtility.HtmlEncode(webAddress) + "</p></body></html>");
            // Needs a current HTTP context. The trailing separator lets filePath + fileName form
            // the full path.
            filePath = HttpContext.Current.Server.MapPath("~/upload/documents") + Path.DirectorySeparatorChar;
            utils.validateFolder(filePath);
            // The millisecond timestamp separates repeated write-ups of one item. A null account
            // puts 0 in the name.
            fileName = "OpenSurgery_" + (account == null ? 0 : account.surfaceItemId) + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf";
            // The return value is whatever the HTML-to-PDF conversion reports.
            return utils.ConvertHTMLToPDFFile(sb.ToString(), filePath + fileName);
        }

        // An HTML page listing every active field of the item with its stored value.
        private static string ItemReport(string title, int surfaceId, int surfaceItemId) { return Head(title) + FieldTable(surfaceId, surfaceItemId) + "</body></html>"; }

        /// <summary>
        /// Opens html and body without closing them; every caller appends
        /// "&lt;/body&gt;&lt;/html&gt;".
        /// </summary>
        private static string Head(string title)
        {
            return "<html><head><meta charset=\"utf-8\"><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body><h1>" + HttpUtility.HtmlEncode(title) + "</h1>";
        }

        private static string FieldTable(int surfaceId, int surfaceItemId)
        {
            StringBuilder sb = new StringBuilder("<table>");
            // All data rows of the item are loaded once, in recId order, and matched against each
            // field below.
            ArrayList data = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", surfaceId + "," + surfaceItemId, "recId", "pal_", false);
            // Rows follow the active fields in sequence order. A field with no data row produces
            // no table row, and only the first matching data row of a field is used.
            foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive", surfaceId + ",1", "sequence", "pal_", false))
                foreach (oSurfaceFieldData d in data)
                    if (d.surfaceFieldID == field.recId)
                    {
                        string value = d.surfaceFieldValueChar;
                        // A stored text value wins. Otherwise the first of these applies: a date
                        // with year after 1901, a non-zero decimal, a non-zero number, or true
                        // shown as "Yes"; else the cell is blank. With empty text, date
                        // 1900-01-01, decimal 0 and number 5 the cell shows 5.
                        if (string.IsNullOrEmpty(value)) value = d.surfaceFieldValueDate.Year > 1901 ? d.surfaceFieldValueDate.ToString("dd/MM/yyyy") : d.surfaceFieldValueDecimal != 0 ? d.surfaceFieldValueDecimal.ToString() : d.surfaceFieldValueNum != 0 ? d.surfaceFieldValueNum.ToString() : d.surfaceFieldValueBool ? "Yes" : "";
                        sb.Append("<tr><th>" + HttpUtility.HtmlEncode(field.surfaceFieldDisplay) + "</th><td>" + HttpUtility.HtmlEncode(value) + "</td></tr>");
                        break;
                    }
            return sb.Append("</table>").ToString();
        }
    }
}
