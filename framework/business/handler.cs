// The framework's request helpers: the signed-in user, the site setup row and the routed page data.
using System.Collections;
using System.Web;

namespace framework_business
{
    public static class handler
    {
        /// <summary>
        /// Never returns null: without a context, a session or a stored user it returns a new
        /// oUser, which is not saved to the session.
        /// </summary>
        public static oUser ReturnUser()
        {
            HttpContext ctx = HttpContext.Current;
            return (ctx != null && ctx.Session != null ? ctx.Session["user"] as oUser : null) ?? new oUser();
        }

        public static oSetup ReturnSetup(bool refresh = false)
        {
            HttpContext ctx = HttpContext.Current;
            // The setup is cached in HttpContext.Items for the current request only. refresh
            // forces a reload and replaces the cached copy.
            if (!refresh && ctx != null && ctx.Items["oSetup"] != null) return (oSetup)ctx.Items["oSetup"];
            ArrayList rows = xData.GetTypedByCriteriaSpecific("recId", typeof(oSetup), "", "", "recId", "pal_", false);
            // The row with the lowest recId wins. When the table is empty a new oSetup is returned
            // and cached just the same.
            oSetup setup = rows.Count > 0 ? (oSetup)rows[0] : new oSetup();
            if (ctx != null) ctx.Items["oSetup"] = setup;
            return setup;
        }

        public static string GetRoutedData(string name)
        {
            HttpContext ctx = HttpContext.Current;
            if (ctx == null) return "";
            object value = ctx.Request.RequestContext != null ? ctx.Request.RequestContext.RouteData.Values[name] : null;
            // Route values take precedence over the query string, and the result is "" when
            // neither has the name or there is no context. A route value of 7 gives "7".
            return (value != null ? value.ToString() : ctx.Request.QueryString[name]) ?? "";
        }
    }
}
