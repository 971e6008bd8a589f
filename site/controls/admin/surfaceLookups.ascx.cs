using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

// The designer's picklist screen: lists, adds, edits and removes (deactivates) the oSurfaceLookup rows of a category.
public partial class controls_admin_surfaceLookups : UserControl
{
    protected DropDownList ddLookupCategories;
    protected Repeater rptLookups;
    protected HiddenField hfLookupId;
    protected TextBox txtLookupDisplay;
    protected TextBox txtLookupCode;
    protected Label lblLookupResult;

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        string selected = ddLookupCategories.SelectedValue;
        ddLookupCategories.DataSource = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookupCategory), "isActive", "1", "lookupCategory", "pal_", false);
        ddLookupCategories.DataTextField = "lookupCategory";
        ddLookupCategories.DataValueField = "recId";
        ddLookupCategories.DataBind();
        if (ddLookupCategories.Items.FindByValue(selected) != null) ddLookupCategories.SelectedValue = selected;
        rptLookups.DataSource = ddLookupCategories.SelectedValue == "" ? null : xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "categoryId,isActive", ddLookupCategories.SelectedValue + ",1", "display", "pal_", false);
        rptLookups.DataBind();
    }

    protected void ddLookupCategories_SelectedIndexChanged(object sender, EventArgs e)
    {
        ClearEntry();
    }

    private void ClearEntry()
    {
        hfLookupId.Value = "";
        txtLookupDisplay.Text = "";
        txtLookupCode.Text = "";
        lblLookupResult.Text = "";
    }

    private static oSurfaceLookup Lookup(string recId)
    {
        foreach (oSurfaceLookup lookup in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", int.Parse(recId).ToString(), "", "pal_", false))
            return lookup;
        return null;
    }

    protected void rptLookups_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        try
        {
            oSurfaceLookup lookup = Lookup(e.CommandArgument.ToString());
            if (lookup == null) return;
            ClearEntry();
            if (e.CommandName == "edit")
            {
                hfLookupId.Value = lookup.recId.ToString();
                txtLookupDisplay.Text = lookup.display;
                txtLookupCode.Text = lookup.customCode;
            }
            else if (e.CommandName == "remove")
            {
                lookup.isActive = false;
                xData.UpdateTyped("recId", lookup.recId.ToString(), typeof(oSurfaceLookup), lookup, "pal_", false);
                lblLookupResult.Text = "'" + Server.HtmlEncode(lookup.display) + "' was removed.";
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surfaceLookups:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    protected void btnNewLookup_Click(object sender, EventArgs e)
    {
        ClearEntry();
    }

    protected void btnSaveLookup_Click(object sender, EventArgs e)
    {
        try
        {
            if (txtLookupDisplay.Text.Trim() == "" || ddLookupCategories.SelectedValue == "")
            {
                lblLookupResult.Text = "Choose a category and enter a display text.";
                return;
            }
            oSurfaceLookup lookup = hfLookupId.Value == "" ? null : Lookup(hfLookupId.Value);
            if (lookup == null)
            {
                lookup = new oSurfaceLookup();
                lookup.categoryId = int.Parse(ddLookupCategories.SelectedValue);
                lookup.isActive = true;
            }
            lookup.display = txtLookupDisplay.Text.Trim();
            lookup.customCode = txtLookupCode.Text.Trim();
            if (lookup.recId > 0)
                xData.UpdateTyped("recId", lookup.recId.ToString(), typeof(oSurfaceLookup), lookup, "pal_", false);
            else
                lookup.recId = xData.SaveTyped("recId", typeof(oSurfaceLookup), lookup, "pal_", false);
            ClearEntry();
            lblLookupResult.Text = "'" + Server.HtmlEncode(lookup.display) + "' was saved.";
        }
        catch (Exception ex)
        {
            exception.HandleException("surfaceLookups:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
}
