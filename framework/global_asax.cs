// Stand-in for the class ASP.NET generates from Global.asax (the code reads Context.ApplicationInstance as it).
namespace ASP
{
    public class global_asax : System.Web.HttpApplication
    {
    }
}
