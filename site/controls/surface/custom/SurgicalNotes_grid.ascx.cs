// Piece of the grid's code-behind that no src/ file held: its heading Edit and file-modal close handlers and the markup's display helpers.
using System;
using System.Globalization;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_grid : ISurfaceBase
{
    protected void btnEdit_Click(object sender, EventArgs e)
    {
        try
        {
            if (SurfaceApp != null && SurfaceAppItemId > 0)
                EditSurface(SurfaceAppItemId, null);
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    protected void btnCloseFileModal_Click(object sender, EventArgs e)
    {
        if (SurfaceAppItemId != 0)
        {
            int start = 0;
            Int32.TryParse(txbPageNumber.Value, out start);
            BindSurfaceGrid(start, Int32.Parse(ddSurfaceEntries.SelectedValue));
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "forceFileRefresh", "forcePostBack('" + pnlSurfaceGrid.ClientID + "');", true);
        }
    }

    private oSurfaceGridOptions options;
    protected oSurfaceGridOptions Options { get { return options ?? (options = MainGridOptions); } }

    // The item cells of the View/Edit/Clone/Delete columns follow the same rule as their header cells.
    protected bool Allowed(bool allow, int accessType)
    {
        oUser user = User;
        return allow && ((user.userType >= accessType && user.userType != 5) || (user.mimicUserType >= accessType && user.userType == 5));
    }

    // A date column reads as a DateTime from the published table and as yyyy-MM-dd text from the query table; 1900 means none.
    protected string DateText(object value, string format)
    {
        DateTime date = value is DateTime ? (DateTime)value : DateTime.MinValue;
        if (!(value is DateTime)) DateTime.TryParse(Convert.ToString(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        return date.Year > 1900 ? date.ToString(format, CultureInfo.InvariantCulture) : "";
    }

    // The published table keeps a lookup's recId (0 = none; a list with a reason keeps "recId~R~reason"), the query table its text.
    protected string LookupText(object value)
    {
        string id = Convert.ToString(value).Split('~')[0];
        foreach (oSurfaceLookup lookup in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", id, "", "pal_", false))
            return Server.HtmlEncode(lookup.display);
        return id == "0" ? "" : Server.HtmlEncode(id);
    }
}

namespace SurgicalNotes
{
    // The grid's filter lists: a ListBox whose GetSelectedIndices answers an empty list, where Mono's throws (a Mono workaround).
    public class FilterListBox : ListBox
    {
        public override int[] GetSelectedIndices() { return Items.Count == 0 ? new int[0] : base.GetSelectedIndices(); }
    }
}
