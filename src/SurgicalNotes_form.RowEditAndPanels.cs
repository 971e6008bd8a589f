/*
 * Part of a Web Forms surface form control that turns page input into stored field values and
 * switches parts of the page between view and edit. SaveBulkUpdate reads the bulk-update panel's
 * "bulk_" controls into oSurfaceFieldData objects. IsDuplicate checks a value against stored rows
 * for one field. SendRegistrationEmail fills a stored template and mails it. The toggle methods
 * show or hide controls, mostly by adding or removing a "noShow" CSS class rather than changing
 * Visible. The methods share the page's controls (pnlBulkUpdate, pnlResult, lblResult, upHeading,
 * btnNew) with the rest of the class, and three of them send errors to HandleException and then
 * redirect to /error.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using framework_library;
using framework_business;
using FieldType = framework_business.pNums.FieldType;

public partial class controls_surface_custom_SurgicalNotes_form : framework_business.ISurfaceBase
{
    /// <summary>
    /// Builds one oSurfaceFieldData per bulk field, skipping Heading and Grid fields, and appends
    /// each to the caller's surfaceData list. Each object starts from the item's stored row for
    /// that field, when one exists, so a field whose control is missing or whose type has no case
    /// below keeps its stored value. Returns true when the loop completes and false after an
    /// exception.
    /// </summary>
    private bool SaveBulkUpdate(oSurfaceItem _surfaceItem, ArrayList bulkFields, ref ArrayList surfaceData)
    {
        bool success;

        try
        {
            // The criteria names and values are matched by position in two comma-joined strings.
            // For example, surface 4 and item 17 give "surfaceId,surfaceItemId" with "4,17". Rows
            // come back ordered by recId.
            DataTable dtSurfaceData = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", _surfaceItem.surfaceId.ToString() + "," + _surfaceItem.recId.ToString(), "recId", "pal_", false);

            DataTable dtFieldData = new DataTable();
            // Clone copies only the columns, so dtFieldData starts empty with the same schema and
            // is reused as a scratch table for every field.
            dtFieldData = dtSurfaceData.Clone();

            foreach (oSurfaceField bulkField in bulkFields)
            {
                if (bulkField.surfaceFieldTypeId != FieldType.Heading.GetHashCode() && bulkField.surfaceFieldTypeId != FieldType.Grid.GetHashCode())
                {
                    var oSurfaceFieldValue = new oSurfaceFieldData();
                    // Emptied on each pass so the table holds only the current field's rows, not
                    // those of the previous field.
                    dtFieldData.Clear();

                    var fieldVal = from enVal in dtSurfaceData.AsEnumerable() where enVal.Field<int>("surfaceFieldID") == bulkField.recId select enVal;
                    // When the field has no stored row, nothing is copied, the table stays empty
                    // and the blank object created above is used.
                    fieldVal.CopyToDataTable<DataRow>(dtFieldData, LoadOption.OverwriteChanges);

                    // Only the first converted row is taken. Because the query is ordered by
                    // recId, the row with the lowest recId wins when a field has more than one
                    // stored row.
                    foreach (oSurfaceFieldData entity in utils.ConvertDataTableToList(dtFieldData, typeof(oSurfaceFieldData)))
                    {
                        oSurfaceFieldValue = entity;
                        break;
                    }

                    // The ids are set every time so that a newly created object is tied to this
                    // field, surface and item before it is added.
                    oSurfaceFieldValue.surfaceFieldID = bulkField.recId;
                    oSurfaceFieldValue.surfaceId = _surfaceItem.surfaceId;
                    oSurfaceFieldValue.surfaceItemId = _surfaceItem.recId;

                    // Maps the numeric type id onto FieldType. A value with no matching case below
                    // leaves the object unchanged apart from its ids.
                    FieldType _type = (FieldType)Enum.ToObject(typeof(FieldType), bulkField.surfaceFieldTypeId);

                    switch (_type)
                    {
                        case FieldType.Int:

                            TextBox _textField = (TextBox)pnlBulkUpdate.FindControl("bulk_" + bulkField.surfaceFieldName);
                            if (_textField != null)
                            {
                                // ParentSurfaceItemId is never overwritten from the bulk panel, so
                                // the number loaded from its stored row is kept.
                                if (bulkField.surfaceFieldName != "ParentSurfaceItemId")
                                {
                                    int inVal = 0;
                                    // TryParse sets inVal to 0 on failure, so an empty box or text
                                    // such as "abc" stores 0 rather than throwing.
                                    int.TryParse(_textField.Text, out inVal);
                                    oSurfaceFieldValue.surfaceFieldValueNum = inVal;
                                }
                            }

                            break;

                        case FieldType.Decimal:

                            TextBox _textFieldDecimal = (TextBox)pnlBulkUpdate.FindControl("bulk_" + bulkField.surfaceFieldName);
                            if (_textFieldDecimal != null)
                            {
                                decimal deciVal = 0;
                                // As with Int, text that does not parse stores 0. Parsing follows
                                // the current thread culture.
                                decimal.TryParse(_textFieldDecimal.Text, out deciVal);
                                oSurfaceFieldValue.surfaceFieldValueDecimal = deciVal;
                            }

                            break;

                        case FieldType.Lookup:

                            DropDownList _ddlField = (DropDownList)pnlBulkUpdate.FindControl("bulk_" + bulkField.surfaceFieldName);
                            if (_ddlField != null)
                            {
                                // A field with a relational object other than "0" stores its
                                // choice as text. For "oSurface" this is the visible item text,
                                // and otherwise the selected value. Fields without one store a
                                // numeric lookup id instead.
                                if (bulkField.relationalObject.Length > 0 && bulkField.relationalObject != "0")
                                {
                                    if (bulkField.relationalObject == "oSurface" && _ddlField.SelectedItem != null)
                                        oSurfaceFieldValue.surfaceFieldValueChar = _ddlField.SelectedItem.Text;
                                    else
                                        oSurfaceFieldValue.surfaceFieldValueChar = _ddlField.SelectedValue.ToString();
                                }
                                else
                                {
                                    int inVal = 0;
                                    // With no selection, or a value that is not a number, the
                                    // lookup id becomes 0.
                                    int.TryParse(_ddlField.SelectedValue, out inVal);
                                    oSurfaceFieldValue.surfaceFieldLookupID = inVal;
                                }
                            }

                            break;

                        case FieldType.String:

                            TextBox _stringField = (TextBox)pnlBulkUpdate.FindControl("bulk_" + bulkField.surfaceFieldName);

                            if (_stringField != null)
                            {
                                oSurfaceFieldValue.surfaceFieldValueChar = _stringField.Text;
                            }
                            break;

                    }
                    // Added even when no matching control was found, so surfaceData gets one entry
                    // per non-heading, non-grid field.
                    surfaceData.Add(oSurfaceFieldValue);
                }
            }
            success = true;
        }
        catch (Exception ex)
        {
            // Redirect with endResponse false does not stop the request, so execution continues
            // and the method returns false to its caller.
            framework_library.exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
            success = false;
        }

        return success;
    }

    /// <summary>
    /// Returns true at the first stored row for this field that the query returns and that matches
    /// textToCheck. On a match it also writes the "is not unique" message into lblResult and shows
    /// pnlResult, so callers need not report the duplicate themselves.
    /// </summary>
    private bool IsDuplicate(int surfaceItemId, oSurfaceField field, string textToCheck, bool isNum = false)
    {
        // The item id is passed with a "~<>" prefix inside the comma-joined criteria values, next
        // to the field's recId.
        foreach (oSurfaceFieldData data in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceFieldId,surfaceItemId", field.recId.ToString() + ",~<>" + surfaceItemId.ToString(), "", "pal_", false))
        {
            if (isNum)
            {
                int intCheck = data.surfaceFieldValueNum;
                // Compares the stored integer's string form with the raw text. A stored 7 matches
                // "7" but not "007" or " 7".
                if (intCheck.ToString() == textToCheck)
                {
                    lblResult.Text = field.surfaceFieldDisplay + " is not unique.";
                    pnlResult.Visible = true;
                    return true;
                }
            }
            else
            {
                // Text values are compared without regard to case, so "ABC" counts as a duplicate
                // of "abc".
                if (data.surfaceFieldValueChar.ToLower() == textToCheck.ToLower())
                {
                    lblResult.Text = field.surfaceFieldDisplay + " is not unique.";
                    pnlResult.Visible = true;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sends the patient registration notification to the address in the "admin" app setting, not
    /// to the email argument, which only fills the {Email} token. Returns whatever SendAnEmail
    /// reports.
    /// </summary>
    private bool SendRegistrationEmail(string firstName, string surname, string email, string patientNumber, string contactNumber, string registrationDate)
    {
        string emailContent = string.Empty;
        string templateName = string.Empty;
        oEmail _email = new oEmail();

        bool success = false;

        // Searches templates of type 5 for the first whose name, ignoring case, is "patient
        // registration notification". If none matches, emailContent stays empty and the email is
        // sent with an empty body.
        foreach (oTemplate tempF in xData.GetTypedByCriteriaSpecific("recId", typeof(oTemplate), "templateTypeId", "5", "", "pal_", false))
        {
            if (tempF.templateName.ToLower() == "patient registration notification")
            {
                emailContent = tempF.templateContent;
                templateName = tempF.templateName;
                break;
            }
        }

        // Replace is case-sensitive, so only tokens written exactly as below, such as {FirstName},
        // are filled. A token spelled {firstname} in the template would stay in the text.
        emailContent = emailContent.Replace("{FirstName}", firstName);
        emailContent = emailContent.Replace("{Surname}", surname);
        emailContent = emailContent.Replace("{Email}", email);
        emailContent = emailContent.Replace("{PatientNumber}", patientNumber);
        emailContent = emailContent.Replace("{ContactNumber}", contactNumber);
        emailContent = emailContent.Replace("{RegistrationDate}", registrationDate);
        // If the "WebAddy" app setting is absent, AppSettings returns null and Replace removes the
        // token instead of filling it.
        emailContent = emailContent.Replace("{WebAddress}", System.Configuration.ConfigurationManager.AppSettings["WebAddy"]);
        oSetup setup = framework_business.handler.ReturnSetup(false);
        _email.fromAddress = System.Configuration.ConfigurationManager.AppSettings["from"];
        _email.bccAddress = System.Configuration.ConfigurationManager.AppSettings["bcc"];
        _email.toAddress = System.Configuration.ConfigurationManager.AppSettings["admin"];
        _email.Body = emailContent;

        success = framework_library.communication.SendAnEmail(_email, "");

        return success;
    }

    /// <summary>
    /// Rebuilds the button's CssClass instead of appending to it, so calling it repeatedly never
    /// stacks the noShowSurfaceAdd class. Any exception, such as a null button, is swallowed and
    /// the button is left unchanged.
    /// </summary>
    private void ToggleHeadingButtonVisibility(bool show, LinkButton btn)
    {
        try
        {
            string noShow = "noShowSurfaceAdd";
            if (show)
            {
                // Except removes empty entries, the hide class and any repeated class names. For
                // example, "btn  btn noShowSurfaceAdd primary" becomes "btn primary".
                btn.CssClass = String.Join(" ", btn.CssClass.Split(' ').Except(new[] { "", noShow }).ToArray());
            }
            else
            {
                // The same cleanup, then one noShowSurfaceAdd is added at the end. For example,
                // "btn primary" becomes "btn primary noShowSurfaceAdd".
                btn.CssClass = String.Join(" ", btn.CssClass.Split(' ').Except(new[] { "", noShow }).Concat(new[] { noShow }).ToArray());
            }
        }
        catch { }
    }

    /// <summary>
    /// Only "pnlSurfaceForm" has a case: it hides the new button and shows the form. Any other name
    /// still refreshes the heading panel and hides the result panel.
    /// </summary>
    private void TogglePanels(string panelName)
    {
        switch (panelName)
        {
            case "pnlSurfaceForm":
                ToggleHeadingButtonVisibility(false, btnNew);
                pnlSurfaceForm.Visible = true;
                break;
        }

        // Refreshes the heading update panel so the changed button class reaches the page on a
        // partial postback.
        upHeading.Update();
        pnlResult.Visible = false;
    }

    /// <summary>
    /// Switches every row of a grid repeater between view and edit. It renames the header action
    /// cells, swaps the row action links, and then hides or shows each grid field's read-only label
    /// and its editor. The fields are loaded in sequence order for the given surface.
    /// </summary>
    private void ToggleGridEdit(bool editMode, Repeater rptEdit, int itemID, int surfaceId)
    {
        try
        {
            ArrayList _surfaceFields = framework_business.xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", surfaceId.ToString(), "sequence", "pal_", false);
            // The header cells are looked up under the first child of the repeater's first
            // control, so the header template must render as the repeater's first control.
            HtmlTableCell thEdit = (HtmlTableCell)rptEdit.Controls[0].Controls[0].FindControl("thEdit");
            HtmlTableCell thRemove = (HtmlTableCell)rptEdit.Controls[0].Controls[0].FindControl("thRemove");

            if (editMode)
            {
                if (thEdit != null) thEdit.InnerText = "Save";
                if (thRemove != null) thRemove.InnerText = "Cancel";
            }
            else
            {
                if (thEdit != null) thEdit.InnerText = "Edit";
                if (thRemove != null) thRemove.InnerText = "Delete";
            }

            foreach (RepeaterItem itm in rptEdit.Items)
            {
                LinkButton lnkEdit = null;
                LinkButton lnkSave = null;
                LinkButton lnkRemove = null;
                LinkButton lnkCancel = null;
                LinkButton lnkView = null;

                lnkEdit = (LinkButton)itm.FindControl("lnkEdit");
                lnkSave = (LinkButton)itm.FindControl("lnkSaveRow");
                lnkRemove = (LinkButton)itm.FindControl("lnkRemove");
                lnkCancel = (LinkButton)itm.FindControl("lnkCancel");
                lnkView = (LinkButton)itm.FindControl("lnkView");
                // In edit mode only Save and Cancel stay visible. In view mode Edit, Delete and
                // View are shown. The links are hidden with CSS, so all of them are still
                // rendered.
                if (editMode)
                {
                    if (lnkEdit != null) lnkEdit.AddCssClass("noShow");
                    if (lnkSave != null) lnkSave.RemoveCssClass("noShow");
                    if (lnkRemove != null) lnkRemove.AddCssClass("noShow");
                    if (lnkCancel != null) lnkCancel.RemoveCssClass("noShow");
                    if (lnkView != null) lnkView.AddCssClass("noShow");
                }
                else
                {
                    if (lnkEdit != null) lnkEdit.RemoveCssClass("noShow");
                    if (lnkSave != null) lnkSave.AddCssClass("noShow");
                    if (lnkRemove != null) lnkRemove.RemoveCssClass("noShow");
                    if (lnkCancel != null) lnkCancel.AddCssClass("noShow");
                    if (lnkView != null) lnkView.RemoveCssClass("noShow");
                }

                foreach (oSurfaceField f in _surfaceFields)
                {
                    // Takes active grid fields whose type id is not one of the listed ids, and
                    // always ParentSurfaceItemId whatever its type or flags. Fields with excluded
                    // ids are left as they are.
                    if ((f.isGrid && f.isActive && f.surfaceFieldTypeId != 1 && f.surfaceFieldTypeId != 2 && f.surfaceFieldTypeId != 16 && f.surfaceFieldTypeId != 12 && f.surfaceFieldTypeId != 10 && f.surfaceFieldTypeId != 24
                   && f.surfaceFieldTypeId != 18 && f.surfaceFieldTypeId != 28 && f.surfaceFieldTypeId != 22 && f.surfaceFieldTypeId != 14 && f.surfaceFieldTypeId != 11 && f.surfaceFieldTypeId != 29 && f.surfaceFieldTypeId != 23 && f.surfaceFieldTypeId != 21 && f.surfaceFieldTypeId != 19
                   && f.surfaceFieldTypeId != 13 && f.surfaceFieldTypeId != 27) || (f.surfaceFieldName == "ParentSurfaceItemId"))
                    {
                        // The label holds the read-only value and is also the source used to
                        // preselect list editors further down.
                        Label lbl = (Label)itm.FindControl("lbl" + f.surfaceFieldName);
                        FieldType _type = (FieldType)Enum.ToObject(typeof(FieldType), f.surfaceFieldTypeId);
                        if (lbl != null)
                        {
                            // A currency label sits inside a wrapper div, so the whole wrapper's
                            // class is replaced rather than the label's own class. This also hides
                            // any currency symbol shown in the wrapper.
                            if (f.isCurrency && lbl.Parent.GetType() == typeof(HtmlGenericControl))
                            {
                                HtmlGenericControl lblDiv = (HtmlGenericControl)lbl.Parent;
                                if (editMode)
                                {
                                    lblDiv.Attributes.Remove("class");
                                    lblDiv.Attributes.Add("class", "input-group noShow");
                                }
                                else
                                {
                                    lblDiv.Attributes.Remove("class");
                                    lblDiv.Attributes.Add("class", "input-group");
                                }
                            }
                            else
                            {
                                if (editMode) lbl.AddCssClass("noShow"); else lbl.RemoveCssClass("noShow");
                            }
                        }

                        HtmlTableCell td = (HtmlTableCell)itm.FindControl("td" + f.surfaceFieldName);
                        if (td != null)
                        {
                            if (editMode)
                            {
                                // Attributes.Add replaces an existing value for the key, so the
                                // cell ends up with exactly "noPad" in edit mode.
                                td.Attributes.Add("class", "noPad");
                                td.Attributes.Add("onfocus", "setChildFocus(this)");
                            }
                            else td.Attributes.Remove("class");
                        }

                        switch (_type)
                        {
                            case FieldType.Int:

                                TextBox _textField = (TextBox)itm.FindControl(f.surfaceFieldName);
                                if (_textField != null)
                                {
                                    if (editMode)
                                    {
                                        _textField.RemoveCssClass("noShow");
                                    }
                                    else
                                    {
                                        _textField.AddCssClass("noShow");
                                    }
                                }
                                break;

                            case FieldType.Decimal:

                                TextBox _textDecField = (TextBox)itm.FindControl(f.surfaceFieldName);
                                if (_textDecField != null)
                                {
                                    // For currency fields the editor's wrapper div is toggled, the
                                    // opposite way from the label wrapper above, so only one of
                                    // the two wrappers is visible at a time.
                                    if (f.isCurrency && _textDecField.Parent.GetType() == typeof(HtmlGenericControl))
                                    {
                                        HtmlGenericControl lblDiv = (HtmlGenericControl)_textDecField.Parent;
                                        if (lblDiv != null)
                                        {
                                            if (editMode)
                                            {
                                                lblDiv.Attributes.Remove("class");
                                                lblDiv.Attributes.Add("class", "input-group");
                                            }
                                            else
                                            {
                                                lblDiv.Attributes.Remove("class");
                                                lblDiv.Attributes.Add("class", "input-group noShow");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (editMode)
                                        {
                                            _textDecField.RemoveCssClass("noShow");
                                        }
                                        else
                                        {
                                            _textDecField.AddCssClass("noShow");
                                        }
                                    }
                                }

                                break;

                            case FieldType.Lookup:

                                HtmlGenericControl divLook = (HtmlGenericControl)itm.FindControl("div" + f.surfaceFieldName);
                                DropDownList _ddlLook = (DropDownList)itm.FindControl(f.surfaceFieldName);
                                if (_ddlLook != null && divLook != null)
                                {
                                    if (editMode)
                                    {
                                        // Selects the option whose text equals the label's text.
                                        // ClearSelection runs first because a DropDownList cannot
                                        // have two selected items. If no option matches, the
                                        // current selection is kept.
                                        if ((_ddlLook.Items.FindByText(lbl.Text) != null))
                                        {
                                            _ddlLook.ClearSelection();
                                            _ddlLook.Items.FindByText(lbl.Text).Selected = true;

                                        }
                                        // Removing the whole class attribute shows the wrapper,
                                        // which drops any other classes it had.
                                        divLook.Attributes.Remove("class");
                                    }
                                    else
                                    {
                                        divLook.Attributes.Add("class", "noShow");
                                    }
                                }
                                break;

                            case FieldType.File:

                                break;

                            case FieldType.MultiSelect:

                                ListBox _lbField = (ListBox)itm.FindControl(f.surfaceFieldName);
                                if (_lbField != null)
                                {
                                    if (editMode)
                                    {
                                        // The label lists the chosen values separated by ';' and
                                        // each part is trimmed before matching. For example, "Red;
                                        // Blue" selects the items "Red" and "Blue".
                                        string[] splitResults = lbl.Text.Split(';');
                                        _lbField.ClearSelection();
                                        foreach (string text in splitResults)
                                        {
                                            foreach (ListItem item in _lbField.Items)
                                            {
                                                if (item.Text.Trim() == text.Trim()) item.Selected = true;
                                            }
                                        }
                                        // Uses Visible rather than a CSS class, so in view mode
                                        // the list box is not rendered at all.
                                        _lbField.Visible = true;
                                    }
                                    else
                                    {
                                        _lbField.Visible = false;
                                    }
                                }
                                break;

                            case FieldType.Date:

                                TextBox _txtDte = (TextBox)itm.FindControl(f.surfaceFieldName);

                                if (_txtDte != null)
                                {
                                    // The date box sits inside an "input-group date" wrapper, and
                                    // the wrapper's class is replaced so that its picker parts are
                                    // hidden or shown together with the box.
                                    HtmlGenericControl dateInput = (HtmlGenericControl)_txtDte.Parent;
                                    if (dateInput != null)
                                    {
                                        if (editMode)
                                        {
                                            dateInput.Attributes.Remove("class");
                                            dateInput.Attributes.Add("class", "input-group date");
                                        }
                                        else
                                        {
                                            dateInput.Attributes.Remove("class");
                                            dateInput.Attributes.Add("class", "input-group date noShow");
                                        }
                                    }
                                }
                                break;

                            case FieldType.Boolean:

                                // Compares the exact runtime type name to tell a server CheckBox
                                // from an HtmlInputCheckBox. The "lblchk" control is a second
                                // checkbox that shows the value read-only.
                                if ((itm.FindControl(f.surfaceFieldName) as System.Web.UI.Control).GetType().Name == "CheckBox")
                                {
                                    CheckBox _chk = (CheckBox)itm.FindControl(f.surfaceFieldName);
                                    CheckBox _chkLbl = (CheckBox)itm.FindControl("lblchk" + f.surfaceFieldName);

                                    if (_chk != null && _chkLbl != null)
                                    {
                                        if (editMode)
                                        {
                                            _chkLbl.AddCssClass("noShow");
                                            _chk.RemoveCssClass("noShow");
                                        }
                                        else
                                        {
                                            _chkLbl.RemoveCssClass("noShow");
                                            _chk.AddCssClass("noShow");
                                        }
                                    }
                                }
                                else if ((itm.FindControl(f.surfaceFieldName) as System.Web.UI.Control).GetType().Name == "HtmlInputCheckBox")
                                {
                                    HtmlInputCheckBox _chk = (HtmlInputCheckBox)itm.FindControl(f.surfaceFieldName);
                                    HtmlInputCheckBox _chkLbl = (HtmlInputCheckBox)itm.FindControl("lblchk" + f.surfaceFieldName);

                                    if (_chk != null && _chkLbl != null)
                                    {
                                        if (editMode)
                                        {
                                            // HtmlInputCheckBox has no CssClass, so the class
                                            // attribute is set or removed directly.
                                            _chkLbl.Attributes.Add("class", "noShow");
                                            _chk.Attributes.Remove("class");
                                        }
                                        else
                                        {
                                            _chk.Attributes.Add("class", "noShow");
                                            _chkLbl.Attributes.Remove("class");
                                        }
                                    }
                                }
                                break;

                            case FieldType.HtmlText:

                                TextBox _txtHtml = (TextBox)itm.FindControl(f.surfaceFieldName);
                                if (_txtHtml != null)
                                {
                                    if (editMode)
                                    {
                                        _txtHtml.RemoveCssClass("noShow");
                                    }
                                    else
                                    {
                                        _txtHtml.AddCssClass("noShow");
                                    }
                                }
                                break;

                            case FieldType.Link:

                                break;

                            case FieldType.HiddenField:

                                break;

                            case FieldType.String:

                                TextBox _txtInt = (TextBox)itm.FindControl(f.surfaceFieldName);
                                if (_txtInt != null)
                                {
                                    if (editMode)
                                    {
                                        _txtInt.RemoveCssClass("noShow");
                                    }
                                    else
                                    {
                                        _txtInt.AddCssClass("noShow");
                                    }
                                }
                                break;

                            case FieldType.DateTime:

                                // DateTime fields have no editor here, so the label is shown in
                                // both modes.
                                if (lbl != null)
                                    lbl.RemoveCssClass("noShow");
                                break;
                            // Handled the same way as Lookup: it preselects the option matching
                            // the label's text, then shows or hides the wrapper div.
                            case FieldType.WebService:

                                HtmlGenericControl divWeb = (HtmlGenericControl)itm.FindControl("div" + f.surfaceFieldName);
                                DropDownList _ddlWeb = (DropDownList)itm.FindControl(f.surfaceFieldName);
                                if (_ddlWeb != null && divWeb != null)
                                {
                                    if (editMode)
                                    {
                                        if ((_ddlWeb.Items.FindByText(lbl.Text) != null))
                                        {
                                            _ddlWeb.ClearSelection();
                                            _ddlWeb.Items.FindByText(lbl.Text).Selected = true;

                                        }
                                        divWeb.Attributes.Remove("class");
                                    }
                                    else
                                    {
                                        divWeb.Attributes.Add("class", "noShow");
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            framework_library.exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Acts only on the repeater row whose Edit link's CommandArgument equals itemId, and then
    /// calls SetRowMode for that row with a fresh list passed by reference. A CommandArgument that
    /// is not a number makes Int32.Parse throw, which leads to the error redirect.
    /// </summary>
    private void ToggleRowEdit(int itemId, oSurfaceItem item, bool editMode, RepeaterItem rptItem)
    {
        try
        {
            ArrayList chklist = new System.Collections.ArrayList();
            LinkButton lnkEdit = (LinkButton)rptItem.FindControl("lnkEdit");
            if (Int32.Parse(lnkEdit.CommandArgument) == itemId)
            {
                SetRowMode(rptItem, item, editMode, ref chklist);
            }
        }
        catch (Exception ex)
        {
            framework_library.exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
}
