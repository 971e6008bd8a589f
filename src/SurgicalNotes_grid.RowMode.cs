/*
 * Switches one repeater row of the surface grid between edit and display. In edit mode it fills
 * the row's input controls and labels from the stored field data; in display mode it reads the
 * inputs back, writes their values into oSurfaceFieldData objects and refreshes the labels. While
 * a row is in edit mode, the Edit, Remove and View buttons of every other row are hidden and the
 * header cells read Save and Cancel. Each field of the surface appends exactly one data element to
 * the caller's surfaceData list, in both modes. Posted values that arrive comma-joined are reduced
 * to their last distinct segment before parsing.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using framework_business;
using framework_library;
using FieldType = framework_business.pNums.FieldType;
using SurfaceDateType = framework_business.pNums.SurfaceDateType;
using System.Collections.Generic;
using System.Reflection;
using Telerik.Web.UI;

public partial class controls_surface_custom_SurgicalNotes_grid : ISurfaceBase
{
    /// <summary>
    /// repeaterItem must sit directly in a Repeater whose first control contains the thEdit and
    /// thDelete header cells. surfaceItem supplies the surfaceId and recId used both to query the
    /// stored data and to stamp each element added to surfaceData.
    /// </summary>
    private void SetRowMode(RepeaterItem repeaterItem, oSurfaceItem surfaceItem, bool editMode, ref ArrayList surfaceData)
    {
        try
        {			
			// Field definitions in sequence order. This is also the order in which elements are
			// appended to surfaceData.
			ArrayList surfaceFields = framework_business.xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", surfaceItem.surfaceId.ToString(), "sequence", "pal_", false);
			
			// All stored values for this item in one query. The rows are split per field later by
			// surfaceFieldID.
			DataTable surfaceFieldElements = framework_business.xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", surfaceItem.surfaceId.ToString() + "," + surfaceItem.recId.ToString(), "recId", "pal_", false);
			
			DataTable dtTemp = new DataTable();
			// Clone copies only the schema, giving an empty table with the same columns that is
			// refilled for each field.
			dtTemp = surfaceFieldElements.Clone();
			
			
			// set Edit and delete controls to be visible or not dependnig on mode.
            Label lblSurfaceItem = null;
            LinkButton EditLinkButton = null;
            LinkButton SaveLinkButton = null;
            LinkButton RemoveLinkButton = null;
            LinkButton CancelLinkButton = null;
            LinkButton ViewLinkButton = null;
			
			// Buttons are looked up by fixed IDs in the row; any of them may be absent, so each
			// use below is null-checked.
			EditLinkButton = (LinkButton)repeaterItem.FindControl("lnkEdit");
			SaveLinkButton = (LinkButton)repeaterItem.FindControl("lnkSaveRow");
			RemoveLinkButton = (LinkButton)repeaterItem.FindControl("lnkRemove");
			CancelLinkButton = (LinkButton)repeaterItem.FindControl("lnkCancel");
			ViewLinkButton = (LinkButton)repeaterItem.FindControl("lnkView");

            HtmlTableCell OtherField = null;
            HtmlTableCell OtherField1 = null;

            // The repeater's first control and that control's first child are searched for the
            // header cells. If either cell is not found, its text is left alone.
            OtherField = (HtmlTableCell)repeaterItem.Parent.Controls[0].Controls[0].FindControl("thEdit");
            OtherField1 = (HtmlTableCell)repeaterItem.Parent.Controls[0].Controls[0].FindControl("thDelete");

            if (editMode == true)
            {
                // In edit mode the Edit and Delete column headers are relabelled Save and Cancel
                // to match the buttons shown in this row.
                if (OtherField != null) OtherField.InnerText = "Save";
                if (OtherField1 != null) OtherField1.InnerText = "Cancel";

                if (lblSurfaceItem != null) lblSurfaceItem.AddCssClass("noShow");
                if (EditLinkButton != null) EditLinkButton.AddCssClass("noShow");
                if (SaveLinkButton != null) SaveLinkButton.RemoveCssClass("noShow");
                if (RemoveLinkButton != null) RemoveLinkButton.AddCssClass("noShow");
                if (CancelLinkButton != null) CancelLinkButton.RemoveCssClass("noShow");
                if (ViewLinkButton != null) ViewLinkButton.AddCssClass("noShow");
            }
            else
            {
                if (OtherField != null) OtherField.InnerText = "Edit";
                if (OtherField1 != null) OtherField1.InnerText = "Delete";

                if (lblSurfaceItem != null) lblSurfaceItem.RemoveCssClass("noShow");
                if (EditLinkButton != null) EditLinkButton.RemoveCssClass("noShow");
                if (SaveLinkButton != null) SaveLinkButton.AddCssClass("noShow");
                if (RemoveLinkButton != null) RemoveLinkButton.RemoveCssClass("noShow");
                if (CancelLinkButton != null) CancelLinkButton.AddCssClass("noShow");
                if (ViewLinkButton != null) ViewLinkButton.RemoveCssClass("noShow");
            }
			
			
			// Only one repeater eneity can be in edit mode at any one time so all the other repeater items need a mode reset
            foreach (RepeaterItem item in ((Repeater)repeaterItem.Parent).Items)
            {
                // Other rows only lose or regain Edit, Remove and View; their Save and Cancel
                // buttons are not touched.
                if (item != repeaterItem)
                {
                    LinkButton EditLinkButtonh = (LinkButton)item.FindControl("lnkEdit");
                    LinkButton RemoveLinkButtonh = (LinkButton)item.FindControl("lnkRemove");
                    LinkButton ViewLinkButtonh = (LinkButton)item.FindControl("lnkView");

                    if (editMode == true)
                    {
                        if (EditLinkButtonh != null) EditLinkButtonh.AddCssClass("noShow");
                        if (RemoveLinkButtonh != null) RemoveLinkButtonh.AddCssClass("noShow");
                        if (ViewLinkButtonh != null) ViewLinkButtonh.AddCssClass("noShow");

                    }
                    else
                    {
                        if (EditLinkButtonh != null) EditLinkButtonh.RemoveCssClass("noShow");
                        if (RemoveLinkButtonh != null) RemoveLinkButtonh.RemoveCssClass("noShow");
                        if (ViewLinkButtonh != null) ViewLinkButtonh.RemoveCssClass("noShow");
                    }
                }
            }
			
			
			// loop through all fields and set the controls to hidden or not dependng on the mode.
            foreach (oSurfaceField field in surfaceFields)
            {
				// Cleared for each field so that rows of the previous field do not remain. The
				// filter keeps only rows whose surfaceFieldID equals this field's recId.
				dtTemp.Clear();
				EnumerableRowCollection<DataRow> fieldValues = surfaceFieldElements.AsEnumerable().Where(enVal => enVal.Field<int>("surfaceFieldID") == field.recId);
						                    
				fieldValues.CopyToDataTable(dtTemp, LoadOption.OverwriteChanges);

				// A field with no stored data still gets one blank oSurfaceFieldData, so every
				// field yields an element for surfaceData.
				ArrayList fieldDataList = framework_library.utils.ConvertDataTableToList(dtTemp, typeof(oSurfaceFieldData));
				if (fieldDataList.Count == 0)
					fieldDataList.Add(new oSurfaceFieldData());
				// Only the first element is handled: the break after surfaceData.Add ends this
				// loop. A field with several stored rows therefore contributes only its first row,
				// and the edit-mode branches likewise read only dtTemp.Rows[0].
				foreach (oSurfaceFieldData surfaceDataElement in fieldDataList)
                {
					// The ids are overwritten from the field and the item, so a blank element
					// created above also ends up keyed to this field and row.
					surfaceDataElement.surfaceFieldID = field.recId;
					surfaceDataElement.surfaceId = surfaceItem.surfaceId;
					surfaceDataElement.surfaceItemId = surfaceItem.recId;
                    // The display label lbl plus fieldName is hidden in edit mode and shown in
                    // display mode, for every field that has one in the row.
                    lblSurfaceItem = (Label)repeaterItem.FindControl("lbl" + field.surfaceFieldName);

                    if (editMode == true)
                    {
                        if (lblSurfaceItem != null) lblSurfaceItem.AddCssClass("noShow");
                    }
                    else
                    {
                        if (lblSurfaceItem != null) lblSurfaceItem.RemoveCssClass("noShow");
                    }

                    // Only active grid fields whose type carries a value get their controls
                    // switched. Label, table, photo, linked-surface, HTML, compound, schema,
                    // button, attachment, smart-search, span and hidden types are skipped. A field
                    // named ParentSurfaceItemId enters regardless of its flags and type. Skipped
                    // fields are still appended to surfaceData with their stored values.
                    if ((field.isGrid == true && field.isActive == true
                        && field.surfaceFieldTypeId != (int)FieldType.Label
                        && field.surfaceFieldTypeId != (int)FieldType.LabelHeading
                        && field.surfaceFieldTypeId != (int)FieldType.LabelHeading2
                        && field.surfaceFieldTypeId != (int)FieldType.Table
                        && field.surfaceFieldTypeId != (int)FieldType.TableData
                        && field.surfaceFieldTypeId != (int)FieldType.Photo
                        && field.surfaceFieldTypeId != (int)FieldType.LinkedSurface
                        && field.surfaceFieldTypeId != (int)FieldType.HTMLLabel
                        && field.surfaceFieldTypeId != (int)FieldType.HTMLTag
                        && field.surfaceFieldTypeId != (int)FieldType.Compound
                        && field.surfaceFieldTypeId != (int)FieldType.xSchemaEntity
                        && field.surfaceFieldTypeId != (int)FieldType.button
                        && field.surfaceFieldTypeId != (int)FieldType.xSchemaEntityViewer
                        && field.surfaceFieldTypeId != (int)FieldType.Attachment
                        && field.surfaceFieldTypeId != (int)FieldType.SmartSearch
                        && field.surfaceFieldTypeId != (int)FieldType.span
                        && field.surfaceFieldTypeId != (int)FieldType.Hidden)
                        || field.surfaceFieldName == "ParentSurfaceItemId")
                    {

						// Most handled types write to both labels, so the row template must
						// provide lbl plus fieldName and lblToSort plus fieldName. lblToSort gets
						// the same text as the value label, or Yes/No for checkboxes.
						Label lblToSort = (Label)repeaterItem.FindControl("lblToSort" + field.surfaceFieldName);
						Label lblSurfaceFieldValue = (Label)repeaterItem.FindControl("lbl" + field.surfaceFieldName);
						
                        // Get the field type of the field and use it to determine how to the row.
                        FieldType t = (FieldType)Enum.ToObject(typeof(FieldType), field.surfaceFieldTypeId);
                        // Types without a case below change no controls and leave the element as
                        // it was loaded.
                        switch (t)
                        {
                            case FieldType.TextArea:

                                TextBox txtTextArea = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);

                                if (txtTextArea != null)
                                {
                                    if (editMode == true)
                                    {
                                        txtTextArea.RemoveCssClass("noShow");
										string strFieldValueToUse = string.Empty;
										string strLastValue = string.Empty;
										
										// Edit mode shows the stored text with runs of four commas
										// removed, so "a,,,,b" becomes "ab"; single commas inside
										// free text remain.
										if (dtTemp.Rows.Count > 0) strFieldValueToUse = dtTemp.Rows[0]["surfaceFieldValueChar"].ToString();

                                        //Free text keeps its commas: the whole text is the value.
										strLastValue = strFieldValueToUse.Replace(",,,,","").Replace(",,,,,","");

                                        txtTextArea.Text = strLastValue;
                                        lblSurfaceFieldValue.Text = HttpUtility.HtmlEncode(strLastValue);
                                        lblToSort.Text = HttpUtility.HtmlEncode(strLastValue);

                                    }
                                    else
                                    {
                                        // Display mode takes the textbox text, removes the same
                                        // comma runs and stores the result as
                                        // surfaceFieldValueChar. The labels show it HTML-encoded.
                                        txtTextArea.AddCssClass("noShow");
                                        //Free text keeps its commas: the whole text is the value.
										
										surfaceDataElement.surfaceFieldValueChar = txtTextArea.Text.Replace(",,,,","").Replace(",,,,,","");

                                        lblSurfaceFieldValue.Text = HttpUtility.HtmlEncode(surfaceDataElement.surfaceFieldValueChar);
                                        lblToSort.Text = HttpUtility.HtmlEncode(surfaceDataElement.surfaceFieldValueChar);
                                    }
                                }

                                break;
                            case FieldType.Number:

                                TextBox txtNumber = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);
                                if (txtNumber != null)
                                {
                                    if (editMode == true)
                                    {
                                        txtNumber.RemoveCssClass("noShow");
										
										string strFieldValueToUse = string.Empty;
										// Edit mode copies the stored integer as text, unchanged,
										// into the textbox and both labels.
										if (dtTemp.Rows.Count > 0) strFieldValueToUse = dtTemp.Rows[0]["surfaceFieldValueNum"].ToString();
										
										txtNumber.Text = strFieldValueToUse;

                                        lblSurfaceFieldValue.Text = strFieldValueToUse;
                                        lblToSort.Text = strFieldValueToUse;

                                    }
                                    else
                                    {
                                        txtNumber.AddCssClass("noShow");
                                        int number = 0;

                                        //Since the data is stored with a , it will break our grid functionatlity.  
										List<string> myList = txtNumber.Text.Split(',').Reverse().Distinct().ToList();
										// The posted text is split on commas, reversed and
										// de-duplicated, so index 0 is the last segment: "3,7"
										// gives "7" and number 7. Split on a non-null string
										// always yields at least one item, so this check always
										// passes. A segment that is not a whole number, such as
										// "12.5" or an empty string, leaves number at 0.
										if (myList.Count > 0)
										{
											int.TryParse(myList[0].Replace(",,,,","").Replace(",,,,,",""), out number);
										}
										
										//This removes the formatting caused by having to store multiple values.
										
                                        surfaceDataElement.surfaceFieldValueNum = number;

                                        lblSurfaceFieldValue.Text = surfaceDataElement.surfaceFieldValueNum.ToString();
                                        lblToSort.Text = surfaceDataElement.surfaceFieldValueNum.ToString();
                                    }
                                }
                                break;
                            case FieldType.NumericValue:

                                TextBox txtNumeric = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);

                                if (txtNumeric != null)
                                {
                                    // For currency fields inside an HtmlGenericControl wrapper,
                                    // visibility is switched through the class of the input's
                                    // parent and the label's parent rather than on the textbox
                                    // itself.
                                    if (field.isCurrency == true && txtNumeric.Parent.GetType() == typeof(HtmlGenericControl))
                                    {
                                        HtmlGenericControl inputField = (HtmlGenericControl)txtNumeric.Parent;
                                        HtmlGenericControl lblfield = (HtmlGenericControl)lblSurfaceFieldValue.Parent;

                                        if (inputField != null && lblfield != null)
                                        {
                                            if (editMode == true)
                                            {
                                                // The class is removed and then added again so that
                                                // the wrapper ends up with exactly input-group,
                                                // dropping any earlier noShow.
                                                inputField.Attributes.Remove("class");
                                                inputField.Attributes.Add("class", "input-group");

                                                lblfield.Attributes.Remove("class");
                                                lblfield.Attributes.Add("class", "input-group noShow");

												string strFieldValueToUse = string.Empty;
												string strLastValue = string.Empty;
												
												if (dtTemp.Rows.Count > 0) strFieldValueToUse = dtTemp.Rows[0]["surfaceFieldValueDecimal"].ToString();
												
												//Since the data is stored with a , it will break our grid functionatlity.  
												List<string> myList = strFieldValueToUse.Split(',').Reverse().Distinct().ToList();
												// Same last-segment rule as for Number: text "10,12"
												// shows as "12". In edit mode that text fills the
												// textbox and both labels unformatted.
												if (myList.Count > 0)
												{
													strLastValue = myList[0].Replace(",,,,","").Replace(",,,,,","");;
												}
	
												string currencyText = strLastValue;
                                                txtNumeric.Text = currencyText;
                                                lblSurfaceFieldValue.Text = currencyText;
                                                lblToSort.Text = currencyText;
                                            }
                                            else
                                            {
                                                inputField.Attributes.Remove("class");
                                                inputField.Attributes.Add("class", "input-group noShow");


                                                lblfield.Attributes.Remove("class");
                                                lblfield.Attributes.Add("class", "input-group");
												
												string strLastValue = string.Empty;
												// Display mode parses the last comma segment as a
												// decimal, and an unparsable value stores 0. Both
												// labels then show utils.returnFormattedDecimal of
												// the stored value.
												List<string> myList = txtNumeric.Text.Split(',').Reverse().Distinct().ToList();
												if (myList.Count > 0)
												{
													strLastValue = myList[0].Replace(",,,,","").Replace(",,,,,","");
												}
												else
												{
													strLastValue = string.Empty;
												}

                                                decimal value;
                                                decimal.TryParse(strLastValue, out value);
                                                surfaceDataElement.surfaceFieldValueDecimal = value;

                                                lblSurfaceFieldValue.Text = framework_library.utils.returnFormattedDecimal(Convert.ToString(surfaceDataElement.surfaceFieldValueDecimal), false);
                                                lblToSort.Text = framework_library.utils.returnFormattedDecimal(Convert.ToString(surfaceDataElement.surfaceFieldValueDecimal), false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (editMode == true)
                                        {
                                            txtNumeric.RemoveCssClass("noShow");
											
											string strFieldValueToUse = string.Empty;
											
											if (dtTemp.Rows.Count > 0) strFieldValueToUse = dtTemp.Rows[0]["surfaceFieldValueDecimal"].ToString();
											
                                            txtNumeric.Text = strFieldValueToUse;
                                            lblSurfaceFieldValue.Text = strFieldValueToUse;
                                            lblToSort.Text = strFieldValueToUse;
                                        }
                                        else
                                        {
                                            // The non-currency path parses the whole textbox text
                                            // without the comma split; a failed parse stores 0.
                                            txtNumeric.AddCssClass("noShow");
                                            decimal value;
                                            decimal.TryParse(txtNumeric.Text, out value);
                                            surfaceDataElement.surfaceFieldValueDecimal = value;

                                            lblSurfaceFieldValue.Text = framework_library.utils.returnFormattedDecimal(Convert.ToString(surfaceDataElement.surfaceFieldValueDecimal), false);
                                            lblToSort.Text = framework_library.utils.returnFormattedDecimal(Convert.ToString(surfaceDataElement.surfaceFieldValueDecimal), false);
                                        }
                                    }
                                }
                                break;
                            case FieldType.dropdown:


                                // The dropdown case needs the div plus name wrapper, the dropdown
                                // named after the field and the sel plus name textbox; the reason
                                // plus name textbox is optional. Without the three required
                                // controls the field is left untouched.
                                HtmlGenericControl dvddrop = (HtmlGenericControl)repeaterItem.FindControl("div" + field.surfaceFieldName);
                                DropDownList DDLddrop = (DropDownList)repeaterItem.FindControl(field.surfaceFieldName);
                                TextBox txtReason = (TextBox)repeaterItem.FindControl("reason" + field.surfaceFieldName);
                                TextBox txtLookupId = (TextBox)repeaterItem.FindControl("sel" + field.surfaceFieldName);

                                if (DDLddrop != null && dvddrop != null && txtLookupId != null)
                                {
                                    if (editMode == true)
                                    {
                                        string strFieldValueToUse = string.Empty;
										string strLastValue = string.Empty;
										
										if (dtTemp.Rows.Count > 0) strFieldValueToUse = dtTemp.Rows[0]["surfaceFieldLookupID"].ToString();
										
										//Since the data is stored with a , it will break our grid functionatlity.  
										List<string> myList = strFieldValueToUse.Split(',').Reverse().Distinct().ToList();
										if (myList.Count > 0)
										{
											strLastValue = myList[0].Replace(",,,,","").Replace(",,,,,","");
										}

                                        // The stored lookup id is selected only if the dropdown
                                        // has an item with that value. Otherwise the current
                                        // selection and the reason box stay as they are.
                                        if (DDLddrop.Items.FindByValue(strLastValue) != null)
                                        {
                                            DDLddrop.ClearSelection();
                                            DDLddrop.Items.FindByValue(strLastValue).Selected = true;

                                            if (txtReason != null)
                                            {
                                                // The reason box is filled from the element's char
                                                // value, which comes from the first stored row, and
                                                // is enabled only when that value is not the empty
                                                // string.
                                                if (surfaceDataElement.surfaceFieldValueChar != string.Empty)
                                                {
                                                    string temp = surfaceDataElement.surfaceFieldValueChar;
													string strLastValue2 = string.Empty;
													
													//Free text keeps its commas: the whole text is the value.
													strLastValue2 = temp.Replace(",,,,","").Replace(",,,,,","");
													
                                                    txtReason.Enabled = true;
                                                    txtReason.Text = strLastValue2;
                                                }
                                                else
                                                {
                                                    txtReason.Enabled = false;
                                                    txtReason.Text = string.Empty;
                                                }
                                            }
                                        }

                                        // Removing the class attribute clears noShow from the
                                        // wrapper, so the editing controls become visible.
                                        dvddrop.Attributes.Remove("class");
                                    }
                                    else
                                    {
                                        dvddrop.Attributes.Add("class", "noShow");

                                        int tid = 0;

                                        // A selected value that is missing, not numeric or not
                                        // positive leaves tid at 0 or below.
                                        int.TryParse(DDLddrop.SelectedValue, out tid);

                                        // When the dropdown gives nothing or just repeats the
                                        // stored id, the last segment of the sel textbox is used
                                        // instead: stored 5, selection 5 and sel text "3,8" give
                                        // tid 8. If that segment is not a number, TryParse sets
                                        // tid to 0 and the value is cleared below.
                                        if (tid <= 0 || tid == surfaceDataElement.surfaceFieldLookupID)
                                        {
											string strLastValue = string.Empty;
											
											//Since the data is stored with a , it will break our grid functionatlity.  
											List<string> myList = txtLookupId.Text.Split(',').Reverse().Distinct().ToList();
											if (myList.Count > 0)
											{
												strLastValue = myList[0].Replace(",,,,","").Replace(",,,,,","");
											}
											else
											{
												strLastValue = string.Empty;
											}
											
                                            int.TryParse(strLastValue, out tid);
                                        }

                                        if (tid > 0)
                                        {
                                            surfaceDataElement.surfaceFieldLookupID = tid;


											

                                            // A non-empty reason takes precedence: it is stored as
                                            // the char value and shown in the labels. Otherwise
                                            // the labels show the text of the dropdown item for
                                            // tid and the char value is cleared.
                                            if (txtReason != null && txtReason.Text != string.Empty)
                                            {
                                               
												
												//Free text keeps its commas: the whole text is the value.
												surfaceDataElement.surfaceFieldValueChar = txtReason.Text.Replace(",,,,","").Replace(",,,,,","");
												
												lblSurfaceFieldValue.Text = HttpUtility.HtmlEncode(txtReason.Text);
                                                lblToSort.Text = HttpUtility.HtmlEncode(txtReason.Text);
                                            }
                                            else
                                            {
                                                // If no item has tid as its value, the labels become
                                                // empty while tid is still stored as the lookup id.
                                                lblSurfaceFieldValue.Text = DDLddrop.Items.FindByValue(tid.ToString()) != null ? HttpUtility.HtmlEncode(DDLddrop.Items.FindByValue(tid.ToString()).Text) : string.Empty;
                                                lblToSort.Text = DDLddrop.Items.FindByValue(tid.ToString()) != null ? HttpUtility.HtmlEncode(DDLddrop.Items.FindByValue(tid.ToString()).Text) : string.Empty;
                                                surfaceDataElement.surfaceFieldValueChar = string.Empty;

                                            }
                                        }
                                        else
                                        {
                                            // With no usable id, the lookup id, the char value and
                                            // both labels are all cleared.
                                            surfaceDataElement.surfaceFieldLookupID = 0;
                                            lblSurfaceFieldValue.Text = string.Empty;
                                            lblToSort.Text = string.Empty;
                                            surfaceDataElement.surfaceFieldValueChar = string.Empty;
                                        }
                                    }
                                }

                                break;
                            case FieldType.ListBox:

                                ListBox lbxListBox = (ListBox)repeaterItem.FindControl(field.surfaceFieldName);

                                if (lbxListBox != null)
                                {
                                    if (editMode == true)
                                    {
										// The selection is rebuilt from the value label's current
										// text, not from the stored data: "A; B" selects the items
										// whose trimmed text is "A" or "B".
										string strFieldValueToUse = lblSurfaceFieldValue.Text;
		

                                        lbxListBox.ClearSelection();
                                        foreach (string s in strFieldValueToUse.Split(';'))
                                        {
                                            foreach (ListItem item in lbxListBox.Items)
                                            {
                                                if (item.Text.Trim() == s.Trim()) item.Selected = true;
                                            }
                                        }
                                        lbxListBox.Visible = true;

                                    }
                                    else
                                    {
                                        // Display mode only hides the list box; nothing is read
                                        // back into the data element for this type.
                                        lbxListBox.Visible = false;
                                    }
                                }

                                break;
                            case FieldType.Date:

                                HtmlGenericControl dvdt = (HtmlGenericControl)repeaterItem.FindControl("dvdt" + field.surfaceFieldName);
                                TextBox txtDate = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);
                                if (txtDate != null)
                                {
                                    string formattedDateTimeString = "";

                                    // Format by date type: yearOnly uses "yyyy", monthAndYear uses
                                    // "MMMM yyyy", and any other type uses "dd/MM/yyyy".
                                    if (field.surfaceDateTypeId == (int)SurfaceDateType.yearOnly)
                                    {
                                        formattedDateTimeString = "yyyy";
                                    }
                                    else if (field.surfaceDateTypeId == (int)SurfaceDateType.monthAndYear)
                                    {
                                        formattedDateTimeString = "MMMM yyyy";
                                    }
                                    else
                                    {
                                        formattedDateTimeString = "dd/MM/yyyy";
                                    }


                                    if (editMode == true)
                                    {
                                        dvdt.Attributes.Remove("class");
                                        dvdt.Attributes.Add("class", "input-group date ");

                                        txtDate.RemoveCssClass("noShow");
                                        // The same script key is used for every row and field, so
                                        // SetDatePicker is registered once per page however many
                                        // date fields are in edit mode.
                                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myGridDatePicker", "SetDatePicker();", true);


                                        string dateToSet = string.Empty;

                                        // Precedence: a non-empty stored date wins, then the
                                        // current date when defaultToCurrent is set, then
                                        // defaultValue, and otherwise an empty string.
                                        if (field.defaultToCurrent == true) dateToSet = DateTime.Now.ToString(formattedDateTimeString);
                                        else if (field.defaultValue != "") dateToSet = field.defaultValue;
                                        else dateToSet = "";

										
                                        if (dtTemp.Rows.Count > 0 && dtTemp.Rows[0]["surfaceFieldValueDate"].ToString()!=string.Empty) dateToSet = Convert.ToDateTime(dtTemp.Rows[0]["surfaceFieldValueDate"].ToString()).ToString(formattedDateTimeString);

                                        txtDate.Text = dateToSet;
                                        lblSurfaceFieldValue.Text = dateToSet;
                                        lblToSort.Text = dateToSet;
                                    }
                                    else
                                    {
                                        dvdt.Attributes.Remove("class");
                                        dvdt.Attributes.Add("class", "input-group date noShow");

                                        txtDate.AddCssClass("noShow");
										// An empty textbox skips parsing and leaves both the
										// element's loaded date and the labels unchanged.
										if (txtDate.Text != string.Empty)
										{
											
                                        
										//Since the data is stored with a , it will break our grid functionatlity.  
										List<string> myList = txtDate.Text.Split(',').Reverse().Distinct().ToList();
										if (myList.Count > 0)
										{
											// For yearOnly, a posted year YYYY is completed to
											// YYYY/01/01 before utils.formatStringToDate. Other
											// types pass the last comma segment as it is.
											if(field.surfaceDateTypeId == (int)SurfaceDateType.yearOnly)
												surfaceDataElement.surfaceFieldValueDate = framework_library.utils.formatStringToDate(myList[0].Replace(",,,,","").Replace(",,,,,","") + "/01/01");
											else
												surfaceDataElement.surfaceFieldValueDate = framework_library.utils.formatStringToDate(myList[0].Replace(",,,,","").Replace(",,,,,",""));
											
										}
										// The labels show the element's date reformatted with the
										// field's own format string.
										lblSurfaceFieldValue.Text = surfaceDataElement.surfaceFieldValueDate.ToString(formattedDateTimeString);
                                        lblToSort.Text = surfaceDataElement.surfaceFieldValueDate.ToString(formattedDateTimeString);
										}
                                    }
                                }
                                break;
                            case FieldType.checkbox:

                                // Two checkbox kinds are supported, told apart by the runtime type
                                // name of the control named after the field. A second checkbox,
                                // lblchk plus name, mirrors the value for display. If no control
                                // has the field's name, GetType throws and the catch below
                                // redirects to the error page.
                                if (repeaterItem.FindControl(field.surfaceFieldName).GetType().Name == "CheckBox")
                                {
                                    CheckBox chkCheck = (CheckBox)repeaterItem.FindControl(field.surfaceFieldName);
                                    CheckBox chkl = (CheckBox)repeaterItem.FindControl("lblchk" + field.surfaceFieldName);

                                    if (chkCheck != null && chkl != null)
                                    {
                                        // With Visible false the input is not rendered in display
                                        // mode. When it is rendered, the CSS classes decide which
                                        // checkbox of the pair shows.
                                        chkCheck.Visible = editMode;

                                        if (editMode == true)
                                        {
                                           
                                            chkl.AddCssClass("noShow");
                                            chkCheck.RemoveCssClass("noShow");
                                            bool valueToSet = false;


                                            // The stored value is parsed from its string form with
                                            // Convert.ToBoolean, so it must read True or False.
                                            if (dtTemp.Rows.Count > 0) valueToSet = Convert.ToBoolean(dtTemp.Rows[0]["surfaceFieldValueBool"].ToString());
											

                                            chkCheck.Checked = valueToSet;
                                            chkl.Checked = valueToSet;
                                            if (valueToSet == true) lblToSort.Text = "Yes";
                                            else lblToSort.Text = "No";

                                        }
                                        else
                                        {
											
                                            chkl.RemoveCssClass("noShow");
                                            chkCheck.AddCssClass("noShow");
											
                                            // Display mode stores the input's Checked state and
                                            // copies it to the mirror checkbox.
                                            surfaceDataElement.surfaceFieldValueBool = chkCheck.Checked;
                                            chkl.Checked = chkCheck.Checked;
                                            if (surfaceDataElement.surfaceFieldValueBool == true) lblToSort.Text = "Yes";
                                            else lblToSort.Text = "No";
                                        }
                                    }
                                }
                                else if (repeaterItem.FindControl(field.surfaceFieldName).GetType().Name == "HtmlInputCheckBox")
                                {
                                    // Same logic for HtmlInputCheckBox, except that noShow is
                                    // applied by setting or removing the whole class attribute.
                                    HtmlInputCheckBox chkCheck = (HtmlInputCheckBox)repeaterItem.FindControl(field.surfaceFieldName);
                                    HtmlInputCheckBox chkl = (HtmlInputCheckBox)repeaterItem.FindControl("lblchk" + field.surfaceFieldName);

                                    if (chkCheck != null && chkl != null)
                                    {
                                        chkCheck.Visible = editMode;

                                        if (editMode == true)
                                        {
                                            chkl.Attributes.Add("class", "noShow");
                                            chkCheck.Attributes.Remove("class");
                                            bool valueToSet = false;


                                            if (dtTemp.Rows.Count > 0) valueToSet = Convert.ToBoolean(dtTemp.Rows[0]["surfaceFieldValueBool"].ToString());
											

                                            chkCheck.Checked = valueToSet;
                                            chkl.Checked = valueToSet;
                                            if (valueToSet == true) lblToSort.Text = "Yes";
                                            else lblToSort.Text = "No";

                                        }
                                        else
                                        {
											chkl.Attributes.Remove("class");
												
                                            chkCheck.Attributes.Add("class", "noShow");
											
                                            surfaceDataElement.surfaceFieldValueBool = chkCheck.Checked;
                                            chkl.Checked = chkCheck.Checked;
                                            if (surfaceDataElement.surfaceFieldValueBool == true) lblToSort.Text = "Yes";
                                            else lblToSort.Text = "No";
                                        }
                                    }
                                }

                                break;
                            case FieldType.HTMLTextArea:
                                TextBox txtHTMLTextArea = (TextBox)repeaterItem.FindControl(field.surfaceFieldName);

                                if (txtHTMLTextArea != null)
                                {
                                    if (editMode == true)
                                    {
                                        txtHTMLTextArea.RemoveCssClass("noShow");
                                        // HTML text areas are also disabled when the field is
                                        // read-only. Apart from that they follow TextArea,
                                        // including the comma-run removal and HTML-encoding in the
                                        // labels.
                                        txtHTMLTextArea.Enabled = !field.isReadOnly;

										string strFieldValueToUse = string.Empty;
										string strLastValue = string.Empty;
										
										if (dtTemp.Rows.Count > 0) strFieldValueToUse = dtTemp.Rows[0]["surfaceFieldValueChar"].ToString();
										
										//Free text keeps its commas: the whole text is the value.
										strLastValue = strFieldValueToUse.Replace(",,,,","").Replace(",,,,,","");
										
                                       

                                        txtHTMLTextArea.Text = strLastValue;

                                        lblSurfaceFieldValue.Text = HttpUtility.HtmlEncode(strLastValue);
                                        lblToSort.Text = HttpUtility.HtmlEncode(strLastValue);
                                    }
                                    else
                                    {
                                        txtHTMLTextArea.AddCssClass("noShow");

                                        //Free text keeps its commas: the whole text is the value.
										surfaceDataElement.surfaceFieldValueChar = txtHTMLTextArea.Text.Replace(",,,,","").Replace(",,,,,","");
										
										
                                        lblSurfaceFieldValue.Text = HttpUtility.HtmlEncode(surfaceDataElement.surfaceFieldValueChar);
                                        lblToSort.Text = HttpUtility.HtmlEncode(surfaceDataElement.surfaceFieldValueChar);
                                    }
                                }

                                break;
                            case FieldType.droplink:


                                // Same controls and rules as the dropdown case: the div, the
                                // dropdown and the sel textbox are required, and the reason
                                // textbox is optional.
                                HtmlGenericControl dvd = (HtmlGenericControl)repeaterItem.FindControl("div" + field.surfaceFieldName);
                                DropDownList DDL = (DropDownList)repeaterItem.FindControl(field.surfaceFieldName);
                                TextBox txt = (TextBox)repeaterItem.FindControl("reason" + field.surfaceFieldName);
                                TextBox selected = (TextBox)repeaterItem.FindControl("sel" + field.surfaceFieldName);

                                if (DDL != null && dvd != null && selected != null)
                                {
                                    if (editMode == true)
                                    {
                                        string strFieldValueToUse = string.Empty;
										string strLastValue = string.Empty;
										
										if (dtTemp.Rows.Count > 0) strFieldValueToUse = dtTemp.Rows[0]["surfaceFieldLookupID"].ToString();
										
										//Since the data is stored with a , it will break our grid functionatlity.  
										List<string> myList = strFieldValueToUse.Split(',').Reverse().Distinct().ToList();
										if (myList.Count > 0)
										{
											strLastValue = myList[0].Replace(",,,,","").Replace(",,,,,","");
										}

                                        if (DDL.Items.FindByValue(strLastValue) != null)
                                        {


                                            DDL.ClearSelection();
                                            DDL.Items.FindByValue(strLastValue).Selected = true;

                                            if (txt != null)
                                            {
                                                if (surfaceDataElement.surfaceFieldValueChar != string.Empty)
                                                {
                                                    string temp = surfaceDataElement.surfaceFieldValueChar;
													string strLastValue2 = string.Empty;
													
													//Free text keeps its commas: the whole text is the value.
													strLastValue2 = temp.Replace(",,,,","").Replace(",,,,,","");
													
                                                    txt.Enabled = true;
                                                    txt.Text = strLastValue2;
                                                }
                                                else
                                                {
                                                    txt.Enabled = false;
                                                    txt.Text = string.Empty;
                                                }
                                            }
                                        }

                                        // Unlike the dropdown case, edit mode writes the last
                                        // segment of the stored id into the sel textbox even when
                                        // the dropdown has no matching item, so the display-mode
                                        // fallback reads it back.
                                        selected.Text = strLastValue;

                                        dvd.Attributes.Remove("class");


                                    }
                                    else
                                    {

                                        dvd.Attributes.Add("class", "noShow");


                                        int tid = 0;

                                        int.TryParse(DDL.SelectedValue, out tid);

                                        // Same fallback as for the dropdown: stored 5, selection 5
                                        // and sel text "5" give tid 5.
                                        if (tid <= 0 || tid == surfaceDataElement.surfaceFieldLookupID)
                                        {
											string strLastValue = string.Empty;
											
											//Since the data is stored with a , it will break our grid functionatlity.  
											List<string> myList = selected.Text.Split(',').Reverse().Distinct().ToList();
											if (myList.Count > 0)
											{
												strLastValue = myList[0].Replace(",,,,","").Replace(",,,,,","");
											}
											else
											{
												strLastValue = string.Empty;
											}

                                            int.TryParse(strLastValue, out tid);
                                        }

                                        if (tid > 0)
                                        {
                                            surfaceDataElement.surfaceFieldLookupID = tid;


                                            // Reason text, when present, replaces the item text in
                                            // the labels and is stored as the char value.
                                            if (txt!=null && txt.Text != string.Empty)
                                            {
                                                
												//Free text keeps its commas: the whole text is the value.
												surfaceDataElement.surfaceFieldValueChar = txt.Text.Replace(",,,,","").Replace(",,,,,","");
												
												lblSurfaceFieldValue.Text = HttpUtility.HtmlEncode(surfaceDataElement.surfaceFieldValueChar);
                                                lblToSort.Text = HttpUtility.HtmlEncode(surfaceDataElement.surfaceFieldValueChar);
                                            }
                                            else
                                            {
                                                lblSurfaceFieldValue.Text = DDL.Items.FindByValue(tid.ToString()) != null ? HttpUtility.HtmlEncode(DDL.Items.FindByValue(tid.ToString()).Text) : string.Empty;
                                                lblToSort.Text = DDL.Items.FindByValue(tid.ToString()) != null ? HttpUtility.HtmlEncode(DDL.Items.FindByValue(tid.ToString()).Text) : string.Empty;
                                                surfaceDataElement.surfaceFieldValueChar = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            surfaceDataElement.surfaceFieldLookupID = 0;
                                            lblSurfaceFieldValue.Text = string.Empty;
                                            lblToSort.Text = string.Empty;
                                            surfaceDataElement.surfaceFieldValueChar = string.Empty;

                                        }
                                    }
                                }
                                break;
                        }
					}
					// Appended in both modes. In edit mode the element carries the first stored
					// row's values with its ids restamped.
					surfaceData.Add(surfaceDataElement);
					break;
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception in the row update is logged with the session user and followed by a
            // redirect to /error that does not end the response.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
	
	
}
