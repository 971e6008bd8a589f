/*
 * Fills the read-only comparison labels for one stored surface item, loads stored HTML content
 * into static-content labels, and pushes one saved field value into a module control.
 * PopulateSurfaceCompareView reads the item's active fields in sequence order, reads all of the
 * item's stored values, and writes a text form of each value into a label whose ID is built from
 * the column number, the field name and an optional parent field name.
 * PopulateSurfaceFormContentType does the same lookup-by-ID step for static HTML fields, using
 * their linked content records. SetSurfaceControlState picks one field's stored row out of a
 * DataTable and hands it either to a BodyMap startup script or to the ReloadControl method of a
 * control found by name.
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
using System.Web.UI.WebControls.WebParts;

using framework_business;
using framework_library;

using System.Reflection;

using Telerik.Web.UI;

using FieldType = framework_business.pNums.FieldType;

public partial class controls_surface_custom_SurgicalNotes_view : ISurfaceBase
{
  #region Surface View Virtual Functions

  /// <summary>
  /// Fills one comparison column. Fields come back active only and ordered by sequence, and data
  /// rows are all rows for this item. For each field a label is looked up by ID: with colNum 2,
  /// field "bp" and no parent the ID is "lblC_2bp"; with parent "grp" it is "lblC_2bp__grp". A
  /// field whose label is not on the panel is skipped. The first data row whose surfaceFieldID
  /// matches the field's recId supplies the value. Any exception is logged and the user is sent to
  /// the error page.
  /// </summary>
  protected override void PopulateSurfaceCompareView(oSurfaceItem _surfaceItem, int colNum, string parentSurfaceField = "")
  {
    try
    {
      //get fields
      ArrayList listSurfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive", _surfaceItem.surfaceId.ToString() + ",1", "sequence", "pal_", false);
      //get data
      ArrayList listSurfaceFieldData = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", _surfaceItem.surfaceId.ToString() + "," + _surfaceItem.recId.ToString(), "recId", "pal_", false);



      // These start as empty actions so the recId comparisons below still work when no matching
      // action exists. A field then only takes the action branch if its action equals that default
      // recId.
      oSurfaceAction divideAction = new oSurfaceAction();
      oSurfaceAction lookupAction = new oSurfaceAction();
      oSurfaceAction sumAction = new oSurfaceAction();
      // Every action record is scanned. If several share a type and name, the last one in the
      // returned order is kept.
      ArrayList sa = xData.GetTypedCollection("recId", typeof(oSurfaceAction), "", "pal_", false);
      foreach (oSurfaceAction action in sa)
      {
        if(action.actionType == 1){
          if (action.action == "Divide")
          {
            divideAction = action;
          }
          else if (action.action == "Lookup"){
            lookupAction = action;
          }
        }
        else if(action.actionType == 6){
          if (action.action == "Sum")
          {
            sumAction = action;
          }
        }
      }
      

      foreach (oSurfaceField sField in listSurfaceFields)
      {
        // DocPage fields have no comparison label, so they are skipped before the enum conversion.
        if (sField.surfaceFieldTypeId==(int)pNums.FieldType.DocPage)
        {
          continue;
        }

        // Enum.ToObject does not reject ids outside the enum; such values fall through to the
        // default case and are ignored.
        FieldType fieldtype = (FieldType)Enum.ToObject(typeof(FieldType), sField.surfaceFieldTypeId);
        switch (fieldtype)
        {
          case FieldType.Textbox:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName+ "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }
              
              if (lblControl != null)
              {

                // Each label is cleared first so a value shown earlier for this column does not
                // remain when this item has no data for the field.
                lblControl.Text = "";
                foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                {
                  if (sField.recId == sFieldVal.surfaceFieldID)
                  {
                    // Free text is HTML-encoded because Label.Text is rendered as raw markup.
                    lblControl.Text =  HttpUtility.HtmlEncode(sFieldVal.surfaceFieldValueChar);
                    break;
                  }
                }
              }
              break;
            }
          case FieldType.NumberInt:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }

              if (lblControl != null)
              {

                lblControl.Text = "";
                // A field set up with the Sum action shows a total computed by
                // GetSurfaceAggregationSum instead of its own stored value. actionValue must parse
                // as an integer; otherwise the label stays empty.
                if(sField.actionType == 6 && sField.action == sumAction.recId){
                  int act = 0;
                  if(Int32.TryParse(sField.actionValue, out act)){
                    decimal iVal = xData.GetSurfaceAggregationSum(act,sField.actionSource,_surfaceItem.recId);
                    // Math.Floor drops the fraction toward negative infinity, so a sum of 12.7
                    // shows "12" and -2.5 shows "-3".
                    lblControl.Text     = Math.Floor(iVal).ToString();
                  }
                }
                else{
                  foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                  {
                    if (sField.recId == sFieldVal.surfaceFieldID)
                    {
                      lblControl.Text     = sFieldVal.surfaceFieldValueNum.ToString();
                      break;
                    }
                  }
                }
              }
              break;
            }
          case FieldType.NumberDecimal:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }

              if (lblControl != null)
              {

                lblControl.Text = "";
                if(sField.actionType == 6 && sField.action == sumAction.recId){
                  int act = 0;
                  if(Int32.TryParse(sField.actionValue, out act)){
                    decimal iVal = xData.GetSurfaceAggregationSum(act,sField.actionSource,_surfaceItem.recId);
                    // Same Sum handling as the integer case, but the total keeps its fraction and
                    // goes through the shared decimal formatter.
                    lblControl.Text     = utils.returnFormattedDecimal(Convert.ToString(iVal), false);
                  }
                }
                else{
                  foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                  {
                    if (sField.recId == sFieldVal.surfaceFieldID)
                    {
                      lblControl.Text = utils.returnFormattedDecimal(Convert.ToString(sFieldVal.surfaceFieldValueDecimal), false);
                      break;
                    }
                  }
                }
              }
              break;
            }
          case FieldType.Lookup:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }

              if (lblControl != null)
              {

                lblControl.Text = "";
                foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                {
                  if (sField.recId == sFieldVal.surfaceFieldID)
                  {
                    // The stored lookup id is resolved to its lookup record. Only the first
                    // returned record is used, thanks to the inner break.
                    ArrayList customCodes = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", sFieldVal.surfaceFieldLookupID.ToString(), "", "pal_", false);
                    foreach (oSurfaceLookup slookup in customCodes)
                    {
                      // With alternateView set, the lookup's customCode is shown, but a blank
                      // customCode falls back to the display text.
                      if (sField.alternateView && slookup.customCode != "")
                      {
                        lblControl.Text += slookup.customCode;
                      }
                      else
                      {
                        lblControl.Text += slookup.display;
                      }
                      break;
                    }
                    break;
                  }
                }
              }
              break;
            }
          case FieldType.MultiSelectList:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }
              
              if (lblControl != null)
              {
                lblControl.Text = "";
                foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                {
                  if (sField.recId == sFieldVal.surfaceFieldID)
                  {

                    // The stored value is a comma-separated list of lookup ids. For example "3,7"
                    // resolves two lookups and shows "A, B" when their display texts are A and B.
                    string vals = sFieldVal.surfaceFieldValueChar.ToString();
                    foreach (string val in vals.Split(new char[] { ',' }))
                    {

                      ArrayList customCodes = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
                      foreach (oSurfaceLookup slookup in customCodes)
                      {
                        // A separator is added only once the label already has text, so the list
                        // never starts with ", ".
                        if (lblControl.Text != "")
                          lblControl.Text += ", ";

                        if (sField.alternateView && slookup.customCode != "")
                        {
                          lblControl.Text += slookup.customCode;
                        }
                        else
                        {
                          lblControl.Text += slookup.display;
                        }

                      }
                    }
                    // Unlike the single Lookup case, every record returned for an id is appended,
                    // and only the first matching data row is read.
                    break;
                  }
                }
              }
              break;
            }
          case FieldType.DateOnly:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }

              if (lblControl != null)
              {
                lblControl.Text = "";
                foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                {
                  if (sField.recId == sFieldVal.surfaceFieldID)
                  {
                    // The date is always written day/month/year, whatever the culture of the
                    // request.
                    lblControl.Text =  sFieldVal.surfaceFieldValueDate.ToString("dd/MM/yyyy");
                    break;
                  }
                }
              }
              break;
            }
          case FieldType.Checkbox:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }

              if (lblControl != null)
              {
                // "No" is the default, so a missing data row and a false value look the same in
                // the column.
                lblControl.Text = "No";
                foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                {
                  if (sField.recId == sFieldVal.surfaceFieldID)
                  {
                    if (sFieldVal.surfaceFieldValueBool)
                    {
                      lblControl.Text = "Yes"; 
                    }
                    break;
                  }
                }
              }
              break;
            }
          case FieldType.Radio:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }

              if (lblControl != null)
              {

                lblControl.Text = "";
                foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                {
                  if (sField.recId == sFieldVal.surfaceFieldID)
                  {

                    // Radio values resolve to the lookup's display text only. alternateView and
                    // customCode are not consulted here.
                    ArrayList customCodes = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", sFieldVal.surfaceFieldLookupID.ToString(), "", "pal_", false);
                    foreach (oSurfaceLookup slookup in customCodes)
                    {
                      lblControl.Text = slookup.display;
                      break;
                    }
                    break;
                  }
                }
              }
              break;
            }
          case FieldType.Dropdown:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }

              if (lblControl != null)
              {
                lblControl.Text = "";
                foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                {
                  if (sField.recId == sFieldVal.surfaceFieldID)
                  {
                    // Dropdown values are shown as the stored text itself, encoded, with no lookup
                    // by id.
                    lblControl.Text = HttpUtility.HtmlEncode(sFieldVal.surfaceFieldValueChar);
                    break;
                  }
                }
              }
              break;
            }
          case FieldType.Label:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }

              if (lblControl != null)
              {
                lblControl.Text = "";
                  // Label fields have three modes. A Lookup action computes the text from another
                  // field's value through CalculateLookup. A Sum action shows an aggregated total.
                  // Otherwise the field's own stored value is shown.
                  if (sField.actionType == 1 && sField.action == lookupAction.recId)
                  {

                    decimal lookupValue = 0;
                    bool isValid = false;

                    //get source value
                    foreach (oSurfaceField lField in listSurfaceFields)
                    {
                      // actionSource holds the recId of the field whose stored value feeds the
                      // lookup. Only that field's first data row is read.
                      if (lField.recId == sField.actionSource)
                      {
                        foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                        {
                          if (lField.recId == sFieldVal.surfaceFieldID)
                          {
                            // Type id 4 reads the integer column, type id 5 reads the decimal
                            // column, and any other type must hold text that parses as a decimal.
                            // The integer is turned into a string and parsed back, so it is always
                            // valid there.
                            if (lField.surfaceFieldTypeId == 4)
                            {
                              decimal _lookupValue = 0;
                              isValid = decimal.TryParse(sFieldVal.surfaceFieldValueNum.ToString(), out _lookupValue);
                              lookupValue = _lookupValue;
                            }
                            else if (lField.surfaceFieldTypeId == 5)
                            {
                              isValid = true;
                              lookupValue = sFieldVal.surfaceFieldValueDecimal;
                            }
                            else
                              isValid = decimal.TryParse(sFieldVal.surfaceFieldValueChar, out lookupValue);

                            break;
                          }
                        }
                        break;
                      }
                    }
                    // If the source field has no data row, or its text does not parse, isValid
                    // stays false and the label stays empty.
                    if (isValid)
                    {
                      lblControl.Text = CalculateLookup(sField, lookupValue);
                    }
                  }
                  else if (sField.actionType == 6 && sField.action == sumAction.recId)
                  {
                    int act = 0;
                    if(Int32.TryParse(sField.actionValue, out act)){
                      decimal iVal = xData.GetSurfaceAggregationSum(act,sField.actionSource,_surfaceItem.recId);
                      lblControl.Text     = utils.returnFormattedDecimal(iVal.ToString(), false);
                    }
                  }
                  else
                  {
                    foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                    {
                      if (sField.recId == sFieldVal.surfaceFieldID)
                      {
                        // A field using the Divide action keeps its stored text result, encoded.
                        // Other Label fields show the stored decimal through the shared formatter.
                        if (sField.actionType == 1 && sField.action == divideAction.recId)
                          lblControl.Text = HttpUtility.HtmlEncode(sFieldVal.surfaceFieldValueChar);
                        else
                          lblControl.Text = utils.returnFormattedDecimal(Convert.ToString(sFieldVal.surfaceFieldValueDecimal), false);
                        break;
                      }
                    }
                  }
              }
              break;
            }
          case FieldType.CheckboxLookup:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }

              if (lblControl != null)
              {
                lblControl.Text = "";


                foreach (oSurfaceFieldData sFieldVal in listSurfaceFieldData)
                {
                  // Rows with an empty text value are skipped. Because this loop has no break, if
                  // several rows match, the last non-empty one sets the label.
                  if (sField.recId == sFieldVal.surfaceFieldID && sFieldVal.surfaceFieldValueChar.ToString() != "")
                  {
                    string val1 = "";

                    // Entries are separated by "~|~", and an entry may carry a "~R~" suffix. Only
                    // the part before "~R~" is used as the lookup id. For example "12~R~x~|~15"
                    // resolves ids "12" and "15".
                    foreach (string val in sFieldVal.surfaceFieldValueChar.Split(new string[] { "~|~" }, StringSplitOptions.None))
                    {
                      string val2 = "";
                      if (val.IndexOf("~R~") >= 0)
                        val2 = val.Substring(0, val.IndexOf("~R~"));
                      else
                        val2 = val;

                      ArrayList customCodes = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val2, "", "pal_", false);
                      foreach (oSurfaceLookup slookup in customCodes)
                      {

                        if (val1 == "")
                          val1 = slookup.display;
                        else
                          val1 = val1 + ", " + slookup.display;

                        // Only the first lookup record per id contributes its display text.
                        break;
                      }
                    }
                    lblControl.Text = val1;
                  }
                }

              }
              break;
            }
          case FieldType.ImageUpload:
            {
              Label lblControl = null;
              if (parentSurfaceField != "")
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName + "__" + parentSurfaceField);
              }
              else
              {
                if (pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName) != null)
                  lblControl = (Label)pnlSurfaceView.FindControl("lblC_" + colNum.ToString() + sField.surfaceFieldName);
              }

              if (lblControl != null)
              {
                  lblControl.Text = "";
                foreach(oSurfaceFieldData sData in listSurfaceFieldData)
                {
                  if (sField.recId == sData.surfaceFieldID)
                  {
                    // The label is filled with raw markup for an image under /upload/surface/. The
                    // stored file name is attribute-encoded because it is placed inside the src
                    // attribute. The img ID reuses the column number and field name, such as
                    // "imgC2photo".
                    lblControl.Text = "<div style=\"height:350px;\"><img ID=\"imgC" + colNum.ToString() + sField.surfaceFieldName + "\" src=\"/upload/surface/" + HttpUtility.HtmlAttributeEncode(sData.surfaceFieldValueChar) + "\" class=\"img-responsive img-center\" style=\"max-height:350px;\"></div>";
                    
                    break;
                  }
                }
              }
              break;
            }
          // These types have no comparison output, so their labels, if any, are left untouched
          // rather than cleared.
          case FieldType.Diary:
          case FieldType.StaticHTML:
          case FieldType.FormSection:
          case FieldType.InfoIcon:
          case FieldType.Blank:
          case FieldType.ReportPage:
          case FieldType.Hyperlink:
          case FieldType.TextArea:
          case FieldType.MultiCheckboxQuestions:
          case FieldType.FileUpload:
          case FieldType.PageBreak:
            {
              break;
            }
          default:
            {
              break;
            }
        }
      }
    }
    catch (Exception err)
    {
      exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, err, this.Session["user"], true);
      // Passing false for endResponse lets the redirect be issued without Response.End aborting
      // the current thread.
      Response.Redirect("/error", false);
    }
  }

  /// <summary>
  /// Writes stored HTML content into static-content labels. The field query already limits results
  /// to active StaticHTML fields of this surface, in sequence order. Each field's label is found by
  /// "lblv" plus the field name, and its text is filled from the content record named by the
  /// field's contentId. Errors are logged and redirected the same way as in the comparison view.
  /// </summary>
  private void PopulateSurfaceFormContentType(oSurfaceItem _surfaceItem)
  {
    try
    {
      //get fields
      ArrayList listSurfaceFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId", _surfaceItem.surfaceId.ToString() + ",1," + (int)FieldType.StaticHTML, "sequence", "pal_", false);
      //get data
      ArrayList listSurfaceFieldData = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", _surfaceItem.surfaceId.ToString() + "," + _surfaceItem.recId.ToString(), "recId", "pal_", false);

      foreach (oSurfaceField sField in listSurfaceFields)
      {
        if (sField.surfaceFieldTypeId == (int)pNums.FieldType.DocPage)
        {
          continue;
        }

        FieldType fieldtype = (FieldType)Enum.ToObject(typeof(FieldType), sField.surfaceFieldTypeId);
        switch (fieldtype)
        {
          case FieldType.StaticHTML:
            {
              Label lTemp = (Label)pnlSurfaceView.FindControl("lblv" + sField.surfaceFieldName);

              if (lTemp != null)
              {
                // The content is fetched by recId. If several records come back, the last one
                // assigned wins. contentHTML goes into Label.Text as markup without encoding.
                ArrayList aCon = xData.GetTypedByCriteriaSpecific("recId", typeof(oContent), "recId", sField.contentId.ToString(), "", "pal_", false);
                foreach (oContent c in aCon)
                {
                  lTemp.Text = c.contentHTML;
                }
              }
              break;
            }
          default:
            {
              break;
            }
        }
        
      }
    }
    catch (Exception err)
    {
      exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, err, this.Session["user"], true);
      Response.Redirect("/error", false);
    }
  }

  /// <summary>
  /// Hands one field's stored value to the control that renders it. When relatedField is given, its
  /// controlledValue picks the module and its recId picks the data row, while the control name and
  /// alternateView still come from field. The row is found in surfaceFieldDataTable by
  /// surfaceFieldID. If none exists, a blank row tied to this item is used instead.
  /// </summary>
  private void SetSurfaceControlState(oSurfaceItem _surfaceItem, DataTable surfaceFieldDataTable, oSurfaceField field, oSurfaceField relatedField = null)
  {
    string fieldName = field.surfaceFieldName;
    string controlledValue = field.controlledValue;
    bool AlternateView = field.alternateView;
    int fieldRecId = field.recId;
    // Clone copies only the columns and constraints, giving an empty table with the same schema
    // for the filtered rows.
    DataTable fltDataTbl = surfaceFieldDataTable.Clone();

    if(relatedField != null)
    {
      controlledValue = relatedField.controlledValue;
      fieldRecId = relatedField.recId;
    }

    string module = string.Empty;
    string control = string.Empty;
    string objName = string.Empty;
    // controlledValue is used as the oModule recId. When several records return, the last one sets
    // module, control and objName. When none return, all three stay empty.
    ArrayList listed = xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", controlledValue, "", "pal_", false);
    foreach (oModule module1 in listed)
    {
      module = module1.module;
      control = module1.control;
      // The control name combines the module's objectName, the field name and "View". For example
      // objectName "ucBody" and field "site" give "ucBodysiteView".
      objName = module1.objectName + fieldName + "View";
    }

    // fltRow starts as a detached blank row, so the checks below always have a row to read even
    // when no data matches.
    DataRow fltRow = fltDataTbl.NewRow();
    

    if (surfaceFieldDataTable != null && surfaceFieldDataTable.Rows.Count > 0)
    {
      fltDataTbl.Clear();

      // Only rows for fieldRecId are copied into the filtered table. If several match, the last
      // one becomes fltRow.
      var enm = from enVal in surfaceFieldDataTable.AsEnumerable() where enVal.Field<int>("surfaceFieldID") == fieldRecId select enVal;
      enm.CopyToDataTable(fltDataTbl, LoadOption.OverwriteChanges);

      foreach (DataRow fRow in fltDataTbl.Rows)
      {
        fltRow = fRow;
      }
    }

    // if no data
    if (fltRow["surfaceFieldID"] == DBNull.Value || (int)fltRow["surfaceFieldID"]==0 || this.IsClone)
    {
      fltRow["surfaceFieldID"] = fieldRecId;
      fltRow["surfaceItemId"] = _surfaceItem.recId;
      fltRow["surfaceId"] = _surfaceItem.surfaceId;
    }

    switch (module)
    {
      // BodyMap values are not sent to a control. The stored text is passed, JavaScript-encoded,
      // to a SetupBodyParts startup script, and the method returns before any control lookup.
      case "BodyMap":
        string bodyXY = fltRow["surfaceFieldValueChar"].ToString();
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "SetupBodyParts", "SetupBodyParts('" + HttpUtility.JavaScriptStringEncode(bodyXY) + "','1');", true);
        return;
    }

  //we found an executable
    dynamic moduleControl = this.FindControl(objName);
    if (moduleControl != null)
    {
      // The table is emptied so that a copy of fltRow is its only row and [0] of the converted list is that
      // record.
      object[] fltValues = fltRow.ItemArray;
      fltDataTbl.Clear();
      fltDataTbl.Rows.Add(fltValues);

      moduleControl.ReloadControl((oSurfaceFieldData)utils.ConvertDataTableToList(fltDataTbl, typeof(oSurfaceFieldData))[0], AlternateView);
    }
  }
  #endregion
}
