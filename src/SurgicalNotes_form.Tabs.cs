/*
 * Decides which tabs of a surgical notes surface form are shown, which one is active, and how the
 * wizard buttons step between them. Each tab method takes the ordered list of oSurfaceField tab
 * definitions and finds each tab's list item in pnlSurfaceForm by a naming convention such as
 * "li_f" plus the field name. It then shows or hides that item through its style and class
 * attributes or its Visible flag. Access compares a field's accessLevel with the user's userType,
 * or with mimicUserType when userType is 5. ActiveTabPanel holds the client ID of the current tab:
 * SetNextTab and SetPreviousTab read it and move it, and MaintainActiveTab uses it to reselect the
 * tab. The checkbox handler shows or hides dependent fields and clears their values.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using framework_business;
using framework_library;
using FieldType = framework_business.pNums.FieldType;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    /// <summary>
    /// Re-applies tab visibility and selection after the tab items are built. Items the user may
    /// not access are hidden. Otherwise it picks the first eligible tab when ActiveTabPanel is
    /// empty, or the item whose client ID matches ActiveTabPanel, and registers a client script
    /// that selects it. On first load it instead records the index in the master page's hfTabIndex.
    /// </summary>
    private void MaintainActiveTab(ArrayList fieldTabs, bool isView = false)
    {
        int counter = 0;
        bool first = false;
        // The prefix picks the view ("v") or form ("f") copy of each tab item, so a field named
        // Notes is looked up as li_vNotes or li_fNotes.
        string prefix = (isView) ? "v" : "f";
        // With no "user" session the default oUser is used, so the access checks below run against
        // its default userType and mimicUserType.
        oUser user = new oUser();
        if (utils.verifySession("user"))
            user = (oUser)Session["user"];
        foreach (oSurfaceField field in fieldTabs)
        {
            // The counter advances for every field, including those with no tab item, so counter -
            // 1 is the field's zero-based position in fieldTabs; for the third field the scripts
            // receive 2.
            counter++;
            HtmlGenericControl li = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_" + prefix + field.surfaceFieldName);
            if (li == null)
                continue;
            // && binds tighter than ||, so this reads as (userType below the level and not 5) or
            // (userType 5 and mimicUserType below the level). A userType of 5 is always judged by
            // mimicUserType.
            if (user.userType < field.accessLevel && user.userType != 5 || (user.mimicUserType < field.accessLevel && user.userType == 5))
            {
                li.Attributes.Remove("style");
                li.Attributes.Remove("class");
                li.Attributes.Add("class", "tb-item");
                li.Attributes.Add("style", "display: none");
                continue;
            }
            if (SurfaceApp.isWizzard && !field.isHiddenFromWizzard)
            {
                // In view mode a form-hidden tab still takes part if it is not hidden from view;
                // in form mode any form-hidden tab is skipped.
                if (field.isHiddenFromForm && (!isView || field.isHiddenFromView)) continue;
                // The first flag lets only one tab become the default. Once it is set, later
                // fields fall to the else branch, where an empty ActiveTabPanel never matches a
                // client ID.
                if ((ActiveTabPanel == null || ActiveTabPanel == string.Empty) && !first)
                {
                    first = true;
                    li.Attributes.Remove("style");
                    string script = "setCurrentTab(" + (counter - 1).ToString() + ",'fsurfaceTabs" + SurfaceApp.name + "')";
                    // Scripts are registered only on postbacks. Because ScriptManager keeps the
                    // first script registered under a given type and key, only one
                    // "clickDefaultTrigger" script is emitted per request.
                    if (Page.IsPostBack)
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "clickDefaultTrigger", script, true);
                    // On the first wizard step there is nothing to go back to, so Previous is
                    // hidden and the wizard's Cancel button is shown in its place.
                    btnPrevious.Visible = false;
                    btnCancelWizzard.Visible = true;
                }
                else
                {
                    // Resets the matching item's class to plain tb-item and drops its style, so a
                    // tab hidden earlier by SetNextTab or SetPreviousTab becomes visible again.
                    if (li.ClientID == ActiveTabPanel)
                    {
                        li.Attributes.Remove("style");
                        li.Attributes.Remove("class");
                        li.Attributes.Add("class", "tb-item");
                        string script = "setCurrentTab(" + (counter - 1).ToString() + ",'fsurfaceTabs" + SurfaceApp.name + "');";
                        if (Page.IsPostBack)
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "setCurrentTab1", script, true);
                    }
                }
            }
            else
            {
                // Outside a wizard, or once the wizard item is completed, tabs behave as ordinary
                // Bootstrap-style tabs selected through jQuery's tab('show'). Before completion,
                // the tabs hidden from the wizard fall to the final else and stay hidden.
                if (!SurfaceApp.isWizzard || (SurfaceAppItem != null && SurfaceAppItem.isWizardCompleted))
                {
                    if ((ActiveTabPanel == null || ActiveTabPanel == string.Empty) && (!field.isHiddenFromForm || (isView && !field.isHiddenFromView)) && !first)
                    {
                        first = true;
                        li.Attributes.Remove("style");
                        string script = "$('#" + prefix + "surfaceTabs li:eq(" + (counter - 1).ToString() + ") a').tab('show');";
                        if (Page.IsPostBack)
                            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "clickDefaultTrigger", script, true);
                        // hfTabIndex is looked up on the master page and used without a null
                        // check, so this branch needs that hidden field to exist. It holds the
                        // index only on first load and is cleared on postbacks, where the startup
                        // script does the selecting.
                        HiddenField hfTabIndex = this.Page.Master.FindControl("hfTabIndex") as HiddenField;
                        if (!Page.IsPostBack)
                        {
                            hfTabIndex.Value = (counter - 1).ToString();
                        }
                        else
                            hfTabIndex.Value = "";
                    }
                    else
                    {
                        if (li.ClientID == ActiveTabPanel)
                        {
                            string script = "$('#" + prefix + "surfaceTabs li:eq(" + (counter - 1).ToString() + ") a').tab('show');";
                            if (Page.IsPostBack)
                                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "clickActiveTab", script, true);
                            HiddenField hfTabIndex = this.Page.Master.FindControl("hfTabIndex") as HiddenField;
                            if (!Page.IsPostBack)
                            {
                                hfTabIndex.Value = (counter - 1).ToString();
                            }
                            else
                                hfTabIndex.Value = "";
                        }
                    }
                }
                else
                {
                    // Wizard-excluded tabs stay hidden until the wizard item is marked completed.
                    li.Attributes.Remove("style");
                    li.Attributes.Remove("class");
                    li.Attributes.Add("class", "tb-item");
                    li.Attributes.Add("style", "display: none");
                }
            }
        }
    }

    /// <summary>
    /// Advances the wizard from the tab named by ActiveTabPanel to the next eligible tab. A tab is
    /// eligible when it is not hidden from the wizard and passes the access check. The old tab is
    /// hidden, the new one is shown and stored in ActiveTabPanel, and the Next, Finish, Previous
    /// and Cancel buttons are set for its position. The step is saved as lastTabCompleted.
    /// </summary>
    private void SetNextTab(ArrayList fieldTabs)
    {
        try
        {
            int lastTabIndex = 0;
            int totalTabIndex = 0;
            bool isClicked = false;
            // lastTabIndex ends as the one-based position in the full list of the last eligible
            // tab. For fields [A eligible, B hidden from wizard, C eligible] it is 3.
            for (int i = 0; i < fieldTabs.Count; i++)
            {
                oSurfaceField fieldTab = (oSurfaceField)fieldTabs[i];
                if (fieldTab.isHiddenFromWizzard == false && ((User.userType >= fieldTab.accessLevel && User.userType != 5) || (User.mimicUserType >= fieldTab.accessLevel && User.userType == 5)))
                {
                    lastTabIndex = i + 1;
                }
            }
            int currentIndex = 0;
            int totalIndex = 0;
            // totalIndex counts eligible tabs whether or not their tab item exists, and is the "of
            // N" in the step label; 2 in the example above.
            foreach (oSurfaceField fieldTab in fieldTabs)
            {
                if (fieldTab.isHiddenFromWizzard == false && ((User.userType >= fieldTab.accessLevel && User.userType != 5) || (User.mimicUserType >= fieldTab.accessLevel && User.userType == 5)))
                    totalIndex++;
            }
            foreach (oSurfaceField fieldTab in fieldTabs)
            {
                // totalTabIndex is the one-based position of every field, counted before any
                // filter, so it can be compared directly with lastTabIndex.
                totalTabIndex++;
                HtmlGenericControl li = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_f" + fieldTab.surfaceFieldName);
                if (fieldTab.isHiddenFromWizzard == false && ((User.userType >= fieldTab.accessLevel && User.userType != 5) || (User.mimicUserType >= fieldTab.accessLevel && User.userType == 5)))
                {
                    if (li != null)
                    {
                        currentIndex++;
                        // isClicked is set only after the current tab has been passed, so this
                        // block runs for the first eligible tab that follows it, and the break
                        // stops the loop there.
                        if (isClicked)
                        {
                            btnPrevious.Visible = true;
                            btnCancelWizzard.Visible = false;
                            li.Attributes.Remove("style");
                            ActiveTabPanel = li.ClientID;
                            string script = "setCurrentTab(" + (totalTabIndex - 1).ToString() + ",'fsurfaceTabs" + SurfaceApp.name + "')";
                            if (Page.IsPostBack)
                                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "clickNextTabTrigger", script, true);
                            // Continuing the example with A active: the next eligible tab is C at
                            // position 3, which equals lastTabIndex, so Finish replaces Next and
                            // the label reads "(Step 2 of 2)".
                            if (totalTabIndex == lastTabIndex)
                            {
                                btnFinish.Visible = true;
                                // When required checks are disabled for an already saved item
                                // (recId > 0), the button uses the group "none" so the tab's
                                // validators do not block it. SurfaceAppItem is dereferenced here
                                // and must not be null.
                                if (SurfaceApp.isDisableRequired && SurfaceAppItem.recId > 0)
                                {
                                    btnFinish.ValidationGroup = "none";
                                }
                                else
                                {
                                    // The validation group is the item ID without "li_", so
                                    // li_fNotes validates group fNotes, the tab's own validators.
                                    btnFinish.ValidationGroup = li.ID.Replace("li_", "");
                                }
                                btnNext.Visible = false;
                            }
                            else
                            {
                                btnFinish.Visible = false;
                                btnNext.Visible = true;
                                if (SurfaceApp.isDisableRequired && SurfaceAppItem.recId > 0)
                                {
                                    btnNext.ValidationGroup = "none";
                                }
                                else
                                {
                                    btnNext.ValidationGroup = li.ID.Replace("li_", "");
                                }
                            }

                            if (pnlSurfaceForm.FindControl("lbl_f" + fieldTab.surfaceFieldName) != null)
                            {
                                Label lblLabel = (Label)pnlSurfaceForm.FindControl("lbl_f" + fieldTab.surfaceFieldName);
                                // The Contains check keeps the step suffix from being appended
                                // again when the label already carries one, for example on a
                                // repeat postback.
                                if (!lblLabel.Text.Contains("(Step "))
                                    lblLabel.Text = lblLabel.Text + " (Step " + currentIndex.ToString() + " of " + totalIndex.ToString() + ")";
                            }

                            // Persists progress straight away: the shown tab's recId is written to
                            // the item, and the item is updated in storage by its recId.
                            SurfaceAppItem.lastTabCompleted = fieldTab.recId;
                            xData.UpdateTyped("recId", SurfaceAppItem.recId.ToString(), typeof(oSurfaceItem), SurfaceAppItem, "pal_", false);
                            break;
                        }
                        else
                        {
                            // Hides the current tab and arms isClicked. Tabs before the current
                            // one pass through here unchanged.
                            if (ActiveTabPanel == li.ClientID)
                            {
                                li.Attributes.Remove("style");
                                li.Attributes.Remove("class");
                                li.Attributes.Add("class", "tb-item");
                                li.Attributes.Add("style", "display: none");
                                isClicked = true;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged with the session user and the browser is sent to /error. The false
            // argument lets the rest of the page lifecycle run instead of ending the response
            // here.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Mirror of SetNextTab. It walks the tabs backwards from the one named by ActiveTabPanel to
    /// the previous eligible tab, shows it, stores it in ActiveTabPanel and sets the buttons. It
    /// does not save progress.
    /// </summary>
    private void SetPreviousTab(ArrayList fieldTabs)
    {
        try
        {
            // Scanning from the end and overwriting leaves prev_recId as the zero-based index of
            // the first eligible tab. If none is eligible it stays fieldTabs.Count, which no index
            // can equal.
            int prev_recId = (fieldTabs.Count);
            for (int i = fieldTabs.Count - 1; i >= 0; i--)
            {
                oSurfaceField fieldTab = (oSurfaceField)fieldTabs[i];
                if (fieldTab.isHiddenFromWizzard == false && ((User.userType >= fieldTab.accessLevel && User.userType != 5) || (User.mimicUserType >= fieldTab.accessLevel && User.userType == 5)))
                {
                    prev_recId = i;
                }
            }
            int currentIndex = 0;
            int totalIndex = 0;
            foreach (oSurfaceField fieldTab in fieldTabs)
            {
                if (fieldTab.isHiddenFromWizzard == false && ((User.userType >= fieldTab.accessLevel && User.userType != 5) || (User.mimicUserType >= fieldTab.accessLevel && User.userType == 5)))
                    totalIndex++;
            }
            // currentIndex starts one past the eligible count and drops by one for each eligible
            // tab met in reverse, so it equals that tab's one-based step number.
            currentIndex = totalIndex + 1;
            int prv_counter = fieldTabs.Count;
            bool isClicker = false;
            // ArrayList.Reverse reverses the caller's list in place, and the list is left reversed
            // when the method returns.
            fieldTabs.Reverse();
            foreach (oSurfaceField fieldTab in fieldTabs)
            {
                // prv_counter counts down from Count, so it equals the field's zero-based index in
                // the original order; that index is passed to setCurrentTab.
                prv_counter = prv_counter - 1;
                if (fieldTab.isHiddenFromWizzard == false && ((User.userType >= fieldTab.accessLevel && User.userType != 5) || (User.mimicUserType >= fieldTab.accessLevel && User.userType == 5)))
                {
                    HtmlGenericControl li = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_f" + fieldTab.surfaceFieldName);
                    if (li != null)
                    {
                        currentIndex--;
                        // This check comes before the ActiveTabPanel match, so the tab that sets
                        // isClicker is not itself selected. The next eligible tab in reverse order
                        // is.
                        if (isClicker)
                        {
                            li.Attributes.Remove("style");
                            string script = "setCurrentTab(" + prv_counter.ToString() + ",'fsurfaceTabs" + SurfaceApp.name + "')";
                            if (Page.IsPostBack)
                                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "clickPreviousTabTrigger", script, true);
                            btnFinish.Visible = false;
                            btnNext.Visible = true;
                            ActiveTabPanel = li.ClientID;
                            // Example: eligible tabs at original indices 0, 2 and 3 with 3 active.
                            // Index 2 is selected with step 2 of 3. Since 2 is not prev_recId (0),
                            // Previous stays visible; reaching index 0 would show Cancel instead.
                            if (prv_counter == prev_recId)
                            {
                                btnCancelWizzard.Visible = true;
                                btnPrevious.Visible = false;
                            }
                            else
                            {
                                btnCancelWizzard.Visible = false;
                                btnPrevious.Visible = true;
                            }
                            // Going back never lands on the last tab, so Finish is hidden above
                            // and Next always validates the selected tab's own group. The "none"
                            // exception used in SetNextTab is not applied here.
                            btnNext.ValidationGroup = li.ID.Replace("li_", "");

                            if (pnlSurfaceForm.FindControl("lbl_f" + fieldTab.surfaceFieldName) != null)
                            {
                                Label lblLabel = (Label)pnlSurfaceForm.FindControl("lbl_f" + fieldTab.surfaceFieldName);
                                if (!lblLabel.Text.Contains("(Step "))
                                    lblLabel.Text = lblLabel.Text + " (Step " + currentIndex.ToString() + " of " + totalIndex.ToString() + ")";
                            }
                            break;
                        }
                        if (ActiveTabPanel == li.ClientID)
                        {
                            li.Attributes.Remove("style");
                            li.Attributes.Remove("class");
                            li.Attributes.Add("class", "tb-item");
                            li.Attributes.Add("style", "display: none");
                            isClicker = true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Shows or hides every tab item by form or view visibility and access level. Setups whose code
    /// is "SHOU-1" or "GLOB-1" also have wizard-excluded tabs, which are shown only to users whose
    /// effective type is at least 2 as well as at least the field's accessLevel.
    /// </summary>
    private void SetTabsVisible(ArrayList fieldTabs, bool isView = false)
    {
        try
        {
            oUser user = new oUser();
            if (utils.verifySession("user"))
                user = (oUser)Session["user"];
            oSetup setup = handler.ReturnSetup();
            string prefix = (isView) ? "v" : "f";
            int counter = 0;
            int totalWizzardTabs = 0;
            foreach (oSurfaceField field in fieldTabs)
            {
                if (field.isHiddenFromWizzard == false)
                    totalWizzardTabs++;
            }
            foreach (oSurfaceField field in fieldTabs)
            {
                HtmlGenericControl li = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_" + prefix + field.surfaceFieldName);
                if (li == null)
                    continue;
                
                // Only these setup codes treat tabs hidden from the wizard as restricted extras;
                // every other setup uses the plain rule in the else branch.
                if (setup.code == "SHOU-1" || setup.code == "GLOB-1")
                {
                    if (field.isHiddenFromWizzard == true)
                    {
                        // The effective type (mimicUserType when userType is 5) must be at least 2
                        // and at least the field's accessLevel.
                        if (((user.userType >= 2 && user.userType != 5) || (user.mimicUserType >= 2 && user.userType == 5)) && (((user.userType >= field.accessLevel && user.userType != 5) || (user.mimicUserType >= field.accessLevel && user.userType == 5))))
                        {
                            li.Attributes.Remove("style");
                        }
                        else
                        {
                            if (!li.Attributes.ToString().Contains("style"))
                                li.Attributes.Add("style", "display: none");
                        }
                    }
                    else
                    {
                        // A wizard tab shows when it is not hidden from the form, or when in view
                        // mode it is not hidden from view, and it passes the access check.
                        if ((field.isHiddenFromForm == false || (isView && !field.isHiddenFromView)) && (((user.userType >= field.accessLevel && user.userType != 5) || (user.mimicUserType >= field.accessLevel && user.userType == 5))))
                        {
                            li.Attributes.Remove("style");
                            counter++;
                        }
                        else
                        {
                            if (!li.Attributes.ToString().Contains("style"))
                                li.Attributes.Add("style", "display: none");
                        }
                    }
                }
                else
                {
                    // Same rule as the wizard-tab case, applied to every tab regardless of its
                    // wizard flag.
                    if ((field.isHiddenFromForm == false || (isView && !field.isHiddenFromView)) && (((user.userType >= field.accessLevel && user.userType != 5) || (user.mimicUserType >= field.accessLevel && user.userType == 5))))
                    {
                        li.Attributes.Remove("style");
                    }
                    else
                    {
                        if (!li.Attributes.ToString().Contains("style"))
                            li.Attributes.Add("style", "display: none");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// For non-wizard forms, renders accessible tab items and sets up each tab's hidden left and
    /// right arrow links. Each tab gets a hidden div holding its position among accessible tabs,
    /// the first tab loses its left arrow and the last loses its right arrow.
    /// </summary>
    private void SetTabsVisibleNoWizard(ArrayList fieldTabs, bool isPageLoad)
    {
        try
        {
            string prefix = "f";
            int activeTabIndex = 0;
            string scriptClick = "";

            oUser user = new oUser();
            if (utils.verifySession("user"))
            {
                user = (oUser)Session["user"];
            }

            // Starting at -1 makes totalTabArrows the zero-based position of the last accessible
            // tab: three accessible fields give 2.
            int totalTabArrows = -1;
            foreach (oSurfaceField field in fieldTabs)
            {
                if (((user.userType >= field.accessLevel && user.userType != 5) || (user.mimicUserType >= field.accessLevel && user.userType == 5)))
                    totalTabArrows++;
            }

            int tabArrowCounter = -1; int indexCounter = -1;
            foreach (oSurfaceField field in fieldTabs)
            {
                indexCounter++;
                HtmlGenericControl li = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_" + prefix + field.surfaceFieldName);
                HtmlGenericControl divHidden = (HtmlGenericControl)pnlSurfaceForm.FindControl(prefix + field.surfaceFieldName + "Hidden" + field.recId.ToString());


                // *These are the hidden tab arrows.
                HtmlAnchor linkLeft = (HtmlAnchor)pnlSurfaceForm.FindControl("btn" + field.surfaceFieldName + "Left");
                HtmlAnchor linkRight = (HtmlAnchor)pnlSurfaceForm.FindControl("btn" + field.surfaceFieldName + "Right");
                // A field missing any of its four controls is skipped before the access check, so
                // its item keeps its current Visible state and it takes no arrow position.
                if (li == null || divHidden == null || linkRight == null || linkLeft == null)
                    continue;

                // Setting Visible to false keeps the item out of the rendered HTML entirely,
                // unlike the display: none style used by the other methods.
                if ((user.userType >= field.accessLevel && user.userType != 5) || (user.mimicUserType >= field.accessLevel && user.userType == 5))
                {
                    li.Visible = true;
                }
                else
                {
                    li.Visible = false; 
                    continue;
                }
                    

                if (scriptClick == "" && !isPageLoad)
                {
                    scriptClick = "." + prefix + field.surfaceFieldName + "Hidden" + field.recId.ToString();
                }
                if (li.Attributes["class"].Contains("active"))
                    activeTabIndex = indexCounter;

                // tabArrowCounter numbers accessible tabs that have all their controls from 0. The
                // number is written into the hidden div for the client arrows to read.
                tabArrowCounter = tabArrowCounter + 1;
                divHidden.InnerText = tabArrowCounter.ToString();
                // With three accessible tabs, position 0 shows only the right arrow, 1 shows both,
                // and 2 (equal to totalTabArrows) shows only the left. A single tab hits the first
                // case and keeps a right arrow.
                if (tabArrowCounter == 0)
                {
                    linkLeft.Visible = false;
                    linkRight.Visible = true;
                }
                else if (tabArrowCounter == totalTabArrows)
                {
                    linkLeft.Visible = true;
                    linkRight.Visible = false;
                }
                else
                {
                    linkLeft.Visible = true;
                    linkRight.Visible = true;
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Runs for a checkbox that drives "Visible" actions. It finds the fields configured to show
    /// when this checkbox's text is chosen and shows or hides their divToggleView wrappers. When
    /// the box is unchecked it also clears those fields' values, so hidden inputs do not keep old
    /// answers.
    /// </summary>
    private void SetToggleViewActionVisibilityCheckboxList(CheckBox chkBox)
    {
        string surfaceFieldWithActionName = String.Empty;
        // The owning field name is the checkbox's parent ID, or the grandparent's ID when the
        // parent has none.
        if (chkBox.Parent.ID != null)
            surfaceFieldWithActionName = chkBox.Parent.ID;
        else
            surfaceFieldWithActionName = chkBox.Parent.Parent.ID;

        ArrayList surfaceFieldGetId = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldName", surfaceFieldWithActionName, "");
        if (surfaceFieldGetId != null && surfaceFieldGetId.Count > 0)
        {
            oSurfaceField actionField = (oSurfaceField)surfaceFieldGetId[0];
            string actionTypeId = "";
            // If several actions match, the last recId wins. If none match, actionTypeId stays
            // empty and the query below is built with an empty action value.
            foreach (oSurfaceAction action in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceAction), "actionType,action", "3,Visible", ""))
            {
                actionTypeId = action.recId.ToString();
            }
            // Criteria names and values are comma-separated and paired by position: surfaceId,
            // actionType 3, action and actionSource (the owning field's recId).
            foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,actionType,action,actionSource", SurfaceApp.recId.ToString() + "," + "3" + "," + actionTypeId + "," + actionField.recId.ToString(), ""))
            {
                // Only dependent fields whose actionValue equals the checkbox's text react, so one
                // checkbox list can drive different fields for different options.
                if (chkBox.Text == field.actionValue)
                {
                    Control divShowHideId = pnlSurfaceForm.FindControl("divToggleView" + field.surfaceFieldName);
                    if (divShowHideId != null)
                        divShowHideId.Visible = chkBox.Checked;
                    // The stored surfaceFieldTypeId is mapped onto FieldType to pick how the
                    // dependent control is cleared. Types not listed, including fileupload, are
                    // left as they are.
                    if (!chkBox.Checked)
                    {
                        FieldType fType = (FieldType)Enum.ToObject(typeof(FieldType), field.surfaceFieldTypeId);
                        switch (fType)
                        {
                            case FieldType.textbox:
                            case FieldType.textarea:
                            case FieldType.calendar:
                            case FieldType.checkbox_inline:
                            case FieldType.richtext:
                                TextBox txtId = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                                txtId.Text = "";
                                break;
                            case FieldType.dropdown:
                                DropDownList fieldNameId = (DropDownList)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                                fieldNameId.ClearSelection();
                                break;
                            case FieldType.multiselect:
                                ListBox multId = (ListBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                                multId.ClearSelection();
                                break;
                            case FieldType.checkbox:
                                CheckBox cbId = (CheckBox)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                                cbId.Checked = false;
                                break;
                            case FieldType.radio:
                                RadioButtonList rdId = (RadioButtonList)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                                rdId.ClearSelection();
                                break;

                            // A multitext field is a run of text boxes named with a suffix 1, 2, 3
                            // and so on. Clearing stops at the first missing number or after box
                            // 50.
                            case FieldType.multitext:
                                bool isControlExists = false;
                                int counter = 0;
                                do
                                {
                                    isControlExists = false;
                                    counter++;
                                    TextBox textControl = (TextBox)pnlSurfaceForm.FindControl(field.surfaceFieldName + counter.ToString());
                                    if (textControl != null)
                                    {
                                        textControl.Text = "";
                                        isControlExists = true;
                                    }
                                } while (isControlExists && counter < 50);
                                break;
                            case FieldType.checkbox_list:
                                // The alternate view renders a CheckBoxList, where SelectedIndex
                                // -1 clears every item. The standard view is a panel of separate
                                // checkboxes, each with an optional companion text box.
                                if (field.alternateView)
                                {
                                    CheckBoxList checkBoxListId = (CheckBoxList)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                                    if (checkBoxListId != null)
                                    {
                                        checkBoxListId.SelectedIndex = -1;
                                    }
                                }
                                else
                                {
                                    Panel pnlControl = (Panel)pnlSurfaceForm.FindControl(field.surfaceFieldName);
                                    if (pnlControl != null)
                                    {
                                        foreach (Control control in pnlControl.Controls)
                                        {
                                            if (control.GetType() == typeof(CheckBox))
                                            {
                                                CheckBox viewCb = (CheckBox)control;
                                                viewCb.Checked = false;
                                                // The companion text box has the checkbox ID plus
                                                // "Text". It is emptied and disabled so it matches
                                                // its now unchecked box.
                                                TextBox viewTxt = (TextBox)control.Parent.FindControl(viewCb.ID + "Text");
                                                if (viewTxt != null)
                                                {
                                                    viewTxt.Text = "";
                                                    viewTxt.Enabled = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case FieldType.fileupload:
                                break;
                        }
                    }
                }
            }
            // upSurface is refreshed on every call, even when no dependent field matched.
            upSurface.Update();
        }
    }
}
