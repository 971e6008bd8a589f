/*
 * Handles every click from the surface form's buttons and link buttons, choosing the action by the
 * sender's control ID. The report action resolves which surface and item the report belongs to,
 * writes it as a PDF under the upload folder, and streams that file back as a download. The other
 * button actions toggle a visit log's status, copy values between person sections of the form, or
 * save the form and put the account, modifier list and billing lines into Session before
 * redirecting. Every action reads the form's shared state: SurfaceApp, SurfaceAppItemId,
 * ParentSurfaceId and the controls inside pnlSurfaceForm.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using framework_library;
using framework_business;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using Telerik.Web.UI;
using System.Linq;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    /// <summary>
    /// Shared click handler for the form's buttons. LinkButton and Button are separate WebControl
    /// types, so at most one branch runs. A sender of any other type does nothing, and so does an
    /// ID that no case lists. IDs are compared exactly, so renaming a control in the markup needs
    /// the matching case label changed here too.
    /// </summary>
    protected void surfaceButton_Click(object sender, EventArgs e)
    {
        // Of the link buttons, only the report ID is handled. The Button branch below repeats the
        // same report steps for a Button with that ID.
        if (sender is LinkButton)
        {
            LinkButton control = (LinkButton)sender;
            string id = control.ID;
            switch (id)
            {
                #region ApplicantInformation_ApplicantInformation_SBFCandidateReport
                case "ApplicantInformation_ApplicantInformation_SBFCandidateReport":
                    // Starts from the surface and item being viewed. On the "Profiles" surface
                    // these are used as they are.
                    int surfaceId = SurfaceApp.recId;
                    int surfaceItemId = SurfaceAppItemId;
                    // On any other surface, the report is built for the parent item instead. The
                    // parent's id comes from the query row, and its surface comes from the surface
                    // item record.
                    if (SurfaceApp.name != "Profiles")
                    {
                        // Expects at least one row. An empty table makes Rows[0] throw
                        // IndexOutOfRangeException before any report is made.
                        DataTable dt = xData.GetSurfaceQueryItemData(surfaceId, surfaceItemId);
                        DataRow dr = dt.Rows[0];
                        // A DBNull column gives "" from ToString, and Convert.ToInt32("") throws
                        // FormatException, so the row must carry a numeric parent id.
                        surfaceItemId = Convert.ToInt32(dr["ParentSurfaceItemId"].ToString());
                        // The loop keeps the surfaceId of the last match. If no item has that
                        // recId, surfaceId stays at SurfaceApp.recId while surfaceItemId is
                        // already the parent's id.
                        foreach (oSurfaceItem si in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", surfaceItemId.ToString()))
                        {
                            surfaceId = si.surfaceId;
                        }
                    }
                    // Builds the report HTML from the resolved pair, which may differ from the
                    // current surface and item.
                    string FOMAHTML = xSurfaceCustomMethod.GenerateSBFProfileReport(surfaceId, surfaceItemId);
                    // The name uses the current SurfaceAppItemId, not the resolved parent id. "hh"
                    // is the 12-hour hour with no AM/PM marker, so for item 57, clicks at 01:05
                    // and 13:05 on the same day both produce a name ending "-01-05.pdf".
                    string documentName = "SBF_" + SurfaceAppItemId.ToString() + "_" + DateTime.Now.ToString("yyyy-MM-dd-hh-mm") + ".pdf";
                    // MapPath turns the application-relative folder into a physical path. The PDF
                    // is written there and read back from there.
                    string filePath = HttpContext.Current.Server.MapPath("~/upload/documents/");
                    utils.validateFolder(filePath);
                    // Only a true result streams the file. On false, the postback ends normally
                    // and shows no message.
                    if (utils.ConvertHTMLToPDFFile(FOMAHTML, filePath + documentName, true, "", "", false, "", ""))
                    {
                        // Discards output already buffered for the page, so the response body
                        // holds only the PDF bytes.
                        Response.Clear();
                        Response.ContentType = "Application/pdf";
                        // "attachment" makes the browser save the file rather than navigate to it.
                        // The name has no spaces, so it is sent unquoted.
                        Response.AppendHeader("Content-Disposition", "attachment; filename=" + documentName);
                        // TransmitFile sends the file from disk without loading it into memory
                        // first.
                        Response.TransmitFile(filePath + documentName);
                        Response.Flush();
                        // After the flush, SuppressContent stops the page's own markup from being
                        // appended to the PDF response.
                        Response.SuppressContent = true;
                        // CompleteRequest skips the remaining pipeline events without throwing
                        // ThreadAbortException, as Response.End would.
                        HttpContext.Current.ApplicationInstance.CompleteRequest();
                    }
                    break;
                #endregion
            }
        }
        else if (sender is Button)
        {
            Button button = (Button)sender;
            string id = button.ID;
            switch (id)
            {
                #region PatientProfile_PatientStatus
                // The button's Text is both its label and the status it holds, so the branch taken
                // depends on the text left by the last postback.
                case "PatientProfile_PatientStatus":
                    // Only the exact text "Status: Pending" starts a visit. Any other text,
                    // including "Status: In Progress", takes the else branch and closes visits.
                    if (button.Text == "Status: Pending")
                    {
                        // The new log entry records sign-in time now for the current item. It is
                        // saved only after the existing entries are closed.
                        oMedicalPatientVisitLog pt = new oMedicalPatientVisitLog();
                        pt.signInDate = DateTime.Now;
                        pt.surfaceItemId = SurfaceAppItemId;
                        // Every existing log for this item gets a sign-out time of now and is
                        // written back, including entries that were already signed out. The sort
                        // order has no effect because all rows are updated.
                        foreach (oMedicalPatientVisitLog vp in xData.GetTypedByCriteriaSpecific("recId", typeof(oMedicalPatientVisitLog), "surfaceItemId", SurfaceAppItemId.ToString(), "signInDate DESC"))
                        {
                            vp.signOutDate = DateTime.Now;
                            xData.UpdateTyped("recId", vp.recId.ToString(), typeof(oMedicalPatientVisitLog), vp);
                        }
                        // Saving after the loop keeps the new entry out of the closing pass, so it
                        // stays open with no sign-out date.
                        xData.SaveTyped("recId", typeof(oMedicalPatientVisitLog), pt);
                        // Of the three status classes, only btn-success is left on the button,
                        // matching the "In Progress" text set next.
                        button.AddCssClass("btn-success");
                        button.RemoveCssClass("btn-warning");
                        button.RemoveCssClass("btn-danger");
                        button.Text = "Status: In Progress";
                    }
                    else
                    {
                        // Same closing pass as above, but no new entry is added, so the item is
                        // left with no open visit.
                        foreach (oMedicalPatientVisitLog vp in xData.GetTypedByCriteriaSpecific("recId", typeof(oMedicalPatientVisitLog), "surfaceItemId", SurfaceAppItemId.ToString(), "signInDate DESC"))
                        {
                            vp.signOutDate = DateTime.Now;
                            xData.UpdateTyped("recId", vp.recId.ToString(), typeof(oMedicalPatientVisitLog), vp);
                        }
                        // Of the three status classes, only btn-warning is left, matching the
                        // "Pending" text.
                        button.AddCssClass("btn-warning");
                        button.RemoveCssClass("btn-success");
                        button.RemoveCssClass("btn-danger");
                        button.Text = "Status: Pending";
                    }
                    break;
                #endregion
                #region PatientInformation_PersonResponsibleforAccountPayment_CopyFromPatient
                // Copies the patient's details into the account-payment section. Beyond the fields
                // listed in the comment below, it also copies the six postal and six physical
                // address lines, employer and occupation. The Title is copied by SelectedIndex, so
                // both title lists must hold the same items in the same order. A missing control
                // makes the cast yield null and the .Text or .SelectedIndex access throws
                // NullReferenceException.
                case "PatientInformation_PersonResponsibleforAccountPayment_CopyFromPatient":
                    // Title &FirstNames & Surname & IDPassportNumber & DateofBirth & MobileNumber & TelephoneH & TelephoneW & EmailAddress
                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Title")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_Title")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_FirstNames")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_FirstNames")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Surname")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_Surname")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_IDPassportNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_IDPassportNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_DateofBirth")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_DateofBirth")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_MobileNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_MobileNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_TelephoneH")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_TelephoneH")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_TelephoneW")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_TelephoneW")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_EmailAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_EmailAddress")).Text;

                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PostalAddress1")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PostalAddress1")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PostalAddress2")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PostalAddress2")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PostalAddress3")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PostalAddress3")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PostalAddress4")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PostalAddress4")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PostalAddress5")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PostalAddress5")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PostalAddress6")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PostalAddress6")).Text;

                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PhysicalAddress1")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PhysicalAddress1")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PhysicalAddress2")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PhysicalAddress2")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PhysicalAddress3")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PhysicalAddress3")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PhysicalAddress4")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PhysicalAddress4")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PhysicalAddress5")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PhysicalAddress5")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_PhysicalAddress6")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PhysicalAddress6")).Text;

                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_EmployerName")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_EmployerName")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Occupation")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_Occupation")).Text;
                    break;
                #endregion
                #region PatientInformation_PersonResponsibleforAccountPayment_CopyFromSpouse
                // Copies the spouse's details into the account-payment section. Unlike the patient
                // copy, no address lines are taken; only the listed fields plus employer and
                // occupation are copied.
                case "PatientInformation_PersonResponsibleforAccountPayment_CopyFromSpouse":
                    // Title &FirstNames & Surname & IDPassportNumber & DateofBirth & MobileNumber & TelephoneH & TelephoneW & EmailAddress

                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Title")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_Title")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_FirstNames")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_FirstNames")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Surname")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_Surname")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_IDPassportNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_IDPassportNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_DateofBirth")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_DateofBirth")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_MobileNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_MobileNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_TelephoneH")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_TelephoneH")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_TelephoneW")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_TelephoneW")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_EmailAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_EmailAddress")).Text;

                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_EmployerName")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_EmployerName")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Occupation")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_Occupation")).Text;
                    break;
                #endregion
                #region PatientInformation_PersonResponsibleforAccountPayment_CopyFromMother
                // Copies the mother's details into the account-payment section, with the same
                // field set as the spouse copy. Values the mother section doesn't supply are left
                // as they were.
                case "PatientInformation_PersonResponsibleforAccountPayment_CopyFromMother":
                    // Title &FirstNames & Surname & IDPassportNumber & DateofBirth & MobileNumber & TelephoneH & TelephoneW & EmailAddress

                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Title")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_Title")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_FirstNames")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_FirstNames")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Surname")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_Surname")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_IDPassportNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_IDPassportNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_DateofBirth")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_DateofBirth")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_MobileNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_MobileNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_TelephoneH")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_TelephoneH")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_TelephoneW")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_TelephoneW")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_EmailAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_EmailAddress")).Text;

                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_EmployerName")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_EmployerName")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Occupation")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_Occupation")).Text;
                    break;
                #endregion
                #region PatientInformation_PersonResponsibleforAccountPayment_CopyFromFather
                // Copies the father's details into the account-payment section, with the same
                // field set as the mother and spouse copies.
                case "PatientInformation_PersonResponsibleforAccountPayment_CopyFromFather":
                    // Title &FirstNames & Surname & IDPassportNumber & DateofBirth & MobileNumber & TelephoneH & TelephoneW & EmailAddress

                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Title")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_Title")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_FirstNames")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_FirstNames")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Surname")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_Surname")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_IDPassportNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_IDPassportNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_DateofBirth")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_DateofBirth")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_MobileNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_MobileNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_TelephoneH")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_TelephoneH")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_TelephoneW")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_TelephoneW")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_EmailAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_EmailAddress")).Text;

                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_EmployerName")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_EmployerName")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPayment_Occupation")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_Occupation")).Text;
                    break;
                #endregion
                #region PatientInformation_EmergencyContact_CopyFromFather
                // Fills the emergency contact from the father section: title index, names and
                // three phone numbers. ID, birth date and email are not copied. Relationship is
                // overwritten with a fixed literal rather than read from the form.
                case "PatientInformation_EmergencyContact_CopyFromFather":
                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_Title")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_Title")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_FirstNames")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_FirstNames")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_Surname")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_Surname")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_MobileNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_MobileNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_TelephoneH")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_TelephoneH")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_TelephoneW")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_FatherDetails_TelephoneW")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_Relationship")).Text = "Father";
                    break;
                #endregion
                #region PatientInformation_EmergencyContact_CopyFromMother
                // Same field set as the father copy, taken from the mother section, with its own
                // fixed relationship literal.
                case "PatientInformation_EmergencyContact_CopyFromMother":
                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_Title")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_Title")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_FirstNames")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_FirstNames")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_Surname")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_Surname")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_MobileNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_MobileNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_TelephoneH")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_TelephoneH")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_TelephoneW")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_MotherDetails_TelephoneW")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_Relationship")).Text = "Mother";
                    break;
                #endregion
                #region PatientInformation_EmergencyContact_CopyFromSpouse
                // Same field set as the parent copies, taken from the spouse section. The
                // relationship is written as the exact literal below, so any code that compares
                // against it must use the same spelling.
                case "PatientInformation_EmergencyContact_CopyFromSpouse":
                    // Title &FirstNames & Surname

                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_Title")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_Title")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_FirstNames")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_FirstNames")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_Surname")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_Surname")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_MobileNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_MobileNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_TelephoneH")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_TelephoneH")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_TelephoneW")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsifapplicable_TelephoneW")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_EmergencyContact_Relationship")).Text = "Spouce";
                    break;
                #endregion
                #region PatientInformation_SpouseDetailsIfapplicable_CopyPatientAddress
                // Copies the patient's residential and postal address into the spouse fields. It
                // then calls Update on the named UpdatePanel, so that panel is re-rendered in a
                // partial postback.
                case "PatientInformation_SpouseDetailsIfapplicable_CopyPatientAddress":
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_ResidentialAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_ResidentialAddress")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_PostalAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PostalAddress")).Text;
                    ((UpdatePanel)pnlSurfaceForm.FindControl("upPatientInformation_PatientDetails")).Update();
                    break;
                #endregion
                #region PatientInformation_PatientDetails_CopyResidentialToPostal
                // Postal address becomes an exact copy of the residential text, overwriting what
                // was there. The patient panel is refreshed so the copy shows without a full
                // postback.
                case "PatientInformation_PatientDetails_CopyResidentialToPostal":
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PostalAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_ResidentialAddress")).Text;
                    ((UpdatePanel)pnlSurfaceForm.FindControl("upPatientInformation_PatientDetails")).Update();
                    break;
                #endregion
                #region PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_CopyAllFromPatient
                // Fills the main-member section from the patient, including gender by
                // SelectedIndex and both addresses. Employer is not copied. Both dropdown pairs
                // must list the same items in the same order for the index copy to select the same
                // value.
                case "PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_CopyAllFromPatient":
                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_Title")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_Title")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_Surname")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_Surname")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_FirstNames")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_FirstNames")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_IDPassportNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_IDPassportNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_DateofBirth")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_DateofBirth")).Text;
                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_Gender")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_Gender")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_MobileNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_MobileNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_TelephoneH")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_TelephoneH")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_TelephoneW")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_TelephoneW")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_EmailAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_EmailAddress")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_ResidentialAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_ResidentialAddress")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_PostalAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PatientDetails_PostalAddress")).Text;
                    ((UpdatePanel)pnlSurfaceForm.FindControl("upPatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid")).Update();
                    break;
                #endregion
                #region PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_CopyAllFromSpouse
                // Same as the patient copy but from the spouse section, with employer name copied
                // too. The Update call targets the spouse section's panel.
                case "PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_CopyAllFromSpouse":
                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_Title")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_Title")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_Surname")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_Surname")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_FirstNames")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_FirstNames")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_IDPassportNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_IDPassportNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_DateofBirth")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_DateofBirth")).Text;
                    ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_Gender")).SelectedIndex = ((DropDownList)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_Gender")).SelectedIndex;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_MobileNumber")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_MobileNumber")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_TelephoneH")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_TelephoneH")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_TelephoneW")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_TelephoneW")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_EmailAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_EmailAddress")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_ResidentialAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_ResidentialAddress")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_PostalAddress")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_PostalAddress")).Text;
                    ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_PersonResponsibleforAccountPaymentMainMemberofMedicalAid_EmployerName")).Text = ((TextBox)pnlSurfaceForm.FindControl("PatientInformation_SpouseDetailsIfapplicable_EmployerName")).Text;
                    ((UpdatePanel)pnlSurfaceForm.FindControl("upPatientInformation_SpouseDetailsIfapplicable")).Update();
                    break;
                #endregion
                #region ApplicantInformation_ApplicantInformation_SBFCandidateReport
                // Identical to the LinkButton report case. Variables declared in a switch section
                // are scoped to the whole switch block, so surfaceId, surfaceItemId, dt, dr,
                // FOMAHTML, documentName and filePath can't be redeclared in another case of this
                // switch.
                case "ApplicantInformation_ApplicantInformation_SBFCandidateReport":
                    int surfaceId = SurfaceApp.recId;
                    int surfaceItemId = SurfaceAppItemId;
                    if (SurfaceApp.name != "Profiles")
                    {
                        DataTable dt = xData.GetSurfaceQueryItemData(surfaceId, surfaceItemId);
                        DataRow dr = dt.Rows[0];
                        surfaceItemId = Convert.ToInt32(dr["ParentSurfaceItemId"].ToString());
                        foreach (oSurfaceItem si in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", surfaceItemId.ToString()))
                        {
                            surfaceId = si.surfaceId;
                        }
                    }
                    string FOMAHTML = xSurfaceCustomMethod.GenerateSBFProfileReport(surfaceId, surfaceItemId);
                    string documentName = "SBF_" + SurfaceAppItemId.ToString() + "_" + DateTime.Now.ToString("yyyy-MM-dd-hh-mm") + ".pdf";
                    string filePath = HttpContext.Current.Server.MapPath("~/upload/documents/");
                    utils.validateFolder(filePath);
                    if (utils.ConvertHTMLToPDFFile(FOMAHTML, filePath + documentName, true, "", "", false, "", ""))
                    {
                        Response.Clear();
                        Response.ContentType = "Application/pdf";
                        Response.AppendHeader("Content-Disposition", "attachment; filename=" + documentName);
                        Response.TransmitFile(filePath + documentName);
                        Response.Flush();
                        Response.SuppressContent = true;
                        HttpContext.Current.ApplicationInstance.CompleteRequest();
                    }
                    break;
                #endregion
                // Saves the form, then prepares account and billing data in Session and redirects.
                // When the save fails, nothing is prepared and an error is shown instead.
                case "BillingParameters_OtherIfApplicable_RedirecttoBillingModule":
                    // The three flags are passed as false. Everything below runs only when the
                    // save reports success.
                    if (PerformSave(false, false, false))
                    {
                        // The account is built for the parent item, not the current notes item.
                        int accItemId = base.ParentSurfaceItemId;
                        oUser currentUser = handler.ReturnUser();
                        string noteSurfaceFieldType = "";
                        int noteSurfaceFieldId = 0;
                        // The criteria string lines up value by value with the comma-separated
                        // column list. For example, ParentSurfaceId 12 gives "12,21,1", meaning
                        // surface 12, field type 21, active. The loop keeps the first matching
                        // field and stops.
                        foreach (oSurfaceField sf in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive", ParentSurfaceId.ToString() + "," + 21.ToString() + ",1"))
                        {
                            noteSurfaceFieldType = sf.surfaceFieldName;
                            noteSurfaceFieldId = sf.recId;
                            break;
                        }
                        // Stores the field's recId under this key, and 0 when no field matched.
                        // The value is stored, not the name.
                        Session["noteSurfaceFieldName"] = noteSurfaceFieldId; 
                        // Builds the account from the parent item and surface for the logged-in
                        // user. The same object is stored in Session and passed to the
                        // billing-line builder below.
                        oAccount acc = xDebtors.SetAccountItem(accItemId, ParentSurfaceId, currentUser);

                        Session["account"] = acc;
                        // Stores the fixed value "Redirected" as the load type, alongside the
                        // account, before the redirect.
                        Session["loadType"] = "Redirected";

                        // The consultation date comes from the date text box as entered, through
                        // the shared string-to-date helper.
                        DateTime consultationDate = utils.formatStringToDate(GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date.Text);
                        //diagnosisCode ------------------
                        string primaryICD10Code = "";
                        string primaryExternalICD10 = "";
                        // With no primary item selected, both the primary code and the external
                        // cause code stay "".
                        if (ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10.SelectedItem != null)
                        {
                            // Looks up the selected item's value as an ICD10 recId and uses the
                            // first match. The external cause text is taken only when that code is
                            // flagged external; otherwise it stays "".
                            foreach (oMedicalICD10 icd10 in xData.GetTypedByCriteriaSpecific("recId", typeof(oMedicalICD10), "recId", ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10.SelectedItem.Value))
                            {
                                primaryICD10Code = icd10.icdCode;
                                if(icd10.isExternal)
                                    primaryExternalICD10 = ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.Text;
                                break;
                            }
                        }

                        // Joins the values of every selected secondary item with commas, for
                        // example "14,87". No selection gives "".
                        string secondaryICD10Code = string.Join(",", Extensions.GetSelectedItems(ModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10.Items).Select(x => x.Value).ToArray());
                        string authorisedNumbe = GeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber.Text;
                        // The label's value is the default referring doctor. A non-empty text box
                        // replaces it, and whitespace alone counts as non-empty.
                        string RefDoctor = lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelValue.Text;
                        if (GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor.Text != "")
                            RefDoctor = GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor.Text;

                        string RefDrType = GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber.Text;
                        // TryParse leaves 0 when the selected value isn't a number. No selection
                        // also leaves 0.
                        int placeOfServiceCode = 0;
                        if (GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService.SelectedItem != null)
                            int.TryParse(GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService.SelectedItem.Value, out placeOfServiceCode);

                        // Any value of 0 or below becomes 19. So "abc" or "-3" gives 19, while
                        // "21" stays 21.
                        if (placeOfServiceCode <= 0)
                            placeOfServiceCode = 19;


                        // tendons
                        string tendonIndicator = "";
                        Label lblProcedureRecId;
                        DropDownList ddTendon;

                        // Builds one segment per repeater row with both controls present, each
                        // ending in "~|~". A visible row adds "recId,selected value", or "recId,0"
                        // when nothing is selected; a hidden row adds "recId,REMOVE". For example,
                        // visible row 101 with "2" plus hidden row 102 gives
                        // "101,2~|~102,REMOVE~|~". Rows missing either control add nothing.
                        foreach (RepeaterItem item in rptTendons.Items)
                        {
                            lblProcedureRecId = (Label)item.FindControl("lblProcedureRecId");
                            ddTendon = (DropDownList)item.FindControl("ddTendon");

                            if (lblProcedureRecId != null && ddTendon != null)
                            {
                                if(item.Visible)
                                    tendonIndicator = tendonIndicator + lblProcedureRecId.Text + "," + (ddTendon.SelectedItem != null ? ddTendon.SelectedItem.Value : "0") + "~|~";
                                else
                                    tendonIndicator = tendonIndicator + lblProcedureRecId.Text + ",REMOVE~|~";

                            }
                        }

                        // Each entry is a modifier code, optionally followed by values, joined
                        // with ";". Entries are added in the order of the checks below, with
                        // "0005" always last.
                        List<string> modList = new List<string>();

                        string modType, modCode, descriptionVal1, descriptionVal2;
                        // Each modifier container holds its CheckBox as its second child. The
                        // count and type checks stop an index or cast exception when the container
                        // is laid out differently; a missing checkbox simply skips that modifier.
                        if (ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20.Controls.Count > 1 && ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20.Controls[1] is CheckBox && ((CheckBox)ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20.Controls[1]).Checked)
                        {
                            modType = "0009";
                            // The registration number is trimmed and passed through
                            // stripCharacters, while the surname is only trimmed. This gives
                            // entries like "0009;<reg>;<surname>".
                            descriptionVal1 = utils.stripCharacters(ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber.Text.Trim());//regnumber
                            descriptionVal2 = ModifierandICD10Confirmation_ModifierConfirmation_Surname.Text.Trim();      //lastname 
                            modList.Add(modType + ";" + descriptionVal1 + ";" + descriptionVal2);
                        }

                        string modTypeBMI, descriptionValBMI1, descriptionValBMI2;
                        if (ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50.Controls.Count > 1 && ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50.Controls[1] is CheckBox && ((CheckBox)ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50.Controls[1]).Checked)
                        {
                            modTypeBMI = "0018";
                            // Height and weight are taken as raw, untrimmed text, giving
                            // "0018;<height>;<weight>".
                            descriptionValBMI1 = ModifierandICD10Confirmation_ModifierConfirmation_Heightcm.Text;//Height
                            descriptionValBMI2 = ModifierandICD10Confirmation_ModifierConfirmation_Weightkg.Text;//Weight
                            modList.Add(modTypeBMI + ";" + descriptionValBMI1 + ";" + descriptionValBMI2);
                        }

                        string descriptionValTimeInTheatre1, descriptionValTimeInTheatre2;
                        if (ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure.Controls.Count > 1 && ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure.Controls[1] is CheckBox && ((CheckBox)ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure.Controls[1]).Checked)
                        {
                            // This entry has just two parts, code and minutes, for example
                            // "0011;45". It is sent to the billing builder but removed from the
                            // list stored for the next page.
                            descriptionValTimeInTheatre1 = "0011";
                            descriptionValTimeInTheatre2 = ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes.Text;
                            modList.Add(descriptionValTimeInTheatre1 + ";" + descriptionValTimeInTheatre2);
                        }


                        string descRevisionVal1;
                        if (ModifierandICD10Confirmation_ModifierConfirmation_0014Revision.Controls.Count > 1 && ModifierandICD10Confirmation_ModifierConfirmation_0014Revision.Controls[1] is CheckBox && ((CheckBox)ModifierandICD10Confirmation_ModifierConfirmation_0014Revision.Controls[1]).Checked)
                        {
                            // The revision modifier adds the bare code with no values.
                            descRevisionVal1 = "0014";
                            modList.Add(descRevisionVal1);
                        }

                        string modListModType, modListdescriptionVal1, modListdescriptionVal2;
                        if (ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant.Controls.Count > 1 && ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant.Controls[1] is CheckBox && ((CheckBox)ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant.Controls[1]).Checked)
                        {
                            modListModType = "0008";
                            // Same shape as the assistant entry: stripped registration number and
                            // trimmed surname, giving "0008;<reg>;<surname>".
                            modListdescriptionVal1 = utils.stripCharacters(ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber.Text.Trim());//regnumber
                            modListdescriptionVal2 = ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname.Text.Trim();      //lastname 
                            modList.Add(modListModType + ";" + modListdescriptionVal1 + ";" + modListdescriptionVal2);
                        }

                        // "0005" is added on every run, so the list passed to billing is never
                        // empty.
                        modList.Add("0005");
                        // The full list is stored first and replaced by the filtered list after
                        // the billing lines are built.
                        Session["modListSurgicalNotes"] = modList;
                        // Billing lines are built from the full modifier list, including any
                        // "0011" entry, together with every value gathered above. The result is
                        // kept in Session for after the redirect.
                        Session["billingLinesSurgicalNotes"] = xDebtors.SetAccountBillingLines(
                            acc, modList, consultationDate, primaryICD10Code, primaryExternalICD10, secondaryICD10Code, authorisedNumbe, RefDoctor, RefDrType, placeOfServiceCode, tendonIndicator);
                       
                        // Keeps every entry except those whose first four characters are "0011".
                        // The length check keeps Substring(0, 4) in range. For example,
                        // ["0011;45","0014","0005"] becomes ["0014","0005"].
                        List<string> modListTemp = new List<string>();
                        foreach(string value in modList)
                        {
                            if(value.Length > 3)
                            {
                                if(value.Substring(0, 4) != "0011")
                                {
                                    modListTemp.Add(value);
                                }
                            }
                        }
                        // The stored list holds the filtered entries, or null when none are left.
                        if(modListTemp.Count > 0)
                        {
                            Session["modListSurgicalNotes"] = modListTemp;
                        }
                        else
                        {
                            Session["modListSurgicalNotes"] = null;
                        }

                        // Passing false doesn't throw ThreadAbortException, so the rest of the
                        // page lifecycle still runs. Every Session value above is set before this
                        // call, so they are in place when the redirect is sent.
                        Response.Redirect("/pages/enquiry", false);

                    }
                    else
                    {
                        // The failed-save path shows this message in the result panel and sets no
                        // Session values.
                        lblResult.Text = "Error: Data could not be saved.";
                        pnlResult.Visible = true;
                    }
                    break;
            }
        }
    }
}
