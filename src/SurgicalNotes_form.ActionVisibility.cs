/*
 * Shows or hides dependent form sections when a radio button list or a dropdown changes, and
 * empties the inputs inside any section it hides. Each method finds the field record whose
 * surfaceFieldName equals the trigger control's ID. It then finds the records configured against
 * that trigger with action type 3 and the "Visible" action, and compares the trigger's selected
 * text with each record's actionValue. The radio list version also runs extra billing logic for
 * one setup code. It gathers an ICD10 code and uses it to turn the external cause code input on or
 * off. Both methods end by calling upSurface.Update().
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;



using framework_business;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    /// <summary>
    /// Nothing happens when no field record matches rbl.ID. When several records share the name,
    /// only the first returned is used as the trigger. The visibility rules, the clearing and the
    /// billing block all run on every call, whatever the previous state was.
    /// </summary>
    private void SetToggleViewActionVisibilityRadioButtonList(RadioButtonList rbl)
    {
        System.Collections.ArrayList aSurfaceField = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldName", rbl.ID, "", "pal_", false);
        if (aSurfaceField != null && aSurfaceField.Count > 0)
        {
            oSurfaceField surfaceField = (oSurfaceField)aSurfaceField[0];
            #region Determine That Trigger "Is" Visible
            // If several "Visible" actions of type 3 are returned, each overwrites the previous
            // one, so showVal ends up holding the recId of the last one.
            string showVal = "";
            foreach (oSurfaceAction surfaceAction in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceAction), "actionType,action", "3,Visible", "", "pal_", false))
            {
                showVal = surfaceAction.recId.ToString();
            }
            #endregion Determine That Trigger "Is" Visible
            #region Toggle View
            // The values are joined in the same order as the criteria names. For example,
            // SurfaceApp.recId 12, showVal "7" and trigger recId 40 give "12,3,7,40". Only fields
            // on the current surface that point back at this trigger are returned.
            foreach (oSurfaceField surfaceFieldToHide in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,actionType,action,actionSource", SurfaceApp.recId + ",3," + showVal + "," + surfaceField.recId, "", "pal_", false))
            {
                // Each dependent field's container must be named "divToggleView" plus the field
                // name. A field without such a container is skipped, so it is neither shown,
                // hidden nor cleared.
                Control pnlSurfaceFieldHide = (Control)pnlSurfaceForm.FindControl("divToggleView" + surfaceFieldToHide.surfaceFieldName);
                if (pnlSurfaceFieldHide != null)
                {
                    // Item text may carry &nbsp; padding for layout, so both the entity with and
                    // without the semicolon are stripped before the exact, case-sensitive match.
                    // With no selection, the field is hidden.
                    if (rbl.SelectedItem != null && rbl.SelectedItem.Text.Replace("&nbsp;", "").Replace("&nbsp", "") == surfaceFieldToHide.actionValue)
                    {
                        // Showing a section does not restore any values cleared when it was hidden
                        // earlier.
                        pnlSurfaceFieldHide.Visible = true;
                    }
                    else
                    {
                        // A hidden section is also emptied, so the form does not keep a value the
                        // user can no longer see or change.
                        pnlSurfaceFieldHide.Visible = false;
                        #region Empty Hidden Field
                        // The stored type id is converted to the enum. A type with no case below,
                        // such as MultiSelectGroup, leaves the control's value as it is.
                        pNums.FieldType FType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), surfaceFieldToHide.surfaceFieldTypeId);
                        switch (FType)
                        {
                            case pNums.FieldType.Text:
                            case pNums.FieldType.TextArea:
                            case pNums.FieldType.TextBox:
                            case pNums.FieldType.Phone:
                            case pNums.FieldType.StringArray:
                                // These are direct casts, so the control found under the field
                                // name must be of the type its field type implies, or an
                                // InvalidCastException is thrown.
                                TextBox tb = (TextBox)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                tb.Text = "";
                                break;
                            case pNums.FieldType.DropDown:
                                DropDownList ddl = (DropDownList)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                ddl.ClearSelection();
                                break;
                            case pNums.FieldType.ListBox:
                                ListBox lb = (ListBox)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                lb.ClearSelection();
                                break;
                            case pNums.FieldType.CheckBox:
                                CheckBox chk = (CheckBox)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                chk.Checked = false;
                                break;
                            case pNums.FieldType.RadioButtonList:
                                RadioButtonList rbl1 = (RadioButtonList)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                rbl1.ClearSelection();
                                break;
                            case pNums.FieldType.CheckBoxListText:
                                // The text boxes are numbered from 1 upward after the field name.
                                // The loop stops at the first missing number or after number 50.
                                // Example: name1 to name3 exist, so passes 1 to 3 clear them, pass
                                // 4 finds nothing and the loop ends.
                                bool ok1 = false;
                                int i1 = 0;
                                do
                                {
                                    ok1 = false;
                                    i1++;
                                    TextBox foundTb = (TextBox)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName + i1.ToString());
                                    if (foundTb != null)
                                    {
                                        foundTb.Text = "";
                                        ok1 = true;
                                    }
                                } while (ok1 && i1 < 50);
                                break;
                            case pNums.FieldType.CheckBoxList:
                                // In the alternate view the field is a single CheckBoxList, and
                                // setting SelectedIndex to -1 clears every item at once.
                                if (surfaceFieldToHide.alternateView)
                                {
                                    CheckBoxList checkBoxList = (CheckBoxList)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                    if (checkBoxList != null)
                                    {
                                        checkBoxList.SelectedIndex = -1;
                                    }
                                }
                                else
                                {
                                    // Otherwise the field is a Panel. Each direct child whose
                                    // exact type is CheckBox is unticked. Its companion TextBox,
                                    // named after the checkbox ID plus "Text", is emptied and
                                    // disabled. Nested controls and CheckBox subclasses are not
                                    // visited.
                                    Panel pnlRepeater = (Panel)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                    if (pnlRepeater != null)
                                    {
                                        foreach (Control crI in pnlRepeater.Controls)
                                        {
                                            if (crI.GetType() == typeof(CheckBox))
                                            {
                                                CheckBox crCB = (CheckBox)crI;
                                                crCB.Checked = false;
                                                TextBox crTextBox = (TextBox)crI.Parent.FindControl(crCB.ID + "Text");
                                                if (crTextBox != null)
                                                {
                                                    crTextBox.Text = "";
                                                    crTextBox.Enabled = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.MultiSelectGroup:
                                // Multi-select groups are deliberately left as they are when
                                // hidden.
                                break;
                        }
                        #endregion Empty Hidden Field
                    }
                }
            }
            #endregion Toggle View
            #region Specific: Toggle Create Billing
            // Runs only when the setup code returned by handler.ReturnSetup(false) is "SHOU-1" and
            // the trigger field's name ends with "_CreateBillingorNoCharge". It runs after the
            // generic toggling, so it acts on the visibility already set above.
            if (SurfaceApp != null
                && handler.ReturnSetup(false).code == "SHOU-1"
                && surfaceField.surfaceFieldName.EndsWith("_CreateBillingorNoCharge")
                )
            {
                // On the "Examinations" surface the ID is
                // "srtManagementPlan_OfficeConsultingRoomProcedures_ReferringDoctor". Any other
                // surface name uses the FollowUp group, which gives
                // "srtFollowUp_OfficeConsultingRoomProceduresFollowUp_ReferringDoctor".
                HtmlGenericControl divRefDoc = (HtmlGenericControl)pnlSurfaceForm.FindControl("srt" + (SurfaceApp.name == "Examinations" ? "ManagementPlan_OfficeConsultingRoomProcedures" : "FollowUp_OfficeConsultingRoomProceduresFollowUp") + "_ReferringDoctor");
                if (divRefDoc != null)
                {
                    // The referring doctor section is hidden when nothing is selected or "No
                    // Charge" is selected. Any other choice shows it.
                    if (rbl.SelectedItem == null
                        || (rbl.SelectedItem != null && rbl.SelectedItem.Text.Replace("&nbsp;", "").Replace("&nbsp", "") == "No Charge")
                        )
                    {
                        divRefDoc.Visible = false;
                    }
                    else
                    {
                        divRefDoc.Visible = true;
                    }
                }
                // Unlike the checks above, this compares the raw text, so "Create Billing" padded
                // with &nbsp; will not match.
                if (rbl.SelectedItem != null && rbl.SelectedItem.Text == "Create Billing")
                {
                    #region Determine External Cause Code Surface and/or Group
                    // icdCode stays empty unless a code is found below. When it is empty, the
                    // external cause code input stays disabled further down.
                    string icdCode = "";
                    if (SurfaceApp.name == "Examinations")
                    {
                        #region Derive Diagnosis
                        // Walks three levels of configuration for the current surface: the
                        // RelationalSurface field named "Diagnosis", its GroupShow children, and
                        // their MultiSelectGroup children. Calling GetHashCode on these enum
                        // values yields their underlying integer type ids.
                        foreach (oSurfaceField sfLvl2 in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,surfaceFieldName", SurfaceApp.recId + "," + pNums.FieldType.RelationalSurface.GetHashCode() + ",Diagnosis", "", "pal_", false))
                        {
                            foreach (oSurfaceField sfLvl3 in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,parentId", SurfaceApp.recId + "," + pNums.FieldType.GroupShow.GetHashCode() + "," + sfLvl2.recId, "", "pal_", false))
                            {
                                foreach (oSurfaceField sfLvl4 in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,parentId", SurfaceApp.recId + "," + pNums.FieldType.MultiSelectGroup.GetHashCode() + "," + sfLvl3.recId, "", "pal_", false))
                                {
                                    #region Find ICD
                                    Repeater ds;
                                    CheckBox chkYes;
                                    HtmlInputCheckBox htmlChkYes;
                                    TextBox tbFound;
                                    string sfLvl4ItemName = "";
                                    string relationalSurface = sfLvl4.relationalSurface;
                                    // Maps the relational surface name to the prefix used for
                                    // control IDs inside each repeater row. An unlisted name
                                    // leaves the prefix empty, so the lookups search for "_Yes"
                                    // and "_PrimaryICD10" alone.
                                    switch (relationalSurface)
                                    {
                                        case "Glenohumeral":
                                            sfLvl4ItemName = "GlenohumeralGrid_GlenohumeralGroup";
                                            break;
                                        case "ACJ":
                                            sfLvl4ItemName = "ACJGrid_ACJGroup";
                                            break;
                                        case "BicepsTendonitis":
                                            sfLvl4ItemName = "BicepsTendonitisGrid_BicepsTendonitisGroup";
                                            break;
                                        case "RotatorCuff":
                                            sfLvl4ItemName = "RotatorCuffGrid_RotatorCuffGroup";
                                            break;
                                        case "Fracture":
                                            sfLvl4ItemName = "FractureGrid_FractureGroup";
                                            break;
                                        case "CSpine":
                                            sfLvl4ItemName = "CspineGrid_CSpineGroup";
                                            break;
                                        case "OtherDiagnosisOptions":
                                            sfLvl4ItemName = "OtherDiagnosisGrid_OtherDiagnosisGroup";
                                            break;
                                    }
                                    // The repeater ID is built as "rpt" + relationalSurface +
                                    // "Child0" + field name. For example, "ACJ" and field "Dx"
                                    // give "rptACJChild0Dx".
                                    ds = (Repeater)pnlSurfaceForm.FindControl("rpt" + sfLvl4.relationalSurface + "Child0" + sfLvl4.surfaceFieldName);
                                    if (ds != null)
                                    {
                                        foreach (RepeaterItem rpiChild in ds.Items)
                                        {
                                            bool isChecked = false;
                                            // The "_Yes" control may be a server CheckBox or an
                                            // HtmlInputCheckBox. A row missing "_Yes" counts as
                                            // unticked.
                                            if (rpiChild.FindControl(sfLvl4ItemName + "_Yes")?.GetType().Name == "CheckBox")
                                            {
                                                chkYes = (CheckBox)rpiChild.FindControl(sfLvl4ItemName + "_Yes");
                                                if (chkYes != null)
                                                    isChecked = chkYes.Checked;
                                            }
                                            else if (rpiChild.FindControl(sfLvl4ItemName + "_Yes")?.GetType().Name == "HtmlInputCheckBox")
                                            {
                                                htmlChkYes = (HtmlInputCheckBox)rpiChild.FindControl(sfLvl4ItemName + "_Yes");
                                                if (htmlChkYes != null)
                                                    isChecked = htmlChkYes.Checked;
                                            }
                                            // A ticked row supplies its PrimaryICD10 text. A
                                            // ticked row whose text box is empty or missing leaves
                                            // icdCode empty, so the scan moves on to the next row.
                                            if (isChecked)
                                            {
                                                tbFound = (TextBox)rpiChild.FindControl(sfLvl4ItemName + "_PrimaryICD10");
                                                if (tbFound != null)
                                                {
                                                    icdCode = tbFound.Text;
                                                }
                                            }
                                            // This check and the two matching checks below leave
                                            // the row, group and group-level loops once a code is
                                            // found, so the first ticked row with a code is used.
                                            if (icdCode != "")
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    #endregion Find ICD
                                    if (icdCode != "")
                                    {
                                        break;
                                    }
                                }
                                if (icdCode != "")
                                {
                                    break;
                                }
                            }
                        }
                        #endregion Derive Diagnosis
                    }
                    else
                    {
                        // For surfaces other than "Examinations", the code comes from the linked
                        // Examinations record. Each surface named "Examinations" is queried for
                        // child data under ParentSurfaceItemId. The itemID of the last row
                        // returned is taken, and any later surface overwrites the result.
                        int assignedRecId = 0;
                        int parentSurfaceItemRecord = 0;
                        foreach (oSurface parentSurfaceI in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "name", "Examinations", "", "pal_", false))
                        {
                            parentSurfaceItemRecord = parentSurfaceI.recId;
                            DataTable dt = xData.GetChildSurfaceQueryData(parentSurfaceI.recId, base.ParentSurfaceItemId, 0, false);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // TryParse writes 0 when the itemID text is not a valid integer,
                                // so a bad value makes the check below skip BuildICDList.
                                Int32.TryParse(dt.Rows[dt.Rows.Count - 1]["itemID"].ToString(), out assignedRecId);
                            }
                        }
                        if (assignedRecId > 0)
                        {
                            string unavailableIsNotChild = "";
                            // The text that BuildICDList returns through the ref parameter is not
                            // used here. Only its return value becomes icdCode.
                            icdCode = framework_business.xSurfaceCustomAction.BuildICDList(assignedRecId, parentSurfaceItemRecord, ref unavailableIsNotChild);
                        }
                    }
                    if (SurfaceApp.name == "Examinations")
                    {
                        // The Examinations primary ICD10 box is filled only on postbacks, so the
                        // first render leaves its existing text alone.
                        if (this.Page.IsPostBack)
                        {
                            TextBox tbICD10 = (TextBox)pnlSurfaceForm.FindControl("ManagementPlan_OfficeConsultingRoomProcedures_PrimaryICD10");
                            if (tbICD10 != null)
                                tbICD10.Text = icdCode;
                        }
                    }
                    // This is the same group choice as for the referring doctor ID above: FollowUp
                    // by default, ManagementPlan for "Examinations".
                    string surfaceGroupName = "FollowUp_OfficeConsultingRoomProceduresFollowUp";
                    if (SurfaceApp.name == "Examinations")
                        surfaceGroupName = "ManagementPlan_OfficeConsultingRoomProcedures";
                    TextBox tbExternalCauses = (TextBox)pnlSurfaceForm.FindControl(surfaceGroupName + "_ExternalCauseCode");
                    RequiredFieldValidator rfvExternalCauses = (RequiredFieldValidator)pnlSurfaceForm.FindControl("req" + surfaceGroupName + "_ExternalCauseCode");
                    // The input and its required validator start off disabled. They are turned
                    // back on only when the first ICD10 record whose icdCode equals the derived
                    // code is marked external. An empty code, no matching record, or a
                    // non-external first record all leave them disabled.
                    if (tbExternalCauses != null)
                    {
                        tbExternalCauses.ReadOnly = true;
                        tbExternalCauses.Enabled = false;
                        if (rfvExternalCauses != null)
                            rfvExternalCauses.Enabled = false;
                        if (icdCode != "")
                        {
                            foreach (oMedicalICD10 mCode in xData.GetTypedByCriteriaSpecific("recId", typeof(oMedicalICD10), "icdCode", icdCode, "", "pal_", false))
                            {
                                if (mCode.isExternal == true)
                                {
                                    tbExternalCauses.ReadOnly = false;
                                    tbExternalCauses.Enabled = true;
                                    if (rfvExternalCauses != null)
                                        rfvExternalCauses.Enabled = true;
                                }
                                // The loop ends after the first record returned, whether or not it
                                // is external, so any later records with the same code are never
                                // examined.
                                break;
                            }
                        }
                    }
                    #endregion Determine External Cause Code Surface and/or Group
                }
            }
            #endregion Specific: Toggle Create Billing
            // upSurface.Update() is called whenever a trigger field record was found, even if no
            // visibility or value actually changed.
            upSurface.Update();
        }
    }
    /// <summary>
    /// This is the dropdown counterpart of the radio list method, with the same lookup and clearing
    /// rules. The difference is that actionValue may hold several ';'-separated values, and any one
    /// of them shows the field. There is no billing logic here.
    /// </summary>
    private void SetToggleViewActionVisibilityPicklist(DropDownList ddl)
    {
        System.Collections.ArrayList aSurfaceField = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldName", ddl.ID, "", "pal_", false);
        
        if (aSurfaceField != null && aSurfaceField.Count > 0)
        {
            oSurfaceField surfaceField = (oSurfaceField)aSurfaceField[0];
            #region Determine That Trigger "Is" Visible
            string showVal = "";
            foreach (oSurfaceAction surfaceAction in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceAction), "actionType,action", "3,Visible", "", "pal_", false))
            {
                showVal = surfaceAction.recId.ToString();
            }
            #endregion Determine That Trigger "Is" Visible
            #region Toggle View
            foreach (oSurfaceField surfaceFieldToHide in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,actionType,action,actionSource", SurfaceApp.recId + ",3," + showVal + "," + surfaceField.recId, "", "pal_", false))
            {
                Control pnlSurfaceFieldHide = (Control)pnlSurfaceForm.FindControl("divToggleView" + surfaceFieldToHide.surfaceFieldName);
                if (pnlSurfaceFieldHide != null)
                {
                    // Each value is wrapped in pipes, so matching is exact per value and never
                    // partial. Example: actionValue "Left;Right" gives "|Left||Right|". A
                    // selection of "Right" searches for "|Right|" and matches, while "Rig" or
                    // "Left Side" would not. An empty actionValue gives "||", which matches only a
                    // selection whose text is empty after stripping.
                    string strOr = "";
                    foreach (string str in surfaceFieldToHide.actionValue.Split(';'))
                    {
                        strOr += "|" + str + "|";
                    }

                    // &nbsp; padding is stripped from the selected text before matching. With no
                    // selection, the field is hidden and cleared.
                    if (ddl.SelectedItem != null && strOr.Contains("|" + ddl.SelectedItem.Text.Replace("&nbsp;", "").Replace("&nbsp", "") + "|"))
                    {
                        pnlSurfaceFieldHide.Visible = true;
                    }
                    else
                    {
                        pnlSurfaceFieldHide.Visible = false;
                        #region Empty Hidden Field
                        // The stored type id is converted to the enum. Types with no case below
                        // leave the hidden control's value unchanged.
                        pNums.FieldType FType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), surfaceFieldToHide.surfaceFieldTypeId);
                        switch (FType)
                        {
                            case pNums.FieldType.Text:
                            case pNums.FieldType.TextArea:
                            case pNums.FieldType.TextBox:
                            case pNums.FieldType.Phone:
                            case pNums.FieldType.StringArray:
                                // These are direct casts, so the control must be of the type its
                                // field type implies, or an InvalidCastException is thrown.
                                TextBox tb = (TextBox)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                tb.Text = "";
                                break;
                            case pNums.FieldType.DropDown:
                                DropDownList ddl1 = (DropDownList)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                ddl1.ClearSelection();
                                break;
                            case pNums.FieldType.ListBox:
                                ListBox lb = (ListBox)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                lb.ClearSelection();
                                break;
                            case pNums.FieldType.CheckBox:
                                CheckBox chk = (CheckBox)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                chk.Checked = false;
                                break;
                            case pNums.FieldType.RadioButtonList:
                                // This rbl is the hidden dependent field's list, not a trigger,
                                // and clearing it does not run the radio list method.
                                RadioButtonList rbl = (RadioButtonList)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                rbl.ClearSelection();
                                break;
                            case pNums.FieldType.CheckBoxListText:
                                // Clears the text boxes numbered from 1 upward after the field
                                // name. It stops at the first missing number or after number 50,
                                // as in the radio list version.
                                bool ok1 = false;
                                int i1 = 0;
                                do
                                {
                                    ok1 = false;
                                    i1++;
                                    TextBox foundTb = (TextBox)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName + i1.ToString());
                                    if (foundTb != null)
                                    {
                                        foundTb.Text = "";
                                        ok1 = true;
                                    }
                                } while (ok1 && i1 < 50);
                                break;
                            case pNums.FieldType.CheckBoxList:
                                // The alternate view is one CheckBoxList, cleared in a single step
                                // by setting SelectedIndex to -1.
                                if (surfaceFieldToHide.alternateView)
                                {
                                    CheckBoxList checkBoxList = (CheckBoxList)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                    if (checkBoxList != null)
                                    {
                                        checkBoxList.SelectedIndex = -1;
                                    }
                                }
                                else
                                {
                                    // Otherwise the direct CheckBox children of the Panel are
                                    // unticked, and their companion "Text" boxes are emptied and
                                    // disabled.
                                    Panel pnlRepeater = (Panel)pnlSurfaceForm.FindControl(surfaceFieldToHide.surfaceFieldName);
                                    if (pnlRepeater != null)
                                    {
                                        foreach (Control crI in pnlRepeater.Controls)
                                        {
                                            if (crI.GetType() == typeof(CheckBox))
                                            {
                                                CheckBox crCB = (CheckBox)crI;
                                                crCB.Checked = false;
                                                TextBox crTextBox = (TextBox)crI.Parent.FindControl(crCB.ID + "Text");
                                                if (crTextBox != null)
                                                {
                                                    crTextBox.Text = "";
                                                    crTextBox.Enabled = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case pNums.FieldType.MultiSelectGroup:
                                // Multi-select groups are left unchanged when hidden, as in the
                                // radio list version.
                                break;
                        }
                        #endregion Empty Hidden Field
                    }
                }
            }
            #endregion Toggle View
            // Called whenever a trigger field record was found, even if nothing changed on this
            // pass.
            upSurface.Update();
        }
    }
}
