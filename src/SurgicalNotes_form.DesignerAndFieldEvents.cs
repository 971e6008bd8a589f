/*
 * Handles postbacks for a surgical-notes surface form. One group of handlers lets users add,
 * group, edit and delete surface fields through xData. The other group drives the note itself:
 * assistant dropdowns, ICD10 selection, the tendon repeater, and open-surgery write-ups with their
 * attachments. The field handlers share Session keys "surfaceFieldId" and "surfaceField": the new,
 * group and edit handlers fill the form through PopulateFieldFormValues, and the save handler uses
 * that session entry to choose between update and insert. After a successful save or delete,
 * BuildControl rebuilds the surface, Session "Inline" (plus "childInline" on child surfaces)
 * records the item, and the response redirects to /pages/ plus the routed canvas title. The
 * properties at the end read cached data from ViewState and run a database query when the key is
 * absent.
 */
using framework_business;
using framework_library;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    private bool mailSent = false;

    #region "events"

    /// <summary>
    /// Prepares the editor for a brand-new field. Setting the session id to 0 and clearing the
    /// "surfaceField" entry sends the next btnSaveSurfaceField_Click down its insert path. An empty
    /// oSurfaceField then fills the form, and the update panel is refreshed so the cleared form
    /// reaches the client.
    /// </summary>
    protected void btnNewField_Click(object sender, EventArgs e)
    {
        oSurface surface = new oSurface();

        try
        {
            if (SurfaceApp != null)
            {
                Session["surfaceFieldId"] = 0;
                utils.disposeSession("surfaceField");
                oSurfaceField field = new oSurfaceField();
                PopulateFieldFormValues(ref field);
                upSurfaceFields.Update();

                // Both modal containers are scrolled to the top before the dialog opens, so a long
                // form previously scrolled down starts at its first input.
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myNewFieldScroll", " $(\"#modChildApp\").scrollTop(0);", true);
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myNewFieldScrollSub", " $(\"#modChildAppSub\").scrollTop(0);", true);
                // The modal id is "modField" plus the surface app name, so the markup must use the
                // same suffix. For an app named "Notes" the selector is #modFieldNotes.
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myNewField", "$('#modField" + SurfaceApp.name + "').modal();", true);
            }
            else
                Response.Redirect("/home", false);
        }
        catch (Exception ex)
        {
            // Passing false to Response.Redirect sends the redirect without ending the request
            // with a thread abort. The rest of the page lifecycle still runs after this point.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Starts a new List-type child field under an existing group field. The clicked LinkButton's
    /// ID is "lnkInAd" followed by the parent field's name; for example, ID "lnkInAdProcedures"
    /// gives "Procedures".
    /// </summary>
    protected void btnNewGroupField_Click(object sender, EventArgs e)
    {
        oSurface surface = new oSurface();
        ArrayList items = new ArrayList();

        try
        {
            if (sender.GetType() == typeof(LinkButton) && SurfaceApp != null)
            {
                string surfaceFieldName = ((LinkButton)sender).ID.Replace("lnkInAd", "");
                int surfaceApp = SurfaceApp.recId;

                if (surfaceApp > 0 && surfaceFieldName != string.Empty)
                {
                    // The column list and the value list are paired by position after splitting on
                    // commas. With surface recId 12 this matches surfaceId=12 and
                    // surfaceFieldName=Procedures.
                    items = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldName", surfaceApp.ToString() + "," + surfaceFieldName, "", "pal_", false);

                    // Only the first match is used because of the break. If nothing matches, the
                    // form is not repopulated, but the toggle and modal scripts below still run.
                    foreach (oSurfaceField h in items)
                    {
                        Session["surfaceFieldId"] = 0;
                        utils.disposeSession("surfaceField");
                        oSurfaceField field = new oSurfaceField();
                        // Forcing the type to List and linking parentId to the found field's recId
                        // is what makes the new field a member of that group.
                        field.surfaceFieldTypeId = (int)framework_business.pNums.FieldType.List;
                        field.parentId = h.recId;
                        PopulateFieldFormValues(ref field);

                        upSurfaceFields.Update();
                        break;
                    }

                    // Runs after the form is filled, so it works from the field type just set
                    // rather than the previous selection.
                    ToggleFieldTypes();
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myNewGroupScroll", " $(\"#modChildApp\").scrollTop(0);", true);
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myNewGroupScrollSub", " $(\"#modChildAppSub\").scrollTop(0);", true);

                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myEditField", "$('#modField" + SurfaceApp.name + "').modal();", true);
                }
            }

            // The redirect happens only when no surface app is loaded. A sender that is not a
            // LinkButton, with an app loaded, simply does nothing.
            if (SurfaceApp == null)
                Response.Redirect("/home", false);
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Saves the field editor. A "surfaceField" session entry means the field is being edited and
    /// takes the update path; otherwise the insert path runs. Both paths apply the same three
    /// checks in order: a Surface-type field may not name its own surface as relationalSurface, and
    /// a Tab-type field needs relationalFields other than "0" and may not relate to its own
    /// surface. A failed check only shows a message in pnlResultSurfaceField.
    /// </summary>
    protected void btnSaveSurfaceField_Click(object sender, EventArgs e)
    {
        oSurfaceField surfaceField = new oSurfaceField();
        oSurface surface = new oSurface();

        try
        {
            if (SurfaceApp != null)
            {
                surface = SurfaceApp;

                if (utils.verifySession("surfaceField"))
                {
                    // The session object loaded by lnkEditField_Click is updated in place by
                    // SaveFieldFormValues, so it keeps the recId used as the update key below.
                    surfaceField = ((oSurfaceField)Session["surfaceField"]);
                    SaveFieldFormValues(ref surfaceField);

                    if (surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Surface && surface.name == surfaceField.relationalSurface)
                    {
                        pnlResultSurfaceField.Visible = true;
                        lblResultSurfaceField.Text = "The surface app " + surface.name + " cannot be added as a grid field to the surface app " + surface.name + ".";
                    }
                    else if (surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Tab && surfaceField.relationalFields == "0")
                    {
                        pnlResultSurfaceField.Visible = true;
                        lblResultSurfaceField.Text = "Please select a Surface Field.";
                    }
                    else if (surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Tab && surface.name == surfaceField.relationalSurface)
                    {
                        pnlResultSurfaceField.Visible = true;
                        lblResultSurfaceField.Text = "A surface field cannot relate to a field on the same surface app.";
                    }
                    else
                    {
                        // When UpdateTyped returns false, no message is set and the page stays as
                        // it was.
                        if (xData.UpdateTyped("recId", surfaceField.recId.ToString(), typeof(oSurfaceField), surfaceField, "pal_", false))
                        {
                            // The surface is rebuilt before the redirect so the new field
                            // definition is reflected in the generated control.
                            BuildControl(surface);

                            Session["surfaceFieldId"] = surfaceField.recId;
                            Session["surfaceField"] = surfaceField;
                            pnlResultSurfaceField.Visible = true;
                            lblResultSurfaceField.Text = "your changes were updated successfully.";
                            string routeUrlTitle = handler.GetRoutedData("canvas-title");

                            // On a child surface, "Inline" holds the parent item id and
                            // "childInline" holds this item's id. On a top-level surface only
                            // "Inline" is set, to this item.
                            if (this.IsChildSurface)
                            {
                                Session["Inline"] = base.ParentSurfaceItemId;
                                Session["childInline"] = this.SurfaceAppItemId;
                            }
                            else
                                Session["Inline"] = this.SurfaceAppItemId;

                            Response.Redirect("/pages/" + routeUrlTitle, false);
                        }
                    }
                }
                else
                {
                    // Insert path: form values are written into the fresh oSurfaceField created at
                    // the top of the method, whose recId has not been assigned.
                    SaveFieldFormValues(ref surfaceField);

                    // A field name may appear only once per surface. If a field with this name
                    // already exists on the surface, the duplicate message further down is shown
                    // instead of saving.
                    if (!xData.VerifyExists("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldName", surface.recId.ToString() + "," + surfaceField.surfaceFieldName, "", "", false))
                    {
                        if (surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Surface && surface.name == surfaceField.relationalSurface)
                        {
                            pnlResultSurfaceField.Visible = true;
                            lblResultSurfaceField.Text = "The surface app " + surface.name + " cannot be added as a grid field to the surface app " + surface.name + ".";
                        }
                        else if (surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Tab && surfaceField.relationalFields == "0")
                        {
                            pnlResultSurfaceField.Visible = true;
                            lblResultSurfaceField.Text = "Please select a Surface Field.";
                        }
                        else if (surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Tab && surface.name == surfaceField.relationalSurface)
                        {
                            pnlResultSurfaceField.Visible = true;
                            lblResultSurfaceField.Text = "A surface field cannot relate to a field on the same surface app.";
                        }
                        else
                        {
                            // surfaceId is assigned only after every check passes, which ties the
                            // new field to the current surface app.
                            surfaceField.surfaceId = surface.recId;
                            // SaveTyped returns the new key. A value of 0 or less is treated as a
                            // failed insert and leaves the page unchanged.
                            surfaceField.recId = xData.SaveTyped("recId", typeof(oSurfaceField), surfaceField, "pal_", false);

                            if (surfaceField.recId > 0)
                            {
                                BuildControl(surface);

                                Session["surfaceFieldId"] = surfaceField.recId;
                                Session["surfaceField"] = surfaceField;
                                pnlResultSurfaceField.Visible = true;
                                lblResultSurfaceField.Text = "your surface field was created successfully.";
                                string routeUrlTitle = handler.GetRoutedData("canvas-title");

                                if (this.IsChildSurface)
                                {
                                    Session["Inline"] = base.ParentSurfaceItemId;
                                    Session["childInline"] = this.SurfaceAppItemId;
                                }
                                else
                                    Session["Inline"] = this.SurfaceAppItemId;

                                Response.Redirect("/pages/" + routeUrlTitle, false);
                            }
                        }
                    }
                    else
                    {
                        pnlResultSurfaceField.Visible = true;
                        lblResultSurfaceField.Text = "A surface field with this name already exists on this surface app.";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Loads an existing field into the editor. The LinkButton ID is "lnkInEd" followed by the
    /// field name. The field's recId and object are kept in session so that the later save updates
    /// this field instead of inserting a new one.
    /// </summary>
    protected void lnkEditField_Click(object sender, EventArgs e)
    {
        oSurfaceField surfaceField = new oSurfaceField();
        ArrayList items = new ArrayList();

        try
        {
            if (sender.GetType() == typeof(LinkButton) && SurfaceApp != null)
            {
                string surfaceFieldName = ((LinkButton)sender).ID.Replace("lnkInEd", "");
                int surfaceApp = SurfaceApp.recId;

                if (surfaceApp > 0 && surfaceFieldName != string.Empty)
                {
                    items = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldName", surfaceApp.ToString() + "," + surfaceFieldName, "", "pal_", false);

                    foreach (oSurfaceField f in items)
                    {
                        Session["surfaceFieldId"] = f.recId;

                        surfaceField = f;
                        PopulateFieldFormValues(ref surfaceField);

                        // Stored after populating, so the session holds the same object the form
                        // was filled from.
                        Session["surfaceField"] = surfaceField;

                        upSurfaceFields.Update();
                        break;
                    }

                    ToggleFieldTypes();
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myEditFieldScroll", " $(\"#modChildApp\").scrollTop(0);", true);
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myEditFieldScrollSub", " $(\"#modChildAppSub\").scrollTop(0);", true);

                    // The ":first" filter opens only the first element matching the modal
                    // selector.
                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myEditField", "$('#modField" + SurfaceApp.name + ":first').modal();", true);
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

    }

    /// <summary>
    /// Deletes a field named by the LinkButton ID after its "lnkInDel" prefix. Only the first
    /// matching field is deleted. A failed delete skips the rebuild and redirect and just leaves
    /// the loop.
    /// </summary>
    protected void lnkRemoveField_Click(object sender, EventArgs e)
    {
        ArrayList items = new ArrayList();

        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                string surfaceFieldName = ((LinkButton)sender).ID.Replace("lnkInDel", "");
                int surfaceApp = SurfaceApp.recId;

                if (surfaceApp > 0 && surfaceFieldName != string.Empty)
                {
                    items = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldName", surfaceApp.ToString() + "," + surfaceFieldName, "", "pal_", false);

                    foreach (oSurfaceField f in items)
                    {
                        if (xData.DeleteTyped("recId", f.recId.ToString(), typeof(oSurfaceField), "pal_", false))
                        {
                            BuildControl(SurfaceApp);

                            string routeUrlTitle = handler.GetRoutedData("canvas-title");

                            if (this.IsChildSurface)
                            {
                                Session["Inline"] = base.ParentSurfaceItemId;
                                Session["childInline"] = this.SurfaceAppItemId;
                            }
                            else
                                Session["Inline"] = this.SurfaceAppItemId;

                            Response.Redirect("/pages/" + routeUrlTitle, false);
                        }

                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Re-runs the type-dependent form toggle whenever the selected field type changes.
    /// </summary>
    protected void ddFieldTypes_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            ToggleFieldTypes();
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    protected void ddParentFields_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// controlledValue is shown only while the checkbox is checked and is hidden again when it is
    /// unchecked.
    /// </summary>
    protected void chkIsControlled_CheckedChanged(Object sender, EventArgs e)
    {
        if (chkIsControlled.Checked)
        {
            controlledValue.Visible = true;
        }
        else
            controlledValue.Visible = false;
    }
    /// <summary>
    /// The selected value of the surface app dropdown is passed to BindSurfaceAppFields to rebind
    /// the field list for that app.
    /// </summary>
    protected void ddSurfaceApps_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            DropDownList dd = (DropDownList)sender;
            string dataSource = dd.SelectedValue.ToString();
            BindSurfaceAppFields(dataSource);
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Binds the actions for the chosen action type, then reveals the action group so the user can
    /// pick one.
    /// </summary>
    protected void ddActionTypes_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindActions(ddActionTypes.SelectedValue.ToString());

        actionGroup.Visible = true;
    }

    /// <summary>
    /// Chooses which fields may act as the source for an action, switching on the item's display
    /// text. "VAT" binds Number fields and "Gender" binds List fields. "Age" binds Date fields,
    /// passing "Date|" plus the integer value of DateTypes.UserEntered. Any other text binds
    /// nothing new, yet actionSourceGroup is still made visible.
    /// </summary>
    protected void ddActions_SelectedIndexChanged(object sender, EventArgs e)
    {
        string actionText = ddActions.SelectedItem.Text;

        switch (actionText)
        {
            case "VAT":
                BindActionSource(framework_business.pNums.FieldType.Number.ToString());
                break;
            case "Age":
                BindActionSource(framework_business.pNums.FieldType.Date.ToString() + "|" + (int)framework_business.pNums.DateTypes.UserEntered);
                break;
            case "Gender":
                BindActionSource(framework_business.pNums.FieldType.List.ToString());
                break;
        }

        actionSourceGroup.Visible = true;
    }

    /// <summary>
    /// Fills the specialist assistant's registration number and surname from the selected item. The
    /// placeholder "select an assistant..." clears both boxes.
    /// </summary>
    protected void ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant.SelectedItem.Text != "select an assistant...")
            {
                // The registration number is the part of the value after the first underscore:
                // value "17_MP123" gives "MP123". With no underscore, IndexOf returns -1, the
                // start index becomes 0, and the whole value is copied.
                ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber.Text = ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant.SelectedValue.Substring((ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant.SelectedValue.IndexOf("_") + 1));
                ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname.Text = ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant.SelectedItem.Text;
            }
            else
            {
                ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber.Text = "";
                ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname.Text = "";
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surgical notes:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
    /// <summary>
    /// Same behaviour as the specialist handler, applied to the assistant's RegistrationNumber and
    /// Surname boxes.
    /// </summary>
    protected void ModifierandICD10Confirmation_ModifierConfirmation_Assistant_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ModifierandICD10Confirmation_ModifierConfirmation_Assistant.SelectedItem.Text != "select an assistant...")
            {
                ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber.Text = ModifierandICD10Confirmation_ModifierConfirmation_Assistant.SelectedValue.Substring((ModifierandICD10Confirmation_ModifierConfirmation_Assistant.SelectedValue.IndexOf("_") + 1));
                ModifierandICD10Confirmation_ModifierConfirmation_Surname.Text = ModifierandICD10Confirmation_ModifierConfirmation_Assistant.SelectedItem.Text;
            }
            else
            {
                ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber.Text = "";
                ModifierandICD10Confirmation_ModifierConfirmation_Surname.Text = "";
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surgical notes:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Builds each tendon row's dropdown from hidden labels in the repeater item. Only data rows
    /// (Item and AlternatingItem) are processed, so header and footer templates are skipped.
    /// </summary>
    protected void rptTendons_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        try
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lblSelectedTendon = (Label)e.Item.FindControl("lblSelectedTendon");
                Label lblTendonOptions = (Label)e.Item.FindControl("lblTendonOptions");
                DropDownList ddTendon = (DropDownList)e.Item.FindControl("ddTendon");

                if (ddTendon != null && lblTendonOptions != null)
                {
                    // Options are '~'-separated: "A~B" yields items A and B. An empty label still
                    // yields one item with empty text, because splitting an empty string returns a
                    // single empty element.
                    foreach (string s in lblTendonOptions.Text.Split('~'))
                    {
                        ddTendon.Items.Add(new ListItem(s, s));
                    }

                    // The placeholder is inserted at index 0 after the options are added, so it
                    // always appears first and carries the value "0".
                    ddTendon.Items.Insert(0, new ListItem("select...", "0"));

                    // A stored selection of "REMOVE" hides the whole row. Any other stored value
                    // is selected only if FindByValue finds it, because a ListControl throws when
                    // SelectedValue is set to a value that is not in its items.
                    if (lblSelectedTendon != null && lblSelectedTendon.Text == "REMOVE")
                        e.Item.Visible = false;
                    else if (lblSelectedTendon != null && ddTendon.Items.FindByValue(lblSelectedTendon.Text) != null)
                        ddTendon.SelectedValue = lblSelectedTendon.Text;
                }

            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surgical notes", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Locks the external cause code box and disables its required validator first. Both are
    /// re-enabled only when the ICD10 record whose recId equals the selected value has isExternal
    /// set. Resetting first means that switching from an external code to a normal one locks the
    /// box again.
    /// </summary>
    protected void ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.ReadOnly = true;
            ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.Enabled = false;
            reqModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.Enabled = false;

            foreach (oMedicalICD10 i in xData.GetTypedByCriteriaSpecific("recId", typeof(oMedicalICD10), "recId", ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10.SelectedItem.Value, "", "pal_", false))
            {
                if (i.isExternal)
                {
                    ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.ReadOnly = false;
                    ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.Enabled = true;
                    reqModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.Enabled = true;
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surgical notes:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

    }

    /// <summary>
    /// Opens the write-up dialog for the clicked button. The button text becomes the write-up
    /// title, and the template named "OS - " plus that text, such as "OS - Tendon Repair", fills
    /// the text box. If several templates match, the last one wins; if none match, txtWriteUp keeps
    /// its earlier content.
    /// </summary>
    protected void writeUpButton_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender is Button)
            {
                Button button = (Button)sender;
                lblWriteUpName.InnerText = button.Text;

                foreach (oTemplate t in xData.GetTypedByCriteriaSpecific("recId", typeof(oTemplate), "templateName", "OS - " + button.Text, "", "pal_", false))
                {
                    txtWriteUp.Text = t.templateContent;
                }

                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "showWriteUpModal", "$('#modWriteUp').modal('show');", true);
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surgical notes:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Generates a write-up document and attaches it to a system note for the account.
    /// </summary>
    protected void btnSaveWriteUp_Click(object sender, EventArgs e)
    {
        try
        {
            // An unsaved item is saved first, because the note below uses SurfaceAppItem.recId as
            // its customValue.
            if (SurfaceAppItem == null || !(SurfaceAppItem.recId > 0))
                PerformSave(false, false, true);

            // The parent surface item id is used as the account id for SetAccountItem.
            int accountId = base.ParentSurfaceItemId;
            oUser user = handler.ReturnUser();
            int deliveryTypeId = 0;

            // Takes the recId of the first active DeliveryType field on the parent surface; it
            // stays 0 if there is none. The value is stored in note.fieldName.
            foreach (oSurfaceField f in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive", ParentSurfaceId.ToString() + "," + ((int)framework_business.pNums.FieldType.DeliveryType).ToString() + ",1", "", "pal_", false))
            {
                deliveryTypeId = f.recId;
                break;
            }

            oAccount account = xDebtors.SetAccountItem(accountId, ParentSurfaceId, user);

            // icdCode stays empty when no primary ICD10 item is selected or the lookup finds no
            // record.
            string icdCode = "";
            if (ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10.SelectedItem != null)
            {
                foreach (oMedicalICD10 m in xData.GetTypedByCriteriaSpecific("recId", typeof(oMedicalICD10), "recId", ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10.SelectedItem.Value, "", "pal_", false))
                {
                    icdCode = m.icdCode;
                }
            }

            string writeUpFilePath = string.Empty, writeUpFileName = string.Empty;
            // Newlines become "<br />" so line breaks survive in the HTML content. The generated
            // file's directory and name come back through the two ref strings, and the move below
            // concatenates them directly.
            bool writeUpSuccess = xSurfaceCustomMethod.CreateOpenSurgeryWriteUpBRAVEBEX(lblWriteUpName.InnerText, txtWriteUp.Text.Replace("\n", "<br />"), account, ConfigurationManager.AppSettings["WebAddy"], icdCode, ref writeUpFilePath, ref writeUpFileName);

            if (writeUpSuccess)
            {
                oNote note = new oNote();
                // Finds the existing system note for this account item whose customValue equals
                // this item's recId. As a result, each surgical-notes item gets one note, and
                // later write-ups add attachments to it.
                foreach (oNote n in xData.GetTypedByCriteriaSpecific("recId", typeof(oNote), "moduleId,typeId,entityId,customValue", ((int)pNums.Module.Note).GetHashCode().ToString() + "," + ((int)pNums.NoteType.System).GetHashCode().ToString() + "," + account.surfaceItemId.ToString() + "," + SurfaceAppItem.recId.ToString(), "", "pal_", false))
                {
                    note = n;
                }

                // A note is created only when the lookup above found none, leaving recId at 0.
                if (!(note.recId > 0))
                {
                    note.moduleId = ((int)pNums.Module.Note).GetHashCode();
                    note.typeId = ((int)pNums.NoteType.System).GetHashCode();
                    note.entityId = account.surfaceItemId;
                    note.title = "Open Surgery";
                    note.caption = "Open Surgery write-ups have been added.";
                    note.dateSaved = System.DateTime.Now;
                    note.userIdSaved = handler.ReturnUser().recId;
                    note.isActive = true;
                    note.fieldName = deliveryTypeId.ToString();
                    note.customValue = SurfaceAppItemId.ToString();
                    note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);
                }

                // The attachment points at the note by recId and reuses the note's saving user, so
                // its folder name has the form "note/<note recId>".
                oAttachment attachment = new oAttachment();
                attachment.dateSaved = System.DateTime.Now;
                attachment.display = note.title + " " + lblWriteUpName.InnerText;
                attachment.entityId = note.recId;
                attachment.fileName = writeUpFileName;
                attachment.folderName = "note/" + note.recId.ToString();
                attachment.isActive = true;
                attachment.moduleId = ((int)pNums.Module.File).GetHashCode();
                attachment.typeId = ((int)pNums.AttachmentType.Note).GetHashCode();
                attachment.userIdSaved = note.userIdSaved;

                // For note 45 the target is the mapped path of "~/upload/note/45/file/".
                // validateFolder runs before the move so that the directory is in place.
                string uploadFolder = HttpContext.Current.Server.MapPath("~/upload/" + attachment.folderName + "/file/");
                utils.validateFolder(uploadFolder);
                // File.Move throws an IOException if a file with that name already exists at the
                // target. That exception ends in the catch below, and no attachment row is saved.
                File.Move(writeUpFilePath + writeUpFileName, uploadFolder + attachment.fileName);
                // The attachment row is saved only after the file has been moved, then the note
                // list is rebound to show it.
                attachment.recId = xData.SaveTyped("recId", typeof(oAttachment), attachment, "pal_", false);
                BindOpenSurgeryNote();

                // Besides hiding the dialog, the script removes the modal-open class and any
                // backdrop elements so the page remains usable after the partial postback.
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "hideWriteUpModal", "$('#modWriteUp').modal('hide');$('body').removeClass('modal-open');$('.modal-backdrop').remove(); ", true);
            }
            else
            {
                // On failure the dialog is reopened so the entered text stays in front of the
                // user.
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "keepWriteUpModal", "$('#modWriteUp').modal('show');", true);
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surgical notes:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// The LinkButton's CommandArgument holds the attachment recId. A non-numeric argument makes
    /// int.Parse throw, which leads to the error redirect.
    /// </summary>
    protected void lnkRemoveOpenSurgeryFile_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                LinkButton lnk = (LinkButton)sender;
                int recId = int.Parse(lnk.CommandArgument);
                xData.DeleteTyped("recId", recId.ToString(), typeof(oAttachment), "pal_", false);

                BindOpenSurgeryNote();
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surgical notes:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Hides the repeater item that contains the clicked link. No data is deleted here; the row is
    /// only made invisible.
    /// </summary>
    protected void lnkRemoveTendon_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                LinkButton lnk = (LinkButton)sender;
                lnk.NamingContainer.Visible = false;
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surgical notes:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    #endregion "events"

    #region "properties"

    /// <summary>
    /// When the key is absent, a new empty dictionary is returned but not stored. Entries added to
    /// it are lost unless the dictionary is assigned back through the setter.
    /// </summary>
    public Dictionary<string, decimal> SurfaceGridTotals
    {
        get
        {
            if (ViewState["totalsDictionary"] == null)
                return new Dictionary<string, decimal>();
            else
                return (Dictionary<string, decimal>)ViewState["totalsDictionary"];
        }
        set { ViewState["totalsDictionary"] = value; }
    }

    /// <summary>
    /// Behaves like SurfaceGridTotals: the fallback empty dictionary is not kept unless it is
    /// assigned back through the setter.
    /// </summary>
    public Dictionary<string, decimal> SurfaceGridAverages
    {
        get
        {
            if (ViewState["averagesDictionary"] == null)
                return new Dictionary<string, decimal>();
            else
                return (Dictionary<string, decimal>)ViewState["averagesDictionary"];
        }
        set { ViewState["averagesDictionary"] = value; }
    }

    /// <summary>
    /// Without a cached value, this queries options for the current surface each time it is read.
    /// The last match wins, and an empty options object comes back when there is no match. Nothing
    /// is cached until the setter is used.
    /// </summary>
    public oSurfaceGridOptions MainGridOptions
    {
        get
        {
            if (ViewState["mainGridOptions"] == null)
            {
                oSurfaceGridOptions surfaceGridOptions = new oSurfaceGridOptions();

                foreach (oSurfaceGridOptions p in xData.GetTypedByCriteriaSpecific("redId", typeof(oSurfaceGridOptions), "surfaceId", SurfaceApp.recId.ToString(), "", "pal_", false))
                {
                    surfaceGridOptions = p;
                }

                return surfaceGridOptions;
            }
            else
                return (oSurfaceGridOptions)ViewState["mainGridOptions"];
        }
        set { ViewState["mainGridOptions"] = value; }
    }

    /// <summary>
    /// There is no setter, so the "mainSurface" key is only read here. Without it, every read
    /// queries the surface whose recId matches SurfaceApp.
    /// </summary>
    public ArrayList MainSurface
    {
        get
        {
            if (ViewState["mainSurface"] == null)
                return xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", SurfaceApp.recId.ToString(), "", "pal_", false);
            else
                return (ArrayList)ViewState["mainSurface"];
        }
    }

    /// <summary>
    /// Fallback: the active fields of the current surface, ordered by their sequence column.
    /// </summary>
    public DataTable MainFieldTable
    {
        get
        {
            if (ViewState["mainFieldTable"] == null)
                return xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId,isActive", SurfaceApp.recId.ToString() + "," + "1", "sequence", "pal_", false);
            else
                return (DataTable)ViewState["mainFieldTable"];
        }
        set { ViewState["mainFieldTable"] = value; }
    }

    /// <summary>
    /// Same query as MainFieldTable but for ParentSurfaceId, giving the parent surface's active
    /// fields in sequence order.
    /// </summary>
    public DataTable ChildFieldTable
    {
        get
        {
            if (ViewState["childFieldTable"] == null)
                return xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId,isActive", ParentSurfaceId.ToString() + "," + "1", "sequence", "pal_", false);
            else
                return (DataTable)ViewState["childFieldTable"];
        }
        set { ViewState["childFieldTable"] = value; }
    }

    /// <summary>
    /// Finds the active lookup category "Suburbs" and loads its active lookups. If several
    /// categories match, the last one's table is returned; if none match, an empty table is
    /// returned.
    /// </summary>
    public DataTable SuburbTable
    {
        get
        {
            if (ViewState["suburbTable"] == null)
            {
                DataTable dataTable = new DataTable();

                foreach (oSurfaceLookupCategory s in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookupCategory), "lookupCategory,isActive", "Suburbs" + ",1", "", "pal_", false))
                {
                    dataTable = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceLookup), "categoryId,isActive", s.recId.ToString() + ",1", "", "pal_", false);
                }

                return dataTable;
            }
            else
                return (DataTable)ViewState["suburbTable"];
        }
    }

    /// <summary>
    /// Reads go through handler.ReturnUser, while writes go to Session "user", the same value every
    /// catch block passes to HandleException.
    /// </summary>
    public oUser User
    {
        get { return handler.ReturnUser(); }
        set { Session["user"] = value; }
    }

    #endregion "properties"
}
