// The application class: the code reads Context.ApplicationInstance as ASP.global_asax, and site/Global.asax derives from it.
namespace ASP
{
    public class global_asax : System.Web.HttpApplication
    {
    }
}
