/*
 * Copies what the user entered on the surgical notes form into an oSurgicalNotes entity. It writes
 * that entity through xData as an update when it has a recId, or as an insert otherwise, and then
 * stores per-field surface data for the surface's active standard fields. Single-choice lists
 * become integers, and multi-select lists and checkbox groups become comma-joined strings. A few
 * fields pack rows and reasons with the "~|~" and "~R~" markers. The instance held in base.Entity
 * is reused when present, so values not set here survive from the loaded record. Any exception
 * goes to exception.HandleException before a redirect to /error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Collections;
using System.Reflection;
using System.Web.UI.HtmlControls;
using framework_business;
using framework_library;
public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase {
    /// <summary>
    /// Saves custom data to the form
    /// </summary>
    /// <param name="_surfaceItem">The surface item that is being saved</param>
    /// <param name="createParentSurfaceItem">Determines if the parent surface item has to be created</param>
    /// <returns>True if the surgical notes were saved</returns>
    private bool SaveSurfaceFormCustom(ref oSurfaceItem _surfaceItem, ref bool createParentSurfaceItem) {
        // Stays false unless the update call reports success or the insert hands back a positive
        // recId. The catch block does not reset it, so a failure after a successful write still
        // returns true.
        bool success = false;

        // Every int.Parse on a list value and each xData call runs inside this try. A bad value
        // therefore ends the whole save at the catch below, and later fields and surface data are
        // not written.
        try {
            //Performs the custom save add on tasks if we are in a custom save add on environment
            PerformCustomSaveAddOn(_surfaceItem);

            // The current user is fetched here but only consulted at the end, to decide whether
            // the surface item gets a registered-user link.
            oUser oUser = handler.ReturnUser();
            oSurgicalNotes oSurgicalNotes = new oSurgicalNotes();
            // When the control already holds an entity, the fresh object is discarded and that
            // same instance is filled in instead. Its recId then selects the update path below,
            // and any property not assigned in this method keeps its loaded value. The cast needs
            // base.Entity to be an oSurgicalNotes; any other type throws and lands in the catch.
            if (base.Entity != null) oSurgicalNotes = (oSurgicalNotes)(base.Entity);
            // These keys tie the record to the surface item and surface being saved. isActive is
            // forced to true on every save, including updates of an existing record.
            oSurgicalNotes.itemID = _surfaceItem.recId;
            oSurgicalNotes.surfaceId = _surfaceItem.surfaceId;
            oSurgicalNotes.isActive = true;
            oSurgicalNotes.ParentSurfaceItemId = base.ParentSurfaceItemId;
            // This value is parsed with no empty check. An empty SelectedValue raises a
            // FormatException, which the catch handles, and the save stops there.
            oSurgicalNotes.ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10 = int.Parse(ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10.SelectedValue);




            // The update stamp counts as set only when its year is after 1900, so a default
            // DateTime (year 1) gives just the formatted creation date. Otherwise the text is the
            // creation date followed by " (last updated on ", the update date and ")". Both dates
            // come from the surface item, not from the form.
            if (_surfaceItem.dateUpdated.Year > 1900)
                oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_DateLogged = utils.formatDateToString(_surfaceItem.dateCreated) + " (last updated on " + utils.formatDateToString(_surfaceItem.dateUpdated) + ")";
            else
                oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_DateLogged = utils.formatDateToString(_surfaceItem.dateCreated);











            //Save the Biceps Diagnostic - Repeat Select List
            string ArthroscopyIATab_Biceps_BicepsDiagnosticSelectedValue = string.Empty;
            // Builds a comma-separated list of the selected item values in list order. The first
            // selected value starts the string and each later one is appended after a comma, so
            // selecting the first and third of items A, B, C gives "A,C", and no selection gives
            // an empty string. Because the start test compares with string.Empty, a selected item
            // with an empty value adds nothing, and the next value is then written without a
            // leading comma.
            foreach (ListItem li in ArthroscopyIATab_Biceps_BicepsDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopyIATab_Biceps_BicepsDiagnosticSelectedValue == string.Empty)
                        ArthroscopyIATab_Biceps_BicepsDiagnosticSelectedValue = li.Value;
                    else ArthroscopyIATab_Biceps_BicepsDiagnosticSelectedValue = ArthroscopyIATab_Biceps_BicepsDiagnosticSelectedValue + "," + li.Value;
                }
            }
            // The joined string overwrites the stored value every time, so clearing every
            // selection saves an empty string rather than keeping the old list.
            oSurgicalNotes.ArthroscopyIATab_Biceps_BicepsDiagnostic = ArthroscopyIATab_Biceps_BicepsDiagnosticSelectedValue;








            //Save the Rotator Cuff Diagnostic - Repeat Select List
            string ArthroscopySA_RotatorCuff_RotatorCuffDiagnosticSelectedValue = string.Empty;
            // Same comma-join as the Biceps list. The result follows the item order in the list
            // control, not the order in which the user clicked the items.
            foreach (ListItem li in ArthroscopySA_RotatorCuff_RotatorCuffDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopySA_RotatorCuff_RotatorCuffDiagnosticSelectedValue == string.Empty)
                        ArthroscopySA_RotatorCuff_RotatorCuffDiagnosticSelectedValue = li.Value;
                    else ArthroscopySA_RotatorCuff_RotatorCuffDiagnosticSelectedValue = ArthroscopySA_RotatorCuff_RotatorCuffDiagnosticSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopySA_RotatorCuff_RotatorCuffDiagnostic = ArthroscopySA_RotatorCuff_RotatorCuffDiagnosticSelectedValue;







            //Save the Bursa Diagnostic - Repeat Select List
            string ArthroscopySA_Bursa_BursaDiagnosticSelectedValue = string.Empty;
            // Only item values go into the stored string, never the item text, so changing a
            // list's displayed labels does not change what is saved.
            foreach (ListItem li in ArthroscopySA_Bursa_BursaDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopySA_Bursa_BursaDiagnosticSelectedValue == string.Empty)
                        ArthroscopySA_Bursa_BursaDiagnosticSelectedValue = li.Value;
                    else ArthroscopySA_Bursa_BursaDiagnosticSelectedValue = ArthroscopySA_Bursa_BursaDiagnosticSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopySA_Bursa_BursaDiagnostic = ArthroscopySA_Bursa_BursaDiagnosticSelectedValue;











            //Save the Acromion Diagnostic - Repeat Select List
            string ArthroscopySA_Acromion_AcromionDiagnosticSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopySA_Acromion_AcromionDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopySA_Acromion_AcromionDiagnosticSelectedValue == string.Empty)
                        ArthroscopySA_Acromion_AcromionDiagnosticSelectedValue = li.Value;
                    else ArthroscopySA_Acromion_AcromionDiagnosticSelectedValue = ArthroscopySA_Acromion_AcromionDiagnosticSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopySA_Acromion_AcromionDiagnostic = ArthroscopySA_Acromion_AcromionDiagnosticSelectedValue;







            //Save the ACJ Diagnostic - Repeat Select List
            string ArthroscopySATab_ACJ_ACJDiagnosticSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopySATab_ACJ_ACJDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopySATab_ACJ_ACJDiagnosticSelectedValue == string.Empty)
                        ArthroscopySATab_ACJ_ACJDiagnosticSelectedValue = li.Value;
                    else ArthroscopySATab_ACJ_ACJDiagnosticSelectedValue = ArthroscopySATab_ACJ_ACJDiagnosticSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopySATab_ACJ_ACJDiagnostic = ArthroscopySATab_ACJ_ACJDiagnosticSelectedValue;









            //Save the CA Ligament Diagnostic - Repeat Select List
            string ArthroscopySA_CALigament_CALigamentDiagnosticSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopySA_CALigament_CALigamentDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopySA_CALigament_CALigamentDiagnosticSelectedValue == string.Empty)
                        ArthroscopySA_CALigament_CALigamentDiagnosticSelectedValue = li.Value;
                    else ArthroscopySA_CALigament_CALigamentDiagnosticSelectedValue = ArthroscopySA_CALigament_CALigamentDiagnosticSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopySA_CALigament_CALigamentDiagnostic = ArthroscopySA_CALigament_CALigamentDiagnosticSelectedValue;









            //Save the SBSC Diagnostic - Repeat Select List
            string ArthroscopyIATab_SBSC_SBSCDiagnosticSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopyIATab_SBSC_SBSCDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopyIATab_SBSC_SBSCDiagnosticSelectedValue == string.Empty)
                        ArthroscopyIATab_SBSC_SBSCDiagnosticSelectedValue = li.Value;
                    else ArthroscopyIATab_SBSC_SBSCDiagnosticSelectedValue = ArthroscopyIATab_SBSC_SBSCDiagnosticSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopyIATab_SBSC_SBSCDiagnostic = ArthroscopyIATab_SBSC_SBSCDiagnosticSelectedValue;








            //Save the RTC Diagnostic - Repeat Select List
            string ArthroscopyIATab_RTC_RTCDiagnositcSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopyIATab_RTC_RTCDiagnositc.Items) {
                if (li.Selected) {
                    if (ArthroscopyIATab_RTC_RTCDiagnositcSelectedValue == string.Empty)
                        ArthroscopyIATab_RTC_RTCDiagnositcSelectedValue = li.Value;
                    else ArthroscopyIATab_RTC_RTCDiagnositcSelectedValue = ArthroscopyIATab_RTC_RTCDiagnositcSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopyIATab_RTC_RTCDiagnositc = ArthroscopyIATab_RTC_RTCDiagnositcSelectedValue;














            //Save the Humeral Head Diagnostic - Repeat Select List
            string ArthroscopyIATab_HumeralHead_HumeralHeadDiagnosticSelectedValue = string.Empty;
            // Each diagnostic list here is read the same way; only the source control and the
            // target property change. Adding a list means copying one loop and one assignment.
            foreach (ListItem li in ArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopyIATab_HumeralHead_HumeralHeadDiagnosticSelectedValue == string.Empty)
                        ArthroscopyIATab_HumeralHead_HumeralHeadDiagnosticSelectedValue = li.Value;
                    else ArthroscopyIATab_HumeralHead_HumeralHeadDiagnosticSelectedValue = ArthroscopyIATab_HumeralHead_HumeralHeadDiagnosticSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic = ArthroscopyIATab_HumeralHead_HumeralHeadDiagnosticSelectedValue;





            //Save the Capsule Diagnostic - Repeat Select List
            string ArthroscopyIATab_Capsule_CapsuleDiagnosticSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopyIATab_Capsule_CapsuleDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopyIATab_Capsule_CapsuleDiagnosticSelectedValue == string.Empty)
                        ArthroscopyIATab_Capsule_CapsuleDiagnosticSelectedValue = li.Value;
                    else ArthroscopyIATab_Capsule_CapsuleDiagnosticSelectedValue = ArthroscopyIATab_Capsule_CapsuleDiagnosticSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopyIATab_Capsule_CapsuleDiagnostic = ArthroscopyIATab_Capsule_CapsuleDiagnosticSelectedValue;




            //Save the Synovium Diagnostic - Repeat Select List
            string ArthroscopyIATab_Synovium_SynoviumDiagnosticSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopyIATab_Synovium_SynoviumDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopyIATab_Synovium_SynoviumDiagnosticSelectedValue == string.Empty)
                        ArthroscopyIATab_Synovium_SynoviumDiagnosticSelectedValue = li.Value;
                    else ArthroscopyIATab_Synovium_SynoviumDiagnosticSelectedValue = ArthroscopyIATab_Synovium_SynoviumDiagnosticSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopyIATab_Synovium_SynoviumDiagnostic = ArthroscopyIATab_Synovium_SynoviumDiagnosticSelectedValue;









            //Save the Glenoid Diagnostic - Repeat Select List
            string ArthroscopyIATab_Glenoid_GlenoidDiagnosticSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopyIATab_Glenoid_GlenoidDiagnostic.Items) {
                if (li.Selected) {
                    if (ArthroscopyIATab_Glenoid_GlenoidDiagnosticSelectedValue == string.Empty)
                        ArthroscopyIATab_Glenoid_GlenoidDiagnosticSelectedValue = li.Value;
                    else ArthroscopyIATab_Glenoid_GlenoidDiagnosticSelectedValue = ArthroscopyIATab_Glenoid_GlenoidDiagnosticSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopyIATab_Glenoid_GlenoidDiagnostic = ArthroscopyIATab_Glenoid_GlenoidDiagnosticSelectedValue;











            //Save the Humeral Head Procedures Done - Repeat Select List
            string ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDoneSelectedValue = string.Empty;
            // The procedures-done lists use the identical comma-join. If two selected items share
            // a value, that value appears twice in the string, because nothing here removes
            // repeats.
            foreach (ListItem li in ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone.Items) {
                if (li.Selected) {
                    if (ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDoneSelectedValue == string.Empty)
                        ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDoneSelectedValue = li.Value;
                    else ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDoneSelectedValue = ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDoneSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone = ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDoneSelectedValue;












            //Save the Joint Debridement Procedures Done - Repeat Select List
            string ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDoneSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone.Items) {
                if (li.Selected) {
                    if (ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDoneSelectedValue == string.Empty)
                        ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDoneSelectedValue = li.Value;
                    else ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDoneSelectedValue = ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDoneSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone = ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDoneSelectedValue;










            //Save the Capsule Procedures Done - Repeat Select List
            string ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDoneSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone.Items) {
                if (li.Selected) {
                    if (ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDoneSelectedValue == string.Empty)
                        ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDoneSelectedValue = li.Value;
                    else ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDoneSelectedValue = ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDoneSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone = ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDoneSelectedValue;







            //Save the Synovium Procedures Done - Repeat Select List
            string ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDoneSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone.Items) {
                if (li.Selected) {
                    if (ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDoneSelectedValue == string.Empty)
                        ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDoneSelectedValue = li.Value;
                    else ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDoneSelectedValue = ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDoneSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone = ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDoneSelectedValue;








            //Save the Glenoid Procedures Done - Repeat Select List
            string ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDoneSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone.Items) {
                if (li.Selected) {
                    if (ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDoneSelectedValue == string.Empty)
                        ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDoneSelectedValue = li.Value;
                    else ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDoneSelectedValue = ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDoneSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone = ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDoneSelectedValue;











            //Save the Acromion Procedures Done - Repeat Select List
            string ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDoneSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone.Items) {
                if (li.Selected) {
                    if (ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDoneSelectedValue == string.Empty)
                        ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDoneSelectedValue = li.Value;
                    else ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDoneSelectedValue = ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDoneSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone = ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDoneSelectedValue;












            //Save the Bursa Procedures Done - Repeat Select List
            string ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDoneSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone.Items) {
                if (li.Selected) {
                    if (ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDoneSelectedValue == string.Empty)
                        ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDoneSelectedValue = li.Value;
                    else ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDoneSelectedValue = ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDoneSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone = ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDoneSelectedValue;










            //Save the Coracoid Procedures Done - Repeat Select List
            string ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDoneSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone.Items) {
                if (li.Selected) {
                    if (ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDoneSelectedValue == string.Empty)
                        ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDoneSelectedValue = li.Value;
                    else ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDoneSelectedValue = ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDoneSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone = ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDoneSelectedValue;



            //Save the ACJ Procedures Done - Repeat Select List
            string ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDoneSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone.Items) {
                if (li.Selected) {
                    if (ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDoneSelectedValue == string.Empty)
                        ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDoneSelectedValue = li.Value;
                    else ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDoneSelectedValue = ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDoneSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone = ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDoneSelectedValue;







            //Save the Biceps Procedures Done - Repeat Select List
            string ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDoneSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone.Items) {
                if (li.Selected) {
                    if (ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDoneSelectedValue == string.Empty)
                        ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDoneSelectedValue = li.Value;
                    else ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDoneSelectedValue = ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDoneSelectedValue + "," + li.Value;
                }
            }
            // After this assignment, the SBSC and PASTA choices are stored as single integers, and
            // only when a value is selected. An empty choice leaves the previous number on a
            // reused entity.
            oSurgicalNotes.ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone = ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDoneSelectedValue;








            //Save the SBSC Procedures Done - Repeat Select List
            if (ArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone.SelectedValue != string.Empty)
                oSurgicalNotes.ArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone = int.Parse(ArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone.SelectedValue);




            //Save the PASTA - Repeat Select List
            if (ArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone.SelectedValue != string.Empty)
                oSurgicalNotes.ArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone = int.Parse(ArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone.SelectedValue);










            // Header values are taken from label text rather than from inputs, so the record
            // stores whatever text the labels hold at this point in the request.
            oSurgicalNotes.SurgicalNotesHeaderGroup_PatientNumber = lblSurgicalNotesHeaderGroup_PatientNumberValue.Text;








            oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname = lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SurnameValue.Text;






            //Assistant check list...
            //Save the assistant fee check list selections
            string ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20SelectedValue = string.Empty;
            // Joins the checked boxes of this container into a comma list of ID suffixes. Only
            // direct children whose type is exactly CheckBox count; a RadioButton, which derives
            // from CheckBox, fails this exact type test. A checked box whose ID is the group
            // prefix followed by X contributes X. Replace strips every occurrence of the prefix,
            // not just a leading one.
            foreach (Control ctrl in ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20.Controls) {
                if (ctrl.GetType() == typeof(CheckBox)) {
                    if (((CheckBox)ctrl).Checked) {
                        if (ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20SelectedValue == string.Empty)
                            ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20SelectedValue = ctrl.ID.Replace("ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20_", "");
                        else ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20SelectedValue = ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20SelectedValue + "," + ctrl.ID.Replace("ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20_", "");
                    }
                }
            }
            // Boxes nested in another container under this one are not visited, since only the
            // container's own Controls collection is enumerated.
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20 = ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20SelectedValue;
            // This numeric field is reset to 0 on every save, whatever the check list above holds.
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_Assistant = 0;





            //External Cause Code
            string externalClauses = "";
            // Each repeater row that has both a lblProcedureRecId label and a ddTendon list adds
            // one entry. A visible row adds "recId,value~|~", using the selected tendon value or
            // "0" when nothing is selected. A hidden row adds "recId,REMOVE~|~". Rows missing
            // either control are skipped without a marker.
            foreach (RepeaterItem ri in rptTendons.Items) {
                Label lblProcedureRecId = (Label)ri.FindControl("lblProcedureRecId");
                DropDownList ddTendon = (DropDownList)ri.FindControl("ddTendon");
                if (lblProcedureRecId != null && ddTendon != null) {
                    if (ri.Visible)
                        externalClauses += lblProcedureRecId.Text + "," + (ddTendon.SelectedItem != null ? ddTendon.SelectedItem.Value : "0") + "~|~";
                    else externalClauses += lblProcedureRecId.Text + ",REMOVE~|~";
                }
            }
            // The typed code text always comes first and is joined to the row entries by "~|~".
            // With code text T, row 5 visible with tendon 2 and row 7 hidden, the stored value is
            // "T~|~5,2~|~7,REMOVE~|~". With no qualifying rows it is just T.
            if (externalClauses != "")
                oSurgicalNotes.ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode = ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.Text + "~|~" + externalClauses;
            else oSurgicalNotes.ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode = ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.Text;








            // First names are copied from display labels, like the surname above. The general
            // group and the header group each keep their own copy.
            oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames = lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNamesValue.Text;
            oSurgicalNotes.SurgicalNotesHeaderGroup_Surname = lblSurgicalNotesHeaderGroup_SurnameValue.Text;








            //Save the RTC Repair - Repeat Select List
            if (ArthroscopicProceduresDone_RTCProceduresDone_RTCRepair.SelectedValue != string.Empty)
                oSurgicalNotes.ArthroscopicProceduresDone_RTCProceduresDone_RTCRepair = int.Parse(ArthroscopicProceduresDone_RTCProceduresDone_RTCRepair.SelectedValue);












            //Save the Rotator Cuff Completely Torn Options - Repeat Select List
            if (ArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions.SelectedValue != string.Empty)
                oSurgicalNotes.ArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions = int.Parse(ArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions.SelectedValue);











            //Save the User
            if (_surfaceItem.updatedBy == 0) {
                // A zero updatedBy means the item was never updated, so the creator's display name
                // is looked up by recId and the first match is stored. The break ignores any
                // further matches, and when none is found the user field keeps whatever the entity
                // already had.
                foreach (ovUserShared user in xData.GetTypedByCriteriaSpecific("recId", typeof(ovUserShared), "recId", _surfaceItem.createdBy.ToString(), "", "pal_", false)) {
                    oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_User = user.userDisplay;
                    break;
                }
            }
            else {
                // For an updated item, the updater's display name is looked up the same way. If
                // the stored user text contains "(", everything from the first "(" onward is
                // replaced; otherwise the note is appended. For example, "Creator (last updated by
                // Editor1)" saved by Editor2 is cut at index 8, keeping "Creator ", and becomes
                // "Creator  (last updated by Editor2)" with two spaces. A null user field throws
                // at IndexOf and ends in the catch.
                foreach (ovUserShared user in xData.GetTypedByCriteriaSpecific("recId", typeof(ovUserShared), "recId", _surfaceItem.updatedBy.ToString(), "", "pal_", false)) {
                    if (oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_User.IndexOf("(") > -1)
                        oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_User = oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_User.Substring(0, oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_User.IndexOf("(")) + " (last updated by " + user.userDisplay + ")";
                    else oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_User = oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_User + " (last updated by " + user.userDisplay + ")";
                    break;
                }
            }







            //Save the Secondary ICD10 - Multi Select List
            IEnumerable<ListItem> ModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10_selected = ModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10.Items.GetSelectedItems();
            // Joins the values of the selected items with string.Join instead of a loop, which
            // gives the same comma format as the lists above. No selection yields an empty string.
            oSurgicalNotes.ModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10 = string.Join(",", ModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10_selected.Select(x => x.Value).ToArray());






            //Save the Date - Date Select
            if (GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date.Text != string.Empty)
                oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date = utils.formatStringToDate(GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date.Text);










            //Save the Place Of Service - Repeat Select List
            oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService = int.Parse(GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService.SelectedValue);








            //Save the RTC Tendon Quality - Repeat Select List
            string RTCTendonQualitySelectedValue = string.Empty;
            // Tendon quality is multi-select, so it is stored as a comma string, not as the
            // integer used for single choices such as the place of service just above.
            foreach (ListItem li in ArthroscopicProceduresDone_RTCProceduresDone_TendonQuality.Items) {
                if (li.Selected) {
                    if (RTCTendonQualitySelectedValue == string.Empty)
                        RTCTendonQualitySelectedValue = li.Value;
                    else RTCTendonQualitySelectedValue = RTCTendonQualitySelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_RTCProceduresDone_TendonQuality = RTCTendonQualitySelectedValue;








            // Header first names come from a label, matching the header surname and patient number
            // copied earlier.
            oSurgicalNotes.SurgicalNotesHeaderGroup_FirstNames = lblSurgicalNotesHeaderGroup_FirstNamesValue.Text;







            // The modifier registration number, modifier surname and header mobile number are
            // stored as raw text, with no trimming or validation here.
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber = ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber.Text;
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_Surname = ModifierandICD10Confirmation_ModifierConfirmation_Surname.Text;
            oSurgicalNotes.SurgicalNotesHeaderGroup_MobileNumber = lblSurgicalNotesHeaderGroup_MobileNumberValue.Text;








            //Save the RTC Muscle Quality - Repeat Select List
            string RTCMuscleQualitySelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality.Items) {
                if (li.Selected) {
                    if (RTCMuscleQualitySelectedValue == string.Empty)
                        RTCMuscleQualitySelectedValue = li.Value;
                    else RTCMuscleQualitySelectedValue = RTCMuscleQualitySelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality = RTCMuscleQualitySelectedValue;





            //Save the Topographical - Repeat Select List
            string ArthroscopyIATab_Biceps_TopographicalSelectedValue = string.Empty;
            // Topographical selections sit in the Biceps group but are saved to a property
            // separate from the Biceps diagnostic list.
            foreach (ListItem li in ArthroscopyIATab_Biceps_Topographical.Items) {
                if (li.Selected) {
                    if (ArthroscopyIATab_Biceps_TopographicalSelectedValue == string.Empty)
                        ArthroscopyIATab_Biceps_TopographicalSelectedValue = li.Value;
                    else ArthroscopyIATab_Biceps_TopographicalSelectedValue = ArthroscopyIATab_Biceps_TopographicalSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopyIATab_Biceps_Topographical = ArthroscopyIATab_Biceps_TopographicalSelectedValue;



            //Save the Side - Repeat Select List
            if (GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side.SelectedValue != string.Empty)
                oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side = int.Parse(GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side.SelectedValue);










            //Save the Procedure - Free Text
            oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure = GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure.Text;











            //Save the Other RTC Procedures - Repeat Select List
            string OtherRTCProceduresSelectedValue = string.Empty;
            // Other RTC procedures use the same join, and an empty selection overwrites any
            // earlier value with an empty string.
            foreach (ListItem li in ArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures.Items) {
                if (li.Selected) {
                    if (OtherRTCProceduresSelectedValue == string.Empty)
                        OtherRTCProceduresSelectedValue = li.Value;
                    else OtherRTCProceduresSelectedValue = OtherRTCProceduresSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures = OtherRTCProceduresSelectedValue;





            //Modifier BMI 50...
            //Save the BMI modifier check list selections
            string ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50SelectedValue = string.Empty;
            // Uses the same ID-suffix scheme as the assistant fee group. The stored value
            // therefore depends on the checkbox IDs, and renaming a box in this group changes what
            // is saved.
            foreach (Control ctrl in ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50.Controls) {
                if (ctrl.GetType() == typeof(CheckBox)) {
                    if (((CheckBox)ctrl).Checked) {
                        if (ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50SelectedValue == string.Empty)
                            ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50SelectedValue = ctrl.ID.Replace("ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50_", "");
                        else ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50SelectedValue = ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50SelectedValue + "," + ctrl.ID.Replace("ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50_", "");
                    }
                }
            }
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50 = ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50SelectedValue;










            //Save the Position - Repeat Select List
            if (GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position.SelectedValue != string.Empty)
                oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position = int.Parse(GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position.SelectedValue);





            //Save the RTC, Cuff - Repeat Select List
            string ArthroscopicProcedures_RTCProceduresDone_CuffSelectedValue = string.Empty;
            foreach (ListItem li in ArthroscopicProcedures_RTCProceduresDone_Cuff.Items) {
                if (li.Selected) {
                    if (ArthroscopicProcedures_RTCProceduresDone_CuffSelectedValue == string.Empty)
                        ArthroscopicProcedures_RTCProceduresDone_CuffSelectedValue = li.Value;
                    else ArthroscopicProcedures_RTCProceduresDone_CuffSelectedValue = ArthroscopicProcedures_RTCProceduresDone_CuffSelectedValue + "," + li.Value;
                }
            }
            oSurgicalNotes.ArthroscopicProcedures_RTCProceduresDone_Cuff = ArthroscopicProcedures_RTCProceduresDone_CuffSelectedValue;






            //Modifier Height and Weight...            
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_Heightcm = ModifierandICD10Confirmation_ModifierConfirmation_Heightcm.Text;
            // Weight, like the height just above, is saved as entered text. Nothing here parses
            // it, so non-numeric input is stored unchanged.
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_Weightkg = ModifierandICD10Confirmation_ModifierConfirmation_Weightkg.Text;





            // The drawing notes are plain text from a text box and are saved on the entity. The
            // image fields themselves go through the surface field loop below.
            oSurgicalNotes.SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes = SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes.Text;







            //Save the Anaesthetist With Reason - Repeat Select List
            if (GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist.SelectedValue != string.Empty) {
                // Runs only when a value is selected; otherwise the property keeps its previous
                // value. The stored key is the selected value, not the item text.
                string anaesthetist = GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist.SelectedValue;
                string anaesthetistReason = "";
                // The reason box is read only when the selected item's text is exactly "Other",
                // compared case-sensitively. A reason typed for any other choice is dropped.
                if (GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist.SelectedItem != null && GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist.SelectedItem.Text == "Other") {
                    anaesthetistReason = reasonGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist.Text;
                }
                // Value and reason are joined by "~R~" even when the reason is empty. Value 4 with
                // reason text r is stored as "4~R~r", and value 4 without "Other" as "4~R~".
                oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist = anaesthetist + "~R~" + anaesthetistReason;
            }



            //Modifier Emergency
            string ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedureSelectedValue = string.Empty;
            // Emergency modifier boxes use the same exact-CheckBox, ID-suffix join as the other
            // modifier groups.
            foreach (Control ctrl in ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure.Controls) {
                if (ctrl.GetType() == typeof(CheckBox)) {
                    if (((CheckBox)ctrl).Checked) {
                        if (ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedureSelectedValue == string.Empty)
                            ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedureSelectedValue = ctrl.ID.Replace("ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure_", "");
                        else ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedureSelectedValue = ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedureSelectedValue + "," + ctrl.ID.Replace("ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure_", "");
                    }
                }
            }
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure = ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedureSelectedValue;







            //Save the Medication Administered - Check List With Reason
            string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministeredSelectedValue = string.Empty;
            // Unlike the modifier groups, every checkbox here adds one "~|~"-terminated entry,
            // checked or not. Entry positions therefore line up with checkbox order.
            foreach (Control ctrl in GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered.Controls) {
                if (ctrl.GetType() == typeof(CheckBox)) {
                    if (((CheckBox)ctrl).Checked) {
                        string Reason = "";
                        string ctrlID = "";
                        // The code part is the text after the last underscore, taken only when an
                        // underscore exists past the first character. Otherwise code and reason
                        // stay empty, and the entry looks the same as an unchecked one.
                        if (ctrl.ID.LastIndexOf("_") > 0) {
                            ctrlID = ctrl.ID.Substring(ctrl.ID.LastIndexOf("_") + 1);
                            // The reason comes from a sibling TextBox whose ID is the checkbox ID
                            // plus "Text", found through the parent's FindControl. A missing box
                            // leaves the reason empty. A control found under that ID that is not a
                            // TextBox makes the cast throw.
                            TextBox txtOther = (TextBox)ctrl.Parent.FindControl(ctrl.ID + "Text");
                            if (txtOther != null) Reason += txtOther.Text;
                        }
                        // For example, boxes ending _A (checked, reason r), _B (unchecked) and _C
                        // (checked, no text box) produce "A~R~r~|~~R~~|~C~R~~|~".
                        GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministeredSelectedValue = GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministeredSelectedValue + ctrlID + "~R~" + Reason + "~|~";
                    }
                    else {
                        // Unchecked boxes still write an empty "~R~~|~" slot, which keeps the
                        // positional layout.
                        GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministeredSelectedValue += "~R~~|~";
                    }
                }
            }
            oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered = GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministeredSelectedValue;





            // Time in minutes is saved as raw text, with no numeric check.
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes = ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes.Text;






            //Modifier Revision
            string ModifierandICD10Confirmation_ModifierConfirmation_0014RevisionSelectedValue = string.Empty;
            // Revision modifier boxes are joined into the same comma list of ID suffixes.
            foreach (Control ctrl in ModifierandICD10Confirmation_ModifierConfirmation_0014Revision.Controls) {
                if (ctrl.GetType() == typeof(CheckBox)) {
                    if (((CheckBox)ctrl).Checked) {
                        if (ModifierandICD10Confirmation_ModifierConfirmation_0014RevisionSelectedValue == string.Empty)
                            ModifierandICD10Confirmation_ModifierConfirmation_0014RevisionSelectedValue = ctrl.ID.Replace("ModifierandICD10Confirmation_ModifierConfirmation_0014Revision_", "");
                        else ModifierandICD10Confirmation_ModifierConfirmation_0014RevisionSelectedValue = ModifierandICD10Confirmation_ModifierConfirmation_0014RevisionSelectedValue + "," + ctrl.ID.Replace("ModifierandICD10Confirmation_ModifierConfirmation_0014Revision_", "");
                    }
                }
            }
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_0014Revision = ModifierandICD10Confirmation_ModifierConfirmation_0014RevisionSelectedValue;





            // The authorisation number and referring doctor details are copied as text. The
            // referring doctor label value comes from a display label; the rest come from inputs.
            oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber = GeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber.Text;
            oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel = lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelValue.Text;
            oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor = GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor.Text;
            oSurgicalNotes.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber = GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber.Text;





            //Specialist Assistant check list...
            string ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistantSelectedValue = string.Empty;
            // Specialist assistant boxes are joined the same way as the assistant fee group.
            foreach (Control ctrl in ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant.Controls) {
                if (ctrl.GetType() == typeof(CheckBox)) {
                    if (((CheckBox)ctrl).Checked) {
                        if (ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistantSelectedValue == string.Empty)
                            ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistantSelectedValue = ctrl.ID.Replace("ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant_", "");
                        else ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistantSelectedValue = ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistantSelectedValue + "," + ctrl.ID.Replace("ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant_", "");
                    }
                }
            }
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant = ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistantSelectedValue;
            // As with the assistant field earlier, this numeric field is reset to 0 on every save.
            // The specialist registration number and surname that follow are raw text.
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant = 0;
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber = ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber.Text;
            oSurgicalNotes.ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname = ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname.Text;









            //Perform the update or insert
            if (oSurgicalNotes.recId > 0) {
                // An entity with a positive recId is updated by that key, and success is whatever
                // UpdateTyped returns. When the object came from base.Entity it is the same
                // instance, so base.Entity already holds the new values.
                success = xData.UpdateTyped("recId", oSurgicalNotes.recId.ToString(), typeof(oSurgicalNotes), oSurgicalNotes, "publ_", false);
            }
            else {
                // For a new record, SaveTyped returns the new recId, which is written back onto
                // the entity.
                oSurgicalNotes.recId = xData.SaveTyped("recId", typeof(oSurgicalNotes), oSurgicalNotes, "publ_", false);
                // Only a positive id counts as success. Storing the entity in base.Entity lets the
                // next save on this control take the update path instead of inserting again.
                if (oSurgicalNotes.recId > 0) { success = true; base.Entity = oSurgicalNotes; }
            }


            //Save all surface data here so we can perform custom processing afterwards
            ArrayList alFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive", _surfaceItem.surfaceId.ToString() + "," + ((int)pNums.SurfaceFieldType.Standard).ToString() + ",1", "sequence", "pal_", false);
            // Runs whether or not the entity write succeeded. Fields are fetched for this surface
            // where the field type is Standard and isActive is 1, ordered by sequence. Each field
            // gets a fresh data object keyed by the field, surface and item ids.
            foreach (oSurfaceField surfaceField in alFields) {
                oSurfaceFieldData surfaceFieldData = new oSurfaceFieldData();
                surfaceFieldData.surfaceFieldID = surfaceField.recId;
                surfaceFieldData.surfaceId = _surfaceItem.surfaceId;
                surfaceFieldData.surfaceItemId = _surfaceItem.recId;

                //Check to see if we are overwriting image map data
                bool processFieldAsShoulderImage = false;
                // The shoulder-image handling applies only when the setup code is "SHOU-1", the
                // field's controlledValue is the BodyMap module id and the field recId is 418, 90
                // or 943. The single | operators evaluate all three comparisons but give the same
                // result as ||.
                if (handler.ReturnSetup(false).code == "SHOU-1") {
                    if (surfaceField.controlledValue == ((int)pNums.Module.BodyMap).ToString()) {
                        if (surfaceField.recId == 418 | surfaceField.recId == 90 | surfaceField.recId == 943) {
                            // An existing image map entry for this field and item means the field is processed as a shoulder image
                            if (xData.VerifyExists("recId", typeof(oImageMap), "surfaceFieldId,surfaceItemId", surfaceField.recId + "," + surfaceFieldData.surfaceItemId, "","", false))
                            {
                                // Setting controlledValue to "39" makes the module lookup below
                                // use that module instead of BodyMap. The flag makes the control
                                // name the bare field name. Only the in-memory field object is
                                // changed.
                                surfaceField.controlledValue = "39";
                                processFieldAsShoulderImage = true;
                            }
                        }
                    }
                }

		        //Find the control either in the Details repeater or somewhere else on the form
                string controlType = string.Empty;
		        string ctrlName = string.Empty;
                // Resolves the control type and control name from the module whose recId equals
                // controlledValue. No match leaves both empty and falls to the default branch.
                // With several matches the last one's values remain, since the loop does not
                // break.
                foreach (oModule module in xData.GetTypedByCriteriaSpecific("recId", typeof(oModule), "recId", surfaceField.controlledValue, "", "pal_", false)) {
                    controlType = module.module;
                    // The usual control ID is the module's objectName prefix plus the field name,
                    // so form controls must be named that way to be found.
                    if (processFieldAsShoulderImage) ctrlName = surfaceField.surfaceFieldName; else ctrlName = module.objectName + surfaceField.surfaceFieldName;
                }

		        switch(controlType) {
                    case "BodyMap":
                        string surfaceItemID = surfaceFieldData.surfaceItemId.ToString();
                        string surfaceFieldID = surfaceFieldData.surfaceFieldID.ToString();

                        // BodyMap fields are not read on the server. Instead, a startup script is
                        // registered that calls formSaveClick with the item and field ids, such as
                        // formSaveClick(12,418) for item 12 and field 418. ScriptManager keeps
                        // only the first script for a given type and key, and this key is the same
                        // for every field, so with several BodyMap fields only the first call is
                        // emitted.
                        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "formSaveClick", "formSaveClick(" + surfaceItemID + "," + surfaceFieldID + ");", true);
                        break;
                    default:
                        // Every other type is located with FindControl on this control. The result
                        // is dynamic, so the SaveControlData call is bound at run time against the
                        // control's actual type, and surfaceFieldData is passed by ref so that
                        // method can fill it in.
                        dynamic ctrl = this.FindControl(ctrlName);
                        // A field whose control is not found is skipped, and no data is saved for
                        // it.
                        if (ctrl != null) {
                            SaveControlData(ctrl, ref surfaceFieldData);
                        }
                        break;
		        } // End Switch
            } // End Foreach loop

            //Adjust the registered user link if necessary
            if (base.SurfaceApp.linkUser) {//This bool tells us if we should link a registered user, and perform the necessary actions to do so
                // The item gets linked only when the surface app has linkUser set and the current
                // user's type is Registered; userLink is then set to that user's recId. The change
                // is made on the surface item object only, and nothing in this method writes it
                // out.
                if (oUser.userType == (int)pNums.UserType.Registered) { //This user is a registered user
                    _surfaceItem.userLink = oUser.recId; //Link the registered user to the surface item
                }
            }
        }
        catch (Exception ex) {
            // Failures are passed to exception.HandleException with the method name and the
            // session user, and then the browser is redirected to /error. Passing false to
            // Response.Redirect does not end the response, so execution continues and the method
            // still returns.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);            
            Response.Redirect("/error", false);            
        }

        // False unless the entity write succeeded before any exception. Neither the surface field
        // data nor the user link affects the result.
        return success;
    }
}
