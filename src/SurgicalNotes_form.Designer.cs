using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    private void SaveFieldPositions()
    { 
        try
        {   

            if (SurfaceApp != null)
            {
                
                int surfaceId = SurfaceApp.recId;

                int labelCount = 0;
                int panelCount = 0;
                int otherCount = 0;

                ArrayList modFields = new ArrayList();

                foreach (Control ctrl in pnlSurfaceForm.Controls)
                {

                    if (ctrl.ID != null)
                    {
                        ArrayList af = new ArrayList();

                        // set sequence   
                        string sFieldName = string.Empty;

                        int seq = 0;
                        // Labels ("li_f"), panels ("divf") and other controls each keep their own
                        // counter. A field's sequence is its 1-based position among controls of
                        // the same kind, in the order of pnlSurfaceForm.Controls. For example, the
                        // third "divf" control gets sequence 3 no matter how many labels come
                        // before it.
                        if (ctrl.ID.StartsWith("li_f"))
                        {
                            labelCount++;
                            sFieldName = ctrl.ID.Replace("li_f", "");
                            seq = labelCount;
                        }
                        else if (ctrl.ID.StartsWith("divf"))
                        {
                            panelCount++;
                            sFieldName = ctrl.ID.Replace("divf", "");
                            seq = panelCount;

                        }
                        else if (!ctrl.ID.StartsWith("val") && !ctrl.ID.StartsWith("lnk") && !ctrl.ID.StartsWith("up") && !ctrl.ID.StartsWith("req") && !ctrl.ID.StartsWith("pnl") && !ctrl.ID.StartsWith("lbl")) 
                        {

                            otherCount++;
                            sFieldName = ctrl.ID;
                            seq = otherCount;

                        }

                        if (surfaceId > 0 && sFieldName != string.Empty)
                        {
                            // The criteria lists are paired by position: surfaceId goes with
                            // surfaceId and surfaceFieldName goes with the field name. Only the
                            // first matching record gets the sequence, because of the break below.
                            af = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldName", surfaceId + "," + sFieldName);

                            foreach (oSurfaceField field in af)
                            {
                                field.sequence = seq;
                                modFields.Add(field);
                                break;
                            }

                        }

                    }// not null



                }

                if (modFields.Count > 0)
                {
                    // All changed fields are written in one call. The success message appears only
                    // when that call returns true; any other result leaves the page unchanged.
                    if (xData.UpdateTypedCollection("recId", typeof(oSurfaceField), modFields))
                    {
                        pnlResult.Visible = true;
                        lblResult.Text = "Layout was saved successfully.";
                        upSurface.Update();

                    }

                }

            }
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            // Passing false stops the redirect from ending the response with a thread abort. Code
            // after the catch still runs, which is why each method catches and redirects on its
            // own.
            Response.Redirect("/error",false);
        }

    }

    private void BindFieldTypes()
    {
        try
        {
            // ToggleFieldTypes runs after binding because it reads the selected type to decide
            // which options to show.
            DataTable dt = xData.GetTypedByCriteriaSpecificTable("recId",typeof(oSurfaceFieldType),"isActive","1","recId");
            ddFieldTypes.DataSource = dt;
            ddFieldTypes.DataTextField = "surfaceFieldType";
            ddFieldTypes.DataValueField = "recId";
            ddFieldTypes.DataBind();
            this.ToggleFieldTypes();
        }
        catch (Exception e_x)
        {

            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }
    }

    private void BindParentFields()
    {
        oSurface _Surface = new oSurface();
        try
        {

            if (SurfaceApp != null)
            {
                _Surface = SurfaceApp;

                // Only the selected type id 2 lists fields of type 1 as parents. Every other type
                // lists fields of type 2. For example, with type 7 selected, the parent list holds
                // this surface's type 2 fields in sequence order.
                int fieldTypeId = 2;

                if (int.Parse(ddFieldTypes.SelectedValue) == 2)
                    fieldTypeId = 1;

                DataTable dtParentFields = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId", _Surface.recId.ToString()+","+fieldTypeId.ToString(), "sequence");

                ddParentFields.DataSource = dtParentFields;
                ddParentFields.DataTextField = "surfaceFieldDisplay";
                ddParentFields.DataValueField = "recId";
                ddParentFields.DataBind();
                // The "None" item with value "0" is inserted after DataBind because binding
                // replaces the items. Saving reads "0" as no parent.
                ddParentFields.Items.Insert(0, new ListItem("None", "0"));


            }

        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }

    }

    private void BindLookupCategories()
    {
        try
        {
            DataTable dt = xData.GetTypedByCriteriaSpecificTable("recId",typeof(oSurfaceLookupCategory),"isActive","1","lookupCategory");
            ddLookupCategory.DataSource = dt;
            ddLookupCategory.DataValueField = "recId";
            ddLookupCategory.DataTextField = "lookupCategory";
            ddLookupCategory.DataBind();
            ddLookupCategory.Items.Insert(0, new ListItem("select...", "0"));



            DataTable dtPicklists = xData.GetTypedByCriteriaSpecificTable("recId",typeof(oModule),"isActive,isPicklist","1,1","module");

            foreach (DataRow dr in dtPicklists.Rows)
            {
                // The item value is the module's objectName, not its recId. relationalObject is
                // saved and matched by that name.
                ddModuleLookup.Items.Add(new ListItem(dr["module"].ToString(),dr["objectName"].ToString()));
            }
            
            

            // The "0" placeholder goes first, so SelectedIndex > 0 means a real module was chosen.
            ddModuleLookup.Items.Insert(0, new ListItem("select...", "0"));
            

        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }

    }

    private void BindActionTypes()
    {
        try
        {
            DataTable dtActionTypes = xData.GetTypedByCriteriaSpecificTable("recId",typeof(oSurfaceActionType),"isActive","1","recId");
            ddActionTypes.DataSource = dtActionTypes;
            ddActionTypes.DataTextField = "actionType";
            ddActionTypes.DataValueField = "recId";
            ddActionTypes.DataBind();
            ddActionTypes.Items.Insert(0, new ListItem("select...", "0"));
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["admin"]);
            Response.Redirect("/error",false);
        }
    }

    private void BindActions(string actionTypeId)
    {
        try
        {
            // actionTypeId is joined to "1," so it pairs with actionType in the criteria list.
            DataTable dtActions = xData.GetTypedByCriteriaSpecificTable("recId",typeof(oSurfaceAction),"isActive,actionType","1,"+actionTypeId,"recId");
            ddActions.DataSource = dtActions;
            ddActions.DataTextField = "action";
            ddActions.DataValueField = "recId";
            ddActions.DataBind();
            ddActions.Items.Insert(0, new ListItem("select...", "0"));
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["admin"]);
            Response.Redirect("/error",false);
        }

    }

    private void BindActionSource(string fieldTypeIds)
    {
        try
        {
            // The field type ids follow the "~()" marker in the value list. Several ids are joined
            // with "|".
            DataTable dtActionSources = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "isActive,surfaceFieldTypeId", "1,~()" + fieldTypeIds,"recId");
            ddActionSource.DataSource = dtActionSources;
            ddActionSource.DataTextField = "surfaceFieldDisplay";
            ddActionSource.DataValueField = "recId";
            ddActionSource.DataBind();
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["admin"]);
            Response.Redirect("/error",false);
        }

    }
    private void BindSequence()
    {
        try
        {
            // This gives sequence choices 0 to 49, each with the same text and value.
            for (int i = 0; i < 50; i++)
            {
                ddSequence.Items.Add(new ListItem(i.ToString(),i.ToString()));
            }

        }
        catch (Exception e_x)
        {
            exception.HandleException("Content:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x,0);
            Response.Redirect("/error",false);
        }
    }


    private void PopulateFieldFormValues(ref oSurfaceField _SurfaceField)
    {
        try
        {
            chkActiveField.Checked = _SurfaceField.isActive;
            chkGridActive.Checked = _SurfaceField.isGrid;
            chkFilter.Checked = _SurfaceField.isFilter;
            chkRequired.Checked = _SurfaceField.required;
            chkIsAutoPostback.Checked = _SurfaceField.isAutoPostback;
            chkHiddenField.Checked = _SurfaceField.isHidden;
            chkHiddenWizzard.Checked = _SurfaceField.isHiddenFromWizzard;
            chkReadOnlyField.Checked = _SurfaceField.isReadOnly;
            chkUnique.Checked = _SurfaceField.isUnique;
            chkDefaultCurrent.Checked = _SurfaceField.defaultToCurrent;
            txtLength.Value = _SurfaceField.length.ToString();
            txtDisplay.Value = _SurfaceField.surfaceFieldDisplay;
            txtPlaceholder.Value = _SurfaceField.placeholder;
            // The field type must be set before BindParentFields, because the parent list depends
            // on the selected type. The stored parentId is selected only after that rebind.
            if (ddFieldTypes.Items.FindByValue(_SurfaceField.surfaceFieldTypeId.ToString()) != null)
                ddFieldTypes.SelectedValue = _SurfaceField.surfaceFieldTypeId.ToString();
            this.BindParentFields();
            // The sequence dropdown selects the item matching the stored sequence, when it is listed.
            if (ddSequence.Items.FindByValue(_SurfaceField.sequence.ToString()) != null)
                ddSequence.SelectedValue = _SurfaceField.sequence.ToString();

            if (ddLookupCategory.Items.FindByValue(_SurfaceField.lookupCategory.ToString())!=null)
                ddLookupCategory.SelectedValue = _SurfaceField.lookupCategory.ToString();
            if (_SurfaceField.relationalObject.ToString().Length > 0 && ddModuleLookup.Items.FindByValue(_SurfaceField.relationalObject.ToString())!=null)
                ddModuleLookup.SelectedValue = _SurfaceField.relationalObject.ToString();
            if (_SurfaceField.parentId > 0)
                ddParentFields.SelectedValue = _SurfaceField.parentId.ToString();

            if (ddSurfaceApps.Items.FindByValue(_SurfaceField.relationalSurface) != null)
            {
                if (ddSurfaceApps.Items.FindByValue(_SurfaceField.relationalSurface) != null)
                    ddSurfaceApps.SelectedValue = _SurfaceField.relationalSurface;
                // The related surface's fields must be bound before relationalFields is selected
                // further down, or the stored field id is not in the list.
                this.BindSurfaceAppFields(_SurfaceField.relationalSurface);

            }
            else
            {
                ddSurfaceApps.SelectedValue = "0"; 
            }

            // bind the other controls
            if (ddSurfaceAppFields.Items.FindByValue(_SurfaceField.relationalFields) != null)
                ddSurfaceAppFields.SelectedValue = _SurfaceField.relationalFields;
            else
                ddSurfaceAppFields.SelectedValue = "0";

            // contentId is shared. Type 18 shows it in ddContent and type 24 shows it in
            // ddComposite, and for composites it holds a canvasId.
            if (_SurfaceField.contentId !=0)
            {
                if (_SurfaceField.surfaceFieldTypeId == 18)
                    ddContent.SelectedValue = _SurfaceField.contentId.ToString();
                if (_SurfaceField.surfaceFieldTypeId == 24)
                    ddComposite.SelectedValue = _SurfaceField.contentId.ToString();
            }

            // support dependent fields
            chkIsControlled.Checked = _SurfaceField.isControlled;

            // The controlled value box is shown only while the field is controlled.
            if (chkIsControlled.Checked)
            {
                controlledValue.Visible = true;
            }
            else
                controlledValue.Visible = false;
            txtControlledValue.Value = _SurfaceField.controlledValue;
            txtControlText.Value = _SurfaceField.controlText;

           
            if (ddActionTypes.Items.FindByValue(_SurfaceField.actionType.ToString())!=null)
            {
                ddActionTypes.SelectedValue = _SurfaceField.actionType.ToString();
                // Actions are bound for the stored action type before the stored action is
                // selected, because ddActions holds only the actions of one type.
                this.BindActions(_SurfaceField.actionType.ToString());
                actionGroup.Visible = true; 

                if (ddActions.Items.FindByValue(_SurfaceField.action.ToString()) != null)
                {
                    ddActions.SelectedValue = _SurfaceField.action.ToString();
                    string sAction = ddActions.SelectedItem.Text;
                    // The action source list is chosen by the action's display text, so renaming
                    // an action record changes which branch runs. Copy lists fields of the field's
                    // own type. Age passes two type ids joined with "|". Any other text leaves
                    // ddActionSource as it was.
                    switch (sAction)
                    {
                        case "Copy":
                            string ft = ddFieldTypes.SelectedValue;
                            this.BindActionSource(ft);
                            break;
                        case "VAT":
                            BindActionSource(((int)pNums.FieldType.numeric).ToString());
                            break;
                        case "Age":
                            BindActionSource(((int)pNums.FieldType.dateText).ToString()+"|"+((int)(pNums.FieldType.textBox)).ToString());
                            break;
                        case "Gender":
                            BindActionSource(((int)pNums.FieldType.textBox).ToString());
                            break;
                    }
                    actionSourceGroup.Visible = true; 

                    if (ddActionSource.Items.FindByValue(_SurfaceField.actionSource.ToString()) != null)
                    {
                        ddActionSource.SelectedValue = _SurfaceField.actionSource.ToString();
                    }

                }

                
            }

        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x,0);
            Response.Redirect("/error",false);
        }

    }

    private void SaveFieldFormValues(ref oSurfaceField _SurfaceField)
    {
        try
        {

            _SurfaceField.isActive = chkActiveField.Checked;
            _SurfaceField.isFilter = chkFilter.Checked;
            _SurfaceField.isGrid = chkGridActive.Checked;
            _SurfaceField.required = chkRequired.Checked;
            _SurfaceField.isAutoPostback = chkIsAutoPostback.Checked;
            _SurfaceField.isHidden = chkHiddenField.Checked;
            _SurfaceField.isHiddenFromWizzard = chkHiddenWizzard.Checked;
            _SurfaceField.isReadOnly = chkReadOnlyField.Checked;
            _SurfaceField.isUnique = chkUnique.Checked;

            int length = 0;
            // A failed TryParse leaves 0, so blank or non-numeric input saves as 0 and throws
            // nothing.
            int.TryParse(txtLength.Value, out length);
            _SurfaceField.length = length;

            int parentId = 0;
            int.TryParse(ddParentFields.SelectedValue, out parentId);
            _SurfaceField.parentId = parentId;


            int seq = 0;
            // The sequence is read from the item text. BindSequence gives each item the same text
            // and value, 0 to 49.
            int.TryParse(ddSequence.SelectedItem.Text, out seq);
            _SurfaceField.sequence = seq;

            _SurfaceField.surfaceFieldDisplay = txtDisplay.Value;
            _SurfaceField.placeholder = txtPlaceholder.Value;

            int fieldTypeId = 0;

            int.TryParse(ddFieldTypes.SelectedValue, out fieldTypeId);
            _SurfaceField.surfaceFieldTypeId = fieldTypeId;
            // add the name
            if (ddFieldTypes.SelectedValue != ((int)pNums.FieldType.sectionHeader).ToString() && ddFieldTypes.SelectedValue != ((int)pNums.FieldType.toggle).ToString())
            {
                if (ddFieldTypes.SelectedValue != ((int)pNums.FieldType.spacer).ToString())
                {
                    int incomingParentId = 0;
                    string value = string.Empty;
                    if (ddParentFields.SelectedValue != null)
                    {
                        incomingParentId = Int32.Parse(ddParentFields.SelectedValue);
                        foreach (oSurfaceField parentField in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", incomingParentId.ToString()))
                        {
                            // If several records match, the last one's display wins.
                            foreach (oSurfaceField surfaceFieldLabel in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", parentField.parentId.ToString()))
                            {
                                value = surfaceFieldLabel.surfaceFieldDisplay;
                            }
                        }
                    }

                    // surfaceFieldName joins three parts: the display of the chosen parent's own
                    // parent, the chosen parent's text, and this field's display. Each part goes
                    // through stripCharacters and then has its spaces removed. If no record
                    // matches the parent id, the first part is empty and the name starts with an
                    // underscore. With no parent chosen, the middle part is the text "None".
                    // SaveFieldPositions finds fields by matching this name against layout control
                    // IDs, so changing how the name is built changes which fields get reordered.
                    _SurfaceField.surfaceFieldName = utils.stripCharacters(value).Replace(" ","") + "_" + utils.stripCharacters(ddParentFields.SelectedItem.Text).Replace(" ", "") + "_" + utils.stripCharacters(txtDisplay.Value).Replace(" ", "");
                }
                else
                {
                    _SurfaceField.surfaceFieldName = utils.stripCharacters(ddParentFields.SelectedItem.Text).Replace(" ", "") + "_" + utils.stripCharacters(txtDisplay.Value).Replace(" ", "");
                }
            }
            else
            {
                _SurfaceField.surfaceFieldName = utils.stripCharacters(txtDisplay.Value).Replace(" ", "");
            }


            // lookup
            _SurfaceField.lookupCategory = Int32.Parse(ddLookupCategory.SelectedValue);
            // A picklist module is stored only when a real module is picked. Leaving "select..."
            // keeps the earlier relationalObject.
            if (ddModuleLookup.SelectedIndex > 0)
            {
                _SurfaceField.relationalObject = ddModuleLookup.SelectedValue;
            }

            // relational only
            string _SurfaceRelationalName = "";
            // relationalSurface is cleared for every type except the two relational ones, but
            // relationalFields is always saved from the dropdown.
            if (_SurfaceField.surfaceFieldTypeId == ((int)pNums.FieldType.relationalLookUp) || _SurfaceField.surfaceFieldTypeId == ((int)pNums.FieldType.relationalList))
                _SurfaceRelationalName = ddSurfaceApps.SelectedValue;
            _SurfaceField.relationalSurface = _SurfaceRelationalName;
            _SurfaceField.relationalFields = ddSurfaceAppFields.SelectedValue;

            // sub surface
            if (_SurfaceField.surfaceFieldTypeId == ((int)pNums.FieldType.subSurface))
            {
                int contentId = 0;
                int.TryParse(ddContent.SelectedValue, out contentId);
                _SurfaceField.contentId = contentId;

            }

            // date
            if (_SurfaceField.surfaceFieldTypeId == ((int)pNums.FieldType.dateText))
            {
                // The default-to-current flag is saved only for date fields; other types keep the
                // stored value.
                _SurfaceField.defaultToCurrent = chkDefaultCurrent.Checked;
            }

            // dependent fields
            if (_SurfaceField.surfaceFieldTypeId == ((int)pNums.FieldType.checkBox))
            {
                // Controlled settings are saved only for checkboxes; other types keep the stored
                // values.
                _SurfaceField.isControlled = chkIsControlled.Checked;
                _SurfaceField.controlledValue = txtControlledValue.Value;

            }

            // text lines 
            if (_SurfaceField.surfaceFieldTypeId == ((int)pNums.FieldType.text) || _SurfaceField.surfaceFieldTypeId == ((int)pNums.FieldType.html) || _SurfaceField.surfaceFieldTypeId == ((int)pNums.FieldType.displayText))
            {
                // Control text is saved only for text, html and display text types.
                _SurfaceField.controlText = txtControlText.Value;
            }

            // Composite
            if (_SurfaceField.surfaceFieldTypeId == ((int)pNums.FieldType.composite))
            {
                int compiId = 0;
                int.TryParse(ddComposite.SelectedValue, out compiId);
                _SurfaceField.contentId = compiId;

            }



            // add actions
            if (ddActionSource.SelectedValue != null && ddActionSource.SelectedValue != string.Empty)
                _SurfaceField.actionSource = Convert.ToInt32(ddActionSource.SelectedValue);
            if (ddActions.SelectedValue != null && ddActions.SelectedValue != string.Empty)
                _SurfaceField.action = Convert.ToInt32(ddActions.SelectedValue);
            if (ddActionTypes.SelectedValue != null && ddActionTypes.SelectedValue != string.Empty)
                _SurfaceField.actionType = Convert.ToInt32(ddActionTypes.SelectedValue);

        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, 0);
            Response.Redirect("/error",false);
        }

    }

    private void ToggleFieldTypes()
    {
        try
        {
            // hide the lookup group
            lookupGroup.Visible = false;
            moduleLookupGroup.Visible = false;

            validationGroup.Visible = true;
            lengthGroup.Visible = true;
            surfaceApp.Visible = false;
            surfaceAppFields.Visible = false;
            content.Visible = false;
            defaultDateCurrent.Visible = false;
            isControlled.Visible = false;

            controlledValue.Visible = false;
            controlText.Visible = false;

            isAutoPostback.Visible = false;

            parentGroup.Visible = true;

            // update the parents
            string saveParent = "0";
            if (ddParentFields.SelectedItem != null)
                saveParent = ddParentFields.SelectedItem.Value;

            this.BindParentFields();

            if (ddParentFields.Items.FindByValue(saveParent) != null)
                ddParentFields.Items.FindByValue(saveParent).Selected = true;

            chkGridActive.Visible = true;
            chkFilter.Visible = true;
            chkHiddenField.Visible = true;
            chkHiddenWizzard.Visible = false;
            chkReadOnlyField.Visible = true;

            placeholderGroup.Visible = false;

            compositeGroup.Visible = false;

            chkUnique.Visible = false;

            actionTypeGroup.Visible = true;

            // Index 0 is the "select..." placeholder. The action and action source groups appear
            // only for real choices, though section headers and spacers hide them again below.
            if (ddActionTypes.SelectedIndex > 0)
            {
                actionGroup.Visible = true;

                if (ddActions.SelectedIndex > 0)
                {
                    actionSourceGroup.Visible = true;
                }
            }

            // This throws if ddFieldTypes has no selected value, for example before it is bound.
            // The catch then sends the page to the error page.
            pNums.FieldType newFieldType = (pNums.FieldType)Enum.ToObject(typeof(pNums.FieldType), int.Parse(ddFieldTypes.SelectedValue));

            switch (newFieldType)
            {
                case pNums.FieldType.sectionHeader:
                    validationGroup.Visible = false;
                    lengthGroup.Visible = false;
                    chkGridActive.Visible = false;
                    chkFilter.Visible = false;
                    chkHiddenField.Visible = false;
                    chkReadOnlyField.Visible = true;
                    chkHiddenWizzard.Visible = true;
                    actionTypeGroup.Visible = false;
                    actionGroup.Visible = false;
                    actionSourceGroup.Visible = false;
                    break;
                case pNums.FieldType.spacer:
                    validationGroup.Visible = false;
                    lengthGroup.Visible = false;
                    chkGridActive.Visible = false;
                    chkFilter.Visible = false;
                    chkHiddenField.Visible = true;
                    chkReadOnlyField.Visible = false;
                    actionTypeGroup.Visible = false;
                    actionGroup.Visible = false;
                    actionSourceGroup.Visible = false;
                    break;
                case pNums.FieldType.textBox:
                    isAutoPostback.Visible = true;
                    placeholderGroup.Visible = true;
                    chkUnique.Visible = true;
                    break;
                case pNums.FieldType.checkBox:
                    isAutoPostback.Visible = true;
                    isControlled.Visible = true;
                    if (chkIsControlled.Checked)
                        controlledValue.Visible = true;
                    chkUnique.Visible = true;
                    break;
                case pNums.FieldType.numeric:
                    isAutoPostback.Visible = true;
                    break;
                // corporateList below sets the same options as dropDownList.
                case pNums.FieldType.dropDownList:
                    lookupGroup.Visible = true;
                    moduleLookupGroup.Visible = true;
                    lblLookupCat.Text = "Picklist Category";
                    lengthGroup.Visible = false;
                    isAutoPostback.Visible = true;
                    break;
                case pNums.FieldType.corporateList:
                    lookupGroup.Visible = true;
                    moduleLookupGroup.Visible = true;
                    lblLookupCat.Text = "Picklist Category";
                    lengthGroup.Visible = false;
                    isAutoPostback.Visible = true;
                    break;
                case pNums.FieldType.dateText:
                    isAutoPostback.Visible = true;
                    lengthGroup.Visible = false;
                    defaultDateCurrent.Visible = true;
                    break;
                case pNums.FieldType.html:
                    lengthGroup.Visible = false;
                    controlText.Visible = true;
                    isAutoPostback.Visible = true;
                    break;
                // Radio button and checkbox lists show the lookup category but not the module
                // picklist.
                case pNums.FieldType.radioButtonList:
                    isAutoPostback.Visible = true;
                    lookupGroup.Visible = true;
                    lblLookupCat.Text = "RadioButtonList Category";
                    lengthGroup.Visible = false;
                    // needs isAutoPostback is for Controlled Logic.  
                    break;
                case pNums.FieldType.text:
                    lengthGroup.Visible = false;
                    controlText.Visible = true;
                    validationGroup.Visible = false;
                    break;
                case pNums.FieldType.relationalList:
                    lengthGroup.Visible = false ;
                    surfaceApp.Visible = true;
                    validationGroup.Visible = false;
                    break;
                case pNums.FieldType.file:
                    lengthGroup.Visible = false;
                    break;
                case pNums.FieldType.relationalLookUp:
                    lengthGroup.Visible = false;
                    surfaceApp.Visible = true;
                    surfaceAppFields.Visible = true;
                    validationGroup.Visible = false;
                    break;
                case pNums.FieldType.calendar:
                    break;

                // supporting the display only 
                
                case pNums.FieldType.subSurface:
                    content.Visible = true;
                    lengthGroup.Visible = false;
                    validationGroup.Visible = false;
                    break;
                case pNums.FieldType.email:
                    lengthGroup.Visible = false;
                    break;
                case pNums.FieldType.barCode:
                    isAutoPostback.Visible = false;
                    placeholderGroup.Visible = true;
                    break;
                
                // more data manipulation
                case pNums.FieldType.dateOfBirth:
                    lengthGroup.Visible = false;
                    break;
                case pNums.FieldType.age:
                    lengthGroup.Visible = false;
                    break;
                case pNums.FieldType.displayText:
                    lengthGroup.Visible = false;
                    controlText.Visible = true;
                    break;
                case pNums.FieldType.composite:
                    lengthGroup.Visible = false;
                    compositeGroup.Visible = true;
                    break;
                case pNums.FieldType.checkBoxList:
                    isAutoPostback.Visible = true;
                    lookupGroup.Visible = true;
                    lblLookupCat.Text = "CheckboxList Category";
                    lengthGroup.Visible = false;
                    break;

                case pNums.FieldType.displayHref:
                    lengthGroup.Visible = false;
                    break;
            }

        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, 0);
            Response.Redirect("/error",false);
        }

    }
    private void BindSurfaceApps()
    {
        try
        {
            ArrayList surfapp = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "isActive", "1", "surface");
            ddSurfaceApps.DataSource = surfapp;
            ddSurfaceApps.DataTextField = "surface";
            // Surfaces are keyed by name, not recId. relationalSurface stores that name, and
            // BindSurfaceAppFields looks surfaces up by it.
            ddSurfaceApps.DataValueField = "name";
            ddSurfaceApps.DataBind();
            ddSurfaceApps.Items.Insert(0, new ListItem("Select Surface", "0"));
            ddSurfaceAppFields.Items.Insert(0, new ListItem("Select Surface Field", "0"));
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, 0);
            Response.Redirect("/error",false);
        }

    }
    private void BindSurfaceAppFields(string surfaceName)
    {
        try
        {
            // Each matching surface rebinds the list, so if several surfaces share a name, the
            // last one's fields remain. The placeholder is inserted after binding because DataBind
            // replaces the items.
            foreach (oSurface surf in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "name", surfaceName))
            {
                ArrayList Formfields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive", surf.recId + ",1");
                ddSurfaceAppFields.DataSource = Formfields;
                ddSurfaceAppFields.DataTextField = "surfaceFieldDisplay";
                ddSurfaceAppFields.DataValueField = "recId";
                ddSurfaceAppFields.DataBind();
            }
            ddSurfaceAppFields.Items.Insert(0, new ListItem("Select Surface Field", "0"));
        }
        catch (Exception e_x)
        {
            exception.HandleException("canvas:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }

    }
    private void BindContent()
    {
        try
        {
            ArrayList content = xData.GetTypedByCriteriaSpecific("recId", typeof(oContent), "isActive", "1","title");
            ddContent.DataSource = content;
            ddContent.DataTextField = "title";
            ddContent.DataValueField = "recId";
            ddContent.DataBind();
            ddContent.Items.Insert(0, new ListItem("Select Content", "0"));
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x,0);
            Response.Redirect("/error",false);
        }

    }
    private void BindComposite()
    {
        try
        {
            ArrayList composite = xData.GetTypedByCriteriaSpecific("recId", typeof(oComposite), "","","composite");
            ddComposite.DataSource = composite;
            ddComposite.DataTextField = "composite";
            // The composite value is its canvasId, and that is what SaveFieldFormValues stores in
            // contentId for composites.
            ddComposite.DataValueField = "canvasId";
            ddComposite.DataBind();
            ddComposite.Items.Insert(0, new ListItem("Select Composite", "0"));
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, 0);
            Response.Redirect("/error",false);
        }

    }



    protected void btnSavePositions_Click(object sender, EventArgs e)
    {
        try
        {
            // SaveFieldPositions handles its own errors. This catch covers anything thrown outside
            // it.
            this.SaveFieldPositions();
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }
    }
    protected void btnCloseField_Click(object sender, EventArgs e)
    {
        try
        {
            string surTitle = handler.GetRoutedData("canvas-title");

            // A child surface puts its parent item in "Inline" and its own item in "childInline".
            // A top-level surface puts its own item in "Inline".
            if (IsChildSurface)  
            {
                Session["Inline"] = ParentSurfaceItemId;
                Session["childInline"] = SurfaceAppItemId;
            }
            else
                Session["Inline"] = SurfaceAppItemId;

            // The return page is the routed canvas title.
            Response.Redirect("/pages/" + surTitle,false);

        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }
    }

    protected void btnClosePicklist_Click(object sender, EventArgs e)
    {
        try
        {

            this.BindLookupCategories();
            upSurfaceFields.Update();
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }
    }

    protected void btnCloseCategory_Click(object sender, EventArgs e)
    {
        try
        {

            // Categories are rebound before the update so the reopened modal and the form show the
            // current picklists.
            this.BindLookupCategories();
            upSurfaceFields.Update();
            // The modal id includes the surface name, so each surface opens its own picklist
            // modal. A null SurfaceApp throws here and ends at the error page.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myPicklistModal", "$('#modLoookups" + SurfaceApp.name + "').modal();", true);
            
        }
        catch (Exception e_x)
        {
            exception.HandleException("surfaceLookups",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }
    }

    protected void btnManagePicklists_Click(object sender, EventArgs e)
    {
        try
        {

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myPicklistModal", "$('#modLoookups" + SurfaceApp.name + "').modal();", true);

        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }
    }

    protected void btnLookCat_Click(object sender, EventArgs e)
    {
        try
        {

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myCatModal", "$('#modLookupCategories" + SurfaceApp.name + "').modal();", true);

        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }
    }

    protected void btnGrid_Click(object sender, EventArgs e)
    {
        try
        {
            if (SurfaceApp != null)
            {
                // The surface is put in session before the grid options modal opens.
                Session["surface"] = SurfaceApp;
                // trigger the modal
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myGridOptionsModal", "$('#modGridOptions" + SurfaceApp.name + "').modal();", true);
            }
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }
    }
    protected void btnCloseGridOptions_Click(object sender, EventArgs e)
    {
        try
        {
            // Only the fields panel is refreshed; nothing is saved here.
            upSurfaceFields.Update();
        }
        catch (Exception e_x)
        {
            exception.HandleException("surface:",System.Reflection.MethodBase.GetCurrentMethod().Name, e_x, Session["user"]);
            Response.Redirect("/error",false);
        }
    }



}
