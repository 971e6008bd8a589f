/*
 * Runs a form page for surgical notes that is driven by surface field metadata. Page_Init fills a
 * blank item when none is loaded. On a first GET, Page_Load takes its navigation state from a
 * one-time session parcel. When no surface is set, it stores a parcel and redirects to the bare
 * URL instead. It then picks which button panels and tabs to show from the wizard flag, completion
 * state, setup code and user type. ResetControls and RefreshControls look up controls in
 * pnlSurfaceForm by names built from MainFieldTable rows, and errors caught in the try blocks are
 * logged and redirected to /error.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.IO;

using framework_business;
using System.Data.SqlClient;
using framework_library;

using System.Reflection;


public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    /// <summary>
    /// Shows the system note that is tied to this form item and lists its attachments in
    /// rptOpenSurgeryFiles. A note matches when its entityId is the parent item id and its
    /// customValue is this item's id. If nothing matches, the label and repeater are left
    /// untouched.
    /// </summary>
    private void BindOpenSurgeryNote()
    {
        try
        {
            // A blank note stands in for "not found". If the query returns no rows, this unsaved
            // instance reaches the recId test below and binding is skipped.
            oNote selectedNote = new oNote();
            // The criteria are positional: each comma-separated value pairs with the column name
            // at the same index. The four values are the Note module, the System note type, the
            // parent item id and this item's id. If several notes match, the loop keeps the last
            // one in the returned order.
            foreach (oNote note in xData.GetTypedByCriteriaSpecific("recId", typeof(oNote), "moduleId,typeId,entityId,customValue", ((int)pNums.Module.Note).ToString() + "," + ((int)pNums.NoteType.System).ToString() + "," + base.ParentSurfaceItemId.ToString() + "," + this.SurfaceAppItemId.ToString(), "", "pal_", false))
            {
                selectedNote = note;
            }
            if (selectedNote.recId > 0)
            {
                lblOpenSurgeryNote.InnerText = selectedNote.caption;

                // Attachments are the File-module rows whose entityId is the note's recId.
                DataTable attachments = xData.GetDynamicByCriteriaSpecific("recId", typeof(oAttachment), "moduleId,entityId", ((int)pNums.Module.File).ToString() + "," + selectedNote.recId.ToString(), "", "pal_");

                // All columns are untyped text, and the repeater binds to these four names.
                DataTable dt = new DataTable();
                dt.Columns.Add("recId");
                dt.Columns.Add("FileLocation");
				dt.Columns.Add("FileSrc");
                dt.Columns.Add("FileName");

                // A null or empty attachment result still binds the empty table, so any rows from
                // an earlier bind are cleared.
                if (attachments != null)
                {
                    if (attachments.Rows.Count > 0)
                    {
                        foreach (DataRow itemRow in attachments.Rows)
                        {
                            string file = "";
                            string fileLocation = "";

                            // The type id is compared as text against the enum's integer value,
                            // for example "3" against ((int)Note).ToString(). Any other type,
                            // including an empty value, is treated as an image.
                            if (itemRow["typeId"].ToString() == ((int)pNums.AttachmentType.Note).ToString())
                            {
                                // file is the physical path and is used only for the existence
                                // test. fileLocation is the URL prefixed with the row's
                                // sourcePath, and it is what reaches the page.
                                file = Server.MapPath("/upload/" + itemRow["folderName"].ToString() + "/file/" + itemRow["fileName"].ToString());
                                fileLocation = itemRow["sourcePath"].ToString() + "/upload/" + itemRow["folderName"].ToString() + "/file/" + itemRow["fileName"].ToString();
                                // When the file is not in the "file" subfolder, both paths fall
                                // back to the folder root. For example, "/upload/abc/file/x.pdf"
                                // becomes "/upload/abc/x.pdf".
                                if (!File.Exists(file))
                                {
                                    file = file.Replace("/file", "");
                                    fileLocation = fileLocation.Replace("/file", "");
                                }
                            }
                            else
                            {
                                // Image attachments get no existence check, so a missing image
                                // still produces a row.
                                file = Server.MapPath("/upload/" + itemRow["folderName"].ToString() + "/image/" + itemRow["fileName"].ToString());
                                fileLocation = itemRow["sourcePath"].ToString() + "/upload/" + itemRow["folderName"].ToString() + "/image/" + itemRow["fileName"].ToString();
                            }

                            DataRow tRow = dt.NewRow();
                            tRow["recId"] = itemRow["recId"].ToString();
                            tRow["FileLocation"] = fileLocation;
                            // The icon is whatever GetFileTypeImage returns for the URL, not for
                            // the physical path.
                            tRow["FileSrc"] = GetFileTypeImage(fileLocation);                            
                            // The visible name comes from the "display" column, not from the
                            // stored fileName.
                            tRow["FileName"] = itemRow["display"].ToString();
                            dt.Rows.Add(tRow);
                        }
                    }
                }

                rptOpenSurgeryFiles.DataSource = dt;
                rptOpenSurgeryFiles.DataBind();
            }
        }
        catch (Exception exc)
        {
            // Redirect is passed false, so the request thread is not aborted, and the explicit
            // return ends the method.
            exception.HandleException("Task:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true);
            Response.Redirect("/error", false);
            return;
        }
    }

    /// <summary>
    /// Applies only when the setup code is STUD-1. On the Profiles surface it relabels the
    /// save-and-back button, and on any surface whose name starts with "Device" it disables the
    /// save dropdown. Any other setup code leaves the buttons unchanged.
    /// </summary>
    private void PerformCustomPopulateAddOn()
    {
        try
        {
            oSetup setupItem = handler.ReturnSetup(false);
            if (setupItem.code == "STUD-1")
            {
                if (SurfaceApp.name == "Profiles")
                {
                    this.btnSaveBack.Text = "Profile Save";
                }
                else if (SurfaceApp.name.StartsWith("Device"))
                {
                    // This adds the HTML disabled attribute to the rendered element rather than
                    // setting a server Enabled property.
                    btnSaveDropdown.Attributes.Add("disabled","disabled");
                }
            }
        }
        catch (Exception exc)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }


    private bool PerformCustomSaveAddOn(oSurfaceItem _surfaceItem)
    {
        bool customCommitSuccess = false;

        try
        {
            oSetup setupItem = handler.ReturnSetup(false);
        }
        catch (Exception exc)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true);
            Response.Redirect("/error", false);
        }
        return customCommitSuccess;
    }
    /// <summary>
    /// Returns every form field to an empty or default state. It makes one pass over MainFieldTable
    /// per field type id and finds each control in pnlSurfaceForm by its surfaceFieldName,
    /// sometimes with a prefix or suffix. Controls that are not found are skipped. Field&lt;int&gt;
    /// throws on a null type id, which sends the request to the catch and then to /error.
    /// </summary>
    private void ResetControls()
    {
        try
        {

            DataTable surfaceFields = this.MainFieldTable;
            // Type 29 fields are read-only values shown in a label named "lbl" + name + "Value".
            EnumerableRowCollection<DataRow> query = from ctrlFlds in surfaceFields.AsEnumerable()
                                                     where ctrlFlds.Field<int>("surfaceFieldTypeId").Equals(29)
                                                     select ctrlFlds;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                string prefix = item["surfaceFieldName"].ToString();
                Label fielddisplay;
                fielddisplay = (Label)pnlSurfaceForm.FindControl("lbl" + prefix + "Value");
                if (fielddisplay != null)
                {
                    fielddisplay.Text = string.Empty;
                }
            }
            // Type 3 fields are text boxes whose ID equals the field name.
            query = from textboxes in surfaceFields.AsEnumerable()
                    where textboxes.Field<int>("surfaceFieldTypeId").Equals(3)
                    select textboxes;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                string fieldName = item["surfaceFieldName"].ToString();
                TextBox fielddisplay;
                fielddisplay = (TextBox)pnlSurfaceForm.FindControl(fieldName);
                if (fielddisplay != null)
                {
                    fielddisplay.Text = "";
                }
            }

            // Type 4 numeric boxes are cleared unless the row is marked isControlled.
            query = from numboxes in surfaceFields.AsEnumerable()
                    where numboxes.Field<int>("surfaceFieldTypeId").Equals(4)
                    select numboxes;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                bool isControlled = false;
                bool.TryParse(item["isControlled"].ToString(), out isControlled);
                string prefix = item["surfaceFieldName"].ToString();
                TextBox fielddisplay;
                fielddisplay = (TextBox)pnlSurfaceForm.FindControl(prefix);
                if (fielddisplay != null)
                {
                    // A controlled number works as a counter. It is locked and moved to the next
                    // value, so "7" becomes "8", and empty or non-numeric text becomes "1". An
                    // unparseable isControlled value counts as false, so that box is cleared
                    // instead.
                    if (isControlled)
                    {

                        int count = 0;
                        int.TryParse(fielddisplay.Text, out count);

                        count++;
                        fielddisplay.Enabled = false;
                        fielddisplay.Text = count.ToString();
                    }
                    else
                        fielddisplay.Text = "";
                }
            }

            // Type 5 decimal boxes are simply cleared.
            query = from decboxes in surfaceFields.AsEnumerable()
                    where decboxes.Field<int>("surfaceFieldTypeId").Equals(5)
                    select decboxes;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                string fieldName = item["surfaceFieldName"].ToString();
                TextBox fielddisplay;
                fielddisplay = (TextBox)pnlSurfaceForm.FindControl(fieldName);
                if (fielddisplay != null)
                {
                    fielddisplay.Text = "";
                }
            }

            // Type 6 drop-down lists.
            query = from piclists in surfaceFields.AsEnumerable()
                    where piclists.Field<int>("surfaceFieldTypeId").Equals(6)
                    select piclists;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                bool isCustomSource = false;
                bool.TryParse(item["isCustomSource"].ToString(), out isCustomSource);
                string fieldName = item["surfaceFieldName"].ToString();
                string fieldDisplay = item["surfaceFieldDisplay"].ToString();
                DropDownList fielddisplay;
                TextBox fielddisplayReason;
                fielddisplay = (DropDownList)pnlSurfaceForm.FindControl(fieldName);
                // The companion "reason" box is cleared even if the list itself is not found.
                fielddisplayReason = (TextBox)pnlSurfaceForm.FindControl("reason" + fieldName);

                if (fielddisplayReason != null)
                    fielddisplayReason.Text = "";

                if (fielddisplay != null)
                {

                    // Lists filled from a custom source reset to the "" item, and all others reset
                    // to "0". If the list already has items but not that value, the SelectedValue
                    // setter throws and the request ends at /error.
                    switch (isCustomSource)
                    {
                        case true:
                            fielddisplay.SelectedValue = "";
                            break;
                        case false:
                        default:
                            fielddisplay.SelectedValue = "0";
                            break;
                    }
                }
            }

            // Type 30 multi-select list boxes lose every selection but keep their items.
            query = from mpiclists in surfaceFields.AsEnumerable()
                    where mpiclists.Field<int>("surfaceFieldTypeId").Equals(30)
                    select mpiclists;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                string fieldName = item["surfaceFieldName"].ToString();
                ListBox fielddisplay;
                fielddisplay = (ListBox)pnlSurfaceForm.FindControl(fieldName);
                if (fielddisplay != null)
                {
                    fielddisplay.ClearSelection();
                }
            }

            // Type 7 date text boxes get their default text back.
            query = from dates in surfaceFields.AsEnumerable()
                    where dates.Field<int>("surfaceFieldTypeId").Equals(7)
                    select dates;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                string fieldName = item["surfaceFieldName"].ToString();
                // Unlike the other flags here, this uses bool.Parse. An empty or non-boolean
                // defaultToCurrent therefore throws instead of counting as false.
                bool defaultToCurrent = bool.Parse(item["defaultToCurrent"].ToString());
                string defaultValue = item["defaultValue"].ToString();
                int userTypeId = 0;
                int.TryParse(item["surfaceDateTypeId"].ToString(), out userTypeId);

                TextBox fieldDisplay;
                fieldDisplay = (TextBox)pnlSurfaceForm.FindControl(fieldName);
                if (fieldDisplay != null)
                {
                    // surfaceDateTypeId 2 formats as full month name plus year and 3 as year only.
                    // Any other value, including one that failed to parse (0), uses
                    // day/month/year.
                    String dateFormat = "dd/MM/yyyy";

                    if (userTypeId == 2)
                        dateFormat = "MMMM yyyy";
                    else if (userTypeId == 3)
                        dateFormat = "yyyy";

                    // The order is current server date, then the stored defaultValue exactly as
                    // written (not reformatted), then empty. Month names follow the thread's
                    // current culture.
                    if (defaultToCurrent)
                        fieldDisplay.Text = System.DateTime.Now.ToString(dateFormat);
                    else if (defaultValue != "")
                        fieldDisplay.Text = defaultValue;
                    else
                        fieldDisplay.Text = "";
                }
            }

            // Type 8 check boxes are unchecked.
            query = from boxes in surfaceFields.AsEnumerable()
                    where boxes.Field<int>("surfaceFieldTypeId").Equals(8)
                    select boxes;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                string fieldName = item["surfaceFieldName"].ToString();
                CheckBox fielddisplay;
                fielddisplay = (CheckBox)pnlSurfaceForm.FindControl(fieldName);
                if (fielddisplay != null)
                {
                    fielddisplay.Checked = false;

                }
            }
            // Type 9 radio lists.
            query = from radios in surfaceFields.AsEnumerable()
                    where radios.Field<int>("surfaceFieldTypeId").Equals(9)
                    select radios;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                string fieldName = item["surfaceFieldName"].ToString();
                RadioButtonList fielddisplay;
                TextBox fielddisplayReason;
                RequiredFieldValidator requiredField;
                fielddisplay = (RadioButtonList)pnlSurfaceForm.FindControl(fieldName);
                fielddisplayReason = (TextBox)pnlSurfaceForm.FindControl("reason" + fieldName);
                requiredField = (RequiredFieldValidator)pnlSurfaceForm.FindControl("req" + fieldName);

                // A SelectedIndex of -1 clears the choice. The reason box is cleared and disabled
                // only when the radio list itself was found, unlike the drop-down case above.
                if (fielddisplay != null)
                {
                    fielddisplay.SelectedIndex = -1;
                    if (fielddisplayReason != null)
                    {
                        fielddisplayReason.Text = "";
                        fielddisplayReason.Enabled = false;
                    }
                }
            }

            // Type 20 fields are also plain text boxes cleared by name.
            query = from caps in surfaceFields.AsEnumerable()
                    where caps.Field<int>("surfaceFieldTypeId").Equals(20)
                    select caps;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                string fieldName = item["surfaceFieldName"].ToString();
                TextBox fielddisplay;
                fielddisplay = (TextBox)pnlSurfaceForm.FindControl(fieldName);
                if (fielddisplay != null)
                {
                    fielddisplay.Text = "";

                }
            }

            // Type 25 fields span several numbered text boxes: name1, name2, and so on.
            query = from addrFlds in surfaceFields.AsEnumerable()
                    where addrFlds.Field<int>("surfaceFieldTypeId").Equals(25)
                    select addrFlds;


            // Boxes are cleared in number order until the first missing number, with a cap of 50.
            // For example, with name1 to name4 present, four boxes are cleared, the lookup of
            // name5 returns null, and the loop stops.
            foreach (DataRow item in query.ToList<DataRow>())
            {
                string fieldName = item["surfaceFieldName"].ToString();
                bool processNext = false;
                int num = 0;
                do
                {
                    processNext = false;
                    num++;
                    TextBox fielddisplay = (TextBox)pnlSurfaceForm.FindControl(fieldName + num.ToString());
                    if (fielddisplay != null)
                    {
                        fielddisplay.Text = "";
                        processNext = true;
                    }

                } while (processNext && num < 50);
            }



            // Type 26 check-box lists are panels whose child containers each hold a check box plus
            // an optional text box.
            query = from checkblsts in surfaceFields.AsEnumerable()
                    where checkblsts.Field<int>("surfaceFieldTypeId").Equals(26)
                    select checkblsts;



            foreach (DataRow item in query.ToList<DataRow>())
            {
                string fieldName = item["surfaceFieldName"].ToString();
                Panel fielddisplay;
                fielddisplay = pnlSurfaceForm.FindControl(fieldName) as Panel;
                if (fielddisplay != null)
                {
                    foreach (System.Web.UI.Control control in fielddisplay.Controls)
                    {
                        if (control != null)
                        {
                            if (control.Controls.Count > 0)
                            {
                                // Only the first child of each container is checked. An exact type
                                // match is required, so a subclass of CheckBox is skipped.
                                System.Web.UI.Control checkListItem = control.Controls[0];
                                if (checkListItem.GetType() == typeof(CheckBox))
                                {
                                    CheckBox iCheckBox = (CheckBox)checkListItem;
                                    iCheckBox.Checked = false;

                                    TextBox fielddisplay2;
                                    // The paired text box is found inside the same container under
                                    // the check box ID plus "Text". It is emptied and disabled to
                                    // match the unchecked box.
                                    fielddisplay2 = (TextBox)control.FindControl(iCheckBox.ID + "Text");
                                    if (fielddisplay2 != null)
                                    {
                                        fielddisplay2.Text = "";
                                        fielddisplay2.Enabled = false;
                                    }
                                }
                            }
                        }
                    }

                }
            }



            #region image fields

            // Type 17 image fields show their picture as the background of a div named name +
            // "Div".
            query = from imgFlds in surfaceFields.AsEnumerable()
                    where imgFlds.Field<int>("surfaceFieldTypeId").Equals(17)
                    select imgFlds;

            foreach (DataRow item in query.ToList<DataRow>())
            {
                string name = item["surfaceFieldName"].ToString();

                HtmlGenericControl imageDiv;

                imageDiv = (HtmlGenericControl)pnlSurfaceForm.FindControl(name + "Div");
                if (imageDiv != null)
                {
                    // The placeholder is set as an inline style and replaces the background image
                    // the div showed before.
                    string sImgNoImage = "/images/placeholder.png";
                    imageDiv.Style.Add("background-image", "url(" + sImgNoImage + ")");
                }
            }
            #endregion
        }
        catch (Exception exc)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// For each type 28 field, this reloads the stored field data rows for the item and passes them
    /// to SetSurfaceControlState. Rows are matched on the item's surfaceId and recId and ordered by
    /// recId. The query runs again for every such field.
    /// </summary>
    private void RefreshControls(oSurfaceItem _item)
    {
        try
        {
            DataTable surfaceFields = this.MainFieldTable;
            EnumerableRowCollection<DataRow> query = from ctrlFlds in surfaceFields.AsEnumerable()
                                                     where ctrlFlds.Field<int>("surfaceFieldTypeId").Equals(28)
                                                     select ctrlFlds;
            foreach (DataRow item in query.ToList<DataRow>())
            {
                SetSurfaceControlState(_item, xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId,surfaceItemId", _item.surfaceId + "," + _item.recId, "recId", "pal_", false).AsEnumerable(), item, null);
            }
        }
        catch (Exception exc)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
    /// <summary>
    /// When a surface is set but no item is loaded, the form is filled from an empty item that
    /// carries only the surface id.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        if (SurfaceApp != null)
        {
            if (this.SurfaceAppItem == null)
            {
                oSurfaceItem item = new oSurfaceItem();
                item.surfaceId = SurfaceApp.recId;
                this.PopulateSurfaceFormContentType(item);
            }
        }
    }

    /// <summary>
    /// Handles two cases. With a surface set, it restores state, wires the report buttons and
    /// chooses the visible buttons and tabs. Without one, it saves a parcel to session and
    /// redirects so that the next GET can restore from it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        bool custCompleted = false;;

        try
        {            
            // On a first GET the page can only start from a session parcel. The parcel is disposed
            // right after it is read, so it serves one load only.
            if (!Page.IsPostBack)
            {
                // Clears any redirect target left over from an earlier save action.
                utils.disposeSession("SaveSurfaceActionRedirect");

                if (utils.verifySession("SurfaceControlParcel"))
                {
                    oSurfaceControlParcel surfaceParcel = (oSurfaceControlParcel)Session["SurfaceControlParcel"];
                    SurfaceApp = surfaceParcel.SurfaceApp;
                    SurfaceAppItem = surfaceParcel.SurfaceAppItem;
                    SurfaceAppItemId = surfaceParcel.SurfaceAppItem.recId;
                    base.ParentSurfaceItemId = surfaceParcel.ParentSurfaceItemId;
                    ParentSurfaceId = surfaceParcel.ParentSurfaceId;
                    ChildParentSurfaceId = surfaceParcel.ChildParentSurfaceId;
                    ChildParentSurfaceItemId = surfaceParcel.ChildParentSurfaceItemId;
                    IsChildSurface = surfaceParcel.IsChildSurface;
                    IsSubChildSurface = surfaceParcel.IsSubChildSurface;
                    IsClone = surfaceParcel.IsClone;
                    utils.disposeSession("SurfaceControlParcel");
                }
                else
                {
                    // Without a parcel, the request is redirected to the same page with the query
                    // string removed. The return skips the rest of Load.
                    Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0], false);
                    return;
                }
            }

            // Click handlers added in code do not survive between requests, so they are attached
            // on every Load. Postback events are raised after Load, so attaching them here is
            // early enough. RegisterPostBackControl makes the button send a full postback instead
            // of an UpdatePanel partial one.
            ScriptManager scriptManager = ScriptManager.GetCurrent(Page);
            Button surfaceFormButton = this.pnlSurfaceForm.FindControl("ApplicantInformation_ApplicantInformation_SBFCandidateReport") as Button;
            if (surfaceFormButton != null)
            {
                surfaceFormButton.Click += new EventHandler(surfaceButton_Click);
                scriptManager.RegisterPostBackControl(surfaceFormButton);
            }

            // This id differs from the one hooked above, so both report buttons get the
            // same handler. This one is also wired on every request.
            UpdatePanel up = (UpdatePanel)this.FindControl("upApplicantInfo_ApplicantInformation");

            if (up != null)
            {
                Button surfaceFormButton2 = up.FindControl("ApplicantInfo_ApplicantInformation_SBFCanididateReport") as Button;
                if (surfaceFormButton2 != null)
                {
                    surfaceFormButton2.Click += new EventHandler(surfaceButton_Click);
                    scriptManager.RegisterPostBackControl(surfaceFormButton2);
                }
            }

            // The current user is read before the wizard checks that use its userType.
            oUser currentUser = handler.ReturnUser();
            if (SurfaceApp != null)
            {
                // A wizard surface shows step-by-step tab buttons only when the item is not
                // completed and the user is a Researcher or the setup code is GLOB-1. It also
                // needs more than one top-level tab that is not hidden from the wizard.
                if (SurfaceApp.isWizzard)
                {
                    oSetup setupItem = handler.ReturnSetup(false);
                    ArrayList alTabs = new ArrayList();
                    if (this.SurfaceAppItem != null)
                    {
                        custCompleted = this.SurfaceAppItem.isWizardCompleted;
                    }
                    if (!custCompleted && (currentUser.userType == (int)pNums.UserType.Researcher || setupItem.code == "GLOB-1"))
                    {
                        // Fetches active top-level (parentId 0) tab fields for this surface that
                        // are not hidden from the wizard, ordered by sequence.
                        alTabs = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId,isHiddenFromWizzard", this.SurfaceApp.recId.ToString() + ",1,0," + ((int)pNums.SurfaceFieldType.Tab).ToString() + ",0", "sequence", "pal_", false);

                        if (alTabs.Count > 1)
                        {
                            this.pnlWizzardButtons.Visible = true;
                            this.pnlFormButtons.Visible = false;
                            this.pnlFormButtonsSingleItem.Visible = false;
                            this.lnkSave.Visible = false;
                            this.lnkRefresh.Visible = false;
                            this.lnkBack.Visible = false;
                            // The last used tab is restored only on the first GET. Postbacks keep
                            // their tab through MaintainActiveTab further down.
                            if (!Page.IsPostBack) SetLastTabUsed(alTabs);
                        }
                        else if (setupItem.code == "SHOU-1" && currentUser.userType < 2)
                        {
                            pnlFormButtons.Visible = false;
                            pnlFormButtonsSingleItem.Visible = true;
                            pnlWizzardButtons.Visible = false;
                            lnkSave.Visible = false;
                            lnkRefresh.Visible = false;
                            lnkBack.Visible = false;
                            // Clearing the validation group and adding the client call lets
                            // ValidateSurfaceWizardTabs decide whether the click submits. A false
                            // result cancels the postback.
                            this.btnSaveSingle.ValidationGroup = "";
                            this.btnSaveSingle.OnClientClick = "javascript:return ValidateSurfaceWizardTabs();";
                        }
                        else // no wizzard tabs if single tab, so provide correct form buttons
                        {
                            pnlFormButtons.Visible = true;
                            pnlFormButtonsSingleItem.Visible = false;
                            pnlWizzardButtons.Visible = false;
                            lnkSave.Visible = true;
                            lnkRefresh.Visible = true;
                            lnkBack.Visible = true;

                            // Override basic save and back to also validate all fields before save.
                            this.btnSave.ValidationGroup = "";
                            this.btnSaveAndNew.ValidationGroup = "";
                            this.btnSaveBack.ValidationGroup = "";
                            this.btnSave.OnClientClick = "javascript:return ValidateSurfaceWizardTabs();";
                            this.btnSaveAndNew.OnClientClick = "javascript:return ValidateSurfaceWizardTabs();";
                            this.btnSaveBack.OnClientClick = "javascript:return ValidateSurfaceWizardTabs();";
                        }
                    }
                    else // hide wizzard tabs because it is viewing perserve wizzard behaviour
                    {


                        // Completed or not permitted: every active top-level tab is fetched,
                        // including those hidden from the wizard, and passed to SetTabsVisible
                        // with false.
                        alTabs = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", this.SurfaceApp.recId.ToString() + ",1,0," + ((int)pNums.SurfaceFieldType.Tab).ToString(), "sequence", "pal_", false);
                        SetTabsVisible(alTabs, false);
                        // The button choice here is the same as in the single-tab case above.
                        if (setupItem.code == "SHOU-1" && currentUser.userType < 2)
                        {
                            pnlFormButtons.Visible = false;
                            pnlFormButtonsSingleItem.Visible = true;
                            pnlWizzardButtons.Visible = false;
                            lnkSave.Visible = false;
                            lnkRefresh.Visible = false;
                            lnkBack.Visible = false;
                            this.btnSaveSingle.ValidationGroup = "";
                            this.btnSaveSingle.OnClientClick = "javascript:return ValidateSurfaceWizardTabs();";
                        }
                        else
                        {
                            pnlFormButtons.Visible = true;
                            pnlFormButtonsSingleItem.Visible = false;
                            pnlWizzardButtons.Visible = false;
                            lnkSave.Visible = true;
                            lnkRefresh.Visible = true;
                            lnkBack.Visible = true;

                            this.btnSave.ValidationGroup = "";
                            this.btnSaveAndNew.ValidationGroup = "";
                            this.btnSaveBack.ValidationGroup = "";
                            this.btnSave.OnClientClick = "javascript:return ValidateSurfaceWizardTabs();";
                            this.btnSaveAndNew.OnClientClick = "javascript:return ValidateSurfaceWizardTabs();";
                            this.btnSaveBack.OnClientClick = "javascript:return ValidateSurfaceWizardTabs();";
                        }
                    }
                }
                else
                {
                    // Surfaces without a wizard get the standard buttons, and their active
                    // top-level tabs go to SetTabsVisibleNoWizard.
                    pnlFormButtons.Visible = true;
                    pnlFormButtonsSingleItem.Visible = false;
                    pnlWizzardButtons.Visible = false;
                    lnkSave.Visible = true;
                    lnkRefresh.Visible = true;
                    lnkBack.Visible = true;


                    ArrayList al = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", this.SurfaceApp.recId.ToString() + ",1,0," + ((int)pNums.SurfaceFieldType.Tab).ToString(), "sequence", "pal_", false);

                    SetTabsVisibleNoWizard(al, true);
                }

                // The form is filled only on the first GET. Postbacks keep their control state
                // instead.
                if (!Page.IsPostBack)
                {
                    this.pnlSurfaceForm.Enabled = true;
                    this.btnNew.Enabled = true;

                    if (this.SurfaceAppItem != null)
                    {
                        if (SurfaceApp.isPublished)
                        {

                            // Published surfaces use the custom fill, and the rest use the
                            // standard one. The second argument is true for an item that has not
                            // been saved (recId 0).
                            PopulateSurfaceFormCustom(this.SurfaceAppItem, (this.SurfaceAppItem.recId == 0));
                        }
                        else
                        {

                            PopulateSurfaceForm(this.SurfaceAppItem, (this.SurfaceAppItem.recId == 0));

                        }
                    }


                    oSurface item = this.SurfaceApp;

                    bool newItem = false;

                    // The layout toggle, inline buttons and parent-surface options start hidden or
                    // disabled.
                    this.chkToggleLayout.Visible = false;
                    EnableInlineButtons(false);


                    this.pnlParentSurfaceOptions.Visible = false;
                }
                else
                {
                    // On postback, an unfinished wizard keeps its current tab. custCompleted is
                    // set only inside the wizard branch above, so it stays false for other
                    // surfaces.
                    if (!custCompleted && SurfaceApp.isWizzard)
                    {
                        if (this.ActiveTabPanel != null && this.ActiveTabPanel != string.Empty)
                        {
                            // wizzard interaction
                            ArrayList alTabs = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,parentId,surfaceFieldTypeId", this.SurfaceApp.recId.ToString() + ",1,0," + ((int)pNums.SurfaceFieldType.Tab).ToString(), "sequence", "pal_", false);
                            MaintainActiveTab(alTabs, false);
                        }
                    }
                }

                // The grid edit type is copied from MainGridOptions only while it is unset (zero
                // or less), and the value 1 is always overwritten.
                if (!(this.SurfaceAppGridEditTypeId > 0))
                {
                    int _surfaceAppGridEditTypeId = 1;

                    _surfaceAppGridEditTypeId = this.MainGridOptions.surfaceGridEditTypeId;


                    this.SurfaceAppGridEditTypeId = _surfaceAppGridEditTypeId;
                }



                // Forces upSurface to re-render on partial postbacks. The framework throws here
                // unless the panel's UpdateMode is Conditional.
                upSurface.Update();
            }
            else
            {
                // The parcel carries the current navigation properties and a fresh empty item, so
                // the redirected GET opens a new record.
                oSurfaceControlParcel surfaceParcel = new oSurfaceControlParcel();
                surfaceParcel.SurfaceApp = SurfaceApp;
                surfaceParcel.SurfaceAppItem = new oSurfaceItem();
                surfaceParcel.ParentSurfaceId = ParentSurfaceId;
                surfaceParcel.ParentSurfaceItemId = base.ParentSurfaceItemId;
                surfaceParcel.ChildParentSurfaceId = ChildParentSurfaceId;
                surfaceParcel.ChildParentSurfaceItemId = ChildParentSurfaceItemId;
                surfaceParcel.IsChildSurface = this.IsChildSurface;
                surfaceParcel.IsSubChildSurface = IsSubChildSurface;
                surfaceParcel.IsClone = IsClone;

                Session["SurfaceControlParcel"] = surfaceParcel;
                Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0], false);
            }
        }
        catch (Exception exc)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }


    /// <summary>
    /// A new item is started only when a surface is loaded.
    /// </summary>
    protected void btnNew_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.SurfaceApp != null)
            {
                NewItem();
            }
        }
        catch (Exception exc)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true);
            Response.Redirect("/error", false);
        }

    }
    /// <summary>
    /// Clears the previous bulk update result, refreshes its UpdatePanel and opens the bulk update
    /// modal through a startup script.
    /// </summary>
    protected void btnBulkUpdate_Click(object sender, EventArgs e)
    {
        this.TogglePanels("pnlSurfaceGrid");
        lblBulkUpdateResult.Text = "";

        this.pnlBulkUpdateResult.Visible = false;
        upBulkUpdate.Update();
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "showBulkUpdateModal", "$('#modBulkUpdate').modal('show');", true);
    }
    protected void btnSaveBulkUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // An empty pnlBulkUpdate means there are no fields to apply, so the modal reopens with
            // a message and nothing else runs.
            if (!(pnlBulkUpdate.Controls.Count > 0))
            {
                //no fields to update
                this.TogglePanels("pnlSurfaceGrid");
                this.pnlBulkUpdateResult.Visible = true;
                this.lblBulkUpdateResult.Text = "No fields to update.";
                // After a partial postback, the leftover modal backdrop and body class are removed
                // before showing the modal again, so the overlays do not stack.
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "showBulkUpdateModal", "$('.modal-backdrop').remove();  $('body').removeClass('modal-open');$('#modBulkUpdate').modal('show');", true);
                return;
            }

            bool okay = false;
            bool itemsSelected = false;
            ArrayList selectedItems = null;

            pnlBulkUpdateResult.Visible = true;
            if (!itemsSelected)
                this.lblBulkUpdateResult.Text = "No items have been selected.";
            else if (okay)
            {
                this.ClearBulkUpdate(selectedItems);
                this.lblBulkUpdateResult.Text = "All selected items have been updated successfully.";
            }
            else
                this.lblBulkUpdateResult.Text = "Bulk update failed.";
            upBulkUpdate.Update();
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "showBulkUpdateModal", "$('.modal-backdrop').remove();  $('body').removeClass('modal-open');$('#modBulkUpdate').modal('show');", true);

        }
        catch (Exception exc)
        {
            exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }

}
