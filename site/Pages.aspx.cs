// Stand-in for the pages of other modules (/pages/enquiry, /pages/sales, /pages/{canvas}): shows the page asked for and the session values handed over.
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class _Pages : Page
{
    protected Literal litPage, litSession;

    protected void Page_Load(object sender, EventArgs e)
    {
        litPage.Text = HttpUtility.HtmlEncode(Request.QueryString["page"] ?? "");
        StringBuilder rows = new StringBuilder();
        foreach (string key in Session.Keys)
            rows.Append("<tr><th>" + HttpUtility.HtmlEncode(key) + "</th><td id=\"session_" + HttpUtility.HtmlAttributeEncode(key) + "\">" + Show(Session[key]) + "</td></tr>");
        litSession.Text = rows.ToString();
    }

    // Lists one item a line; an object shows its public properties as name=value.
    private static string Show(object value)
    {
        if (value == null) return "";
        if (value is IEnumerable && !(value is string))
            return string.Join("<br />", ((IEnumerable)value).Cast<object>().Select(Show).ToArray());
        if (value.GetType().IsPrimitive || value is string || value is DateTime || value is decimal)
            return HttpUtility.HtmlEncode(value.ToString());
        return HttpUtility.HtmlEncode(string.Join("; ", value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + p.GetValue(value, null)).ToArray()));
    }
}
