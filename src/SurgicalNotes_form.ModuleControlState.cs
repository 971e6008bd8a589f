/*
 * Loads the saved value of one surface field and hands it to the UI control that shows it, through
 * two overloads: one reads field settings and saved data from typed objects, the other reads them
 * from DataRows. Each overload looks up the module record named by the field's controlledValue,
 * finds the saved data for the field id, and otherwise builds a blank record stamped with the
 * field, item and surface ids. It then dispatches on the module name: BodyMap data goes to the
 * browser as a startup script, and other modules get ReloadControl on the control found by name.
 * Under one setup code, the DataRow overload can also swap a drawing control for an image-map
 * control.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;
using framework_business;
using Telerik.Web.UI;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    /// <summary>
    /// When relatedField is given, its controlledValue and recId replace the field's own, while the
    /// name, alternateView and isControlled flags still come from field.
    /// </summary>
    private void SetSurfaceControlState(oSurfaceItem _surfaceItem, ArrayList surfaceFieldData, oSurfaceField field, oSurfaceField relatedField = null)
    {
        string fieldName = field.surfaceFieldName; 
        string controlValue = field.controlledValue;
        bool alternateView = field.alternateView;
        int fieldRecId = field.recId;
        bool isDisabled = field.isControlled;
      
        if (relatedField != null)
        {
            controlValue = relatedField.controlledValue;
            fieldRecId = relatedField.recId;
        }

        string module = string.Empty;
        string control = string.Empty;
        string controlName = string.Empty;

        // If several modules match, the last one wins; if none match, module and controlName stay
        // empty and the switch falls to its default branch.
        foreach (oModule mod in xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", controlValue, "", "pal_"))
        {
            module = mod.module;
            control = mod.control;
            controlName = mod.objectName + fieldName;
        }

        oSurfaceFieldData surfaceData = new oSurfaceFieldData();
        // On a clone, saved data is ignored, so the control starts from a blank record keyed to
        // the current item.
        if (surfaceFieldData != null && surfaceFieldData.Count > 0 && !IsClone)
        {
            ArrayList filteredData = new ArrayList(surfaceFieldData.Cast<oSurfaceFieldData>().Where(d => d.surfaceFieldID == fieldRecId).ToList());
            foreach (oSurfaceFieldData data in filteredData)
            {
                if (fieldRecId == data.surfaceFieldID)
                {
                    surfaceData = data;
                }
            }
        }

        // A zero surfaceFieldID is read as no saved data; the record is then filled with ids so a
        // later save can link it to this field and item.
        if (surfaceData.surfaceFieldID == 0 || IsClone)
        {
            surfaceData.surfaceFieldID = fieldRecId;
            surfaceData.surfaceItemId = _surfaceItem.recId;
            surfaceData.surfaceId = _surfaceItem.surfaceId;
        }

        switch (module)
        {
            case "BodyMap":
                // JavaScriptStringEncode escapes quotes and line breaks so the value can sit
                // inside the single-quoted script argument. Because the key "SetupBodyParts" is
                // fixed, only one such script is registered per page type.
                string body = HttpUtility.JavaScriptStringEncode(surfaceData.surfaceFieldValueChar);
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "SetupBodyParts", "SetupBodyParts('" + body + "','1');", true);
                break;

            case "Surface Notes":
                // The control is dynamic, so Confidential and ReloadControl are bound at run time,
                // and a control lacking them throws a RuntimeBinderException.
                dynamic noteControl = this.FindControl(controlName);
                if (noteControl != null)
                {
                    // The field's isControlled flag is passed to the notes control as its
                    // Confidential setting.
                    noteControl.Confidential = isDisabled;
                    noteControl.ReloadControl(surfaceData, alternateView);
                }
                break;

            default:
                dynamic surfaceControl = this.FindControl(controlName);
                if (surfaceControl != null)
                {
                    surfaceControl.ReloadControl(surfaceData, alternateView);
                }
                break;
        }
    }

    /// <summary>
    /// Same flow as the typed overload. TryParse leaves both flags false for text that is not a
    /// boolean, while int.Parse throws if recId is not numeric.
    /// </summary>
    private void SetSurfaceControlState(oSurfaceItem _surfaceItem, EnumerableRowCollection<DataRow> fieldDataTableEnum, DataRow fieldRow, oSurfaceField relatedField = null)
    {
        string fieldName = fieldRow["surfaceFieldName"].ToString();
        string controlValue = fieldRow["controlledValue"].ToString();
        bool isDisabled = false;
        bool.TryParse(fieldRow["isControlled"].ToString(), out isDisabled);
        bool alternateView = false;
        bool.TryParse(fieldRow["alternateView"].ToString(), out alternateView);
        int fieldRecId = int.Parse(fieldRow["recId"].ToString());

        if (relatedField != null)
        {
            controlValue = relatedField.controlledValue;
            fieldRecId = relatedField.recId;
        }

        bool isMappedControl = false;

        if (framework_business.handler.ReturnSetup(false).code == "SHOU-1")
        {
            // The mapped-image path applies only under setup code "SHOU-1", to fields whose
            // control value equals the string form of SurfaceDrawing's hash code.
            if (controlValue == framework_business.pNums.Module.SurfaceDrawing.GetHashCode().ToString())
            {
                if (fieldRecId == 418 || fieldRecId == 90 || fieldRecId == 943)
                {
                    // Only for the three listed field ids, and only when an oImageMap exists for
                    // this field and item, is the control value redirected to module "39" and the
                    // mapped flag set.
                    if (xData.VerifyExists("recId", typeof(oImageMap), "surfaceFieldID,surfaceItemId", fieldRecId.ToString() + "," + _surfaceItem.recId.ToString()))
                    {
                        controlValue = "39";
                        isMappedControl = true;

                    }

                }
            }
        }


        string module = string.Empty;
        string control = string.Empty;
        string controlName = string.Empty;

        foreach (oModule mod in xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", controlValue, "", "pal_"))
        {
            module = mod.module;
            control = mod.control;

            // In the mapped case, both "imageMap" + fieldName and fieldName must exist on the
            // page, since FindControl's result is used without a check.
            if (isMappedControl)
            {
                controlName = "imageMap" + fieldName;
                this.FindControl(controlName).Visible = true;
                this.FindControl(fieldName).Visible = false;

                if (framework_business.handler.ReturnSetup(false).code == "SHOU-1" && SurfaceApp.name == "Examinations")
                {
                    Control custom = this.FindControl("History_HistoryandPain_Notes");
                    if (custom != null) custom.Visible = false;
                }

                this.SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes.Visible = false;
            }

            else
            {
                // This branch undoes the mapped-case visibility, so the drawing control and its
                // notes are shown again when no image map applies.
                controlName = mod.objectName + fieldName;

                if (framework_business.handler.ReturnSetup(false).code == "SHOU-1" && controlValue == framework_business.pNums.Module.SurfaceDrawing.GetHashCode().ToString())
                {
                    this.FindControl("imageMap" + fieldName).Visible = false;
                    this.FindControl(controlName).Visible = true;

                    if (framework_business.handler.ReturnSetup(false).code == "SHOU-1" && SurfaceApp.name == "Examinations")
                    {
                        Control custom = this.FindControl("History_HistoryandPain_Notes");
                        if (custom !=null)  custom.Visible = true;
                    }

                    this.SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes.Visible = true;
                }
            }

        }

        oSurfaceFieldData surfaceData = new oSurfaceFieldData();
        // Field<int> requires surfaceFieldID to be an int column; a different column type makes
        // the cast throw.
        EnumerableRowCollection<DataRow> filteredData = fieldDataTableEnum.Where(ctrls => ctrls.Field<int>("surfaceFieldID").Equals(fieldRecId));
        if (filteredData.Count() > 0)
        {
            foreach (DataRow data in filteredData.ToList())
            {
                // Every column is parsed from its string form, so each must hold a value its Parse
                // accepts; a DBNull becomes an empty string and makes Parse throw. When several
                // rows match, the last one's values remain.
                surfaceData.surfaceFieldID = int.Parse(data["surfaceFieldID"].ToString());
                surfaceData.surfaceItemId = int.Parse(data["surfaceItemId"].ToString());
                surfaceData.surfaceId = int.Parse(data["surfaceId"].ToString());
                surfaceData.surfaceFieldValueDate = DateTime.Parse(data["surfaceFieldValueDate"].ToString());
                surfaceData.surfaceFieldValueDecimal = decimal.Parse(data["surfaceFieldValueDecimal"].ToString());
                surfaceData.surfaceFieldValueChar = data["surfaceFieldValueChar"].ToString();
                surfaceData.surfaceFieldValueNum = int.Parse(data["surfaceFieldValueNum"].ToString());
                surfaceData.surfaceFieldValueBool = bool.Parse(data["surfaceFieldValueBool"].ToString());
                surfaceData.surfaceFieldValueTime = DateTime.Parse(data["surfaceFieldValueTime"].ToString());
                surfaceData.surfaceFieldLookupID = int.Parse(data["surfaceFieldLookupID"].ToString());
            }

        }

        // As in the typed overload, a missing or cloned record keeps the current field, item and
        // surface ids.
        if (surfaceData.surfaceFieldID == 0 || IsClone)
        {
            surfaceData.surfaceFieldID = fieldRecId;
            surfaceData.surfaceItemId = _surfaceItem.recId;
            surfaceData.surfaceId = _surfaceItem.surfaceId;
        }

        // The dispatch matches the typed overload; in the mapped case, controlName points at the
        // image-map control.
        switch (module)
        {
            case "BodyMap":
                string body = HttpUtility.JavaScriptStringEncode(surfaceData.surfaceFieldValueChar);
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "SetupBodyParts", "SetupBodyParts('" + body + "','1');", true);
                break;

            case "Surface Notes":
                dynamic noteControl = this.FindControl(controlName);
                if (noteControl != null)
                {
                    noteControl.Confidential = isDisabled;
                    noteControl.ReloadControl(surfaceData, alternateView);
                }
                break;

            default:
                dynamic surfaceControl = this.FindControl(controlName);
                if (surfaceControl != null)
                {
                    surfaceControl.ReloadControl(surfaceData, alternateView);
                }
                break;
        }
    }
}
