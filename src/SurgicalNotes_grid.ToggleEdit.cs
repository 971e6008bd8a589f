/*
 * Switches the rows of a repeater-based grid between read-only and edit presentation, mostly by
 * adding or removing a "noShow" CSS class, or by rewriting class attributes, on pairs of controls
 * found through naming conventions: "lbl", "td", "div" or "lblchk" plus the field name, or the
 * field name alone. ToggleGridEdit loads the surface's field definitions once, relabels the header
 * cells, and then walks every data row and every qualifying field, so that each field shows either
 * its label or its input. ToggleRowEdit affects one row only: it finds the row whose edit link
 * carries the item id and hands it to SetRowMode. Both methods catch any exception, log it with
 * the session user and send the browser to /error.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_grid : ISurfaceBase
{

    //Main methods

    //toggles edit more on every text control on row
    private void ToggleGridEdit(bool editMode, Repeater rptEdit, int itemID, int surfaceId)
    {
        try
        {
            // The field definitions are fetched once, before the row loop, and reused for every
            // row, so each row costs only control lookups.
            ArrayList surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", surfaceId.ToString(), "sequence", "pal_", false);

            //toggle column hearding button text
            HtmlTableCell thEdit = (HtmlTableCell)rptEdit.Controls[0].Controls[0].FindControl("thEdit");
            // Both header cells are looked up through Controls[0].Controls[0], the first child of
            // the header template; if the repeater has no child controls the indexer throws and
            // the catch block takes over.
            HtmlTableCell thRemove = (HtmlTableCell)rptEdit.Controls[0].Controls[0].FindControl("thRemove");

            // The same two header columns are reused for the row buttons: in edit mode they read
            // Save and Cancel instead of Edit and Delete.
            if (editMode)
            {
                if (thEdit != null)
                    thEdit.InnerText = "Save";
                if (thRemove != null)
                    thRemove.InnerText = "Cancel";
            }
            else
            {
                if (thEdit != null)
                    thEdit.InnerText = "Edit";
                if (thRemove != null)
                    thRemove.InnerText = "Delete";
            }

            // Repeater.Items holds only the data rows (item and alternating item), so header and
            // footer templates are not visited here.
            foreach (RepeaterItem ri in rptEdit.Items)
            {
                LinkButton lnkEditRow, lnkSaveRow, lnkRemove, lnkCancel, lnkView;

                // The edit button is found by the ID "lnkEdit", while the other buttons are found
                // by IDs that match their variable names.
                lnkEditRow = (LinkButton)ri.FindControl("lnkEdit");
                lnkSaveRow = (LinkButton)ri.FindControl("lnkSaveRow");
                lnkRemove = (LinkButton)ri.FindControl("lnkRemove");
                lnkCancel = (LinkButton)ri.FindControl("lnkCancel");
                lnkView = (LinkButton)ri.FindControl("lnkView");

                //toggle linkbuttons' class to edit/show
                if (editMode)
                {
                    // In edit mode Edit, Delete and View are hidden and Save and Cancel are shown;
                    // each button is null-checked, so a row whose template lacks one simply skips
                    // it.
                    if (lnkEditRow != null)
                        lnkEditRow.AddCssClass("noShow");
                    if (lnkSaveRow != null)
                        lnkSaveRow.RemoveCssClass("noShow");
                    if (lnkRemove != null)
                        lnkRemove.AddCssClass("noShow");
                    if (lnkCancel != null)
                        lnkCancel.RemoveCssClass("noShow");
                    if (lnkView != null)
                        lnkView.AddCssClass("noShow");

                }
                else
                {
                    // Leaving edit mode is the exact mirror: Save and Cancel are hidden again and
                    // Edit, Delete and View come back.
                    if (lnkEditRow != null)
                        lnkEditRow.RemoveCssClass("noShow");
                    if (lnkSaveRow != null)
                        lnkSaveRow.AddCssClass("noShow");
                    if (lnkRemove != null)
                        lnkRemove.RemoveCssClass("noShow");
                    if (lnkCancel != null)
                        lnkCancel.AddCssClass("noShow");
                    if (lnkView != null)
                        lnkView.RemoveCssClass("noShow");
                }

                //toggle every field on row (both label and edit side)
                foreach (oSurfaceField sf in surfaceFields)
                {
                    //only active grid fields that can be edited
                    if (!(!sf.isGrid || !sf.isActive || sf.surfaceFieldTypeId == 1 || sf.surfaceFieldTypeId == 2 || sf.surfaceFieldTypeId == 16 || sf.surfaceFieldTypeId == 12 || sf.surfaceFieldTypeId == 10 || sf.surfaceFieldTypeId == 24
                        || sf.surfaceFieldTypeId == 18 || sf.surfaceFieldTypeId == 28 || sf.surfaceFieldTypeId == 22 || sf.surfaceFieldTypeId == 14 || sf.surfaceFieldTypeId == 11 || sf.surfaceFieldTypeId == 29
                        || sf.surfaceFieldTypeId == 23 || sf.surfaceFieldTypeId == 21 || sf.surfaceFieldTypeId == 19 || sf.surfaceFieldTypeId == 13 || sf.surfaceFieldTypeId == 27) || sf.surfaceFieldName == "ParentSurfaceItemId")
                    {
                        //get label control 
                        Label lblEdit = (Label)ri.FindControl("lbl" + sf.surfaceFieldName);
                        // Only active grid fields whose type id is outside the excluded list reach
                        // this point, plus the field named ParentSurfaceItemId, whatever its
                        // flags, because that test sits outside the negation; for example an
                        // active grid field of type 3 passes, a type 12 field is skipped.
                        pNums.FieldType fieldType = (pNums.FieldType)sf.surfaceFieldTypeId;
                        HtmlGenericControl divLabelGroup;
                        if (lblEdit != null)
                        {
                            // A currency label wrapped in an HtmlGenericControl is hidden by
                            // rewriting the wrapper's whole class attribute rather than the
                            // label's own; the exact GetType comparison means a subclass of
                            // HtmlGenericControl does not count as a wrapper.
                            if (sf.isCurrency && lblEdit.Parent.GetType() == typeof(HtmlGenericControl))
                            {
                                divLabelGroup = (HtmlGenericControl)lblEdit.Parent;
                                if (editMode)
                                {
                                    // The class is reset to exactly "input-group noShow", so any
                                    // other class the wrapper had is lost; it is the opposite of
                                    // the currency textbox wrapper below, so only one of the two
                                    // is visible at a time.
                                    divLabelGroup.Attributes.Remove("class");
                                    divLabelGroup.Attributes.Add("class", "input-group noShow");
                                }
                                else
                                {
                                    divLabelGroup.Attributes.Remove("class");
                                    divLabelGroup.Attributes.Add("class", "input-group");
                                }
                            }
                            else
                            {
                                // Labels without a currency wrapper are toggled on the label
                                // itself: hidden while editing, shown otherwise.
                                if (editMode)
                                    lblEdit.AddCssClass("noShow");
                                else
                                    lblEdit.RemoveCssClass("noShow");
                            }
                        }

                        //toggle cell padding
                        HtmlTableCell tdEdit = (HtmlTableCell)ri.FindControl("td" + sf.surfaceFieldName);
                        // In edit mode the cell's class is set to "noPad"; leaving edit mode
                        // removes the class attribute entirely, so any class the cell had in
                        // markup does not survive a round trip.
                        if (tdEdit != null)
                        {
                            if (editMode)
                                tdEdit.Attributes.Add("class", "noPad");
                            else
                                tdEdit.Attributes.Remove("class");
                        }

                        // Each case shows the input control in edit mode and hides it otherwise,
                        // the reverse of the label handling above; types without a case, and the
                        // empty cases, leave their inputs untouched.
                        switch (fieldType)
                        {
                            #region textboxValidation
                            // The input control's ID is the bare field name, with no prefix.
                            case pNums.FieldType.textBoxValidation:
                                TextBox txtNumerical = (TextBox)ri.FindControl(sf.surfaceFieldName);
                                if (txtNumerical != null)
                                {
                                    if (editMode)
                                    {
                                        txtNumerical.RemoveCssClass("noShow");
                                    }
                                    else
                                    {
                                        txtNumerical.AddCssClass("noShow");
                                    }
                                }
                                break;
                            #endregion
                            #region textbox
                            case pNums.FieldType.textbox:
                                TextBox textbox = (TextBox)ri.FindControl(sf.surfaceFieldName);
                                if (textbox != null)
                                {
                                    if (editMode)
                                    {
                                        textbox.RemoveCssClass("noShow");
                                    }
                                    else
                                    {
                                        textbox.AddCssClass("noShow");
                                    }
                                }
                                break;
                            #endregion
                            #region textboxCurrency
                            // Currency textboxes follow the same wrapper rule as currency labels,
                            // but inverted: the wrapper becomes "input-group" in edit mode and
                            // "input-group noShow" in read mode.
                            case pNums.FieldType.textboxCurrency:
                                TextBox txtCurrency = (TextBox)ri.FindControl(sf.surfaceFieldName);
                                if (txtCurrency != null)
                                {
                                    if (sf.isCurrency && txtCurrency.Parent.GetType() == typeof(HtmlGenericControl))
                                    {
                                        HtmlGenericControl divCurrency = (HtmlGenericControl)txtCurrency.Parent;
                                        if (divCurrency != null)
                                        {
                                            if (editMode)
                                            {
                                                divCurrency.Attributes.Remove("class");
                                                divCurrency.Attributes.Add("class", "input-group");
                                            }
                                            else
                                            {
                                                divCurrency.Attributes.Remove("class");
                                                divCurrency.Attributes.Add("class", "input-group noShow");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Currency-typed fields not flagged isCurrency, or not
                                        // wrapped in an HtmlGenericControl, are toggled on the
                                        // textbox itself.
                                        if (editMode)
                                        {
                                            txtCurrency.RemoveCssClass("noShow");
                                        }
                                        else
                                        {
                                            txtCurrency.AddCssClass("noShow");
                                        }
                                    }
                                }
                                break;
                            #endregion
                            #region dropdown
                            // Visibility of a dropdown is controlled on its "div" + name wrapper,
                            // and nothing changes unless both the wrapper and the list are found.
                            case pNums.FieldType.dropdown:
                                HtmlGenericControl div = (HtmlGenericControl)ri.FindControl("div" + sf.surfaceFieldName);
                                DropDownList ddl = (DropDownList)ri.FindControl(sf.surfaceFieldName);
                                if (div != null && ddl != null)
                                {
                                    if (editMode)
                                    {
                                        // The label's read-only text picks the dropdown item by
                                        // display text, so if there is no label or its text
                                        // matches no item, the existing selection is kept.
                                        if (lblEdit != null && ddl.Items.FindByText(lblEdit.Text) != null)
                                        {
                                            // The old selection is cleared first because a
                                            // DropDownList with more than one selected item throws
                                            // when it renders.
                                            ddl.ClearSelection();
                                            ddl.Items.FindByText(lblEdit.Text).Selected = true;
                                        }
                                        // Removing the class shows the wrapper; read mode sets it
                                        // to "noShow", replacing whatever class it had.
                                        div.Attributes.Remove("class");
                                    }
                                    else
                                    {
                                        div.Attributes.Add("class", "noShow");

                                    }
                                }
                                break;
                            #endregion
                            #region listbox
                            case pNums.FieldType.listbox:
                                ListBox lbx = (ListBox)ri.FindControl(sf.surfaceFieldName);
                                if (lbx != null)
                                {
                                    if (editMode)
                                    {
                                        // The label holds the chosen values as display texts
                                        // separated by semicolons; for a label "A; B" the split
                                        // gives "A" and " B", both are trimmed and every item
                                        // whose trimmed text matches is selected. With no label
                                        // the split yields one empty string, which matches only
                                        // items with blank text.
                                        string val = lblEdit != null ? lblEdit.Text : "";
                                        lbx.ClearSelection();
                                        foreach (string value in val.Split(";"[0]))
                                        {
                                            foreach (ListItem item in lbx.Items)
                                            {
                                                if (item.Text.Trim() == value.Trim())
                                                    item.Selected = true;
                                            }
                                        }

                                        // The listbox uses Visible rather than a CSS class, so
                                        // when hidden it is not rendered to the page at all.
                                        lbx.Visible = true;
                                    }
                                    else
                                    {
                                        lbx.Visible = false;
                                    }
                                }
                                break;
                            #endregion 
                            #region fieldTypeDate
                            case pNums.FieldType.dateTextValidation:
                                TextBox txtDate = (TextBox)ri.FindControl(sf.surfaceFieldName);
                                if (txtDate != null)
                                {
                                    // The date textbox's direct parent is cast to
                                    // HtmlGenericControl without a type check; any other parent
                                    // type throws InvalidCastException, and the catch block
                                    // handles it.
                                    HtmlGenericControl divDatePicker = (HtmlGenericControl)txtDate.Parent;
                                    if (divDatePicker != null)
                                    {
                                        if (editMode)
                                        {
                                            // The picker wrapper's class is reset to exactly
                                            // "input-group date", with "noShow" appended in read
                                            // mode.
                                            divDatePicker.Attributes.Remove("class");
                                            divDatePicker.Attributes.Add("class", "input-group date");
                                        }
                                        else
                                        {
                                            divDatePicker.Attributes.Remove("class");
                                            divDatePicker.Attributes.Add("class", "input-group date noShow");
                                        }
                                    }                                               
                                }
                                break;
                            #endregion
                            #region fieldTypeCheckbox
                            case pNums.FieldType.checkbox:
                                // A checkbox field can be a server CheckBox or an
                                // HtmlInputCheckBox, chosen by the runtime type name; its
                                // read-only twin has the ID "lblchk" + name. If the field control
                                // is missing, FindControl returns null, GetType throws, and the
                                // error path runs.
                                if ((ri.FindControl(sf.surfaceFieldName).GetType().Name == "CheckBox"))
                                {
                                    CheckBox chk = (CheckBox)ri.FindControl(sf.surfaceFieldName);
                                    CheckBox chkDisabled = (CheckBox)ri.FindControl("lblchk" + sf.surfaceFieldName);
                                    if (chk != null && chkDisabled != null)
                                    { 
                                        if (editMode)
                                        {
                                            chkDisabled.AddCssClass("noShow");
                                            chk.RemoveCssClass("noShow");
                                        }
                                        else
                                        {
                                            chk.AddCssClass("noShow");
                                            chkDisabled.RemoveCssClass("noShow");
                                        }
                                    }
                                }
                                else if ((ri.FindControl(sf.surfaceFieldName).GetType().Name == "HtmlInputCheckBox"))
                                {
                                    // The HTML checkbox branch writes the class attribute
                                    // directly, so showing a box removes all of its classes and
                                    // hiding it leaves "noShow" as its only class.
                                    HtmlInputCheckBox chk = (HtmlInputCheckBox)ri.FindControl(sf.surfaceFieldName);
                                    HtmlInputCheckBox chkDisabled = (HtmlInputCheckBox)ri.FindControl("lblchk" + sf.surfaceFieldName);
                                    if (chk != null && chkDisabled != null)
                                    {
                                        if (editMode)
                                        {
                                            chkDisabled.Attributes.Add("class","noShow");
                                            chk.Attributes.Remove("class");
                                        }
                                        else
                                        {
                                            chk.Attributes.Add("class", "noShow");
                                            chkDisabled.Attributes.Remove("class");
                                        }
                                    }
                                }
                                break;
                            #endregion
                            #region fieldTypeCheckboxGroup
                            // Checkbox groups, web parts, editor scripts, multiselects, templators
                            // and spec templates have no edit/read toggle in this grid.
                            case pNums.FieldType.checkboxGroup:
                                break;
                            #endregion
                            #region fieldTypeWebParts
                            case pNums.FieldType.webParts:
                                break;
                            #endregion
                            #region FieldTypeTextBoxTime
                            case pNums.FieldType.textboxTime:
                                TextBox txtBoxTime = ((TextBox)ri.FindControl(sf.surfaceFieldName));
                                if (txtBoxTime != null)
                                {
                                    if (editMode)
                                    {      
                                        txtBoxTime.RemoveCssClass("noShow");
                                    }
                                    else
                                    {
                                        txtBoxTime.AddCssClass("noShow");
                                    }
                                }
                                break;
                            #endregion
                            #region FieldTypeTime
                            // A time field's label was hidden earlier in edit mode like any other
                            // label; this re-shows it, so time labels stay visible in both modes.
                            case pNums.FieldType.time:
                                if (lblEdit != null)
                                {
                                    lblEdit.RemoveCssClass("noShow");
                                }
                                break;
                            #endregion
                            #region fieldTypeEditorScript
                            case pNums.FieldType.editorScript:
                                break;
                            #endregion
                            #region fieldTypeMultiselect
                            case pNums.FieldType.multiselect:
                                break;
                            #endregion
                            #region fieldTypeEditorScriptTemplateId
                            case pNums.FieldType.editorScriptTemplateId:
                                break;
                            #endregion
                            #region fieldTypeEditorTemplator
                            case pNums.FieldType.editorTemplator:
                                break;
                            #endregion
                            #region fieldTypeSpecTemplate
                            case pNums.FieldType.specTemplate:
                                break;
                                #endregion
                        }
                    }

                }
            }



        }
        catch (Exception ex)
        {
            //log exception
            exception.HandleException(PageNums.Section.surface.ToString() + ":", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], severedSession: true);

            //forwards to error page
            Response.Redirect("/error", false);
        }
    }
    //toggles edit mode on editied row, cancel row or save row
    private void ToggleRowEdit(int itemId, oSurfaceItem item, bool editMode, RepeaterItem rptItem)
    {
        // Unlike ToggleGridEdit, this touches only the single repeater row passed in, and only
        // when that row belongs to the given item.
        try
        {
            // The list is created empty and passed by reference to SetRowMode, which may fill or
            // replace it; it is not read again here.
            ArrayList fieldList = new ArrayList();

            //get repeater row          
            LinkButton lnkEditRow = (LinkButton)rptItem.FindControl("lnkEdit");

            // The row's edit button stores the item id in its CommandArgument. A missing button or
            // a non-numeric argument throws and ends up in the catch block; a row with another id
            // is left unchanged.
            if (int.Parse(lnkEditRow.CommandArgument) == itemId)
            {
                //is save/cancel or edit button
                SetRowMode(rptItem,item, editMode, ref fieldList);
            }
        }

        catch (Exception ex)
        {
            //log exception
            exception.HandleException(PageNums.Section.surface.ToString() + ":", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], severedSession: true);

            //forwards to error page
            Response.Redirect("/error", false);
        }
    }
}
