/*
 * Saves every row of an editable grid repeater into the surface field-data store and then switches
 * each saved row back to read-only display. The field definitions and the stored values for the
 * surface are loaded once, along with the configured arithmetic and aggregation actions. Each
 * row's field controls are then read and one field-data object is built per field. Objects without
 * a record id are inserted and the rest are updated in two batch calls, and the row is then
 * refreshed in the query table. Under the "STUD-1" setup, a caregiver child surface also takes
 * income values from a stored procedure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using framework_library;
using framework_business;
using System.Reflection;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{

    /// <summary>
    /// Writes the posted values of each repeater row with an edit link into field-data records for
    /// surfaceId. When isChildSurface is true and the first row holds no parent item id, a new
    /// surface item is created for every row, so all of its values are inserted.
    /// parentSurfaceItemId is written into the ParentSurfaceItemId field and also gates the
    /// "STUD-1" income logic. The method returns nothing, and any failure is handled in the catch
    /// block at the end.
    /// </summary>
    private void SaveSurfaceGrid(Repeater rptEdit, int surfaceId, bool isChildSurface, int parentSurfaceItemId = 0)
    {
        // Every step, including the Int32.Parse and Convert.ToInt32 calls on posted values, runs
        // inside this try, so a malformed value stops the whole save and ends in the catch
        // handler.
        try
        {
            // Field definitions for the surface. They are filtered per row by the grid query
            // below, and the divide and lookup branches also search them to find source fields.
            DataTable dtFields = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId", surfaceId.ToString(), "sequence", "pal_", false);
            // Stored values for every item of the surface, loaded once before the loop. Each row
            // finds its existing records here by item id and field id instead of querying the
            // database per field.
            DataTable dtFieldData = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId", surfaceId.ToString(), "", "pal_", false);

            // LINQ queries below run against these enumerations, so they see only the data loaded
            // above and not rows inserted later in this call.
            var fields = dtFields.AsEnumerable();
            var fieldData = dtFieldData.AsEnumerable();

            // The first child of the repeater's first control is searched for the header cells,
            // and their captions are reset only if they are found.
            HtmlTableCell thEdit = (HtmlTableCell)rptEdit.Controls[0].Controls[0].FindControl("thEdit");
            HtmlTableCell thDelete = (HtmlTableCell)rptEdit.Controls[0].Controls[0].FindControl("thDelete");

            if (thEdit != null) thEdit.InnerText = "Edit";
            if (thDelete != null) thDelete.InnerText = "Delete";

            // Set only from the first row's hidden parent id. It is used only as a flag: while it
            // stays 0 on a child surface, each row gets a brand-new item and new value records,
            // and its value is never copied into itemId.
            int newItemId = 0;
            int userRecId = 0;

            // Creator id for new items, left at 0 when no user is in the session.
            if (utils.verifySession("user")) userRecId = ((oUser)Session["user"]).recId;

            // Starts as an empty table, so the later Rows.Count check finds no rows whenever the
            // "STUD-1" branch below does not load it.
            DataTable dt = new DataTable();

            //STUD-1--
            if (handler.ReturnSetup(false).code == "STUD-1" && isChildSurface && SurfaceApp != null && SurfaceApp.name.Contains("PrimaryCaregivers") && parentSurfaceItemId != 0)
            {
                // The stored procedure takes the parent item id as its single parameter. Its first
                // result row supplies the post-interview amounts, with columns named after the
                // income types.
                List<oDynamicParam> parms = new List<oDynamicParam>();
                oDynamicParam p = new oDynamicParam();
                p.paramDisplayName = "surfaceItemId";
                p.paramObject = parentSurfaceItemId;
                parms.Add(p);

                // Result kept in dt for the whole row loop and read by column name in the currency
                // branch when a "Post Interview" field is saved.
                dt = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_STUD1_CalculateTotalMonthlyIncomePostInterview", parms, "pal_", false);
            }

            //get the actions
            oSurfaceAction divAction = new oSurfaceAction();
            // These placeholders keep their default state until the loop finds a matching action.
            // Each one is compared by recId against the action number stored on a field.
            oSurfaceAction surfLookUpAction = new oSurfaceAction();
            oSurfaceAction surfLookUpFieldAction = new oSurfaceAction();
            oSurfaceAction aggrSumAction = new oSurfaceAction();

            // Scans all configured actions and keeps one per kind by exact name match, a later
            // match replacing an earlier one of the same name until the loop stops.
            foreach (oSurfaceAction oItem in xData.GetTypedCollection("recId", typeof(oSurfaceAction), "", "pal_", false))
            {
                if (oItem.actionType == (int)pNums.SurfaceActionType.Arithmetic)
                {
                    // Three arithmetic actions are told apart only by their action text, so
                    // "Divide", "Lookup" and "Lookup Field" must match exactly, including case.
                    if (oItem.action == "Divide") divAction = oItem;
                    else if (oItem.action == "Lookup") surfLookUpAction = oItem;
                    else if (oItem.action == "Lookup Field") surfLookUpFieldAction = oItem;
                }
                else if (oItem.actionType == (int)pNums.SurfaceActionType.Aggregation)
                {
                    // Sum is the single aggregation action used by the lookup-view branch.
                    if (oItem.action == "Sum") aggrSumAction = oItem;
                }

                // Stops early once all four holders carry a positive recId; otherwise every action
                // is scanned.
                if (divAction.recId > 0 && surfLookUpAction.recId > 0 && surfLookUpFieldAction.recId > 0 && aggrSumAction.recId > 0)
                {
                    break;
                }
            }

            //----insert into database-----
            foreach (RepeaterItem item in rptEdit.Items)
            {
                // Taken from the edit link's command argument, and replaced by a new item's id
                // when a new item is created.
                int itemId;
                string src1FieldName = string.Empty;
                // Reset for each row; it carries a "Pre-Interview" currency amount to a "Post
                // Interview" field that is processed later in the same row.
                decimal preIntTotalMonthlyIcome = 0;
                // Only the first row is inspected, so the hidden parent id there decides
                // new-versus-existing for every row of the grid.
                if (item.ItemIndex == 0)
                {
                    if ((item.FindControl("hfParentSurfaceItemId") != null) && isChildSurface)
                    {
                        HiddenField hiddenField;
                        hiddenField = (HiddenField)item.FindControl("hfParentSurfaceItemId");
                        // An empty value keeps newItemId at 0. A non-numeric value throws and is
                        // handled by the catch block.
                        if (hiddenField.Value != "")
                            newItemId = Convert.ToInt32(hiddenField.Value);
                    }
                }
                LinkButton lnkEdit = null;
                LinkButton lnkSaveRow = null;
                LinkButton lnkRemove = null;
                LinkButton lnkCancel = null;
                LinkButton lnkView = null;

                // Each link is looked up separately so that a row template missing some of them
                // still saves. Only lnkEdit is required.
                lnkEdit = (LinkButton)item.FindControl("lnkEdit");
                lnkSaveRow = (LinkButton)item.FindControl("lnkSaveRow");
                lnkRemove = (LinkButton)item.FindControl("lnkRemove");
                lnkCancel = (LinkButton)item.FindControl("lnkCancel");
                lnkView = (LinkButton)item.FindControl("lnkView");
                // Rows without an edit link, for example a footer or insert row, are skipped
                // entirely and nothing is saved for them.
                if (lnkEdit != null)
                {
                    // Throws on a non-numeric argument, which aborts the save through the catch
                    // block.
                    itemId = Int32.Parse(lnkEdit.CommandArgument);

                    // New-item path: a child surface whose first row has no parent id gets a fresh
                    // item record per row, with no wizard progress.
                    if (newItemId == 0 && isChildSurface)
                    {
                        oSurfaceItem oSurfaceItem = new oSurfaceItem();
                        oSurfaceItem.createdBy = userRecId;
                        oSurfaceItem.dateCreated = DateTime.Now;
                        oSurfaceItem.isActive = true;
                        oSurfaceItem.isDeleted = false;
                        oSurfaceItem.isWizardCompleted = false;
                        oSurfaceItem.lastTabCompleted = 0;
                        oSurfaceItem.surfaceId = surfaceId;

                        // The id returned by the save replaces the command-argument id, so every
                        // value record built below attaches to the new item.
                        itemId = xData.SaveTyped("recId", typeof(oSurfaceItem), oSurfaceItem, "pal_", false);
                    }

                    // Puts the row into read mode: edit, remove and view links are shown again and
                    // save and cancel are hidden, using the "noShow" class.
                    if (lnkEdit != null) lnkEdit.RemoveCssClass("noShow");
                    if (lnkSaveRow != null) lnkSaveRow.AddCssClass("noShow");
                    if (lnkRemove != null) lnkRemove.RemoveCssClass("noShow");
                    if (lnkCancel != null) lnkCancel.AddCssClass("noShow");
                    if (lnkView != null) lnkView.RemoveCssClass("noShow");

                    // Records are split by whether they already have a recId, so new values are
                    // inserted and stored ones are updated in one batch call each.
                    ArrayList newRows = new ArrayList();
                    ArrayList existingRows = new ArrayList();
                    //find the controls
                    //get all fields from criteria
                    var grdFields = from fld in fields
                                    where ((fld.Field<bool>("isGrid").Equals(true) &&
                                    fld.Field<bool>("isActive").Equals(true) &&
                                    !(fld.Field<int>("surfaceFieldTypeId").Equals(1) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(2) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(16) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(12) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(10) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(24) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(18) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(28) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(22) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(11) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(29) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(23) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(21) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(19) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(13) ||
                                    fld.Field<int>("surfaceFieldTypeId").Equals(27))) ||
                                    fld.Field<string>("surfaceFieldName").Equals("ParentSurfaceItemId"))
                                    select fld;

                    // The query keeps active grid fields whose type id is not in the excluded
                    // list, and it also keeps any field named ParentSurfaceItemId whatever its
                    // flags or type. Fields are handled in the order of dtFields, which matters
                    // for the "STUD-1" values carried between fields.
                    foreach (DataRow grdFld in grdFields.ToList())
                    {
                        // Int32.Parse is used here because these columns are expected to hold
                        // numbers; a null type id would throw.
                        int surfFldTypeId = Int32.Parse(grdFld["surfaceFieldTypeId"].ToString());
                        int surfFldId = Int32.Parse(grdFld["recId"].ToString());

                        int dateTypeId = 0;
                        // An empty date type leaves dateTypeId at 0, which selects plain date
                        // parsing later.
                        Int32.TryParse(grdFld["surfaceDateTypeId"].ToString(), out dateTypeId);

                        string surfaceFieldName = grdFld["surfaceFieldName"].ToString();
                        string surfaceFieldDisplay = grdFld["surfaceFieldDisplay"].ToString();

                        //Action stuff
                        int actionType = 0;
                        // A field's action type, action id and source field id default to 0 when
                        // empty. actionValue stays text because its meaning depends on the action:
                        // a second field id for Divide, a foreign-key field id for Sum.
                        int.TryParse(grdFld["actionType"].ToString(), out actionType);
                        int action = 0;
                        int.TryParse(grdFld["action"].ToString(), out action);
                        int actionSource = 0;
                        int.TryParse(grdFld["actionSource"].ToString(), out actionSource);
                        string actionValue = grdFld["actionValue"].ToString();

                        // Holds the values for one field of this row. It starts empty and is
                        // either filled from the stored row or left as a new record.
                        oSurfaceFieldData oData = new oSurfaceFieldData();

                        // On the new-item path no stored values exist, so a fresh record keyed to
                        // the new item is built without searching dtFieldData.
                        if (newItemId == 0 && isChildSurface)
                        {
                            oData = new oSurfaceFieldData();
                            oData.surfaceId = surfaceId;
                            oData.surfaceFieldID = surfFldId;
                            oData.surfaceItemId = itemId;
                        }
                        else
                        {
                            // Looks up the stored value for this item and field, a match on item
                            // id and field id together.
                            var foundRow = from fldData in fieldData
                                           where (fldData.Field<int>("surfaceItemId").Equals(itemId) &&
                                           fldData.Field<int>("surfaceFieldID").Equals(surfFldId))
                                           select fldData;


                            // With no stored value and no real item id (0 or negative) there is
                            // nothing to attach a value to, so this field is skipped and not added
                            // to either list.
                            if (foundRow.Count() == 0 && itemId <= 0)
                            {
                                continue;
                            }

                            // A real item with no stored value for this field gets a new record,
                            // which is inserted later because its recId is 0.
                            if (foundRow.Count() == 0)
                            {
                                oData = new oSurfaceFieldData();
                                oData.surfaceId = surfaceId;
                                oData.surfaceFieldID = surfFldId;
                                oData.surfaceItemId = itemId;
                            }
                            else
                            {
                                // Copies the stored values so that field types the switch below
                                // does not touch keep their saved values on update. If several
                                // rows match, the last one wins.
                                foreach (DataRow fldData in foundRow.ToList()) //1 value returned
                                {
                                    oData.recId = Int32.Parse(fldData["recId"].ToString());
                                    oData.surfaceFieldID = surfFldId;
                                    oData.surfaceItemId = itemId;
                                    oData.surfaceId = surfaceId;

                                    DateTime dtValue;
                                    // Failed or empty parses leave the TryParse defaults
                                    // (DateTime.MinValue, 0 or false) rather than throwing, so
                                    // null columns become defaults.
                                    DateTime.TryParse(fldData["surfaceFieldValueDate"].ToString(), out dtValue);
                                    oData.surfaceFieldValueDate = dtValue;
                                    DateTime.TryParse(fldData["surfaceFieldValueTime"].ToString(), out dtValue);
                                    oData.surfaceFieldValueTime = dtValue;
                                    oData.surfaceFieldValueChar = fldData["surfaceFieldValueChar"].ToString();

                                    decimal dec;
                                    Decimal.TryParse(fldData["surfaceFieldValueDecimal"].ToString(), out dec);
                                    oData.surfaceFieldValueDecimal = dec;

                                    int intNum;
                                    Int32.TryParse(fldData["surfaceFieldValueNum"].ToString(), out intNum);
                                    oData.surfaceFieldValueNum = intNum;

                                    int intId;
                                    Int32.TryParse(fldData["surfaceFieldLookupID"].ToString(), out intId);
                                    oData.surfaceFieldLookupID = intId;

                                    bool boolVal;
                                    bool.TryParse(fldData["surfaceFieldValueBool"].ToString(), out boolVal);
                                    oData.surfaceFieldValueBool = boolVal;

                                }
                            }
                        }

                        // Each field has a display label and a sort label named after it. Most
                        // branches below write both, so the display and the sorting stay in step.
                        Label lblSort = (Label)item.FindControl("lblToSort" + surfaceFieldName);
                        Label lblItem = (Label)item.FindControl("lbl" + surfaceFieldName);

                        // Enum.ToObject does not check the id. A type id with no matching case
                        // below passes through the switch and saves whatever oData already holds.
                        pNums.FieldType fieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), surfFldTypeId);
                        if (lblItem != null) lblItem.RemoveCssClass("noShow");
                        //STUD-1--
                        switch (fieldType)
                        {

                            // Plain text input. The text box is hidden and its value is stored as
                            // text, unless a "Lookup Field" action supplies the value.
                            case pNums.FieldType.InputControl:
                                TextBox txtInput = (TextBox)item.FindControl(surfaceFieldName);
                                if (txtInput != null)
                                {
                                    txtInput.AddCssClass("noShow");

                                    // The value comes from another surface field through a stored
                                    // procedure keyed by this field id and item id, and the typed
                                    // text is ignored.
                                    if (actionType == (int)pNums.SurfaceActionType.Arithmetic && action == surfLookUpFieldAction.recId) //look up value from other space field
                                    {
                                        List<oDynamicParam> parms = new List<oDynamicParam>();
                                        oDynamicParam p = new oDynamicParam();
                                        p.paramDisplayName = "surfaceFieldId";
                                        p.paramObject = surfFldId;
                                        parms.Add(p);
                                        oDynamicParam p2 = new oDynamicParam();
                                        p2.paramDisplayName = "surfaceItemId";
                                        p2.paramObject = itemId;
                                        parms.Add(p2);

                                        DataTable dtLookUp = xData.GetTypedTableByProc("recId", typeof(oSurfaceFieldData), "sp_GetSurfaceActionLookupFieldValue", parms, "pal_", false);

                                        if (dtLookUp != null && dtLookUp.Rows.Count > 0)
                                        {
                                            // Only the first cell of the first returned row is
                                            // used. No rows clears both the box and the stored
                                            // value.
                                            txtInput.Text = dtLookUp.Rows[0][0].ToString(); //should only be one row/one column returned
                                            oData.surfaceFieldValueChar = txtInput.Text;
                                        }
                                        else
                                        {
                                            txtInput.Text = "";
                                            oData.surfaceFieldValueChar = "";
                                        }
                                    }
                                    else
                                    {
                                        // The typed text is stored as entered; the labels below
                                        // are HTML-encoded, but the stored value is not.
                                        oData.surfaceFieldValueChar = txtInput.Text;

                                        //STUD-1--
                                        if (handler.ReturnSetup(false).code == "STUD-1" && isChildSurface && SurfaceApp != null && SurfaceApp.name.Contains("PrimaryCaregivers") && parentSurfaceItemId != 0 && surfaceFieldDisplay == "Type of Income")
                                        {
                                            // Under "STUD-1" the text of the "Type of Income"
                                            // field is remembered as the dt column name that a
                                            // later "Post Interview" currency field in this row
                                            // reads from.
                                            src1FieldName = oData.surfaceFieldValueChar;
                                        }
                                    }

                                    // Both labels show the encoded stored text, so a looked-up
                                    // value is shown the same way as a typed one.
                                    lblItem.Text = HttpUtility.HtmlEncode(oData.surfaceFieldValueChar);
                                    lblSort.Text = HttpUtility.HtmlEncode(oData.surfaceFieldValueChar);
                                }

                                break;
                            case pNums.FieldType.NumberTextbox:

                                // The ParentSurfaceItemId field takes its value from the method
                                // argument, not from a control, which links the child row to its
                                // parent.
                                if (surfaceFieldName == "ParentSurfaceItemId")
                                {
                                    oData.surfaceFieldValueNum = parentSurfaceItemId;
                                }
                                else
                                {
                                    TextBox txtNumberInput = (TextBox)item.FindControl(surfaceFieldName);
                                    if (txtNumberInput != null)
                                    {
                                        txtNumberInput.AddCssClass("noShow");
                                        int intVal = 0;
                                        // Non-numeric input is stored as 0 rather than rejected.
                                        Int32.TryParse(txtNumberInput.Text, out intVal);
                                        oData.surfaceFieldValueNum = intVal;
                                        lblItem.Text = oData.surfaceFieldValueNum.ToString();
                                        lblSort.Text = oData.surfaceFieldValueNum.ToString();
                                    }
                                }

                                break;
                            case pNums.FieldType.CurrencyTextbox:
                                TextBox txtCurrencyTxt = (TextBox)item.FindControl(surfaceFieldName);
                                if (txtCurrencyTxt != null)
                                {
                                    //STUD-1--
                                    if (handler.ReturnSetup(false).code == "STUD-1" && isChildSurface && SurfaceApp != null && SurfaceApp.name.Contains("PrimaryCaregivers") && parentSurfaceItemId != 0 && surfaceFieldDisplay.Contains("Post Interview"))
                                    {
                                        // Uses the procedure's column named by the remembered
                                        // income type when it exists. For example, if "Type of
                                        // Income" was "Salary" and dt has a Salary column holding
                                        // 1200, the field stores 1200. Otherwise it falls back to
                                        // this row's pre-interview amount.
                                        if (src1FieldName != string.Empty && dt.Rows.Count>0 && dt.Columns[src1FieldName] != null)
                                        {
                                            decimal dec2 = 0;
                                            decimal.TryParse(dt.Rows[0][src1FieldName].ToString(), out dec2);
                                            oData.surfaceFieldValueDecimal = dec2;
                                        }
                                        else
                                            oData.surfaceFieldValueDecimal = preIntTotalMonthlyIcome;
                                    }
                                    else
                                    {
                                        // Outside the "STUD-1" case the typed amount is parsed,
                                        // and invalid text becomes 0.
                                        decimal dec = 0;
                                        decimal.TryParse(txtCurrencyTxt.Text, out dec);
                                        oData.surfaceFieldValueDecimal = dec;
                                    }
                                    txtCurrencyTxt.AddCssClass("noShow");
                                    // Both labels show the amount through the shared decimal
                                    // formatter, so what is shown may differ in format from the
                                    // raw text typed.
                                    lblItem.Text = utils.returnFormattedDecimal(Convert.ToString(oData.surfaceFieldValueDecimal), false);
                                    lblSort.Text = utils.returnFormattedDecimal(Convert.ToString(oData.surfaceFieldValueDecimal), false);

                                    //STUD-1--
                                    if (handler.ReturnSetup(false).code == "STUD-1" && isChildSurface && SurfaceApp != null && SurfaceApp.name.Contains("PrimaryCaregivers") && parentSurfaceItemId != 0 && surfaceFieldDisplay.Contains("Pre-Interview"))
                                    {
                                        // Keeps this row's "Pre-Interview" amount so that a "Post
                                        // Interview" field processed after it can fall back to it.
                                        preIntTotalMonthlyIcome = oData.surfaceFieldValueDecimal;
                                    }
                                }

                                break;
                            // Dropdown lookup: it is hidden and its selected item text is shown in
                            // the labels.
                            case pNums.FieldType.LookupWCookies:
                                DropDownList drpLookup = (DropDownList)item.FindControl(surfaceFieldName);
                                if (drpLookup != null)
                                {
                                    drpLookup.AddCssClass("noShow");
                                    int lookUpValue = 0;
                                    Int32.TryParse(drpLookup.SelectedValue, out lookUpValue);
                                    // Only a positive selection replaces the lookup id, so a 0 or
                                    // non-numeric placeholder selection keeps the stored id.
                                    if (lookUpValue > 0) oData.surfaceFieldLookupID = lookUpValue;
                                    lblItem.Text = HttpUtility.HtmlEncode(drpLookup.SelectedItem.Text);
                                    lblSort.Text = HttpUtility.HtmlEncode(drpLookup.SelectedItem.Text);
                                }

                                break;

                            // Multi-select list. The selected values are stored as one
                            // comma-joined string, and their texts are shown in the labels.
                            case pNums.FieldType.MultipleSelectQueryOptionListBox:

                                ListBox mlsOptionsList = (ListBox)item.FindControl(surfaceFieldName);
                                if (mlsOptionsList != null)
                                {
                                    string itemValues = string.Empty;
                                    string itemText = string.Empty;

                                    // For example, selecting items with values 3 and 7 and texts A
                                    // and B stores "3,7" and shows "A; B". With no selection both
                                    // become empty.
                                    foreach (ListItem newItem in mlsOptionsList.Items)
                                    {
                                        if (newItem.Selected)
                                        {
                                            if (itemValues == string.Empty)
                                            {
                                                itemValues = newItem.Value.ToString();
                                                itemText = newItem.Text.ToString();
                                            }
                                            else
                                            {
                                                itemValues = itemValues + "," + newItem.Value;
                                                itemText = itemText + "; " + newItem.Text.ToString();
                                            }
                                        }
                                    }
                                    // Hidden with Visible, unlike the other inputs, which use the
                                    // "noShow" class.
                                    mlsOptionsList.Visible = false;
                                    oData.surfaceFieldValueChar = itemValues;
                                    lblItem.Text = HttpUtility.HtmlEncode(itemText);
                                    lblSort.Text = HttpUtility.HtmlEncode(itemText);
                                }

                                break;
                            // Masked date input. Empty text leaves the stored date and the labels
                            // unchanged.
                            case pNums.FieldType.MaskControlDate:
                                TextBox txtMaskControlDate = (TextBox)item.FindControl(surfaceFieldName);
                                if (txtMaskControlDate != null)
                                {
                                    txtMaskControlDate.AddCssClass("noShow");
                                    if (txtMaskControlDate.Text != string.Empty)
                                    {
                                        // Date type 3 appends "/01/01" before parsing, so "2020"
                                        // is parsed as "2020/01/01". Other types parse the text as
                                        // entered.
                                        if (dateTypeId == 3)
                                            oData.surfaceFieldValueDate = utils.formatStringToDate(txtMaskControlDate.Text + "/01/01");
                                        else
                                            oData.surfaceFieldValueDate = utils.formatStringToDate(txtMaskControlDate.Text);
                                        // The labels always use day/month/year, whatever the input
                                        // format.
                                        lblItem.Text = oData.surfaceFieldValueDate.ToString("dd/MM/yyyy");
                                        lblSort.Text = oData.surfaceFieldValueDate.ToString("dd/MM/yyyy");
                                    }
                                }

                                break;

                            // Checkbox fields may be rendered as either a server CheckBox or an
                            // HtmlInputCheckBox, so the control's runtime type name picks the
                            // branch.
                            case pNums.FieldType.Checkbox:
                                // The lookup is dereferenced directly, so a missing control throws
                                // here and ends in the catch block.
                                if (item.FindControl(surfaceFieldName).GetType().Name == "CheckBox")
                                {
                                    CheckBox chkInput = (CheckBox)item.FindControl(surfaceFieldName);
                                    // A second, read-only checkbox named with the "lblchk" prefix
                                    // mirrors the value in read mode in place of a text label.
                                    CheckBox chkLabel = (CheckBox)item.FindControl("lblchk" + surfaceFieldName);
                                    if (chkInput != null && chkLabel != null)
                                    {
                                        chkInput.AddCssClass("noShow");
                                        chkLabel.RemoveCssClass("noShow");
                                        oData.surfaceFieldValueBool = chkInput.Checked;
                                        chkLabel.Checked = chkInput.Checked;

                                        // Sort label gets Yes or No so the column can be sorted.
                                        if (oData.surfaceFieldValueBool) lblSort.Text = "Yes";
                                        else lblSort.Text = "No";
                                    }
                                }
                                else if (item.FindControl(surfaceFieldName).GetType().Name == "HtmlInputCheckBox")
                                {
                                    HtmlInputCheckBox chkInput = (HtmlInputCheckBox)item.FindControl(surfaceFieldName);
                                    HtmlInputCheckBox chkLabel = (HtmlInputCheckBox)item.FindControl("lblchk" + surfaceFieldName);
                                    if (chkInput != null && chkLabel != null)
                                    {
                                        // HTML controls have no CSS class helpers, so the class
                                        // attribute is set or removed directly to hide the input
                                        // and show the mirror.
                                        chkInput.Attributes.Add("class", "noShow");
                                        chkLabel.Attributes.Remove("class");
                                        oData.surfaceFieldValueBool = chkInput.Checked;
                                        chkLabel.Checked = chkInput.Checked;

                                        if (oData.surfaceFieldValueBool) lblSort.Text = "Yes";
                                        else lblSort.Text = "No";
                                    }
                                }
                                break;

                            // Editor text is stored as posted and shown HTML-encoded in the
                            // labels.
                            case pNums.FieldType.HtmlEditor_WithPlugInButtons:
                                TextBox editableText = (TextBox)item.FindControl(surfaceFieldName);
                                if (editableText != null)
                                {
                                    editableText.AddCssClass("noShow");
                                    oData.surfaceFieldValueChar = editableText.Text;
                                    lblItem.Text = HttpUtility.HtmlEncode(oData.surfaceFieldValueChar);
                                    lblSort.Text = HttpUtility.HtmlEncode(oData.surfaceFieldValueChar);
                                }

                                break;
                            // These field types store nothing here, so oData keeps its copied or
                            // empty values and is still saved.
                            case pNums.FieldType.MultipleSelectQueryCheckboxes:
                                //do nothing
                                break;
                            case pNums.FieldType.NextPagingButton:
                                //do nothing
                                break;
                            case pNums.FieldType.ConfirmPassword:
                                //do nothing
                                break;
                            case pNums.FieldType.MultipleSelectCheckboxes:
                                //do nothing
                                break;
                            // Lookup-view fields store a value computed by the field's action, or
                            // failing that the typed value.
                            case pNums.FieldType.InputControlLookupView:
                                // Cleared first, so on an update the old text value never survives
                                // unless a branch sets it again.
                                oData.surfaceFieldValueChar = "";
                                TextBox txtLookUp = (TextBox)item.FindControl(surfaceFieldName);
                                if (txtLookUp != null)
                                {
                                    // Divide action: the field named by actionSource is the
                                    // dividend, and the field id in actionValue is the divisor.
                                    // Both are read from this row's controls.
                                    if (actionType == (int)pNums.SurfaceActionType.Arithmetic && action == divAction.recId)
                                    {
                                        decimal? dmlLookUpValue1 = null;
                                        decimal? dmlLookUpValue2 = null;
                                        bool isDecimal = false;
                                        int src2FieldId = 0;
                                        // A non-numeric actionValue leaves src2FieldId at 0, which
                                        // the query below excludes, so no divisor is found and the
                                        // result is empty.
                                        Int32.TryParse(actionValue, out src2FieldId);
                                        decimal dml;

                                        // && binds tighter than ||, so this matches the source
                                        // field, or the second field only when its id is positive.
                                        var actionFields = from fld in fields
                                                           where (fld.Field<int>("recId").Equals(actionSource) ||
                                                           fld.Field<int>("recId").Equals(src2FieldId) && src2FieldId > 0)
                                                           select fld;

                                        foreach (DataRow actionFld in actionFields.ToList())
                                        {
                                            int srcFldId = Int32.Parse(actionFld["recId"].ToString());
                                            int srcFldTypeId = Int32.Parse(actionFld["surfaceFieldTypeId"].ToString());
                                            string surfFldName = actionFld["surfaceFieldName"].ToString();

                                            // The dividend is read only from text, number or
                                            // currency inputs, and text that does not parse leaves
                                            // it null.
                                            if (srcFldId == actionSource)
                                            {
                                                pNums.FieldType sourceFieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), srcFldTypeId);
                                                switch (sourceFieldType)
                                                {
                                                    case pNums.FieldType.InputControl:
                                                        TextBox srcTxt1 = (TextBox)item.FindControl(surfFldName);
                                                        if (srcTxt1 != null)
                                                        {
                                                            if (decimal.TryParse(srcTxt1.Text, out dml)) dmlLookUpValue1 = dml;
                                                        }
                                                        break;
                                                    case pNums.FieldType.NumberTextbox:
                                                    case pNums.FieldType.CurrencyTextbox:
                                                        TextBox srcTxt2 = (TextBox)item.FindControl(surfFldName);
                                                        if (srcTxt2 != null)
                                                        {
                                                            if (decimal.TryParse(srcTxt2.Text, out dml)) dmlLookUpValue1 = dml;
                                                        }
                                                        break;
                                                }
                                                // A currency dividend makes the quotient use the
                                                // decimal formatter; otherwise it is rounded to a
                                                // whole number.
                                                if (srcFldTypeId == (int)pNums.FieldType.CurrencyTextbox) isDecimal = true;
                                            }
                                            else if (srcFldId == src2FieldId)
                                            {
                                                // The divisor is read the same way from the second
                                                // field's control.
                                                pNums.FieldType sourceFieldType2 = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), srcFldTypeId);
                                                switch (sourceFieldType2)
                                                {
                                                    case pNums.FieldType.InputControl:
                                                        TextBox srcTxt3 = (TextBox)item.FindControl(surfFldName);
                                                        if (srcTxt3 != null)
                                                        {
                                                            if (decimal.TryParse(srcTxt3.Text, out dml)) dmlLookUpValue2 = dml;
                                                        }
                                                        break;
                                                    case pNums.FieldType.NumberTextbox:
                                                    case pNums.FieldType.CurrencyTextbox:
                                                        TextBox srcTxt4 = (TextBox)item.FindControl(surfFldName);
                                                        if (srcTxt4 != null)
                                                        {
                                                            if (decimal.TryParse(srcTxt4.Text, out dml)) dmlLookUpValue2 = dml;
                                                        }
                                                        break;
                                                }
                                            }
                                        }

                                        // Both operands must parse and the divisor must be
                                        // non-zero; otherwise the stored text is empty.
                                        if (dmlLookUpValue1 != null && dmlLookUpValue2 != null && dmlLookUpValue2 != 0)
                                        {
                                            // For example, 150 / 4 = 37.5. With a currency source
                                            // it is formatted; otherwise Math.Round rounds halves
                                            // to even, giving 38, while 10 / 4 = 2.5 gives 2.
                                            if (isDecimal) oData.surfaceFieldValueChar = utils.returnFormattedDecimal(((dmlLookUpValue1 / dmlLookUpValue2)).ToString(), false);
                                            else oData.surfaceFieldValueChar = (Math.Round(((Decimal)dmlLookUpValue1 / (Decimal)dmlLookUpValue2), 0)).ToString();
                                        }
                                        else
                                        {
                                            oData.surfaceFieldValueChar = "";
                                        }
                                    }
                                    else if (actionType == (int)pNums.SurfaceActionType.Arithmetic && action == surfLookUpAction.recId)
                                    {
                                        // Lookup action: one number is read from the source
                                        // field's text box and handed to CalculateLookup together
                                        // with this field's definition.
                                        decimal dmlLookUpValue = 0;
                                        bool wasConvertOK = false;

                                        var actionFields = from fld in fields
                                                           where (fld.Field<int>("recId").Equals(actionSource))
                                                           select fld;

                                        foreach (DataRow actionFld in actionFields.ToList())
                                        {
                                            string surfFldName = actionFld["surfaceFieldName"].ToString();
                                            TextBox srcTxt1 = (TextBox)item.FindControl(surfFldName);
                                            if (srcTxt1 != null)
                                            {
                                                wasConvertOK = decimal.TryParse(srcTxt1.Text, out dmlLookUpValue);
                                            }
                                            // Only the first matching source field is read.
                                            break;
                                        }

                                        if (wasConvertOK)
                                        {
                                            // The lookup result is stored as text only when the
                                            // source text parsed; otherwise the value stays empty.
                                            oData.surfaceFieldValueChar = CalculateLookup(grdFld, dmlLookUpValue);
                                        }
                                    }
                                    else if (actionType == (int)pNums.SurfaceActionType.Aggregation && action == aggrSumAction.recId) //use sum
                                    {
                                        int fkFieldId = 0;
                                        // Sum action: actionValue must parse as a field id. The
                                        // aggregation sum over actionSource for this item is
                                        // stored as a decimal, and the text value stays empty.
                                        if (Int32.TryParse(actionValue, out fkFieldId)) oData.surfaceFieldValueDecimal = xData.GetSurfaceAggregationSum(fkFieldId, actionSource, itemId, false);
                                    }
                                    else
                                    {
                                        // With no matching action, numeric text is stored as a
                                        // decimal and any other text is stored as text, never
                                        // both.
                                        decimal dmlValue = 0;
                                        if (decimal.TryParse(txtLookUp.Text, out dmlValue))
                                        {
                                            oData.surfaceFieldValueDecimal = dmlValue;
                                        }
                                        else
                                        {
                                            oData.surfaceFieldValueChar = txtLookUp.Text;
                                        }

                                        // This action type also keeps the raw typed text in the
                                        // session under "surfaceCodeUsed".
                                        if (actionType == (int)pNums.SurfaceActionType.StoreValueInCookie)
                                        {
                                            Session["surfaceCodeUsed"] = txtLookUp.Text;
                                        }
                                    }
                                }
                                break;
                            // Yes/no dropdown with an optional reason box. The reason container is
                            // hidden, the lookup id is stored as above, and the shown text depends
                            // on the reason box.
                            case pNums.FieldType.MultipleSelectCheckboxesWithReasons:
                                HtmlGenericControl divReason = (HtmlGenericControl)item.FindControl("div" + surfaceFieldName);
                                DropDownList drpYesNo = (DropDownList)item.FindControl(surfaceFieldName);
                                TextBox txtReason = (TextBox)item.FindControl("reason" + surfaceFieldName);
                                if (drpYesNo != null && divReason != null)
                                {
                                    // The class attribute is set directly because this is a
                                    // generic HTML control.
                                    divReason.Attributes.Add("class", "noShow");
                                    int lookUpValue = 0;
                                    Int32.TryParse(drpYesNo.SelectedValue, out lookUpValue);
                                    if (lookUpValue > 0) oData.surfaceFieldLookupID = lookUpValue;

                                    // An enabled reason box means its text is stored and shown.
                                    // Otherwise the dropdown's text is shown and the stored text
                                    // is cleared.
                                    if (txtReason != null && txtReason.Enabled)
                                    {
                                        lblItem.Text = HttpUtility.HtmlEncode(txtReason.Text);
                                        lblSort.Text = HttpUtility.HtmlEncode(txtReason.Text);

                                        oData.surfaceFieldValueChar = txtReason.Text;
                                    }
                                    else
                                    {
                                        lblItem.Text = HttpUtility.HtmlEncode(drpYesNo.SelectedItem.Text);
                                        lblSort.Text = HttpUtility.HtmlEncode(drpYesNo.SelectedItem.Text);

                                        oData.surfaceFieldValueChar = string.Empty;
                                    }
                                }
                                break;
                        }

                        //save to the grid
                        if(oData.recId == 0)
                            newRows.Add(oData);
                        else
                            existingRows.Add(oData);
                    }

                    // New records for this row are inserted in one batch call. Rows with nothing
                    // to save skip the call.
                    if(newRows.Count>0)
                        xData.SaveTypedCollection("recId", typeof(oSurfaceFieldData), newRows, "pal_", false);

                    // Records copied from stored data keep their recId and are updated in one
                    // batch call.
                    if(existingRows.Count>0)
                        xData.UpdateTypedCollection("recId", typeof(oSurfaceFieldData), existingRows, "pal_", false);


                    // After the values are written, the item is refreshed in the query table so
                    // that searches and lists reflect the saved row.
                    xData.SaveSurfaceItemToQueryTable(surfaceId, itemId, false, false);
                }
            }

        }
        catch (Exception ex)
        {
            // Any failure in the save is logged with the session user and the method name, and the
            // rows already processed stay saved.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            // Passing false does not end the response at once, so the redirect is sent without
            // aborting the thread.
            Response.Redirect("/error", false);
        }
    }
}
