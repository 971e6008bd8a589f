/// <summary>
/// The site's application class. Global.asax inherits it, so the running application instance is
/// an ASP.global_asax, as the controls' ApplicationInstance properties cast it.
/// </summary>
public class Global : ASP.global_asax
{
}
