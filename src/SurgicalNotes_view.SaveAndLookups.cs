/*
 * Saves inline-edited grid rows of surfaces, including the child grids behind relation-control
 * fields, resolves a decimal against a banded lookup table, reselects the active grid tab and
 * starts a new item. SaveChildSurfaceData finds the child grid for each relation field, builds the
 * repeater ID and passes the repeater to SaveSurfaceGrid. SaveSurfaceGrid reads every row's edit
 * controls into field-data records, switches the row back to view mode and then inserts new
 * records and updates existing ones in two batches. Both CalculateLookup overloads share one
 * range-matching walk and differ only in where the lookup table id comes from. NewItem clears the
 * current item, may check that exam numbers remain, then stores a parcel in
 * Session["SurfaceControlParcel"] and redirects. Most methods catch errors, log them with
 * exception.HandleException and redirect to /error with endResponse false, so the method returns
 * normally afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using framework_library;
using framework_business;
using System.Reflection;

public partial class controls_surface_custom_SurgicalNotes_view : ISurfaceBase
{
	/// <summary>
	/// Writes the edited values of every row in rptEdit to field-data records for surfaceId and
	/// switches each row back to view mode. Each row's item id comes from its lnkEdit
	/// CommandArgument. parentSurfaceItemId is written to any ParentSurfaceItemId field and
	/// defaults to 0.
	/// </summary>
	private void SaveSurfaceGrid(Repeater rptEdit, int surfaceId, int parentSurfaceItemId = 0)
	{
		try
		{
			// The surface's field definitions are loaded once in sequence order and reused for
			// every row.
			ArrayList arrSurfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", surfaceId.ToString(), "sequence", "pal_", false);
			// The header cells sit in the repeater's first control, so the repeater must already
			// have a header with at least one child control. Otherwise the indexing throws and the
			// catch below handles it. SaveChildSurfaceData checks this before it calls.
			HtmlTableCell thEdit = (HtmlTableCell)rptEdit.Controls[0].Controls[0].FindControl("thEdit");
			HtmlTableCell thDelete = (HtmlTableCell)rptEdit.Controls[0].Controls[0].FindControl("thDelete");
			if (thEdit != null) thEdit.InnerText = "Edit";
			if (thDelete != null) thDelete.InnerText = "Delete";
			int rowItemId = 0;
			int createdBy = 0;
			// createdBy stays 0 when there is no user in the session.
			if (utils.verifySession("user")) createdBy = ((oUser)Session["user"]).recId;
			foreach (RepeaterItem item in rptEdit.Items)
			{
				//Get The ParentSurfaceItemId if available
				if (item.ItemIndex == 0)
				{
					// Only the first row's hidden field is read. The value then holds for every
					// later row. It stays 0 when the field is empty or the surface is not a child
					// surface.
					if (item.FindControl("hfParentSurfaceItemId") != null && this.IsChildSurface)
					{
						HiddenField hfParentSurfaceItemId = (HiddenField)item.FindControl("hfParentSurfaceItemId");
						if (hfParentSurfaceItemId.Value != "") rowItemId = Convert.ToInt32(hfParentSurfaceItemId.Value);
					}
				}

				//Get Surface Grid Buttons
				LinkButton lnkEdit = null;
				LinkButton lnkSave = null;
				LinkButton lnkRemove = null;
				LinkButton lnkCancel = null;
				LinkButton lnkView = null;
				lnkEdit = (LinkButton)item.FindControl("lnkEdit");
				lnkSave = (LinkButton)item.FindControl("lnkSaveRow");
				lnkRemove = (LinkButton)item.FindControl("lnkRemove");
				lnkCancel = (LinkButton)item.FindControl("lnkCancel");
				lnkView = (LinkButton)item.FindControl("lnkView");
				// Rows without an edit link are skipped entirely.
				if (lnkEdit == null) continue;

				//Save Surface Item
				int surfaceItemId = int.Parse(lnkEdit.CommandArgument);

				//If new child row, add a surface item and get the new surface item id (Only available when editing a grid row within a form).
				if (rowItemId == 0 && this.IsChildSurface)
				{
					oSurfaceItem newSurfaceItem = new oSurfaceItem();
					newSurfaceItem.createdBy = createdBy;
					newSurfaceItem.dateCreated = DateTime.Now;
					newSurfaceItem.isActive = true;
					newSurfaceItem.isDeleted = false;
					newSurfaceItem.isWizardCompleted = false;
					newSurfaceItem.lastTabCompleted = 0;
					newSurfaceItem.surfaceId = surfaceId;
					// While rowItemId is 0 on a child surface, every row gets a new surface item.
					// The id returned by SaveTyped replaces the one parsed from CommandArgument,
					// and later records link to that new id.
					surfaceItemId = xData.SaveTyped("recId", typeof(oSurfaceItem), newSurfaceItem, "pal_", false);
				}

				//Reset Row Mode to View for SurfaceGrid_ items
				if (lnkEdit != null) lnkEdit.RemoveCssClass("noShow");
				// Puts the row back into view mode: edit, remove and view links are shown, and
				// save and cancel are hidden.
				if (lnkSave != null) lnkSave.AddCssClass("noShow");
				if (lnkRemove != null) lnkRemove.RemoveCssClass("noShow");
				if (lnkCancel != null) lnkCancel.AddCssClass("noShow");
				if (lnkView != null) lnkView.RemoveCssClass("noShow");

				//Save Dynamic Fields
				ArrayList newItems = new ArrayList();
				ArrayList updateItems = new ArrayList();
				// A field is saved when it is an active grid field whose type id is not in the
				// excluded list. A field named ParentSurfaceItemId is saved whatever its flags or
				// type.
				foreach (oSurfaceField field in arrSurfaceFields)
				{
					{
						//Only Save fields that we need to
						if ((field.isGrid && field.isActive && field.surfaceFieldTypeId != 1 && field.surfaceFieldTypeId != 2 && field.surfaceFieldTypeId != 16 && field.surfaceFieldTypeId != 12 && field.surfaceFieldTypeId != 10 && field.surfaceFieldTypeId != 24 &&
							field.surfaceFieldTypeId != 18 && field.surfaceFieldTypeId != 28 && field.surfaceFieldTypeId != 22 && field.surfaceFieldTypeId != 14 && field.surfaceFieldTypeId != 11 && field.surfaceFieldTypeId != 29 && //LookupRelationControl
							field.surfaceFieldTypeId != 23 && field.surfaceFieldTypeId != 21 && field.surfaceFieldTypeId != 19 && field.surfaceFieldTypeId != 13 && field.surfaceFieldTypeId != 27) || //Present, Heading, Character Counter, Sub Heading, Image
							field.surfaceFieldName == "ParentSurfaceItemId")
						{
							//Save surfaceFieldData Record
							oSurfaceFieldData newSurfaceFieldData;
							// New items get fresh records keyed by surface, field and the new item
							// id. Existing items reuse the stored record, so a row with no stored
							// record for this field keeps none, and the field is skipped.
							if (rowItemId == 0 && this.IsChildSurface)
							{
								//Save new surfaceFieldData for the new surfaceItem
								newSurfaceFieldData = new oSurfaceFieldData();
								newSurfaceFieldData.surfaceId = surfaceId;
								newSurfaceFieldData.surfaceFieldID = field.recId;
								newSurfaceFieldData.surfaceItemId = surfaceItemId;
							}
							else
							{
								// Criteria names and values are matched by position in two
								// comma-joined strings, for example
								// "surfaceId,surfaceItemId,surfaceFieldID" with "5,12,40".
								ArrayList surfaceFieldData = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId,surfaceFieldID", surfaceId.ToString() + "," + surfaceItemId.ToString() + "," + field.recId.ToString(), "", "pal_", false);
								if (surfaceFieldData != null && surfaceFieldData.Count > 0) { newSurfaceFieldData = (oSurfaceFieldData)surfaceFieldData[0]; } else { continue; }
							}

							// Each field has a display label "lbl"+name and a sort label
							// "lblToSort"+name. Both receive the saved value as text so the view
							// mode and sorting show the new data.
							Label lblToSort = (Label)item.FindControl("lblToSort" + field.surfaceFieldName);
							Label lblTemp = (Label)item.FindControl("lbl" + field.surfaceFieldName);
							// The numeric type id is cast straight to the enum. A type with no
							// case below still reaches the insert or update step with its record
							// unchanged.
							pNums.FieldType fieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), field.surfaceFieldTypeId);
							if (lblTemp != null)
							{
								lblTemp.RemoveCssClass("noShow");
							}

							switch (fieldType)
							{
								// Hides the textbox and copies its raw text to the record and to
								// both labels.
								case pNums.FieldType.Textbox:
									TextBox txtFieldValueChar = (TextBox)item.FindControl(field.surfaceFieldName);
									if (txtFieldValueChar != null)
									{
										txtFieldValueChar.AddCssClass("noShow");
										newSurfaceFieldData.surfaceFieldValueChar = txtFieldValueChar.Text;
										lblTemp.Text = newSurfaceFieldData.surfaceFieldValueChar;
										lblToSort.Text = newSurfaceFieldData.surfaceFieldValueChar;
									}
									break;
								case pNums.FieldType.Numeric:
									// This field takes the method argument rather than any
									// control, so a call that omits parentSurfaceItemId stores 0.
									if (field.surfaceFieldName == "ParentSurfaceItemId")
									{
										newSurfaceFieldData.surfaceFieldValueNum = parentSurfaceItemId;
									}
									else
									{
										TextBox txtFieldValueNum = (TextBox)item.FindControl(field.surfaceFieldName);
										if (txtFieldValueNum != null)
										{
											txtFieldValueNum.AddCssClass("noShow");
											// Text that does not parse as an integer stores 0, so
											// "12a" becomes 0 and both labels show "0".
											int fieldNum = 0; int.TryParse(txtFieldValueNum.Text, out fieldNum);
											newSurfaceFieldData.surfaceFieldValueNum = fieldNum;
											lblTemp.Text = newSurfaceFieldData.surfaceFieldValueNum.ToString();
											lblToSort.Text = newSurfaceFieldData.surfaceFieldValueNum.ToString();
										}
									}
									break;
								case pNums.FieldType.Decimal:
									TextBox txtFieldValueDecimal = (TextBox)item.FindControl(field.surfaceFieldName);
									if (txtFieldValueDecimal != null)
									{
										txtFieldValueDecimal.AddCssClass("noShow");
										decimal fieldDecimal = 0;
										// Unparsable text stores 0. Labels show the value through
										// utils.returnFormattedDecimal, while the record keeps the
										// raw decimal.
										decimal.TryParse(txtFieldValueDecimal.Text, out fieldDecimal);

										newSurfaceFieldData.surfaceFieldValueDecimal = fieldDecimal;
										lblTemp.Text = utils.returnFormattedDecimal(Convert.ToString(newSurfaceFieldData.surfaceFieldValueDecimal), false);
										lblToSort.Text = utils.returnFormattedDecimal(Convert.ToString(newSurfaceFieldData.surfaceFieldValueDecimal), false);
									}
									break;
								case pNums.FieldType.Dropdown:
									DropDownList ddlFieldValueLookupID = (DropDownList)item.FindControl(field.surfaceFieldName);
									if (ddlFieldValueLookupID != null)
									{
										ddlFieldValueLookupID.AddCssClass("noShow");
										int fieldLookup = 0;
										// A non-numeric SelectedValue stores 0 as the lookup id.
										// The labels show the selected item's text, not its value.
										int.TryParse(ddlFieldValueLookupID.SelectedValue, out fieldLookup);
										newSurfaceFieldData.surfaceFieldLookupID = fieldLookup;
										lblTemp.Text = ddlFieldValueLookupID.SelectedItem.Text;
										lblToSort.Text = ddlFieldValueLookupID.SelectedItem.Text;
									}
									break;
								case pNums.FieldType.ListBox:
									ListBox lstFieldValueChar = (ListBox)item.FindControl(field.surfaceFieldName);
									if (lstFieldValueChar != null)
									{
										// Selected values are joined with "," for storage and
										// texts with "; " for display. Items A (value 3) and C
										// (value 7) give "3,7" and "A; C". No selection stores an
										// empty string.
										string selected = string.Empty;
										string selectedText = string.Empty;
										//Loop through the ListItemCollection & get back the seleted ones
										foreach (ListItem i in lstFieldValueChar.Items)
										{
											if (i.Selected == true)
											{
												if (selected == string.Empty)
												{
													selected = i.Value.ToString();
													selectedText = i.Text.ToString();
												}
												else
												{
													selected = selected + "," + i.Value;
													selectedText = selectedText + "; " + i.Text.ToString();
												}
											}
										}
										// Setting Visible to false stops the list box from
										// rendering at all, unlike the CSS hiding used for the
										// other controls.
										lstFieldValueChar.Visible = false;
										newSurfaceFieldData.surfaceFieldValueChar = selected;
										lblTemp.Text = selectedText;
										lblToSort.Text = selectedText;
									}
									break;
								case pNums.FieldType.Date:
									TextBox txtFieldValueDate = (TextBox)item.FindControl(field.surfaceFieldName);
									if (txtFieldValueDate != null)
									{
										txtFieldValueDate.AddCssClass("noShow");
										// An empty date box leaves the record's date and both
										// labels as they were.
										if (txtFieldValueDate.Text != string.Empty)
										{
											//Add Dummy Day and Month For Year Date Type
											if (field.surfaceDateTypeId == 3) //Year
												newSurfaceFieldData.surfaceFieldValueDate = utils.formatStringToDate(txtFieldValueDate.Text + "/01/01");
											else //Anything Else
												newSurfaceFieldData.surfaceFieldValueDate = utils.formatStringToDate(txtFieldValueDate.Text);
											// Both labels use the dd/MM/yyyy pattern whatever the
											// date type, so a Year entry of "2019" becomes
											// "2019/01/01" and shows as 01/01/2019.
											lblTemp.Text = newSurfaceFieldData.surfaceFieldValueDate.ToString("dd/MM/yyyy");
											lblToSort.Text = newSurfaceFieldData.surfaceFieldValueDate.ToString("dd/MM/yyyy");
										}
									}
									break;
								case pNums.FieldType.CheckBox:
									// The template may hold either a WebForms CheckBox or an
									// HtmlInputCheckBox, so the runtime type name picks the
									// branch. The "lblchk" checkbox is the read-only copy shown in
									// view mode. FindControl's result is used directly, so the
									// control must exist.
									if (item.FindControl(field.surfaceFieldName).GetType().Name == "CheckBox")
									{
										CheckBox cbxFieldValueBool = (CheckBox)item.FindControl(field.surfaceFieldName);
										CheckBox cbxFieldValueLblBool = (CheckBox)item.FindControl("lblchk" + field.surfaceFieldName);
										if (cbxFieldValueBool != null && cbxFieldValueLblBool != null)
										{
											cbxFieldValueBool.AddCssClass("noShow");
											cbxFieldValueLblBool.RemoveCssClass("noShow");
											newSurfaceFieldData.surfaceFieldValueBool = cbxFieldValueBool.Checked;
											cbxFieldValueLblBool.Checked = cbxFieldValueBool.Checked;
											if (newSurfaceFieldData.surfaceFieldValueBool)
												lblToSort.Text = "Yes";
											else
												lblToSort.Text = "No";
										}
									}
									else if (item.FindControl(field.surfaceFieldName).GetType().Name == "HtmlInputCheckBox")
									{
										HtmlInputCheckBox cbxFieldValueBool = (HtmlInputCheckBox)item.FindControl(field.surfaceFieldName);
										HtmlInputCheckBox cbxFieldValueLblBool = (HtmlInputCheckBox)item.FindControl("lblchk" + field.surfaceFieldName);
										if (cbxFieldValueBool != null && cbxFieldValueLblBool != null)
										{
											// HtmlInputCheckBox is handled through its raw class
											// attribute, which replaces or removes any other
											// classes on these inputs.
											cbxFieldValueBool.Attributes.Add("class", "noShow");
											cbxFieldValueLblBool.Attributes.Remove("class");
											newSurfaceFieldData.surfaceFieldValueBool = cbxFieldValueBool.Checked;
											cbxFieldValueLblBool.Checked = cbxFieldValueBool.Checked;
											if (newSurfaceFieldData.surfaceFieldValueBool)
												lblToSort.Text = "Yes";
											else
												lblToSort.Text = "No";
										}
									}
									break;
								case pNums.FieldType.CharTextArea:
									HtmlTextArea txtFieldValueCharTextArea = (HtmlTextArea)item.FindControl(field.surfaceFieldName);
									if (txtFieldValueCharTextArea != null)
									{
										txtFieldValueCharTextArea.Attributes.Add("class", "noShow");
										newSurfaceFieldData.surfaceFieldValueChar = txtFieldValueCharTextArea.Value;
										lblTemp.Text = newSurfaceFieldData.surfaceFieldValueChar;
										lblToSort.Text = newSurfaceFieldData.surfaceFieldValueChar;
									}
									break;
							}
							// recId 0 marks a record that has not been stored yet, which includes
							// every record built for a new child item.
							if (newSurfaceFieldData.recId == 0)
								newItems.Add(newSurfaceFieldData);
							else
								updateItems.Add(newSurfaceFieldData);
						}
					}
				}
				// Inserts and updates are batched once per row, so each row costs at most one save
				// call and one update call.
				if (newItems.Count > 0) xData.SaveTypedCollection("recId", typeof(oSurfaceFieldData), newItems, "pal_", false);
				if (updateItems.Count > 0) xData.UpdateTypedCollection("recId", typeof(oSurfaceFieldData), updateItems, "pal_", false);
			}
		}
		catch (Exception ex)
		{
			// An exception stops the remaining rows, and rows already saved in earlier iterations
			// stay saved.
			exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
	}

	/// <summary>
	/// Switches one repeater row to view mode through SetRowMode when the row's edit link points at
	/// _surfaceItem. surfaceData is passed on by reference so SetRowMode can change the caller's
	/// list.
	/// </summary>
	private void SaveSurfaceRow(ref oSurfaceItem _surfaceItem, ref ArrayList surfaceData, RepeaterItem rptItem)
	{
		try
		{
			ArrayList surfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive", _surfaceItem.surfaceId.ToString() + ",1", "sequence", "pal_", false);

			LinkButton lnkEdit = (LinkButton)rptItem.FindControl("lnkEdit");
			LinkButton lnkSave = (LinkButton)rptItem.FindControl("lnkSaveRow");

			// A missing lnkEdit or a non-numeric CommandArgument throws here and ends in the catch
			// and redirect below.
			if (int.Parse(lnkEdit.CommandArgument) == _surfaceItem.recId)
			{
				SetRowMode(rptItem, _surfaceItem, false, ref surfaceData);
			}

		}
		catch (Exception ex)
		{
			exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
	}

	/// <summary>
	/// Saves the inline child grids of the current surface for the given parent item. It goes from
	/// relation-control fields to child panel, child surface, grid options and repeater, calls
	/// SaveSurfaceGrid for each repeater it finds, then rebinds that child grid.
	/// </summary>
	private bool SaveChildSurfaceData(int parentSurfaceItemId)
	{
		bool surfaceChildSaved = true;
		try
		{
			// Without a current SurfaceApp nothing is saved and the initial flag value is
			// returned.
			if (this.SurfaceApp != null)
			{
				//Get Surface Fields For Relational Surfaces
				ArrayList arrSurfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId", this.SurfaceApp.recId.ToString() + ",1," + (int)pNums.FieldType.RelationControl, "", "pal_", false);

				foreach (oSurfaceField field in arrSurfaceFields)
				{
					//Skip read only fields
					if (field.isReadOnly) { continue; }

					//Get The Relational Surface Grid Panel
					Panel pnlChildrenGrid;
					// The panel ID joins the surface id and field name. Surface 5 with field
					// "Notes" gives "pnlSurfaceGrid_v5_Notes". A field without such a panel is
					// skipped.
					pnlChildrenGrid = (Panel)pnlSurfaceView.FindControl("pnlSurfaceGrid_v" + this.SurfaceApp.recId + "_" + field.surfaceFieldName);
					if (pnlChildrenGrid != null)
					{
						//Get The Child Surface							
						oSurface childSurface = new oSurface();
						// The first surface whose name equals field.relationalSurface is used.
						// When none matches, the freshly constructed object stays and the recId
						// check below decides whether to go on.
						foreach (oSurface fieldSource in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "name", field.relationalSurface, "", "pal_", false))
						{
							childSurface = fieldSource;
							break;
						}

						//Save Children Surface Data
						if (childSurface.recId > 0)
						{
							oSurfaceGridOptions gridOptions = new oSurfaceGridOptions();
							// Only the first options row of the child surface is used. Without
							// one, the default-constructed options decide the edit type.
							foreach (oSurfaceGridOptions options in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", childSurface.recId.ToString(), "", "pal_", false))
							{
								gridOptions = options;
								break;
							}

							//If Child Surface Grids Are Edit Inline We Must Save Them
							if (gridOptions.surfaceGridEditTypeId == 3)
							{
								//Check For Tabs
								ArrayList surfaceTabs = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", childSurface.recId.ToString() + ",1,0," + ((int)pNums.FieldType.Tab).ToString(), "sequence", "pal_", false);
								// A grid counts as tabbed only when it has more than one top-level
								// tab and isTabbed is set. A single tab falls through to the tab
								// id 0 path.
								if (surfaceTabs.Count > 1 && gridOptions.isTabbed) //We Are Tabbed Here
								{
									foreach (oSurfaceField tab in surfaceTabs)
									{
										int tabId = tab.recId;

										// The repeater ID joins the child name, "Child", the tab
										// id and the field name. Child "Items", tab 42 and field
										// "Notes" give "rptItemsChild42Notes".
										Repeater rptEdit = (Repeater)pnlChildrenGrid.FindControl("rpt" + childSurface.name + "Child" + tabId.ToString() + field.surfaceFieldName);
										// The repeater must already have a header control with
										// children, because SaveSurfaceGrid indexes
										// Controls[0].Controls[0].
										if (rptEdit != null && rptEdit.Controls.Count > 0 && rptEdit.Controls[0].Controls.Count > 0)
										{
											SaveSurfaceGrid(rptEdit, childSurface.recId, parentSurfaceItemId);
										}
									}
								}
								else //No tabs
								{
									int tabId = 0; //Not Tabbed
									Repeater rptEdit = (Repeater)pnlChildrenGrid.FindControl("rpt" + childSurface.name + "Child" + tabId.ToString() + field.surfaceFieldName);
									if (rptEdit != null && rptEdit.Controls.Count > 0 && rptEdit.Controls[0].Controls.Count > 0)
									{
										SaveSurfaceGrid(rptEdit, childSurface.recId, parentSurfaceItemId);
									}
								}

								//Update The Child Grid
								BindChildGrid(childSurface.recId);
							}
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
		return surfaceChildSaved;
	}

	/// <summary>
	/// Maps sourceValue onto the lookup surface whose id is in lookupField.actionValue. A missing
	/// or non-positive id returns an empty string.
	/// </summary>
	private string CalculateLookup(oSurfaceField lookupField, decimal sourceValue)
	{
		string lookupResult = "";
		try
		{
			int lookuppkId = 0;
			int.TryParse(lookupField.actionValue, out lookuppkId);
			if (lookuppkId > 0)
			{
				// Columns are renamed by suffix so the match below can use the fixed names Bottom,
				// Top and Lookup. If any of the three is missing, the result stays empty.
				DataTable lookupTable = xData.GetSurfaceDataAll(lookuppkId, true, false);
				foreach (DataColumn col in lookupTable.Columns)
				{
					if (col.ColumnName.EndsWith("_Bottom")) col.ColumnName = "Bottom";
					else if (col.ColumnName.EndsWith("_Top")) col.ColumnName = "Top";
					else if (col.ColumnName.EndsWith("_Lookup")) col.ColumnName = "Lookup";
				}
				if (lookupTable.Columns["Bottom"] != null && lookupTable.Columns["Top"] != null && lookupTable.Columns["Lookup"] != null)
				{
					// Sorting by Bottom puts the bands in order, so the first match wins and the
					// first and last rows are the open-ended bands. The sort follows the column's
					// data type.
					lookupTable.DefaultView.Sort = "Bottom";
					lookupTable = lookupTable.DefaultView.ToTable();
					int counter = 0;
					foreach (DataRow row in lookupTable.Rows)
					{
						decimal bottom = 0;
						// A Bottom that does not parse skips the row unless it is the first row,
						// whose bottom is never compared. Likewise a Top that does not parse skips
						// the row unless it is the last row.
						if (!decimal.TryParse(row["Bottom"].ToString(), out bottom) && counter != 0)
						{
							counter++;
							continue;
						}

						decimal top = 0;
						if (!decimal.TryParse(row["Top"].ToString(), out top) && counter != (lookupTable.Rows.Count - 1))
						{
							counter++;
							continue;
						}

						// Bounds are inclusive. With bands (0,10,A), (10,20,B) and (20,30,C): 10
						// gives A because it meets the first top, 15 gives B, 25 gives C, -5 gives
						// A and 35 gives C. If nothing matches, the result is empty.
						if (counter == 0)
						{
							//bottom,top doesnt make sense, so we check only the top limit.
							if (sourceValue <= top)
							{
								lookupResult = row["Lookup"].ToString();
								break;
							}
						}
						else if (counter == (lookupTable.Rows.Count - 1))
						{
							//bottom,top doesnt make sense, so we check only the bottom limit.
							if (sourceValue >= bottom)
							{
								lookupResult = row["Lookup"].ToString();
								break;
							}
						}
						else
						{
							//within limits, bottom and top make sense.
							if (sourceValue >= bottom && sourceValue <= top)
							{
								lookupResult = row["Lookup"].ToString();
								break;
							}
						}
						counter++;
					}
				}
			}
		}
		catch (Exception ex)
		{
			exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
		return lookupResult;
	}

	/// <summary>
	/// Same band matching as the oSurfaceField overload, but the lookup surface id is read from the
	/// row's actionValue column.
	/// </summary>
	private string CalculateLookup(System.Data.DataRow lookupFieldRow, decimal sourceValue)
	{
		string lookupResult = "";
		try
		{
			int lookuppkId = 0;
			int.TryParse(lookupFieldRow["actionValue"].ToString(), out lookuppkId);
			if (lookuppkId > 0)
			{
				DataTable lookupTable = xData.GetSurfaceDataAll(lookuppkId, true, false);
				foreach (DataColumn col in lookupTable.Columns)
				{
					if (col.ColumnName.EndsWith("_Bottom")) col.ColumnName = "Bottom";
					else if (col.ColumnName.EndsWith("_Top")) col.ColumnName = "Top";
					else if (col.ColumnName.EndsWith("_Lookup")) col.ColumnName = "Lookup";
				}
				if (lookupTable.Columns["Bottom"] != null && lookupTable.Columns["Top"] != null && lookupTable.Columns["Lookup"] != null)
				{
					lookupTable.DefaultView.Sort = "Bottom";
					lookupTable = lookupTable.DefaultView.ToTable();
					int counter = 0;
					foreach (DataRow row in lookupTable.Rows)
					{
						decimal bottom = 0;
						if (!decimal.TryParse(row["Bottom"].ToString(), out bottom) && counter != 0)
						{
							counter++;
							continue;
						}

						decimal top = 0;
						if (!decimal.TryParse(row["Top"].ToString(), out top) && counter != (lookupTable.Rows.Count - 1))
						{
							counter++;
							continue;
						}

						if (counter == 0)
						{
							//bottom,top doesnt make sense, so we check only the top limit.
							if (sourceValue <= top)
							{
								lookupResult = row["Lookup"].ToString();
								break;
							}
						}
						else if (counter == (lookupTable.Rows.Count - 1))
						{
							//bottom,top doesnt make sense, so we check only the bottom limit.
							if (sourceValue >= bottom)
							{
								lookupResult = row["Lookup"].ToString();
								break;
							}
						}
						else
						{
							//within limits, bottom and top make sense.
							if (sourceValue >= bottom && sourceValue <= top)
							{
								lookupResult = row["Lookup"].ToString();
								break;
							}
						}
						counter++;
					}
				}
			}
		}
		catch (Exception ex)
		{
			exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
		return lookupResult;
	}

	/// <summary>
	/// Reselects the tab of the main grid after a postback by registering a client script that
	/// shows the matching tab.
	/// </summary>
	private void KeepSelectedGridTab(Repeater repeater)
	{
		if (this.SurfaceApp != null)
		{
			if (MainGridOptions.isTabbed)
			{
				//Find Current Tab Being Updated
				int tabId = int.Parse(repeater.ID.Replace("rpt", ""));

				//Find show-tab for the currently updated Tab
				ArrayList childSurfaceTabs = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", this.SurfaceApp.recId.ToString() + ",1,0," + ((int)pNums.FieldType.Tab).ToString(), "sequence", "pal_", false);
				int tabpointer = 0;
				foreach (oSurfaceField tab in childSurfaceTabs)
				{
					// The pointer counts from 1, so the script index is tabpointer - 1. The third
					// tab in sequence order gives "li:eq(2)".
					tabpointer++;
					if (tab.recId == tabId)
					{
						string script = "$('#gSurfaceTabs li:eq(" + (tabpointer - 1) + ") a').tab('show');";
						ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "ClickGridTab", script, true);
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// For each module returned by the recId query, builds the surface app template from
	/// controlPath plus the module's control and from surfacePath. Being static, it reads only
	/// static state.
	/// </summary>
	private static void BuildControl(oSurface surface)
	{
		foreach (oModule module in xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", "10", "", "pal_", false))
		{
			surfaceHandler.BuildSurfaceAppTemplate(surface, controlPath + module.control, surfacePath, true);
		}
	}
	/// <summary>
	/// Starts a new item for the current surface. It clears the selected item and tab, may block
	/// creation when exam numbers have run out, and otherwise sends the user to the form.
	/// </summary>
	private void NewItem()
	{
		//reset
		oSurface surface = this.SurfaceApp;
		this.SurfaceAppItem = null;
		this.SurfaceAppItemId = 0;
		this.ActiveTabPanel = string.Empty;

		//create new
		oSurfaceItem surfaceItem = new oSurfaceItem();
		surfaceItem.surfaceId = surface.recId;

		bool hasError = false;
		// The exam-number check runs only when the setup code is "STUD-1", and once for each
		// active field of the external-procedure type whose action is the exam-number action.
		if (handler.ReturnSetup(false).code == "STUD-1")
		{
			//for surgical notes creation, get the exam number of the user creating the note
			foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId,actionType",
				surfaceItem.surfaceId.ToString() + ",1," + (int)pNums.FieldType.ExternalProcedure + "," + (int)pNums.ActionType.ExamNumber, "", "pal_", false))
			{
				//see if there are exam numbers left
				int userId = 0;
				if (utils.verifySession("user")) userId = ((oUser)Session["user"]).recId;
				List<oDynamicParam> lstDynamicParams = new List<oDynamicParam>();
				lstDynamicParams.Add(new oDynamicParam { paramDisplayName = "userId", paramObject = userId });
				// The stored procedure is asked for the next code for this user, with userId 0
				// when no user is in the session. An empty result means none remain.
				DataTable dtCheckSurfaceCode = xData.GetTypedTableByProc("recId", typeof(oSurfaceItemCode), "sp_GetNextSurfaceItemCodeByUserId", lstDynamicParams, "pal_", false);
				if (dtCheckSurfaceCode.Rows.Count <= 0)
				{
					//no more exam numbers
					Label lblModCleanTitle = (Label)this.FindControl("lblModCleanTitle");
					Literal litModCleanBody = (Literal)this.FindControl("litModCleanBody");
					if (lblModCleanTitle != null && litModCleanBody != null)
					{
						lblModCleanTitle.Text = "All Exam Numbers used";
						StringBuilder sb = new StringBuilder();
						sb.AppendLine("Please note that there are no more Exam Numbers available to your user profile. Please contact Jordan or Casey to re-issue Exam Numbers to your profile.");
						litModCleanBody.Text = sb.ToString();
					}
					hasError = true;
					// The modal's element ID ends with the surface name, for example
					// "#modCleanNotes". hasError stops the redirect so the modal can show on this
					// page.
					ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "showModClean", "$('#modClean" + SurfaceApp.name + "').modal();", true);
				}
			}       
		}

		if (!hasError)
		{
			//session parcel
			oSurfaceControlParcel scp = new oSurfaceControlParcel();
			scp.SurfaceApp = this.SurfaceApp;
			scp.SurfaceAppItem = surfaceItem;
			scp.ParentSurfaceId = this.ParentSurfaceId;
			scp.ParentSurfaceItemId = this.ParentSurfaceItemId;
			scp.IsChildSurface = this.IsChildSurface;
			scp.IsClone = this.IsClone;
			// The new, unsaved item and the parent and clone settings go into the session under
			// SurfaceControlParcel before the redirect.
			Session["SurfaceControlParcel"] = scp;

			// Splitting on '?' drops the current query string, so "…/notes?mode=view&id=3" becomes
			// "…/notes?mode=form". endResponse false lets the page lifecycle continue after the
			// redirect.
			Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
		}
	}
}
