/*
 * Declares the server controls of a read-only surgical notes surface and fills them when an
 * existing record is reloaded. The fields are grouped in the same order the tabs appear: a patient
 * header, general notes, two arthroscopy findings tabs, procedures done, open surgery, images and
 * billing parameters. Each group's labels sit inside a div and an UpdatePanel, so the group can be
 * re-rendered in a partial postback. After the groups come shared controls for file uploads,
 * notes, image upload and bulk update, then the view panel. ReloadControl populates these labels
 * only for a saved record and not while persisting, choosing the custom or the generic populate
 * routine by whether the surface app is published.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using framework_business;

public partial class controls_surface_custom_SurgicalNotes_view : ISurfaceBase
{
    /// <summary>
    /// Heading area above the surface. It holds the panel title, the surface name and the link
    /// buttons for new, edit, compare, grid, refresh and back. Every field here is bound to a
    /// markup control by ID, so renaming a field without renaming the matching control ID in the
    /// markup leaves the field null at runtime.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblPanelHeading;
    protected global::System.Web.UI.WebControls.Label lblSurfaceName;
    /// <summary>
    /// New and Edit both sit inside upHeading with the navigation links below them, so clicking
    /// them can refresh the heading through a partial postback.
    /// </summary>
    protected global::System.Web.UI.WebControls.LinkButton btnNew;
    protected global::System.Web.UI.WebControls.LinkButton btnEdit;
    protected global::System.Web.UI.WebControls.LinkButton lnkCompareView;
    protected global::System.Web.UI.WebControls.LinkButton lnkGridView;
    protected global::System.Web.UI.WebControls.LinkButton lnkRefresh;
    protected global::System.Web.UI.WebControls.LinkButton lnkBack;
    /// <summary>
    /// Wraps the heading controls so they can be updated on their own without re-rendering the
    /// surface body in upSurface.
    /// </summary>
    protected global::System.Web.UI.UpdatePanel upHeading;
    /// <summary>
    /// Panel for the compare layout. TogglePanels selects panels by their ID string, and
    /// ReloadControl passes "pnlSurfaceView", not this one.
    /// </summary>
    protected global::System.Web.UI.WebControls.Panel pnlSurfaceCompare;
    /// <summary>
    /// Patient header group. Unlike most groups below, these labels come in Label/Value pairs
    /// rather than Display/plain pairs, so a search for one naming scheme misses the other.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvSurgicalNotesHeaderGroup_PatientNumberLabel;
    protected global::System.Web.UI.WebControls.Label lblvSurgicalNotesHeaderGroup_PatientNumberValue;
    protected global::System.Web.UI.WebControls.Label lblvSurgicalNotesHeaderGroup_SurnameLabel;
    protected global::System.Web.UI.WebControls.Label lblvSurgicalNotesHeaderGroup_SurnameValue;
    protected global::System.Web.UI.WebControls.Label lblvSurgicalNotesHeaderGroup_FirstNamesLabel;
    protected global::System.Web.UI.WebControls.Label lblvSurgicalNotesHeaderGroup_FirstNamesValue;
    protected global::System.Web.UI.WebControls.Label lblvSurgicalNotesHeaderGroup_MobileNumberLabel;
    protected global::System.Web.UI.WebControls.Label lblvSurgicalNotesHeaderGroup_MobileNumberValue;
    /// <summary>
    /// Container div and UpdatePanel for the header group. Later groups repeat this pattern with a
    /// "divv" and "upv" prefix followed by the group name.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvNone_SurgicalNotesHeaderGroup;
    protected global::System.Web.UI.UpdatePanel upvNone_SurgicalNotesHeaderGroup;
    /// <summary>
    /// Tab strip entries. Each of the seven tabs has a label for its caption and an li element,
    /// giving both a text target and an element-level target for the same tab.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lbl_vGeneralSurgicalNotes;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_vGeneralSurgicalNotes;
    protected global::System.Web.UI.WebControls.Label lbl_vArthroscopyIATab;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_vArthroscopyIATab;
    protected global::System.Web.UI.WebControls.Label lbl_vArthroscopySATab;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_vArthroscopySATab;
    protected global::System.Web.UI.WebControls.Label lbl_vArthroscopicProcedures;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_vArthroscopicProcedures;
    protected global::System.Web.UI.WebControls.Label lbl_vOpenSurgery;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_vOpenSurgery;
    protected global::System.Web.UI.WebControls.Label lbl_vSurgicalImages;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_vSurgicalImages;
    protected global::System.Web.UI.WebControls.Label lbl_vBillingParameters;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_vBillingParameters;
    
    /// <summary>
    /// Hidden element for the general notes tab. Each tab has one of these with a numeric suffix in
    /// its ID, and the field name has to keep that suffix to bind to its markup control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vGeneralSurgicalNotesHidden839;
    
    /// <summary>
    /// Parent surface item ID shown in the general notes tab. From here on, most fields come in
    /// pairs: one name ending in Display and one without it, both bound to the markup by ID.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvParentSurfaceItemIdDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvParentSurfaceItemId;
    
    /// <summary>
    /// General surgical notes group. Surname and first names use the Label/Value suffixes of the
    /// header group, while date, place of service, side, procedure and the later fields use the
    /// Display/plain scheme.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SurnameLabel;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SurnameValue;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNamesLabel;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNamesValue;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_DateDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofServiceDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SideDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ProcedureDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PositionDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AnaesthetistDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist;
    
    /// <summary>
    /// Medication and authorization number follow the same Display/plain pairing, so each one needs
    /// both labels present in the markup.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministeredDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumberDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber;
    
    /// <summary>
    /// The referring doctor appears twice: once as a Label/Value pair here and once as a
    /// Display/plain pair just below. These are separate markup controls, so changing one leaves
    /// the other as it was.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelLabel;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelValue;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor;
    
    /// <summary>
    /// Referring doctor practice number, the last pair in the general notes group before its
    /// container div.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumberDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber;
    
    /// <summary>
    /// Container div and UpdatePanel that wrap every label of the general notes group declared
    /// above.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvGeneralSurgicalNotes_GeneralSurgicalNotesGroup;
    
    protected global::System.Web.UI.UpdatePanel upvGeneralSurgicalNotes_GeneralSurgicalNotesGroup;
    
    /// <summary>
    /// Hidden element for the first arthroscopy findings tab. It is followed by seven groups
    /// (Biceps, SBSC, RTC, HumeralHead, Capsule, Synovium, Glenoid), and each group ends with its
    /// own div and UpdatePanel.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vArthroscopyIATabHidden841;
    
    /// <summary>
    /// The Biceps group has an extra Topographical label with no Display partner, so it has three
    /// labels where the other groups in this tab have two.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_Biceps_BicepsDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_Biceps_BicepsDiagnostic;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_Biceps_Topographical;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopyIATab_Biceps;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopyIATab_Biceps;
    
    /// <summary>
    /// SBSC group: one Display/plain label pair followed by its div and UpdatePanel.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_SBSC_SBSCDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_SBSC_SBSCDiagnostic;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopyIATab_SBSC;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopyIATab_SBSC;
    
    /// <summary>
    /// RTC group. Field names must keep the exact spelling of the markup control IDs, including
    /// this group's, or binding fails.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_RTC_RTCDiagnositcDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_RTC_RTCDiagnositc;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopyIATab_RTC;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopyIATab_RTC;
    
    /// <summary>
    /// Humeral head, capsule, synovium and glenoid groups repeat the same four-member layout:
    /// Display label, value label, div, UpdatePanel.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_HumeralHead_HumeralHeadDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopyIATab_HumeralHead;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopyIATab_HumeralHead;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_Capsule_CapsuleDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_Capsule_CapsuleDiagnostic;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopyIATab_Capsule;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopyIATab_Capsule;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_Synovium_SynoviumDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_Synovium_SynoviumDiagnostic;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopyIATab_Synovium;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopyIATab_Synovium;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_Glenoid_GlenoidDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopyIATab_Glenoid_GlenoidDiagnostic;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopyIATab_Glenoid;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopyIATab_Glenoid;
    
    /// <summary>
    /// Hidden element for the second arthroscopy findings tab. Its groups mix the prefixes
    /// "ArthroscopySA" and "ArthroscopySATab", so a rename or search has to cover both forms.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vArthroscopySATabHidden876;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySA_RotatorCuff_RotatorCuffDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySA_RotatorCuff_RotatorCuffDiagnostic;
    
    /// <summary>
    /// Completely torn options for the rotator cuff. It uses the SATab prefix, unlike the two
    /// labels above it in the same group, and it has no Display partner.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopySA_RotatorCuff;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopySA_RotatorCuff;
    
    /// <summary>
    /// Bursa, acromion and CA ligament groups each hold one Display/plain pair plus a div and an
    /// UpdatePanel.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySA_Bursa_BursaDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySA_Bursa_BursaDiagnostic;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopySA_Bursa;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopySA_Bursa;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySA_Acromion_AcromionDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySA_Acromion_AcromionDiagnostic;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopySA_Acromion;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopySA_Acromion;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySA_CALigament_CALigamentDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySA_CALigament_CALigamentDiagnostic;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopySA_CALigament;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopySA_CALigament;
    
    /// <summary>
    /// ACJ labels use the SATab prefix, while their div and UpdatePanel below use the SA prefix.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySATab_ACJ_ACJDiagnosticDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopySATab_ACJ_ACJDiagnostic;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopySA_ACJ;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopySA_ACJ;
    
    /// <summary>
    /// Hidden element for the procedures-done tab. Its groups run in the order biceps, SBSC, RTC,
    /// humeral head, joint debridement, capsule, synovium, glenoid, acromion, bursa, coracoid, ACJ
    /// and notes.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vArthroscopicProceduresHidden887;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_BicepsProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_BicepsProceduresDone;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_SBSCProcedureDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_SBSCProcedureDone;
    
    /// <summary>
    /// The RTC procedures group is the largest in this tab, with five Display/plain pairs: PASTA,
    /// repair, tendon quality, muscle quality and other procedures.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_RTCProceduresDone_RTCRepairDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_RTCProceduresDone_RTCRepair;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_RTCProceduresDone_TendonQualityDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_RTCProceduresDone_TendonQuality;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_RTCProceduresDone_MuscleQualityDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProceduresDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_RTCProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_RTCProceduresDone;
    
    /// <summary>
    /// Humeral head and joint debridement groups each have one Display/plain pair with their own
    /// div and UpdatePanel.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_HumeralHeadProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_HumeralHeadProceduresDone;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_JointDebridementProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_JointDebridementProceduresDone;
    
    /// <summary>
    /// Capsule group. The synovium group after it keeps "Synovioum" in its group segment but
    /// "Synovium" in its value segment, and each name must match its markup ID exactly.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_CapsuleProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_CapsuleProceduresDone;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_SynovioumProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_SynovioumProceduresDone;
    
    /// <summary>
    /// Glenoid, acromion, bursa, coracoid and ACJ groups follow the same one-pair layout.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_GlenoidProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_GlenoidProceduresDone;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_AcromionProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_AcromionProceduresDone;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_BursaProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_BursaProceduresDone;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_CoracoidProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_CoracoidProceduresDone;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDoneDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProceduresDone_ACJProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProceduresDone_ACJProceduresDone;
    
    /// <summary>
    /// Embedded notes user control for the procedures-done tab, of the same type as the shared
    /// notes field further down but a separate instance with its own markup ID.
    /// </summary>
    protected global::controls_module_surfacenotes ArthroscopicProcedures_NotesProceduresDone_NotesView;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvArthroscopicProcedures_NotesProceduresDone;
    
    protected global::System.Web.UI.UpdatePanel upvArthroscopicProcedures_NotesProceduresDone;
    
    /// <summary>
    /// Hidden element for the open surgery tab, whose only group holds a single label with no
    /// Display partner.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vOpenSurgeryHidden918;
    
    protected global::System.Web.UI.WebControls.Label lblvOpenSurgery_OpenSurgeryGroup_OpenSurgery;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvOpenSurgery_OpenSurgeryGroup;
    
    protected global::System.Web.UI.UpdatePanel upvOpenSurgery_OpenSurgeryGroup;
    
    /// <summary>
    /// Hidden element for the surgical images tab, which holds an attachments group and a shoulder
    /// arthroscopy image group.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vSurgicalImagesHidden1016;
    
    protected global::System.Web.UI.WebControls.Label lblvSurgicalImages_SurgicalAttachments_SurgicalAttachmentsDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvSurgicalImages_SurgicalAttachments_SurgicalAttachments;
    
    /// <summary>
    /// Container element for the attachment list, separate from the group's div so the list can be
    /// targeted on its own.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl SurgicalImages_SurgicalAttachments_SurgicalAttachmentsvAttachments;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvSurgicalImages_SurgicalAttachments;
    
    protected global::System.Web.UI.UpdatePanel upvSurgicalImages_SurgicalAttachments;
    
    /// <summary>
    /// Image map user control for the shoulder arthroscopy image, wrapped in its own div and
    /// UpdatePanel.
    /// </summary>
    protected global::controls_module_imageMap imageMapSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopyView;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvSurgicalImages_ShoulderArthroscopyImage;
    
    protected global::System.Web.UI.UpdatePanel upvSurgicalImages_ShoulderArthroscopyImage;
    
    /// <summary>
    /// Hidden element for the billing parameters tab. Its groups use the
    /// "ModifierandICD10Confirmation" prefix for labels but "BillingParameters" for some
    /// containers.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vBillingParametersHidden931;
    
    /// <summary>
    /// ICD10 confirmation group: primary, secondary and external cause code, each as a
    /// Display/plain pair.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10Display;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10Display;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCodeDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvBillingParameters_ICD10Confirmation;
    
    protected global::System.Web.UI.UpdatePanel upvBillingParameters_ICD10Confirmation;
    
    /// <summary>
    /// Modifier confirmation group. The numeric segments after the group name are part of the field
    /// names and must stay in sync with the markup IDs.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20Display;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_AssistantDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_Assistant;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumberDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_SurnameDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_Surname;
    
    /// <summary>
    /// The BMI, height and weight labels form three consecutive pairs inside the modifier
    /// confirmation group.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_0018BMI50Display;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_0018BMI50;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_HeightcmDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_Heightcm;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_WeightkgDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_Weightkg;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedureDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutesDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_0014RevisionDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_0014Revision;
    
    /// <summary>
    /// Specialist assistant block: the flag pair, then name, registration number and surname pairs,
    /// all inside the modifier confirmation div.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistantDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistantDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumberDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurnameDisplay;
    
    protected global::System.Web.UI.WebControls.Label lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvModifierandICD10Confirmation_ModifierConfirmation;
    
    protected global::System.Web.UI.UpdatePanel upvModifierandICD10Confirmation_ModifierConfirmation;
    
    /// <summary>
    /// Button inside the billing "other if applicable" group, wrapped in its own div and
    /// UpdatePanel.
    /// </summary>
    protected global::System.Web.UI.WebControls.Button btnvBillingParameters_OtherIfApplicable_RedirecttoBillingModule;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divvBillingParameters_OtherIfApplicable;
    
    protected global::System.Web.UI.UpdatePanel upvBillingParameters_OtherIfApplicable;
    
    /// <summary>
    /// Cancel button for the view, placed just before the view panel and its UpdatePanel.
    /// </summary>
    protected global::System.Web.UI.WebControls.Button btnCancelView;
    
    /// <summary>
    /// The panel whose ID string ReloadControl passes to TogglePanels after populating an existing
    /// record.
    /// </summary>
    protected global::System.Web.UI.WebControls.Panel pnlSurfaceView;
    
    /// <summary>
    /// UpdatePanel around the surface body, separate from upHeading, so the body and heading can
    /// refresh independently.
    /// </summary>
    protected global::System.Web.UI.UpdatePanel upSurface;
    
    /// <summary>
    /// User link control and the file upload area. RadAsyncUpload sends files asynchronously and
    /// RadProgressManager reports upload progress.
    /// </summary>
    protected global::controls_module_userLink userLink;
    
    protected global::Telerik.Web.UI.RadAsyncUpload radUpload;
    
    protected global::Telerik.Web.UI.RadProgressManager radProgress;
    
    /// <summary>
    /// File dialog panel. The hidden field carries a value across postbacks, and upAddFile wraps
    /// the dialog for partial updates.
    /// </summary>
    protected global::System.Web.UI.WebControls.Panel pnlFiles;
    
    protected global::System.Web.UI.WebControls.HiddenField hfFieldNameFile;
    
    protected global::System.Web.UI.WebControls.Button btnCloseFileModal;
    
    protected global::System.Web.UI.UpdatePanel upAddFile;
    
    /// <summary>
    /// Shared attachments control and notes control. This notes control is a different instance
    /// from the one in the procedures tab.
    /// </summary>
    protected global::controls_admin_attachments files;
    
    protected global::controls_module_surfacenotes notes;
    
    /// <summary>
    /// Note entry area: a rich text editor, a second async upload with its own progress manager,
    /// and a custom note type label, dropdown and div.
    /// </summary>
    protected global::Telerik.Web.UI.RadEditor radNewNote;
    
    protected global::Telerik.Web.UI.RadAsyncUpload radUploadNotes;
    
    protected global::Telerik.Web.UI.RadProgressManager radProgressNotes;

    protected global::System.Web.UI.WebControls.Label lblNoteTypeCustom;
    
    protected global::System.Web.UI.WebControls.DropDownList ddNoteCustom;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNoteCustom;
    
    /// <summary>
    /// Notes dialog panel with its own hidden field, cancel and save buttons, and UpdatePanel,
    /// mirroring the file dialog above.
    /// </summary>
    protected global::System.Web.UI.WebControls.Panel pnlNotes;
    
    protected global::System.Web.UI.WebControls.HiddenField hfFieldNameNote;
    
    protected global::System.Web.UI.WebControls.Button btnCancelNote;
    
    protected global::System.Web.UI.WebControls.Button btnSaveNote;

    protected global::System.Web.UI.UpdatePanel upAddNote;
    
    /// <summary>
    /// Image upload control shared by the surface.
    /// </summary>
    protected global::controls_admin_imageUpload imageUpload;

    /// <summary>
    /// Bulk update controls. They are declared without the global:: prefix, which resolves to the
    /// same System.Web types as long as no nested System namespace is in scope.
    /// </summary>
    protected System.Web.UI.WebControls.ValidationSummary sumBulkUpdate;
    protected System.Web.UI.WebControls.Label lblBulkUpdateResult;
    protected System.Web.UI.WebControls.Panel pnlBulkUpdateResult;
    protected System.Web.UI.WebControls.Panel pnlBulkUpdate;
    protected System.Web.UI.UpdatePanel upBulkUpdate;
    protected System.Web.UI.WebControls.Button btnSaveBulkUpdate;
    
    /// <summary>
    /// Title label and body literal. A Literal renders its text without a wrapping element, unlike
    /// a Label, which renders a span.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblModCleanTitle;
    protected global::System.Web.UI.WebControls.Literal litModCleanBody;
    
    /// <summary>
    /// App-relative paths. The leading "~" is resolved against the application root by ASP.NET, so
    /// these are not physical disk paths.
    /// </summary>
    private const string surfacePath = "~/controls/surface/";

    private const string controlPath = "~/controls/";

    private const string tempPath = "~/upload/temp/";

    /// <summary>
    /// Hides the inherited Profile with a typed view of the request's profile. The cast throws
    /// InvalidCastException if Context.Profile is a non-null object of another profile type.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// Hides the inherited ApplicationInstance with a cast to the type compiled from Global.asax,
    /// giving typed access to its members.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    #region Overrides

    /// <summary>
    /// Rebuilds the view from a surface item. It acts only when isPersisting is false and
    /// item.recId is greater than zero, so a new record (recId 0) or a persisting call leaves every
    /// label as it was.
    /// </summary>
    public override void ReloadControl(oSurfaceItem item, bool isView, bool isNew, bool isPersisting = false)
    {
        oUser user = handler.ReturnUser();

        //Do not reload control when persisting
        if (!isPersisting)
        {
            // Existing Record
            if (item.recId > 0)
            {
                //Populate Surface Items
                if (SurfaceApp.isPublished)
                    this.PopulateSurfaceViewCustom(item, false);
                else
                    PopulateSurfaceView(item, false);

                // Defaults the grid edit type when it is zero or negative. For example, a value of
                // 0 takes MainGridOptions.surfaceGridEditTypeId, while a value of 3 is kept.
                if (SurfaceAppGridEditTypeId <= 0)
                    SurfaceAppGridEditTypeId = MainGridOptions.surfaceGridEditTypeId;

                // Runs only after the labels are filled, so the view panel is selected with its
                // values already in place. The panel is named by its ID string, which must match
                // the pnlSurfaceView markup ID.
                TogglePanels("pnlSurfaceView");
            }
        }
    }

    public override void SaveControl(bool finish, bool draft, bool closing)
    {
    }
    #endregion
}
