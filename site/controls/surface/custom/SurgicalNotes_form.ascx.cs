// Piece of the form's code-behind that no src/ file held: its save, cancel and back handlers and its population methods.
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_form
{
    /// <summary>
    /// The three plain save buttons act alike: the item is finished, not saved as a draft, and the
    /// form stays open with its result panel shown.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e) { SaveAndGo(true, false, false, null); }
    protected void btnSaveSingle_Click(object sender, EventArgs e) { SaveAndGo(true, false, false, null); }
    protected void lnkSave_Click(object sender, EventArgs e) { SaveAndGo(true, false, false, null); }
    /// <summary>
    /// A draft save passes finish false and draft true, with no destination, so it also stays on
    /// the form.
    /// </summary>
    protected void btnSaveDraft_Click(object sender, EventArgs e) { SaveAndGo(false, true, false, null); }
    /// <summary>
    /// An empty query redirects to the bare page URL, which the host page shows as the grid because
    /// it has no mode.
    /// </summary>
    protected void btnSaveBack_Click(object sender, EventArgs e) { SaveAndGo(true, false, true, ""); }
    /// <summary>
    /// With "?mode=form", SaveAndGo opens a fresh form through a session parcel instead of
    /// redirecting.
    /// </summary>
    protected void btnSaveAndNew_Click(object sender, EventArgs e) { SaveAndGo(true, false, true, "?mode=form"); }
    /// <summary>
    /// Cancel leaves without saving, going back to the grid.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e) { GoTo(""); }
    protected void chkToggleView_CheckedChanged(object sender, EventArgs e) { SetToggleViewActionVisibilityCheckboxList((CheckBox)sender); }
    protected void lnkBack_Click(object sender, EventArgs e) { GoTo(""); }

    // Saves when the page is valid, then stays (go null), opens a new form ("?mode=form") or goes back to the list ("").
    private void SaveAndGo(bool finish, bool draft, bool isClosing, string go)
    {
        try
        {
            // Validation runs before any save. When PerformSave returns false, nothing is shown
            // and nothing redirects.
            if (!Page.IsValid || !PerformSave(finish, draft, isClosing)) return;
            // The result panel is shown only when the form stays. A redirect (go "") hides it
            // first.
            pnlResult.Visible = go == null;
            if (go == "?mode=form")
            {
                // The new item carries only its surface id, so its recId is still unset.
                oSurfaceControlParcel sp = Parcel(SurfaceApp, new oSurfaceItem { surfaceId = SurfaceApp.recId });
                // This is cleared so the opened form is not handled as a clone of the item just
                // saved.
                sp.IsClone = false;
                OpenForm(sp);
            }
            else if (go != null) GoTo(go);
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            // Passing false to Redirect lets the request finish instead of being cut off
            // mid-handler.
            Response.Redirect("/error", false);
        }
    }

    // On every render, a radio list's reason box is open while its "Other" answer is picked (the browser script opens and closes it in between).
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // This runs after the postback events, so each reason box follows the final selection of
        // its list. Only fields with both a RadioButtonList and a "reason"+name TextBox are
        // touched.
        foreach (DataRow row in MainFieldTable.Rows)
        {
            RadioButtonList list = pnlSurfaceForm.FindControl(row["surfaceFieldName"].ToString()) as RadioButtonList;
            TextBox reason = pnlSurfaceForm.FindControl("reason" + row["surfaceFieldName"]) as TextBox;
            // The check is on the item's display text, so only an exact "Other" enables the box,
            // and no selection disables it.
            if (list != null && reason != null) reason.Enabled = list.SelectedItem != null && list.SelectedItem.Text == "Other";
        }
    }

    /// <summary>
    /// Any existing query string is dropped. For example, ".../Default.aspx?mode=form" with ""
    /// becomes ".../Default.aspx".
    /// </summary>
    private void GoTo(string query) { Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + query, false); }

    // Unpublished surfaces: each field from its field-data row (lookup id, with the reason after "~R~"), the module controls through SetSurfaceControlState.
    private void PopulateSurfaceForm(oSurfaceItem _surfaceItem, bool isNew)
    {
        try
        {
            // The lists are filled first because SetFieldValue selects list items by value, and it
            // can only find items that are already bound.
            BindLookupLists();
            // Rows come ordered by recId, so LastOrDefault below picks the newest row of each
            // field.
            ArrayList fieldData = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", _surfaceItem.surfaceId + "," + _surfaceItem.recId, "recId", "pal_", false);
            foreach (DataRow row in MainFieldTable.Rows)
            {
                int fieldId = int.Parse(row["recId"].ToString()), typeId = int.Parse(row["surfaceFieldTypeId"].ToString());
                // A field with no stored row reads as a blank data object with default values.
                oSurfaceFieldData d = fieldData.Cast<oSurfaceFieldData>().LastOrDefault(x => x.surfaceFieldID == fieldId) ?? new oSurfaceFieldData();
                // Types 4, 5, 7 and 8 read the int, decimal, date and bool columns. A date in year
                // 1900 or earlier shows empty. Any other type with lookup 12 and text "sore"
                // becomes "12~R~sore".
                string value = typeId == 4 ? d.surfaceFieldValueNum.ToString() : typeId == 5 ? d.surfaceFieldValueDecimal.ToString()
                    : typeId == 7 ? (d.surfaceFieldValueDate.Year > 1900 ? utils.formatDateToString(d.surfaceFieldValueDate) : "") : typeId == 8 ? d.surfaceFieldValueBool.ToString()
                    : d.surfaceFieldLookupID > 0 ? d.surfaceFieldLookupID + "~R~" + d.surfaceFieldValueChar : d.surfaceFieldValueChar;
                SetFieldValue(row["surfaceFieldName"].ToString(), value);
            }
            FinishPopulate(_surfaceItem, isNew);
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    // Published surface: every field from the item's publ_SurgicalNotes row, in the formats SaveSurfaceFormCustom writes.
    private void PopulateSurfaceFormCustom(oSurfaceItem _surfaceItem, bool isNew)
    {
        try
        {
            BindLookupLists();
            oSurgicalNotes oSurgicalNotes = null;
            // A new item skips the query. Otherwise only the first publ_ row found for the item is
            // used.
            if (!isNew)
                foreach (oSurgicalNotes note in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurgicalNotes), "itemId", _surfaceItem.recId.ToString(), "", "publ_", false))
                {
                    oSurgicalNotes = note;
                    break;
                }
            // The save starts from Entity, so an edit rewrites this row instead of adding one; a clone adds one.
            base.Entity = IsClone ? null : oSurgicalNotes;
            // With no stored row, a new entity supplies default property values for the fields.
            oSurgicalNotes entity = oSurgicalNotes ?? new oSurgicalNotes();
            foreach (DataRow row in MainFieldTable.Rows)
            {
                // A field is filled only when its name matches an oSurgicalNotes property exactly.
                // Other fields are skipped.
                PropertyInfo property = typeof(oSurgicalNotes).GetProperty(row["surfaceFieldName"].ToString());
                if (property == null) continue;
                object value = property.GetValue(entity, null);
                SetFieldValue(property.Name, value is DateTime ? (((DateTime)value).Year > 1900 ? utils.formatDateToString((DateTime)value) : "") : value.ToString());
            }
            // The loop above put the whole stored external cause string into its text box.
            // BindTendons then replaces that text with the part before the first "~|~".
            BindTendons(entity.ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode);
            // Newness here depends on whether a row was found, so an existing item without a publ_
            // row still gets the defaults.
            FinishPopulate(_surfaceItem, oSurgicalNotes == null);
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    // New items get the fields' defaults (current dates ...); then the module controls, files, notes and the ICD-10 dependent state.
    private void FinishPopulate(oSurfaceItem _surfaceItem, bool isNew)
    {
        // Only new items are reset to the fields' defaults, so stored values are not overwritten.
        if (isNew) ResetControls();
        RefreshControls(_surfaceItem);
        BindSurfaceAttachments(_surfaceItem.recId, false);
        BindSurfaceNotes(_surfaceItem.recId, false);
        // An item without an id has no saved surgery note to open.
        if (_surfaceItem.recId > 0) BindOpenSurgeryNote();
        // The handler is called directly so the ICD-10 dependent state matches the loaded
        // selection without a user change.
        ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10_SelectedIndexChanged(this, EventArgs.Empty);
        // The check boxes that Visibility actions watch show or hide their divToggleView fields.
        foreach (int sourceId in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,actionType", SurfaceApp.recId + "," + (int)pNums.SurfaceActionType.Visibility, "", "pal_", false).Cast<oSurfaceField>().Select(f => f.actionSource).Distinct())
            foreach (oSurfaceField source in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", sourceId.ToString(), "", "pal_", false))
                if (pnlSurfaceForm.FindControl(source.surfaceFieldName) is Panel)
                    foreach (CheckBox chk in pnlSurfaceForm.FindControl(source.surfaceFieldName).Controls.OfType<CheckBox>()) SetToggleViewActionVisibilityCheckboxList(chk);
        PerformCustomPopulateAddOn();
        SetCustomVisible();
        // The panel is refreshed so that a partial postback shows everything set above.
        upSurface.Update();
    }

    // Fills each list field from its lookup category; the assistant lists carry "recId_registration number".
    private void BindLookupLists()
    {
        foreach (DataRow row in MainFieldTable.Rows)
        {
            ListControl list = pnlSurfaceForm.FindControl(row["surfaceFieldName"].ToString()) as ListControl;
            // Only list controls whose field names a lookup category other than "0" are rebuilt.
            if (list == null || row["lookupCategory"].ToString() == "0") continue;
            bool isAssistant = list.ID.EndsWith("Assistant");
            list.Items.Clear();
            // Only drop-downs get a placeholder item, with value "0". Check box and radio lists
            // start empty.
            if (list is DropDownList) list.Items.Add(new ListItem(isAssistant ? "select an assistant..." : "select...", "0"));
            foreach (oSurfaceLookup lookup in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "categoryId,isActive", row["lookupCategory"] + ",1", "recId", "pal_", false))
                list.Items.Add(new ListItem(lookup.display, isAssistant ? lookup.recId + "_" + lookup.customCode : lookup.recId.ToString()));
        }
    }

    // Puts a stored value into the field's control: text, list selection ("a,b", "value~R~reason"), check list panel ("id,id" or "id~R~text~|~").
    private void SetFieldValue(string name, string value)
    {
        // Display-only fields are found through their "lbl{name}Value" label when no input control
        // has the name.
        Control control = pnlSurfaceForm.FindControl(name) ?? pnlSurfaceForm.FindControl("lbl" + name + "Value");
        if (control is ListControl)
        {
            ListControl list = (ListControl)control;
            int reasonAt = value.IndexOf("~R~");
            TextBox reason = pnlSurfaceForm.FindControl("reason" + name) as TextBox;
            // The reason box is cleared when the value has no "~R~", so an earlier reason does not
            // carry over.
            if (reason != null) reason.Text = reasonAt < 0 ? "" : value.Substring(reasonAt + 3);
            if (reasonAt >= 0) value = value.Substring(0, reasonAt);
            list.ClearSelection();
            // Single-select lists stop at the first value they match, while check box lists and
            // list boxes mark every match. For example, "3,5" selects only 3 in a drop-down.
            foreach (string v in value.Split(','))
            {
                ListItem item = list.Items.FindByValue(v);
                if (item != null) item.Selected = true;
                if (item != null && !(list is CheckBoxList || list is ListBox)) break;
            }
        }
        else if (control is CheckBox) ((CheckBox)control).Checked = value == bool.TrueString;
        else if (control is ITextControl) ((ITextControl)control).Text = value;
        else if (control is Panel)
        {
            // Every child is cleared first, so boxes missing from the stored value end up
            // unchecked.
            foreach (Control child in control.Controls)
            {
                if (child is CheckBox) ((CheckBox)child).Checked = false;
                else if (child is TextBox) ((TextBox)child).Text = "";
            }
            // A value holding "~R~" is split on "~|~", otherwise on commas. For example,
            // "4~R~left~|~9" checks {name}_4 with its text "left" and also checks {name}_9.
            foreach (string entry in value.Split(new[] { value.Contains("~R~") ? "~|~" : "," }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] idText = entry.Split(new[] { "~R~" }, StringSplitOptions.None);
                CheckBox box = control.FindControl(name + "_" + idText[0]) as CheckBox;
                TextBox text = control.FindControl(name + "_" + idText[0] + "Text") as TextBox;
                if (box != null) box.Checked = true;
                if (text != null && idText.Length > 1) text.Text = idText[1];
            }
        }
    }

    // The external cause code is stored as "text~|~procedureRecId,tendon~|~..."; each entry is a tendon row offering the Cuff lookup's tendons.
    private void BindTendons(string externalCauseCode)
    {
        // For example, "Fall~|~31,Supraspinatus" gives the text "Fall" and one tendon row for
        // procedure 31.
        string[] parts = externalCauseCode.Split(new[] { "~|~" }, StringSplitOptions.None);
        ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.Text = parts[0];
        // Every row gets the same "~"-joined Cuff texts. These depend on BindLookupLists having
        // filled the Cuff list first.
        string options = string.Join("~", ArthroscopicProcedures_RTCProceduresDone_Cuff.Items.Cast<ListItem>().Select(i => i.Text).ToArray());
        DataTable tendons = new DataTable();
        tendons.Columns.Add("ProcedureRecId");
        tendons.Columns.Add("TendonOptions");
        tendons.Columns.Add("SelectedTendon");
        foreach (string entry in parts.Skip(1))
        {
            string[] procedureTendon = entry.Split(',');
            // Entries without exactly one comma are skipped.
            if (procedureTendon.Length == 2) tendons.Rows.Add(procedureTendon[0], options, procedureTendon[1]);
        }
        rptTendons.DataSource = tendons;
        rptTendons.DataBind();
    }

    // After the child rows are saved: recomputes the aggregation (sum) fields into their field data and controls.
    private void UpdateSurfaceActionFields(oSurfaceItem _surfaceItem)
    {
        try
        {
            // Only active aggregation fields of the item's own surface are recomputed.
            foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,actionType", _surfaceItem.surfaceId + ",1," + (int)pNums.SurfaceActionType.Aggregation, "", "pal_", false))
            {
                int childSurfaceId = 0;
                // The field's action value holds the child surface id. A non-numeric value skips
                // the field.
                if (!int.TryParse(field.actionValue, out childSurfaceId)) continue;
                // The sum covers the action-source field of the child items linked to this item.
                decimal sum = xData.GetSurfaceAggregationSum(childSurfaceId, field.actionSource, _surfaceItem.recId);
                // Only existing field-data rows are updated. If a field has no row, none is
                // created, and only its control shows the sum.
                foreach (oSurfaceFieldData data in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceItemId,surfaceFieldID", _surfaceItem.recId + "," + field.recId, "", "pal_", false))
                {
                    data.surfaceFieldValueDecimal = sum;
                    xData.UpdateTyped("recId", data.recId.ToString(), typeof(oSurfaceFieldData), data, "pal_", false);
                }
                ITextControl box = pnlSurfaceForm.FindControl(field.surfaceFieldName) as ITextControl;
                if (box != null) box.Text = sum.ToString();
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
}
