/*
 * Edits the user that one surface item is linked to. ReloadControl stores the item id in
 * ViewState, hides the body when the id is 0, and fills the drop-down with all users after a "no
 * user linked" entry. It then selects the item's current link. The save button reads the id back
 * from ViewState, writes the selected recId into userLink, and reloads the page.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

// Links a surface item to a user (oSurfaceItem.userLink); the grid sets Session["userLinkItemId"] and calls ReloadControl.
public partial class controls_module_userLink : UserControl, IControlBase
{
    protected UpdatePanel upUserLink;
    protected Panel pnlUserLinkBody;
    protected Label lblUserLinkResult;
    protected DropDownList ddUsers;
    protected Button btnSaveUserLink;

    private int ItemId
    {
        // Gives 0 before any ReloadControl. The save then queries recId 0.
        get { return ViewState["userLinkItemId"] == null ? 0 : (int)ViewState["userLinkItemId"]; }
        set { ViewState["userLinkItemId"] = value; }
    }

    public void ReloadControl()
    {
        int itemId = 0;
        // A missing or non-numeric session value leaves 0, which hides the body below.
        if (Session["userLinkItemId"] != null) int.TryParse(Session["userLinkItemId"].ToString(), out itemId);
        ItemId = itemId;
        pnlUserLinkBody.Visible = itemId > 0;
        lblUserLinkResult.Text = "";

        ddUsers.Items.Clear();
        // Value "0" means no link, so saving this entry stores 0 in userLink.
        ddUsers.Items.Add(new ListItem("no user linked", "0"));
        foreach (ovUserShared user in xData.GetTypedCollection("recId", typeof(ovUserShared), "", "pal_", false).OfType<ovUserShared>().OrderBy(u => u.name))
            ddUsers.Items.Add(new ListItem(user.userDisplay != "" ? user.userDisplay : user.name, user.recId.ToString()));

        foreach (oSurfaceItem item in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", itemId.ToString(), "", "pal_", false))
        {
            // FindByValue gives null when the linked user is not in the list. The selection then
            // stays on the first entry, "no user linked".
            ListItem selected = ddUsers.Items.FindByValue(item.userLink.ToString());
            if (selected != null) ddUsers.SelectedValue = selected.Value;
        }
        upUserLink.Update();
    }

    protected void btnSaveUserLink_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (oSurfaceItem item in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", ItemId.ToString(), "", "pal_", false))
            {
                item.userLink = int.Parse(ddUsers.SelectedValue);
                xData.UpdateTyped("recId", item.recId.ToString(), typeof(oSurfaceItem), item, "pal_", false);
                // A full reload, so the grid shows the new link after the dialogs close.
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "userLinkSaved", "CloseAllModals(); location.href = location.href;", true);
            }
            lblUserLinkResult.Text = "the user link was saved.";
        }
        catch (Exception ex)
        {
            exception.HandleException("userLink:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
}
