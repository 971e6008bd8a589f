/*
 * Collects what a user entered on a generated surface form, saves it as one field-data record per
 * surface field, and then rebuilds a nested child surface control inside the parent page.
 * SaveBubbleData loads the surface's field definitions and the item's stored field data, and finds
 * the system actions by name. It then walks each field, locates its control in pnlSurfaceForm by
 * field name, and writes the value into one typed slot (char, num, decimal, date, bool or lookup
 * id) before one batch save. Patient detail fields are captured along the way for a registration
 * email, using the class-level mailSent flag that the checkbox branch also sets. PersistChildApp
 * loads the child surface's user control, building it first if its .ascx file is absent,
 * configures it from this control's state and places it in the parent's Sub placeholder.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using framework_business;
using framework_library;
using Telerik.Web.UI;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Collections.Generic;


public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    /// <summary>
    /// Returns false as soon as a unique text or number field holds a duplicate value, before the
    /// batch save runs; otherwise saves every field's data and returns true.
    /// </summary>
    private bool SaveBubbleData(oSurfaceItem surfaceItem)
    {
        bool result;
        // Gathers one oSurfaceFieldData per field definition, in the order of mFields, for the
        // single SaveTypedCollection call at the end.
        ArrayList surfaceFieldDataList = new ArrayList();

        // Extract onto fields for
        //      Lookup
        //      Divide
        //      Sum

        ArrayList mFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", surfaceItem.surfaceId.ToString(), "sequence", "pal_", false);

        // Get surface item data
        DataTable mSurfaceFieldData = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", surfaceItem.surfaceId + "," + surfaceItem.recId, "recId", "pal_", false);
        // The fresh table is replaced on the next line; only the cloned schema of
        // mSurfaceFieldData matters, so matching rows can be copied in per field.
        DataTable mNewRow = new DataTable();
        mNewRow = mSurfaceFieldData.Clone();

        // Each action starts as a new empty object so that the recId comparisons further down
        // still work when no action with that name exists.
        oSurfaceAction divideAction = new oSurfaceAction();
        oSurfaceAction lookupAction = new oSurfaceAction();
        oSurfaceAction lookupFieldAction = new oSurfaceAction();
        oSurfaceAction sumAction = new oSurfaceAction();

        // get surface action list
        foreach (object corAction in xData.GetTypedCollection("recId", typeof(oSurfaceAction), "", "pal_", false))
        {
            // The loop does not stop early, so if two actions share a name and type, the last one
            // read is kept.
            oSurfaceAction nAction = (oSurfaceAction)corAction;
            // get references for system actions
            if (nAction.actionType == 1)
            {
                // Divide, Lookup and Lookup Field are only taken from action type 1; Sum is only
                // taken from action type 6, matching the actionType checks on fields below.
                if (nAction.action == "Divide")
                    divideAction = nAction;
                else if (nAction.action == "Lookup")
                    lookupAction = nAction;
                else if (nAction.action == "Lookup Field")
                    lookupFieldAction = nAction;
            }
            else if (nAction.actionType == 6)
            {
                if (nAction.action == "Sum")
                    sumAction = nAction;
            }
        }


        // These locals collect patient details from specific field names during the loop; any that
        // are not on the form stay empty when passed to SendRegistrationEmail.
        string fName = "";
        string fSurname = "";
        string fEmail = "";
        string fRegNumber = "";
        string fMobile = "";
        string fDate = "";
        foreach (oSurfaceField surfaceField in mFields)
        {
            //Get data from database to modify else create new body
            oSurfaceFieldData surfaceFieldData = new oSurfaceFieldData();

            // Emptied on every pass so rows copied for the previous field cannot be mistaken for
            // this field's stored data.
            mNewRow.Clear();

            // Selects the stored rows whose surfaceFieldID equals this field's recId; usually zero
            // or one row.
            EnumerableRowCollection<DataRow> enumerableRowCollection = mSurfaceFieldData.AsEnumerable().Where(enVal => enVal.Field<Int32>("surfaceFieldID") == surfaceField.recId);
            // When nothing matches, nothing is loaded and mNewRow stays empty, so the freshly
            // created oSurfaceFieldData is used as a new record.
            enumerableRowCollection.CopyToDataTable(mNewRow, System.Data.LoadOption.OverwriteChanges);

            // Takes only the first converted row; any further rows for the same field are ignored.
            foreach (oSurfaceFieldData nSurfaceFieldData in utils.ConvertDataTableToList(mNewRow, typeof(oSurfaceFieldData)))
            {
                surfaceFieldData = nSurfaceFieldData;
                break;
            }

            // Re-stamps the keys on both loaded and new objects, so a new record is tied to this
            // field, surface and item.
            surfaceFieldData.surfaceFieldID = surfaceField.recId;
            surfaceFieldData.surfaceId = surfaceItem.surfaceId;
            surfaceFieldData.surfaceItemId = surfaceItem.recId;

            // Headings, subheadings and inactive fields skip value capture but still fall through
            // to the list add below, so their existing data is saved back unchanged.
            if (surfaceField.surfaceFieldTypeId != (int)pNums.FieldType.heading && surfaceField.surfaceFieldTypeId != (int)pNums.FieldType.subHeading)
            {
                if (surfaceField.isActive)
                {
                    // Converts the stored integer type id to the enum. An id with no matching
                    // member matches no case and adds nothing.
                    pNums.FieldType nFieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), surfaceField.surfaceFieldTypeId);
                    switch (nFieldType)
                    {
                        case pNums.FieldType.text:
                            // Every branch looks up its control by the field's name, and a missing
                            // control leaves the data object as loaded.
                            TextBox txtField = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                            if (txtField != null)
                            {
                                // Lookup Field values come from the database, not from what was
                                // typed: the procedure is called with this field and item ids, and
                                // its first cell overwrites both the textbox and the stored value.
                                if (surfaceField.actionType == 1 && surfaceField.action == lookupFieldAction.recId)
                                {
                                    List<oDynamicParam> mParams = new List<oDynamicParam>();

                                    oDynamicParam param1 = new oDynamicParam();
                                    param1.paramDisplayName = "surfaceFieldId";
                                    param1.paramObject = surfaceField.recId;
                                    mParams.Add(param1);

                                    oDynamicParam param2 = new oDynamicParam();
                                    param2.paramDisplayName = "surfaceItemId";
                                    param2.paramObject = surfaceItem.recId;
                                    mParams.Add(param2);

                                    DataTable selectedValue = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetSurfaceActionLookupFieldValue", mParams, "pal_", false);
                                    if (selectedValue != null && selectedValue.Rows.Count > 0)
                                    {
                                        txtField.Text = selectedValue.Rows[0][0].ToString();
                                        surfaceFieldData.surfaceFieldValueChar = txtField.Text;
                                    }
                                    else
                                    {
                                        // No result clears both the display and the stored value,
                                        // so a stale lookup does not survive the save.
                                        txtField.Text = "";
                                        surfaceFieldData.surfaceFieldValueChar = "";
                                    }
                                }
                                else
                                {
                                    // The duplicate check runs before the value is assigned.
                                    // Returning false here abandons the whole save, including
                                    // fields already processed in this loop.
                                    if (surfaceField.isUnique)
                                    {
                                        string uniqueValue = txtField.Text;
                                        if (IsDuplicate(surfaceFieldData.surfaceItemId, surfaceField, uniqueValue, false))
                                        {
                                            return false;
                                        }
                                    }
                                    // Stores the raw text, then copies it into the email locals
                                    // when the field name matches one of the fixed patient detail
                                    // names.
                                    surfaceFieldData.surfaceFieldValueChar = txtField.Text;
                                    if (surfaceField.surfaceFieldName == "PatientInformation_PatientDetails_FirstNames")
                                        fName = txtField.Text;
                                    if (surfaceField.surfaceFieldName == "PatientInformation_PatientDetails_Surname")
                                        fSurname = txtField.Text;
                                    if (surfaceField.surfaceFieldName == "PatientInformation_PatientDetails_EmailAddress")
                                        fEmail = txtField.Text;
                                    if (surfaceField.surfaceFieldName == "PatientInformation_PatientDetails_MobileNumber")
                                        fMobile = txtField.Text;
                                }
                            }
                            break;

                        case pNums.FieldType.number:
                            TextBox txtFieldNumber = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                            if (txtFieldNumber != null)
                            {

                                // ParentSurfaceItemId is a reserved field name. Its value comes
                                // from the control's ParentSurfaceItemId property, never from the
                                // textbox.
                                if (surfaceField.surfaceFieldName != "ParentSurfaceItemId")
                                {
                                    // A Sum field ignores the typed text. Its actionValue must
                                    // parse as an integer aggregation id, or the stored numeric
                                    // value is left as loaded.
                                    if (surfaceField.actionType == 6 && surfaceField.action == sumAction.recId)
                                    {
                                        int aggId = 0;
                                        if (int.TryParse(surfaceField.actionValue, out aggId))
                                        {
                                            decimal aggValue = xData.GetSurfaceAggregationSum(aggId, surfaceField.actionSource, surfaceItem.recId, false);

                                            int agg = 0;
                                            // Truncates toward zero before converting, e.g. 12.75
                                            // becomes 12 and -3.9 becomes -3. A sum outside the
                                            // int range fails the parse and is stored as 0.
                                            decimal aggTruncate = Math.Truncate(aggValue);
                                            if (!int.TryParse(aggTruncate.ToString(), out agg))
                                                agg = 0;

                                            surfaceFieldData.surfaceFieldValueNum = agg;
                                        }
                                    }
                                    else
                                    {
                                        // Uniqueness is checked with the number flag set, on the
                                        // raw text, before it is parsed.
                                        if (surfaceField.isUnique)
                                        {
                                            string uniqueNumber = txtFieldNumber.Text;
                                            if (IsDuplicate(surfaceFieldData.surfaceItemId, surfaceField, uniqueNumber, true))
                                            {
                                                return false;
                                            }
                                        }

                                        int numberValue = 0;
                                        // Text that is not an integer, such as an empty box or
                                        // "4.5", is stored as 0.
                                        int.TryParse(txtFieldNumber.Text, out numberValue);
                                        surfaceFieldData.surfaceFieldValueNum = numberValue;

                                        //### Controlled
                                        if (surfaceField.isControlled)
                                        {
                                            // A controlledValue that is missing or not numeric
                                            // counts as 0 in the comparison.
                                            int controlledValue = 0;
                                            int.TryParse(surfaceField.controlledValue, out controlledValue);
                                            // Only moves the counter up by one, not to the entered
                                            // number. For example, with a stored 100 and an entry
                                            // of 105, the definition is saved with 101.
                                            if (numberValue > controlledValue)
                                            {
                                                controlledValue++;
                                                surfaceField.controlledValue = controlledValue.ToString();
                                                // The field definition itself is written at once,
                                                // separately from the field-data batch save at the
                                                // end.
                                                xData.UpdateTyped("recId", surfaceField.recId.ToString(), typeof(oSurfaceField), surfaceField, "pal_", false);

                                            }
                                        }
                                        // The patient number reaches the email as the parsed
                                        // integer, so non-numeric input is sent as "0".
                                        if (surfaceField.surfaceFieldName == "PatientInformation_PatientDetails_PatientNumber")
                                            fRegNumber = numberValue.ToString();
                                        //### Controlled
                                    }
                                }
                                else
                                {
                                    if (surfaceField.surfaceFieldName == "ParentSurfaceItemId")
                                    {
                                        // Only reached when the textbox exists, because the whole
                                        // block sits inside the txtFieldNumber null check.
                                        surfaceFieldData.surfaceFieldValueNum = base.ParentSurfaceItemId;
                                    }
                                }
                            }
                            break;

                        case pNums.FieldType.currency:
                            TextBox txtFieldCurrency = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                            if (txtFieldCurrency != null)
                            {
                                // A Sum currency field keeps the full decimal sum, unlike the
                                // number case, which truncates it to an integer.
                                if (surfaceField.actionType == 6 && surfaceField.action == sumAction.recId)
                                {
                                    int aggId = 0;
                                    if (int.TryParse(surfaceField.actionValue, out aggId))
                                    {
                                        surfaceFieldData.surfaceFieldValueDecimal = xData.GetSurfaceAggregationSum(aggId, surfaceField.actionSource, surfaceItem.recId, false);
                                    }
                                }
                                else if (surfaceField.actionType == 1 && surfaceField.action == divideAction.recId)
                                {
                                    // d1Value is the numerator, read from the field whose recId
                                    // equals actionSource. d2Value is the denominator, read from
                                    // the field whose recId equals the integer in actionValue.
                                    decimal? d1Value = null, d2Value = null;
                                    foreach (oSurfaceField dField in mFields)
                                    {
                                        int divSurfaceFieldValueNum = 0;
                                        // actionValue is parsed again on every pass over mFields.
                                        // A value that does not parse gives 0, so the denominator
                                        // branch can never match.
                                        int.TryParse(surfaceField.actionValue, out divSurfaceFieldValueNum);
                                        decimal divIntVal = 0;
                                        // The numerator test comes first and uses else-if, so a
                                        // field named as both source and divisor only supplies the
                                        // numerator.
                                        if (dField.recId == surfaceField.actionSource)
                                        {
                                            pNums.FieldType dFieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), dField.surfaceFieldTypeId);
                                            switch (dFieldType)
                                            {
                                                case pNums.FieldType.text:
                                                    TextBox txtSourceField = (TextBox)pnlSurfaceForm.FindControl(dField.surfaceFieldName);
                                                    if (txtSourceField != null)
                                                    {
                                                        if (decimal.TryParse(txtSourceField.Text, out divIntVal))
                                                            d1Value = divIntVal;
                                                    }
                                                    break;

                                                case pNums.FieldType.number:
                                                case pNums.FieldType.currency:
                                                    TextBox txtValue = (TextBox)pnlSurfaceForm.FindControl(dField.surfaceFieldName);
                                                    if (txtValue != null)
                                                    {
                                                        if (decimal.TryParse(txtValue.Text, out divIntVal))
                                                            d1Value = divIntVal;
                                                    }
                                                    break;
                                            }
                                        }
                                        else if ((divSurfaceFieldValueNum > 0) && (dField.recId == divSurfaceFieldValueNum))
                                        {
                                            pNums.FieldType dFieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), dField.surfaceFieldTypeId);
                                            switch (dFieldType)
                                            {
                                                case pNums.FieldType.text:
                                                    TextBox txtSourceField = (TextBox)pnlSurfaceForm.FindControl(dField.surfaceFieldName);
                                                    if (txtSourceField != null)
                                                    {
                                                        if (decimal.TryParse(txtSourceField.Text, out divIntVal))
                                                            d2Value = divIntVal;
                                                    }
                                                    break;

                                                case pNums.FieldType.number:
                                                case pNums.FieldType.currency:
                                                    TextBox txtValue = (TextBox)pnlSurfaceForm.FindControl(dField.surfaceFieldName);
                                                    if (txtValue != null)
                                                    {
                                                        if (decimal.TryParse(txtValue.Text, out divIntVal))
                                                            d2Value = divIntVal;
                                                    }
                                                    break;
                                            }
                                        }
                                    }

                                    // Any missing or unparsable operand, or a zero divisor, stores
                                    // 0. Otherwise 10 divided by 4, for example, stores 2.5.
                                    if (d1Value.HasValue && d2Value.HasValue && !(d2Value == 0))
                                        surfaceFieldData.surfaceFieldValueDecimal = (d1Value.Value / d2Value.Value);
                                    else
                                        surfaceFieldData.surfaceFieldValueDecimal = 0;
                                }
                                else
                                {
                                    decimal curValue = 0;
                                    // A plain currency field stores the parsed decimal, or 0 when
                                    // the text does not parse.
                                    decimal.TryParse(txtFieldCurrency.Text, out curValue);
                                    surfaceFieldData.surfaceFieldValueDecimal = curValue;
                                }
                            }
                            break;

                        case pNums.FieldType.dropDownList:
                            DropDownList ddList = (DropDownList)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                            if (ddList != null)
                            {
                                // Fields bound to a relational object store text. Empty or "0"
                                // means no relational object, and the selection is then stored as
                                // an integer lookup id.
                                if (surfaceField.relationalObject.Length > 0 && surfaceField.relationalObject != "0")
                                {
                                    // For the oSurface object the visible item text is stored
                                    // rather than its value, provided an item is selected.
                                    if (surfaceField.relationalObject == "oSurface" && ddList.SelectedItem != null)
                                        surfaceFieldData.surfaceFieldValueChar = ddList.SelectedItem.Text;
                                    else
                                        surfaceFieldData.surfaceFieldValueChar = ddList.SelectedValue.ToString();
                                }
                                else
                                {
                                    int ddSelectedValue = 0;
                                    // A selected value that is not an integer stores lookup id 0.
                                    int.TryParse(ddList.SelectedValue, out ddSelectedValue);
                                    surfaceFieldData.surfaceFieldLookupID = ddSelectedValue;

                                    // An optional reason textbox is found by the "reason" prefix
                                    // plus the field name; its text is saved in the char slot
                                    // beside the lookup id.
                                    TextBox txtOptionalReason = (TextBox)pnlSurfaceForm.FindControl("reason" + surfaceField.surfaceFieldName);
                                    if (txtOptionalReason != null)
                                        surfaceFieldData.surfaceFieldValueChar = txtOptionalReason.Text;
                                }
                            }
                            break;

                        case pNums.FieldType.listBox:
                            ListBox lbList = (ListBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                            if (lbList != null)
                            {
                                string selectedValues = string.Empty;
                                // Selected item values are joined with commas in list order, e.g.
                                // items 3 and 7 selected give "3,7". Nothing selected stores an
                                // empty string.
                                foreach (ListItem item in lbList.Items)
                                {
                                    if (item.Selected)
                                    {
                                        if (selectedValues == string.Empty)
                                            selectedValues = item.Value.ToString();
                                        else
                                            selectedValues += "," + item.Value;
                                    }
                                }

                                surfaceFieldData.surfaceFieldValueChar = selectedValues;
                            }
                            break;

                        case pNums.FieldType.date:
                            TextBox txtFieldDate = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                            if (txtFieldDate != null)
                            {
                                // An empty date box leaves the stored date as loaded instead of
                                // converting empty text.
                                if (txtFieldDate.Text != string.Empty)
                                    surfaceFieldData.surfaceFieldValueDate = utils.formatStringToDate(txtFieldDate.Text);

                                // The registration date is passed to the email as the raw typed
                                // text, not the converted date.
                                if (surfaceField.surfaceFieldName == "PatientInformation_PatientDetails_RegistrationDate")
                                    fDate = txtFieldDate.Text;
                            }
                            break;

                        case pNums.FieldType.checkBox:
                            CheckBox chField = (CheckBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                            if (chField != null)
                            {
                                // For the email-sent checkbox, mailSent records the posted state,
                                // then the box is forced to ticked, so this field is always saved
                                // as true.
                                if (surfaceField.surfaceFieldName == "PatientInformation_PatientDetails_EmailSent")
                                {
                                    mailSent = chField.Checked;
                                    chField.Checked = true;
                                }

                                surfaceFieldData.surfaceFieldValueBool = chField.Checked;
                            }
                            break;

                        // Image and static label fields carry no posted value and add their data
                        // object unchanged.
                        case pNums.FieldType.image:
                            break;

                        case pNums.FieldType.radioButton:
                            RadioButtonList rbList = (RadioButtonList)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                            if (rbList != null)
                            {
                                int rbSelectedValue = 0;
                                // The selected radio value is stored as a lookup id, with 0 for no
                                // selection or a non-integer value; an optional reason box is read
                                // the same way as for drop-down lists.
                                int.TryParse(rbList.SelectedValue, out rbSelectedValue);
                                surfaceFieldData.surfaceFieldLookupID = rbSelectedValue;
                                TextBox txtOptionalReason = (TextBox)pnlSurfaceForm.FindControl("reason" + surfaceField.surfaceFieldName);
                                if (txtOptionalReason != null)
                                    surfaceFieldData.surfaceFieldValueChar = txtOptionalReason.Text;
                            }
                            break;

                        case pNums.FieldType.label:
                            break;

                        case pNums.FieldType.labelDyn:
                            // A dynamic label is read from a TextBox control, and its text is
                            // saved as char data.
                            TextBox labelDynField = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                            if (labelDynField != null)
                            {
                                surfaceFieldData.surfaceFieldValueChar = labelDynField.Text;
                            }
                            break;
                            
                        case pNums.FieldType.calculatedCurrency:
                            TextBox txtFieldCalculatedCurrency = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                            if (txtFieldCalculatedCurrency != null)
                            {
                                // This divide branch only writes the formatted quotient back into
                                // the textbox; it does not set any value on surfaceFieldData.
                                if (surfaceField.actionType == 1 && surfaceField.action == divideAction.recId)
                                {
                                    // Reads operands the same way as the currency divide: the
                                    // numerator from actionSource and the denominator from the id
                                    // in actionValue.
                                    decimal? d1Value = null, d2Value = null;
                                    foreach (oSurfaceField dField in mFields)
                                    {
                                        int divSurfaceFieldValueNum = 0;
                                        int.TryParse(surfaceField.actionValue, out divSurfaceFieldValueNum);
                                        decimal divIntVal = 0;
                                        if (dField.recId == surfaceField.actionSource)
                                        {
                                            pNums.FieldType dFieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), dField.surfaceFieldTypeId);
                                            switch (dFieldType)
                                            {
                                                case pNums.FieldType.text:
                                                    TextBox txtSourceField = (TextBox)pnlSurfaceForm.FindControl(dField.surfaceFieldName);
                                                    if (txtSourceField != null)
                                                    {
                                                        if (decimal.TryParse(txtSourceField.Text, out divIntVal))
                                                            d1Value = divIntVal;
                                                    }
                                                    break;

                                                case pNums.FieldType.number:
                                                case pNums.FieldType.currency:
                                                    TextBox txtValue = (TextBox)pnlSurfaceForm.FindControl(dField.surfaceFieldName);
                                                    if (txtValue != null)
                                                    {
                                                        if (decimal.TryParse(txtValue.Text, out divIntVal))
                                                            d1Value = divIntVal;
                                                    }
                                                    break;
                                            }
                                        }
                                        else if ((divSurfaceFieldValueNum > 0) && (dField.recId == divSurfaceFieldValueNum))
                                        {
                                            pNums.FieldType dFieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), dField.surfaceFieldTypeId);
                                            switch (dFieldType)
                                            {
                                                case pNums.FieldType.text:
                                                    TextBox txtSourceField = (TextBox)pnlSurfaceForm.FindControl(dField.surfaceFieldName);
                                                    if (txtSourceField != null)
                                                    {
                                                        if (decimal.TryParse(txtSourceField.Text, out divIntVal))
                                                            d2Value = divIntVal;
                                                    }
                                                    break;

                                                case pNums.FieldType.number:
                                                case pNums.FieldType.currency:
                                                    TextBox txtValue = (TextBox)pnlSurfaceForm.FindControl(dField.surfaceFieldName);
                                                    if (txtValue != null)
                                                    {
                                                        if (decimal.TryParse(txtValue.Text, out divIntVal))
                                                            d2Value = divIntVal;
                                                    }
                                                    break;
                                            }
                                        }
                                    }

                                    // When an operand is missing or the divisor is zero, the box
                                    // is blanked instead of showing 0.
                                    if (d1Value.HasValue && d2Value.HasValue && d2Value != 0)
                                        txtFieldCalculatedCurrency.Text = utils.returnFormattedDecimal((d1Value / d2Value).ToString(),false);
                                    else
                                        txtFieldCalculatedCurrency.Text = "";
                                }
                                else if (surfaceField.actionType == 1 && surfaceField.action == lookupAction.recId)
                                {
                                    // A Lookup reads a decimal from the field whose recId equals
                                    // actionSource, and stops at the first such field.
                                    decimal surfaceFieldValue = 0;
                                    bool success = false;
                                    foreach (oSurfaceField dField in mFields)
                                    {
                                        if (dField.recId == surfaceField.actionSource)
                                        {
                                            TextBox txtText = (TextBox)pnlSurfaceForm.FindControl(dField.surfaceFieldName);
                                            if (txtText != null)
                                            {
                                                success = decimal.TryParse(txtText.Text, out surfaceFieldValue);
                                            }
                                            break;
                                        }
                                    }

                                    // CalculateLookup runs only when the source text parsed as a
                                    // decimal. Otherwise the stored char value is left as loaded.
                                    if (success)
                                    {
                                        surfaceFieldData.surfaceFieldValueChar = CalculateLookup(surfaceField, surfaceFieldValue);
                                    }

                                }
                                else if (surfaceField.actionType == 6 && surfaceField.action == sumAction.recId)
                                {
                                    // A Sum calculated currency stores the full decimal sum, as in
                                    // the plain currency case.
                                    int aggId = 0;
                                    if (int.TryParse(surfaceField.actionValue, out aggId))
                                        surfaceFieldData.surfaceFieldValueDecimal = xData.GetSurfaceAggregationSum(aggId, surfaceField.actionSource, surfaceItem.recId, false);
                                }
                                else
                                {
                                    decimal curValue = 0;
                                    // Free text that is not a decimal is kept in the char slot
                                    // instead, so it is not lost.
                                    if (decimal.TryParse(txtFieldCalculatedCurrency.Text, out curValue))
                                    {
                                        surfaceFieldData.surfaceFieldValueDecimal = curValue;
                                    }
                                    else
                                    {
                                        surfaceFieldData.surfaceFieldValueChar = txtFieldCalculatedCurrency.Text;
                                    }
                                }
                            }

                            break;

                        case pNums.FieldType.address:
                            // An address is spread over six textboxes named after the field with
                            // suffixes 1 to 6.
                            TextBox tbAdd1 = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName + "1");
                            TextBox tbAdd2 = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName + "2");
                            TextBox tbAdd3 = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName + "3");
                            TextBox tbAdd4 = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName + "4");
                            TextBox tbAdd5 = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName + "5");
                            TextBox tbAdd6 = (TextBox)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName + "6");

                            // Builds "~n~text~|~" segments, and a missing box contributes only
                            // "~|~" so later parts keep their place. For example, boxes 1 to 6
                            // holding "12 Main", "", "", "", "", "8001" give "~1~12
                            // Main~|~~2~~|~~3~~|~~4~~|~~5~South Africa~|~~6~8001".
                            string resultAdd = string.Empty;

                            if (tbAdd1 != null)
                                resultAdd += "~1~" + tbAdd1.Text + "~|~";
                            else
                                resultAdd += "~|~";


                            if (tbAdd2 != null)
                                resultAdd += "~2~" + tbAdd2.Text + "~|~";
                            else
                                resultAdd += "~|~";

                            if (tbAdd3 != null)
                                resultAdd += "~3~" + tbAdd3.Text + "~|~";
                            else
                                resultAdd += "~|~";

                            if (tbAdd4 != null)
                                resultAdd += "~4~" + tbAdd4.Text + "~|~";
                            else
                                resultAdd += "~|~";

                            // Part 5 defaults to "South Africa" when the box exists but is empty.
                            if (tbAdd5 != null)
                            {
                                if (tbAdd5.Text == string.Empty)
                                    resultAdd += "~5~South Africa~|~";
                                else
                                    resultAdd += "~5~" + tbAdd5.Text + "~|~";
                            }
                            else
                                resultAdd += "~|~";

                            // Part 6 has no trailing separator. When its box is missing, the
                            // trailing "~|~" left by part 5 is removed by the clean-up below.
                            if (tbAdd6 != null)
                                resultAdd += "~6~" + tbAdd6.Text;

                            //Clean
                            if (resultAdd.Substring(resultAdd.Length - 3).Equals("~|~") && resultAdd.Length > 3)
                                resultAdd = resultAdd.Substring(0, resultAdd.Length - 3);

                            // The string is always at least fifteen characters before clean-up,
                            // because parts 1 to 5 each add a separator, so the length test never
                            // fails.
                            surfaceFieldData.surfaceFieldValueChar = resultAdd;
                            break;

                        case pNums.FieldType.multiCheckBox:
                            // In the alternate view the options are one CheckBoxList, and only
                            // selected items are written, each as "value~R~~|~".
                            if (surfaceField.alternateView)
                            {
                                CheckBoxList cbList = (CheckBoxList)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);
                                if (cbList != null)
                                {
                                    string checkResult = "";
                                    foreach (ListItem item in cbList.Items)
                                    {
                                        if (item.Selected)
                                        {
                                            checkResult += item.Value.ToString() + "~R~" + "" + "~|~";
                                        }

                                    }
                                    surfaceFieldData.surfaceFieldValueChar = checkResult;
                                }
                            }
                            else
                            {
                                // In the default view the options are separate CheckBox controls
                                // inside a panel named after the field.
                                Panel pCheckup = (Panel)pnlSurfaceForm.FindControl(surfaceField.surfaceFieldName);

                                if (pCheckup != null)
                                {
                                    string checkResult = "";

                                    foreach (Control c in pCheckup.Controls)
                                    {
                                        // Matches the exact CheckBox type, so subclasses of
                                        // CheckBox in the panel are skipped.
                                        if (c.GetType() == typeof(CheckBox))
                                        {
                                            CheckBox chkField = (CheckBox)c;

                                            if (chkField.Checked)
                                            {

                                                string chkfieldId = "";
                                                string chkfieldText = "";

                                                // The option id is the part of the control ID after
                                                // its last underscore. For example, "chk_12" ticked
                                                // with the reason "pain" in the sibling box
                                                // "chk_12Text" gives "12~R~pain~|~".
                                                if (chkField.ID.LastIndexOf("_") > 0)
                                                {
                                                    chkfieldId = chkField.ID.Substring((chkField.ID.LastIndexOf("_") + 1));

                                                    TextBox txtOptionalReason = (TextBox)chkField.Parent.FindControl(chkField.ID + "Text");
                                                    if (txtOptionalReason != null)
                                                        chkfieldText += txtOptionalReason.Text;
                                                }


                                                // A ticked box whose ID has no underscore after the
                                                // first character yields an empty segment, the same
                                                // as an unticked one.
                                                checkResult += chkfieldId + "~R~" + chkfieldText + "~|~";
                                            }
                                            else
                                            {
                                                // An unticked box still writes an empty "~R~~|~"
                                                // segment, so the string keeps one segment per
                                                // checkbox in panel order.
                                                checkResult += "~R~" + "" + "~|~";
                                            }

                                        }
                                    }
                                    surfaceFieldData.surfaceFieldValueChar = checkResult;
                                }
                            }
                            break;
                        case pNums.FieldType.childDataShoppingList:
                            // Child shopping-list fields are handed to SetSurfaceControlState with
                            // a new record that carries only the three keys. The loaded
                            // surfaceFieldData is still added to the batch afterwards.
                            oSurfaceFieldData sCol = new oSurfaceFieldData();
                            sCol.surfaceId = surfaceItem.surfaceId;
                            sCol.surfaceItemId = surfaceItem.recId;
                            sCol.surfaceFieldID = surfaceField.recId;

                            ArrayList sList = new ArrayList();
                            sList.Add(sCol);
                            SetSurfaceControlState(surfaceItem, sList, surfaceField, null);
                            break;
                    }
                }
            }

            // add object to array list for mass update
            surfaceFieldDataList.Add(surfaceFieldData);
        }

        //### Email
        int userId = 0;
        // The email step only runs with a logged-in user in session, and only for patient users
        // when mailSent is not already true.
        if (utils.verifySession("user"))
        {
            oUser nUser = (oUser)Session["user"];

            if (nUser.userType == (int)pNums.UserType.patient && !mailSent)
            {
                // mailSent takes the result of SendRegistrationEmail, using whatever patient
                // details were captured above.
                mailSent = SendRegistrationEmail(fName, fSurname, fEmail, fRegNumber, fMobile, fDate);
            }
            userId = nUser.recId;
        }
        //### Email

        foreach (oSurfaceFieldData surfaceFieldData in surfaceFieldDataList)
        {
            // Stamps the item id on every collected record once more before saving, including
            // records loaded from the stored table.
            surfaceFieldData.surfaceItemId = surfaceItem.recId;
        }

        // Field data is saved in one batch before the item is written to the query table, so the
        // query table is built from the values just stored.
        xData.SaveTypedCollection("recId", typeof(oSurfaceFieldData), surfaceFieldDataList, "pal_", false);
        xData.SaveSurfaceItemToQueryTable(surfaceItem.surfaceId, surfaceItem.recId, false, false);
        // Reaching this point always yields true; the only false path is the duplicate check
        // inside the loop.
        result = true;
        return result;

    }

    /// <summary>
    /// Does nothing unless a child item is set and this control is itself a child surface.
    /// </summary>
    private void PersistChildApp()
    {
        if (this.ChildAppItem != null && IsChildSurface)
        {
            try
            {
                // Loads the surface definitions whose recId equals the child item's surfaceId,
                // normally one, and hosts a control for each.
                foreach (oSurface appSurface in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", this.ChildAppItem.surfaceId + "", "", "pal_", false))
                {
                    //### confirm that surface app is available
                    if (!File.Exists(Server.MapPath(surfacePath + appSurface.name + ".ascx")))
                    {
                        //### build map
                        BuildControl(appSurface);
                    }

                    //### Get and initiate injector control
                    ISurfaceBase sCtrl = (ISurfaceBase)LoadControl(surfacePath + appSurface.name + ".ascx");
                    // The ID combines the surface name with the child item id, so each child item
                    // gets a distinct control ID.
                    sCtrl.ID = appSurface.name + this.ChildAppItem.recId;
                    // Links the child to this control: this item becomes its parent item, and the
                    // child's own item and clone flag come from the Child properties.
                    sCtrl.SurfaceApp = appSurface;
                    sCtrl.ParentSurfaceItemId = this.SurfaceAppItemId;
                    sCtrl.ParentSurfaceId = this.SurfaceApp.recId;
                    sCtrl.SurfaceAppItem = this.ChildAppItem;
                    sCtrl.SurfaceAppItemId = this.ChildAppItem.recId;
                    sCtrl.IsClone = this.ChildIsClone;
                    sCtrl.IsChildSurface = true;
                    //disable modal for child
                    Panel pnlModal = (Panel)sCtrl.FindControl("pnlSurfaceFieldModal");
                    // The child's modal panel is hidden, so field edits inside a child do not open
                    // their own modal.
                    if (pnlModal != null)
                        pnlModal.Visible = false;

                    string typeVal = string.Empty;
                    // Because the method only runs when IsChildSurface is true, the Sub suffix is
                    // always applied here, and the child is flagged as a sub-child.
                    if (this.IsChildSurface)
                    {
                        typeVal = "Sub";
                        sCtrl.IsSubChildSurface = true;
                    }

                    // Controls are looked up on this control's parent by name plus suffix, so the
                    // parent page must provide the Sub placeholder, title label and update panel.
                    var plcCntrl = this.Parent.FindControl("plcChildApp" + typeVal) as PlaceHolder;
                    var lblCntrl = this.Parent.FindControl("lblChildAppTitle" + typeVal) as Label;
                    var uPanel = this.Parent.FindControl("upChildApp" + typeVal) as UpdatePanel;

                    if (plcCntrl != null)
                    {
                        // Clearing first keeps at most one child control in the placeholder; any
                        // earlier child is replaced.
                        plcCntrl.Controls.Clear();
                        plcCntrl.Controls.Add(sCtrl);
                        lblCntrl.Text = appSurface.surface;

                        // ReloadControl runs after the control joins the placeholder, so it runs
                        // against a control already in the page tree.
                        sCtrl.ReloadControl(this.ChildAppItem, this.ChildIsView, this.ChildIsNew, true);

                        // Refreshes the update panel so the new child shows on a partial postback,
                        // then rebinds the child grid for this surface.
                        uPanel.Update();

                        BindChildGrid(appSurface);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure while building or loading is logged with the session user.
                exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
                // Redirects to the error page with endResponse false, so the response is not ended
                // at this point and the request finishes normally.
                Response.Redirect("/error", false);
            }
        }
    }

}
