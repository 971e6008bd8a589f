/*
 * Switches one repeater row of a surface grid between editing and display, and collects that row's
 * field values. It loads the surface's field definitions and all stored field-data rows for this
 * surface item, then toggles the header cells, this row's action links and the other rows' action
 * links through the "noShow" CSS class. For each field it filters the stored rows into a reusable
 * temp table. In edit mode it loads the stored value into the field's input control; in display
 * mode it reads the control back into an oSurfaceFieldData. In both modes it mirrors the value
 * into two labels and appends one record per field to the caller's surfaceData list. Any exception
 * goes to exception.HandleException, followed by a redirect to "/error".
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_view : framework_business.ISurfaceBase
{
    /// <summary>
    /// editMode true prepares the row for editing from stored data; false reads the posted controls
    /// into records. surfaceData is only appended to, never cleared, so the caller owns its
    /// contents across calls. A record is added for each field in both modes. In edit mode those
    /// records carry the stored values, or defaults for fields with no stored row, because only the
    /// ids are set on them.
    /// </summary>
    protected override void SetRowMode(RepeaterItem repeaterItem, oSurfaceItem surfaceItem, bool editMode, ref ArrayList surfaceData)
    {
        try
        {
            // Field definitions are fetched by this item's surfaceId. The order of fieldList fixes
            // the order in which records are appended to surfaceData.
            ArrayList fieldList = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", surfaceItem.surfaceId.ToString(), "sequence", "pal_", false);
            // Column names and values are passed as parallel comma-joined lists; surfaceId 7 and
            // recId 42 give "surfaceId,surfaceItemId" matched against "7,42". The result holds the
            // stored values of every field of this item, and the loop below splits them per field.
            DataTable surfaceTable = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", surfaceItem.surfaceId.ToString() + "," + surfaceItem.recId.ToString(), "recId", "pal_", false);

            DataTable surfaceTableTemp = new DataTable();
            // Clone copies only the schema, so the temp table starts empty but has the same
            // columns, which lets filtered rows be copied into it.
            surfaceTableTemp = surfaceTable.Clone();


            Label label = null;
            LinkButton lnkEdit = null;
            LinkButton lnkSave = null;
            LinkButton lnkDelete = null;
            LinkButton lnkCancel = null;
            LinkButton lnkView = null;

            lnkEdit = (LinkButton)repeaterItem.FindControl("lnkEdit");
            lnkSave = (LinkButton)repeaterItem.FindControl("lnkSaveRow");
            lnkDelete = (LinkButton)repeaterItem.FindControl("lnkRemove");
            lnkCancel = (LinkButton)repeaterItem.FindControl("lnkCancel");
            lnkView = (LinkButton)repeaterItem.FindControl("lnkView");
            // repeaterItem.Parent is the Repeater; the code expects its first child to be the
            // header item holding thEdit and thDelete. FindControl returns null when they are
            // absent, hence the null checks below.
            HtmlTableCell thEdit = (HtmlTableCell)repeaterItem.Parent.Controls[0].Controls[0].FindControl("thEdit");
            HtmlTableCell thDelete = (HtmlTableCell)repeaterItem.Parent.Controls[0].Controls[0].FindControl("thDelete");
            //those are in the header, and switch between Edit/Save and Cancel/Delete
            if (editMode == true)
            {
                // While editing, the header reads Save/Cancel and the row shows only its Save and
                // Cancel links; Edit, Delete and View are hidden.
                if (thEdit != null)
                    thEdit.InnerText = "Save";
                if (thDelete != null)
                    thDelete.InnerText = "Cancel";

                if (label != null)
                    label.AddCssClass("noShow");
                if (lnkEdit != null)
                    lnkEdit.AddCssClass("noShow");
                if (lnkSave != null)
                    lnkSave.RemoveCssClass("noShow");
                if (lnkDelete != null)
                    lnkDelete.AddCssClass("noShow");
                if (lnkCancel != null)
                    lnkCancel.RemoveCssClass("noShow");
                if (lnkView != null)
                    lnkView.AddCssClass("noShow");

            }
            else
            {
                // Back in display mode, the header and links return to Edit/Delete with View
                // shown, and Save/Cancel hidden.
                if (thEdit != null)
                    thEdit.InnerText = "Edit";
                if (thDelete != null)
                    thDelete.InnerText = "Delete";

                if (label != null)
                    label.RemoveCssClass("noShow");
                if (lnkEdit != null)
                    lnkEdit.RemoveCssClass("noShow");
                if (lnkSave != null)
                    lnkSave.AddCssClass("noShow");
                if (lnkDelete != null)
                    lnkDelete.RemoveCssClass("noShow");
                if (lnkCancel != null)
                    lnkCancel.AddCssClass("noShow");
                if (lnkView != null)
                    lnkView.RemoveCssClass("noShow");

            }
            
            //here we go thru the other rows in the repeater to switch their controls between Edit/Save and Cancel/Delete
            foreach (RepeaterItem innerRepeaterItem in ((Repeater)repeaterItem.Parent).Items)
            {
                // Items are compared by reference so the current row is skipped. Every other row
                // has Edit, Delete and View hidden during editing and shown again afterwards, so
                // only the edited row offers actions.
                if (innerRepeaterItem != repeaterItem)
                {
                    LinkButton lnkEditRow = null;
                    LinkButton lnkDeleteRow = null;
                    LinkButton lnkViewRow = null;

                    lnkEditRow = (LinkButton)innerRepeaterItem.FindControl("lnkEdit");
                    lnkDeleteRow = (LinkButton)innerRepeaterItem.FindControl("lnkRemove");
                    lnkViewRow = (LinkButton)innerRepeaterItem.FindControl("lnkView");
                    if (editMode == true)
                    {
                        if (lnkEditRow != null)
                            lnkEditRow.AddCssClass("noShow");
                        if (lnkDeleteRow != null)
                            lnkDeleteRow.AddCssClass("noShow");
                        if (lnkViewRow != null)
                            lnkViewRow.AddCssClass("noShow");
                    }
                    else
                    {
                        if (lnkEditRow != null)
                            lnkEditRow.RemoveCssClass("noShow");
                        if (lnkDeleteRow != null)
                            lnkDeleteRow.RemoveCssClass("noShow");
                        if (lnkViewRow != null)
                            lnkViewRow.RemoveCssClass("noShow");
                    }
                }
            }



            foreach (oSurfaceField field in fieldList)
            {
                // The temp table is reused for every field. Clearing it first keeps rows from the
                // previous field from being read as this field's value through Rows[0].
                surfaceTableTemp.Clear();
                // Keeps only the stored rows whose surfaceFieldID equals this field's recId.
                var tableFilter = from enVal in surfaceTable.AsEnumerable()
                                  where enVal.Field<int>("surfaceFieldID") == field.recId
                                  select enVal;
                // OverwriteChanges loads the copied rows as unchanged, so later reads of Rows[0]
                // see the stored values.
                tableFilter.CopyToDataTable(surfaceTableTemp, LoadOption.OverwriteChanges);

                // The loop walks a list converted from surfaceTableTemp, so it yields one
                // oSurfaceFieldData per stored row of this field, or a single new one when the
                // field has no stored row. The break at the end of the body
                // means only the first of those rows is used.
                ArrayList fieldDataList = utils.ConvertDataTableToList(surfaceTableTemp, typeof(oSurfaceFieldData));
                if (fieldDataList.Count == 0)
                    fieldDataList.Add(new oSurfaceFieldData());
                foreach (oSurfaceFieldData surfaceFieldData in fieldDataList)
                {
                    #region Section_Variables_Fields
                    // These ids tie a newly created record to its field, surface and item. Stored
                    // records get the same values they already match.
                    surfaceFieldData.surfaceFieldID = field.recId;
                    surfaceFieldData.surfaceId = surfaceItem.surfaceId;
                    surfaceFieldData.surfaceItemId = surfaceItem.recId;

                    // The "lbl"+name label is the field's display text. It is shown in display
                    // mode and hidden while editing. It is the same control fetched again as
                    // lblToReplicate below.
                    label = (Label)repeaterItem.FindControl("lbl" + field.surfaceFieldName);
                    if (editMode == false)
                    {
                        if (label != null)
                            label.RemoveCssClass("noShow");

                    }
                    else
                    {
                        if (label != null)
                            label.AddCssClass("noShow");
                    }

                    // A field is handled only when it is an active grid field whose type id is
                    // outside the listed set, or when it is named "ParentSurfaceItemId" regardless
                    // of those flags. For example, an active grid field of type 3 is handled,
                    // while a type 2 field skips the switch but still gets its record appended
                    // below.
                    if ((field.isGrid == true && field.isActive == true &&
                         field.surfaceFieldTypeId != 1
                        && field.surfaceFieldTypeId != 2
                        && field.surfaceFieldTypeId != 16
                        && field.surfaceFieldTypeId != 12
                        && field.surfaceFieldTypeId != 10
                        && field.surfaceFieldTypeId != 24
                        && field.surfaceFieldTypeId != 18
                        && field.surfaceFieldTypeId != 28
                        && field.surfaceFieldTypeId != 22
                        && field.surfaceFieldTypeId != 14
                        && field.surfaceFieldTypeId != 11
                        && field.surfaceFieldTypeId != 29
                        && field.surfaceFieldTypeId != 23
                        && field.surfaceFieldTypeId != 21
                        && field.surfaceFieldTypeId != 19
                        && field.surfaceFieldTypeId != 13
                        && field.surfaceFieldTypeId != 27)
                        || field.surfaceFieldName == "ParentSurfaceItemId")
                    {
                        // The cases assign to both labels without null checks, so a row template
                        // that has a handled field's input control is expected to contain both
                        // "lblToSort"+name and "lbl"+name.
                        Label lblToSort = (Label)repeaterItem.FindControl("lblToSort" + field.surfaceFieldName);
                        Label lblToReplicate = (Label)repeaterItem.FindControl("lbl" + field.surfaceFieldName);
                    #endregion

                        // The id is converted to the enum and cast back to int, so the switch
                        // matches plain numbers. Ids with no named enum member still convert and
                        // simply match no case.
                        pNums.FieldType ln = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), field.surfaceFieldTypeId);
                        #region "Switch"
                        switch ((int)ln)
                        {
                            // Text field: while editing, the value comes from
                            // surfaceFieldValueChar of the first stored row, or is empty when
                            // there is none. In display mode the typed text becomes the record's
                            // surfaceFieldValueChar.
                            case 3:
                                TextBox textVal = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);
                                if (textVal != null)
                                {
                                    if (editMode == true)
                                    {
                                        textVal.RemoveCssClass("noShow");
                                        string fieldVal = string.Empty;

                                        if (surfaceTableTemp.Rows.Count > 0)
                                            fieldVal = surfaceTableTemp.Rows[0]["surfaceFieldValueChar"].ToString();

                                        textVal.Text = fieldVal;
                                        // Label.Text renders unencoded, so the value is
                                        // HTML-encoded first; "a<b" is shown as "a&lt;b".
                                        lblToReplicate.Text = HttpUtility.HtmlEncode(fieldVal);
                                        lblToSort.Text = HttpUtility.HtmlEncode(fieldVal);
                                    }
                                    else
                                    {
                                        textVal.AddCssClass("noShow");
                                        surfaceFieldData.surfaceFieldValueChar = textVal.Text;
                                        lblToReplicate.Text = HttpUtility.HtmlEncode(surfaceFieldData.surfaceFieldValueChar);
                                        lblToSort.Text = HttpUtility.HtmlEncode(surfaceFieldData.surfaceFieldValueChar);
                                    }
                                }
                                break;
                            // Whole-number field: the stored surfaceFieldValueNum is shown as-is
                            // while editing.
                            case 4:
                                TextBox numVal = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);
                                if (numVal != null)
                                {
                                    if (editMode == true)
                                    {
                                        numVal.RemoveCssClass("noShow");
                                        string fieldVal = string.Empty;

                                        if (surfaceTableTemp.Rows.Count > 0)
                                            fieldVal = surfaceTableTemp.Rows[0]["surfaceFieldValueNum"].ToString();

                                        numVal.Text = fieldVal;
                                        lblToReplicate.Text = fieldVal;
                                        lblToSort.Text = fieldVal;
                                    }
                                    else
                                    {
                                        numVal.AddCssClass("noShow");
                                        int intTxt = 0;
                                        // A failed parse leaves 0, so "12a" or "12.5" is saved as
                                        // 0 and both labels show "0".
                                        int.TryParse(numVal.Text, out intTxt);
                                        surfaceFieldData.surfaceFieldValueNum = intTxt;

                                        lblToReplicate.Text = surfaceFieldData.surfaceFieldValueNum.ToString();
                                        lblToSort.Text = surfaceFieldData.surfaceFieldValueNum.ToString();
                                    }
                                }
                                break;
                            // Decimal field: the stored surfaceFieldValueDecimal text is shown
                            // unformatted while editing.
                            case 5:
                                TextBox decimalVal = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);
                                if (decimalVal != null)
                                {
                                    if (editMode == true)
                                    {
                                        decimalVal.RemoveCssClass("noShow");

                                        string fieldVal = string.Empty;

                                        if (surfaceTableTemp.Rows.Count > 0)
                                            fieldVal = surfaceTableTemp.Rows[0]["surfaceFieldValueDecimal"].ToString();

                                        decimalVal.Text = fieldVal;
                                        lblToReplicate.Text = fieldVal;
                                        lblToSort.Text = fieldVal;
                                    }
                                    else
                                    {

                                        decimalVal.AddCssClass("noShow");
                                        decimal decTxt = 0;
                                        // TryParse uses the current culture's number format. A
                                        // failed parse stores 0.
                                        decimal.TryParse(decimalVal.Text, out decTxt);
                                        surfaceFieldData.surfaceFieldValueDecimal = decTxt;

                                        // In display mode both labels get
                                        // utils.returnFormattedDecimal's rendering of the saved
                                        // value, rather than the raw typed text.
                                        lblToReplicate.Text = utils.returnFormattedDecimal(Convert.ToString(surfaceFieldData.surfaceFieldValueDecimal), false);


                                        lblToSort.Text = utils.returnFormattedDecimal(Convert.ToString(surfaceFieldData.surfaceFieldValueDecimal), false);

                                    }
                                }

                                break;
                            // Lookup field: the dropdown holds surfaceFieldLookupID values, and
                            // the labels show the selected item's text rather than its id.
                            case 6:
                                DropDownList dropDownVal = (DropDownList)repeaterItem.FindControl(field.surfaceFieldName);

                                if (dropDownVal != null)
                                {

                                    if (editMode == true)
                                    {
                                        dropDownVal.RemoveCssClass("noShow");
                                        string fieldVal = string.Empty;

                                        if (surfaceTableTemp.Rows.Count > 0)
                                            fieldVal = surfaceTableTemp.Rows[0]["surfaceFieldLookupID"].ToString();
                                        // The stored id is selected only if the dropdown has an
                                        // item with that value. Otherwise the dropdown's current
                                        // selection is left in place.
                                        if (dropDownVal.Items.FindByValue(fieldVal) != null)
                                            dropDownVal.SelectedValue = fieldVal;

                                        lblToReplicate.Text = HttpUtility.HtmlEncode(dropDownVal.SelectedItem.Text);
                                        lblToSort.Text = HttpUtility.HtmlEncode(dropDownVal.SelectedItem.Text);
                                    }
                                    else
                                    {
                                        dropDownVal.AddCssClass("noShow");
                                        int intTxt = 0;
                                        // A non-numeric selected value parses to 0, so 0 is saved
                                        // as the lookup id.
                                        int.TryParse(dropDownVal.SelectedValue, out intTxt);
                                        surfaceFieldData.surfaceFieldLookupID = intTxt;

                                        lblToReplicate.Text = HttpUtility.HtmlEncode(dropDownVal.SelectedItem.Text);
                                        lblToSort.Text = HttpUtility.HtmlEncode(dropDownVal.SelectedItem.Text);
                                    }
                                }
                                break;

                            // List field: the stored table is not read here. The selection is
                            // rebuilt from the label's current text, and display mode writes
                            // nothing to the record or the labels.
                            case 30:
                                ListBox listBoxVal = (ListBox)repeaterItem.FindControl(field.surfaceFieldName);

                                if (listBoxVal != null)
                                {

                                    if (editMode == true)
                                    {
                                        string fieldVal = lblToReplicate.Text;
                                        listBoxVal.ClearSelection();
                                        // The label text is split on ';', and each item whose
                                        // trimmed text equals a trimmed part is selected. "A; B"
                                        // selects items "A" and "B"; parts with no matching item
                                        // are ignored.
                                        foreach (string strtest in fieldVal.Split(';'))
                                        {
                                            foreach (ListItem listItem in listBoxVal.Items)
                                            {

                                                if (listItem.Text.Trim() == strtest.Trim())
                                                    listItem.Selected = true;
                                            }
                                        }

                                        // Visible is used here instead of the noShow class, so a
                                        // hidden listbox is not rendered at all.
                                        listBoxVal.Visible = true;
                                    }
                                    else
                                    {

                                        listBoxVal.Visible = false;

                                    }
                                }

                                break;
                            // Date field: edited and displayed as text in day/month/year form.
                            case 7:
                                TextBox textDateVal = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);

                                if (textDateVal != null)
                                {

                                    if (editMode == true)
                                    {
                                        textDateVal.RemoveCssClass("noShow");
                                        string fieldVal = string.Empty;

                                        if (surfaceTableTemp.Rows.Count > 0)
                                            fieldVal = Convert.ToDateTime(surfaceTableTemp.Rows[0]["surfaceFieldValueDate"].ToString()).ToString("dd/MM/yyyy");


                                        textDateVal.Text = fieldVal;
                                        lblToReplicate.Text = fieldVal;
                                        lblToSort.Text = fieldVal;
                                    }
                                    else
                                    {
                                        textDateVal.AddCssClass("noShow");
                                        // An empty textbox skips the assignment, so the record
                                        // keeps its existing date and the labels keep their
                                        // previous text.
                                        if (textDateVal.Text != string.Empty)
                                        {
                                            surfaceFieldData.surfaceFieldValueDate = utils.formatStringToDate(textDateVal.Text);
                                            lblToReplicate.Text = surfaceFieldData.surfaceFieldValueDate.ToString("dd/MM/yyyy");
                                            lblToSort.Text = surfaceFieldData.surfaceFieldValueDate.ToString("dd/MM/yyyy");
                                        }
                                    }
                                }
                                break;
                            // The control's runtime type name decides between a WebForms CheckBox
                            // and an HtmlInputCheckBox. The exact-name comparison means a derived
                            // type matches neither branch. Each branch pairs the input with an
                            // "lblchk"+name checkbox of the same type that mirrors the value for
                            // display.
                            case 8: //bool

                                if (repeaterItem.FindControl(field.surfaceFieldName).GetType().Name == "CheckBox")
                                {
                                    CheckBox check = (CheckBox)repeaterItem.FindControl(field.surfaceFieldName);
                                    CheckBox check2 = (CheckBox)repeaterItem.FindControl("lblchk" + field.surfaceFieldName);

                                    if (check != null && check2 != null)
                                    {
                                        // Only the editable checkbox is rendered during editing.
                                        // Its Checked state is still read below in display mode,
                                        // because setting Visible does not change Checked.
                                        check.Visible = editMode;
                                        if (editMode == true)
                                        {
                                            check2.AddCssClass("noShow");
                                            check.RemoveCssClass("noShow");
                                            bool fieldVal = false;

                                            if (surfaceTableTemp.Rows.Count > 0)
                                                fieldVal = Convert.ToBoolean(surfaceTableTemp.Rows[0]["surfaceFieldValueBool"].ToString());
                                            check.Checked = fieldVal;
                                            check2.Checked = fieldVal;

                                            // lblToSort gets "Yes" or "No". lblToReplicate is not
                                            // touched for this type.
                                            if (fieldVal == true)
                                                lblToSort.Text = "Yes";
                                            else
                                                lblToSort.Text = "No";
                                        }
                                        else
                                        {
                                            check2.RemoveCssClass("noShow");
                                            check.AddCssClass("noShow");

                                            surfaceFieldData.surfaceFieldValueBool = check.Checked;
                                            check2.Checked = check.Checked;
                                            if (surfaceFieldData.surfaceFieldValueBool == true)
                                                lblToSort.Text = "Yes";
                                            else
                                                lblToSort.Text = "No";

                                        }
                                    }
                                }                                
                                else if (repeaterItem.FindControl(field.surfaceFieldName).GetType().Name == "HtmlInputCheckBox")
                                {


                                    HtmlInputCheckBox check = (HtmlInputCheckBox)repeaterItem.FindControl(field.surfaceFieldName);
                                    HtmlInputCheckBox check2 = (HtmlInputCheckBox)repeaterItem.FindControl("lblchk" + field.surfaceFieldName);

                                    if (check != null && check2 != null)
                                    {
                                        check.Visible = editMode;
                                        if (editMode == true)
                                        {
                                            // HtmlInputCheckBox has no CssClass property, so the
                                            // whole class attribute is set or removed; any other
                                            // class on these inputs is dropped.
                                            check2.Attributes.Add("class", "noShow");
                                            check.Attributes.Remove("class");

                                            bool fieldVal = false;

                                            if (surfaceTableTemp.Rows.Count > 0)
                                                fieldVal = Convert.ToBoolean(surfaceTableTemp.Rows[0]["surfaceFieldValueBool"].ToString());
                                            check.Checked = fieldVal;
                                            check2.Checked = fieldVal;

                                            if (fieldVal == true)
                                                lblToSort.Text = "Yes";
                                            else
                                                lblToSort.Text = "No";
                                        }
                                        else
                                        {
                                            check2.Attributes.Remove("class");
                                            check.Attributes.Add("class", "noShow");

                                            surfaceFieldData.surfaceFieldValueBool = check.Checked;
                                            check2.Checked = check.Checked;
                                            if (surfaceFieldData.surfaceFieldValueBool == true)
                                                lblToSort.Text = "Yes";
                                            else
                                                lblToSort.Text = "No";

                                        }
                                    }
                                }
                                break;
           
                            // Types 11 and 19 leave the controls and labels untouched; their
                            // record is still appended below.
                            case 11:
                                break;
                            case 19:
                                break;
                            // Textarea field stored in surfaceFieldValueChar, handled like the
                            // text case but through the control's Value and raw class attribute.
                            case 20: //textarea

                                HtmlTextArea txtVal = (HtmlTextArea)repeaterItem.FindControl(field.surfaceFieldName);
                                if (txtVal != null)
                                {
                                    if (editMode == true)
                                    {
                                        // The "noShow" substring is removed from the class
                                        // attribute, keeping any other classes. The Replace works
                                        // on raw text, so a class containing that substring is
                                        // also altered.
                                        txtVal.Attributes["class"] = (txtVal.Attributes["class"] ?? string.Empty).Replace("noShow", "");
                                        string fieldVal = string.Empty;

                                        if (surfaceTableTemp.Rows.Count > 0)
                                            fieldVal = surfaceTableTemp.Rows[0]["surfaceFieldValueChar"].ToString();

                                        txtVal.Value = fieldVal;
                                        lblToReplicate.Text = HttpUtility.HtmlEncode(fieldVal);
                                        lblToSort.Text = HttpUtility.HtmlEncode(fieldVal);
                                    }
                                    else
                                    {
                                        // Attributes.Add sets the class value to "noShow",
                                        // replacing any classes the textarea had.
                                        txtVal.Attributes.Add("class", "noShow");
                                        surfaceFieldData.surfaceFieldValueChar = txtVal.Value;

                                        lblToReplicate.Text = HttpUtility.HtmlEncode(surfaceFieldData.surfaceFieldValueChar);
                                        lblToSort.Text = HttpUtility.HtmlEncode(surfaceFieldData.surfaceFieldValueChar);
                                    }
                                }
                                break;

                        }
                        #endregion
                    }

                    // Reached for every field in both modes, whether or not the type filter above
                    // handled it, so surfaceData gets one record per field definition.
                    surfaceData.Add(surfaceFieldData);
                // This break leaves the inner loop after the first stored record, so each field
                // adds one entry to surfaceData. If a field has no stored record for this
                // item, a new empty record is used, so a value typed into it is still kept.
                break;
                }
            }

        }
        catch (Exception ex)
        {
            // The error is passed on with this method's name and the session user. Redirect with
            // endResponse false does not stop the current request, so the page lifecycle continues
            // and the redirect is issued when the response completes.
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
}
