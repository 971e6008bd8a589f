/*
 * Fills the read-only view of one surface item by walking the surface's active fields in sequence
 * order and writing each stored value into a matching server control on the view panel. The item's
 * field values are loaded once and searched in memory for most field types. Aggregates, lookups,
 * nested values, grids and images need their own data calls. Controls are found by ID: a type
 * prefix, an optional child prefix and the field name, so markup and field names must agree.
 * Surface actions are loaded before the field loop, and attachments and notes are bound after it.
 * Any exception is logged and the user is sent to the error page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Web.Mail;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using framework_business;
using framework_library;
using System.Web.UI.WebControls.WebParts;
using System.Reflection;
using System.Web.Script.Serialization;

public partial class controls_surface_custom_SurgicalNotes_view : ISurfaceBase
{
    /// <summary>
    /// Renders one surface item into pnlSurfaceView and sets the visibility of the edit button and
    /// of panels and sections. When isChild is true, every control ID is prefixed with the item's
    /// surfaceId so a child surface can sit beside its parent without ID clashes. Field types with
    /// no case below, and values outside the FieldType enum, leave their controls untouched,
    /// because Enum.ToObject does not throw for undefined numbers and the switch has no default.
    /// </summary>
    private void PopulateSurfaceView(oSurfaceItem _surfaceItem, bool isChild = false)
    {
        try
        {
            // Example: a child item with surfaceId 42 and a field named "Weight" looks for
            // "lblv42Weight"; the same field at top level looks for "lblvWeight".
            var PrefixValue = "";

            if (isChild)
                PrefixValue = _surfaceItem.surfaceId.ToString();

            // Only fields with isActive = 1 for this surface, ordered by sequence. Each values
            // string holds one value per named column, in the same order, joined by commas.
            DataTable fields = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId,isActive", _surfaceItem.surfaceId.ToString() + ",1", "sequence");
            // Every stored value for this item across all its fields. The per-type cases below
            // search this list by surfaceFieldID rather than querying per field.
            ArrayList fieldData = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", _surfaceItem.surfaceId.ToString() + "," + _surfaceItem.recId.ToString(), "recId");
            // Typed copy of the field rows. The main loop walks it, and the Calculated case
            // searches it again for the source field.
            ArrayList tFields = utils.ConvertDataTableToListParallel(fields, typeof(oSurfaceField));

            // The edit handler reads the item's recId back from this argument.
            btnEdit.CommandArgument = _surfaceItem.recId.ToString();

            // Stays a fresh oUser when the session has no user, so the access checks below run
            // against its default userType and mimicUserType.
            oUser CurrentUser = new oUser();

            if (utils.verifySession("user"))
                CurrentUser = (oUser)Session["user"];

            // && binds tighter than ||, so there are two separate rules. A user whose userType is
            // not 5 needs userType >= editAccessType. A userType of 5 is judged by mimicUserType
            // instead. Example with editAccessType 3: userType 4 shows the button; userType 5 with
            // mimicUserType 2 hides it.
            btnEdit.Visible = ((CurrentUser.userType >= MainGridOptions.editAccessType) && (CurrentUser.userType != 5) ||
                              ((CurrentUser.mimicUserType >= MainGridOptions.editAccessType) && (CurrentUser.userType == 5)));

            // The three actions start as empty objects so that their recId can be compared below
            // even when no matching action exists. In that case a field's action is checked
            // against the empty object's recId.
            oSurfaceAction _divide = new oSurfaceAction();
            oSurfaceAction _lookup = new oSurfaceAction();
            oSurfaceAction _sum = new oSurfaceAction();

            // Loads every surface action with no filter and keeps the last one of each name seen.
            // Divide and Lookup are taken from Calculate actions, and Sum from AggregateData
            // actions.
            foreach (oSurfaceAction item in xData.GetTypedCollection("recId", typeof(oSurfaceAction), ""))
            {
                if (item.actionType == (int)pNums.SurfaceActionTypes.Calculate)
                {
                    if (item.action == "Divide")
                        _divide = item;
                    else if (item.action == "Lookup")
                        _lookup = item;
                }
                else if (item.actionType == (int)pNums.SurfaceActionTypes.AggregateData)
                {
                    if (item.action == "Sum")
                        _sum = item;
                }
            }

            foreach (oSurfaceField field in tFields)
            {
                // Panels and sections are only shown or hidden here, using the same userType /
                // mimicUserType rule as the edit button but against the field's own accessLevel.
                if(field.surfaceFieldTypeId == (int)pNums.FieldType.Panel || field.surfaceFieldTypeId == (int)pNums.FieldType.Section)
                {
                    // Panels and sections use a "divv" prefix, where value labels use "lblv".
                    var ctlv = (Control)pnlSurfaceView.FindControl("divv" + PrefixValue + field.surfaceFieldName);

                    if (ctlv != null)
                        ctlv.Visible = ((CurrentUser.userType >= field.accessLevel && CurrentUser.userType != 5) ||
                              ((CurrentUser.mimicUserType >= field.accessLevel) && (CurrentUser.userType == 5)));
                }

                if (field.surfaceFieldTypeId != (int)pNums.FieldType.Header || field.surfaceFieldTypeId != (int)pNums.FieldType.Panel)
                {
                    // The stored integer type is cast to pNums.FieldType to pick the rendering
                    // case.
                    switch ((pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), field.surfaceFieldTypeId))
                    {
                        // Nested fields show a label and value taken from somewhere else: the user
                        // who last touched the item, the item's last change date, or a field of a
                        // related surface. Both strings start empty, so a label or value that is
                        // never found renders blank.
                        case pNums.FieldType.Nested:

                            var fieldLabel = string.Empty;

                            var fieldValue = string.Empty;

                            // Set only by the Image branch, which draws into a div; it keeps the
                            // value label from being overwritten with an empty string.
                            bool ignoreFieldValue = false;

                            if (field.relationalSurface == "user")
                            {
                                // Uses updatedBy when it is positive, otherwise createdBy. When
                                // the query returns rows, the last row's display name wins and the
                                // label is filled. If no user row matches, both label and value
                                // stay empty.
                                foreach (ovUserShared sVal in xData.GetTypedByCriteriaSpecific("recId", typeof(ovUserShared), "recId", (_surfaceItem.updatedBy > 0 ? _surfaceItem.updatedBy : _surfaceItem.createdBy).ToString(), ""))
                                {
                                    fieldLabel = field.surfaceFieldDisplay;
                                    fieldValue = HttpUtility.HtmlEncode(sVal.userDisplay);
                                }
                            }
                            else if (field.relationalSurface == "date")
                            {
                                fieldLabel = field.surfaceFieldDisplay;
                                // A dateUpdated later than 1 Jan 1900 counts as a real update;
                                // otherwise the creation date is shown. "{0:g}" is the culture's
                                // general short date plus short time.
                                fieldValue = string.Format("{0:g}", (_surfaceItem.dateUpdated > new DateTime(1900, 1, 1) ? _surfaceItem.dateUpdated : _surfaceItem.dateCreated));
                            }
                            else
                            {
                                // Here relationalSurface and relationalFields are a surface id and
                                // a field recId. The label comes from that field definition, and
                                // its value type decides the formatting below.
                                foreach (oSurfaceField field1 in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,recId", field.relationalSurface.ToString() + "," + field.relationalFields.ToString(), ""))
                                {
                                    fieldLabel = field1.surfaceFieldDisplay;

                                    // Reads the related field's value for the related surface,
                                    // keyed by the current item's recId. When several rows match,
                                    // the last one processed sets fieldValue.
                                    foreach (oSurfaceFieldData valData in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceFieldID,surfaceItemId", field.relationalSurface.ToString() + "," + field.relationalFields.ToString() + "," + _surfaceItem.recId.ToString(), ""))
                                    {
                                        // The related field's own type decides encoding. Plain
                                        // text is HTML-encoded; RichText is written raw so its
                                        // markup renders.
                                        switch ((pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), field1.surfaceFieldTypeId))
                                        {
                                            case pNums.FieldType.TextField:
                                            case pNums.FieldType.TextArea:
                                                fieldValue = HttpUtility.HtmlEncode(valData.surfaceFieldValueChar);
                                                break;
                                            case pNums.FieldType.RichText:
                                                fieldValue = valData.surfaceFieldValueChar;
                                                break;
                                            case pNums.FieldType.Number:
                                                fieldValue = valData.surfaceFieldValueNum.ToString();
                                                break;
                                            case pNums.FieldType.Currency:
                                                fieldValue = valData.surfaceFieldValueDecimal.ToString();
                                                break;
                                            case pNums.FieldType.Date:
                                                // Culture-dependent short date, unlike the top-level
                                                // Date case, which uses a fixed dd/MM/yyyy.
                                                fieldValue = valData.surfaceFieldValueDate.ToShortDateString();
                                                break;
                                            case pNums.FieldType.Image:

                                                // The image div is found by the outer Nested field's
                                                // name, with a "v" prefix and a "Div" suffix.
                                                var imageDiv = (HtmlGenericControl)pnlSurfaceView.FindControl("v" + PrefixValue + field.surfaceFieldName + "Div");
                                                if (imageDiv != null)
                                                {
                                                    string imagePath = "/images/placeholder.png";

                                                    // The upload path replaces the placeholder even when
                                                    // the stored file name is empty.
                                                    imagePath = "/upload/surface/" + valData.surfaceFieldValueChar;

                                                    imageDiv.Style.Add("background-image", "url(" + imagePath + ")");
                                                }

                                                // The image is shown as a background, so the value
                                                // label is left as it is.
                                                ignoreFieldValue = true;

                                                break;
                                            case pNums.FieldType.Lookup:
                                                fieldValue = "";
                                                // Takes the first lookup row whose recId equals the
                                                // stored lookup id. If none matches, the value stays
                                                // empty.
                                                foreach (oSurfaceLookup lookupCtrl in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", valData.surfaceFieldLookupID.ToString(), ""))
                                                {
                                                    fieldValue = lookupCtrl.display;
                                                    break;
                                                }
                                                break;
                                        }
                                    }
                                }
                            }

                            // The label and value controls share the field-name stem, with "Label"
                            // and "Value" suffixes.
                            Label lblvLabel = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName + "Label");

                            if (lblvLabel != null)
                            {
                                lblvLabel.Text = fieldLabel;
                            }

                            if (!ignoreFieldValue)
                            {
                                Label lblvValue = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName + "Value");

                                if (lblvValue != null)
                                {
                                    lblvValue.Text = fieldValue;
                                }
                            }

                            break;
                        // Takes the first stored row for this field and HTML-encodes its text. The
                        // label is cleared first, so a missing value shows as empty rather than
                        // keeping old text.
                        case pNums.FieldType.TextField:
                            Label ctrl = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);

                            if (ctrl != null)
                            {
                                ctrl.Text = "";
                                foreach (oSurfaceFieldData fData in fieldData)
                                {
                                    if (field.recId == fData.surfaceFieldID)
                                    {
                                        ctrl.Text = HttpUtility.HtmlEncode(fData.surfaceFieldValueChar);
                                        break;
                                    }
                                }
                            }

                            break;
                        case pNums.FieldType.Number:
                            Label ctrl1 = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);
                            if (ctrl1 != null)
                            {
                                ctrl1.Text = "";
     
                                // A Number field tied to the Sum aggregate action shows a database
                                // sum over another surface instead of its own stored value.
                                // actionValue holds that surface's id as text and actionSource
                                // names the summed field.
                                if(field.actionType == (int)pNums.SurfaceActionTypes.AggregateData && field.action == _sum.recId)
                                {
                                    int relatedSurfaceId = 0;

                                    // A non-numeric actionValue leaves the label empty and skips
                                    // the query.
                                    if (int.TryParse(field.actionValue, out relatedSurfaceId))
                                    {
                                        decimal SumValue = xData.GetSurfaceAggregationSum(relatedSurfaceId, field.actionSource, _surfaceItem.recId);

                                        // Math.Floor drops the fraction toward negative infinity:
                                        // a sum of 12.7 shows "12" and -2.3 shows "-3".
                                        ctrl1.Text = Math.Floor(SumValue).ToString();
                                    }
                                }
                                else 
                                { 
                                    foreach (oSurfaceFieldData fData in fieldData)
                                    {
                                        if (field.recId == fData.surfaceFieldID)
                                        {
                                            ctrl1.Text = fData.surfaceFieldValueNum.ToString();
                                            break;
                                        }
                                    }
                                }
                            }

                            break;
                        case pNums.FieldType.Currency:
                            Label ctrl2 = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);
                            if (ctrl2 != null)
                            {
                                ctrl2.Text = "";

                                // Same Sum rule as Number fields, but the total goes through
                                // utils.returnFormattedDecimal instead of being floored.
                                if (field.actionType == (int)pNums.SurfaceActionTypes.AggregateData && field.action == _sum.recId)
                                {
                                    int relatedSurfaceId = 0;

                                    if (int.TryParse(field.actionValue, out relatedSurfaceId))
                                    {
                                        decimal SumValue = xData.GetSurfaceAggregationSum(relatedSurfaceId, field.actionSource, _surfaceItem.recId);

                                        ctrl2.Text = utils.returnFormattedDecimal(SumValue.ToString());
                                    }
                                }
                                else
                                {
                                    foreach (oSurfaceFieldData fData in fieldData)
                                    {
                                        if (field.recId == fData.surfaceFieldID)
                                        {
                                            // Non-aggregated currency reads the decimal column,
                                            // not the char or numeric column.
                                            ctrl2.Text = utils.returnFormattedDecimal(Convert.ToString(fData.surfaceFieldValueDecimal));
                                            break;
                                        }
                                    }
                                }
                            }

                            break;
                        case pNums.FieldType.Lookup:
                            Label ctrl3 = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);

                            if (ctrl3 != null)
                            {
                                ctrl3.Text = "";
                                foreach (oSurfaceFieldData fData in fieldData)
                                {
                                    if (field.recId == fData.surfaceFieldID)
                                    {
                                        // A non-empty relationalObject other than "0" means the
                                        // display text was stored with the value, so it is shown
                                        // encoded. Otherwise the stored surfaceFieldLookupID is
                                        // resolved against oSurfaceLookup.
                                        if (field.relationalObject.Length > 0 && field.relationalObject != "0")
                                        {
                                            ctrl3.Text = HttpUtility.HtmlEncode(fData.surfaceFieldValueChar);
                                        }
                                        else
                                        {
                                            // Only the first lookup row is used. If none matches,
                                            // the label stays empty.
                                            foreach (oSurfaceLookup lookupCtrl in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", fData.surfaceFieldLookupID.ToString(), ""))
                                            {
                                                ctrl3.Text = lookupCtrl.display;
                                                break;
                                            }
                                        }
                                        // Stops at the first stored row for the field.
                                        break;
                                    }
                                }
                            }
                            break;
                        case pNums.FieldType.MultipleCheckBox:
                            Label ctrl5 = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);

                            if (ctrl5 != null)
                            {
                                ctrl5.Text = "";
                                foreach (oSurfaceFieldData fData in fieldData)
                                {
                                    if (field.recId == fData.surfaceFieldID)
                                    {
                                        // The stored text is a comma-separated list of lookup ids.
                                        // Example: "3,7" looks up ids 3 and 7 and joins their
                                        // texts as "A, B".
                                        var idArray = fData.surfaceFieldValueChar.ToString().Split(',');

                                        foreach (string id in idArray)
                                        {
                                            // Every lookup row returned for an id is appended,
                                            // each one preceded by ", " once the label already has
                                            // text.
                                            foreach (oSurfaceLookup lookupCtrl in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", id, ""))
                                            {

                                                if (ctrl5.Text != "") ctrl5.Text += ", ";

                                                // In alternateView mode a lookup's customCode is
                                                // shown in place of its display text, but only when
                                                // customCode is non-empty.
                                                if (field.alternateView && lookupCtrl.customCode != "")
                                                {
                                                    ctrl5.Text += lookupCtrl.customCode;
                                                }
                                                else
                                                {
                                                    ctrl5.Text += lookupCtrl.display;
                                                }
                                            }
                                        }
                                        break;
                                    }
                                }
                            }

                            break;
                        case pNums.FieldType.Date:
                            Label ctrl6 = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);
                            if (ctrl6 != null)
                            {
                                ctrl6.Text = "";
                                foreach (oSurfaceFieldData fData in fieldData)
                                {
                                    if (field.recId == fData.surfaceFieldID)
                                    {
                                        // A fixed day/month/year pattern, for example 5 March 2024
                                        // shows as "05/03/2024" whatever the server culture.
                                        ctrl6.Text = fData.surfaceFieldValueDate.ToString("dd/MM/yyyy");
                                        break;
                                    }
                                }
                            }

                            break;
                        case pNums.FieldType.SingleCheckBox:
                            Label ctrl7 = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);

                            if (ctrl7 != null)
                            {
                                // Defaults to "No", so a field with no stored row reads the same
                                // as a stored false.
                                ctrl7.Text = "No";
                                foreach (oSurfaceFieldData fData in fieldData)
                                {
                                    if (field.recId == fData.surfaceFieldID)
                                    {
                                        if (fData.surfaceFieldValueBool)
                                        {
                                            ctrl7.Text = "Yes";
                                        }
                                        break;
                                    }
                                }
                            }

                            break;
                        case pNums.FieldType.Grid:
                            // The grid needs both its wrapper div and its grid panel. The panel ID
                            // always uses the "v0_" prefix, whatever PrefixValue is.
                            HtmlGenericControl divPanelCtrl = (HtmlGenericControl)pnlSurfaceView.FindControl("divv" + PrefixValue + field.surfaceFieldName);
                            Panel panelGridCtrl = (Panel)pnlSurfaceView.FindControl("pnlSurfaceGrid_v0_" + field.surfaceFieldName);

                            if (divPanelCtrl != null && panelGridCtrl != null)
                            {
                                DataTable gridData = new DataTable();

                                int surfaceId = 0;
                                bool publishedSurface = false;

                                // Here relationalSurface is a surface name, not an id. The first
                                // matching surface supplies the id and the published flag.
                                foreach (oSurface surface in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "name", field.relationalSurface, ""))
                                {
                                    surfaceId = surface.recId;
                                    publishedSurface = surface.isPublished;
                                    break;
                                }

                                // Runs no query for a grid whose surface name did not resolve or
                                // for an item without a recId.
                                if (surfaceId > 0 && _surfaceItem.recId > 0)
                                {
                                    int rowLimit = 0;
                                    // relationalValues holds the row limit. Text that does not
                                    // parse leaves rowLimit at 0, and it is passed on unchanged.
                                    int.TryParse(field.relationalValues, out rowLimit);

                                    // Controlled grids read summarized child rows from a stored
                                    // procedure. The three named parameters carry the child
                                    // surface id, this item's recId and the row limit.
                                    if (field.isControlled)
                                    {
                                        List<oDynamicParam> dynamicParams = new List<oDynamicParam>();

                                        oDynamicParam param1 = new oDynamicParam();
                                        param1.paramDisplayName = "SurfaceID";
                                        param1.paramObject = surfaceId;
                                        dynamicParams.Add(param1);

                                        oDynamicParam param2 = new oDynamicParam();
                                        param2.paramDisplayName = "ParentSurfaceItemId";
                                        param2.paramObject = _surfaceItem.recId;
                                        dynamicParams.Add(param2);

                                        oDynamicParam param3 = new oDynamicParam();
                                        param3.paramDisplayName = "RowLimit";
                                        param3.paramObject = rowLimit;
                                        dynamicParams.Add(param3);

                                        gridData = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetChildSurfaceDataSummarized", dynamicParams);
                                    }
                                    else
                                    {
                                        // Uncontrolled grids pick the published-data query, which
                                        // also takes the current user's recId, or the plain child
                                        // query, based on the surface's isPublished flag.
                                        if(publishedSurface)
                                            gridData = xData.GetChildPublishedSurfaceData(surfaceId, _surfaceItem.recId, CurrentUser.recId, rowLimit);
                                        else
                                            gridData = xData.GetChildSurfaceQueryData(surfaceId, _surfaceItem.recId, rowLimit);
                                    }

                                    // Only direct children of the grid panel are checked, and only
                                    // an exact Repeater type is bound, not subclasses.
                                    foreach (Control gridCtrl in panelGridCtrl.Controls)
                                    {
                                        if (gridCtrl.GetType() == typeof(Repeater))
                                        {
                                            Repeater rpt = (Repeater)gridCtrl;

                                            // Aggregates are computed from the same table just
                                            // before it is bound, once for each repeater found.
                                            SetAggregates(gridData, surfaceId);

                                            rpt.DataSource = gridData;
                                            rpt.DataBind();
                                        }
                                    }
                                }
                            }

                            break;
                        case pNums.FieldType.MultipleDropDown:
                            Label ctrl9 = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);

                            if (ctrl9 != null)
                            {
                                ctrl9.Text = "";
                                foreach (oSurfaceFieldData fData in fieldData)
                                {
                                    if (field.recId == fData.surfaceFieldID)
                                    {
                                        // Multiple drop-downs display only the single lookup named
                                        // by surfaceFieldLookupID: the first matching lookup row.
                                        foreach (oSurfaceLookup lookupCtrl in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", fData.surfaceFieldLookupID.ToString(), ""))
                                        {
                                            ctrl9.Text = lookupCtrl.display;
                                            break;
                                        }
                                        break;
                                    }
                                }
                            }

                            break;
                        // Fields of this type are not rendered in the view.
                        case pNums.FieldType.SingleCheckBoxControl:
                            break;
                        case pNums.FieldType.TextArea:
                            // Text areas are HtmlTextArea controls, even though they use the
                            // "lblv" prefix, and they get the raw stored text through Value.
                            HtmlTextArea ctrl10 = (HtmlTextArea)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);

                            if (ctrl10 != null)
                            {
                                ctrl10.Value = "";
                                foreach (oSurfaceFieldData fData in fieldData)
                                {
                                    if (field.recId == fData.surfaceFieldID)
                                    {
                                        ctrl10.Value = fData.surfaceFieldValueChar;
                                        break;
                                    }
                                }
                            }

                            break;
                        case pNums.FieldType.Calculated:
                            Label ctrl11 = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);

                            if (ctrl11 != null)
                            {
                                ctrl11.Text = "";

                                // The Lookup calculation takes the number from another field of
                                // this surface, the one whose recId equals actionSource, and hands
                                // it to CalculateLookup.
                                if (field.actionType == (int)pNums.SurfaceActionTypes.Calculate && field.action == _lookup.recId)
                                {
                                    decimal denominator = 0;
                                    bool denominatorTryParse = false;

                                    // Finds the source field definition and then its stored value.
                                    // Both searches stop at the first match.
                                    foreach (oSurfaceField numerator in tFields)
                                    {
                                        if (numerator.recId == field.actionSource)
                                        {
                                            foreach (oSurfaceFieldData fData in fieldData)
                                            {
                                                if (numerator.recId == fData.surfaceFieldID)
                                                {
                                                    // Number values are read from the numeric column and
                                                    // re-parsed. Currency values are taken directly,
                                                    // with no parse. Any other type must hold text that
                                                    // parses as a decimal.
                                                    if (numerator.surfaceFieldTypeId == (int)pNums.FieldType.Number)
                                                        denominatorTryParse = decimal.TryParse(fData.surfaceFieldValueNum.ToString(), out denominator);
                                                    else if (numerator.surfaceFieldTypeId == (int)pNums.FieldType.Currency)
                                                    {
                                                        denominatorTryParse = true;
                                                        denominator = fData.surfaceFieldValueDecimal;
                                                    }
                                                    else
                                                        denominatorTryParse = decimal.TryParse(fData.surfaceFieldValueChar, out denominator);
                                                    break;
                                                }
                                            }


                                            break;
                                        }
                                    }

                                    // When the source field has no stored row or its text is not a
                                    // number, the label stays empty and CalculateLookup is not
                                    // called.
                                    if (denominatorTryParse)
                                    {
                                        ctrl11.Text = CalculateLookup(field, denominator);
                                    }
                                }
                                else if (field.actionType == (int)pNums.SurfaceActionTypes.AggregateData && field.action == _sum.recId)
                                {
                                    int relatedSurfaceId = 0;

                                    if (int.TryParse(field.actionValue, out relatedSurfaceId))
                                    {
                                        decimal SumValue = xData.GetSurfaceAggregationSum(relatedSurfaceId, field.actionSource, _surfaceItem.recId);

                                        ctrl11.Text = utils.returnFormattedDecimal(SumValue.ToString());
                                    }
                                }
                                else
                                {
                                    foreach (oSurfaceFieldData fData in fieldData)
                                    {
                                        if (field.recId == fData.surfaceFieldID)
                                        {
                                            // A Divide result is shown as stored text,
                                            // HTML-encoded. Any other calculated value comes from
                                            // the decimal column and is formatted.
                                            if (field.actionType == (int)pNums.SurfaceActionTypes.Calculate && field.action == _divide.recId)
                                                ctrl11.Text = HttpUtility.HtmlEncode(fData.surfaceFieldValueChar);
                                            else
                                                ctrl11.Text = utils.returnFormattedDecimal(Convert.ToString(fData.surfaceFieldValueDecimal));
                                            break;
                                        }
                                    }
                                }
                            }

                            break;
                        case pNums.FieldType.MultipleLookup:

                            Label ctrl13 = (Label)pnlSurfaceView.FindControl("lblv" + PrefixValue + field.surfaceFieldName);

                            if (ctrl13 != null)
                            {
                                ctrl13.Text = "";
                                foreach (oSurfaceFieldData fData in fieldData)
                                {
                                    // Rows with empty text are skipped. When several rows match,
                                    // the last non-empty one sets the label.
                                    if (field.recId == fData.surfaceFieldID && fData.surfaceFieldValueChar.ToString() != "")
                                    {
                                        // Entries are separated by "~|~", and anything from "~R~"
                                        // onward in an entry is dropped before lookup. Example:
                                        // "15~R~x~|~22" resolves ids 15 and 22.
                                        var ids = fData.surfaceFieldValueChar.Split(new string[] { "~|~" }, StringSplitOptions.None);

                                        string txt = "";

                                        foreach (string idComplete in ids)
                                        {
                                            var id = "";

                                            if (idComplete.IndexOf("~R~") >= 0)
                                                id = idComplete.Substring(0, idComplete.IndexOf("~R~"));
                                            else
                                                id = idComplete;

                                            // Each id adds at most one display text. Ids with no
                                            // lookup row are skipped silently.
                                            foreach (oSurfaceLookup lookupCtrl in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", id, ""))
                                            {
                                                if (txt == "")
                                                    txt = lookupCtrl.display;
                                                else
                                                    txt = txt + ", " + lookupCtrl.display;
                                                break;
                                            }
                                        }

                                        ctrl13.Text = txt;

                                    }
                                }
                            }

                            break;
                        case pNums.FieldType.Image:

                            var divCtrl = (HtmlGenericControl)pnlSurfaceView.FindControl("v" + PrefixValue + field.surfaceFieldName + "Div");

                            if (divCtrl != null)
                            {
                                // The placeholder stays unless a stored row for this field has a
                                // non-empty file name.
                                string strImgPath = "/images/placeholder.png";

                                foreach (oSurfaceFieldData fData in fieldData)
                                {
                                    if (field.recId == fData.surfaceFieldID)
                                    {
                                        if (fData.surfaceFieldValueChar != "")
                                            strImgPath = "/upload/surface/" + fData.surfaceFieldValueChar;
                                        break;
                                    }
                                }

                                // The image is applied as a CSS background of the div, not as an
                                // img element.
                                divCtrl.Style.Add("background-image", "url(" + strImgPath + ")");
                            }

                            break;
                        case pNums.FieldType.Control:

                            string locationParameters = string.Empty;
                            string controlName = string.Empty;
                            string fieldId = string.Empty;

                            // controlledValue is the recId of an oModule. Its module value decides
                            // the branch below, and its objectName plus the field name form the
                            // control ID. When several rows match, the last one wins; when none
                            // match, all three strings stay empty.
                            foreach (oModule mod in xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", field.controlledValue, ""))
                            {
                                locationParameters = mod.module;
                                controlName = mod.control;
                                fieldId = mod.objectName + field.surfaceFieldName;

                            }

                            var selectedControlData = new oSurfaceFieldData();

                            if (fieldData != null && fieldData.Count > 0)
                            {
                                // Keeps only this field's rows. The loop then leaves the last of
                                // them in selectedControlData.
                                var selectedRow = new ArrayList((fieldData.Cast<oSurfaceFieldData>().Where(d => d.surfaceFieldID == field.recId)).ToList<oSurfaceFieldData>());

                                foreach (oSurfaceFieldData row in selectedRow)
                                {
                                    if (field.recId == row.surfaceFieldID)
                                    {
                                        selectedControlData = row;
                                    }
                                }
                            }

                            // A surfaceFieldID of 0 means no stored row was found, so the empty
                            // record is given the field, item and surface ids before it is handed
                            // to the control.
                            if (selectedControlData.surfaceFieldID == 0)
                            {
                                selectedControlData.surfaceFieldID = field.recId;
                                selectedControlData.surfaceItemId = _surfaceItem.recId;
                                selectedControlData.surfaceId = _surfaceItem.surfaceId;
                            }

                            switch (locationParameters)
                            {
                                case "BodyMap":

                                    string surfaceDetailIDs = selectedControlData.surfaceFieldValueChar;

                                    // The body map is drawn client-side. The stored text is
                                    // escaped for the single-quoted JavaScript literal and passed
                                    // with two fixed "1" arguments.
                                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "SetupBodyParts", "SetupBodyParts('" + HttpUtility.JavaScriptStringEncode(surfaceDetailIDs) + "','1','1');", true);

                                    break;
                                default:

                                    // The control is searched from this user control, not from the
                                    // view panel, under the module-based ID plus "View".
                                    Control control = (Control)this.FindControl(fieldId + "View");

                                    if (control != null)
                                    {
                                        ((dynamic)control).ReloadControl(selectedControlData, field.alternateView, true);
                                    }

                                    break;
                            }

                            break;
                        case pNums.FieldType.Button:
                            Button btnCtrl = (Button)pnlSurfaceView.FindControl("btnv" + PrefixValue + field.surfaceFieldName);

                            if (btnCtrl != null)
                            {
                                // Only the field with this exact name gets custom handling; any
                                // other Button field is left as rendered.
                                if (field.surfaceFieldName == "PatientProfile_PatientStatus")
                                {
                                    // Visit log rows for SurfaceAppItemId come newest sign-in
                                    // first, and the break after the first row means only the
                                    // latest visit decides the status.
                                    foreach (oMedicalPatientVisitLog visit in xData.GetTypedByCriteriaSpecific("recId", typeof(oMedicalPatientVisitLog), "surfaceItemId", SurfaceAppItemId.ToString(), "signInDate DESC"))
                                    {
                                        // A signOutDate year after 1900 counts as a real sign-out.
                                        // Exactly one of the three button classes is added and the
                                        // other two removed, so the status colour does not depend
                                        // on an earlier state.
                                        if (visit.signOutDate.Year > 1900)
                                        {
                                            btnCtrl.Text = "Status: In Progress";
                                            btnCtrl.AddCssClass("btn-success");
                                            btnCtrl.RemoveCssClass("btn-warning");
                                            btnCtrl.RemoveCssClass("btn-danger");

                                        }
                                        else
                                        {
                                            btnCtrl.Text = "Status: Pending";
                                            btnCtrl.AddCssClass("btn-warning");
                                            btnCtrl.RemoveCssClass("btn-success");
                                            btnCtrl.RemoveCssClass("btn-danger");
                                        }
                                        break;

                                    }
                                }
                            }

                            break;

                    }
                }
            }

            // Attachments and notes are bound only after every field succeeded; an exception above
            // skips them.
            BindSurfaceAttachments(_surfaceItem.recId, true);

            BindSurfaceNotes(_surfaceItem.recId, true);
        }
        catch (Exception ex)
        {
            // Logs the failure under a "surface:" tag with this method's name and the session
            // user, which may be null.
            exception.HandleException("surface:" , MethodBase.GetCurrentMethod().Name, ex, Session["user"]);

            // Passing false lets the request finish normally instead of aborting the thread, so
            // code after this method still runs before the redirect.
            Response.Redirect("/error", false);
        }
    }
}
