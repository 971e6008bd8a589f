/*
 * Switches one row of a surface repeater between edit and display, and in display mode reads the
 * entered values back into field-data objects. It loads the surface's field definitions and the
 * row's stored values, relabels the header cells and toggles the row's action links. While this
 * row is in edit, it hides the action links of every other row. For each field it filters the
 * stored rows into a scratch table, builds one oSurfaceFieldData and, if the field qualifies,
 * branches on its type. Edit mode copies the stored value into the input and labels; display mode
 * parses the input into the object and refreshes the labels. Each field then adds one object to
 * the caller's surfaceData list.
 */
using System;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;
using System.Linq;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using System.Collections.Generic;
using System.Reflection;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    #region Private Methods

    /// <summary>
    /// Puts repeaterItem into edit mode when editMode is true, otherwise into display mode.
    /// surfaceItem supplies the surfaceId and recId used to load fields and stored values and to
    /// stamp each object. In display mode the objects added to surfaceData carry the values read
    /// from the row's controls. In edit mode they carry the stored values unchanged, so the caller
    /// gets one object per field either way.
    /// </summary>
    private void SetRowMode(RepeaterItem repeaterItem, oSurfaceItem surfaceItem, bool editMode, ref ArrayList surfaceData)
    {
        // Any failure in loading or control handling is logged with the current user from Session
        // and sends the browser to the error page. Objects added to surfaceData before the failure
        // stay in the list.
        try
        {
            //Get Surface Items
            ArrayList surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", surfaceItem.surfaceId.ToString(), "sequence", "pal_", false);
            //Get Surface Item Data
            DataTable surfaceItemDataTable = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", surfaceItem.surfaceId + "," + surfaceItem.recId, "recId", "pal_", false);
            //Get Setup
            oSetup objSetup = handler.ReturnSetup(false);
            //Get Data Table
            DataTable dt = new DataTable();
            // Clone copies only the column schema, so dt can hold one field's rows at a time with
            // the same columns as the full item table that the per-field filter copies from.
            dt = surfaceItemDataTable.Clone();
            //Control Reference
            Label lblControl = null;
            LinkButton lnkEdit = null;
            LinkButton lnkSave = null;
            LinkButton lnkRemove = null;
            LinkButton lnkCancel = null;
            LinkButton lnkView = null;
            // FindControl returns null when the row template has no control with that id, so every
            // use of these links below is guarded by a null check.
            lnkEdit = (LinkButton)repeaterItem.FindControl("lnkEdit");
            lnkSave = (LinkButton)repeaterItem.FindControl("lnkSaveRow");
            lnkRemove = (LinkButton)repeaterItem.FindControl("lnkRemove");
            lnkCancel = (LinkButton)repeaterItem.FindControl("lnkCancel");
            lnkView = (LinkButton)repeaterItem.FindControl("lnkView");

            // The repeater's first child item is taken as the header, and the Edit and Delete
            // column headings are found inside it. A missing heading is skipped, not treated as an
            // error.
            HtmlTableCell hdrEdit = (HtmlTableCell)repeaterItem.Parent.Controls[0].Controls[0].FindControl("thEdit");
            HtmlTableCell hdrDelete = (HtmlTableCell)repeaterItem.Parent.Controls[0].Controls[0].FindControl("thDelete");
            // In edit mode the header columns read Save and Cancel, so the same two columns serve
            // as the row's commit and abandon actions.
            if (editMode)
            {
                //Header
                if (hdrEdit != null) hdrEdit.InnerText = "Save";
                if (hdrDelete != null) hdrDelete.InnerText = "Cancel";
                //Update Links
                if (lblControl != null) lblControl.AddCssClass("noShow");
                // The links stay in the control tree in both modes and are shown or hidden only
                // through the noShow class. Edit hides Edit, Remove and View and shows Save and
                // Cancel; display mode below does the reverse.
                if (lnkEdit != null) lnkEdit.AddCssClass("noShow");
                if (lnkSave != null) lnkSave.RemoveCssClass("noShow");
                if (lnkRemove != null) lnkRemove.AddCssClass("noShow");
                if (lnkCancel != null) lnkCancel.RemoveCssClass("noShow");
                if (lnkView != null) lnkView.AddCssClass("noShow");


                // When the setup code matches this value, the shared form button panel is hidden
                // while a row is in edit. Update re-renders the upButtons update panel in the
                // current partial postback, so the browser receives the change without a full page
                // refresh.
                if (objSetup.code == "STUD-1")
                {
                    pnlFormButtons.Visible = false;

                    upButtons.Update();
                }


            }
            else
            {
                //Header
                if (hdrEdit != null) hdrEdit.InnerText = "Edit";
                if (hdrDelete != null) hdrDelete.InnerText = "Delete";
                //Update Links
                if (lblControl != null) lblControl.RemoveCssClass("noShow");
                if (lnkEdit != null) lnkEdit.RemoveCssClass("noShow");
                if (lnkSave != null) lnkSave.AddCssClass("noShow");
                if (lnkRemove != null) lnkRemove.RemoveCssClass("noShow");
                if (lnkCancel != null) lnkCancel.AddCssClass("noShow");
                if (lnkView != null) lnkView.RemoveCssClass("noShow");

                // Leaving edit mode restores the shared form button panel under the same setup
                // code, and refreshes its update panel again so the browser sees it.
                if (objSetup.code == "STUD-1")
                {
                    pnlFormButtons.Visible = true;

                    upButtons.Update();
                }
            }

            //Auto enable / disable buttons
            foreach (RepeaterItem rptItem in ((Repeater)repeaterItem.Parent).Items)
            {
                // The row being switched is skipped because its links were already set above.
                // Every other row in the same repeater is changed here.
                if (rptItem != repeaterItem)
                {
                    LinkButton LombtnEdit = (LinkButton)rptItem.FindControl("lnkEdit");
                    LinkButton LombtnRemove = (LinkButton)rptItem.FindControl("lnkRemove");
                    LinkButton LombtnLink = (LinkButton)rptItem.FindControl("lnkView");
                    //Enable / Disable button
                    if (editMode)
                    {
                        // While one row is in edit, the other rows lose their Edit, Remove and
                        // View links, so no second row can be opened or removed until this one
                        // leaves edit mode.
                        if (LombtnEdit != null) LombtnEdit.AddCssClass("noShow");
                        if (LombtnRemove != null) LombtnRemove.AddCssClass("noShow");
                        if (LombtnLink != null) LombtnLink.AddCssClass("noShow");
                    }
                    else
                    {
                        // Display mode shows the other rows' links again. The loop does not track
                        // which rows were hidden before, so it shows them on every row.
                        if (LombtnEdit != null) LombtnEdit.RemoveCssClass("noShow");
                        if (LombtnRemove != null) LombtnRemove.RemoveCssClass("noShow");
                        if (LombtnLink != null) LombtnLink.RemoveCssClass("noShow");
                    }
                }
            }

            //Loop Fields
            foreach (oSurfaceField field in surfaceFields)
            {
                //Get Field Data
                dt.Clear();
                // dt was cleared just above, so it receives only this field's stored rows. Without
                // the Clear, rows copied for earlier fields would build up and dt.Rows[0] would
                // return another field's value.
                var selRows = from enVal in surfaceItemDataTable.AsEnumerable()
                              where enVal.Field<int>("surfaceFieldID") == field.recId
                              select enVal;
                // If no rows match, dt stays empty and a single new record stands for this field,
                // so a value typed into it is still added to surfaceData.
                selRows.CopyToDataTable(dt, LoadOption.OverwriteChanges);
                // The filtered rows are mapped onto oSurfaceFieldData objects, so each object
                // starts with the stored values of its row before any control is read.
                ArrayList fieldDataList = utils.ConvertDataTableToList(dt, typeof(oSurfaceFieldData));
                if (fieldDataList.Count == 0)
                    fieldDataList.Add(new oSurfaceFieldData());
                foreach (oSurfaceFieldData surfaceField in fieldDataList)
                {
                    // The field, surface and item ids are stamped on every object, including a
                    // blank one created when nothing is stored, so the entry added to surfaceData
                    // always points at its field and row.
                    surfaceField.surfaceFieldID = field.recId;
                    surfaceField.surfaceId = surfaceItem.surfaceId;
                    surfaceField.surfaceItemId = surfaceItem.recId;
                    //Find Label Control
                    lblControl = (Label)repeaterItem.FindControl("lbl" + field.surfaceFieldName);
                    //Hide and Show Control
                    if (editMode)
                    {
                        if (lblControl != null) lblControl.AddCssClass("noShow");
                    }
                    else
                    {
                        if (lblControl != null) lblControl.RemoveCssClass("noShow");
                    }
                    //Get Field Value
                    if (field.isGrid == true && field.isActive == true && field.surfaceFieldTypeId != 1 && field.surfaceFieldTypeId != 2
                        && field.surfaceFieldTypeId != pNums.FieldType.CONTROLUPDATE.GetHashCode() && field.surfaceFieldTypeId != pNums.FieldType.PARAGRAPH.GetHashCode()
                        && field.surfaceFieldTypeId != pNums.FieldType.TEXTAREA.GetHashCode() && field.surfaceFieldTypeId != 24
                        && field.surfaceFieldTypeId != 18 && field.surfaceFieldTypeId != 28
                        && field.surfaceFieldTypeId != 22 && field.surfaceFieldTypeId != pNums.FieldType.FILEBROWSER.GetHashCode()
                        && field.surfaceFieldTypeId != pNums.FieldType.HIDDEN.GetHashCode() && field.surfaceFieldTypeId != 29
                        && field.surfaceFieldTypeId != 23 && field.surfaceFieldTypeId != 21
                        && field.surfaceFieldTypeId != pNums.FieldType.TEXTREADONLY.GetHashCode() && field.surfaceFieldTypeId != pNums.FieldType.LINK.GetHashCode()
                        && field.surfaceFieldTypeId != 27 ||
                        field.surfaceFieldName == "ParentSurfaceItemId")
                    {
                        // Reached when the field is active, marked for the grid and its type id is
                        // not in the excluded list, or, because && binds tighter than ||, whenever
                        // the field is named ParentSurfaceItemId, whatever its flags or type.
                        // Other fields skip the switch and keep their stored values.
                        Label lblSort = (Label)repeaterItem.FindControl("lblToSort" + field.surfaceFieldName);
                        Label lblText = (Label)repeaterItem.FindControl("lbl" + field.surfaceFieldName);
                        // The type id is cast to the enum without checking it. An id with no
                        // matching case falls through the switch and leaves the controls and
                        // object as they are.
                        pNums.FieldType fieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), field.surfaceFieldTypeId);
                        switch (fieldType)
                        {
                            // Radio values are kept in a TextBox named after the field and stored
                            // as text in surfaceFieldValueChar.
                            case pNums.FieldType.RADIO:
                                TextBox tbc = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);
                                //set mode
                                if (tbc != null)
                                {
                                    if (editMode)
                                    {
                                        tbc.RemoveCssClass("noShow");
                                        //get value
                                        string divValueChar = string.Empty;
                                        string valEmailCC = string.Empty;
                                        if (dt.Rows.Count > 0) divValueChar = dt.Rows[0]["surfaceFieldValueChar"].ToString();
                                        // Splitting on commas, reversing and removing duplicates
                                        // leaves the last comma-separated segment at index 0. For
                                        // example, "A,B,A" splits to A,B,A, reverses to A,B,A and
                                        // becomes A,B, so vals[0] is A. An empty value gives a
                                        // single empty segment. The same rule is used for every
                                        // text read below.
                                        List<string> vals = divValueChar.Split(',').Reverse().Distinct().ToList<string>();
                                        if (vals.Count > 0)
                                        {
                                            valEmailCC = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                        }
                                        //assgin valu
                                        tbc.Text = valEmailCC;
                                        // The labels are HTML-encoded, so stored text is shown
                                        // literally in the display cell and the sort label rather
                                        // than being read as markup.
                                        lblText.Text = HttpUtility.HtmlEncode(valEmailCC);
                                        lblSort.Text = HttpUtility.HtmlEncode(valEmailCC);
                                    }
                                    else
                                    {
                                        // Display mode takes the last comma-separated segment of
                                        // the posted text as the stored value. For example, a text
                                        // of "yes,no" is stored as "no".
                                        tbc.AddCssClass("noShow");
                                        //Set value
                                        List<string> vals = tbc.Text.Split(',').Reverse().Distinct().ToList<string>();
                                        if (vals.Count > 0)
                                        {
                                            surfaceField.surfaceFieldValueChar = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                        }
                                        else
                                        {
                                            surfaceField.surfaceFieldValueChar = string.Empty;
                                        }
                                        lblText.Text = HttpUtility.HtmlEncode(surfaceField.surfaceFieldValueChar);
                                        lblSort.Text = HttpUtility.HtmlEncode(surfaceField.surfaceFieldValueChar);
                                    }

                                }
                                break;
                            case pNums.FieldType.NUMBER:
                                TextBox tbn = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);
                                //set mode
                                if (tbn != null)
                                {
                                    if (editMode)
                                    {
                                        tbn.RemoveCssClass("noShow");
                                        //get value
                                        string divValueNumber = string.Empty;
                                        // A null stored number converts to an empty string, so the
                                        // input and labels start blank rather than showing 0.
                                        if (dt.Rows.Count > 0) divValueNumber = dt.Rows[0]["surfaceFieldValueNum"].ToString();
                                        tbn.Text = divValueNumber;
                                        lblText.Text = divValueNumber;
                                        lblSort.Text = divValueNumber;
                                    }
                                    else
                                    {
                                        tbn.AddCssClass("noShow");
                                        //Set value
                                        int setNumber = 0;
                                        // Only the last comma-separated segment is parsed, and any
                                        // failure leaves 0. For example, "3,7" stores 7, while
                                        // "12.5" or an empty box stores 0, and the labels then
                                        // show 0.
                                        List<string> vals = tbn.Text.Split(',').Reverse().Distinct().ToList<string>();
                                        if (vals.Count > 0)
                                        {
                                            int.TryParse(vals[0].Replace(",,,,", "").Replace(",,,,,", ""), out setNumber);
                                        }
                                        surfaceField.surfaceFieldValueNum = setNumber;
                                        lblText.Text = surfaceField.surfaceFieldValueNum.ToString();
                                        lblSort.Text = surfaceField.surfaceFieldValueNum.ToString();
                                    }
                                }
                                break;
                            case pNums.FieldType.CURRENCY:
                                TextBox tbcur = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);
                                if (tbcur != null)
                                {
                                    // Currency fields whose input sits directly inside a generic
                                    // HTML element switch the wrapper elements of the input and of
                                    // the display label instead of the input itself. Any other
                                    // layout uses the plain noShow path further down.
                                    if (field.isCurrency == true && tbcur.Parent.GetType() == typeof(HtmlGenericControl))
                                    {
                                        HtmlGenericControl divInput = (HtmlGenericControl)tbcur.Parent;
                                        HtmlGenericControl divValue = (HtmlGenericControl)lblText.Parent;
                                        //set mode
                                        if (divInput != null && divValue != null)
                                        {
                                            if (editMode)
                                            {
                                                // Removing and then adding the class attribute
                                                // replaces it entirely, so the input wrapper gets
                                                // only input-group and the value wrapper gets
                                                // input-group noShow, with any earlier classes
                                                // dropped.
                                                divInput.Attributes.Remove("class");
                                                divInput.Attributes.Add("class", "input-group");
                                                divValue.Attributes.Remove("class");
                                                divValue.Attributes.Add("class", "input-group noShow");
                                                //get value
                                                string divValueDecimal = string.Empty;
                                                string valDecimal = string.Empty;
                                                if (dt.Rows.Count > 0) divValueDecimal = dt.Rows[0]["surfaceFieldValueDecimal"].ToString();
                                                List<string> vals = divValueDecimal.Split(',').Reverse().Distinct().ToList<string>();
                                                if (vals.Count > 0)
                                                {
                                                    valDecimal = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                                }

                                                string sDec = valDecimal;
                                                tbcur.Text = sDec;
                                                lblText.Text = sDec;
                                                lblSort.Text = sDec;
                                            }
                                            else
                                            {
                                                // Display mode swaps the two wrappers: the input
                                                // wrapper gets noShow and the value wrapper shows.
                                                divInput.Attributes.Remove("class");
                                                divInput.Attributes.Add("class", "input-group noShow");
                                                divValue.Attributes.Remove("class");
                                                divValue.Attributes.Add("class", "input-group");
                                                //Set value
                                                string valDecimal = string.Empty;
                                                List<string> vals = tbcur.Text.Split(',').Reverse().Distinct().ToList<string>();
                                                if (vals.Count > 0)
                                                {
                                                    valDecimal = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                                }
                                                else
                                                {
                                                    valDecimal = string.Empty;
                                                }
                                                decimal setDecimal;
                                                setDecimal = 0;
                                                // If TryParse fails, setDecimal ends as 0. For
                                                // example, "12.75" stores 12.75 and "abc" stores 0.
                                                decimal.TryParse(valDecimal, out setDecimal);
                                                surfaceField.surfaceFieldValueDecimal = setDecimal;
                                                // The labels show the formatted stored decimal, not
                                                // the raw input, so the display matches what is
                                                // saved.
                                                lblText.Text = utils.returnFormattedDecimal(Convert.ToString(surfaceField.surfaceFieldValueDecimal), false);
                                                lblSort.Text = utils.returnFormattedDecimal(Convert.ToString(surfaceField.surfaceFieldValueDecimal), false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //set mode
                                        if (editMode)
                                        {
                                            // Without the currency wrapper, only the input's own
                                            // noShow class is toggled, and the stored decimal's
                                            // text is copied unformatted into the input and
                                            // labels.
                                            tbcur.RemoveCssClass("noShow");
                                            //get value
                                            string divValueDecimal = string.Empty;
                                            if (dt.Rows.Count > 0) divValueDecimal = dt.Rows[0]["surfaceFieldValueDecimal"].ToString();
                                            tbcur.Text = divValueDecimal;
                                            lblText.Text = divValueDecimal;
                                            lblSort.Text = divValueDecimal;
                                        }
                                        else
                                        {
                                            tbcur.AddCssClass("noShow");
                                            //Set value
                                            decimal setDecimal;
                                            setDecimal = 0;
                                            // This path parses the whole input without taking the
                                            // last comma-separated segment. A failed parse still
                                            // stores 0, and the labels use the same decimal
                                            // formatting as the wrapper path.
                                            decimal.TryParse(tbcur.Text, out setDecimal);
                                            surfaceField.surfaceFieldValueDecimal = setDecimal;
                                            lblText.Text = utils.returnFormattedDecimal(Convert.ToString(surfaceField.surfaceFieldValueDecimal), false);
                                            lblSort.Text = utils.returnFormattedDecimal(Convert.ToString(surfaceField.surfaceFieldValueDecimal), false);
                                        }
                                    }
                                }
                                break;
                            // Checkbox lists are shown as a DropDownList inside a wrapper div,
                            // with an optional reason TextBox and a companion "sel" TextBox that
                            // carries the chosen lookup id. The list, the wrapper and the sel box
                            // must all exist, or the field is left untouched.
                            case pNums.FieldType.CHECKBOXLIST:
                                HtmlGenericControl divChkBoxList = (HtmlGenericControl)repeaterItem.FindControl("div" + field.surfaceFieldName);
                                DropDownList tbclist = (DropDownList)repeaterItem.FindControl(field.surfaceFieldName);
                                TextBox txtListReasons = (TextBox)repeaterItem.FindControl("reason" + field.surfaceFieldName);
                                TextBox tblistSelected = (TextBox)repeaterItem.FindControl("sel" + field.surfaceFieldName);
                                if (tbclist != null && divChkBoxList != null && tblistSelected != null)
                                {
                                    if (editMode)
                                    {
                                        //Get Value
                                        string checkValue = string.Empty;
                                        string checkValueInt = string.Empty;
                                        // The stored lookup id is read as text so it can be
                                        // matched against the list item values with FindByValue.
                                        if (dt.Rows.Count > 0) checkValue = dt.Rows[0]["surfaceFieldLookupID"].ToString();
                                        List<string> vals = checkValue.Split(',').Reverse().Distinct().ToList<string>();
                                        if (vals.Count > 0)
                                        {
                                            checkValueInt = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                        }
                                        //Set Value
                                        if (tbclist.Items.FindByValue(checkValueInt) != null)
                                        {
                                            tbclist.ClearSelection();
                                            tbclist.Items.FindByValue(checkValueInt).Selected = true;
                                            if (txtListReasons != null)
                                            {
                                                // The reason box is enabled and filled with the last
                                                // segment of the stored reason text only when one
                                                // exists. Otherwise it is disabled and cleared.
                                                if (surfaceField.surfaceFieldValueChar != string.Empty)
                                                {
                                                    //get value
                                                    string divValueReason = surfaceField.surfaceFieldValueChar;
                                                    string valReason = string.Empty;
                                                    List<string> valu = divValueReason.Split(',').Reverse().Distinct().ToList<string>();
                                                    if (valu.Count > 0)
                                                    {
                                                        valReason = valu[0].Replace(",,,,", "").Replace(",,,,,", "");
                                                    }

                                                    txtListReasons.Enabled = true;
                                                    txtListReasons.Text = valReason;
                                                }
                                                else
                                                {
                                                    txtListReasons.Enabled = false;
                                                    txtListReasons.Text = string.Empty;
                                                }
                                            }
                                        }
                                        //assign control value
                                        tblistSelected.Text = checkValueInt;
                                        //Set CSS state
                                        divChkBoxList.Attributes.Remove("class");

                                    }
                                    else
                                    {
                                        //Set CSS state
                                        divChkBoxList.Attributes.Add("class", "noShow");
                                        int setLookUpId = 0;
                                        // The list's selected value wins only when it parses to a
                                        // positive id that differs from the stored one. Otherwise
                                        // the id comes from the sel box. For example, a selection
                                        // of "0" with sel holding "12" gives 12; a selection of
                                        // "5" over a stored 5 also re-reads sel.
                                        int.TryParse(tbclist.SelectedValue, out setLookUpId);
                                        if (setLookUpId <= 0 || setLookUpId == surfaceField.surfaceFieldLookupID)
                                        {
                                            string strLookUpId = string.Empty;
                                            List<string> vals = tblistSelected.Text.Split(',').Reverse().Distinct().ToList<string>();
                                            if (vals.Count > 0)
                                            {
                                                strLookUpId = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                            }
                                            else
                                            {
                                                strLookUpId = string.Empty;
                                            }
                                            int.TryParse(strLookUpId, out setLookUpId);
                                        }
                                        // Only a positive id is saved. Zero or an unparsable id
                                        // clears the lookup, the reason text and both labels in
                                        // the else branch.
                                        if (setLookUpId > 0)
                                        {
                                            surfaceField.surfaceFieldLookupID = setLookUpId;
                                            // With a reason entered, its last comma-separated
                                            // segment is saved as text. The labels show the whole
                                            // reason text encoded, not just that segment.
                                            if (txtListReasons != null && txtListReasons.Text != string.Empty)
                                            {
                                                List<string> vals = txtListReasons.Text.Split(',').Reverse().Distinct().ToList<string>();
                                                if (vals.Count > 0)
                                                {
                                                    surfaceField.surfaceFieldValueChar = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                                }
                                                else
                                                {
                                                    surfaceField.surfaceFieldValueChar = string.Empty;
                                                }
                                                lblText.Text = HttpUtility.HtmlEncode(txtListReasons.Text);
                                                lblSort.Text = HttpUtility.HtmlEncode(txtListReasons.Text);
                                            }
                                            else
                                            {
                                                //assign
                                                lblText.Text = tbclist.Items.FindByValue(setLookUpId.ToString()) != null ? HttpUtility.HtmlEncode(tbclist.Items.FindByValue(setLookUpId.ToString()).Text) : string.Empty;
                                                // Without a reason, the labels show the display text
                                                // of the list item whose value is the saved id, or
                                                // nothing if no item has that value, and any earlier
                                                // reason text is cleared.
                                                lblSort.Text = tbclist.Items.FindByValue(setLookUpId.ToString()) != null ? HttpUtility.HtmlEncode(tbclist.Items.FindByValue(setLookUpId.ToString()).Text) : string.Empty;
                                                surfaceField.surfaceFieldValueChar = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            // Lookup 0 with empty text and labels is the stored
                                            // state for no selection.
                                            surfaceField.surfaceFieldLookupID = 0;
                                            lblText.Text = string.Empty;
                                            lblSort.Text = string.Empty;
                                            surfaceField.surfaceFieldValueChar = string.Empty;
                                        }
                                    }
                                }
                                break;
                            // List boxes are switched with Visible rather than a CSS class, so in
                            // display mode the list box is not rendered at all.
                            case pNums.FieldType.LISTBOX:
                                ListBox tblistbox = (ListBox)repeaterItem.FindControl(field.surfaceFieldName);
                                if (tblistbox != null)
                                {
                                    if (editMode)
                                    {
                                        // The current label text is taken as a semicolon-separated
                                        // list, and each item whose trimmed text equals a trimmed
                                        // entry is selected. For example, "Red; Blue" selects the
                                        // items "Red" and "Blue".
                                        string[] sl = lblText.Text.Split(';');
                                        tblistbox.ClearSelection();
                                        foreach (string val in sl)
                                        {
                                            foreach (ListItem li in tblistbox.Items)
                                            {
                                                if (li.Text.Trim() == val.Trim()) li.Selected = true;
                                            }
                                        }
                                        tblistbox.Visible = true;
                                    }
                                    else
                                    {
                                        // Display mode only hides the list box. No selection is
                                        // written to surfaceField, so the stored values pass
                                        // through unchanged.
                                        tblistbox.Visible = false;
                                    }
                                }
                                break;
                            // Calendar fields pair a TextBox with a wrapper div named with the
                            // dvdt prefix. The wrapper's class is switched together with the
                            // input's noShow class.
                            case pNums.FieldType.CALENDAR:
                                HtmlGenericControl divtext = (HtmlGenericControl)repeaterItem.FindControl("dvdt" + field.surfaceFieldName);
                                TextBox tbdate = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);
                                if (tbdate != null)
                                {
                                    //Date Format
                                    string dformat = "";
                                    // The date type picks the format used for both reading and
                                    // showing. Year gives yyyy, month gives MMMM yyyy, and any
                                    // other type gives day/month/year.
                                    if (field.surfaceDateTypeId == pNums.SurfaceDateType.YEAR.GetHashCode())
                                    {
                                        dformat = "yyyy";
                                    }
                                    else if (field.surfaceDateTypeId == pNums.SurfaceDateType.MONTH.GetHashCode())
                                    {
                                        dformat = "MMMM yyyy";

                                    }
                                    else
                                    {
                                        dformat = "dd/MM/yyyy";
                                    }
                                    if (editMode)
                                    {//diaplay textbox
                                        divtext.Attributes.Remove("class");
                                        divtext.Attributes.Add("class", "input-group date ");
                                        tbdate.RemoveCssClass("noShow");
                                        // The date picker script is registered as a startup script
                                        // under a fixed key. ASP.NET ignores repeat registrations
                                        // with the same type and key, so it runs once per response
                                        // however many calendar fields are in edit.
                                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "myGridDatePicker", "SetDatePicker();", true);
                                        //set value
                                        string today = string.Empty;
                                        // The starting text is the current date when
                                        // defaultToCurrent is set, else the field's default value,
                                        // else empty. A stored date overrides all of these.
                                        if (field.defaultToCurrent) today = DateTime.Now.ToString(dformat);
                                        else if (field.defaultValue != "") today = field.defaultValue;
                                        else today = "";
                                        // The stored date is re-formatted with the field's format.
                                        // For example, a stored 5 March 2021 on a month field
                                        // shows as March 2021 in an English culture.
                                        if (dt.Rows.Count > 0 && dt.Rows[0]["surfaceFieldValueDate"].ToString() != string.Empty) today = Convert.ToDateTime(dt.Rows[0]["surfaceFieldValueDate"].ToString()).ToString(dformat);
                                        tbdate.Text = today;
                                        lblText.Text = HttpUtility.HtmlEncode(today);
                                        lblSort.Text = HttpUtility.HtmlEncode(today);

                                    }
                                    else
                                    {
                                        divtext.Attributes.Remove("class");
                                        divtext.Attributes.Add("class", "input-group date noShow");
                                        tbdate.AddCssClass("noShow");
                                        // An empty input leaves the labels as they were, and
                                        // surfaceFieldValueDate keeps whatever was loaded from the
                                        // stored row.
                                        if (tbdate.Text != string.Empty)
                                        {
                                            List<string> vals = tbdate.Text.Split(',').Reverse().Distinct().ToList<string>();
                                            if (vals.Count > 0)
                                            {
                                                // A year-only value is completed to the first of
                                                // January before conversion. For example, "2021"
                                                // becomes "2021/01/01". Other values are passed to
                                                // formatStringToDate as typed.
                                                if (field.surfaceDateTypeId == pNums.SurfaceDateType.YEAR.GetHashCode()) surfaceField.surfaceFieldValueDate = utils.formatStringToDate(vals[0].Replace(",,,,", "").Replace(",,,,,", "") + "/01/01");
                                                else surfaceField.surfaceFieldValueDate = utils.formatStringToDate(vals[0].Replace(",,,,", "").Replace(",,,,,", ""));
                                            }
                                            lblText.Text = surfaceField.surfaceFieldValueDate.ToString(dformat);
                                            lblSort.Text = surfaceField.surfaceFieldValueDate.ToString(dformat);

                                        }

                                    }
                                }
                                break;
                            // The control named after the field is checked by type name, because
                            // the template may hold either a server CheckBox or an HTML input
                            // checkbox. The two branches do the same work through different
                            // members.
                            case pNums.FieldType.CHECKBOX:
                                if (repeaterItem.FindControl(field.surfaceFieldName).GetType().Name == "CheckBox")
                                {
                                    CheckBox tbwchk = (CheckBox)repeaterItem.FindControl(field.surfaceFieldName);
                                    CheckBox lblchk = (CheckBox)repeaterItem.FindControl("lblchk" + field.surfaceFieldName);
                                    if (tbwchk != null && lblchk != null)
                                    {
                                        // Visible follows editMode, so the input checkbox renders
                                        // only in edit. The lblchk checkbox mirrors its value for
                                        // display.
                                        tbwchk.Visible = editMode;
                                        if (editMode)
                                        {
                                            lblchk.AddCssClass("noShow");
                                            tbwchk.RemoveCssClass("noShow");
                                            bool divValueCheck = false;
                                            // The stored value's text is converted to bool. For
                                            // example, "True" checks both boxes, and the sort
                                            // label gets Yes or No so the column can be sorted on
                                            // text.
                                            if (dt.Rows.Count > 0) divValueCheck = Convert.ToBoolean(dt.Rows[0]["surfaceFieldValueBool"].ToString());
                                            tbwchk.Checked = divValueCheck;
                                            lblchk.Checked = divValueCheck;
                                            if (divValueCheck == true) lblSort.Text = "Yes"; else lblSort.Text = "No";
                                        }
                                        else
                                        {
                                            lblchk.RemoveCssClass("noShow");
                                            tbwchk.AddCssClass("noShow");
                                            // Display mode saves the input checkbox's checked
                                            // state and copies it to the display checkbox.
                                            surfaceField.surfaceFieldValueBool = tbwchk.Checked;
                                            lblchk.Checked = tbwchk.Checked;

                                            if (surfaceField.surfaceFieldValueBool == true) lblSort.Text = "Yes"; else lblSort.Text = "No";
                                        }
                                    }
                                }
                                else if (repeaterItem.FindControl(field.surfaceFieldName).GetType().Name == "HtmlInputCheckBox")
                                {
                                    // For HTML input checkboxes, the class attribute is set or
                                    // removed directly, so noShow is added to the hidden box and
                                    // any class on the shown box is dropped.
                                    HtmlInputCheckBox tbwchk = (HtmlInputCheckBox)repeaterItem.FindControl(field.surfaceFieldName);
                                    HtmlInputCheckBox lblchk = (HtmlInputCheckBox)repeaterItem.FindControl("lblchk" + field.surfaceFieldName);
                                    if (tbwchk != null && lblchk != null)
                                    {
                                        tbwchk.Visible = editMode;
                                        if (editMode)
                                        {
                                            lblchk.Attributes.Add("class", "noShow");
                                            tbwchk.Attributes.Remove("class");
                                            bool divValueCheck = false;
                                            if (dt.Rows.Count > 0) divValueCheck = Convert.ToBoolean(dt.Rows[0]["surfaceFieldValueBool"].ToString());
                                            tbwchk.Checked = divValueCheck;
                                            lblchk.Checked = divValueCheck;
                                            if (divValueCheck == true) lblSort.Text = "Yes"; else lblSort.Text = "No";
                                        }
                                        else
                                        {
                                            lblchk.Attributes.Remove("class");
                                            tbwchk.Attributes.Add("class", "noShow");
                                            // As with the server checkbox, the entered state is
                                            // saved and mirrored, and the sort label reads Yes or
                                            // No.
                                            surfaceField.surfaceFieldValueBool = tbwchk.Checked;
                                            lblchk.Checked = tbwchk.Checked;

                                            if (surfaceField.surfaceFieldValueBool == true) lblSort.Text = "Yes"; else lblSort.Text = "No";
                                        }
                                    }
                                    

                                }
                                break;
                            // Hidden and read-only text fields make no change to controls or
                            // values, so their stored values pass into surfaceData as loaded.
                            case pNums.FieldType.HIDDEN:
                                break;
                            case pNums.FieldType.TEXTREADONLY:
                                break;
                            // Text fields are edited in a TextBox named after the field and saved
                            // as text in surfaceFieldValueChar.
                            case pNums.FieldType.TEXTBOX:
                                TextBox tblTextBox = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);
                                if (tblTextBox != null)
                                {
                                    if (editMode)
                                    {
                                        tblTextBox.RemoveCssClass("noShow");
                                        // A read-only field still shows its input in edit mode but
                                        // disabled, so its value can be seen but not changed in
                                        // the browser.
                                        tblTextBox.Enabled = !field.isReadOnly;
                                        string divValueText = string.Empty;
                                        string valText = string.Empty;
                                        if (dt.Rows.Count > 0) divValueText = dt.Rows[0]["surfaceFieldValueChar"].ToString();
                                        List<string> vals = divValueText.Split(',').Reverse().Distinct().ToList<string>();
                                        if (vals.Count > 0)
                                        {
                                            valText = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                        }
                                        tblTextBox.Text = valText;
                                        lblText.Text = HttpUtility.HtmlEncode(valText);
                                        lblSort.Text = HttpUtility.HtmlEncode(valText);
                                    }
                                    else
                                    {
                                        tblTextBox.AddCssClass("noShow");
                                        List<string> vals = tblTextBox.Text.Split(',').Reverse().Distinct().ToList<string>();
                                        if (vals.Count > 0)
                                        {
                                            // The last comma-separated segment of the entered text
                                            // is saved. For example, "a,b" is stored as "b".
                                            surfaceField.surfaceFieldValueChar = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                        }
                                        else
                                        {
                                            surfaceField.surfaceFieldValueChar = string.Empty;
                                        }
                                        lblText.Text = HttpUtility.HtmlEncode(surfaceField.surfaceFieldValueChar);
                                        lblSort.Text = HttpUtility.HtmlEncode(surfaceField.surfaceFieldValueChar);
                                    }
                                }
                                break;
                            // Dropdowns use the same controls and id fallback as the checkbox list
                            // case above. The difference is that, with a reason entered, the
                            // labels show the saved last segment of the reason rather than the
                            // whole text.
                            case pNums.FieldType.DROPDOWN:
                                HtmlGenericControl divName = (HtmlGenericControl)repeaterItem.FindControl("div" + field.surfaceFieldName);
                                DropDownList tbdd = (DropDownList)repeaterItem.FindControl(field.surfaceFieldName);
                                TextBox txtListReasons1 = (TextBox)repeaterItem.FindControl("reason" + field.surfaceFieldName);
                                TextBox tblistSelected1 = (TextBox)repeaterItem.FindControl("sel" + field.surfaceFieldName);
                                if (tbdd != null && divName != null && tblistSelected1 != null)
                                {
                                    if (editMode)
                                    {
                                        //Get Value
                                        string checkValue = string.Empty;
                                        string checkValueInt = string.Empty;
                                        // The stored lookup id is read as text for matching. An
                                        // empty value gives an empty segment, which matches no
                                        // item, so the selection is left as it was.
                                        if (dt.Rows.Count > 0) checkValue = dt.Rows[0]["surfaceFieldLookupID"].ToString();
                                        List<string> vals = checkValue.Split(',').Reverse().Distinct().ToList<string>();
                                        if (vals.Count > 0)
                                        {
                                            checkValueInt = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                        }
                                        //Set value

                                        if (tbdd.Items.FindByValue(checkValueInt) != null)
                                        {
                                            tbdd.ClearSelection();
                                            tbdd.Items.FindByValue(checkValueInt).Selected = true;
                                            if (txtListReasons1 != null)
                                            {
                                                if (surfaceField.surfaceFieldValueChar != string.Empty)
                                                {
                                                    //get value
                                                    string divValueReason = surfaceField.surfaceFieldValueChar;
                                                    string valReason = string.Empty;
                                                    List<string> valu = divValueReason.Split(',').Reverse().Distinct().ToList<string>();
                                                    if (valu.Count > 0)
                                                    {
                                                        valReason = valu[0].Replace(",,,,", "").Replace(",,,,,", "");
                                                    }

                                                    txtListReasons1.Enabled = true;
                                                    txtListReasons1.Text = valReason;
                                                }
                                                else
                                                {
                                                    txtListReasons1.Enabled = false;
                                                    txtListReasons1.Text = string.Empty;
                                                }
                                            }

                                        }
                                        //assign control value
                                        tblistSelected1.Text = checkValueInt;
                                        divName.Attributes.Remove("class");
                                    }
                                    else
                                    {
                                        divName.Attributes.Add("class", "noShow");
                                        int setLookUpId = 0;
                                        int.TryParse(tbdd.SelectedValue, out setLookUpId);
                                        // A positive selected id that differs from the stored one
                                        // is used. Otherwise the id is re-read from the sel box.
                                        // For example, no selection with sel holding "4" saves 4.
                                        if (setLookUpId <= 0 || setLookUpId == surfaceField.surfaceFieldLookupID)
                                        {
                                            string strLookUpId = string.Empty;
                                            List<string> vals = tblistSelected1.Text.Split(',').Reverse().Distinct().ToList<string>();
                                            if (vals.Count > 0)
                                            {
                                                strLookUpId = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                            }
                                            else
                                            {
                                                strLookUpId = string.Empty;
                                            }

                                            int.TryParse(strLookUpId, out setLookUpId);
                                        }
                                        if (setLookUpId > 0)
                                        {
                                            // Once a positive id is found it is saved, whether the
                                            // labels then show the reason text or the item text.
                                            surfaceField.surfaceFieldLookupID = setLookUpId;
                                            if (txtListReasons1 != null && txtListReasons1.Text != string.Empty)
                                            {
                                                List<string> vals = txtListReasons1.Text.Split(',').Reverse().Distinct().ToList<string>();
                                                if (vals.Count > 0)
                                                {
                                                    surfaceField.surfaceFieldValueChar = vals[0].Replace(",,,,", "").Replace(",,,,,", "");
                                                }
                                                else
                                                {
                                                    surfaceField.surfaceFieldValueChar = string.Empty;
                                                }
                                                lblText.Text = HttpUtility.HtmlEncode(surfaceField.surfaceFieldValueChar);
                                                lblSort.Text = HttpUtility.HtmlEncode(surfaceField.surfaceFieldValueChar);
                                            }
                                            else
                                            {
                                                //assign
                                                lblText.Text = tbdd.Items.FindByValue(setLookUpId.ToString()) != null ? HttpUtility.HtmlEncode(tbdd.Items.FindByValue(setLookUpId.ToString()).Text) : string.Empty;
                                                lblSort.Text = tbdd.Items.FindByValue(setLookUpId.ToString()) != null ? HttpUtility.HtmlEncode(tbdd.Items.FindByValue(setLookUpId.ToString()).Text) : string.Empty;
                                                surfaceField.surfaceFieldValueChar = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            // Zero or an unparsable id leaves the field
                                            // unselected: lookup 0, no reason text, empty labels.
                                            surfaceField.surfaceFieldLookupID = 0;
                                            lblText.Text = string.Empty;
                                            lblSort.Text = string.Empty;
                                            surfaceField.surfaceFieldValueChar = string.Empty;
                                        }

                                    }
                                }
                                break;
                            // These field types need no per-row handling here. The object for them
                            // still goes into surfaceData with the values loaded from the stored
                            // row.
                            case pNums.FieldType.TEXTAREA:

                                break;
                            case pNums.FieldType.PARAGRAPH:

                                break;
                            case pNums.FieldType.LINK:

                                break;
                            case pNums.FieldType.FILEBROWSER:

                                break;
                            case pNums.FieldType.IMAGE:

                                break;
                            case pNums.FieldType.CONTROLUPDATE:

                                break;
                        }
                    }

                    //Add surfaceField to surfaceData
                    surfaceData.Add(surfaceField);

                    // Stops after the first stored row, so each field adds one entry to
                    // surfaceData.
                    break;
                }
            }


        }
        catch (Exception ex)
        {
            // After logging, the redirect is issued without ending the response, so the method
            // returns normally and the caller's remaining page processing still runs.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"],true);
            Response.Redirect("/error", false);

        }
    }
    #endregion

}
