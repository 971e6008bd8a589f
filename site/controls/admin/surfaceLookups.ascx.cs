using System.Web.UI;

// The designer's picklist screen; the form only declares it (its layout toggle stays hidden), so it holds nothing.
public partial class controls_admin_surfaceLookups : UserControl
{
}
