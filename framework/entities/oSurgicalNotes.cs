// The framework's published row of the SurgicalNotes surface (publ_SurgicalNotes): one property per field, named as the field.
using System;

namespace framework_business
{
    /// <summary>
    /// Each property name must match its column name apart from case, because
    /// utils.ConvertDataTableToList pairs them by name alone; keep every name spelled exactly as
    /// its column, since a changed name leaves that property at its default with no error.
    /// </summary>
    [Serializable]
    public class oSurgicalNotes
    {
        public int recId { get; set; }
        /// <summary>
        /// itemID is matched to its column ignoring case, like every other property here; it and
        /// ParentSurfaceItemId stay 0 when the column is DBNull.
        /// </summary>
        public int itemID { get; set; }
        public int surfaceId { get; set; }
        public int ParentSurfaceItemId { get; set; }
        /// <summary>
        /// isActive gets true only from a bool cell that is true, or from the text "1" or "true" in
        /// any case.
        /// </summary>
        public bool isActive { get; set; }
        /// <summary>
        /// The names are two or three parts joined by underscores; this one has a first part
        /// different from the other ArthroscopicProceduresDone names, and the column must carry the
        /// same first part for the value to load.
        /// </summary>
        public string ArthroscopicProcedures_RTCProceduresDone_Cuff { get; set; } = "";
        public string ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone { get; set; } = "";
        public string ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone { get; set; } = "";
        public string ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone { get; set; } = "";
        public string ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone { get; set; } = "";
        public string ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone { get; set; } = "";
        public string ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone { get; set; } = "";
        public string ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone { get; set; } = "";
        public string ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone { get; set; } = "";
        public string ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone { get; set; } = "";
        public string ArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality { get; set; } = "";
        public string ArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures { get; set; } = "";
        /// <summary>
        /// The int properties in this type take a number; an empty-string cell gives 0, but any
        /// other non-numeric text makes Convert.ChangeType throw, and utils.ConvertDataTableToList
        /// does not catch it, so one bad cell fails the whole table.
        /// </summary>
        public int ArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone { get; set; }
        public int ArthroscopicProceduresDone_RTCProceduresDone_RTCRepair { get; set; }
        public string ArthroscopicProceduresDone_RTCProceduresDone_TendonQuality { get; set; } = "";
        public int ArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone { get; set; }
        public string ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone { get; set; } = "";
        public string ArthroscopyIATab_Biceps_BicepsDiagnostic { get; set; } = "";
        public string ArthroscopyIATab_Biceps_Topographical { get; set; } = "";
        public string ArthroscopyIATab_Capsule_CapsuleDiagnostic { get; set; } = "";
        public string ArthroscopyIATab_Glenoid_GlenoidDiagnostic { get; set; } = "";
        public string ArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic { get; set; } = "";
        public string ArthroscopyIATab_RTC_RTCDiagnositc { get; set; } = "";
        public string ArthroscopyIATab_SBSC_SBSCDiagnostic { get; set; } = "";
        public string ArthroscopyIATab_Synovium_SynoviumDiagnostic { get; set; } = "";
        public string ArthroscopySA_Acromion_AcromionDiagnostic { get; set; } = "";
        public string ArthroscopySA_Bursa_BursaDiagnostic { get; set; } = "";
        public string ArthroscopySA_CALigament_CALigamentDiagnostic { get; set; } = "";
        public string ArthroscopySA_RotatorCuff_RotatorCuffDiagnostic { get; set; } = "";
        public string ArthroscopySATab_ACJ_ACJDiagnostic { get; set; } = "";
        public int ArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions { get; set; }
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist { get; set; } = "";
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber { get; set; } = "";
        /// <summary>
        /// The only DateTime property: a text cell goes through utils.formatStringToDate, so
        /// "05/03/2021" is 5 March 2021 and unreadable text becomes 1900-01-01.
        /// </summary>
        public DateTime GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date { get; set; } = new DateTime(1900, 1, 1);
        /// <summary>
        /// DateLogged is a string, so its text is kept as stored and never parsed, unlike Date
        /// above.
        /// </summary>
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_DateLogged { get; set; } = "";
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames { get; set; } = "";
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered { get; set; } = "";
        public int GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService { get; set; }
        public int GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position { get; set; }
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure { get; set; } = "";
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor { get; set; } = "";
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel { get; set; } = "";
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber { get; set; } = "";
        /// <summary>
        /// Side, Position and PlaceofService are ints, so their columns must hold numbers.
        /// </summary>
        public int GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side { get; set; }
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname { get; set; } = "";
        public string GeneralSurgicalNotes_GeneralSurgicalNotesGroup_User { get; set; } = "";
        public string ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode { get; set; } = "";
        /// <summary>
        /// PrimaryICD10 is an int while SecondaryICD10 and ExternalCauseCode are strings, so only
        /// the primary column must hold digits.
        /// </summary>
        public int ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10 { get; set; }
        public string ModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10 { get; set; } = "";
        public string ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant { get; set; } = "";
        public string ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20 { get; set; } = "";
        public string ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure { get; set; } = "";
        public string ModifierandICD10Confirmation_ModifierConfirmation_0014Revision { get; set; } = "";
        public string ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50 { get; set; } = "";
        public int ModifierandICD10Confirmation_ModifierConfirmation_Assistant { get; set; }
        /// <summary>
        /// Height, weight and time are held as text, so "" or a value with a comma stays as
        /// written; parse them before any arithmetic.
        /// </summary>
        public string ModifierandICD10Confirmation_ModifierConfirmation_Heightcm { get; set; } = "";
        public string ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber { get; set; } = "";
        public int ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant { get; set; }
        public string ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber { get; set; } = "";
        public string ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname { get; set; } = "";
        public string ModifierandICD10Confirmation_ModifierConfirmation_Surname { get; set; } = "";
        public string ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes { get; set; } = "";
        public string ModifierandICD10Confirmation_ModifierConfirmation_Weightkg { get; set; } = "";
        public string OpenSurgery_OpenSurgeryGroup_OpenSurgery { get; set; } = "";
        /// <summary>
        /// A plain string holding the drawing notes of the image field, with no length limit in
        /// this type.
        /// </summary>
        public string SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes { get; set; } = "";
        /// <summary>
        /// The header group names have two parts, not three, and repeat the first-name and surname
        /// fields of GeneralSurgicalNotesGroup under separate columns.
        /// </summary>
        public string SurgicalNotesHeaderGroup_FirstNames { get; set; } = "";
        public string SurgicalNotesHeaderGroup_MobileNumber { get; set; } = "";
        public string SurgicalNotesHeaderGroup_PatientNumber { get; set; } = "";
        public string SurgicalNotesHeaderGroup_Surname { get; set; } = "";
    }
}
