/*
 * Fills the read-only labels of one compare column of a surface form with the saved values of one
 * surface item, and rebinds child grids that allow batch editing. PopulateSurfaceCompareView loads
 * the item's active field definitions and its saved data rows once, finds the divide, lookup,
 * lookup field and sum action records by name, then walks the fields. For each field it finds a
 * label whose ID is built from "lblC_", the column number, the field name and an optional "__"
 * parent suffix, and writes a value chosen by field type and action. RebindChildGridBatchEdit
 * walks the current app's Children fields, finds each related child surface, loads its rows from
 * one of several sources, binds them to the repeater in the matching panel and opens the first row
 * for editing. Both methods pass any exception to the shared handler and redirect to the error
 * page without ending the response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using framework_library;
using framework_business;
using System.Reflection;
using System.Web.UI.HtmlControls;

    public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
    {
        /// <summary>
        /// colNum keeps the same field apart across compare columns, and a non-empty
        /// parentSurfaceField picks labels whose ID ends with "__" plus that name. For example,
        /// colNum 2 and field "Weight" look for "lblC_2Weight", and with parent "Vitals" for
        /// "lblC_2Weight__Vitals". A field with no matching label is skipped silently, so only
        /// labels already on the page are filled.
        /// </summary>
        protected override void PopulateSurfaceCompareView(oSurfaceItem _surfaceItem, int colNum, string parentSurfaceField = "")
        {
            try
            {
                // Only active fields (isActive = 1) of this item's surface are loaded, ordered by
                // sequence. The criteria string pairs each comma-separated column name with the
                // value in the same position.
                ArrayList _surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive", _surfaceItem.surfaceId + ",1", "sequence", "pal_");
                // Holds every saved value row of this item. Each field type below scans this list
                // and takes the first row whose surfaceFieldID equals the field's recId, so a
                // field with no saved row keeps the label's default.
                ArrayList _surfaceFieldsData = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", _surfaceItem.surfaceId + "," + _surfaceItem.recId, "recId", "pal_");

                //Find Actions
                oSurfaceAction _fieldActionDivide = new oSurfaceAction();
                // Each action slot starts as a new object rather than null, so the recId
                // comparisons below can run even when no action of that name exists.
                oSurfaceAction _fieldActionLookup = new oSurfaceAction();
                oSurfaceAction _fieldActionLookupField = new oSurfaceAction();
                oSurfaceAction _fieldActionSum = new oSurfaceAction();
                // All actions are loaded and sorted first by actionType (1 or 6), then by their
                // action name. If several actions share a name, the last one enumerated is kept.
                foreach (oSurfaceAction _surfaceAction in xData.GetTypedCollection("recId", typeof(oSurfaceAction), "", "pal_"))
                {
                    if (_surfaceAction.actionType == 1)
                    {
                        if (_surfaceAction.action == "Divide") _fieldActionDivide = _surfaceAction;
                        else if (_surfaceAction.action == "Lookup") _fieldActionLookup = _surfaceAction;
                        else if (_surfaceAction.action == "Lookup Field") _fieldActionLookupField = _surfaceAction;
                    }
                    else if (_surfaceAction.actionType == 6)
                    {
                        if (_surfaceAction.action == "Sum") _fieldActionSum = _surfaceAction;
                    }
                }

                // The fields are handled in sequence order. Each case finds its own label and
                // fills it on its own, so the order only affects which label is written first.
                foreach (oSurfaceField _surfaceField in _surfaceFields)
                {
                    // Display fields (type id 1) carry no saved value and are never filled here.
                    if (_surfaceField.surfaceFieldTypeId != 1) // Not Display Field
                    {
                        // Enum.ToObject turns the stored numeric type id into the enum. An id the
                        // enum does not define matches no case, and that field is ignored.
                        pNums.FieldType _fieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), _surfaceField.surfaceFieldTypeId);
                        switch (_fieldType)
                        {
                            case pNums.FieldType.TextField:
                                Label _lblTextField = null;
                                // The suffixed ID is used only for fields rendered under a parent
                                // field. Checking FindControl before casting keeps a missing label
                                // as null instead of failing the cast. The same lookup pattern
                                // repeats in every case below.
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblTextField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblTextField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                // Without a label for this column there is nothing to fill, so no
                                // data is read for the field.
                                if (_lblTextField != null)
                                {
                                    // The label is cleared first, so a previous value does not
                                    // survive when no data row or lookup result exists.
                                    _lblTextField.Text = "";

                                    // For a Lookup Field action, the value comes from a stored
                                    // procedure keyed by this field and this item, not from the
                                    // saved data rows.
                                    if (_surfaceField.actionType == 1 && _surfaceField.action == _fieldActionLookupField.recId) // Lookup Field
                                    {
                                        List<oDynamicParam> _listParams = new List<oDynamicParam>();
                                        _listParams.Add(new oDynamicParam { paramDisplayName = "surfaceFieldId", paramObject = _surfaceField.recId });
                                        _listParams.Add(new oDynamicParam { paramDisplayName = "surfaceItemId", paramObject = _surfaceItem.recId });

                                        // Only the first column of the first row returned is
                                        // shown. An empty or null table leaves the label blank.
                                        DataTable _dt = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetSurfaceActionLookupFieldValue", _listParams, "pal_");
                                        // Label.Text renders its content as HTML, so the stored
                                        // text is encoded before it is assigned.
                                        if (_dt != null && _dt.Rows.Count > 0) _lblTextField.Text = HttpUtility.HtmlEncode(_dt.Rows[0][0].ToString());
                                        else _lblTextField.Text = "";
                                    }
                                    else
                                    {
                                        // Plain text fields show the character value of the first
                                        // matching saved row.
                                        foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                        {
                                            if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                            {
                                                _lblTextField.Text = HttpUtility.HtmlEncode(_surfaceFieldData.surfaceFieldValueChar);
                                                break;
                                            }
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.NumberField:
                                Label _lblNumberField = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblNumberField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblNumberField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblNumberField != null)
                                {
                                    _lblNumberField.Text = "";
                                    // A Sum action reads the child surface id from actionValue. If
                                    // that text is not an integer, the label stays empty and no
                                    // query runs.
                                    if (_surfaceField.actionType == 6 && _surfaceField.action == _fieldActionSum.recId) // Sum
                                    {
                                        int _childSurfaceId = 0;
                                        if (int.TryParse(_surfaceField.actionValue, out _childSurfaceId))
                                        {
                                            // Passes the child surface id, the field's
                                            // actionSource and this item's recId, and gets one
                                            // decimal total back.
                                            decimal _value = xData.GetSurfaceAggregationSum(_childSurfaceId, _surfaceField.actionSource, _surfaceItem.recId);
                                            // Math.Floor rounds toward negative infinity before
                                            // the value is shown as an integer. For example, 12.7
                                            // shows as "12" and -3.2 as "-4".
                                            _lblNumberField.Text = Math.Floor(_value).ToString();
                                        }
                                    }
                                    else
                                    {
                                        // Without a Sum action, the stored numeric value is shown
                                        // with its default ToString form and no extra formatting.
                                        foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                        {
                                            if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                            {
                                                _lblNumberField.Text = _surfaceFieldData.surfaceFieldValueNum.ToString();
                                                break;
                                            }
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.MoneyField:
                                Label _lblMoneyField = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblMoneyField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblMoneyField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblMoneyField != null)
                                {
                                    _lblMoneyField.Text = "";
                                    // Money fields use the same Sum rule as number fields. The
                                    // total is not floored; it goes through the shared decimal
                                    // formatter instead.
                                    if (_surfaceField.actionType == 6 && _surfaceField.action == _fieldActionSum.recId) // Sum
                                    {
                                        int _childSurfaceId = 0;
                                        if (int.TryParse(_surfaceField.actionValue, out _childSurfaceId))
                                        {
                                            decimal _value = xData.GetSurfaceAggregationSum(_childSurfaceId, _surfaceField.actionSource, _surfaceItem.recId);
                                            // returnFormattedDecimal takes the string form of the
                                            // sum, so the total is converted with Convert.ToString
                                            // first.
                                            _lblMoneyField.Text = utils.returnFormattedDecimal(Convert.ToString(_value));
                                        }
                                    }
                                    else
                                    {
                                        foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                        {
                                            if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                            {
                                                // Saved money values come from the decimal column
                                                // and are formatted the same way as a summed total.
                                                _lblMoneyField.Text = utils.returnFormattedDecimal(Convert.ToString(_surfaceFieldData.surfaceFieldValueDecimal));
                                                break;
                                            }
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.LookupField: //Single-Select Lookup
                                Label _lblLookupField = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblLookupField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblLookupField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblLookupField != null)
                                {
                                    _lblLookupField.Text = "";
                                    // Single-select lookups store the chosen lookup recId on the
                                    // data row. Only the first matching row is used.
                                    foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                    {
                                        if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                        {
                                            // Appending "" turns the numeric lookup id into the
                                            // criteria string the query expects.
                                            foreach (oSurfaceLookup _surfaceLookup in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", _surfaceFieldData.surfaceFieldLookupID + "", "", "pal_"))
                                            {
                                                // With alternateView set, the lookup's customCode is
                                                // shown when it is non-empty; otherwise the display
                                                // text is shown.
                                                if (_surfaceField.alternateView && _surfaceLookup.customCode != "")
                                                {
                                                    _lblLookupField.Text += HttpUtility.HtmlEncode(_surfaceLookup.customCode);
                                                }
                                                else
                                                {
                                                    _lblLookupField.Text += HttpUtility.HtmlEncode(_surfaceLookup.display);
                                                }
                                                // The inner break stops after the first lookup
                                                // record returned. The break after the loop then
                                                // stops scanning data rows once the field's row has
                                                // been handled.
                                                break; // no need to get it twice
                                            }
                                            break;
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.LookupMulti:
                                Label _lblLookupMulti = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblLookupMulti = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblLookupMulti = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblLookupMulti != null)
                                {
                                    _lblLookupMulti.Text = "";
                                    foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                    {
                                        if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                        {
                                            // Multi-select values store a comma-separated list of
                                            // lookup recIds in the character column. Each id is
                                            // looked up with its own query.
                                            string _multiSelectRecIds = _surfaceFieldData.surfaceFieldValueChar.ToString();
                                            foreach (string _multiSelectRecId in _multiSelectRecIds.Split(','))
                                            {
                                                foreach (oSurfaceLookup _surfaceLookup in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", _multiSelectRecId, "", "pal_"))
                                                {
                                                    //Check if it's alternate view. If yes display the codes, if no then the options
                                                    if (_lblLookupMulti.Text != "")
                                                        _lblLookupMulti.Text += ", ";

                                                    // The customCode-or-display rule is the same as for
                                                    // single-select lookups, applied to each selected
                                                    // entry.
                                                    if (_surfaceField.alternateView && _surfaceLookup.customCode != "")
                                                    {
                                                        _lblLookupMulti.Text += HttpUtility.HtmlEncode(_surfaceLookup.customCode);
                                                    }
                                                    else
                                                    {
                                                        _lblLookupMulti.Text += HttpUtility.HtmlEncode(_surfaceLookup.display);
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.DateField:
                                Label _lblDateField = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblDateField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblDateField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblDateField != null)
                                {
                                    _lblDateField.Text = "";
                                    // Date fields show the first matching row's date column
                                    // formatted as day/month/year with two-digit day and month.
                                    foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                    {
                                        if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                        {
                                            // In a .NET custom format string, "/" is replaced by
                                            // the current culture's date separator, so the
                                            // separator shown follows the request culture.
                                            _lblDateField.Text = _surfaceFieldData.surfaceFieldValueDate.ToString("dd/MM/yyyy");
                                            break;
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.CheckboxField:
                                Label _lblCheckboxField = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblCheckboxField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblCheckboxField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblCheckboxField != null)
                                {
                                    // "No" is the default, so a missing data row and a false value
                                    // both read "No". Only a stored true switches the label to
                                    // "Yes".
                                    _lblCheckboxField.Text = "No";
                                    foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                    {
                                        if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                        {
                                            if (_surfaceFieldData.surfaceFieldValueBool == true)
                                            {
                                                _lblCheckboxField.Text = "Yes";
                                            }

                                            break;
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.LookupLocation: //For State/Country/Location
                                Label _lblLookupLocationField = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblLookupLocationField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblLookupLocationField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblLookupLocationField != null)
                                {
                                    _lblLookupLocationField.Text = "";
                                    // Location lookups resolve the stored lookup id the same way
                                    // as single-select lookups.
                                    foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                    {
                                        if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                        {
                                            foreach (oSurfaceLookup _surfaceLookup in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", _surfaceFieldData.surfaceFieldLookupID + "", "", "pal_"))
                                            {
                                                // Unlike other lookups, location fields always show
                                                // the display text and ignore alternateView and
                                                // customCode.
                                                _lblLookupLocationField.Text = HttpUtility.HtmlEncode(_surfaceLookup.display);
                                                break; // no need to get it twice
                                            }
                                            break;
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.SelectRadio: //Button/Radio (Horizontal)
                                Label _lblButtonRadioField = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblButtonRadioField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblButtonRadioField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblButtonRadioField != null)
                                {
                                    _lblButtonRadioField.Text = "";
                                    // Radio selections keep the selected option text in the
                                    // character column, which is shown encoded as-is.
                                    foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                    {
                                        if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                        {
                                            _lblButtonRadioField.Text = HttpUtility.HtmlEncode(_surfaceFieldData.surfaceFieldValueChar);
                                            break;
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.CalculateField:
                                Label _lblCalculateField = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblCalculateField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblCalculateField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblCalculateField != null)
                                {
                                    _lblCalculateField.Text = "";
                                    // A Lookup action calculates the value from another field's
                                    // saved value. That source field is the one whose recId equals
                                    // this field's actionSource.
                                    if (_surfaceField.actionType == 1 && _surfaceField.action == _fieldActionLookup.recId) // Lookup
                                    {
                                        decimal _numerator = 0;
                                        bool _convertSuccess = false;
                                        foreach (oSurfaceField _sourceSurfaceField in _surfaceFields)
                                        {
                                            if (_sourceSurfaceField.recId == _surfaceField.actionSource)
                                            {
                                                foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData) // Run through data so if not saved calculated field won't be calculated
                                                {
                                                    if (_sourceSurfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                                    {
                                                        // How the number is read depends on the source
                                                        // field's type id. Id 4 reads the numeric column
                                                        // through a string round trip, id 5 takes the
                                                        // decimal column directly, and any other type parses
                                                        // the character column.
                                                        if (_sourceSurfaceField.surfaceFieldTypeId == 4)
                                                        {
                                                            // TryParse uses the current culture. Text that does
                                                            // not parse leaves _convertSuccess false, and the
                                                            // label stays empty.
                                                            _convertSuccess = decimal.TryParse(_surfaceFieldData.surfaceFieldValueNum.ToString(), out _numerator);
                                                        }
                                                        else if (_sourceSurfaceField.surfaceFieldTypeId == 5)
                                                        {
                                                            _convertSuccess = true;
                                                            _numerator = _surfaceFieldData.surfaceFieldValueDecimal;
                                                        }
                                                        else _convertSuccess = decimal.TryParse(_surfaceFieldData.surfaceFieldValueChar, out _numerator);
                                                        break;
                                                    }
                                                }
                                                // The scan stops at the first field whose recId
                                                // matches actionSource. Further fields cannot be the
                                                // source.
                                                break;
                                            }
                                        }
                                        if (_convertSuccess)
                                        {
                                            // CalculateLookup receives the field definition and
                                            // the source number, and its returned string is placed
                                            // in the label as-is.
                                            _lblCalculateField.Text = CalculateLookup(_surfaceField, _numerator);
                                        }
                                    }
                                    else if (_surfaceField.actionType == 6 && _surfaceField.action == _fieldActionSum.recId) // Sum
                                    {
                                        int _childSurfaceId = 0;
                                        if (int.TryParse(_surfaceField.actionValue, out _childSurfaceId))
                                        {
                                            decimal _value = xData.GetSurfaceAggregationSum(_childSurfaceId, _surfaceField.actionSource, _surfaceItem.recId);
                                            _lblCalculateField.Text = utils.returnFormattedDecimal(_value.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Without a Lookup or Sum action, the value saved with the
                                        // item is shown: a Divide result is read as text from the
                                        // character column, and anything else from the decimal
                                        // column.
                                        foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                        {
                                            if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                            {
                                                if (_surfaceField.actionType == 1 && _surfaceField.action == _fieldActionDivide.recId) _lblCalculateField.Text = HttpUtility.HtmlEncode(_surfaceFieldData.surfaceFieldValueChar);
                                                else _lblCalculateField.Text = utils.returnFormattedDecimal(Convert.ToString(_surfaceFieldData.surfaceFieldValueDecimal));

                                                break;
                                            }
                                        }

                                    }
                                }
                                break;
                            case pNums.FieldType.CheckListField:
                                Label _lblCheckListField = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblCheckListField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblCheckListField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblCheckListField != null)
                                {
                                    _lblCheckListField.Text = "";
                                    foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                    {
                                        // Rows with an empty character value are skipped, so an
                                        // empty checklist leaves the label blank.
                                        if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID && _surfaceFieldData.surfaceFieldValueChar.ToString() != "")
                                        {
                                            string _checkListText = "";
                                            // Entries are separated by "~|~", and each entry may
                                            // carry extra content after "~R~". Only the part
                                            // before "~R~" is used as the lookup recId. For
                                            // example, "12~R~x~|~15" looks up ids "12" and "15".
                                            foreach (string _checkListEntry in _surfaceFieldData.surfaceFieldValueChar.Split(new string[] { "~|~" }, StringSplitOptions.None))
                                            {
                                                string _lookupRecId = "";
                                                if (_checkListEntry.IndexOf("~R~") >= 0) _lookupRecId = _checkListEntry.Substring(0, _checkListEntry.IndexOf("~R~"));
                                                else _lookupRecId = _checkListEntry;

                                                // Each entry adds the display text of the first
                                                // matching lookup record, joined with ", ". An id
                                                // with no matching record adds nothing. The whole
                                                // text is encoded once at the end.
                                                foreach (oSurfaceLookup _surfaceLookup in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", _lookupRecId, "", "pal_"))
                                                {
                                                    if (_checkListText == "") _checkListText = _surfaceLookup.display;
                                                    else _checkListText = _checkListText + ", " + _surfaceLookup.display;
                                                    break; // no need to get it twice
                                                }
                                            }
                                            _lblCheckListField.Text = HttpUtility.HtmlEncode(_checkListText);
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.MultiFileField:
                                Label _lblMultiFileField = null;
                                if (parentSurfaceField != "")
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField) != null)
                                        _lblMultiFileField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName + "__" + parentSurfaceField);
                                }
                                else
                                {
                                    if (pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName) != null)
                                        _lblMultiFileField = (Label)pnlSurfaceForm.FindControl("lblC_" + colNum.ToString() + _surfaceField.surfaceFieldName);
                                }

                                if (_lblMultiFileField != null)
                                {
                                    // Check if data yet
                                    _lblMultiFileField.Text = "";
                                    // The label gets a fixed-height image block. If no saved row
                                    // exists at all, the label stays empty and no placeholder is
                                    // shown.
                                    foreach (oSurfaceFieldData _surfaceFieldData in _surfaceFieldsData)
                                    {
                                        if (_surfaceField.recId == _surfaceFieldData.surfaceFieldID)
                                        {
                                            // A non-empty value is treated as a file name under
                                            // /upload/surface/ and is attribute-encoded before it
                                            // goes into src. An empty value shows the placeholder
                                            // image. Either way the image ID is "imgC" plus the
                                            // column number and field name.
                                            if (_surfaceFieldData.surfaceFieldValueChar != string.Empty)
                                            {
                                                _lblMultiFileField.Text = "<div style=\"height:550px;\"><img ID=\"imgC" + colNum.ToString() + _surfaceField.surfaceFieldName + "\" src=\"/upload/surface/" + HttpUtility.HtmlAttributeEncode(_surfaceFieldData.surfaceFieldValueChar) + "\" class=\"img-responsive img-rounded img-center\" style=\"max-height:550px;\"></div>";
                                            }
                                            else
                                            {
                                                _lblMultiFileField.Text = "<div style=\"height:550px;\"><img ID=\"imgC" + colNum.ToString() + _surfaceField.surfaceFieldName + "\" src=\"/images/placeholder.png\" class=\"img-responsive img-rounded img-center\" style=\"max-height:550px;\"></div>";
                                            }
                                            break;
                                        }
                                    }
                                }
                                break;
                            // The remaining field types have no compare rendering, so their
                            // labels, if any, are left as they are.
                            case pNums.FieldType.DropDownSelectLookup: break; //drop-down select lookup
                            case pNums.FieldType.Children: break;
                            case pNums.FieldType.StaffList: break;//label staff list
                            case pNums.FieldType.StudentList: break;//label student list
                            case pNums.FieldType.AddressField: break;//Address Field
                            case pNums.FieldType.PhoneNumber: break;//Phone Number Field
                            case pNums.FieldType.TimeField: break; //Label for Time Field
                            case pNums.FieldType.EmailField: break;//Email Field
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The handler receives the current method name through reflection and the session
                // user. Redirect with false does not end the response, so the rest of the request
                // still runs after this method returns.
                exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
                Response.Redirect("/error", false);
            }
        }
        /// <summary>
        /// Rebinds the grid of each child surface linked to the current app item, but only when
        /// that child's grid options allow batch editing, and opens the first editable row for
        /// editing.
        /// </summary>
        private void RebindChildGridBatchEdit()
        {
            try
            {
                // Without a current app item there are no child rows to load, so nothing is
                // rebound.
                if (SurfaceAppItem != null)
                {
                    // Only fields of type Children on the current app surface are considered. Each
                    // one names its child surface through relationalSurface.
                    foreach (oSurfaceField _surfaceField in xData.GetTypedByCriteriaSpecific("recId"
                        , typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId"
                        , SurfaceApp.recId + "," + (int)pNums.FieldType.Children, "", "pal_"))
                    {
                        //Determine if child grid exists in list and does exists display edit panel
                        oSurface _surfaceChild = new oSurface();
                        // The child surface is found by name and the first match is taken. When no
                        // match is found, _surfaceChild stays a new object and the recId check
                        // below skips the field.
                        foreach (oSurface _surface in xData.GetTypedByCriteriaSpecific("recId"
                                , typeof(oSurface), "name", _surfaceField.relationalSurface, "", "pal_"))
                        {
                            _surfaceChild = _surface;
                            break;
                        }
                        if (_surfaceChild.recId > 0)
                        {
                            //Determine if it's allow edit
                            foreach (oSurfaceGridOptions _surfaceOptions in xData.GetTypedByCriteriaSpecific("recId"
                                , typeof(oSurfaceGridOptions), "surfaceId", _surfaceChild.recId + "", "", "pal_"))
                            {
                                if (_surfaceOptions.allowEdit && _surfaceOptions.surfaceGridEditTypeId == (int)pNums.SurfaceEditType.Batch)
                                {
                                    //Populate Data
                                    Panel _pnlSurfaceGrid = null;
                                    // The grid panel ID is "pnlSurfaceGrid_" plus the parent
                                    // surface id, "_" and the field name. A field without such a
                                    // panel is skipped.
                                    if (pnlSurfaceForm.FindControl("pnlSurfaceGrid_" + _surfaceField.surfaceId.ToString() + "_" + _surfaceField.surfaceFieldName) != null)
                                        _pnlSurfaceGrid = (Panel)pnlSurfaceForm.FindControl("pnlSurfaceGrid_" + _surfaceField.surfaceId.ToString() + "_" + _surfaceField.surfaceFieldName);

                                    if (_pnlSurfaceGrid != null)
                                    {
                                        int itemFrom = 0;
                                        // relationalValues is read as an integer start value for
                                        // the child queries. Text that does not parse leaves
                                        // itemFrom at 0.
                                        int.TryParse(_surfaceField.relationalValues, out itemFrom);

                                        DataTable _dtChildSurface = new DataTable();

                                        // The setup code, the app name and the child surface name
                                        // together choose a stored procedure for these two child
                                        // grids. All other grids fall through to the general child
                                        // queries.
                                        if (handler.ReturnSetup(false).code == "STUD-1" && SurfaceApp.name == "Profiles" && _surfaceChild.name.EndsWith("DeviceManagement"))
                                        {
                                            List<oDynamicParam> _procParams = new List<oDynamicParam>();
                                            _procParams.Add(new oDynamicParam { paramDisplayName = "itemId", paramObject = SurfaceAppItemId });
                                            _dtChildSurface = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_STUD1_GetDeviceManagerChildData", _procParams, "pal_");

                                            // The device management grid is shown but its panel is
                                            // disabled, so its rows cannot be changed from here.
                                            if (_pnlSurfaceGrid != null) _pnlSurfaceGrid.Enabled = false;
                                        }
                                        else if (handler.ReturnSetup(false).code == "STUD-1" && SurfaceApp.name == "ScholarInformation" && _surfaceChild.name.Contains("Mentorship"))
                                        {
                                            List<oDynamicParam> _procParams = new List<oDynamicParam>();
                                            _procParams.Add(new oDynamicParam { paramDisplayName = "ProfilesItemId", paramObject = SurfaceAppItemId });
                                            // The option is "2" when the field name contains
                                            // "MENTEE" in any letter case (compared through
                                            // ToUpper), and "1" otherwise.
                                            _procParams.Add(new oDynamicParam { paramDisplayName = "option", paramObject = (_surfaceField.surfaceFieldName.ToUpper().Contains("MENTEE")) ? "2" : "1" });
                                            _dtChildSurface = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_STUD1_GetMentorshipChildSurfaceData", _procParams, "pal_");
                                        }
                                        else
                                        {
                                            // Controlled fields use the summarized query keyed by
                                            // SurfaceAppItemId. Other fields use the plain query
                                            // keyed by SurfaceAppItem.recId. Both pass the child
                                            // surface id and itemFrom.
                                            if (_surfaceField.isControlled)
                                            {
                                                _dtChildSurface = xData.GetChildSurfaceQueryDataSummarized(_surfaceChild.recId, SurfaceAppItemId, itemFrom);
                                            }
                                            else
                                            {
                                                _dtChildSurface = xData.GetChildSurfaceQueryData(_surfaceChild.recId, SurfaceAppItem.recId, itemFrom);
                                            }
                                        }

                                        Repeater _rptSurfaceGrid = null;

                                        // Only the panel's direct child controls are searched. If
                                        // there is more than one Repeater, each is bound, and the
                                        // last one found is used for editing below.
                                        foreach (Control _control in _pnlSurfaceGrid.Controls)
                                        {
                                            if (_control.GetType() == typeof(Repeater))
                                            {
                                                _rptSurfaceGrid = (Repeater)_control;
                                                // Aggregates are set from the same table before the
                                                // repeater is bound to it.
                                                SetAggregates(_dtChildSurface, _surfaceChild.recId);
                                                _rptSurfaceGrid.DataSource = _dtChildSurface;
                                                _rptSurfaceGrid.DataBind();

                                                // The "childButtons" session entry is cleared after
                                                // each bind.
                                                utils.disposeSession(("childButtons"));
                                            }
                                        }

                                        if (_rptSurfaceGrid != null)
                                        {
                                            // Opening a row for editing needs at least one bound
                                            // row, a field that is not read-only and a field that
                                            // is not controlled. Controlled grids are bound but
                                            // never put into edit mode.
                                            if (_rptSurfaceGrid.Items.Count > 0 && _surfaceField.isReadOnly == false && _surfaceField.isControlled == false)
                                            {
                                                RepeaterItem _rptItem = _rptSurfaceGrid.Items[0];
                                                LinkButton _lnkEdit = (LinkButton)_rptItem.FindControl("lnkEdit");
                                                if (_lnkEdit != null)
                                                {
                                                    // The edit link's CommandArgument must hold the
                                                    // row's integer item id. A non-numeric value makes
                                                    // int.Parse throw, which the catch below handles.
                                                    int _itemId = int.Parse(_lnkEdit.CommandArgument);
                                                    RepeaterItem _rptItemToUse = _rptSurfaceGrid.Items[0];
                                                    // Only the first repeater row is passed to
                                                    // EditChild, together with its item id.
                                                    EditChild(_itemId, _rptItemToUse, false);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Same error path as the compare view: the error is logged with the method name
                // and session user, then the request redirects without ending the response.
                exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, ex, Session["user"], true);
                Response.Redirect("/error", false);
            }
        }
    }
