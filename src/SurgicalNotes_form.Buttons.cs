/*
 * Handles the button, link and checkbox events of a surgical notes surface form: wizard tab moves,
 * save and finish, cancel and close, copying values between fields, and jumps to other pages. Many
 * handlers fill an oSurfaceControlParcel, store it in Session["SurfaceControlParcel"] and
 * redirect, so the next request rebuilds the form from that parcel rather than from the current
 * control state. All lookups go through xData.GetTypedByCriteriaSpecific, which takes comma-joined
 * field names with matching comma-joined values and the "pal_" prefix. Redirects use
 * Response.Redirect(url, false), so the request is not ended and code after the call still runs.
 * Most handlers send errors to exception.HandleException and then redirect to /error.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using framework_business;
using FieldType = framework_business.pNums.FieldType;
using framework_library;
using UserType = framework_business.pNums.UserType;
using System.Data.SqlClient;

using Telerik.Web.UI;

public partial class controls_surface_custom_SurgicalNotes_form : framework_business.ISurfaceBase
{
    /// <summary>
    /// Records which item and field an image is being edited for, then opens the upload modal that
    /// reads them back from session.
    /// </summary>
    protected void surfaceImageEdit_Click(object sender, EventArgs e)
    {
        if (sender is LinkButton)
        {
            LinkButton btnEdit = (LinkButton)sender;

            // The ids come from the button's data-id and data-fieldId attributes and are stored as
            // strings, not parsed.
            Session["surfaceImageItemId"] = btnEdit.Attributes["data-id"];
            Session["surfaceImageFieldId"] = btnEdit.Attributes["data-fieldId"];
        }
        
        // Registered whatever the sender is, so a sender that is not a LinkButton opens the modal
        // with whatever ids are already in session.
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "modImageUpload", "$('#modImageUpload').modal();", true);

    }


    /// <summary>
    /// Runs the configured actions of the field whose name matches the button; only the "Copy"
    /// action is handled, the copy going either from the stored data of the parent item or from
    /// another control on this form.
    /// </summary>
    protected void surfaceActionButton_Click(object sender, EventArgs e)
    {

        Button btn = (Button)sender;
        String btnName = btn.ID;
        // Drops the first three characters of the button ID to get the field name, e.g.
        // "btnCopyAddress" becomes "CopyAddress"; an ID shorter than three characters makes
        // Substring throw.
        String actionName = btnName.Substring(3);

        // Every field with that name is processed, so two fields with the same name on different
        // surfaces both run their action.
        foreach (oSurfaceField sf in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldName", actionName, "", "pal_", false))
        {
            // Takes the first matching action record; an empty result makes the [0] index throw.
            string result = ((oSurfaceAction)xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceAction), "recId", sf.action.ToString(), "", "pal_", false)[0]).action;

            if (result == "Copy")
            {

                String destName = sf.surfaceFieldName;
                FieldType fTypeDest = (FieldType)Enum.ToObject(typeof(FieldType), sf.surfaceFieldTypeId);
               
                // The copy source is the field whose recId equals sf.actionSource.
                oSurfaceField sfCopySource = (oSurfaceField)xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", sf.actionSource.ToString(), "", "pal_", false)[0];

                //If the source Parent is not the same as the Destination -> Cross Surface copy of values required
                if (sfCopySource.surfaceId != sf.surfaceId && IsChildSurface == true)
                {
                    // Cross-surface case: reads the saved value of the source field for the parent
                    // item, keyed as "parentItemId,sourceFieldId" to match the
                    // "surfaceItemId,surfaceFieldId" criteria.
                    oSurfaceFieldData sfdC = (oSurfaceFieldData)xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceItemId,surfaceFieldId",
                        base.ParentSurfaceItemId.ToString() + "," + sfCopySource.recId.ToString(), "", "pal_", false)[0];


                    // Each field type reads a different value column of the stored data and writes
                    // it as text into the destination TextBox.
                    switch (fTypeDest)
                    {
                        case FieldType.Text:
                            if (pnlSurfaceForm.FindControl(destName) != null && pnlSurfaceForm.FindControl(destName) != null)
                            {
                                ((TextBox)pnlSurfaceForm.FindControl(destName)).Text = sfdC.surfaceFieldValueChar;
                            }
                            break;
                        case FieldType.Numeric:
                            if (pnlSurfaceForm.FindControl(destName) != null && pnlSurfaceForm.FindControl(destName) != null)
                            {
                                ((TextBox)pnlSurfaceForm.FindControl(destName)).Text = sfdC.surfaceFieldValueNum.ToString();
                            }
                            break;
                        case FieldType.Decimal:
                            if (pnlSurfaceForm.FindControl(destName) != null && pnlSurfaceForm.FindControl(destName) != null)
                            {
                                
                                ((TextBox)pnlSurfaceForm.FindControl(destName)).Text = utils.returnFormattedDecimal(Convert.ToString(sfdC.surfaceFieldValueDecimal), false);
                            }
                            break;
                        case FieldType.Date:
                            if (pnlSurfaceForm.FindControl(destName) != null && pnlSurfaceForm.FindControl(destName) != null)
                            {                                
                                ((TextBox)pnlSurfaceForm.FindControl(destName)).Text = sfdC.surfaceFieldValueDate.ToString("dd/MM/yyyy");
                            }
                            break;
                        case FieldType.Name:
                            if (pnlSurfaceForm.FindControl(destName) != null && pnlSurfaceForm.FindControl(destName) != null)
                            {
                                ((TextBox)pnlSurfaceForm.FindControl(destName)).Text = sfdC.surfaceFieldValueChar;
                            }
                            break;
                        case FieldType.Address:
                            int addressCounter = 0;
                            // Stored addresses are segments joined by "~|~";
                            // StringSplitOptions.None keeps empty segments so the counter stays
                            // equal to the address line number.
                            foreach (string addText in sfdC.surfaceFieldValueChar.Split(new string[] { "~|~" }, StringSplitOptions.None))
                            {
                                // The counter is advanced before the length check, so a short or
                                // empty segment still takes up its line number.
                                addressCounter++;
                                // Segments under three characters hold no text after the three
                                // leading characters and are skipped.
                                if (addText.Length < 3)
                                    continue;

                                if (addressCounter == 2 && handler.ReturnSetup(false).code == "STUD-1")
                                {
                                    DropDownList ddDest = (DropDownList)pnlSurfaceForm.FindControl(destName + addressCounter.ToString() + "dd");
                                    if (ddDest != null)
                                    {
                                        // The stored value is selected only if the list has an
                                        // item with that exact value, which avoids the exception
                                        // SelectedValue throws for a missing value.
                                        if (ddDest.Items.FindByValue(addText.Substring(3)) != null)
                                            ddDest.SelectedValue = addText.Substring(3);

                                    }

                                }
                                else
                                {
                                    TextBox tbDest = (TextBox)pnlSurfaceForm.FindControl(destName + addressCounter.ToString());

                                    // A segment fills a line only when its character at index 1
                                    // equals the line number: for the third segment "[3]Oak Road"
                                    // the '3' matches and "Oak Road" goes into destName + "3".
                                    if (tbDest != null && addText.Substring(1, 1) == addressCounter.ToString())
                                    {
                                        tbDest.Text = addText.Substring(3);
                                    }
                                }

                            }
                            break;
                        case FieldType.Grid:
                            //Not populated with anything
                            break;
                    }
                }
                else
                {
                    // Same-surface case: both controls are on this form, so values are copied from
                    // control to control with no data lookup.
                    string sourceName = ((oSurfaceField)xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", sf.actionSource.ToString(), "", "pal_", false)[0]).surfaceFieldName;

                    switch (fTypeDest)
                    {
                        case FieldType.Text:
                        case FieldType.Numeric:
                        case FieldType.Decimal:
                        case FieldType.Date:
                        case FieldType.Name:
                            // These types are all TextBoxes, so the text is copied verbatim
                            // without reformatting.
                            if (pnlSurfaceForm.FindControl(destName) != null && pnlSurfaceForm.FindControl(sourceName) != null)
                            {
                                ((TextBox)pnlSurfaceForm.FindControl(destName)).Text = ((TextBox)pnlSurfaceForm.FindControl(sourceName)).Text;
                            }
                            break;
                        case FieldType.Address:
                            // Address fields are six controls suffixed 1 to 6, and each line is
                            // copied only when both the source and destination control exist.
                            TextBox tbSourceLine1 = (TextBox)pnlSurfaceForm.FindControl(sourceName + "1");
                            TextBox tbDestLine1 = (TextBox)pnlSurfaceForm.FindControl(destName + "1");

                            if (tbDestLine1 != null && tbSourceLine1 != null)
                                tbDestLine1.Text = tbSourceLine1.Text;

                            if (handler.ReturnSetup(false).code == "STUD-1")
                            {
                                DropDownList ddSourceLine2 = (DropDownList)pnlSurfaceForm.FindControl(sourceName + "2dd");
                                DropDownList ddDestLine2 = (DropDownList)pnlSurfaceForm.FindControl(destName + "2dd");

                                if (ddDestLine2 != null && ddSourceLine2 != null)
                                    ddDestLine2.SelectedIndex = ddSourceLine2.SelectedIndex;
                            }
                            else
                            {
                                TextBox tbSourceLine2 = (TextBox)pnlSurfaceForm.FindControl(sourceName + "2");
                                TextBox tbDestLine2 = (TextBox)pnlSurfaceForm.FindControl(destName + "2");
                                if (tbDestLine2 != null && tbSourceLine2 != null)
                                    tbDestLine2.Text = tbSourceLine2.Text;
                            }
                                TextBox tbSourceLine3 = (TextBox)pnlSurfaceForm.FindControl(sourceName + "3");                            
                                TextBox tbDestLine3 = (TextBox)pnlSurfaceForm.FindControl(destName + "3");

                                if (tbDestLine3 != null && tbSourceLine3 != null)
                                    tbDestLine3.Text = tbSourceLine3.Text;
                                    
                                TextBox tbSourceLine4 = (TextBox)pnlSurfaceForm.FindControl(sourceName + "4");                            
                                TextBox tbDestLine4 = (TextBox)pnlSurfaceForm.FindControl(destName + "4");

                                if (tbDestLine4 != null && tbSourceLine4 != null)
                                    tbDestLine4.Text = tbSourceLine4.Text;

                                TextBox tbSourceLine5 = (TextBox)pnlSurfaceForm.FindControl(sourceName + "5");
                                TextBox tbDestLine5 = (TextBox)pnlSurfaceForm.FindControl(destName + "5");

                                if (tbDestLine5 != null && tbSourceLine5 != null)
                                    tbDestLine5.Text = tbSourceLine5.Text;

                                TextBox tbSourceLine6 = (TextBox)pnlSurfaceForm.FindControl(sourceName + "6");
                                TextBox tbDestLine6 = (TextBox)pnlSurfaceForm.FindControl(destName + "6");
                                if (tbDestLine6 != null && tbSourceLine6 != null)
                                    tbDestLine6.Text = tbSourceLine6.Text;

                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Saves the form as complete, then sends the user to a new blank item, back to the parent
    /// item, or to a registration-complete modal, depending on user type and setup code.
    /// </summary>
    protected void btnFinish_Click(object sender, EventArgs e)
    {
        try
        {
            // && short-circuits, so PerformSave does not run when page validation fails, and
            // nothing below runs unless the save returns true.
            if (Page.IsValid && PerformSave(true ,false ,true))
            {
                // Marks the wizard as finished and resets the tab marker to 0 before writing the
                // item back by its recId.
                SurfaceAppItem.isWizardCompleted = true;
                SurfaceAppItem.lastTabCompleted = 0;
                xData.UpdateTyped("recId", SurfaceAppItem.recId.ToString(), typeof(oSurfaceItem), SurfaceAppItem, "pal_", false);

                if (utils.verifySession("user"))
                {
                    oUser usrSave = (oUser)Session["user"];
                    oSetup setup = handler.ReturnSetup(false);

                    // Users of type Developer or higher, or any user under setup code "GLOB-1",
                    // take this branch, except userType 5.
                    if ((usrSave.userType >= (int)UserType.Developer || handler.ReturnSetup(false).code == "GLOB-1") && usrSave.userType != 5)
                    {
                        // Clears the current item state so the next load does not reopen the item
                        // that was just finished.
                        SurfaceAppItem = null;
                        SurfaceAppItemId = 0;
                        SurfaceAppGridEditTypeId = 0;
                        ActiveTabPanel = string.Empty;

                        // A child surface returns to its parent item; the breaks mean only the
                        // first item and the first surface found are used.
                        if (IsChildSurface == true)
                        {
                            string appName = string.Empty;
                            foreach (oSurfaceItem child in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", base.ParentSurfaceItemId.ToString(), "", "pal_", false))
                            {
                                foreach (oSurface sha in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", child.surfaceId.ToString(), "", "pal_", false))
                                {
                                    oSurfaceControlParcel sp = new oSurfaceControlParcel();
                                    sp.SurfaceApp = sha;
                                    sp.SurfaceAppItem = child;

                                    // A sub-child's parent is itself a child, so the parcel moves
                                    // up one level: the ChildParent ids become the parent ids and
                                    // the form is marked as a child.
                                    if (IsSubChildSurface == true)
                                    {
                                        sp.ParentSurfaceId = ChildParentSurfaceId;
                                        sp.ParentSurfaceItemId = ChildParentSurfaceItemId;
                                        sp.ChildParentSurfaceId = 0;
                                        sp.ChildParentSurfaceItemId = 0;
                                        sp.IsChildSurface = true;
                                        sp.IsSubChildSurface = false;
                                        sp.IsClone = false;
                                    }
                                    else
                                    {
                                        sp.ParentSurfaceId = 0;
                                        sp.ParentSurfaceItemId = 0;
                                        sp.ChildParentSurfaceId = 0;
                                        sp.ChildParentSurfaceItemId = 0;
                                        sp.IsChildSurface = false;
                                        sp.IsSubChildSurface = false;
                                        sp.IsClone = false;
                                    }
                                    Session["SurfaceControlParcel"] = sp;
                                    Session["childAppName"] = sha.name;
                                    // Strips any query string and adds "?mode=form" so the parent
                                    // item opens as a form.
                                    Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                                    break;
                                }
                                break;
                            }
                        }
                        else
                        {
                            // A top-level surface reloads with an empty oSurfaceItem, i.e. a blank
                            // new record, and keeps the parent and clone settings.
                            oSurfaceControlParcel sp = new oSurfaceControlParcel();
                            sp.SurfaceApp = SurfaceApp;
                            sp.SurfaceAppItem = new oSurfaceItem();
                            sp.ParentSurfaceId = ParentSurfaceId;
                            sp.ParentSurfaceItemId = base.ParentSurfaceItemId;
                            // This branch resets the ChildParent ids and IsSubChildSurface, while
                            // the Medic branch below carries them over.
                            sp.ChildParentSurfaceId = 0;
                            sp.ChildParentSurfaceItemId = 0;
                            sp.IsChildSurface = IsChildSurface;
                            sp.IsSubChildSurface = false;
                            sp.IsClone = IsClone;
                            Session["SurfaceControlParcel"] = sp;
                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0], false);
                        }
                    }
                    else if (usrSave.userType == (int)UserType.Medic && setup.code != "SHOU-1")
                    {

                        if (IsChildSurface == true)
                        {
                            string appName = string.Empty;
                            foreach (oSurfaceItem child in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", base.ParentSurfaceItemId.ToString(), "", "pal_", false))
                            {
                                foreach (oSurface sha in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", child.surfaceId.ToString(), "", "pal_", false))
                                {
                                    oSurfaceControlParcel sp = new oSurfaceControlParcel();
                                    sp.SurfaceApp = sha;
                                    sp.SurfaceAppItem = child;

                                    if (IsSubChildSurface == true)
                                    {
                                        sp.ParentSurfaceId = ChildParentSurfaceId;
                                        sp.ParentSurfaceItemId = ChildParentSurfaceItemId;
                                        sp.ChildParentSurfaceId = 0;
                                        sp.ChildParentSurfaceItemId = 0;
                                        sp.IsChildSurface = true;
                                        sp.IsSubChildSurface = false;
                                        sp.IsClone = false;
                                    }
                                    else
                                    {
                                        sp.ParentSurfaceId = 0;
                                        sp.ParentSurfaceItemId = 0;
                                        sp.ChildParentSurfaceId = 0;
                                        sp.ChildParentSurfaceItemId = 0;
                                        sp.IsChildSurface = false;
                                        sp.IsSubChildSurface = false;
                                        sp.IsClone = false;
                                    }
                                    Session["SurfaceControlParcel"] = sp;
                                    Session["childAppName"] = sha.name;
                                    Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                                    break;
                                }
                                break;
                            }
                        }
                        else
                        {
                            oSurfaceControlParcel sp = new oSurfaceControlParcel();
                            sp.SurfaceApp = SurfaceApp;
                            sp.SurfaceAppItem = new oSurfaceItem();
                            sp.ParentSurfaceId = ParentSurfaceId;
                            sp.ParentSurfaceItemId = base.ParentSurfaceItemId;
                            sp.ChildParentSurfaceId = ChildParentSurfaceId;
                            sp.ChildParentSurfaceItemId = ChildParentSurfaceItemId;
                            sp.IsChildSurface = IsChildSurface;
                            sp.IsSubChildSurface = IsSubChildSurface;
                            sp.IsClone = IsClone;
                            Session["SurfaceControlParcel"] = sp;
                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0], false);
                        }
                    }
                    else
                    {
                        //Dispose user
                        utils.disposeSession("user");

                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myRegModal", "$('#modCompleteReg').modal();", true);
                    }
                }

                // Runs after any redirect above as well, because the redirects do not end the
                // response.
                if (SurfaceApp.isModal == true)
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "hideSurfaceModal", "CloseAllModals();", true);
                
            }
        }
        catch (Exception ex)
        {
            // The current method name is passed along so the logged error names this handler.
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false); 
        }
    }

    /// <summary>
    /// Saves the current tab and moves forward; when validation or the save fails, the same tab
    /// stays active.
    /// </summary>
    protected void btnNext_Click(object sender, EventArgs e)
    {
        try
        {

            // Applies the patient type from the field with this name before validation and saving
            // run.
            SetPatientType("PatientType_PatientType_PatientType");

            // Gets the active, editable, top-level Tab fields of this surface in sequence order;
            // for surface 12 the values string is "12,1,0,0," followed by the Tab type number.
            ArrayList surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,isReadonly,parentId,surfaceFieldTypeId", SurfaceApp.recId.ToString() + ",1,0,0," + ((int)FieldType.Tab).ToString(), "sequence", "pal_", false);

            if (Page.IsValid && this.PerformSave(false, false, false))
            {
                // Tab order follows the list above, so changing its filter or sort changes which
                // tab comes next.
                SetNextTab(surfaceFields);
                SetCustomVisible();

                if (SurfaceApp.isModal == true)
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "showSurfaceFormModal", "$('#modSurfaceForm" + SurfaceApp.name + "').modal();", true);
                
            }
            else
            {
                // The tab list is still needed on failure so the tab that holds the errors stays
                // shown.
                MaintainActiveTab(surfaceFields, false);
            }

            // The form sits inside an UpdatePanel, so it has to be refreshed explicitly after the
            // tab changes.
            upSurface.Update();
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false); 
        }
    }

    /// <summary>
    /// Moves back one tab without validating or saving.
    /// </summary>
    protected void btnPrevious_Click(object sender, EventArgs e)
    {
        try
        {

            // Unlike btnNext, this query does not filter on isReadonly, so read-only tabs are
            // included when moving back.
            ArrayList surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", SurfaceApp.recId.ToString() + ",1,0," + ((int)FieldType.Tab).ToString(), "sequence", "pal_", false);
            SetPreviousTab(surfaceFields);
            upSurface.Update();

            // A modal surface is closed by the partial postback and has to be opened again.
            if (SurfaceApp.isModal == true)
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "showSurfaceFormModal", "$('#modSurfaceForm" + SurfaceApp.name + "').modal();", true);
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false); 
        }
    }

    /// <summary>
    /// Leaves the wizard without saving, using the same parent-or-new-item redirect rules as
    /// finishing.
    /// </summary>
    protected void btnCancelWizzard_Click(object sender, EventArgs e)
    {
        try
        {
            // Clears the item state first so the reload does not keep the abandoned item.
            SurfaceAppItem = null;
            SurfaceAppItemId = 0;
            SurfaceAppGridEditTypeId = 0;
            ActiveTabPanel = string.Empty;

            if (IsChildSurface == true)
            {
                string appName = string.Empty;
                foreach (oSurfaceItem child in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", base.ParentSurfaceItemId.ToString(), "", "pal_", false))
                {
                    foreach (oSurface sha in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", child.surfaceId.ToString(), "", "pal_", false))
                    {
                        oSurfaceControlParcel sp = new oSurfaceControlParcel();
                        sp.SurfaceApp = sha;
                        sp.SurfaceAppItem = child;

                        if (IsSubChildSurface == true)
                        {
                            sp.ParentSurfaceId = ChildParentSurfaceId;
                            sp.ParentSurfaceItemId = ChildParentSurfaceItemId;
                            sp.ChildParentSurfaceId = 0;
                            sp.ChildParentSurfaceItemId = 0;
                            sp.IsChildSurface = true;
                            sp.IsSubChildSurface = false;
                            sp.IsClone = false;
                        }
                        else
                        {
                            sp.ParentSurfaceId = 0;
                            sp.ParentSurfaceItemId = 0;
                            sp.ChildParentSurfaceId = 0;
                            sp.ChildParentSurfaceItemId = 0;
                            sp.IsChildSurface = false;
                            sp.IsSubChildSurface = false;
                            sp.IsClone = false;
                        }
                        Session["SurfaceControlParcel"] = sp;
                        Session["childAppName"] = sha.name;
                        Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                        break;
                    }
                    break;
                }
            }
            else
            {
                // A top-level surface reloads blank and keeps its full parent, child and clone
                // context.
                oSurfaceControlParcel sp = new oSurfaceControlParcel();
                sp.SurfaceApp = SurfaceApp;
                sp.SurfaceAppItem = new oSurfaceItem();
                sp.ParentSurfaceId = ParentSurfaceId;
                sp.ParentSurfaceItemId = base.ParentSurfaceItemId;
                sp.ChildParentSurfaceId = ChildParentSurfaceId;
                sp.ChildParentSurfaceItemId = ChildParentSurfaceItemId;
                sp.IsChildSurface = IsChildSurface;
                sp.IsSubChildSurface = IsSubChildSurface;
                sp.IsClone = IsClone;
                Session["SurfaceControlParcel"] = sp;

                Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0], false);
            }


        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false); 
        }
    }
    protected void btnMediswitch_Click(object sender, System.EventArgs e)
    {
        // Each surface has its own modal, with the id suffixed by the surface name.
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "modMediSwitchMSV", "$('#modMediSwitchMSV" + SurfaceApp.name + "').modal();", true);
    }
    /// <summary>
    /// Opens the debtor enquiry page for the billing record in the button's CommandArgument.
    /// </summary>
    protected void btnDebtors_Click(object sender, System.EventArgs e)
    {
        if (SurfaceApp != null)
        {
            // CommandArgument has to hold an integer billing id; anything else makes int.Parse
            // throw.
            int billingId = int.Parse(((LinkButton)sender).CommandArgument);
            // With no user in session, an empty oUser is passed on.
            oUser currentUser = new oUser();
            if (utils.verifySession("user"))
            {
                currentUser = (oUser)Session["user"];
            }

            string firstNoteFieldName = "";
            int firstNoteFieldId = 0;
            // Takes the first active Note field of this surface; its order follows whatever order
            // the query returns.
            foreach (oSurfaceField sf in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive", SurfaceApp.recId.ToString() + "," + ((int)FieldType.Note).ToString() + ",1", "", "pal_", false))
            {
                firstNoteFieldName = sf.surfaceFieldName;
                firstNoteFieldId = sf.recId;
                break;
            }

            // The value stored under this key is the field's recId, and it stays 0 when the
            // surface has no active Note field.
            Session["noteSurfaceFieldName"] = firstNoteFieldId;
            Session["account"] = xDebtors.SetAccountItem(billingId, SurfaceApp.recId, currentUser);
            Session["loadType"] = "Redirected";
            // Drops the cached billing lines so the enquiry page does not show lines from an
            // earlier record.
            utils.disposeSession("billingLinesSurgicalNotes");

            Response.Redirect("/pages/enquiry", false);
        }
    }

    /// <summary>
    /// Opens the page named by the canvas linked to the field that shares the clicked button's ID,
    /// and passes the item id in session.
    /// </summary>
    protected void btnComposite_Click(object sender, System.EventArgs e)
    {
        if (SurfaceApp != null)
        {
            int surfaceItemId = int.Parse(((LinkButton)sender).CommandArgument);
            string urlPath = string.Empty;

            // If several fields or canvases match, the last canvas name found is the one used.
            foreach(oSurfaceField sf in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldName", ((LinkButton)sender).ID, "", "pal_", false))
            {
                foreach (oCanvas can in xData.GetTypedByCriteriaSpecific("recId", typeof(oCanvas), "recId", sf.contentId.ToString(), "", "pal_", false))
                {
                    urlPath = can.name;                    
                }            
            }

            // The item id is stored even when no page is found and no redirect happens.
            Session["surfaceItemId"] = surfaceItemId;
           
            if (urlPath != string.Empty)
                Response.Redirect("/pages/" + urlPath, false);
        }
    }

    /// <summary>
    /// Reloads this surface with a blank item, keeping its parent, child and clone context.
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        try{
            oSurfaceControlParcel sp = new oSurfaceControlParcel();
            sp.SurfaceApp = SurfaceApp;
            sp.SurfaceAppItem = new oSurfaceItem();
            sp.ParentSurfaceId = ParentSurfaceId;
            sp.ParentSurfaceItemId = base.ParentSurfaceItemId;
            sp.ChildParentSurfaceId = ChildParentSurfaceId;
            sp.ChildParentSurfaceItemId = ChildParentSurfaceItemId;
            sp.IsChildSurface = IsChildSurface;
            sp.IsSubChildSurface = IsSubChildSurface;
            sp.IsClone = IsClone;
            Session["SurfaceControlParcel"] = sp;

            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0], false);
        }
        catch (Exception ex)
        {
            exception.HandleException("Master:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false); 
        }
    }

    /// <summary>
    /// Handles commands bubbled up from child controls; "SaveParentSurfaceItem" adopts the saved
    /// item as the current one and writes a creation note.
    /// </summary>
    protected override bool OnBubbleEvent(object source, EventArgs args)
    {
        try
        {
            // Args that are not CommandEventArgs make this cast throw, and the catch turns that
            // into false.
            CommandEventArgs cea = (CommandEventArgs)args;


            if (cea.CommandName == "SaveParentSurfaceItem")
            {
                // CommandArgument carries the recId of the item the child control has just saved.
                int intSurfaceItemId = int.Parse(cea.CommandArgument.ToString());
                ArrayList al = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", intSurfaceItemId.ToString(), "", "pal_", false);

                if (al != null && al.Count > 0)
                {
                    oSurfaceItem sit = (oSurfaceItem)al[0];
                    // SaveBubbleData runs before the item becomes current, and it receives the
                    // item as loaded from the data store.
                    SaveBubbleData(sit);

                    SurfaceAppItem = sit;
                    SurfaceAppItemId = sit.recId;

                    string firstNoteName = "";

                    // The note is tied to the first active Note field, or to an empty field name
                    // when there is none.
                    foreach (oSurfaceField sf in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive",
                                                                                   SurfaceApp.recId.ToString() + "," + ((int)FieldType.Note).ToString() + ",1", "", "pal_", false))
                    {
                        firstNoteName = sf.surfaceFieldName;
                        break;
                    }


                    oNote nt = new oNote();
                    nt.moduleId = (int)framework_business.pNums.Module.Surface;
                    nt.typeId = 4;
                    nt.entityId = SurfaceAppItemId;
                    nt.title = "Surface Item Created";
                    nt.caption = "A new surface item was created.";
                    nt.dateSaved = DateTime.Now;
                    // The note is attributed to the item's creator, not to the user in session.
                    nt.userIdSaved = sit.createdBy;
                    nt.isActive = true;
                    nt.fieldName = firstNoteName;
                    // SaveTyped returns the new record id, which is stored back on the note.
                    nt.recId = xData.SaveTyped("recId", typeof(oNote), nt, "pal_", false);

                    // A session flag that other code can check to see that an item was just
                    // created.
                    Session["newItem"] = "saved";
                }
                else
                {
                    return false;
                }
            }



            // Returning true tells ASP.NET the event is handled and stops it bubbling further,
            // even for command names not handled here.
            return true;



        }
        catch (Exception)
        {

            return false;
        }
    }


    /// <summary>
    /// Opens the sales page for the contact id in the button's CommandArgument; an empty argument
    /// does nothing.
    /// </summary>
    protected void btnSales_Click(object sender, EventArgs e)
    {
        if (SurfaceApp != null)
        {
            string salesArg = ((LinkButton)sender).CommandArgument;
            if (salesArg != "")
            {
                int contactId = int.Parse(salesArg);
                Session["sales"] = xSales.SetSalesContact(contactId);
                Response.Redirect("/pages/sales", false);
            }
        }
    }

    protected void chkToggleLayout_CheckedChanged(object sender, EventArgs e)
    {
        // Turns the inline buttons on or off to match the checkbox.
        CheckBox chkToggleLayout = (CheckBox)sender;
        if (chkToggleLayout != null)
            EnableInlineButtons(chkToggleLayout.Checked);

        upSurface.Update();
    }

    protected void lnkGridView_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Opens the current item in view mode and, unlike the other redirects, keeps the current item
    /// instead of a blank one.
    /// </summary>
    protected void lnkCompareView_Click(object sender, EventArgs e)
    {
        oSurfaceControlParcel sp = new oSurfaceControlParcel();
        sp.SurfaceApp = SurfaceApp;
        sp.SurfaceAppItem = SurfaceAppItem;
        // ChildParent ids and IsSubChildSurface are not set here, so the parcel keeps their
        // default values.
        sp.ParentSurfaceId = ParentSurfaceId;
        sp.ParentSurfaceItemId = base.ParentSurfaceItemId;
        sp.IsChildSurface = IsChildSurface;
        sp.IsClone = IsClone;
        Session["SurfaceControlParcel"] = sp;

        Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=view", false);

    }
    /// <summary>
    /// Makes a click anywhere on the checkbox's parent Panel post back as that checkbox; the parent
    /// has to be a Panel or the cast throws.
    /// </summary>
    protected void CheckBox_FixAutoPostBack_OnPreRender(object sender, EventArgs e)
    {
        CheckBox Chk = (CheckBox)sender;
        Panel p = (Panel)Chk.Parent;
        // The UniqueID goes into a JavaScript string inside a string, hence the escaped quotes;
        // setTimeout with 0 delays the postback until the click has been handled.
        p.Attributes.Add("onclick", "javascript:setTimeout('__doPostBack(\\'" + Chk.UniqueID + "\\',\\'\\')', 0)");
    }

    /// <summary>
    /// Reloads the current item into the form, using the custom layout when the surface is
    /// published and the generic one otherwise.
    /// </summary>
    protected void lnkRefresh_Click(object sender, EventArgs e)
    {
        if (SurfaceApp.isPublished)
        {
            this.PopulateSurfaceFormCustom(this.SurfaceAppItem, false);
        }
        else
        { this.PopulateSurfaceForm(this.SurfaceAppItem, false); }

        // Makes sure the form panel is the one shown after the reload.
        TogglePanels("pnlSurfaceForm");
    }
}
