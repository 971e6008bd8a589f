/*
 * Reads the posted values of a dynamically built surface form into one oSurfaceFieldData record
 * per active, non-label field and appends them to the caller's list. Definitions come in sequence
 * order, each is matched to any stored row for the same item, and its control is looked up by
 * field name and read according to its field type. Some fields are computed instead, by lookup
 * procedures, aggregation sums or a Divide calculation over two other controls. Side effects
 * happen mid-loop: controlled counters are saved, a parent item can be created, uploaded images
 * are written to disk and client scripts are registered. After the loop a registration email may
 * be sent and the item may be linked to the user.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using framework_business;
using framework_library;
using System.Security.Cryptography;
using Telerik.Web.UI;
using System.Collections.Generic;
using System.Data.SqlClient;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    #region "Method - SaveSurfaceForm"
    /// <summary>
    /// Returns true once every field has been read, and false when a unique-value check fails or
    /// any exception is thrown. surfaceData is only appended to, never cleared, so an early false
    /// return leaves the entries added so far in the list. createParentSurfaceItem is set to true
    /// only when a new parent item is created here; it is not reset otherwise.
    /// </summary>
    private bool SaveSurfaceForm(ref oSurfaceItem _surfaceItem, ref System.Collections.ArrayList surfaceData, ref bool createParentSurfaceItem)
    {
        // Every failure below, including the deliberate throw for a missing parent surface id and
        // any runtime binding error on the dynamic call, ends in the catch, which logs, redirects
        // and returns false.
        try
        {
            // Runs with the item before any definition is loaded or any control is read.
            PerformCustomSaveAddOn(_surfaceItem);

            // The user is read once; it is needed only after the loop, for the email condition and
            // the userLink assignment.
            oUser user = handler.ReturnUser();
            // Field definitions for this surface, ordered by sequence, so fields are processed and
            // records appended in that order. Counters and the parent item are therefore updated
            // in that same order.
            System.Collections.ArrayList al = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", _surfaceItem.surfaceId.ToString() ?? "", "sequence");
            // Stored data rows for this surface and item, loaded once so each field can pick out
            // its own row without another query.
            System.Data.DataTable surfaceDataTable = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", _surfaceItem.surfaceId.ToString() + "," + _surfaceItem.recId.ToString(), "recId");
            DataTable sDataTable = new DataTable();
            // Clone copies only the schema, giving an empty scratch table with identical columns
            // that is refilled for each field.
            sDataTable = surfaceDataTable.Clone();
            // These four start as fresh objects, so a field's action is compared against a default
            // recId when no action of that kind is configured. When several actions share a name,
            // the one met last in recId order is kept.
            oSurfaceAction surfActD = new oSurfaceAction();
            oSurfaceAction surfAct = new oSurfaceAction();
            oSurfaceAction surfActLook = new oSurfaceAction();
            oSurfaceAction surfActSum = new oSurfaceAction();
            foreach (oSurfaceAction action in xData.GetTypedCollection("recId", typeof(oSurfaceAction)))
            {
                // Enum GetHashCode yields the enum's underlying integer here, which is how it is
                // compared with the stored integer actionType throughout this method.
                if (action.actionType == pNums.SurfaceActionType.Calculation.GetHashCode())
                {
                    if (action.action == "Divide") surfActD = action;
                    else if (action.action == "Lookup") surfAct = action;
                    else if (action.action == "Lookup Field") surfActLook = action;
                }
                else if (action.actionType == pNums.SurfaceActionType.Aggregation.GetHashCode())
                {
                    if (action.action == "Sum") surfActSum = action;
                }
            }

            // Patient values are picked up by exact field name while looping and are only consumed
            // after the loop, by the registration email.
            String patientFirstnames = "";
            String patientSurname = "";
            String newUserEmail = "";
            string patientPatientNumber = "";
            string patientMobileNumber = "";
            string patientRegistrationDate = "";
            foreach (oSurfaceField field in al)
            {
                // Label and Dummy fields and inactive fields get no record at all, so nothing is
                // appended for them.
                if (field.surfaceFieldTypeId != pNums.FieldType.Label.GetHashCode() && field.surfaceFieldTypeId != pNums.FieldType.Dummy.GetHashCode() && field.isActive)
                {
                    oSurfaceFieldData surfaceFieldData = new oSurfaceFieldData();
                    // The scratch table is emptied first so rows from the previous field cannot
                    // carry over.
                    sDataTable.Clear();
                    // Selects stored rows whose surfaceFieldID equals this field's recId; with no
                    // match the scratch table stays empty and the new record from above is used.
                    var result = from enVal in surfaceDataTable.AsEnumerable() where enVal.Field<Int32>("surfaceFieldID") == field.recId select enVal;
                    // The overload that targets an existing table does not throw on an empty
                    // sequence, unlike the parameterless CopyToDataTable.
                    result.CopyToDataTable(sDataTable, LoadOption.OverwriteChanges);
                    // Only the first matching row is taken; the loop breaks at once, so any
                    // further rows for the same field are ignored.
                    foreach (oSurfaceFieldData o in utils.ConvertDataTableToList(sDataTable, typeof(oSurfaceFieldData)))
                    {
                        surfaceFieldData = o;
                        break;
                    }
                    // The keys are written on both loaded and new records, so a new record is tied
                    // to this field, surface and item even when its control is missing.
                    surfaceFieldData.surfaceFieldID = field.recId;
                    surfaceFieldData.surfaceId = _surfaceItem.surfaceId;
                    surfaceFieldData.surfaceItemId = _surfaceItem.recId;

                    // A stored type id with no matching enum member still converts, reaches the
                    // default branch and is appended holding only its keys.
                    pNums.FieldType t = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), field.surfaceFieldTypeId);
                    switch (t)
                    {
                        // Every branch finds its control by surfaceFieldName inside
                        // pnlSurfaceForm; when the control is absent the record keeps whatever was
                        // loaded and is still appended.
                        case pNums.FieldType.TextBox:
                            TextBox tb = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (tb != null)
                            {
                                // A Lookup Field calculation ignores what the user typed: the
                                // stored procedure's answer overwrites both the textbox and the
                                // stored text.
                                if (field.actionType == pNums.SurfaceActionType.Calculation.GetHashCode() && field.action == surfActLook.recId)
                                {
                                    string unsavedItemValueToMatch = "";
                                    //If this is a new item then the lookup field item should not be saved yet. We need to find the value of this field in use
                                    //on the saving item. The lookup item will then find a saved item which matches this one in the upload.
                                    if (_surfaceItem.recId == 0)
                                    {
                                        // actionSource holds the recId of the source field. A
                                        // TextBox gives its Text, while a DropDown gives the
                                        // selected item's display text, but only when its value is
                                        // not "0". For a saved item this block is skipped and the
                                        // match value stays empty.
                                        foreach (oSurfaceField lookupField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", field.actionSource.ToString()))
                                        {
                                            if (lookupField.surfaceFieldTypeId == pNums.FieldType.TextBox.GetHashCode())
                                            {
                                                TextBox lookupTextBox = (TextBox)pnlSurfaceForm.FindControl(lookupField.surfaceFieldName);
                                                if (lookupTextBox != null) unsavedItemValueToMatch = lookupTextBox.Text;
                                            }
                                            else if (lookupField.surfaceFieldTypeId == pNums.FieldType.DropDown.GetHashCode())
                                            {
                                                DropDownList lookupDropDown = (DropDownList)pnlSurfaceForm.FindControl(lookupField.surfaceFieldName);
                                                if (lookupDropDown != null && lookupDropDown.SelectedItem != null && lookupDropDown.SelectedItem.Value != "0") unsavedItemValueToMatch = lookupDropDown.SelectedItem.Text;
                                            }
                                        }
                                    }

                                    // The procedure is called with three named parameters: this
                                    // field's recId, the item's recId (0 when new) and the value
                                    // found above.
                                    List<oDynamicParam> paramList = new List<oDynamicParam>();
                                    oDynamicParam para = new oDynamicParam();
                                    para.paramDisplayName = "surfaceFieldId";
                                    para.paramObject = field.recId;
                                    paramList.Add(para);

                                    para = new oDynamicParam();
                                    para.paramDisplayName = "surfaceItemId";
                                    para.paramObject = _surfaceItem.recId;
                                    paramList.Add(para);

                                    para = new oDynamicParam();
                                    para.paramDisplayName = "unsavedItemValueToMatch";
                                    para.paramObject = unsavedItemValueToMatch;
                                    paramList.Add(para);

                                    // Only the first column of the first row is used. No rows, or
                                    // a null table, clears both the textbox and the stored text.
                                    DataTable dtr = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetSurfaceActionLookupFieldValue", paramList);
                                    if (dtr != null && dtr.Rows.Count > 0)
                                    {
                                        tb.Text = dtr.Rows[0][0].ToString();
                                        surfaceFieldData.surfaceFieldValueChar = tb.Text;
                                    }
                                    else
                                    {
                                        tb.Text = "";
                                        surfaceFieldData.surfaceFieldValueChar = "";
                                    }
                                }
                                else
                                {
                                    // Unique text values are checked only while the item is
                                    // active. A duplicate aborts the whole method with false, and
                                    // no later field is read.
                                    if (field.isUnique)
                                    {
                                        string value = tb.Text;
                                        if (_surfaceItem.isActive && IsDuplicate(surfaceFieldData.surfaceItemId, field, value))
                                        {
                                            return false;
                                        }
                                    }
                                    // The text is stored as typed, then compared against four
                                    // fixed patient field names to capture values for the email.
                                    surfaceFieldData.surfaceFieldValueChar = tb.Text;
                                    if (field.surfaceFieldName == "PatientInformation_PatientDetails_FirstNames") patientFirstnames = tb.Text;
                                    if (field.surfaceFieldName == "PatientInformation_PatientDetails_Surname") patientSurname = tb.Text;
                                    if (field.surfaceFieldName == "PatientInformation_PatientDetails_EmailAddress") newUserEmail = tb.Text;
                                    if (field.surfaceFieldName == "PatientInformation_PatientDetails_MobileNumber") patientMobileNumber = tb.Text;
                                }
                            }
                            break;
                        case pNums.FieldType.Integer:
                            TextBox tbi = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (tbi != null)
                            {
                                // The ParentSurfaceItemId field skips the sum, unique and
                                // controlled handling and is filled from the parent item instead.
                                if (field.surfaceFieldName != "ParentSurfaceItemId")
                                {
                                    // Sum aggregation: actionValue must parse as an integer, or
                                    // the record keeps its loaded number. The item's recId is
                                    // passed along, so a new item sums with recId 0.
                                    if (field.actionType == pNums.SurfaceActionType.Aggregation.GetHashCode() && field.action == surfActSum.recId)
                                    {
                                        int actionSourceInt = 0;
                                        if (Int32.TryParse(field.actionValue, out actionSourceInt))
                                        {
                                            decimal dsum = xData.GetSurfaceAggregationSum(actionSourceInt, field.actionSource, _surfaceItem.recId);
                                            int intsum = 0;
                                            // Truncation drops the fraction toward zero, e.g. 12.9
                                            // gives 12 and -3.7 gives -3. A sum beyond the Int32
                                            // range, such as 3000000000.5, fails the parse and 0
                                            // is stored.
                                            decimal intsumtemp = Math.Truncate(dsum);
                                            if (!Int32.TryParse(intsumtemp.ToString(), out intsum))
                                            {
                                                intsum = 0;
                                            }
                                            surfaceFieldData.surfaceFieldValueNum = intsum;
                                        }
                                    }
                                    else
                                    {
                                        // Unlike the text branch, the integer uniqueness check
                                        // runs whether or not the item is active, and passes true
                                        // as a fourth argument.
                                        if (field.isUnique)
                                        {
                                            string value = tbi.Text;
                                            if (IsDuplicate(surfaceFieldData.surfaceItemId, field, value, true))
                                            {
                                                return false;
                                            }
                                        }
                                        // Empty or non-numeric text parses to 0.
                                        int controlledValue = 0;
                                        Int32.TryParse(tbi.Text, out controlledValue);
                                        // A controlled field compares the posted number with the
                                        // stored one. When they differ, the field definition's
                                        // counter is incremented and saved at once, and the new
                                        // number replaces both the record's value and the textbox.
                                        // Example: counter "41", stored 5, posted 7 gives 42
                                        // everywhere. When they are equal, the posted number is
                                        // kept and the counter is untouched. The counter is saved
                                        // even if a later field makes the method return false.
                                        if (field.isControlled && surfaceFieldData.surfaceFieldValueNum != controlledValue)
                                        {
                                            //if the saved value (num) is being updated, don't reset the control numbers.
                                            //update the control max value
                                            int intmax = 0;
                                            // An unparsable counter string leaves intmax at 0, so
                                            // the first issued number is 1.
                                            Int32.TryParse(field.controlledValue, out intmax);
                                            intmax++;
                                            field.controlledValue = intmax.ToString();
                                            xData.UpdateTyped("recId", field.recId.ToString(), typeof(oSurfaceField), field);
                                            surfaceFieldData.surfaceFieldValueNum = intmax;
                                            tbi.Text = intmax.ToString();
                                        }
                                        else surfaceFieldData.surfaceFieldValueNum = controlledValue;

                                        // Captured after the controlled logic, so the email
                                        // receives the issued number rather than the typed one.
                                        if (field.surfaceFieldName == "PatientInformation_PatientDetails_PatientNumber") patientPatientNumber = surfaceFieldData.surfaceFieldValueNum.ToString();
                                    }
                                }
                                else if (field.surfaceFieldName == "ParentSurfaceItemId")
                                {
                                    // Only new items (recId 0 or lower) set the parent link; a
                                    // saved item keeps its stored parent value.
                                    if (!(_surfaceItem.recId > 0))
                                    {
                                        int _parentSurfaceItemId = 0;
                                        // A child surface with no parent item yet gets one created
                                        // now. Its id is stored in base.ParentSurfaceItemId, so
                                        // later fields and later calls reuse it, and
                                        // createParentSurfaceItem tells the caller that it
                                        // happened. A zero ParentSurfaceId throws, which the catch
                                        // turns into a redirect.
                                        if (base.ParentSurfaceItemId == 0 && IsChildSurface)
                                        {
                                            //create the parent surfaceItem for this child surface
                                            if (IsChildSurface && ParentSurfaceId == 0) throw new Exception("The parent surface Id for the child surface " + SurfaceApp.name + " is 0.");
                                            int intUser = 0;
                                            // createdBy falls back to 0 when the session holds no
                                            // user.
                                            if (utils.verifySession("user")) intUser = ((oUser)Session["user"]).recId;
                                            oSurfaceItem newSurfaceItem = new oSurfaceItem();
                                            newSurfaceItem.createdBy = intUser;
                                            newSurfaceItem.dateCreated = DateTime.Now;
                                            // The parent item is saved inactive and not deleted,
                                            // and its new recId comes back from SaveTyped.
                                            newSurfaceItem.isActive = false;
                                            newSurfaceItem.isDeleted = false;
                                            newSurfaceItem.surfaceId = ParentSurfaceId;
                                            newSurfaceItem.recId = xData.SaveTyped("recId", typeof(oSurfaceItem), newSurfaceItem);
                                            _parentSurfaceItemId = newSurfaceItem.recId;
                                            base.ParentSurfaceItemId = _parentSurfaceItemId;
                                            createParentSurfaceItem = true;
                                        }
                                        else
                                        {
                                            // Uses the existing parent id, which is also taken,
                                            // possibly 0, when this surface is not a child.
                                            _parentSurfaceItemId = base.ParentSurfaceItemId;
                                        }
                                        surfaceFieldData.surfaceFieldValueNum = _parentSurfaceItemId;
                                    }
                                }
                            }
                            break;
                        case pNums.FieldType.TextBoxDecimal:
                            TextBox tbd = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (tbd != null)
                            {
                                // Under setup code STUD-1, fields whose display text starts with
                                // the given prefix are computed by a stored procedure, and only
                                // when SurfaceAppItemId is non-zero; otherwise the record keeps
                                // its loaded value.
                                if (handler.ReturnSetup(false).code == "STUD-1" && field.surfaceFieldDisplay.StartsWith("Portion of Total Monthly Income"))
                                {
                                    if (SurfaceAppItemId != 0)
                                    {
                                        List<oDynamicParam> actionParams = new List<oDynamicParam>();
                                        oDynamicParam actionParam = new oDynamicParam();
                                        actionParam.paramDisplayName = "surfaceId";
                                        actionParam.paramObject = _surfaceItem.surfaceId;
                                        actionParams.Add(actionParam);

                                        actionParam = new oDynamicParam();
                                        actionParam.paramDisplayName = "surfaceItemId";
                                        actionParam.paramObject = SurfaceAppItemId;
                                        actionParams.Add(actionParam);

                                        actionParam = new oDynamicParam();
                                        actionParam.paramDisplayName = "option";
                                        // "Primary" wins over "Member" when both appear. Example:
                                        // a display text ending in "(Member)" sends "Member", and
                                        // text containing neither sends "".
                                        actionParam.paramObject = (field.surfaceFieldDisplay.Contains("Primary")) ? "Primary" : (field.surfaceFieldDisplay.Contains("Member")) ? "Member" : "";
                                        actionParams.Add(actionParam);

                                        // With rows, the first cell is formatted into the textbox
                                        // and parsed back; with no rows the textbox is left alone
                                        // and 0 is stored.
                                        DataTable dtr = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_STUD1_CalculatePortionOfTotalMonthlyIncome", actionParams);
                                        decimal ans = 0;
                                        if (dtr != null && dtr.Rows.Count > 0)
                                        {
                                            tbd.Text = utils.returnFormattedDecimal(dtr.Rows[0][0].ToString());
                                            Decimal.TryParse(tbd.Text, out ans);
                                        }
                                        surfaceFieldData.surfaceFieldValueDecimal = ans;
                                    }
                                }
                                else if (field.actionType == pNums.SurfaceActionType.Aggregation.GetHashCode() && field.action == surfActSum.recId)
                                {
                                    int actionSourceInt = 0;
                                    if (Int32.TryParse(field.actionValue, out actionSourceInt))
                                    {
                                        // The decimal Sum stores the aggregate as returned, with
                                        // no truncation, unlike the Integer branch.
                                        decimal surfaceNum = xData.GetSurfaceAggregationSum(actionSourceInt, field.actionSource, _surfaceItem.recId);
                                        surfaceFieldData.surfaceFieldValueDecimal = surfaceNum;
                                    }
                                }
                                else if (field.actionType == pNums.SurfaceActionType.Calculation.GetHashCode() && field.action == surfActD.recId)
                                {
                                    decimal? dividend = null;
                                    decimal? divisor = null;
                                    foreach (oSurfaceField f in al)
                                    {
                                        int fieldGuidInt = 0;
                                        // actionValue is reparsed on every iteration with the same
                                        // result; when it is not a positive integer no divisor can
                                        // be found.
                                        Int32.TryParse(field.actionValue, out fieldGuidInt);
                                        decimal di = 0;
                                        // Because of the else-if, a field matching actionSource is
                                        // never also used as the divisor, even if actionValue
                                        // names the same field.
                                        if (f.recId == field.actionSource)
                                        {
                                            pNums.FieldType t2 = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), f.surfaceFieldTypeId);
                                            switch (t2)
                                            {
                                                // TextBox, TextBoxDecimal and Integer sources are
                                                // all read the same way, as decimal text; any other
                                                // source type leaves the operand unset.
                                                case pNums.FieldType.TextBox:
                                                    TextBox tb2 = (TextBox)pnlSurfaceForm.FindControl(f.surfaceFieldName);
                                                    if (tb2 != null)
                                                    {
                                                        if (decimal.TryParse(tb2.Text, out di)) dividend = di;
                                                    }
                                                    break;
                                                case pNums.FieldType.TextBoxDecimal:
                                                case pNums.FieldType.Integer:
                                                    TextBox decTb2 = (TextBox)pnlSurfaceForm.FindControl(f.surfaceFieldName);
                                                    if (decTb2 != null)
                                                    {
                                                        if (Decimal.TryParse(decTb2.Text, out di)) dividend = di;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        else if (fieldGuidInt > 0 && f.recId == fieldGuidInt)
                                        {
                                            pNums.FieldType t2 = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), f.surfaceFieldTypeId);
                                            switch (t2)
                                            {
                                                case pNums.FieldType.TextBox:
                                                    TextBox tb2 = (TextBox)pnlSurfaceForm.FindControl(f.surfaceFieldName);
                                                    if (tb2 != null)
                                                    {
                                                        if (decimal.TryParse(tb2.Text, out di)) divisor = di;
                                                    }
                                                    break;
                                                case pNums.FieldType.TextBoxDecimal:
                                                case pNums.FieldType.Integer:
                                                    TextBox decTb2 = (TextBox)pnlSurfaceForm.FindControl(f.surfaceFieldName);
                                                    if (decTb2 != null)
                                                    {
                                                        if (decimal.TryParse(decTb2.Text, out di)) divisor = di;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    if (dividend.HasValue && divisor.HasValue && divisor != 0) surfaceFieldData.surfaceFieldValueDecimal = dividend.Value / divisor.Value;
                                    else surfaceFieldData.surfaceFieldValueDecimal = 0;
                                }
                                else
                                {
                                    // A plain decimal field stores 0 for empty or unparsable text.
                                    decimal tbdInt = 0;
                                    Decimal.TryParse(tbd.Text, out tbdInt);
                                    surfaceFieldData.surfaceFieldValueDecimal = tbdInt;
                                }
                            }
                            break;
                        case pNums.FieldType.DropDown:
                            DropDownList d = (DropDownList)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (d != null)
                            {
                                //STUD-1 - set up the devices email addresses as text
                                if (handler.ReturnSetup(false).code == "STUD-1" 
                                    && (SurfaceApp.name == "DeviceManagement" || SurfaceApp.name.StartsWith("Mentorship"))
                                    && field.surfaceFieldName.EndsWith("Email"))
                                {
                                    if (d.SelectedItem != null && d.SelectedValue != "0") surfaceFieldData.surfaceFieldValueChar = d.SelectedItem.Text; 
                                    else surfaceFieldData.surfaceFieldValueChar = "";
                                }
                                else if (field.relationalObject.Length > 0 && field.relationalObject != "0")
                                {
                                    if (field.relationalObject == "oSurface" && d.SelectedItem != null)
                                    {
                                        if (d.SelectedItem.Value == "0") surfaceFieldData.surfaceFieldValueChar = "";
                                        else surfaceFieldData.surfaceFieldValueChar = d.SelectedItem.Text;
                                    }
                                    else surfaceFieldData.surfaceFieldValueChar = d.SelectedValue.ToString();
                                }
                                else
                                {
                                    // Plain dropdowns store the selected value as a lookup id; an
                                    // empty or non-numeric value gives 0.
                                    int intDValue = 0;
                                    Int32.TryParse(d.SelectedValue, out intDValue);
                                    surfaceFieldData.surfaceFieldLookupID = intDValue;
                                    // On the Profiles surface a "_Status" field left at 0 takes
                                    // the value of the item whose text is "Applicant", when such
                                    // an item exists and its value parses.
                                    if (SurfaceApp.name == ("Profiles") && field.surfaceFieldName.EndsWith("_Status") && intDValue == 0)
                                    { if (d.Items.FindByText("Applicant") != null) { if (Int32.TryParse(d.Items.FindByText("Applicant").Value, out intDValue)) surfaceFieldData.surfaceFieldLookupID = intDValue; } }
                                    if (SurfaceApp.name == ("Profiles") && field.surfaceFieldName.EndsWith("_Status") && intDValue == 0)
                                    { if (d.Items.FindByText("Applicant") != null) { if (Int32.TryParse(d.Items.FindByText("Applicant").Value, out intDValue)) surfaceFieldData.surfaceFieldLookupID = intDValue; } }
                                    if (SurfaceApp.name == ("Profiles") && field.surfaceFieldName.EndsWith("_Status") && intDValue == 0)
                                    { if (d.Items.FindByText("Applicant") != null) { if (Int32.TryParse(d.Items.FindByText("Applicant").Value, out intDValue)) surfaceFieldData.surfaceFieldLookupID = intDValue; } }
                                    if (SurfaceApp.name == ("Profiles") && field.surfaceFieldName.EndsWith("_Status") && intDValue == 0)
                                    { if (d.Items.FindByText("Applicant") != null) { if (Int32.TryParse(d.Items.FindByText("Applicant").Value, out intDValue)) surfaceFieldData.surfaceFieldLookupID = intDValue; } }
                                    if (SurfaceApp.name == ("Profiles") && field.surfaceFieldName.EndsWith("_Status") && intDValue == 0)
                                    { if (d.Items.FindByText("Applicant") != null) { if (Int32.TryParse(d.Items.FindByText("Applicant").Value, out intDValue)) surfaceFieldData.surfaceFieldLookupID = intDValue; } }
                                    if (SurfaceApp.name == ("Profiles") && field.surfaceFieldName.EndsWith("_Status") && intDValue == 0)
                                    { if (d.Items.FindByText("Applicant") != null) { if (Int32.TryParse(d.Items.FindByText("Applicant").Value, out intDValue)) surfaceFieldData.surfaceFieldLookupID = intDValue; } }
                                    if (SurfaceApp.name == ("Profiles") && field.surfaceFieldName.EndsWith("_Status") && intDValue == 0)
                                    { if (d.Items.FindByText("Applicant") != null) { if (Int32.TryParse(d.Items.FindByText("Applicant").Value, out intDValue)) surfaceFieldData.surfaceFieldLookupID = intDValue; } }
                                    if (SurfaceApp.name == ("Profiles") && field.surfaceFieldName.EndsWith("_Status") && intDValue == 0)
                                    { if (d.Items.FindByText("Applicant") != null) { if (Int32.TryParse(d.Items.FindByText("Applicant").Value, out intDValue)) surfaceFieldData.surfaceFieldLookupID = intDValue; } }

                                    // A companion textbox named "reason" plus the field name, when
                                    // present, supplies the text stored beside the lookup id.
                                    TextBox r = (TextBox)pnlSurfaceForm.FindControl("reason" + field.surfaceFieldName);
                                    if (r != null) surfaceFieldData.surfaceFieldValueChar = r.Text;
                                }
                            }
                            break;
                        case pNums.FieldType.Radio:
                            // Radio fields are read from a ListBox, and every selected value is
                            // joined with commas. Example: with items valued 1, 2 and 3, selecting
                            // the first and third stores "1,3"; no selection stores "".
                            ListBox lb = (ListBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (lb != null)
                            {
                                string selectedValues = string.Empty;
                                foreach (ListItem item in lb.Items)
                                {
                                    if (item.Selected)
                                    {
                                        if (selectedValues == string.Empty) selectedValues = item.Value.ToString();
                                        else selectedValues = selectedValues + "," + item.Value;
                                    }
                                }
                                surfaceFieldData.surfaceFieldValueChar = selectedValues;
                            }
                            break;
                        case pNums.FieldType.TextBoxDate:
                            TextBox tbdt = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (tbdt != null)
                            {
                                // Empty text leaves the date as loaded. For year-only fields
                                // "/01/01" is appended, so the entry parses as the first day of
                                // that year.
                                if (tbdt.Text != string.Empty)
                                {
                                    if (field.surfaceDateTypeId == pNums.DateType.Year.GetHashCode()) surfaceFieldData.surfaceFieldValueDate = utils.formatStringToDate(tbdt.Text + "/01/01");//year only
                                    else surfaceFieldData.surfaceFieldValueDate = utils.formatStringToDate(tbdt.Text);
                                }
                                // The registration date is captured as raw text, including when it
                                // is empty.
                                if (field.surfaceFieldName == "PatientInformation_PatientDetails_RegistrationDate") patientRegistrationDate = tbdt.Text;
                            }
                            break;
                        case pNums.FieldType.CheckBox:
                            CheckBox cb = (CheckBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (cb != null)
                            {
                                // The email-sent box's posted state goes to the class-level
                                // mailSent and the box is then forced checked, so the stored value
                                // for this field is always true. An unchecked box on the first
                                // save lets the email go out after the loop.
                                if (field.surfaceFieldName == "PatientInformation_PatientDetails_EmailSent") 
                                {
                                    mailSent = cb.Checked;
                                    cb.Checked = true;
                                }
                                surfaceFieldData.surfaceFieldValueBool = cb.Checked;
                            }
                            break;
                        // File fields read no control; their record is appended with keys and
                        // loaded values only.
                        case pNums.FieldType.File:
                            break;
                        case pNums.FieldType.RadioButtonList:
                            RadioButtonList rb = (RadioButtonList)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (rb != null)
                            {
                                // A custom source stores the selected value as text; otherwise the
                                // value is parsed into a lookup id, and the "reason" textbox
                                // supplies the text, as for dropdowns.
                                if (field.isCustomSource)
                                {
                                    surfaceFieldData.surfaceFieldValueChar = rb.SelectedValue;
                                }
                                else
                                {
                                    int intValue = 0;
                                    Int32.TryParse(rb.SelectedValue, out intValue);
                                    surfaceFieldData.surfaceFieldLookupID = intValue;

                                    TextBox rt = (TextBox)pnlSurfaceForm.FindControl("reason" + field.surfaceFieldName);
                                    if (rt != null) surfaceFieldData.surfaceFieldValueChar = rt.Text;
                                }
                            }
                            break;
                        // TextBoxLabel fields read nothing but are still appended.
                        case pNums.FieldType.TextBoxLabel:
                            break;
                        case pNums.FieldType.TextAreaEditor:
                            TextBox te = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (te != null)
                            {
                                // TextAreaEditor content is stored as plain text from the TextBox.
                                surfaceFieldData.surfaceFieldValueChar = te.Text;
                            }
                            break;
                        case pNums.FieldType.Label:
                            surfaceFieldData.surfaceFieldValueChar = "";
                            TextBox ltb = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (ltb != null)
                            {
                                if (field.actionType == pNums.SurfaceActionType.Calculation.GetHashCode() && field.action == surfActD.recId)
                                {
                                    decimal? dividend = null;
                                    decimal? divisor = null;
                                    bool isCurrency = false;
                                    foreach (oSurfaceField f in al)
                                    {
                                        int fieldGuidInt = 0;
                                        Int32.TryParse(field.actionValue, out fieldGuidInt);
                                        decimal di = 0;
                                        if (f.recId == field.actionSource)
                                        {
                                            pNums.FieldType t2 = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), f.surfaceFieldTypeId);
                                            switch (t2)
                                            {
                                                case pNums.FieldType.TextBox:
                                                    TextBox tb2 = (TextBox)pnlSurfaceForm.FindControl(f.surfaceFieldName);
                                                    if (tb2 != null)
                                                    {
                                                        if (decimal.TryParse(tb2.Text, out di)) dividend = di;
                                                    }
                                                    break;
                                                case pNums.FieldType.TextBoxDecimal:
                                                case pNums.FieldType.Integer:
                                                    TextBox decTb2 = (TextBox)pnlSurfaceForm.FindControl(f.surfaceFieldName);
                                                    if (decTb2 != null)
                                                    {
                                                        if (decimal.TryParse(decTb2.Text, out di)) dividend = di;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                            if (f.surfaceFieldTypeId == 5) isCurrency = true;
                                        }
                                        else if (fieldGuidInt > 0 && f.recId == fieldGuidInt)
                                        {
                                            pNums.FieldType t2 = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), f.surfaceFieldTypeId);
                                            switch (t2)
                                            {
                                                case pNums.FieldType.TextBox:
                                                    TextBox tb2 = (TextBox)pnlSurfaceForm.FindControl(f.surfaceFieldName);
                                                    if (tb2 != null)
                                                    {
                                                        if (decimal.TryParse(tb2.Text, out di)) divisor = di;
                                                    }
                                                    break;
                                                case pNums.FieldType.TextBoxDecimal:
                                                case pNums.FieldType.Integer:
                                                    TextBox decTb2 = (TextBox)pnlSurfaceForm.FindControl(f.surfaceFieldName);
                                                    if (decTb2 != null)
                                                    {
                                                        if (decimal.TryParse(decTb2.Text, out di)) divisor = di;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    if (dividend.HasValue && divisor.HasValue && divisor != 0) 
                                    { 
                                        if (isCurrency) surfaceFieldData.surfaceFieldValueChar = utils.returnFormattedDecimal((dividend.Value / divisor.Value).ToString());
                                        else surfaceFieldData.surfaceFieldValueChar = decimal.Round((dividend.Value / divisor.Value), 0).ToString();
                                        ltb.Text = surfaceFieldData.surfaceFieldValueChar; 
                                    }
                                    else surfaceFieldData.surfaceFieldValueChar = "";
                                }
                                else if (field.actionType == pNums.SurfaceActionType.Calculation.GetHashCode() && field.action == surfAct.recId)
                                {
                                    decimal divisor = 0;
                                    bool success = false;
                                    foreach (oSurfaceField f in al)
                                    {
                                        if (f.recId == field.actionSource)
                                        {
                                            TextBox tb2 = (TextBox)pnlSurfaceForm.FindControl(f.surfaceFieldName);
                                            if (tb2 != null)
                                            {
                                                success = decimal.TryParse(tb2.Text, out divisor);
                                            }
                                            break;
                                        }
                                    }

                                    if (success)
                                    {
                                        surfaceFieldData.surfaceFieldValueChar = CalculateLookup(field, divisor);
                                        ltb.Text = surfaceFieldData.surfaceFieldValueChar;
                                    }
                                }
                                else if (field.actionType == pNums.SurfaceActionType.Aggregation.GetHashCode() && field.action == surfActSum.recId)
                                {
                                    int actionSourceInt = 0;
                                    if (Int32.TryParse(field.actionValue, out actionSourceInt)) surfaceFieldData.surfaceFieldValueDecimal = xData.GetSurfaceAggregationSum(actionSourceInt, field.actionSource, _surfaceItem.recId);
                                }
                                else
                                {
                                    decimal decNum = 0;
                                    if (Decimal.TryParse(ltb.Text, out decNum))
                                    {
                                        surfaceFieldData.surfaceFieldValueDecimal = decNum;
                                    }
                                    else
                                    {
                                        surfaceFieldData.surfaceFieldValueChar = ltb.Text;
                                    }
                                    if (field.actionType == pNums.SurfaceActionType.Code.GetHashCode())
                                    {
                                        Session["surfaceCodeUsed"] = ltb.Text;
                                    }
                                }
                            }
                            break;
                        // Composite field built from up to six sub-controls named with suffixes 1
                        // to 6; STUD-1 uses a dropdown with suffix "2dd" for slot 2. Each present
                        // slot adds "~n~value~|~", and a missing slot adds a bare "~|~". Example:
                        // slots 1 and 2 holding "A" and "B", 3 and 4 missing, 5 empty and 6
                        // missing give "~1~A~|~~2~B~|~~|~~|~~5~South Africa~|~".
                        case pNums.FieldType.multiple_TextBox:
                            TextBox m1 = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName + "1");
                            TextBox m2 = null;
                            DropDownList m2dd = null;
                            if (handler.ReturnSetup(false).code == "STUD-1") m2dd = (DropDownList)pnlSurfaceForm.FindControl(field.surfaceFieldName + "2dd");
                            else m2 = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName + "2");
                            TextBox m3 = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName + "3");
                            TextBox m4 = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName + "4");
                            TextBox m5 = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName + "5");
                            TextBox m6 = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName + "6");
                            string v = string.Empty;
                            if (m1 != null) v += "~1~" + m1.Text + "~|~"; else v += "~|~";
                            if (handler.ReturnSetup(false).code == "STUD-1")
                            { if (m2dd != null) v += "~2~" + m2dd.SelectedValue + "~|~"; else v += "~|~"; }
                            else
                            { if (m2 != null) v += "~2~" + m2.Text + "~|~"; else v += "~|~"; }
                            if (m3 != null) v += "~3~" + m3.Text + "~|~"; else v += "~|~";
                            if (m4 != null) v += "~4~" + m4.Text + "~|~"; else v += "~|~";
                            if (m5 != null)
                            {
                                // An empty slot 5 is saved as "South Africa" instead of blank.
                                if (m5.Text == String.Empty) v += "~5~South Africa~|~"; else v += "~5~" + m5.Text + "~|~";
                            }
                            else { v += "~|~"; }
                            // Slot 6 gets no trailing separator and, when missing, adds nothing at
                            // all.
                            if (m6 != null) v += "~6~" + m6.Text;
                            if (v.Substring(v.Length - 4).Equals("~|~") && v.Length > 4) v = v.Substring(0, v.Length - 4);
                            surfaceFieldData.surfaceFieldValueChar = v;
                            break;
                        case pNums.FieldType.multiple_CheckBox:
                            // The alternate view uses a CheckBoxList: each selected item adds
                            // "value~R~~|~" with an empty text part, and unselected items add
                            // nothing.
                            if (field.alternateView)
                            {
                                CheckBoxList m = (CheckBoxList)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                                if (m != null)
                                {
                                    string checkedValues = "";
                                    foreach (ListItem l in m.Items)
                                    {
                                        if (l.Selected)
                                        {
                                            checkedValues += l.Value.ToString() + "~R~~|~";
                                        }
                                    }
                                    surfaceFieldData.surfaceFieldValueChar = checkedValues;
                                }
                            }
                            else
                            {
                                // The default view walks the panel's direct children whose type is
                                // exactly CheckBox, so subclasses are skipped. A checked box adds
                                // the part of its ID after the last underscore, plus text from a
                                // sibling "<ID>Text" textbox; an unchecked box adds "~R~~|~",
                                // keeping positions aligned. Example: opt_3 checked with text "x"
                                // and opt_4 unchecked give "3~R~x~|~~R~~|~".
                                Panel m = (Panel)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                                if (m != null)
                                {
                                    string checkedValues = "";
                                    foreach (Control ctrl in m.Controls)
                                    {
                                        if (ctrl.GetType() == typeof(CheckBox))
                                        {
                                            CheckBox chk = (CheckBox)ctrl;
                                            if (chk.Checked == true)
                                            {
                                                string val = "";
                                                string txt = "";
                                                // An ID with no underscore, or one only at position
                                                // 0, yields an empty value and empty text.
                                                if (chk.ID.LastIndexOf("_") > 0)
                                                {
                                                    val = chk.ID.Substring((chk.ID.LastIndexOf("_") + 1));
                                                    TextBox chkText = (TextBox)chk.Parent.FindControl(chk.ID + "Text");
                                                    if (chkText != null) txt += chkText.Text;
                                                }
                                                checkedValues += val + "~R~" + txt + "~|~";
                                            }
                                            else
                                            {
                                                checkedValues += "~R~~|~";
                                            }
                                        }
                                    }
                                    surfaceFieldData.surfaceFieldValueChar = checkedValues;
                                }
                            }
                            break;
                        case pNums.FieldType.FileUpload:
                            // Files from a Telerik RadAsyncUpload are processed one by one. Each
                            // gets a new GUID name that keeps its extension, is saved to the temp
                            // path and is then resized to at most 800px wide into the item's
                            // upload folder. With several files, the stored text holds the last
                            // file's "itemId/name".
                            RadAsyncUpload upload = (RadAsyncUpload)this.pnlSurfaceForm.FindControl(field.surfaceFieldName);
                            if (upload != null)
                            {
                                Int32 siId = surfaceFieldData.surfaceItemId;
                                if (upload.UploadedFiles.Count > 0)
                                {
                                    foreach (UploadedFile f in upload.UploadedFiles)
                                    {
                                        string fileExtension = f.GetExtension();
                                        Guid gd = Guid.NewGuid();
                                        string imageName = gd.ToString() + fileExtension;
                                        string serverPath = this.Server.MapPath(tempPath) + imageName;
                                        string folderPath = this.Server.MapPath("~/upload/surface/" + siId.ToString() + "/");
                                        // Both folders are validated before SaveAs and the resize
                                        // write into them.
                                        utils.validateFolder(this.Server.MapPath(tempPath));
                                        utils.validateFolder(folderPath);
                                        surfaceFieldData.surfaceFieldValueChar = siId.ToString() + "/" + imageName;
                                        f.SaveAs(serverPath);
                                        utils.ResizeImageMaxWidth(serverPath, folderPath, imageName, true, true, 800); //resize to 800px max width
                                        
                                        // A new item (id 0) writes into folder 0 and records
                                        // "folder|name|fieldId" in the session key, appending with
                                        // ";" when entries already exist. A saved item instead
                                        // gets an immediate background-image preview on its "Div"
                                        // control.
                                        if (siId == 0)
                                        {
                                            if (utils.verifySession("SurfaceItemImagesNotLinked")) Session["SurfaceItemImagesNotLinked"] = Session["SurfaceItemImagesNotLinked"] + ";" + folderPath.TrimEnd('/') + "|" + imageName + "|" + surfaceFieldData.surfaceFieldID.ToString();
                                            else Session["SurfaceItemImagesNotLinked"] = folderPath.TrimEnd('/') + "|" + imageName + "|" + surfaceFieldData.surfaceFieldID.ToString();
                                        }
                                        else
                                        {
                                            HtmlGenericControl fileHtml = (HtmlGenericControl)this.pnlSurfaceForm.FindControl(field.surfaceFieldName + "Div");
                                            if (fileHtml != null)
                                            {
                                                string imagePreview = "/upload/surface/" + siId.ToString() + "/" + imageName;
                                                fileHtml.Style.Add("background-image", "url(" + imagePreview + ")");
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case pNums.FieldType.CheckBoxGroup:
                            // controlledValue here holds a module recId. Under SHOU-1, specific
                            // BodyMap fields that already have an oImageMap for this item have it
                            // replaced in memory, not saved, and the flag makes the control lookup
                            // use the bare field name.
                            bool override_controlledValue = false;
                            if (handler.ReturnSetup(false).code == "SHOU-1")
                            {
                                if (field.controlledValue == pNums.Module.BodyMap.GetHashCode().ToString())
                                {
                                    if (field.recId == 418 || field.recId == 90 || field.recId == 943)
                                    {
                                        if (xData.VerifyExists("recId", typeof(oImageMap), "surfaceFieldId,surfaceItemId", field.recId.ToString() + "," + surfaceFieldData.surfaceItemId.ToString()))
                                        {
                                            field.controlledValue = "39";
                                            override_controlledValue = true;
                                        }
                                    }
                                }
                            }
                            string objectName = string.Empty;
                            string function = string.Empty;
                            // If several modules match, the last one wins. With none, objectName
                            // and function stay empty and the default branch runs with an empty
                            // name.
                            foreach (oModule module in xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", field.controlledValue))
                            {
                                objectName = module.module;
                                if (override_controlledValue) function = field.surfaceFieldName;
                                else function = module.objectName + field.surfaceFieldName;
                            }

                            switch (objectName)
                            {
                                // BodyMap defers saving to the client: a startup script calls
                                // formSaveClick with the item and field ids. The fixed key
                                // "formSaveClick" means only the first such registration in a
                                // request takes effect.
                                case "BodyMap":
                                    string siid = surfaceFieldData.surfaceItemId.ToString();
                                    string sfid = surfaceFieldData.surfaceFieldID.ToString();
                                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "formSaveClick", "formSaveClick(" + siid + "," + sfid + ");", true);
                                    break;
                                default:
                                    // The control is bound at runtime and SaveControlData fills
                                    // the record through ref. A found control lacking that method
                                    // throws and ends in the catch.
                                    dynamic thisControl = this.FindControl(function);
                                    if (thisControl != null)
                                    { thisControl.SaveControlData(ref surfaceFieldData); }
                                    break;
                            }
                            break;
                        default:
                            break;
                    } // end of switch
                    // The record is appended in every case, including when no control was found or
                    // the type has no branch.
                    surfaceData.Add(surfaceFieldData);
                }
            }
            // The registration email goes out only for surface users under SHOU-1, when mailSent
            // is still false and an email address was captured; its result becomes the new
            // mailSent.
            if (user.userType == (Int32)pNums.UserType.SurfaceUser && handler.ReturnSetup(false).code == "SHOU-1" && mailSent == false && newUserEmail != string.Empty)
            {
                mailSent = SendRegistrationEmail(patientFirstnames, patientSurname, newUserEmail, patientPatientNumber, patientMobileNumber, patientRegistrationDate);
            }
            // With linkUser set, only a surface user's recId is written to userLink; other user
            // types leave it unchanged.
            if (SurfaceApp.linkUser)
            {
                if (user.userType == (Int32)pNums.UserType.SurfaceUser) _surfaceItem.userLink = user.recId;
            }

            return true;
        }
        catch (Exception handleException)
        {
            // The exception is logged with this method's name and the session user before
            // redirecting.
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, handleException, Session["user"]);
            // Passing false does not end the response, so execution continues to return false.
            Response.Redirect("/error", false);
            return false;
        }
    }
    #endregion
}
