/*
 * Saves the values typed into an editable surface grid and switches grid rows between edit and
 * display states. SaveSurfaceGrid walks every repeater row and reads each grid field's input
 * control into an oSurfaceFieldData record, computing Divide, Lookup and Sum fields from the same
 * row's inputs. It then inserts new records and updates existing ones, and refreshes the query
 * table for that item. EditSurface loads one item and either stores a parcel in Session before
 * redirecting to form mode, or hands off to inline row or grid editing. SaveSurfaceRow and
 * PerformBulkUpdate delegate the field work to SetRowMode and SaveBulkUpdate, and ClearBulkUpdate
 * empties the bulk panel inputs. Every method logs exceptions through exception.HandleException
 * and redirects to /error with endResponse false, so execution continues after the redirect is
 * queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Reflection;

using framework_business;
using framework_library;


public partial class controls_surface_custom_SurgicalNotes_grid : ISurfaceBase
{
    /// <summary>
    /// Saves every row of the grid in turn. The item id comes from each row's edit link, and each
    /// field value is read from the control whose ID equals the field name. The parentSurfaceItemId
    /// argument is written only into a Numbers field named ParentSurfaceItemId; no other field uses
    /// it.
    /// </summary>
    private void SaveSurfaceGrid(System.Web.UI.WebControls.Repeater rptEdit, int surfaceId, int parentSurfaceItemId = 0)
    {
        try
        {
            // Field definitions are loaded once, ordered by sequence, and reused for every row.
            // The calculation cases also scan this list to find their source fields. The query has
            // no isActive filter, so inactive fields are dropped by the skip test further down.
            ArrayList surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId",
                                        surfaceId.ToString(), "sequence", "pal_", false);

            // The header cells are found through the repeater's first child control. A null result
            // from FindControl is tolerated by the checks below. Any exception here falls to the
            // catch block, which means no row gets saved.
            HtmlTableCell thEdit = (HtmlTableCell)rptEdit.Controls[0].Controls[0].FindControl("thEdit");
            HtmlTableCell thDelete = (HtmlTableCell)rptEdit.Controls[0].Controls[0].FindControl("thDelete");

            if (thEdit != null) thEdit.InnerText = "Edit";
            if (thDelete != null) thDelete.InnerText = "Delete";

            // itemParent is set only from the first row's hidden field, and the same value then
            // governs every row. While it stays 0 on a child surface, each row gets a newly
            // inserted surface item and fresh field records instead of updates to stored ones.
            int itemParent = 0;
            int user = 0;
            // With no user in session, user stays 0. The value is used only as createdBy for items
            // created in the child-surface path.
            if (framework_library.utils.verifySession("user")) user = ((oUser)Session["user"]).recId;

            foreach (RepeaterItem rptItem in rptEdit.Items)
            {
                // Only ItemIndex 0 is read. For example, a hidden value of "57" makes itemParent
                // 57 for every row. An empty value leaves it at 0, and a non-numeric one makes
                // Convert.ToInt32 throw into the catch block.
                if (rptItem.ItemIndex == 0)
                {
                    if (rptItem.FindControl("hfParentSurfaceItemId") != null && IsChildSurface)
                    {
                        HiddenField hfParentItemId = (HiddenField)rptItem.FindControl("hfParentSurfaceItemId");
                        if (hfParentItemId.Value != "") itemParent = Convert.ToInt32(hfParentItemId.Value);
                    }
                }
                
                LinkButton lnkBtnEdit = null;
                LinkButton lnkBtnSave = null;
                LinkButton lnkBtnRemove = null;
                LinkButton lnkBtnCancel = null;
                LinkButton lnkBtnView = null;
               
                lnkBtnEdit = (LinkButton)rptItem.FindControl("lnkEdit");
                lnkBtnSave = (LinkButton)rptItem.FindControl("lnkSaveRow");
                lnkBtnRemove = (LinkButton)rptItem.FindControl("lnkRemove");
                lnkBtnCancel = (LinkButton)rptItem.FindControl("lnkCancel");
                lnkBtnView = (LinkButton)rptItem.FindControl("lnkView");

                // Rows without an lnkEdit control are skipped. For the remaining rows, the link's
                // CommandArgument must hold the integer item id; otherwise int.Parse throws and
                // the whole save stops in the catch block.
                if (lnkBtnEdit == null)
                    continue;

                int id = int.Parse(lnkBtnEdit.CommandArgument);

                // For a child surface with no parent id, the row's own id is replaced by the recId
                // of a newly inserted item. All field records built below then point at this new
                // item rather than at the row's original id.
                if (itemParent == 0 && IsChildSurface)
                {
                    oSurfaceItem surfaceItem = new oSurfaceItem();
                    surfaceItem.createdBy = user;
                    surfaceItem.dateCreated = DateTime.Now;
                    surfaceItem.isActive = true;
                    surfaceItem.isDeleted = false;
                    surfaceItem.isWizardCompleted = false;
                    surfaceItem.lastTabCompleted = 0;
                    surfaceItem.surfaceId = surfaceId;

                    id = xData.SaveTyped("recId", typeof(oSurfaceItem), surfaceItem, "pal_", false);                    
                }

                
                // Puts the row's buttons back in display state: edit, remove and view lose the
                // noShow class, while save and cancel gain it. Each button is checked for null
                // because a template may omit it.
                if (lnkBtnEdit != null) lnkBtnEdit.RemoveCssClass("noShow");
                if (lnkBtnSave != null) lnkBtnSave.AddCssClass("noShow");
                if (lnkBtnRemove != null) lnkBtnRemove.RemoveCssClass("noShow");
                if (lnkBtnCancel != null) lnkBtnCancel.AddCssClass("noShow");
                if (lnkBtnView != null) lnkBtnView.RemoveCssClass("noShow");

                // Placeholder actions give the recId comparisons in the Calculation case an object
                // to read even when the action table lacks a Divide, Lookup or Sum entry.
                oSurfaceAction noteActionDivide = new oSurfaceAction();
                oSurfaceAction noteActionLookup = new oSurfaceAction();
                oSurfaceAction noteActionSum = new oSurfaceAction();
                
                // The full action table is reloaded for every row. Later matches overwrite earlier
                // ones, so if two actions share the name Divide, the last one returned is the one
                // used.
                ArrayList actions = xData.GetTypedCollection("recId", typeof(oSurfaceAction), "", "pal_", false);
                foreach (oSurfaceAction action in actions)
                {
                    if (action.actionType == (int)framework_business.pNums.SurfaceActionType.Calculation)
                    {
                        if (action.action == "Divide")
                            noteActionDivide = action;
                        else if (action.action == "Lookup")
                            noteActionLookup = action;
                    }
                    else if (action.actionType == (int)framework_business.pNums.SurfaceActionType.Aggregation)
                    {
                        if (action.action == "Sum")
                            noteActionSum = action;
                    }
                }

                //=== now lets go through the fields =======

                ArrayList surfaceData = new ArrayList();
                // Records with recId 0 go into surfaceData for insert, and all others go into
                // surfaceDataEdit for update. Each row keeps its own pair of lists.
                ArrayList surfaceDataEdit = new ArrayList();
                foreach (oSurfaceField surfaceField in surfaceFields)
                {                    
                    // Skips non-grid fields, inactive fields and the listed display, media and
                    // signature types. The final && exempts a field named ParentSurfaceItemId, so
                    // such a field is processed even when it is inactive, not in the grid, or of a
                    // skipped type.
                    if (((!surfaceField.isGrid) || (!surfaceField.isActive) || surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Bulleted ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Button ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Carousel ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Code ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.ExpandingTextbox ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.HotSpotText ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.HTML ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Image ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.PatientName ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Plain_Text ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.SignaturePad_CaptureSignature ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Site ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.SurgeonName ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.UploadAttachment ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.UploadImage ||
                        surfaceField.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Video) &&
                        surfaceField.surfaceFieldName != "ParentSurfaceItemId")
                        continue;

                    oSurfaceFieldData surfaceData2 = new oSurfaceFieldData();

                    // For a newly created item, a blank record is keyed by surface, field and the
                    // new item id. For an existing item, the stored record is fetched instead, and
                    // a field with no stored record is skipped rather than created.
                    if (itemParent == 0 && IsChildSurface)
                    {
                        surfaceData2.surfaceId = surfaceId;
                        surfaceData2.surfaceFieldID = surfaceField.recId;
                        surfaceData2.surfaceItemId = id;
                    }
                    else
                    {                        
                        // The criteria values are joined in the same order as the column list. For
                        // example, surface 12, item 340 and field 7 give "12,340,7".
                        ArrayList surfaceData2Fields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), 
                                                        "surfaceId,surfaceItemId,surfaceFieldID",
                                                        surfaceId.ToString() + "," + id.ToString() + "," + surfaceField.recId.ToString(), string.Empty, "pal_", false);
                        if (surfaceData2Fields == null || surfaceData2Fields.Count <= 0)
                            continue;
                        
                        else
                        {
                            // If several stored records match, only the first returned is updated.
                            // The others are left as they are.
                            surfaceData2 = (oSurfaceFieldData)surfaceData2Fields[0];                            
                        }
                    }

                    // The labels are found by naming convention: "lblToSort" plus the field name
                    // holds the sort text, and "lbl" plus the field name holds the display text.
                    // The input control itself uses the bare field name.
                    Label lblToSort = (Label)rptItem.FindControl("lblToSort" + surfaceField.surfaceFieldName);
                    Label lblReadOnlyValue = (Label)rptItem.FindControl("lbl" + surfaceField.surfaceFieldName);

                    // Enum.ToObject accepts any integer. A type id with no case in the switch
                    // below leaves the record untouched, but that record is still queued for
                    // saving.
                    framework_business.pNums.FieldType fieldType = (framework_business.pNums.FieldType)Enum.ToObject(typeof(framework_business.pNums.FieldType), surfaceField.surfaceFieldTypeId);

                    if (lblReadOnlyValue != null)
                    {                        
                        lblReadOnlyValue.RemoveCssClass("noShow");
                    }

                    // Each case follows the same pattern: mark the input with noShow, copy its
                    // value into the matching typed column of the record, and mirror the shown
                    // text into both the display label and the sort label.
                    switch (fieldType)
                    {
                        case framework_business.pNums.FieldType.Letters:
                            TextBox txtLetters = (TextBox)rptItem.FindControl(surfaceField.surfaceFieldName);
                            if (txtLetters != null)
                            {
                                txtLetters.AddCssClass("noShow");

                                surfaceData2.surfaceFieldValueChar = txtLetters.Text;
                                lblReadOnlyValue.Text = surfaceData2.surfaceFieldValueChar;
                                lblToSort.Text = surfaceData2.surfaceFieldValueChar;
                            }
                            break;

                        case framework_business.pNums.FieldType.Numbers:

                            // The ParentSurfaceItemId field always takes the method argument,
                            // never a textbox. Its labels are not touched.
                            if (surfaceField.surfaceFieldName == "ParentSurfaceItemId")
                            {
                                surfaceData2.surfaceFieldValueNum = parentSurfaceItemId;
                            }
                            else
                            {
                                TextBox txtNumber = (TextBox)rptItem.FindControl(surfaceField.surfaceFieldName);
                                if (txtNumber != null)
                                {
                                    txtNumber.AddCssClass("noShow");

                                    // A failed TryParse leaves 0. For example, "12a" is stored as
                                    // 0 and shown as "0", so invalid input is silently replaced
                                    // rather than rejected.
                                    int itemnum = 0;
                                    int.TryParse(txtNumber.Text, out itemnum);
                                    surfaceData2.surfaceFieldValueNum = itemnum;
                                    lblReadOnlyValue.Text = surfaceData2.surfaceFieldValueNum.ToString();
                                    lblToSort.Text = surfaceData2.surfaceFieldValueNum.ToString();
                                }
                            }
                            break;

                        case framework_business.pNums.FieldType.Decimals:
                            TextBox txtDecimal = (TextBox)rptItem.FindControl(surfaceField.surfaceFieldName);
                            if (txtDecimal != null)
                            {
                                txtDecimal.AddCssClass("noShow");
                                // Unparseable text becomes 0. Both labels show the value through
                                // utils.returnFormattedDecimal rather than the raw decimal text.
                                decimal itemdec = 0;
                                decimal.TryParse(txtDecimal.Text, out itemdec);
                                surfaceData2.surfaceFieldValueDecimal = itemdec;
                                lblReadOnlyValue.Text = utils.returnFormattedDecimal(Convert.ToString(surfaceData2.surfaceFieldValueDecimal), false);
                                lblToSort.Text = utils.returnFormattedDecimal(Convert.ToString(surfaceData2.surfaceFieldValueDecimal), false);
                            }
                            break;

                        case framework_business.pNums.FieldType.SelectList:
                            DropDownList ddl = (DropDownList)rptItem.FindControl(surfaceField.surfaceFieldName);
                            if (ddl != null)
                            {
                                ddl.AddCssClass("noShow");
                                // A select list stores the selected value as a lookup id in
                                // surfaceFieldLookupID, with a non-numeric value becoming 0. The
                                // labels show the selected item's text instead.
                                int item = 0;
                                int.TryParse(ddl.SelectedValue, out item);
                                surfaceData2.surfaceFieldLookupID = item;
                                lblReadOnlyValue.Text = ddl.SelectedItem.Text;
                                lblToSort.Text = ddl.SelectedItem.Text;
                            }
                            break;

                        case framework_business.pNums.FieldType.Lookup:
                            ListBox lb = (ListBox)rptItem.FindControl(surfaceField.surfaceFieldName);
                            if (lb != null)
                            {
                                string itemVal = string.Empty;
                                string itemTxt = string.Empty;

                                // A multi-select list joins values with "," and texts with "; ".
                                // For example, selected items (3, "A") and (9, "B") give the
                                // stored value "3,9" and the label "A; B". With nothing selected,
                                // both strings stay empty.
                                foreach (ListItem li in lb.Items)
                                {
                                    if (li.Selected)
                                    {
                                        if (itemVal==string.Empty) { itemVal = li.Value.ToString(); itemTxt = li.Text.ToString(); }
                                        else { itemVal =itemVal + "," + li.Value; itemTxt = itemTxt + "; " + li.Text.ToString(); }
                                    }
                                }
                                // This control is hidden with Visible = false instead of the
                                // noShow class, so it is not rendered at all in the response.
                                lb.Visible = false;
                                surfaceData2.surfaceFieldValueChar = itemVal;
                                lblReadOnlyValue.Text = itemTxt;
                                lblToSort.Text = itemTxt;
                            }
                            break;

                        case framework_business.pNums.FieldType.Date:
                            TextBox txtDate = (TextBox)rptItem.FindControl(surfaceField.surfaceFieldName);
                            if (txtDate != null)
                            {
                                txtDate.AddCssClass("noShow");

                                // An empty date box leaves the record's date and both labels as
                                // they were. For an existing record, this keeps the previously
                                // stored date.
                                if (txtDate.Text != string.Empty)
                                {
                                    // A year-only field gets "/01/01" appended before parsing, so
                                    // a four-digit year entry is stored as the first of January of
                                    // that year.
                                    if (surfaceField.surfaceDateTypeId == (int)framework_business.pNums.SurfaceDateType.DateYear)
                                        surfaceData2.surfaceFieldValueDate = utils.formatStringToDate(txtDate.Text + "/01/01");
                                    else
                                        surfaceData2.surfaceFieldValueDate = utils.formatStringToDate(txtDate.Text);

                                    // Both labels show the parsed date in day/month/year form,
                                    // whatever format was typed.
                                    lblReadOnlyValue.Text = surfaceData2.surfaceFieldValueDate.ToString("dd/MM/yyyy");
                                    lblToSort.Text = surfaceData2.surfaceFieldValueDate.ToString("dd/MM/yyyy");
                                }
                            }
                            break;


                        case framework_business.pNums.FieldType.Checkbox:
                            // The checkbox can be either a WebControls CheckBox or an
                            // HtmlInputCheckBox, told apart by the runtime type name. Its display
                            // twin, "lblchk" plus the field name, must be the same kind. The sort
                            // label receives "Yes" or "No".
                            if (rptItem.FindControl(surfaceField.surfaceFieldName).GetType().Name == "CheckBox")
                            {
                                CheckBox cb = (CheckBox)rptItem.FindControl(surfaceField.surfaceFieldName);
                                CheckBox cbRO = (CheckBox)rptItem.FindControl("lblchk" + surfaceField.surfaceFieldName);
                                if (cb != null && cbRO != null)
                                {
                                    cb.AddCssClass("noShow");
                                    cbRO.RemoveCssClass("noShow");

                                    surfaceData2.surfaceFieldValueBool = cb.Checked;
                                    cbRO.Checked = cb.Checked;

                                    if (surfaceData2.surfaceFieldValueBool)
                                        lblToSort.Text = "Yes";
                                    else
                                        lblToSort.Text = "No";
                                }
                            }
                            else if (rptItem.FindControl(surfaceField.surfaceFieldName).GetType().Name == "HtmlInputCheckBox")
                            {
                                HtmlInputCheckBox cb = (HtmlInputCheckBox)rptItem.FindControl(surfaceField.surfaceFieldName);
                                HtmlInputCheckBox cbRO = (HtmlInputCheckBox)rptItem.FindControl("lblchk" + surfaceField.surfaceFieldName);

                                if (cb != null && cbRO != null)
                                {
                                    // For HTML checkboxes, the whole class attribute is replaced
                                    // on the input and removed from the display twin, rather than
                                    // a single class being toggled.
                                    cb.Attributes.Add("class", "noShow");
                                    cbRO.Attributes.Remove("class");

                                    surfaceData2.surfaceFieldValueBool = cb.Checked;
                                    cbRO.Checked = cb.Checked;

                                    if (surfaceData2.surfaceFieldValueBool)
                                        lblToSort.Text = "Yes";
                                    else
                                        lblToSort.Text = "No";
                                }
                            }
                            break;

                        case framework_business.pNums.FieldType.Time:
                            TextBox txtTime = (TextBox)rptItem.FindControl(surfaceField.surfaceFieldName);
                            if (txtTime != null)
                            { txtTime.AddCssClass("noShow");
                            // Time values are stored as raw text with no parsing or validation.
                            surfaceData2.surfaceFieldValueChar = txtTime.Text;
                            lblReadOnlyValue.Text = surfaceData2.surfaceFieldValueChar;
                            lblToSort.Text = surfaceData2.surfaceFieldValueChar;
                            }
                            break;

                        case framework_business.pNums.FieldType.Calculation:
                            // The text value is cleared first so a recomputation never leaves an
                            // old result behind. The branch is then chosen by comparing the
                            // field's action id with the recIds of the Divide, Lookup and Sum
                            // actions found above.
                            surfaceData2.surfaceFieldValueChar = "";

                            TextBox txtNote = (TextBox)rptItem.FindControl(surfaceField.surfaceFieldName);
                            if (txtNote != null)
                            {
                                // For Divide, actionSource holds the numerator field's id and
                                // actionValue holds the denominator field's id as text. Both
                                // operands are read from the current row's input boxes, not from
                                // saved data.
                                if (surfaceField.actionType == (int)framework_business.pNums.SurfaceActionType.Calculation &&
                                    surfaceField.action == noteActionDivide.recId)
                                {
                                    
                                    //calculation (divide)
                                    decimal? val1 = null;
                                    decimal? val2 = null;
                                    bool isPerc = false;

                                    foreach (oSurfaceField field in surfaceFields)
                                    {
                                        int fieldid = 0;
                                        int.TryParse(surfaceField.actionValue, out fieldid);
                                        decimal itemdec = 0;

                                        // The numerator field can be Letters, Numbers or Decimals;
                                        // its text only counts if it parses as a decimal. Any
                                        // other field type leaves val1 null.
                                        if (field.recId == surfaceField.actionSource)
                                        {
                                            framework_business.pNums.FieldType type = (framework_business.pNums.FieldType)Enum.ToObject(typeof(framework_business.pNums.FieldType), field.surfaceFieldTypeId);
                                            switch (type)
                                            {
                                                case framework_business.pNums.FieldType.Letters:
                                                    TextBox txtField = (TextBox)rptItem.FindControl(field.surfaceFieldName);
                                                    if (txtField != null)
                                                    {
                                                        if (decimal.TryParse(txtField.Text, out itemdec)) val1 = itemdec;
                                                    }
                                                    break;

                                                case framework_business.pNums.FieldType.Numbers:
                                                case framework_business.pNums.FieldType.Decimals:
                                                    TextBox txtField2 = (TextBox)rptItem.FindControl(field.surfaceFieldName);
                                                    if (txtField2 != null)
                                                    {
                                                        if (decimal.TryParse(txtField2.Text, out itemdec)) val1 = itemdec;
                                                    }
                                                    break;
                                            }

                                            // Whether the result is formatted as a decimal depends
                                            // only on the numerator field being of Decimals type;
                                            // the denominator's type plays no part.
                                            if (field.surfaceFieldTypeId == (int)framework_business.pNums.FieldType.Decimals) isPerc = true;

                                        }
                                        else if (fieldid > 0 && field.recId == fieldid)
                                        {
                                            framework_business.pNums.FieldType type = (framework_business.pNums.FieldType)Enum.ToObject(typeof(framework_business.pNums.FieldType), field.surfaceFieldTypeId);
                                            switch (type)
                                            {
                                                case framework_business.pNums.FieldType.Letters:
                                                    TextBox txtField = (TextBox)rptItem.FindControl(field.surfaceFieldName);
                                                    if (txtField != null)
                                                    {
                                                        if (decimal.TryParse(txtField.Text, out itemdec)) val2 = itemdec;
                                                    }
                                                    break;

                                                case framework_business.pNums.FieldType.Numbers:
                                                case framework_business.pNums.FieldType.Decimals:
                                                    TextBox txtField2 = (TextBox)rptItem.FindControl(field.surfaceFieldName);
                                                    if (txtField2 != null)
                                                    {
                                                        if (decimal.TryParse(txtField2.Text, out itemdec)) val2 = itemdec;
                                                    }
                                                    break;
                                            }
                                        }
                                    }

                                    // A missing operand or a zero denominator yields "". For
                                    // example, 7 / 2 with a Numbers numerator gives
                                    // decimal.Round(3.5, 0), which is 4 under the default to-even
                                    // rounding, while 5 / 2 gives 2. With a Decimals numerator, 7
                                    // / 2 is passed to returnFormattedDecimal as 3.5.
                                    if (val1.HasValue && val2.HasValue && val2 != 0)
                                    {
                                        if (isPerc)
                                            surfaceData2.surfaceFieldValueChar = utils.returnFormattedDecimal((val1 / val2).ToString(), false);
                                        else
                                            surfaceData2.surfaceFieldValueChar = decimal.Round((decimal)val1/(decimal)val2,  0).ToString();
                                    }
                                    else
                                    {
                                        surfaceData2.surfaceFieldValueChar = "";
                                    }
                                }

                                else if (surfaceField.actionType == (int)framework_business.pNums.SurfaceActionType.Calculation &&
                                         surfaceField.action == noteActionLookup.recId)
                                {
                                    //look up calculation
                                    decimal val = 0;
                                    // The lookup takes the first field whose id equals
                                    // actionSource and reads its textbox. Only text that parses as
                                    // a decimal reaches CalculateLookup; otherwise the stored
                                    // value stays "".
                                    bool hasValue = false;

                                    foreach (oSurfaceField field in surfaceFields)
                                    {
                                        if (field.recId == surfaceField.actionSource)
                                        {
                                            TextBox txtField = (TextBox)rptItem.FindControl(field.surfaceFieldName);
                                            if (txtField != null)
                                            {
                                                hasValue = decimal.TryParse(txtField.Text, out val);
                                            }
                                            break;
                                        }
                                    }

                                    if (hasValue)
                                    {
                                        surfaceData2.surfaceFieldValueChar = CalculateLookup(surfaceField, val);
                                    }

                                }
                                else if (surfaceField.actionType == (int)framework_business.pNums.SurfaceActionType.Aggregation && surfaceField.action == noteActionSum.recId)
                                {
                                    //aggregation
                                    int surfaceIdTarget = 0;
                                    // actionValue must hold the target surface id as an integer.
                                    // The sum is fetched for the actionSource field under the
                                    // current item id and stored in the decimal column. A
                                    // non-integer actionValue leaves that column unchanged.
                                    if (int.TryParse(surfaceField.actionValue, out surfaceIdTarget))
                                        surfaceData2.surfaceFieldValueDecimal = xData.GetSurfaceAggregationSum(surfaceIdTarget, surfaceField.actionSource, id, false);
                                }
                                else
                                {
                                    //set calculation =====
                                    decimal num;
                                    // Any other calculation field takes its own textbox. Numeric
                                    // text goes into the decimal column and anything else into the
                                    // text column, so one entry never fills both.
                                    num = (decimal)0.0d;
                                    if (decimal.TryParse(txtNote.Text, out num))
                                    {
                                        surfaceData2.surfaceFieldValueDecimal = num;
                                    }
                                    else
                                    {
                                        surfaceData2.surfaceFieldValueChar = txtNote.Text;
                                    }

                                    //if this is a procedure then store the calc value in a session variable
                                    if (surfaceField.actionType == (int)framework_business.pNums.SurfaceActionType.Procedure)
                                    {
                                        // Each row with a procedure field overwrites this session
                                        // value, so after the loop it holds the text of the last
                                        // such row processed.
                                        Session["surfaceCodeUsed"] = txtNote.Text;
                                    }
                                }
                            }

                            break;
                    }
                                       

                        // The record's recId decides between insert and update. Fetched records
                        // keep their stored recId, which sends them to the update list.
                        if (surfaceData2.recId == 0)
                            surfaceData.Add(surfaceData2);
                        else
                            surfaceDataEdit.Add(surfaceData2);
                }

                // The saves happen per row inside the loop. If a later row throws, the rows
                // already written stay saved.
                if (surfaceData.Count > 0)
                    xData.SaveTypedCollection("recId", typeof(oSurfaceFieldData), surfaceData, "pal_", false);

                if (surfaceDataEdit.Count > 0)
                    xData.UpdateTypedCollection("recId", typeof(oSurfaceFieldData), surfaceDataEdit, "pal_", false);
                
                //=== we need to add the surfaceItem to the Query table    
                xData.SaveSurfaceItemToQueryTable(surfaceId, id, true, false);
            }
           
        }
        catch (Exception ex)
        {
            // Any failure ends the remaining rows, logs under the method's name, and queues a
            // redirect to the error page without ending the response.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// edit the surface
    /// </summary>
    private void EditSurface(int itemId, System.Web.UI.WebControls.RepeaterItem rptItem)
    {
        // Only the first matching item is used, because the loop breaks after one pass. An empty
        // result leaves SurfaceAppItem, SurfaceAppItemId and ActiveTabPanel unchanged and performs
        // no redirect.
        try
        {
            ArrayList items = xData.GetTypedByCriteriaSpecific("rcId", typeof(oSurfaceItem), "recId", itemId.ToString(), "", "pal_", false);

            foreach (oSurfaceItem item in items)
            {
                SurfaceAppItem = item;
                SurfaceAppItemId = item.recId;
                ActiveTabPanel = string.Empty;

                // The grid's edit type comes from SurfaceAppGridEditTypeId. An id with no case
                // falls to default, which behaves like NavigateEntireForm.
                pNums.SurfaceGridEditType editType = (pNums.SurfaceGridEditType)Enum.ToObject(typeof(pNums.SurfaceGridEditType), SurfaceAppGridEditTypeId);

                oSurfaceControlParcel surfaceParcel = new oSurfaceControlParcel();

                // Published surfaces always open the full form, whatever the edit type. The parcel
                // in Session carries the app and item to the form view.
                if (SurfaceApp.isPublished)
                {
                    surfaceParcel.SurfaceApp = SurfaceApp;
                    surfaceParcel.SurfaceAppItem = item;
                    Session["SurfaceControlParcel"] = surfaceParcel;

                    // The query string is dropped before mode=form is appended. For example,
                    // ".../grid.aspx?tab=2" becomes ".../grid.aspx?mode=form".
                    Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                }
                else
                {           
                    switch (editType)
                    {
                        case pNums.SurfaceGridEditType.NavigateEntireForm:
                            surfaceParcel.SurfaceApp = SurfaceApp;
                            surfaceParcel.SurfaceAppItem = item;
                            Session["SurfaceControlParcel"] = surfaceParcel;

                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                            break;

                        case pNums.SurfaceGridEditType.InlineCurrentRow:
                            if (rptItem != null)
                            {
                                // Inline row editing needs the repeater item. When that item's
                                // parent is a Repeater, the selected grid tab is also kept.
                                ToggleRowEdit(itemId, item, true, rptItem);
                                if (rptItem.Parent.GetType() == typeof(System.Web.UI.WebControls.Repeater))
                                    KeepSelectedGridTab((Repeater)rptItem.Parent);
                            }

                            break;

                        case pNums.SurfaceGridEditType.InlineEntireGrid:
                            // Entire-grid editing casts the row's parent to Repeater directly and
                            // passes the item's id and surface id along.
                            if (rptItem != null) ToggleGridEdit(true, (Repeater)rptItem.Parent, itemId, item.surfaceId);
                            break;

                        default:                            
                            surfaceParcel.SurfaceApp = SurfaceApp;
                            surfaceParcel.SurfaceAppItem = item;
                            Session["SurfaceControlParcel"] = surfaceParcel;

                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);

                            break;
                    }
                }
                break;
            }

        }
        catch (Exception ex)
        {
            // A failure logs under the method's name and queues a redirect to the error page; the
            // parcel may or may not have been stored, depending on where the failure occurred.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// save the surfacerow
    /// </summary>
    private void SaveSurfaceRow(ref oSurfaceItem _surfaceItem, ref ArrayList surfaceData, RepeaterItem rptItem)
    {
        // The row is processed only when its lnkEdit CommandArgument equals the item's recId.
        // SetRowMode with false then does the work and fills surfaceData through the ref
        // parameter; otherwise surfaceData is returned unchanged.
        try
        {
            ArrayList surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive",
                                        _surfaceItem.surfaceId.ToString() + ",1", "sequence", "pal_", false);
            
            LinkButton lnkBtnEdit = (LinkButton)rptItem.FindControl("lnkEdit");
            LinkButton lnkBtnSave = (LinkButton)rptItem.FindControl("lnkSaveRow");

            if (int.Parse(lnkBtnEdit.CommandArgument) == _surfaceItem.recId)
            {               
                SetRowMode(rptItem, _surfaceItem, false, ref surfaceData);
            }                          
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// performbulkdupdate
    /// </summary>
    private bool PerformBulkUpdate(oSurfaceItem item, ArrayList bulkFields)
    {
        // The method returns true only when SaveBulkUpdate and the item update both succeed.
        // success is set before the note is written, so an exception while saving the note is
        // logged and redirected while the method still returns true.
        bool success = false;
        
        try
        {
            oUser user = handler.ReturnUser();
            
            // The audit fields are stamped and the item is forced active and undeleted before
            // SaveBulkUpdate sees it. All of this happens before anything is written.
            item.dateUpdated = DateTime.Now;
            item.updatedBy = user.recId;
            item.isActive = true;
            item.isDeleted = false;

            ArrayList data = new ArrayList();
            if (SaveBulkUpdate(item, bulkFields, ref data)) 
            {
                if (xData.UpdateTyped("recId", item.recId.ToString(), typeof(oSurfaceItem), item, "pal_", false))
                {
                    // The field records gathered by SaveBulkUpdate are written only after the item
                    // update reports success. The query table is refreshed after that.
                    xData.UpdateTypedCollection("recId", typeof(oSurfaceFieldData), data, "pal_", false);
                    xData.SaveSurfaceItemToQueryTable(item.surfaceId, item.recId, true, false);

                    success = true;

                    //save the surface note
                    string surfaceTitle = "";
                    // GetHashCode on an enum returns its underlying integer, so this query finds
                    // active PatientName fields of the current app. The first one's name labels
                    // the note, and the label stays "" if there is none.
                    foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive", SurfaceApp.recId.ToString() + "," + pNums.FieldType.PatientName.GetHashCode().ToString() + ",1", string.Empty, "pal_", false))
                    {
                        surfaceTitle = field.surfaceFieldName;
                        break;
                    }

                   
                    // The note records the edit against this item, attributed to the current user.
                    // Its assigned recId is kept on the note object but not used afterwards.
                    oNote note = new oNote();

                    note.moduleId = pNums.Module.Surface.GetHashCode();
                    note.typeId = pNums.NoteType.SurfaceItemEdit.GetHashCode();
                    note.entityId = item.recId;
                    note.title = "Surface Item Details Edited";
                    note.caption = "The surface item details were edited.";
                    note.dateSaved = System.DateTime.Now;
                    note.userIdSaved = user.recId;
                    note.isActive = true;
                    note.fieldName = surfaceTitle;

                    note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);                    
                }
            }

        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

        return success;
    }

    /// <summary>
    /// Empties the bulk panel inputs whose IDs are "bulk_" plus the field name. Numbers, Decimals
    /// and Time boxes lose their text and select lists lose their selection. Any other type is left
    /// as it is, and Bulleted and Button fields are skipped before the type switch.
    /// </summary>
    private void ClearBulkUpdate(ArrayList bulkFields)
    {
        try
        {
            foreach (oSurfaceField field in bulkFields)
            {
                if (field.surfaceFieldTypeId == (int)pNums.FieldType.Bulleted ||
                    field.surfaceFieldTypeId == (int)(pNums.FieldType.Button))
                    continue;

                pNums.FieldType type = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), field.surfaceFieldTypeId);
                switch (type)
                {
                    case pNums.FieldType.Numbers:
                        TextBox txtNum = (TextBox)pnlBulkUpdate.FindControl("bulk_" + field.surfaceFieldName);
                        if (txtNum != null)
                        {
                            txtNum.Text = "";
                        }
                        break;

                    case pNums.FieldType.Decimals:
                        TextBox txtDec = (TextBox)pnlBulkUpdate.FindControl("bulk_" + field.surfaceFieldName);
                        if (txtDec != null)
                        {
                            txtDec.Text = "";
                        }
                        break;

                    case pNums.FieldType.SelectList:
                        DropDownList ddl = (DropDownList)pnlBulkUpdate.FindControl("bulk_" + field.surfaceFieldName);
                        if (ddl != null)
                        {
                            ddl.ClearSelection();
                        }
                        break;

                    case pNums.FieldType.Time:
                        TextBox txtTime = (TextBox)pnlBulkUpdate.FindControl("bulk_" + field.surfaceFieldName);
                        if (txtTime != null)
                        {
                            txtTime.Text = "";
                        }
                        break;
                }

            }

        }
        catch (Exception ex)
        {
            // A failure logs under the method's name and queues a redirect to the error page.
            // Inputs cleared before the failure stay cleared.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
}
