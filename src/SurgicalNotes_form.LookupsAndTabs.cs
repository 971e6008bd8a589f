/*
 * Holds helpers for the surgical-notes form that derive field values, control which patient fields
 * show, bind the compare dropdowns and keep wizard tabs in step. The band lookup reads another
 * surface's rows that have Bottom, Top and Lookup columns, sorts them by Bottom and returns the
 * Lookup text of the first band that holds a source value. SetPatientType writes
 * Session["PatientType"], which SetCustomVisible then reads to show adult or child sections and
 * refresh their update panels. NewItem, BindCompareDropdowns and SetLastTabUsed share page state
 * such as SurfaceApp, SurfaceAppItem, ActiveTabPanel and the master page's hfTabIndex field. Most
 * methods catch errors, log them with the session user and call Response.Redirect with false,
 * which does not end the response, so execution returns to the caller.
 */
using framework_business;
using framework_library;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Reflection;
using FieldType = framework_business.pNums.FieldType;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase {

    /// <summary>
    /// Used to Calculate the Notched drop down fields based on source data (ex ASA)
    /// </summary>
    private string CalculateLookup(oSurfaceField lookupField, decimal sourceValue)
    {
        // Stays empty when actionValue is not a positive integer, a required column is missing, no
        // band matches, or an error is caught, so callers get "" in each of those cases.
        string lookupValue = "";

        try
        {

            int lookupSurfaceID = 0;
            // actionValue holds the ID of the surface whose rows define the bands; text that does
            // not parse, or parses to zero or less, leaves the ID at 0 and skips the lookup.
            int.TryParse(lookupField.actionValue, out lookupSurfaceID);

            if (lookupSurfaceID > 0)
            {
                System.Data.DataTable lookupTable = xData.GetSurfaceDataAll(lookupSurfaceID, true, false);

                // Renaming by suffix lets a lookup surface with prefixed field names, such as
                // "ASA_Bottom", be read through the fixed names used below. If two columns share a
                // suffix, the second rename collides with a name already in the table, and the
                // resulting exception is handled by the catch.
                foreach (DataColumn col in lookupTable.Columns)
                {
                    if (col.ColumnName.EndsWith("_Bottom")) col.ColumnName = "Bottom";
                    else if (col.ColumnName.EndsWith("_Top")) col.ColumnName = "Top";
                    else if (col.ColumnName.EndsWith("_Lookup")) col.ColumnName = "Lookup";
                }

                // All three columns must exist after renaming; otherwise the method returns "".
                if (lookupTable.Columns["Bottom"] != null && lookupTable.Columns["Top"] != null && lookupTable.Columns["Lookup"] != null)
                {
                    // The sort follows each column's data type, so a text Bottom column orders as
                    // strings rather than as numbers.
                    lookupTable.DefaultView.Sort = "Bottom";

                    // rowCount is the row's position in the sorted copy. The first row is open
                    // below and the last row is open above, so values outside every band still
                    // land in an end band.
                    int rowCount = 0;
                    foreach (DataRow row in lookupTable.DefaultView.ToTable().Rows)
                    {
                        decimal low = 0;
                        // An unparsable Bottom is tolerated only on the first row, whose branch
                        // ignores low; on any later row the row is skipped.
                        if (!decimal.TryParse(row["Bottom"].ToString(), out low) && rowCount != 0)
                        {
                            rowCount++;
                            continue;
                        }

                        decimal high = 0;
                        // An unparsable Top is tolerated only on the last row, whose branch
                        // ignores high. The last position is taken from the unsorted table's row
                        // count.
                        if (!decimal.TryParse(row["Top"].ToString(), out high) && rowCount != (lookupTable.Rows.Count - 1))
                        {
                            rowCount++;
                            continue;
                        }

                        // Worked example with bands 0–1 "I", 2–3 "II" and 4+ "III": a source of 5
                        // fails rows 0 and 1, then matches the last row since 5 >= 4, giving
                        // "III". A source of 1.5 falls in the gap between 1 and 2 and returns "".
                        if (rowCount == 0)
                        {
                            // The first row accepts any value up to its Top, including values
                            // below its own Bottom.
                            if (sourceValue <= high)
                            {
                                lookupValue = row["Lookup"].ToString();
                                break;
                            }
                        }
                        else if (rowCount == lookupTable.Rows.Count - 1)
                        {
                            // The last row accepts any value at or above its Bottom, with no upper
                            // limit.
                            if (sourceValue >= low)
                            {
                                lookupValue = row["Lookup"].ToString();
                                break;
                            }
                        }
                        else
                        {
                            // Middle bands are inclusive at both ends, so a value on a boundary
                            // shared by two bands goes to the earlier one in sorted order.
                            if (sourceValue >= low && sourceValue <= high)
                            {
                                lookupValue = row["Lookup"].ToString();
                                break;
                            }
                        }
                        // Reached only when the row did not match; skipped rows advance the
                        // counter in their own branches.
                        rowCount++;
                    }
                }
            }   

        }
        catch (Exception ex)
        {
            // The error is logged with the session user. The redirect does not stop the method,
            // which then returns the empty or partly set value.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

        return lookupValue;
    }

    /// <summary>
    /// Uses the same band algorithm as the overload above, but reads the lookup surface ID from the
    /// row's "actionValue" column instead of a field object.
    /// </summary>
    private string CalculateLookup(DataRow lookupFieldRow, decimal sourceValue)
    {
        string lookupValue = "";

        try
        {

            int lookupSurfaceID = 0;
            // ToString on the row value means a DBNull or empty cell fails to parse and leaves the
            // ID at 0.
            int.TryParse(lookupFieldRow["actionValue"].ToString(), out lookupSurfaceID);

            if (lookupSurfaceID > 0)
            {
                // The band table is fetched again on every call, with no caching between calls.
                System.Data.DataTable lookupTable = xData.GetSurfaceDataAll(lookupSurfaceID, true, false);

                foreach (DataColumn col in lookupTable.Columns)
                {
                    if (col.ColumnName.EndsWith("_Bottom")) col.ColumnName = "Bottom";
                    else if (col.ColumnName.EndsWith("_Top")) col.ColumnName = "Top";
                    else if (col.ColumnName.EndsWith("_Lookup")) col.ColumnName = "Lookup";
                }

                if (lookupTable.Columns["Bottom"] != null && lookupTable.Columns["Top"] != null && lookupTable.Columns["Lookup"] != null)
                {
                    // The view sort works as in the other overload: it follows the column data
                    // type, and the loop below walks a sorted copy.
                    lookupTable.DefaultView.Sort = "Bottom";


                    int rowCount = 0;
                    foreach (DataRow row in lookupTable.DefaultView.ToTable().Rows)
                    {
                        decimal low = 0;
                        // The first row may have an unparsable Bottom; later rows with one are
                        // skipped.
                        if (!decimal.TryParse(row["Bottom"].ToString(), out low) && rowCount != 0)
                        {
                            rowCount++;
                            continue;
                        }

                        decimal high = 0;
                        // The last row may have an unparsable Top; other rows with one are
                        // skipped.
                        if (!decimal.TryParse(row["Top"].ToString(), out high) && rowCount != (lookupTable.Rows.Count - 1))
                        {
                            rowCount++;
                            continue;
                        }

                        // The first row matches anything up to its Top.
                        if (rowCount == 0)
                        {
                            if (sourceValue <= high)
                            {
                                lookupValue = row["Lookup"].ToString();
                                break;
                            }
                        }
                        else if (rowCount == lookupTable.Rows.Count - 1)
                        {
                            // The last row matches anything from its Bottom upward.
                            if (sourceValue >= low)
                            {
                                lookupValue = row["Lookup"].ToString();
                                break;
                            }
                        }
                        else
                        {
                            // A middle row matches inclusively between low and high.
                            if (sourceValue >= low && sourceValue <= high)
                            {
                                lookupValue = row["Lookup"].ToString();
                                break;
                            }
                        }
                        rowCount++;
                    }
                }
            }

        }
        catch (Exception ex)
        {
            // The error is logged, and the redirect lets execution continue to return lookupValue.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

        return lookupValue;
    }

    /// <summary>
    /// Maps the selected dropdown text to a patient type and applies it to the form right away.
    /// </summary>
    private void SetPatientType(string sourceID)
    {
        try
        {
            // If no control has that ID, the method does nothing and the session value is left as
            // it was.
            DropDownList ddlSource = (DropDownList)pnlSurfaceForm.FindControl(sourceID);
            if (ddlSource != null)
            {
                // The match is case-sensitive and checks for a substring, so any text without
                // "Adult", including a blank item, gives type 2. An empty list has no
                // SelectedItem, and the resulting exception reaches the catch.
                if (ddlSource.SelectedItem.Text.Contains("Adult"))
                    Session["PatientType"] = 1;
                else
                    Session["PatientType"] = 2;

                // Must run after the session write, because SetCustomVisible reads
                // Session["PatientType"] to decide what to show.
                SetCustomVisible();
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Copies the selected lookup entry's CustomCode into the count textbox paired with the given
    /// list, with no try block, so errors reach the caller.
    /// </summary>
    private void SetRoomTypeCountTextField(DropDownList list)
    {
        // The selected value is treated as the lookup row's recId.
        string selValue = list.SelectedValue.ToString();

        // Only the first returned row is used below.
        DataTable selType = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceLookup), "recId", selValue, "", "pal_");
        if (utils.TableIsValid(selType))
        {
            // A blank or whitespace CustomCode defaults to "1", so choosing a type with no code
            // still puts one unit in the count.
            string Custom = string.IsNullOrWhiteSpace(selType.Rows[0]["CustomCode"].ToString()) ? "1" : selType.Rows[0]["CustomCode"].ToString();
            string listID = list.ID;

            // Pairs each supported list ID with its target textbox ID; any other list ID falls
            // through to default and nothing changes.
            switch (listID)
            {
                case "Bedrooms_Bedrooms_BedroomTypes":
                    TextBox bedroomsCount = (TextBox)pnlSurfaceForm.FindControl("Bedrooms_Bedrooms_Count");
                    if (bedroomsCount != null)
                        bedroomsCount.Text = Custom;
                    break;
                case "Bathrooms_Bathrooms_BathroomTypes":
                    TextBox bathroomsCount = (TextBox)pnlSurfaceForm.FindControl("PropertySetup_PropertySetupGroup_Count");
                    if (bathroomsCount != null)
                        bathroomsCount.Text = Custom;
                    break;
                case "ReceptionRooms_ReceptionRooms_ReceptionRoomTypes":
                    TextBox recceptionCount = (TextBox)pnlSurfaceForm.FindControl("ReceptionRooms_ReceptionsRooms_Count");
                    if (recceptionCount != null)
                        recceptionCount.Text = Custom;
                    break;
                case "Garages_Garages_Garages":
                    TextBox garagesCount = (TextBox)pnlSurfaceForm.FindControl("Garages_Garages_Count");
                    if (garagesCount != null)
                        garagesCount.Text = Custom;
                    break;
                case "OtherRooms_OtherRooms_OtherRoomTypes":
                    TextBox otherCount = (TextBox)pnlSurfaceForm.FindControl("OtherRooms_OtherRooms_Count");
                    if (otherCount != null)
                        otherCount.Text = Custom;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Fills the destination textbox with a birth date derived by utils.FormatBirthdayFromID from
    /// the source text, with no error handling of its own.
    /// </summary>
    private void CalculatebirthdayFromID(string sourceID, string destinationID)
    {
        oAge age = new oAge();
        TextBox txtSourceResult = (TextBox)pnlSurfaceForm.FindControl(sourceID);
        TextBox txtDestinationResult = (TextBox)pnlSurfaceForm.FindControl(destinationID);
        // Both controls must be found; otherwise nothing is written.
        if (txtSourceResult != null && txtDestinationResult != null)
        {
            string d1 = "";
            // In .NET custom formats "/" is the culture's date separator, so the output follows
            // the current culture, for example "05/03/1990" where the separator is a slash.
            d1 = utils.FormatBirthdayFromID(txtSourceResult.Text).ToString("dd/MM/yyyy");
            txtDestinationResult.Text = d1;

        }
    }

    /// <summary>
    /// Keeps the grid tab for a repeater selected by registering client script that shows that tab.
    /// </summary>
    private void KeepSelectedGridTab(Repeater repeater)
    {
        // Runs only when a surface is loaded and the main grid is tabbed.
        if (SurfaceApp != null)
            if (MainGridOptions.isTabbed)
            {
                // The repeater ID is expected to be "rpt" followed by a field recId, for example
                // "rpt42" gives 42. int.Parse throws on anything else, and with no catch here that
                // reaches the caller.
                int fieldID = int.Parse(repeater.ID.Replace("rpt", ""));
                // The criteria select active, top-level (parentId 0) tab-control fields of this
                // surface in sequence order, matching the order of the rendered tab list.
                ArrayList fieldTabs = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", SurfaceApp.recId.ToString() + ",1,0," + ((int)FieldType.TabControl).ToString(), "sequence", "pal_");
                int tabCount = 0;
                foreach (oSurfaceField temp in fieldTabs)
                {
                    // Counts the position before comparing, so it is one-based; the script uses
                    // tabCount - 1 because jQuery's :eq is zero-based. Example: the third tab
                    // gives "li:eq(2)".
                    tabCount++;
                    if (temp.recId == fieldID)
                    {
                        string tabClick = "$('#gSurfaceTabs li:eq(" + (tabCount - 1).ToString() + ") a').tab('show');";
                        // The script is registered under one fixed key, so only one tab click is
                        // emitted per page type.
                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "ClickGridTab", tabClick, true);
                        break;
                    }
                }

            }

    }

    /// <summary>
    /// Builds the surface template for each module whose recId equals the SurgicalNotes module
    /// value, using controlPath plus that module's control name.
    /// </summary>
    private static void BuildControl(oSurface surface)
    {
        foreach (oModule module in xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", ((int)ModuleType.SurgicalNotes).ToString(), "", "pal_"))
            surfaceHandler.BuildSurfaceAppTemplate(surface, controlPath + module.control, surfacePath, true);
    }

    /// <summary>
    /// Starts a blank item for the current surface. Under one setup code it first checks that the
    /// user still has an exam number available; otherwise it shows a modal instead of the form.
    /// </summary>
    private void NewItem()
    {
        oSurface surface = SurfaceApp;
        // Clearing the current item, its ID and the active tab makes the following populate and
        // tab logic treat the form as new.
        SurfaceAppItem = null;
        SurfaceAppItemId = 0;
        ActiveTabPanel = string.Empty;

        oSurfaceItem item = new oSurfaceItem();
        item.surfaceId = surface.recId;

        bool noExamNumber = false;

        // ReturnSetup(false) supplies the installation's setup code, which alone decides whether
        // the number check runs.
        string setupCode = handler.ReturnSetup(false).code;

        if (setupCode == "STUD-1")
        {
            // Runs one check for each active AutoNumber field whose action type is pNum; with no
            // such field the check is skipped and the form opens.
            foreach (oSurfaceField temp in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId,actionType", item.surfaceId.ToString() + ",1," +((int)FieldType.AutoNumber).ToString() +","+((int)ActionType.pNum).ToString(), "", "pal_"))
            {
                int userId = 0;
                // Without a session user the procedure is called with userId 0.
                if (utils.verifySession("user"))
                    userId = ((oUser)Session["user"]).recId;

                List<oDynamicParam> procParams = new List<oDynamicParam>();
                oDynamicParam param1 = new oDynamicParam();
                param1.paramDisplayName = "userId";
                param1.paramObject = userId;
                procParams.Add(param1);

                // The procedure returns the user's next item code; an empty result means none
                // remain, which blocks the new item.
                DataTable currentPnum = xData.GetTypedTableByProc("recId", typeof(oSurfaceItemCode), "sp_GetNextSurfaceItemCodeByUserId", procParams, "pal_");

                if (currentPnum.Rows.Count == 0)
                {
                    // The modal text is filled only if both controls exist, but the modal is shown
                    // either way.
                    Label modCleanTitle = (Label)this.FindControl("lblModCleanTitle");
                    Literal modCleanBody = (Literal)this.FindControl("litModCleanBody");
                    if (modCleanTitle != null && modCleanBody != null)
                    {
                        modCleanTitle.Text = "All Exam Numbers used";
                        StringBuilder noNewBody = new StringBuilder();
                        noNewBody.AppendLine("Please note that there are no more Exam Numbers available to your user profile. Please contact Anna or Ben to re-issue Exam Numbers to your profile.");
                        modCleanBody.Text = noNewBody.ToString();
                    }

                    // The flag keeps the form from being populated or shown below.
                    noExamNumber = true;
                    // The modal element ID is "modClean" followed by the surface name, so it must
                    // match the markup rendered for that surface.
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "showModClean", "$('#modClean" + SurfaceApp.name + "').modal();", true);

                }
            }
        }

        if (!noExamNumber)
        {
            // Published surfaces use the custom populate path; unpublished ones use the standard
            // one. Both receive the new item with the flag set to true.
            if (SurfaceApp.isPublished)
            {
                PopulateSurfaceFormCustom(item, true);
            }
            else
            {
                PopulateSurfaceForm(item, true);
            }
            // Switches the visible panel to the form before any modal is opened.
            TogglePanels("pnlSurfaceForm");

            // Modal surfaces also open the form modal, whose ID is "modSurfaceForm" followed by
            // the surface name.
            if (SurfaceApp.isModal)
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "showSurfaceFormModal", "$('#modSurfaceForm" + SurfaceApp.name + "').modal();", true);
        }



    }

    /// <summary>
    /// Shows or hides the adult-only and child-only patient fields according to
    /// Session["PatientType"], then refreshes their update panels.
    /// </summary>
    private void SetCustomVisible()
    {
        try
        {
            // With no session value nothing changes. A value other than 1 or 2 hides both sets,
            // and a non-numeric value throws into the catch.
            if (utils.verifySession("PatientType"))
            {
                //1 is Adult 2 is Child
                bool adultPatient = Convert.ToInt32(Session["PatientType"].ToString()) == 1;
                bool childPatient = Convert.ToInt32(Session["PatientType"].ToString()) == 2;
                pNums.PatientType currentPatientType = (pNums.PatientType)Convert.ToInt32(Session["PatientType"].ToString());
               
                // Missing controls are skipped one by one, so a form without some of these fields
                // still works.
                Control C = this.FindControl("srtPatientInformation_PatientDetails_IDPassportNumber");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_TelephoneH");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_TelephoneW");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_EmailAddress");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_NumberofChildren");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_AgesofChildren");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_EmployerName");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_Occupation");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_Age");
                // From here the child-only fields follow, shown only for type 2.
                if (C != null) C.Visible = childPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_BirthHeightcm");
                if (C != null) C.Visible = childPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_BirthWeightkg");
                if (C != null) C.Visible = childPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_CurrentHeightcm");
                if (C != null) C.Visible = childPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_CurrentWeightkg");
                if (C != null) C.Visible = childPatient;

                C = this.FindControl("srtPatientInformation_PatientDetails_Placeholder");
                if (C != null) C.Visible = childPatient;


                // These IDs name whole sections, so the mother and father blocks show or hide as
                // units.
                C = this.FindControl("divfPatientInformation_MotherDetails");
                if (C != null) C.Visible = childPatient;

                C = this.FindControl("divfPatientInformation_FatherDetails");
                if (C != null) C.Visible = childPatient;

                //This is the spouse of the adult
                C = this.FindControl("divfPatientInformation_SpouseDetailsifapplicable");
                if (C != null) C.Visible = adultPatient;

                // Copy-from options follow the sections they copy from: spouse options for adults,
                // mother and father options for children.
                C = this.FindControl("srtPatientInformation_PersonResponsibleforAccountPayment_CopyFromPatient");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_PersonResponsibleforAccountPayment_CopyFromSpouse");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_PersonResponsibleforAccountPayment_CopyFromMother");
                if (C != null) C.Visible = childPatient;

                C = this.FindControl("srtPatientInformation_PersonResponsibleforAccountPayment_CopyFromFather");
                if (C != null) C.Visible = childPatient;

                C = this.FindControl("srtPatientInformation_EmergencyContact_CopyFromSpouse");
                if (C != null) C.Visible = adultPatient;

                C = this.FindControl("srtPatientInformation_EmergencyContact_CopyFromMother");
                if (C != null) C.Visible = childPatient;

                C = this.FindControl("srtPatientInformation_EmergencyContact_CopyFromFather");
                if (C != null) C.Visible = childPatient;

                // Each panel is refreshed explicitly so a partial postback re-renders the
                // visibility changes in it when the panel uses conditional updating.
                if (this.FindControl("upPatientInformation_PatientDetails") != null)
                {
                    UpdatePanel up = (UpdatePanel)this.FindControl("upPatientInformation_PatientDetails");
                    up.Update();
                }
                if (this.FindControl("upPatientInformation_SpouseDetailsifapplicable") != null)
                {
                    UpdatePanel up = (UpdatePanel)this.FindControl("upPatientInformation_SpouseDetailsifapplicable");
                    up.Update();
                }
                if (this.FindControl("upPatientInformation_FatherDetails") != null)
                {
                    UpdatePanel up = (UpdatePanel)this.FindControl("upPatientInformation_FatherDetails");
                    up.Update();
                }
                if (this.FindControl("upPatientInformation_MotherDetails") != null)
                {
                    UpdatePanel up = (UpdatePanel)this.FindControl("upPatientInformation_MotherDetails");
                    up.Update();
                }
                if (this.FindControl("upPatientInformation_PersonResponsibleforAccountPayment") != null)
                {
                    UpdatePanel up = (UpdatePanel)this.FindControl("upPatientInformation_PersonResponsibleforAccountPayment");
                    up.Update();
                }
                if (this.FindControl("upPatientInformation_EmergencyContact") != null)
                {
                    UpdatePanel up = (UpdatePanel)this.FindControl("upPatientInformation_EmergencyContact");
                    up.Update();
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Fills each compare dropdown with the surface's items, labelled by its first comparable
    /// filter field, and preselects a different item in each column.
    /// </summary>
    private void BindCompareDropdowns(oSurface surface, string parentSurface = "")
    {

        try
        {

            oSurfaceField compareField = null;
            // Only the first match in sequence order is used; without one the method does nothing.
            foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isFilter,isComparable", surface.recId.ToString() + ",1,1", "sequence", "pal_"))
            {
                compareField = field;
                break;
            }

            if (compareField != null)
            {

                // Dropdown IDs are "ddlCompare_{index}__{surfaceId}", with "__{parentSurface}"
                // appended when a parent is given. Example: column 2, surface 15, parent "7" gives
                // "ddlCompare_2__15__7".
                for (int index = 1; index <= surface.columnCount; index++)
                {

                    DropDownList lst = null;
                    if (parentSurface != "")
                    {
                        if (pnlSurfaceCompare.FindControl("ddlCompare_" + index.ToString() + "__" + surface.recId.ToString() + "__" + parentSurface) != null)
                        {
                            lst = (DropDownList)pnlSurfaceCompare.FindControl("ddlCompare_" + index.ToString() + "__" + surface.recId.ToString() + "__" + parentSurface);
                        }
                    }
                    else
                    {
                        if (pnlSurfaceCompare.FindControl("ddlCompare_" + index.ToString() + "__" + surface.recId.ToString()) != null)
                        {
                            lst = (DropDownList)pnlSurfaceCompare.FindControl("ddlCompare_" + index.ToString() + "__" + surface.recId.ToString());
                        }
                    }

                    DataView compareItemsView = null;

                    #region Child Surface
                    // For a child surface the items come from the current app and the parent item
                    // ID. A DataTable binds through its DefaultView, so the sort set on the view
                    // applies to the list.
                    if (IsChildSurface)
                    {
                        DataTable compareItems = new DataTable();
                        compareItems = xData.GetChildSurfaceQueryData(SurfaceApp.recId, base.ParentSurfaceItemId);

                        compareItemsView = compareItems.DefaultView;

                        lst.DataSource = compareItems;
                        lst.DataValueField = "itemID";
                        lst.DataTextField = compareField.surfaceFieldName;

                        compareItemsView = compareItems.DefaultView;
                        compareItemsView.Sort = compareField.surfaceFieldName + " DESC";

                        //Adding date field back, as the Q query changed the dates for display
                        if (compareField.surfaceFieldTypeId == (int)FieldType.DatePicker)
                        {
                            // An expression column typed as DateTime copies the field's value so
                            // the dd/MM/yyyy format string can be applied to it.
                            compareItems.Columns.Add("dateField", typeof(DateTime), compareField.surfaceFieldName);

                            lst.DataTextField = "dateField";
                            lst.DataTextFormatString = "{0:dd/MM/yyyy}";
                            compareItemsView.Sort = compareField.surfaceFieldName + " DESC";
                        }
                    }
                    #endregion
                    else if (parentSurface != "")
                    {
                        // With a parent surface the list gets a source only when an item is
                        // loaded, and it is filtered to that item's children.
                        if (SurfaceAppItem != null)
                        {
                            DataTable compareItems = new DataTable();
                            compareItems = xData.GetChildSurfaceQueryData(surface.recId, SurfaceAppItem.recId);

                            compareItemsView = compareItems.DefaultView;

                            lst.DataValueField = "itemID";
                            lst.DataTextField = compareField.surfaceFieldName;

                            //Adding date field back, as the Q query changed the dates for display
                            if (compareField.surfaceFieldTypeId == (int)FieldType.DatePicker)
                            {
                                compareItems.Columns.Add("dateField", typeof(DateTime), compareField.surfaceFieldName);

                                lst.DataTextField = "dateField";
                                lst.DataTextFormatString = "{0:dd/MM/yyyy}";
                                compareItemsView.Sort = compareField.surfaceFieldName + " DESC";
                            }

                            lst.DataSource = compareItemsView;
                        }

                    }
                    else
                    {
                        // Otherwise items come from the stored field values of the compare field,
                        // and each entry's value is its item ID.
                        DataTable compareItems = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceFieldID", surface.recId.ToString() + "," + compareField.recId.ToString(), "", "pal_");
                        compareItemsView = compareItems.DefaultView;

                        lst.DataValueField = "surfaceItemId";
                        // Only DatePicker and Textbox fields set a text field and sort here; other
                        // field types keep whatever the list already had.
                        FieldType fieldType = (FieldType)Enum.ToObject(typeof(FieldType), compareField.surfaceFieldTypeId);
                        switch (fieldType)
                        {
                            case FieldType.DatePicker:
                                lst.DataTextField = "surfaceFieldValueDate";
                                lst.DataTextFormatString = "{0:dd/MM/yyyy}";
                                // Newest dates come first, so later columns below pick older
                                // entries.
                                compareItemsView.Sort = "surfaceFieldValueDate DESC";
                                break;
                            case FieldType.Textbox:
                                lst.DataTextField = "surfaceFieldValueChar";
                                compareItemsView.Sort = "surfaceFieldValueChar";
                                break;

                        }

                        lst.DataSource = compareItemsView;
                    }


                    lst.DataBind();

                    // Column N preselects index min(N−1, 3) when the list has enough items.
                    // Example: column 3 with 5 items picks index 2, column 5 picks index 3, and
                    // column 3 with 2 items picks index 1.
                    if (index > 3 && lst.Items.Count > 3)
                    {
                        lst.SelectedIndex = 3;
                        ddlCompare_SelectedIndexChanged(lst, EventArgs.Empty);
                    }
                    else if (index > 2 && lst.Items.Count > 2)
                    {
                        lst.SelectedIndex = 2;
                        ddlCompare_SelectedIndexChanged(lst, EventArgs.Empty);
                    }
                    else if (index > 1 && lst.Items.Count > 1)
                    {
                        lst.SelectedIndex = 1;
                        ddlCompare_SelectedIndexChanged(lst, EventArgs.Empty);
                    }
                    else
                    {
                        // The handler runs in every branch, so each column shows its selection
                        // even when the default first item stays selected.
                        ddlCompare_SelectedIndexChanged(lst, EventArgs.Empty);
                    }

                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

    }

    /// <summary>
    /// Sets up the wizard view of the form's tabs. It shows the tab where the item last stopped, or
    /// the first accessible tab for a new item, hides the others, and sets the Previous, Next and
    /// Finish buttons and the step label.
    /// </summary>
    private void SetLastTabUsed(ArrayList fieldTabs)
    {

        int lastTabUsed = 0;

        try
        {
            //define total number of steps
            int totalSteps = 0;
            int tempStep = 0;
            int totalAvailableSteps = 0;
            foreach (oSurfaceField field in fieldTabs)
            {
                // A tab counts when it is not hidden from the wizard and the user's level reaches
                // its access level; plain users are measured by mimicUserType and other users by
                // userType.
                if (field.isHiddenFromWizzard == false && ((User.userType >= field.accessLevel && User.userType != (int)UserType.User) ||
                    (User.mimicUserType >= field.accessLevel && User.userType == (int)UserType.User)))
                    totalAvailableSteps++;
            }


            // totalSteps is the one-based list position of the last accessible tab, not a count.
            // Example: tabs A (ok), B (hidden), C (ok), D (hidden) give totalAvailableSteps 2 and
            // totalSteps 3.
            for (int step = 0; step < fieldTabs.Count; step++)
            {
                oSurfaceField tempField = (oSurfaceField)fieldTabs[step];
                if (tempField.isHiddenFromWizzard == false && ((User.userType >= tempField.accessLevel && User.userType != (int)UserType.User) ||
                    (User.mimicUserType >= tempField.accessLevel && User.userType == (int)UserType.User)))
                    totalSteps = step + 1;
            }

            if (SurfaceAppItem != null)
            {
                // lastTabCompleted holds a tab field's recId, which is compared with field.recId
                // below; 0 means a new item.
                lastTabUsed = SurfaceAppItem.lastTabCompleted;
            }
            //get tab panel id
            int stepCount = 0;
            foreach (oSurfaceField field in fieldTabs)
            {
                // stepCount counts every tab in list order, while tempStep counts only accessible
                // ones; the label uses tempStep and the Finish check uses stepCount.
                stepCount++;
                if (field.isHiddenFromWizzard == false && ((User.userType >= field.accessLevel && User.userType != (int)UserType.User) ||
                    (User.mimicUserType >= field.accessLevel && User.userType == (int)UserType.User)))
                {
                    tempStep++;

                    // When resuming, tabs before the saved one are hidden and the loop stops at
                    // the saved tab, so later tabs keep their markup. If no tab has that recId,
                    // every accessible tab ends up hidden.
                    if (lastTabUsed > 0)
                    {
                        HtmlGenericControl controlPanel = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_f" + field.surfaceFieldName);
                        // The first tab in the list is hidden outright unless it is the saved tab.
                        if (stepCount == 1 && field.recId != lastTabUsed)
                        {
                            controlPanel.Attributes.Add("style", "display: none");

                        }
                        else
                        {

                            //show active tab
                            if (field.recId == lastTabUsed)
                            {

                                // Resuming partway allows going back, so Previous shows and Cancel
                                // hides.
                                btnPrevious.Visible = true;


                                btnCancelWizzard.Visible = false;


                                controlPanel.Attributes.Remove("style");


                                // Records the client ID of the shown tab for later use on the
                                // page.
                                ActiveTabPanel = controlPanel.ClientID;


                                // The master page's hidden field gets the zero-based list position
                                // on first load and is cleared on postbacks.
                                HiddenField tabIndex = (HiddenField)this.Page.Master.FindControl("hfTabIndex") as HiddenField;
                                if (!this.Page.IsPostBack)
                                {
                                    tabIndex.Value = (stepCount - 1).ToString();
                                }
                                else
                                    tabIndex.Value = "";


                                if (pnlSurfaceForm.FindControl("lbl_f" + field.surfaceFieldName) != null)
                                {
                                    Label lblField = (Label)pnlSurfaceForm.FindControl("lbl_f" + field.surfaceFieldName);
                                    // Appends a label such as " (Step 2 of 5)" once; the Contains
                                    // check stops it repeating on later postbacks.
                                    if (!lblField.Text.Contains("(Step "))
                                        lblField.Text = lblField.Text + " (Step " + tempStep.ToString() + " of " + totalAvailableSteps.ToString() + ")";
                                }
                                //show finish button if tab is last tab
                                if (stepCount == totalSteps)
                                {
                                    // On the last accessible tab Finish replaces Next. The
                                    // validation group is the panel ID minus "li_", so
                                    // "li_fHistory" gives "fHistory".
                                    btnFinish.Visible = true;
                                    btnFinish.ValidationGroup = controlPanel.ID.Replace("li_", "");
                                    btnNext.Visible = false;
                                }
                                //show next button if tab is not last tab
                                else
                                {
                                    btnFinish.Visible = false;
                                    btnNext.Visible = true;
                                    btnNext.ValidationGroup = controlPanel.ID.Replace("li_", "");

                                }
                                break;
                            }
                            else
                            {
                                // Earlier accessible tabs get their class replaced with "tb-item"
                                // and are hidden.
                                controlPanel.Attributes.Remove("style");
                                controlPanel.Attributes.Remove("class");
                                controlPanel.Attributes.Add("class", "tb-item");
                                controlPanel.Attributes.Add("style", "display: none");
                            }
                        }
                    }
                    else
                    {
                        // For a new item every tab is visited with no early exit. Only the first
                        // accessible tab is shown and set as active.
                        HtmlGenericControl controlPanel = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_f" + field.surfaceFieldName);

                        if (controlPanel != null)
                        {
                            if (tempStep == 1)
                            {
                                controlPanel.Attributes.Remove("style");


                                ActiveTabPanel = controlPanel.ClientID;

                                HiddenField tabIndex = (HiddenField)this.Page.Master.FindControl("hfTabIndex") as HiddenField;
                                if (!this.Page.IsPostBack)
                                {
                                    // As when resuming, the tab index is set only on first load
                                    // and cleared on postbacks.
                                    tabIndex.Value = (stepCount - 1).ToString();
                                }
                                else
                                    tabIndex.Value = "";


                                if (pnlSurfaceForm.FindControl("lbl_f" + field.surfaceFieldName) != null)
                                {
                                    Label lblField = (Label)pnlSurfaceForm.FindControl("lbl_f" + field.surfaceFieldName);
                                    if (!lblField.Text.Contains("(Step "))
                                        lblField.Text = lblField.Text + " (Step " + tempStep.ToString() + " of " + totalAvailableSteps.ToString() + ")";
                                }

                                // If the first accessible tab is also the last, Finish shows at
                                // once.
                                if (stepCount == totalSteps)
                                {
                                    btnFinish.Visible = true;
                                    btnFinish.ValidationGroup = controlPanel.ID.Replace("li_", "");
                                    btnNext.Visible = false;
                                }
                                else
                                {
                                    btnFinish.Visible = false;
                                    btnNext.Visible = true;
                                    btnNext.ValidationGroup = controlPanel.ID.Replace("li_", "");
                                }
                            }
                            else
                            {
                                // Every other accessible tab is reset to "tb-item" and hidden.
                                controlPanel.Attributes.Remove("style");
                                controlPanel.Attributes.Remove("class");
                                controlPanel.Attributes.Add("class", "tb-item");
                                controlPanel.Attributes.Add("style", "display: none");

                            }


                        }

                    }
                    
                }
                else
                {
                    // Tabs the user cannot reach, or that are hidden from the wizard, are always
                    // hidden.
                    HtmlGenericControl controlPanel = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_f" + field.surfaceFieldName);
                    if (controlPanel != null)
                        controlPanel.Attributes.Add("style", "display: none");
                }
            }

        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }

    }

    /// <summary>
    /// Walks the tab list and looks up each tab's panel, reading its client ID.
    /// </summary>
    private void SetActiveTab(ArrayList fieldTabs)
    {
        try
        {
            foreach (oSurfaceField field in fieldTabs)
            {
                HtmlGenericControl controlPanel = (HtmlGenericControl)pnlSurfaceForm.FindControl("li_f" + field.surfaceFieldName);

                if (controlPanel == null)
                {

                }
                else
                {
                    string controlPanelClient = controlPanel.ClientID;
                }

            }


        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

}
