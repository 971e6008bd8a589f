/*
 * Handles the clicks and checkbox changes of a grid of surface items, partly by sending the user
 * to a form or view page and partly by acting on rows in place. New, edit and view requests build
 * an oSurfaceControlParcel from this control's parent and child context, store it in
 * Session["SurfaceControlParcel"] and redirect to the same page with a mode query value. Custom
 * row buttons are routed by their ID through surfaceButton_Click: two IDs stream a generated PDF,
 * and two flip a yes/no field. The bulk update handlers walk the Repeater rows in pnlSurfaceGrid,
 * read each row's chkBulkUpdate and lnkEdit, and then re-bind the grid. rptSurfaceGrid_ItemCreated
 * has to attach the PDF handlers on every request, or their clicks never reach
 * surfaceButton_Click.
 */
#region

using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using System.Collections;
using System.Web;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using framework_library;
using framework_business;


#endregion

public partial class controls_surface_custom_SurgicalNotes_grid : ISurfaceBase
{
    #region EVENTS
    /// <summary>
    /// Starts a new record by putting an item with recId 0 into the parcel, so the form page gets
    /// no stored item to load. When SurfaceApp is null nothing happens and the click is silently
    /// ignored.
    /// </summary>
    protected void btnNew_Click(object sender, EventArgs e)
    {
        try
        {
            if (SurfaceApp != null)
            {
                oSurfaceItem oSurfaceItem = new oSurfaceItem();
                oSurfaceItem.recId = 0;
                oSurfaceItem.surfaceId = SurfaceApp.recId;
                oSurfaceControlParcel SurfaceControlParcel = new oSurfaceControlParcel();
                SurfaceControlParcel.SurfaceApp = SurfaceApp;
                SurfaceControlParcel.SurfaceAppItem = oSurfaceItem;
                SurfaceControlParcel.ParentSurfaceId = ParentSurfaceId;
                SurfaceControlParcel.ParentSurfaceItemId = ParentSurfaceItemId;
                SurfaceControlParcel.ChildParentSurfaceId = ChildParentSurfaceId;
                SurfaceControlParcel.ChildParentSurfaceItemId = ChildParentSurfaceItemId;
                SurfaceControlParcel.IsChildSurface = IsChildSurface;
                SurfaceControlParcel.IsSubChildSurface = IsSubChildSurface;
                SurfaceControlParcel.IsClone = IsClone;
                // The redirect URL carries no item id, so this session key is the only link
                // between this click and the page that opens next.
                Session["SurfaceControlParcel"] = SurfaceControlParcel;
                // Everything from the first '?' onward is dropped before "?mode=form" is added, so
                // any older query values are lost. Passing false stops the thread from being
                // aborted, so the request still runs to its end.
                Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
            }
        }
        catch (Exception ex)
        {
            // Every handler here ends the same way: log the error through HandleException, tagged
            // with the method name found by reflection and the session user, then redirect to
            // /error.
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }



    /// <summary>
    /// Chooses an action from the clicked button's ID. Its CommandArgument holds the surface item
    /// id. Convert.ToInt32 throws on text that isn't a number, which lands in the catch. An ID that
    /// matches no case does nothing.
    /// </summary>
    protected void surfaceButton_Click(object sender, EventArgs e)
    {
        try
        {
            var oLinkButton = (LinkButton)sender;
            var sSurfaceButton = oLinkButton.ID;
            var sSurfaceButtonArg = oLinkButton.CommandArgument;
            var sType = sSurfaceButton;

            switch (sType)
            {
                // Builds report content for this surface and item, writes it to a PDF under
                // upload/documents in the application root, and sends that file back as a
                // download.
                case "ApplicantInformation_ApplicantInformation_PRINORACandidateReport":
                    {
                        var properties = xSurfaceCustomMethod.GeneratePRINORAProfileReport(SurfaceApp.recId, Convert.ToInt32(sSurfaceButtonArg));
                        // For the argument "42", the name is "PRINORA_42_", then year, month, day,
                        // 12-hour hour and minute joined by hyphens, then ".pdf". Two requests for
                        // the same item in the same minute therefore get the same name.
                        var fileName = "PRINORA_" + sSurfaceButtonArg + "_" + DateTime.Now.ToString("yyyy-MM-dd-hh-mm") + ".pdf";
                        var path = HttpContext.Current.Server.MapPath("~/" + "upload/documents/");
                        utils.validateFolder(path);
                        // The response is only replaced when the conversion returns true. On false
                        // the postback ends normally and no file is sent.
                        if (utils.ConvertHTMLToPDFFile(properties, path + fileName))
                        {
                            // Clearing first throws away any page output already buffered, so no
                            // page HTML is mixed into the PDF bytes.
                            Response.Clear();
                            Response.ContentType = "Application/pdf";
                            Response.BufferOutput = true;
                            Response.AppendHeader("Content-Disposition", "attachment; filename=" + fileName);
                            Response.TransmitFile(path + fileName);
                            Response.Flush();
                            // SuppressContent and CompleteRequest keep the page markup out of the
                            // download. CompleteRequest skips the remaining pipeline events
                            // without the thread abort that Response.End would raise.
                            Response.SuppressContent = true;
                            ApplicationInstance.CompleteRequest();
                        }

                        break;
                    }
                // Same steps as the case above, for the button with this second ID.
                case "ProfileHeader_PRINORACandidateReport":
                    {
                        var properties = xSurfaceCustomMethod.GeneratePRINORAProfileReport(SurfaceApp.recId, Convert.ToInt32(sSurfaceButtonArg));
                        var fileName = "PRINORA_" + sSurfaceButtonArg + "_" + DateTime.Now.ToString("yyyy-MM-dd-hh-mm") + ".pdf";
                        var path = HttpContext.Current.Server.MapPath("~/" + "upload/documents/");
                        utils.validateFolder(path);
                        if (utils.ConvertHTMLToPDFFile(properties, path + fileName))
                        {
                            Response.Clear();
                            Response.ContentType = "Application/pdf";
                            Response.BufferOutput = true;
                            Response.AppendHeader("Content-Disposition", "attachment; filename=" + fileName);
                            Response.TransmitFile(path + fileName);
                            Response.Flush();
                            Response.SuppressContent = true;
                            ApplicationInstance.CompleteRequest();
                        }

                        break;
                    }
                // Flips the yes/no field PatientProfileHeader_Dictated for the item in the
                // argument. The criteria values are comma-joined in the same order as the column
                // names: the yesno type number, the surface id, then the field name.
                case "PatientInformation_PatientDetails_Dictated":
                    {
                        // A single space clears the caption, leaving the colour class as the only
                        // sign of the state. The caption is cleared even when no data row is
                        // found, and then the button keeps its old class.
                        oLinkButton.Text = " ";
                        var oSurfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldTypeId,surfaceId,surfaceFieldName", (int)surfaceFieldTypeEnum.yesno + "," + SurfaceApp.recId + ",PatientProfileHeader_Dictated");
                        foreach (oSurfaceField oSurfaceField in oSurfaceFields)
                        {
                            var oSurfaceFieldDatas = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId,surfaceFieldId", SurfaceApp.recId + "," + sSurfaceButtonArg + "," + oSurfaceField.recId);
                            foreach (oSurfaceFieldData oSurfaceFieldData in oSurfaceFieldDatas)
                            {
                                // Negates the stored value: true becomes false, false becomes
                                // true.
                                oSurfaceFieldData.surfaceFieldValueBool = !oSurfaceFieldData.surfaceFieldValueBool;
                                xData.UpdateTyped("recId", oSurfaceFieldData.recId.ToString(),
                                    typeof(oSurfaceFieldData), oSurfaceFieldData);
                                // The query table is saved again after each data row. If several
                                // rows match, it is rebuilt once per row.
                                xData.SaveSurfaceItemToQueryTable(SurfaceApp.recId, Convert.ToInt32(sSurfaceButtonArg));

                                if (oSurfaceFieldData.surfaceFieldValueBool)
                                {
                                    // Both classes are removed before one is added, so the button
                                    // ends with exactly one: btn-success for true, btn-danger for
                                    // false, whatever classes it had before.
                                    oLinkButton.RemoveCssClass("btn-danger");
                                    oLinkButton.RemoveCssClass("btn-success");
                                    oLinkButton.AddCssClass("btn-success");
                                }
                                else
                                {
                                    oLinkButton.RemoveCssClass("btn-success");
                                    oLinkButton.RemoveCssClass("btn-danger");
                                    oLinkButton.AddCssClass("btn-danger");
                                }
                            }
                        }

                        break;
                    }
                // Same toggle as the Dictated case, for the field PatientProfileHeader_Sent.
                case "PatientInformation_PatientDetails_Sent":
                    {
                        oLinkButton.Text = " ";
                        var oSurfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldTypeId,surfaceId,surfaceFieldName", (int)surfaceFieldTypeEnum.yesno + "," + SurfaceApp.recId + ",PatientProfileHeader_Sent");
                        foreach (oSurfaceField oSurfaceField in oSurfaceFields)
                        {
                            var oSurfaceFieldDatas = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId,surfaceFieldId", SurfaceApp.recId + "," + sSurfaceButtonArg + "," + oSurfaceField.recId);
                            foreach (oSurfaceFieldData oSurfaceFieldData in oSurfaceFieldDatas)
                            {
                                oSurfaceFieldData.surfaceFieldValueBool = !oSurfaceFieldData.surfaceFieldValueBool;
                                xData.UpdateTyped("recId", oSurfaceFieldData.recId.ToString(),
                                    typeof(oSurfaceFieldData), oSurfaceFieldData);
                                xData.SaveSurfaceItemToQueryTable(SurfaceApp.recId, Convert.ToInt32(sSurfaceButtonArg));
                                if (oSurfaceFieldData.surfaceFieldValueBool)
                                {
                                    oLinkButton.RemoveCssClass("btn-danger");
                                    oLinkButton.RemoveCssClass("btn-success");
                                    oLinkButton.AddCssClass("btn-success");
                                }
                                else
                                {
                                    oLinkButton.RemoveCssClass("btn-success");
                                    oLinkButton.RemoveCssClass("btn-danger");
                                    oLinkButton.AddCssClass("btn-danger");
                                }
                            }
                        }

                        break;
                    }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    

    

    

    /// <summary>
    /// Clears the previous bulk update message, refreshes upBulkUpdate, and opens modBulkUpdate
    /// through a startup script that runs once the response loads.
    /// </summary>
    protected void btnBulkUpdate_Click(object sender, EventArgs e)
    {
        TogglePanels("pnlSurfaceGrid");
        lblBulkUpdateResult.Text = "";
        pnlBulkUpdateResult.Visible = false;
        upBulkUpdate.Update();
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "showBulkUpdateModal", "$('#modBulkUpdate').modal('show');", true);
    }

    /// <summary>
    /// Applies the values in the bulk update panel to every checked grid row, one row at a time,
    /// through PerformBulkUpdate.
    /// </summary>
    protected void btnSaveBulkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // If the bulk update panel holds no child controls, this only shows a message and
            // reopens the modal. No row is touched and the grid is not re-bound.
            if (!(pnlBulkUpdate.Controls.Count > 0))
            {
                this.TogglePanels("pnlSurfaceGrid");
                pnlBulkUpdateResult.Visible = true;
                lblBulkUpdateResult.Text = "No fields to update.";
                // The script removes the backdrop and the modal-open class before showing the
                // modal again, so the page is not left with a second overlay after the partial
                // postback.
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "showBulkUpdateModal", "$('.modal-backdrop').remove();  $('body').removeClass('modal-open');$('#modBulkUpdate').modal('show');", true);
                return;
            }
            
            bool performBulkUpdate = false;
            bool selected = false;
            ArrayList arrSurfaceFields = null;
            // Only Repeater children of pnlSurfaceGrid are scanned. Each row needs chkBulkUpdate,
            // and lnkEdit with the item id in its CommandArgument.
            foreach (var pnl in pnlSurfaceGrid.Controls)
            {
                if (pnl.GetType() == typeof(Repeater))
                {
                    var oRepeater = (Repeater)pnl;
                    foreach (RepeaterItem item in oRepeater.Items)
                    {
                        var oChkBulkUpdate = (CheckBox)item.FindControl("chkBulkUpdate");
                        if (oChkBulkUpdate != null)
                        {
                            if (oChkBulkUpdate.Checked)
                            {
                                selected = true;
                                var oLinkButton = (LinkButton)item.FindControl("lnkEdit");
                                if (oLinkButton != null)
                                {
                                    // int.Parse throws on a CommandArgument that is not a number.
                                    // That ends the whole loop in the catch and redirects to
                                    // /error.
                                    var surfaceItemId = int.Parse(oLinkButton.CommandArgument);
                                    if (surfaceItemId > 0)
                                    {
                                        foreach (oSurfaceItem oSurfaceItem in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", surfaceItemId.ToString()))
                                        {
                                            // The field list comes from the first item found:
                                            // active fields with enableBulkUpdate set, ordered by
                                            // sequence. It is reused for every later row, so all
                                            // rows are updated with the first item's field list.
                                            if (arrSurfaceFields == null)
                                                arrSurfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,enableBulkUpdate", oSurfaceItem.surfaceId + ",1,1", "sequence");

                                            // performBulkUpdate holds only the result of the
                                            // latest call. Later rows overwrite what earlier rows
                                            // returned.
                                            performBulkUpdate = PerformBulkUpdate(oSurfaceItem, arrSurfaceFields);
                                            break;
                                        }
                                    }
                                }
                               
                            }
                        }

                        // This check runs after every row, checked or not. Example: row A is
                        // checked and succeeds, row B is checked and fails, so the loop stops at B
                        // and row C is never looked at. A checked row with id 0 also stops the
                        // loop, because selected is true while performBulkUpdate is still false.
                        // The break leaves only the current Repeater, so other Repeaters are still
                        // scanned.
                        if (selected && !performBulkUpdate)
                        {
                            break;
                        }
                    }
                   
                }
            }
            pnlBulkUpdateResult.Visible = true;
            // There are three outcomes: nothing was checked, the last update succeeded (the panel
            // is then cleared with the same field list), or the update failed.
            if (!selected)
                lblBulkUpdateResult.Text = "No items have been selected.";
            else if (performBulkUpdate)
            {
                ClearBulkUpdate(arrSurfaceFields);
                lblBulkUpdateResult.Text = "All selected items have been updated successfully.";
            }
            else
                lblBulkUpdateResult.Text = "Bulk update failed.";


           

            upBulkUpdate.Update();
            int pageNumber = 0;
            // An empty or non-numeric txbPageNumber gives page 0. The page size dropdown is parsed
            // with int.Parse, so a non-numeric value throws.
            int.TryParse(this.txbPageNumber.Value, out pageNumber);
            var pageEntries = int.Parse(ddSurfaceEntries.SelectedValue);
            this.BindSurfaceGrid(pageNumber, pageEntries);
            this.BindSurfaceGridColumnFilters(true);
            TogglePanels("pnlSurfaceGrid");
            // Reopens the modal so the result message can be seen after the grid is refreshed.
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "showBulkUpdateModal", "$('.modal-backdrop').remove();  $('body').removeClass('modal-open');$('#modBulkUpdate').modal('show');", true);

        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// The row is taken as the button's grandparent, so the cast throws if the markup nests the
    /// button any other way. The exact type test ignores senders derived from LinkButton. Ids of 0
    /// or below are ignored.
    /// </summary>
    protected void lnkEdit_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                var oLinkButton = (LinkButton)sender;
                var item = (RepeaterItem)oLinkButton.Parent.Parent;
                var surfaceItemId = int.Parse(((LinkButton)sender).CommandArgument);
                if (surfaceItemId > 0)
                {
                    EditSurface(surfaceItemId, item);
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Stores the item id in Session["userLinkItemId"] and reloads the control with ID "userLink"
    /// through IControlBase. It then opens the modal whose id is "modUserLinks" followed by the
    /// surface name.
    /// </summary>
    protected void lnkUserLink_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                var oLinkButton = (LinkButton)sender;
                var item = (RepeaterItem)oLinkButton.Parent.Parent;
                var surfaceItemId = int.Parse(((LinkButton)sender).CommandArgument);
                if (surfaceItemId > 0)
                {
                    Session["userLinkItemId"] = surfaceItemId;
                    // If no control has this ID, FindControl returns null and the ReloadControl
                    // call throws. The catch then sends the user to /error.
                    var userLink1 = (IControlBase)FindControl("userLink");
                    userLink1.ReloadControl();
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myModalUserLink", "$('#modUserLinks" + SurfaceApp.name + "').modal();", true);
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Same steps as lnkUserLink_Click, for buttons whose direct parent is the repeater item.
    /// </summary>
    protected void lnkUserLinkChild_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                var oLinkButton = (LinkButton)sender;
                var item = (RepeaterItem)oLinkButton.Parent;
                var surfaceItemId = int.Parse(((LinkButton)sender).CommandArgument);
                if (surfaceItemId > 0)
                {
                    Session["userLinkItemId"] = surfaceItemId;
                    var userLink1 = (IControlBase)FindControl("userLink");
                    userLink1.ReloadControl();
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myModalUserLink", "$('#modUserLinks" + SurfaceApp.name + "').modal();", true);
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Loads the item by recId, records it as the current item, clears ActiveTabPanel, stores the
    /// parcel and redirects with mode=form.
    /// </summary>
    protected void btnViewEdit_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                var oLinkButton1 = (LinkButton)sender;
                

               

                var surfaceItemId = int.Parse(((LinkButton)sender).CommandArgument);
                if (surfaceItemId > 0)
                {
                    foreach (oSurfaceItem oSurfaceItem in xData.GetTypedByCriteriaSpecific("rcId", typeof(oSurfaceItem), "recId", surfaceItemId.ToString()))
                    {

                        SurfaceAppItem = oSurfaceItem;
                        SurfaceAppItemId = oSurfaceItem.recId;
                        ActiveTabPanel = string.Empty;
                        var oSurfaceControlParcel = new oSurfaceControlParcel();
                        oSurfaceControlParcel.SurfaceApp = SurfaceApp;
                        oSurfaceControlParcel.SurfaceAppItem = oSurfaceItem;
                        oSurfaceControlParcel.ParentSurfaceId = ParentSurfaceId;
                        oSurfaceControlParcel.ParentSurfaceItemId = ParentSurfaceItemId;
                        oSurfaceControlParcel.ChildParentSurfaceId = ChildParentSurfaceId;
                        oSurfaceControlParcel.ChildParentSurfaceItemId = ChildParentSurfaceItemId;
                        oSurfaceControlParcel.IsChildSurface = IsChildSurface;
                        oSurfaceControlParcel.IsSubChildSurface = IsSubChildSurface;
                        oSurfaceControlParcel.IsClone = IsClone;
                        Session["SurfaceControlParcel"] = oSurfaceControlParcel;
                        // Because false is passed, the loop and the upSurface.Update call below it
                        // still run after the redirect is set.
                        Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);

                    }
                }
            }
            upSurface.Update();
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Works like btnViewEdit_Click but redirects with mode=view. If an "enquiryUC" control exists,
    /// it also fills the session values that control reads before reloading it.
    /// </summary>
    protected void lnkView_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                var surfaceItemId = int.Parse(((LinkButton)sender).CommandArgument);
                if (surfaceItemId > 0)
                {
                    foreach (oSurfaceItem oSurfaceItem in xData.GetTypedByCriteriaSpecific("rcId", typeof(oSurfaceItem), "recId", surfaceItemId.ToString()))
                    {
                        SurfaceAppItem = oSurfaceItem;
                        SurfaceAppItemId = oSurfaceItem.recId;
                        ActiveTabPanel = string.Empty;
                        // The flag is cleared on the same SurfaceApp object the parcel points to,
                        // so this control's own SurfaceApp changes too.
                        SurfaceApp.isWizzard = false;
                        var oSurfaceControlParcel = new oSurfaceControlParcel();
                        oSurfaceControlParcel.SurfaceApp = SurfaceApp;
                        oSurfaceControlParcel.SurfaceAppItem = oSurfaceItem;
                        oSurfaceControlParcel.ParentSurfaceId = ParentSurfaceId;
                        oSurfaceControlParcel.ParentSurfaceItemId = ParentSurfaceItemId;
                        oSurfaceControlParcel.ChildParentSurfaceId = ChildParentSurfaceId;
                        oSurfaceControlParcel.ChildParentSurfaceItemId = ChildParentSurfaceItemId;
                        oSurfaceControlParcel.IsChildSurface = IsChildSurface;
                        oSurfaceControlParcel.IsSubChildSurface = IsSubChildSurface;
                        oSurfaceControlParcel.IsClone = IsClone;
                        Session["SurfaceControlParcel"] = oSurfaceControlParcel;
                        Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=view", false);
                    }

                    // dynamic binds ReloadControl at run time. A control without that method
                    // throws, and the catch handles it.
                    dynamic ucc = FindControl("enquiryUC");
                    if (ucc != null)
                    {
                        // If the session has no user, a new empty oUser is passed to
                        // SetAccountItem instead.
                        var oUser = new oUser();
                        if(utils.verifySession("user"))
                            oUser = (oUser)Session["user"];

                        string noteSurfaceField = "";
                        // Keeps the name of the first active note field of this surface. If there
                        // is none, the name stays an empty string.
                        foreach (oSurfaceField oSurfaceField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive", SurfaceApp.recId + "," + (int)surfaceFieldTypeEnum.note + ",1"))
                        {
                            noteSurfaceField = oSurfaceField.surfaceFieldName;
                            break;
                        }

                        Session["noteSurfaceFieldName"] = noteSurfaceField;

                        Session["account"] = xDebtors.SetAccountItem(surfaceItemId, SurfaceApp.recId, oUser);

                        // The three session keys are set before ReloadControl, so the reloaded
                        // control sees them for this item.
                        Session["loadType"] = "Embedded";

                        
                        ucc.ReloadControl();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Removes an item by setting isDeleted and saving it, not by deleting the row, and then takes
    /// it out of the query table. Items that point at this one come first: any field named
    /// ParentSurfaceItemId, in any surface, whose numeric value equals this id marks its item as a
    /// child. Unlike the other row handlers, this one has no check that the id is above zero.
    /// </summary>
    protected void lnkRemove_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                var surfaceItemId = int.Parse(((LinkButton)sender).CommandArgument);
                foreach (oSurfaceField oSurfaceField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldName", "ParentSurfaceItemId"))
                {
                    foreach (oSurfaceFieldData oSurfaceFieldData in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceFieldID,surfaceFieldValueNum", oSurfaceField.recId + "," + surfaceItemId))
                    {
                        foreach (oSurfaceItem oSurfaceItem in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", oSurfaceFieldData.surfaceItemId.ToString()))
                        {
                            oSurfaceItem.isDeleted = true;
                            // An item leaves the query table only if the isDeleted update
                            // succeeded.
                            if (xData.UpdateTyped("recId", oSurfaceItem.recId.ToString(), typeof(oSurfaceItem), oSurfaceItem))
                                xData.DeleteSurfaceItemFromQueryTable(oSurfaceItem.surfaceId, oSurfaceItem.recId);
                        }
                    }
                }

                // Then the item itself is marked deleted, removed from the query table and from
                // the published items, and the grid is re-bound. If the item is not found or the
                // update fails, the grid is not re-bound.
                foreach (oSurfaceItem oSurfaceItem in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", surfaceItemId.ToString()))
                {
                    oSurfaceItem.isDeleted = true;
                    if (xData.UpdateTyped("recId", oSurfaceItem.recId.ToString(), typeof(oSurfaceItem), oSurfaceItem))
                    {
                        xData.DeleteSurfaceItemFromQueryTable(oSurfaceItem.surfaceId, oSurfaceItem.recId);
                        xData.DeletePublishedSurfaceItem(oSurfaceItem.surfaceId, oSurfaceItem.recId);
                        int pageNumber = 0;
                        int.TryParse(this.txbPageNumber.Value, out pageNumber);
                        var pageEntries = int.Parse(ddSurfaceEntries.SelectedValue);
                        this.BindSurfaceGrid(pageNumber, pageEntries);
                        this.BindSurfaceGridColumnFilters(true);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Passes the row's item id to CloneSurface. Ids of 0 or below and senders that are not exactly
    /// LinkButton are ignored.
    /// </summary>
    protected void lnkClone_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                var oLinkButton = (LinkButton)sender;
                var item = (RepeaterItem)oLinkButton.Parent.Parent;
                var surfaceItemId = int.Parse(((LinkButton)sender).CommandArgument);
                if (surfaceItemId > 0)
                {
                    CloneSurface(surfaceItemId);
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    #endregion



    #region METHODS

   
    
    /// <summary>
    /// Copies the header checkbox state to every row's chkBulkUpdate in the Repeaters under
    /// pnlSurfaceGrid, skipping rows without one. The null check only catches a null sender; a
    /// sender that is not a CheckBox makes the cast throw first.
    /// </summary>
    protected void chkBulkUpdateAll_OnCheckedChanged(object sender, EventArgs e)
    {
        try
        {
            var oCheckBox = (CheckBox)sender;
            if (oCheckBox != null)
            {
                foreach (var pnl in pnlSurfaceGrid.Controls)
                {
                    if (pnl.GetType() == typeof(Repeater))
                    {
                        var oRepeater = (Repeater)pnl;
                        foreach (RepeaterItem item in oRepeater.Items)
                        {

                            var oChkBulkUpdate = (CheckBox)item.FindControl("chkBulkUpdate");
                            if (oChkBulkUpdate != null)
                                oChkBulkUpdate.Checked = oCheckBox.Checked;

                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    #endregion


    /// <summary>
    /// Runs as each repeater row is created, including when rows are rebuilt on postback, so the
    /// Click handler is attached before postback events are raised. Registering the buttons for a
    /// full postback lets the PDF be written to a normal response. Only the two report IDs are
    /// wired here. GetCurrent returns null when the page has no ScriptManager, and the call then
    /// fails once a button is found.
    /// </summary>
    protected void rptSurfaceGrid_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        var scriptManager = ScriptManager.GetCurrent(Page);

        var oButton = e.Item.FindControl("ApplicantInformation_ApplicantInformation_PRINORACandidateReport") as LinkButton;
        if (oButton != null)
        {
            oButton.Click += new EventHandler(surfaceButton_Click);
            scriptManager.RegisterPostBackControl(oButton);
        }
        oButton = e.Item.FindControl("ProfileHeader_PRINORACandidateReport") as LinkButton;
        if (oButton != null)
        {
            oButton.Click += new EventHandler(surfaceButton_Click);
            scriptManager.RegisterPostBackControl(oButton);
        }
    }
}
