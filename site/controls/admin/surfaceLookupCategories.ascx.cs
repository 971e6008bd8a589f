using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

// The designer's picklist-category screen: lists, adds and renames oSurfaceLookupCategory rows.
public partial class controls_admin_surfaceLookupCategories : UserControl
{
    protected Repeater rptCategories;
    protected HiddenField hfCategoryId;
    protected TextBox txtCategory;
    protected Label lblCategoryResult;

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        rptCategories.DataSource = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookupCategory), "isActive", "1", "lookupCategory", "pal_", false);
        rptCategories.DataBind();
    }

    private static oSurfaceLookupCategory Category(string recId)
    {
        foreach (oSurfaceLookupCategory category in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookupCategory), "recId", int.Parse(recId).ToString(), "", "pal_", false))
            return category;
        return null;
    }

    protected void rptCategories_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        oSurfaceLookupCategory category = Category(e.CommandArgument.ToString());
        if (category == null) return;
        hfCategoryId.Value = category.recId.ToString();
        txtCategory.Text = category.lookupCategory;
        lblCategoryResult.Text = "";
    }

    protected void btnNewCategory_Click(object sender, EventArgs e)
    {
        hfCategoryId.Value = "";
        txtCategory.Text = "";
        lblCategoryResult.Text = "";
    }

    protected void btnSaveCategory_Click(object sender, EventArgs e)
    {
        try
        {
            if (txtCategory.Text.Trim() == "")
            {
                lblCategoryResult.Text = "Enter a name for the picklist.";
                return;
            }
            oSurfaceLookupCategory category = hfCategoryId.Value == "" ? null : Category(hfCategoryId.Value);
            if (category == null)
            {
                category = new oSurfaceLookupCategory();
                category.isActive = true;
            }
            category.lookupCategory = txtCategory.Text.Trim();
            if (category.recId > 0)
                xData.UpdateTyped("recId", category.recId.ToString(), typeof(oSurfaceLookupCategory), category, "pal_", false);
            else
                category.recId = xData.SaveTyped("recId", typeof(oSurfaceLookupCategory), category, "pal_", false);
            hfCategoryId.Value = "";
            txtCategory.Text = "";
            lblCategoryResult.Text = "'" + Server.HtmlEncode(category.lookupCategory) + "' was saved.";
        }
        catch (Exception ex)
        {
            exception.HandleException("surfaceLookupCategories:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
}
