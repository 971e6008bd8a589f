/*
 * Declares the server controls of the surgical-notes form as protected fields, so code in this
 * partial class can use them by name. ASP.NET assigns each field the markup control whose ID
 * equals the field name. The controls fall into a heading toolbar, seven sections of grouped input
 * fields, wizard and save buttons, and separate panels for file upload, notes, bulk update, field
 * editing and picklists. Most fields repeat one set of companions: lnkInDel and lnkInEd
 * LinkButtons, a pnlInline Panel and an srt container. Each group ends with a divf container and
 * its own UpdatePanel, and three private path constants close the class.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using framework_business;
public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    /// <summary>
    /// Heading controls. All of them sit inside upHeading, so an asynchronous postback that
    /// refreshes that UpdatePanel re-renders them without a full page load. A field gets its
    /// control only if the markup has a control with the same ID and a compatible type. With no
    /// matching ID the field stays null, and the first member access on it throws
    /// NullReferenceException. Renaming any field therefore means renaming the markup ID with it.
    /// </summary>
    protected Label lblPanelHeading;
    protected Label lblSurfaceName;
    /// <summary>
    /// btnNew and the LinkButtons after it render as anchors that post the form back through the
    /// page's __doPostBack script, so they need client script to work. Their Click events are
    /// raised on the server after Page_Load, once posted form data has been loaded into the other
    /// controls.
    /// </summary>
    protected LinkButton btnNew;
    protected LinkButton lnkGridView;
    protected LinkButton lnkRefresh;
    protected LinkButton lnkSave;
    protected LinkButton lnkBack;
    protected UpdatePanel upHeading;
    /// <summary>
    /// A CheckBox posts back on its own only when AutoPostBack is set in the markup. Otherwise its
    /// Checked value is simply read on the next postback that some other control causes.
    /// </summary>
    protected CheckBox chkToggleLayout;
    /// <summary>
    /// Buttons render as submit inputs and post back without needing script, unlike the LinkButtons
    /// above. The lblPipe Labels are declared as fields so code can change their properties
    /// directly; a markup control with no field can only be reached through FindControl.
    /// </summary>
    protected Button btnNewField;
    protected Label lblPipe1;
    protected Button btnGrid;
    protected Label lblPipe2;
    protected Button btnLookCat;
    /// <summary>
    /// A Panel renders as a div. Setting Visible to false removes it and every child from the
    /// output, rather than hiding them with CSS, so nothing inside it reaches the browser.
    /// </summary>
    protected Panel pnlSurfaceCompare;
    /// <summary>
    /// A ValidationSummary lists the ErrorMessage of each failed validator in its ValidationGroup,
    /// or of all ungrouped validators when it has no group. It shows nothing while validation
    /// passes.
    /// </summary>
    protected ValidationSummary valSumSurface;
    /// <summary>
    /// lblResult sits inside pnlResult, so a message and its box can be shown or hidden together. A
    /// Label keeps Text set after initialisation in ViewState, so a message stays on later
    /// postbacks until code clears it.
    /// </summary>
    protected Label lblResult;
    protected Panel pnlResult;
    /// <summary>
    /// Group-level controls for the header group: LinkButtons named lnkInDel, lnkInEd and lnkInAd,
    /// plus an HtmlAnchor named lnkInMove. Each group below that ends with a divf container and an
    /// UpdatePanel declares the same four, with its group name appended. An HtmlAnchor renders an a
    /// element whose HRef and attributes can be set from code.
    /// </summary>
    protected LinkButton lnkInDelNone_SurgicalNotesHeaderGroup;
    protected LinkButton lnkInEdNone_SurgicalNotesHeaderGroup;
    protected LinkButton lnkInAdNone_SurgicalNotesHeaderGroup;
    protected HtmlAnchor lnkInMoveNone_SurgicalNotesHeaderGroup;
    /// <summary>
    /// Header fields use a Label pair, one ending in Label and one in Value, so patient details
    /// here are display-only. Labels post no user input, so these values can't be read back from
    /// the browser; they survive postbacks only through ViewState or by being set again.
    /// </summary>
    protected Label lblSurgicalNotesHeaderGroup_PatientNumberLabel;
    protected Label lblSurgicalNotesHeaderGroup_PatientNumberValue;
    /// <summary>
    /// The lnkInDel and lnkInEd LinkButtons for a field are separate controls with separate Click
    /// events. A handler shared between fields can tell them apart only by comparing the sender
    /// with these fields or by a CommandArgument set in markup.
    /// </summary>
    protected LinkButton lnkInDelSurgicalNotesHeaderGroup_PatientNumber;
    protected LinkButton lnkInEdSurgicalNotesHeaderGroup_PatientNumber;
    /// <summary>
    /// pnlInline Panels follow the field they are named after. As Panels they can be hidden as a
    /// unit, and a Panel with Visible false sends none of its children to the browser.
    /// </summary>
    protected Panel pnlInlineSurgicalNotesHeaderGroup_PatientNumber;
    /// <summary>
    /// The srt container for each field is an HtmlGenericControl, whose tag comes from the markup.
    /// From code it offers Attributes, Style, InnerHtml and InnerText, and no CssClass property;
    /// classes are changed through Attributes["class"].
    /// </summary>
    protected HtmlGenericControl srtSurgicalNotesHeaderGroup_PatientNumber;
    protected Label lblSurgicalNotesHeaderGroup_SurnameLabel;
    protected Label lblSurgicalNotesHeaderGroup_SurnameValue;
    protected LinkButton lnkInDelSurgicalNotesHeaderGroup_Surname;
    protected LinkButton lnkInEdSurgicalNotesHeaderGroup_Surname;
    protected Panel pnlInlineSurgicalNotesHeaderGroup_Surname;
    protected HtmlGenericControl srtSurgicalNotesHeaderGroup_Surname;
    protected Label lblSurgicalNotesHeaderGroup_FirstNamesLabel;
    protected Label lblSurgicalNotesHeaderGroup_FirstNamesValue;
    protected LinkButton lnkInDelSurgicalNotesHeaderGroup_FirstNames;
    protected LinkButton lnkInEdSurgicalNotesHeaderGroup_FirstNames;
    protected Panel pnlInlineSurgicalNotesHeaderGroup_FirstNames;
    protected HtmlGenericControl srtSurgicalNotesHeaderGroup_FirstNames;
    protected Label lblSurgicalNotesHeaderGroup_MobileNumberLabel;
    protected Label lblSurgicalNotesHeaderGroup_MobileNumberValue;
    protected LinkButton lnkInDelSurgicalNotesHeaderGroup_MobileNumber;
    protected LinkButton lnkInEdSurgicalNotesHeaderGroup_MobileNumber;
    protected Panel pnlInlineSurgicalNotesHeaderGroup_MobileNumber;
    protected HtmlGenericControl srtSurgicalNotesHeaderGroup_MobileNumber;
    /// <summary>
    /// Each group closes with an HtmlGenericControl named divf plus the group name and an
    /// UpdatePanel named up plus the group name. UpdatePanel defaults to UpdateMode Always, so
    /// unless the markup says Conditional it re-renders on every asynchronous postback, not just
    /// those from its own controls.
    /// </summary>
    protected HtmlGenericControl divfNone_SurgicalNotesHeaderGroup;
    protected UpdatePanel upNone_SurgicalNotesHeaderGroup;
    /// <summary>
    /// Seven pairs of a Label named lbl_f and an HtmlGenericControl named li_f, one pair per
    /// section declared below. The Label's Text is set through Text. The li_f item's appearance
    /// changes through Attributes, since HtmlGenericControl has no CssClass property.
    /// </summary>
    protected Label lbl_fGeneralSurgicalNotes;
    protected HtmlGenericControl li_fGeneralSurgicalNotes;
    protected Label lbl_fArthroscopyIATab;
    protected HtmlGenericControl li_fArthroscopyIATab;
    protected Label lbl_fArthroscopySATab;
    protected HtmlGenericControl li_fArthroscopySATab;
    protected Label lbl_fArthroscopicProcedures;
    protected HtmlGenericControl li_fArthroscopicProcedures;
    protected Label lbl_fOpenSurgery;
    protected HtmlGenericControl li_fOpenSurgery;
    protected Label lbl_fSurgicalImages;
    protected HtmlGenericControl li_fSurgicalImages;
    protected Label lbl_fBillingParameters;
    protected HtmlGenericControl li_fBillingParameters;
    /// <summary>
    /// Each section opens with an HtmlGenericControl whose name ends in Hidden followed by a
    /// number, here 839. The number is part of the ID, so the markup must carry it unchanged or the
    /// field stays null.
    /// </summary>
    protected HtmlGenericControl fGeneralSurgicalNotesHidden839;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup;
    protected LinkButton lnkInAdGeneralSurgicalNotes_GeneralSurgicalNotesGroup;
    protected HtmlAnchor lnkInMoveGeneralSurgicalNotes_GeneralSurgicalNotesGroup;
    /// <summary>
    /// ParentSurfaceItemId is a TextBox, so its Text is posted back with the form and holds
    /// whatever the browser last had in it. That includes a change made by client script or by the
    /// user, not only what the server wrote.
    /// </summary>
    protected TextBox ParentSurfaceItemId;
    /// <summary>
    /// Surname and first names appear again inside the general-notes group as Label pairs. These
    /// are separate controls from the header Labels above, so setting one pair does not update the
    /// other.
    /// </summary>
    protected Label lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SurnameLabel;
    protected Label lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SurnameValue;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname;
    protected Label lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNamesLabel;
    protected Label lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNamesValue;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames;
    /// <summary>
    /// The date TextBox has two validators. The RequiredFieldValidator fails on an empty or
    /// whitespace-only value. The RegularExpressionValidator passes on empty input and tests only
    /// non-empty text, so a well-formed date is enforced only by both together. Both run in the
    /// browser when client script is on, and again on the server when Page.Validate runs, which
    /// buttons do by default through CausesValidation.
    /// </summary>
    protected TextBox GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date;
    protected RegularExpressionValidator regGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date;
    protected RequiredFieldValidator reqGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date;
    /// <summary>
    /// A RequiredFieldValidator on a DropDownList compares the selected Value with the validator's
    /// InitialValue and fails only while the two are equal. A list with no item matching
    /// InitialValue therefore always passes this validator.
    /// </summary>
    protected DropDownList GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService;
    protected RequiredFieldValidator reqGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService;
    /// <summary>
    /// Each RadioButtonList in the form is followed by a TextBox with the list's name prefixed with
    /// reason, seven pairs in all, and each pair must be renamed together. Until a choice is made
    /// or set, a RadioButtonList reports SelectedIndex -1 and SelectedItem null.
    /// </summary>
    protected RadioButtonList GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side;
    protected TextBox reasonGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side;
    protected TextBox GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure;
    protected RadioButtonList GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position;
    protected TextBox reasonGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position;
    protected RadioButtonList GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist;
    protected TextBox reasonGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist;
    /// <summary>
    /// The medication field is three CheckBoxes with numeric suffixes plus a TextBox that reuses
    /// the third suffix with Text appended, and a Panel named for the field without a suffix. The
    /// suffixes are part of the IDs. An unchecked CheckBox posts nothing, and ASP.NET reads that
    /// absence as Checked = false.
    /// </summary>
    protected CheckBox GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered_1370;
    protected CheckBox GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered_1371;
    protected CheckBox GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered_1457;
    protected TextBox GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered_1457Text;
    protected Panel GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered;
    /// <summary>
    /// AuthorizationNumber, ReferringDoctor and ReferringDrPracticeNumber are TextBoxes with no
    /// validator declared for them. Their Text reaches the server as posted, including leading or
    /// trailing spaces and blank entries.
    /// </summary>
    protected TextBox GeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber;
    /// <summary>
    /// Label pair for the field named ReferringDoctorLabel, which is why its two Labels end in
    /// LabelLabel and LabelValue. It is a display-only Label pair, while the editable
    /// referring-doctor entry is the ReferringDoctor TextBox declared after it.
    /// </summary>
    protected Label lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelLabel;
    protected Label lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelValue;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel;
    protected TextBox GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor;
    protected TextBox GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber;
    protected LinkButton lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber;
    protected LinkButton lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber;
    protected Panel pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber;
    protected HtmlGenericControl srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber;
    protected HtmlGenericControl divfGeneralSurgicalNotes_GeneralSurgicalNotesGroup;
    protected UpdatePanel upGeneralSurgicalNotes_GeneralSurgicalNotesGroup;
    /// <summary>
    /// The ICD10 group's own controls carry the BillingParameters_ICD10Confirmation name, while its
    /// fields are named ModifierandICD10Confirmation_ICD10Confirmation. A search on one prefix
    /// therefore finds only part of the group.
    /// </summary>
    protected LinkButton lnkInDelBillingParameters_ICD10Confirmation;
    protected LinkButton lnkInEdBillingParameters_ICD10Confirmation;
    protected LinkButton lnkInAdBillingParameters_ICD10Confirmation;
    protected HtmlAnchor lnkInMoveBillingParameters_ICD10Confirmation;
    /// <summary>
    /// PrimaryICD10 and ExternalCauseCode each have a RequiredFieldValidator. Both block a submit
    /// only if they share the ValidationGroup of the button that posts, and an ungrouped button
    /// checks only ungrouped validators.
    /// </summary>
    protected DropDownList ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10;
    protected Panel pnlInlineModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10;
    protected RequiredFieldValidator reqModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10;
    /// <summary>
    /// A ListBox reports only its lowest-index selected item through SelectedValue. When several
    /// items are selected, all of them are read by looping over Items and testing Selected, or
    /// through GetSelectedIndices.
    /// </summary>
    protected ListBox ModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10;
    protected Panel pnlInlineModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10;
    protected TextBox ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode;
    protected Panel pnlInlineModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode;
    protected RequiredFieldValidator reqModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode;
    protected HtmlGenericControl divfBillingParameters_ICD10Confirmation;
    protected UpdatePanel upBillingParameters_ICD10Confirmation;
    /// <summary>
    /// Modifier confirmation: five CheckBoxes, each with the suffix _1453 and each with a Panel of
    /// the same name minus the suffix. The fields declared after a CheckBox up to the next one have
    /// HtmlGenericControls named divToggleView plus the field name. Nine such containers exist,
    /// none outside this group.
    /// </summary>
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation;
    protected LinkButton lnkInAdModifierandICD10Confirmation_ModifierConfirmation;
    protected HtmlAnchor lnkInMoveModifierandICD10Confirmation_ModifierConfirmation;
    /// <summary>
    /// Declared after this CheckBox are the Assistant DropDownList and the RegistrationNumber and
    /// Surname TextBoxes, each with its own divToggleView container and the usual companions.
    /// </summary>
    protected CheckBox ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20_1453;
    protected Panel ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20;
    /// <summary>
    /// A DropDownList with at least one item always reports a selection. With nothing chosen, the
    /// first item counts as selected, so SelectedIndex is 0; only an empty list gives -1.
    /// </summary>
    protected DropDownList ModifierandICD10Confirmation_ModifierConfirmation_Assistant;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_Assistant;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_Assistant;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_Assistant;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_Assistant;
    protected HtmlGenericControl divToggleViewModifierandICD10Confirmation_ModifierConfirmation_Assistant;
    protected TextBox ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber;
    protected HtmlGenericControl divToggleViewModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber;
    protected TextBox ModifierandICD10Confirmation_ModifierConfirmation_Surname;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_Surname;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_Surname;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_Surname;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_Surname;
    protected HtmlGenericControl divToggleViewModifierandICD10Confirmation_ModifierConfirmation_Surname;
    /// <summary>
    /// The BMI CheckBox is followed by Heightcm and Weightkg. These are the only fields in this
    /// group with RequiredFieldValidators, named RequiredFieldValidator1 and
    /// RequiredFieldValidator2 rather than after their fields.
    /// </summary>
    protected CheckBox ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50_1453;
    protected Panel ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_0018BMI50;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_0018BMI50;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_0018BMI50;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_0018BMI50;
    /// <summary>
    /// A validator whose own Visible, or any parent's, is false is not rendered and is skipped by
    /// Page.Validate, so it reports valid. Hiding the container around Heightcm or Weightkg
    /// therefore also lifts their requirement.
    /// </summary>
    protected TextBox ModifierandICD10Confirmation_ModifierConfirmation_Heightcm;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_Heightcm;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_Heightcm;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_Heightcm;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_Heightcm;
    protected HtmlGenericControl divToggleViewModifierandICD10Confirmation_ModifierConfirmation_Heightcm;
    protected TextBox ModifierandICD10Confirmation_ModifierConfirmation_Weightkg;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_Weightkg;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_Weightkg;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_Weightkg;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_Weightkg;
    protected HtmlGenericControl divToggleViewModifierandICD10Confirmation_ModifierConfirmation_Weightkg;
    /// <summary>
    /// The emergency-procedure CheckBox is followed only by TimeInMinutes, a TextBox with no
    /// validator. Code needing a number must parse it: int.TryParse accepts 45 but returns false
    /// for 45.5, 12a or a blank entry.
    /// </summary>
    protected CheckBox ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure_1453;
    protected Panel ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure;
    protected TextBox ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes;
    protected HtmlGenericControl divToggleViewModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes;
    /// <summary>
    /// 0014Revision is the only modifier CheckBox with no fields declared between it and the next
    /// modifier, so it has no divToggleView containers of its own.
    /// </summary>
    protected CheckBox ModifierandICD10Confirmation_ModifierConfirmation_0014Revision_1453;
    protected Panel ModifierandICD10Confirmation_ModifierConfirmation_0014Revision;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_0014Revision;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_0014Revision;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_0014Revision;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_0014Revision;
    /// <summary>
    /// The specialist-assistant CheckBox is followed by a DropDownList and two TextBoxes, each with
    /// a divToggleView container. This mirrors the 0009 assistant block under different field
    /// names.
    /// </summary>
    protected CheckBox ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant_1453;
    protected Panel ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant;
    protected DropDownList ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant;
    protected HtmlGenericControl divToggleViewModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant;
    protected TextBox ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber;
    protected HtmlGenericControl divToggleViewModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber;
    protected TextBox ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname;
    protected LinkButton lnkInDelModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname;
    protected LinkButton lnkInEdModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname;
    protected Panel pnlInlineModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname;
    protected HtmlGenericControl srtModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname;
    protected HtmlGenericControl divToggleViewModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname;
    protected HtmlGenericControl divfModifierandICD10Confirmation_ModifierConfirmation;
    protected UpdatePanel upModifierandICD10Confirmation_ModifierConfirmation;
    /// <summary>
    /// The OtherIfApplicable group holds rptTendons with its divTendonGrid container and the
    /// TendonsIfApplicable PlaceHolder with its own companions. It has no fields of a simpler type.
    /// </summary>
    protected LinkButton lnkInDelBillingParameters_OtherIfApplicable;
    protected LinkButton lnkInEdBillingParameters_OtherIfApplicable;
    protected LinkButton lnkInAdBillingParameters_OtherIfApplicable;
    protected HtmlAnchor lnkInMoveBillingParameters_OtherIfApplicable;
    /// <summary>
    /// A Repeater renders its ItemTemplate once per data item after DataBind, and with an empty
    /// source it renders only its header and footer templates, if any. Controls inside its items
    /// are not fields; they are reached through each RepeaterItem's FindControl.
    /// </summary>
    protected Repeater rptTendons;
    protected HtmlGenericControl divTendonGrid;
    /// <summary>
    /// A PlaceHolder renders no tag of its own, only its children. Controls added to it at run time
    /// are not recreated on postback, so they must be added again on each request, at Init or Load,
    /// for their posted values and events to be restored.
    /// </summary>
    protected PlaceHolder BillingParameters_TendonsIfApplicable_Placeholder;
    protected LinkButton lnkInDelBillingParameters_TendonsIfApplicable_Placeholder;
    protected LinkButton lnkInEdBillingParameters_TendonsIfApplicable_Placeholder;
    protected Panel pnlInlineBillingParameters_TendonsIfApplicable_Placeholder;
    protected HtmlGenericControl divBillingParameters_TendonsIfApplicable_Placeholder;
    protected HtmlGenericControl srtBillingParameters_TendonsIfApplicable_Placeholder;
    protected HtmlGenericControl divfBillingParameters_OtherIfApplicable;
    protected UpdatePanel upBillingParameters_OtherIfApplicable;
    /// <summary>
    /// Each section ends with a pair of HtmlAnchors named btn plus the section name and Left or
    /// Right, seven pairs in all.
    /// </summary>
    protected HtmlAnchor btnGeneralSurgicalNotesLeft;
    protected HtmlAnchor btnGeneralSurgicalNotesRight;
    /// <summary>
    /// Hidden container for the section whose groups are named ArthroscopyIATab; the trailing
    /// number belongs to the ID.
    /// </summary>
    protected HtmlGenericControl fArthroscopyIATabHidden841;
    protected LinkButton lnkInDelArthroscopyIATab_Biceps;
    protected LinkButton lnkInEdArthroscopyIATab_Biceps;
    protected LinkButton lnkInAdArthroscopyIATab_Biceps;
    protected HtmlAnchor lnkInMoveArthroscopyIATab_Biceps;
    /// <summary>
    /// A CheckBoxList lets any number of items be checked. SelectedValue and SelectedItem give only
    /// the lowest-index checked item, so reading every choice means looping over Items and testing
    /// Selected. With nothing checked, SelectedIndex is -1.
    /// </summary>
    protected CheckBoxList ArthroscopyIATab_Biceps_BicepsDiagnostic;
    protected LinkButton lnkInDelArthroscopyIATab_Biceps_BicepsDiagnostic;
    protected LinkButton lnkInEdArthroscopyIATab_Biceps_BicepsDiagnostic;
    protected Panel pnlInlineArthroscopyIATab_Biceps_BicepsDiagnostic;
    protected HtmlGenericControl srtArthroscopyIATab_Biceps_BicepsDiagnostic;
    /// <summary>
    /// The Biceps group carries two PlaceHolders, each with a div container, companions and an srt
    /// container. Anything loaded into them at run time follows the same re-add rule as the tendons
    /// PlaceHolder.
    /// </summary>
    protected PlaceHolder ArthroscopyIATab_Biceps_BicepsPlaceholder1;
    protected LinkButton lnkInDelArthroscopyIATab_Biceps_BicepsPlaceholder1;
    protected LinkButton lnkInEdArthroscopyIATab_Biceps_BicepsPlaceholder1;
    protected Panel pnlInlineArthroscopyIATab_Biceps_BicepsPlaceholder1;
    protected HtmlGenericControl divArthroscopyIATab_Biceps_BicepsPlaceholder1;
    protected HtmlGenericControl srtArthroscopyIATab_Biceps_BicepsPlaceholder1;
    protected PlaceHolder ArthroscopyIATab_Biceps_BicepsPlaceholder2;
    protected LinkButton lnkInDelArthroscopyIATab_Biceps_BicepsPlaceholder2;
    protected LinkButton lnkInEdArthroscopyIATab_Biceps_BicepsPlaceholder2;
    protected Panel pnlInlineArthroscopyIATab_Biceps_BicepsPlaceholder2;
    protected HtmlGenericControl divArthroscopyIATab_Biceps_BicepsPlaceholder2;
    protected HtmlGenericControl srtArthroscopyIATab_Biceps_BicepsPlaceholder2;
    /// <summary>
    /// Topographical is a second CheckBoxList in the Biceps group, separate from BicepsDiagnostic.
    /// The two hold their checked items independently and are read separately.
    /// </summary>
    protected CheckBoxList ArthroscopyIATab_Biceps_Topographical;
    protected LinkButton lnkInDelArthroscopyIATab_Biceps_Topographical;
    protected LinkButton lnkInEdArthroscopyIATab_Biceps_Topographical;
    protected Panel pnlInlineArthroscopyIATab_Biceps_Topographical;
    protected HtmlGenericControl srtArthroscopyIATab_Biceps_Topographical;
    protected HtmlGenericControl divfArthroscopyIATab_Biceps;
    protected UpdatePanel upArthroscopyIATab_Biceps;
    /// <summary>
    /// The SBSC, RTC, HumeralHead, Capsule, Synovium and Glenoid groups each hold a single
    /// CheckBoxList plus the standard group and field companions. Only the Biceps group in this
    /// section has PlaceHolders.
    /// </summary>
    protected LinkButton lnkInDelArthroscopyIATab_SBSC;
    protected LinkButton lnkInEdArthroscopyIATab_SBSC;
    protected LinkButton lnkInAdArthroscopyIATab_SBSC;
    protected HtmlAnchor lnkInMoveArthroscopyIATab_SBSC;
    protected CheckBoxList ArthroscopyIATab_SBSC_SBSCDiagnostic;
    protected LinkButton lnkInDelArthroscopyIATab_SBSC_SBSCDiagnostic;
    protected LinkButton lnkInEdArthroscopyIATab_SBSC_SBSCDiagnostic;
    protected Panel pnlInlineArthroscopyIATab_SBSC_SBSCDiagnostic;
    protected HtmlGenericControl srtArthroscopyIATab_SBSC_SBSCDiagnostic;
    protected HtmlGenericControl divfArthroscopyIATab_SBSC;
    protected UpdatePanel upArthroscopyIATab_SBSC;
    protected LinkButton lnkInDelArthroscopyIATab_RTC;
    protected LinkButton lnkInEdArthroscopyIATab_RTC;
    protected LinkButton lnkInAdArthroscopyIATab_RTC;
    protected HtmlAnchor lnkInMoveArthroscopyIATab_RTC;
    protected CheckBoxList ArthroscopyIATab_RTC_RTCDiagnositc;
    protected LinkButton lnkInDelArthroscopyIATab_RTC_RTCDiagnositc;
    protected LinkButton lnkInEdArthroscopyIATab_RTC_RTCDiagnositc;
    protected Panel pnlInlineArthroscopyIATab_RTC_RTCDiagnositc;
    protected HtmlGenericControl srtArthroscopyIATab_RTC_RTCDiagnositc;
    protected HtmlGenericControl divfArthroscopyIATab_RTC;
    protected UpdatePanel upArthroscopyIATab_RTC;
    protected LinkButton lnkInDelArthroscopyIATab_HumeralHead;
    protected LinkButton lnkInEdArthroscopyIATab_HumeralHead;
    protected LinkButton lnkInAdArthroscopyIATab_HumeralHead;
    protected HtmlAnchor lnkInMoveArthroscopyIATab_HumeralHead;
    protected CheckBoxList ArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic;
    protected LinkButton lnkInDelArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic;
    protected LinkButton lnkInEdArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic;
    protected Panel pnlInlineArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic;
    protected HtmlGenericControl srtArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic;
    protected HtmlGenericControl divfArthroscopyIATab_HumeralHead;
    protected UpdatePanel upArthroscopyIATab_HumeralHead;
    protected LinkButton lnkInDelArthroscopyIATab_Capsule;
    protected LinkButton lnkInEdArthroscopyIATab_Capsule;
    protected LinkButton lnkInAdArthroscopyIATab_Capsule;
    protected HtmlAnchor lnkInMoveArthroscopyIATab_Capsule;
    protected CheckBoxList ArthroscopyIATab_Capsule_CapsuleDiagnostic;
    protected LinkButton lnkInDelArthroscopyIATab_Capsule_CapsuleDiagnostic;
    protected LinkButton lnkInEdArthroscopyIATab_Capsule_CapsuleDiagnostic;
    protected Panel pnlInlineArthroscopyIATab_Capsule_CapsuleDiagnostic;
    protected HtmlGenericControl srtArthroscopyIATab_Capsule_CapsuleDiagnostic;
    protected HtmlGenericControl divfArthroscopyIATab_Capsule;
    protected UpdatePanel upArthroscopyIATab_Capsule;
    protected LinkButton lnkInDelArthroscopyIATab_Synovium;
    protected LinkButton lnkInEdArthroscopyIATab_Synovium;
    protected LinkButton lnkInAdArthroscopyIATab_Synovium;
    protected HtmlAnchor lnkInMoveArthroscopyIATab_Synovium;
    protected CheckBoxList ArthroscopyIATab_Synovium_SynoviumDiagnostic;
    protected LinkButton lnkInDelArthroscopyIATab_Synovium_SynoviumDiagnostic;
    protected LinkButton lnkInEdArthroscopyIATab_Synovium_SynoviumDiagnostic;
    protected Panel pnlInlineArthroscopyIATab_Synovium_SynoviumDiagnostic;
    protected HtmlGenericControl srtArthroscopyIATab_Synovium_SynoviumDiagnostic;
    protected HtmlGenericControl divfArthroscopyIATab_Synovium;
    protected UpdatePanel upArthroscopyIATab_Synovium;
    protected LinkButton lnkInDelArthroscopyIATab_Glenoid;
    protected LinkButton lnkInEdArthroscopyIATab_Glenoid;
    protected LinkButton lnkInAdArthroscopyIATab_Glenoid;
    protected HtmlAnchor lnkInMoveArthroscopyIATab_Glenoid;
    protected CheckBoxList ArthroscopyIATab_Glenoid_GlenoidDiagnostic;
    protected LinkButton lnkInDelArthroscopyIATab_Glenoid_GlenoidDiagnostic;
    protected LinkButton lnkInEdArthroscopyIATab_Glenoid_GlenoidDiagnostic;
    protected Panel pnlInlineArthroscopyIATab_Glenoid_GlenoidDiagnostic;
    protected HtmlGenericControl srtArthroscopyIATab_Glenoid_GlenoidDiagnostic;
    protected HtmlGenericControl divfArthroscopyIATab_Glenoid;
    protected UpdatePanel upArthroscopyIATab_Glenoid;
    protected HtmlAnchor btnArthroscopyIATabLeft;
    protected HtmlAnchor btnArthroscopyIATabRight;
    /// <summary>
    /// Subacromial groups mix two prefixes. Group controls use ArthroscopySA_, while the
    /// RotatorPlaceholders, the CompletelyTornOptions list and the ACJ list use ArthroscopySATab_,
    /// so names have to be copied exactly rather than derived from the group name.
    /// </summary>
    protected HtmlGenericControl fArthroscopySATabHidden876;
    protected LinkButton lnkInDelArthroscopySA_RotatorCuff;
    protected LinkButton lnkInEdArthroscopySA_RotatorCuff;
    protected LinkButton lnkInAdArthroscopySA_RotatorCuff;
    protected HtmlAnchor lnkInMoveArthroscopySA_RotatorCuff;
    protected CheckBoxList ArthroscopySA_RotatorCuff_RotatorCuffDiagnostic;
    protected LinkButton lnkInDelArthroscopySA_RotatorCuff_RotatorCuffDiagnostic;
    protected LinkButton lnkInEdArthroscopySA_RotatorCuff_RotatorCuffDiagnostic;
    protected Panel pnlInlineArthroscopySA_RotatorCuff_RotatorCuffDiagnostic;
    protected HtmlGenericControl srtArthroscopySA_RotatorCuff_RotatorCuffDiagnostic;
    /// <summary>
    /// Four PlaceHolders in the rotator-cuff group, each with a div container and the usual
    /// companions. Controls added to them at run time must be re-added on every request like any
    /// dynamic content.
    /// </summary>
    protected PlaceHolder ArthroscopySATab_RotatorCuff_RotatorPlaceholder1;
    protected LinkButton lnkInDelArthroscopySATab_RotatorCuff_RotatorPlaceholder1;
    protected LinkButton lnkInEdArthroscopySATab_RotatorCuff_RotatorPlaceholder1;
    protected Panel pnlInlineArthroscopySATab_RotatorCuff_RotatorPlaceholder1;
    protected HtmlGenericControl divArthroscopySATab_RotatorCuff_RotatorPlaceholder1;
    protected HtmlGenericControl srtArthroscopySATab_RotatorCuff_RotatorPlaceholder1;
    protected PlaceHolder ArthroscopySATab_RotatorCuff_RotatorPlaceholder2;
    protected LinkButton lnkInDelArthroscopySATab_RotatorCuff_RotatorPlaceholder2;
    protected LinkButton lnkInEdArthroscopySATab_RotatorCuff_RotatorPlaceholder2;
    protected Panel pnlInlineArthroscopySATab_RotatorCuff_RotatorPlaceholder2;
    protected HtmlGenericControl divArthroscopySATab_RotatorCuff_RotatorPlaceholder2;
    protected HtmlGenericControl srtArthroscopySATab_RotatorCuff_RotatorPlaceholder2;
    protected PlaceHolder ArthroscopySATab_RotatorCuff_RotatorPlaceholder3;
    protected LinkButton lnkInDelArthroscopySATab_RotatorCuff_RotatorPlaceholder3;
    protected LinkButton lnkInEdArthroscopySATab_RotatorCuff_RotatorPlaceholder3;
    protected Panel pnlInlineArthroscopySATab_RotatorCuff_RotatorPlaceholder3;
    protected HtmlGenericControl divArthroscopySATab_RotatorCuff_RotatorPlaceholder3;
    protected HtmlGenericControl srtArthroscopySATab_RotatorCuff_RotatorPlaceholder3;
    protected PlaceHolder ArthroscopySATab_RotatorCuff_RotatorPlaceholder4;
    protected LinkButton lnkInDelArthroscopySATab_RotatorCuff_RotatorPlaceholder4;
    protected LinkButton lnkInEdArthroscopySATab_RotatorCuff_RotatorPlaceholder4;
    protected Panel pnlInlineArthroscopySATab_RotatorCuff_RotatorPlaceholder4;
    protected HtmlGenericControl divArthroscopySATab_RotatorCuff_RotatorPlaceholder4;
    protected HtmlGenericControl srtArthroscopySATab_RotatorCuff_RotatorPlaceholder4;
    /// <summary>
    /// The only RadioButtonList in the subacromial section, paired with its reason TextBox. Unlike
    /// the CheckBoxLists around it, it holds at most one selection.
    /// </summary>
    protected RadioButtonList ArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions;
    protected TextBox reasonArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions;
    protected LinkButton lnkInDelArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions;
    protected LinkButton lnkInEdArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions;
    protected Panel pnlInlineArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions;
    protected HtmlGenericControl srtArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions;
    protected HtmlGenericControl divfArthroscopySA_RotatorCuff;
    protected UpdatePanel upArthroscopySA_RotatorCuff;
    protected LinkButton lnkInDelArthroscopySA_Bursa;
    protected LinkButton lnkInEdArthroscopySA_Bursa;
    protected LinkButton lnkInAdArthroscopySA_Bursa;
    protected HtmlAnchor lnkInMoveArthroscopySA_Bursa;
    /// <summary>
    /// Bursa, Acromion, CALigament and ACJ each hold one CheckBoxList, so several findings can be
    /// checked per structure.
    /// </summary>
    protected CheckBoxList ArthroscopySA_Bursa_BursaDiagnostic;
    protected LinkButton lnkInDelArthroscopySA_Bursa_BursaDiagnostic;
    protected LinkButton lnkInEdArthroscopySA_Bursa_BursaDiagnostic;
    protected Panel pnlInlineArthroscopySA_Bursa_BursaDiagnostic;
    protected HtmlGenericControl srtArthroscopySA_Bursa_BursaDiagnostic;
    protected HtmlGenericControl divfArthroscopySA_Bursa;
    protected UpdatePanel upArthroscopySA_Bursa;
    protected LinkButton lnkInDelArthroscopySA_Acromion;
    protected LinkButton lnkInEdArthroscopySA_Acromion;
    protected LinkButton lnkInAdArthroscopySA_Acromion;
    protected HtmlAnchor lnkInMoveArthroscopySA_Acromion;
    protected CheckBoxList ArthroscopySA_Acromion_AcromionDiagnostic;
    protected LinkButton lnkInDelArthroscopySA_Acromion_AcromionDiagnostic;
    protected LinkButton lnkInEdArthroscopySA_Acromion_AcromionDiagnostic;
    protected Panel pnlInlineArthroscopySA_Acromion_AcromionDiagnostic;
    protected HtmlGenericControl srtArthroscopySA_Acromion_AcromionDiagnostic;
    protected HtmlGenericControl divfArthroscopySA_Acromion;
    protected UpdatePanel upArthroscopySA_Acromion;
    protected LinkButton lnkInDelArthroscopySA_CALigament;
    protected LinkButton lnkInEdArthroscopySA_CALigament;
    protected LinkButton lnkInAdArthroscopySA_CALigament;
    protected HtmlAnchor lnkInMoveArthroscopySA_CALigament;
    protected CheckBoxList ArthroscopySA_CALigament_CALigamentDiagnostic;
    protected LinkButton lnkInDelArthroscopySA_CALigament_CALigamentDiagnostic;
    protected LinkButton lnkInEdArthroscopySA_CALigament_CALigamentDiagnostic;
    protected Panel pnlInlineArthroscopySA_CALigament_CALigamentDiagnostic;
    protected HtmlGenericControl srtArthroscopySA_CALigament_CALigamentDiagnostic;
    protected HtmlGenericControl divfArthroscopySA_CALigament;
    protected UpdatePanel upArthroscopySA_CALigament;
    protected LinkButton lnkInDelArthroscopySA_ACJ;
    protected LinkButton lnkInEdArthroscopySA_ACJ;
    protected LinkButton lnkInAdArthroscopySA_ACJ;
    protected HtmlAnchor lnkInMoveArthroscopySA_ACJ;
    protected CheckBoxList ArthroscopySATab_ACJ_ACJDiagnostic;
    protected LinkButton lnkInDelArthroscopySATab_ACJ_ACJDiagnostic;
    protected LinkButton lnkInEdArthroscopySATab_ACJ_ACJDiagnostic;
    protected Panel pnlInlineArthroscopySATab_ACJ_ACJDiagnostic;
    protected HtmlGenericControl srtArthroscopySATab_ACJ_ACJDiagnostic;
    protected HtmlGenericControl divfArthroscopySA_ACJ;
    protected UpdatePanel upArthroscopySA_ACJ;
    protected HtmlAnchor btnArthroscopySATabLeft;
    protected HtmlAnchor btnArthroscopySATabRight;
    /// <summary>
    /// Hidden container for the procedures section. Its groups are named
    /// ArthroscopicProceduresDone_ per structure, except the notes group, which is named
    /// ArthroscopicProcedures_.
    /// </summary>
    protected HtmlGenericControl fArthroscopicProceduresHidden887;
    protected LinkButton lnkInDelArthroscopicProceduresDone_BicepsProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_BicepsProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_BicepsProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_BicepsProceduresDone;
    protected CheckBoxList ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_BicepsProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_BicepsProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_SBSCProcedureDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_SBSCProcedureDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_SBSCProcedureDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_SBSCProcedureDone;
    /// <summary>
    /// SBSC procedures use a RadioButtonList with a reason TextBox, so at most one SBSC procedure
    /// is recorded. The other structures' procedure lists that follow are CheckBoxLists and accept
    /// several.
    /// </summary>
    protected RadioButtonList ArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone;
    protected TextBox reasonArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_SBSCProcedureDone;
    protected UpdatePanel upArthroscopicProceduresDone_SBSCProcedureDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_RTCProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_RTCProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_RTCProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_RTCProceduresDone;
    /// <summary>
    /// The RTC procedures group is the largest in this section: two RadioButtonLists,
    /// PASTAProceduresDone and RTCRepair, each with a reason TextBox, followed by four
    /// CheckBoxLists.
    /// </summary>
    protected RadioButtonList ArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone;
    protected TextBox reasonArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone;
    protected RadioButtonList ArthroscopicProceduresDone_RTCProceduresDone_RTCRepair;
    protected TextBox reasonArthroscopicProceduresDone_RTCProceduresDone_RTCRepair;
    protected LinkButton lnkInDelArthroscopicProceduresDone_RTCProceduresDone_RTCRepair;
    protected LinkButton lnkInEdArthroscopicProceduresDone_RTCProceduresDone_RTCRepair;
    protected Panel pnlInlineArthroscopicProceduresDone_RTCProceduresDone_RTCRepair;
    protected HtmlGenericControl srtArthroscopicProceduresDone_RTCProceduresDone_RTCRepair;
    protected CheckBoxList ArthroscopicProceduresDone_RTCProceduresDone_TendonQuality;
    protected LinkButton lnkInDelArthroscopicProceduresDone_RTCProceduresDone_TendonQuality;
    protected LinkButton lnkInEdArthroscopicProceduresDone_RTCProceduresDone_TendonQuality;
    protected Panel pnlInlineArthroscopicProceduresDone_RTCProceduresDone_TendonQuality;
    protected HtmlGenericControl srtArthroscopicProceduresDone_RTCProceduresDone_TendonQuality;
    protected CheckBoxList ArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality;
    protected LinkButton lnkInDelArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality;
    protected LinkButton lnkInEdArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality;
    protected Panel pnlInlineArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality;
    protected HtmlGenericControl srtArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality;
    protected CheckBoxList ArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures;
    protected LinkButton lnkInDelArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures;
    protected LinkButton lnkInEdArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures;
    protected Panel pnlInlineArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures;
    protected HtmlGenericControl srtArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures;
    /// <summary>
    /// Cuff is the one field in the RTC group prefixed ArthroscopicProcedures_ rather than
    /// ArthroscopicProceduresDone_. Code that builds names from the group prefix will not find it.
    /// </summary>
    protected CheckBoxList ArthroscopicProcedures_RTCProceduresDone_Cuff;
    protected LinkButton lnkInDelArthroscopicProcedures_RTCProceduresDone_Cuff;
    protected LinkButton lnkInEdArthroscopicProcedures_RTCProceduresDone_Cuff;
    protected Panel pnlInlineArthroscopicProcedures_RTCProceduresDone_Cuff;
    protected HtmlGenericControl srtArthroscopicProcedures_RTCProceduresDone_Cuff;
    protected HtmlGenericControl divfArthroscopicProceduresDone_RTCProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_RTCProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_HumeralHeadProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_HumeralHeadProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_HumeralHeadProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_HumeralHeadProceduresDone;
    protected CheckBoxList ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_HumeralHeadProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_HumeralHeadProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_JointDebridementProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_JointDebridementProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_JointDebridementProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_JointDebridementProceduresDone;
    protected CheckBoxList ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_JointDebridementProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_JointDebridementProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_CapsuleProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_CapsuleProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_CapsuleProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_CapsuleProceduresDone;
    protected CheckBoxList ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_CapsuleProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_CapsuleProceduresDone;
    /// <summary>
    /// The group name here is SynovioumProceduresDone, while its list ends in
    /// SynoviumProceduresDone. The two spellings differ and each must be used exactly as declared.
    /// </summary>
    protected LinkButton lnkInDelArthroscopicProceduresDone_SynovioumProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_SynovioumProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_SynovioumProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_SynovioumProceduresDone;
    protected CheckBoxList ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_SynovioumProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_SynovioumProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_GlenoidProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_GlenoidProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_GlenoidProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_GlenoidProceduresDone;
    protected CheckBoxList ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_GlenoidProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_GlenoidProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_AcromionProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_AcromionProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_AcromionProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_AcromionProceduresDone;
    protected CheckBoxList ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_AcromionProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_AcromionProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_BursaProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_BursaProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_BursaProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_BursaProceduresDone;
    protected CheckBoxList ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_BursaProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_BursaProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_CoracoidProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_CoracoidProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_CoracoidProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_CoracoidProceduresDone;
    protected CheckBoxList ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_CoracoidProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_CoracoidProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_ACJProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_ACJProceduresDone;
    protected LinkButton lnkInAdArthroscopicProceduresDone_ACJProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProceduresDone_ACJProceduresDone;
    protected CheckBoxList ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone;
    protected LinkButton lnkInDelArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone;
    protected LinkButton lnkInEdArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone;
    protected Panel pnlInlineArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone;
    protected HtmlGenericControl srtArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone;
    protected HtmlGenericControl divfArthroscopicProceduresDone_ACJProceduresDone;
    protected UpdatePanel upArthroscopicProceduresDone_ACJProceduresDone;
    /// <summary>
    /// The notes group's field is typed as controls_module_surfacenotes rather than a framework
    /// control, so its members come from that class. The same type is used by the notes field near
    /// the end.
    /// </summary>
    protected LinkButton lnkInDelArthroscopicProcedures_NotesProceduresDone;
    protected LinkButton lnkInEdArthroscopicProcedures_NotesProceduresDone;
    protected LinkButton lnkInAdArthroscopicProcedures_NotesProceduresDone;
    protected HtmlAnchor lnkInMoveArthroscopicProcedures_NotesProceduresDone;
    protected controls_module_surfacenotes ArthroscopicProcedures_NotesProceduresDone_Notes;
    protected LinkButton lnkInDelArthroscopicProcedures_NotesProceduresDone_Notes;
    protected LinkButton lnkInEdArthroscopicProcedures_NotesProceduresDone_Notes;
    protected Panel pnlInlineArthroscopicProcedures_NotesProceduresDone_Notes;
    protected HtmlGenericControl srtArthroscopicProcedures_NotesProceduresDone_Notes;
    protected HtmlGenericControl divfArthroscopicProcedures_NotesProceduresDone;
    protected UpdatePanel upArthroscopicProcedures_NotesProceduresDone;
    protected HtmlAnchor btnArthroscopicProceduresLeft;
    protected HtmlAnchor btnArthroscopicProceduresRight;
    /// <summary>
    /// Hidden container for the open-surgery section, with its group controls after it.
    /// </summary>
    protected HtmlGenericControl fOpenSurgeryHidden918;
    protected LinkButton lnkInDelOpenSurgery_OpenSurgeryGroup;
    protected LinkButton lnkInEdOpenSurgery_OpenSurgeryGroup;
    protected LinkButton lnkInAdOpenSurgery_OpenSurgeryGroup;
    protected HtmlAnchor lnkInMoveOpenSurgery_OpenSurgeryGroup;
    /// <summary>
    /// Nine Buttons share the OpenSurgery_OpenSurgeryGroup_OpenSurgery Panel. Each is its own field
    /// with its own Click event. A handler shared between them tells them apart by comparing the
    /// sender with these fields.
    /// </summary>
    protected Button OpenSurgery_OpenSurgeryGroup_OpenSurgery_GerberApproach;
    protected Button OpenSurgery_OpenSurgeryGroup_OpenSurgery_Latarjet;
    protected Button OpenSurgery_OpenSurgeryGroup_OpenSurgery_OpenBicepsTenodesis;
    protected Button OpenSurgery_OpenSurgeryGroup_OpenSurgery_OpenMumford;
    protected Button OpenSurgery_OpenSurgeryGroup_OpenSurgery_OpenRotatorCuffRepairDeltoidSplit;
    protected Button OpenSurgery_OpenSurgeryGroup_OpenSurgery_QuadrilateralSpaceSyndrome;
    protected Button OpenSurgery_OpenSurgeryGroup_OpenSurgery_Reverse;
    protected Button OpenSurgery_OpenSurgeryGroup_OpenSurgery_TotalShoulderReplacement;
    protected Button OpenSurgery_OpenSurgeryGroup_OpenSurgery_GeneralNotes;
    protected Panel OpenSurgery_OpenSurgeryGroup_OpenSurgery;
    protected LinkButton lnkInDelOpenSurgery_OpenSurgeryGroup_OpenSurgery;
    protected LinkButton lnkInEdOpenSurgery_OpenSurgeryGroup_OpenSurgery;
    protected Panel pnlInlineOpenSurgery_OpenSurgeryGroup_OpenSurgery;
    protected HtmlGenericControl srtOpenSurgery_OpenSurgeryGroup_OpenSurgery;
    /// <summary>
    /// lblOpenSurgeryNote and lblWriteUpName are HtmlGenericControls despite the lbl prefix. Their
    /// text is set through InnerText, which HTML-encodes, or InnerHtml, which does not, and not
    /// through a Text property.
    /// </summary>
    protected HtmlGenericControl lblOpenSurgeryNote;
    /// <summary>
    /// A second Repeater with its divOpenSurgeryFiles container. Like rptTendons, its item controls
    /// are reached per item through FindControl.
    /// </summary>
    protected Repeater rptOpenSurgeryFiles;
    protected HtmlGenericControl divOpenSurgeryFiles;
    protected HtmlGenericControl divfOpenSurgery_OpenSurgeryGroup;
    protected HtmlGenericControl lblWriteUpName;
    /// <summary>
    /// txtWriteUp's Text arrives with the rest of the form when btnSaveWriteUp or any other control
    /// posts. With ASP.NET request validation on, text containing markup-like input such as &lt;b
    /// is rejected with an exception before any handler runs.
    /// </summary>
    protected TextBox txtWriteUp;
    protected Button btnSaveWriteUp;
    protected UpdatePanel upOpenSurgery_OpenSurgeryGroup;
    protected HtmlAnchor btnOpenSurgeryLeft;
    protected HtmlAnchor btnOpenSurgeryRight;
    protected HtmlGenericControl fSurgicalImagesHidden1010;
    protected LinkButton lnkInDelSurgicalImages_ShoulderArthroscopyImage;
    protected LinkButton lnkInEdSurgicalImages_ShoulderArthroscopyImage;
    protected LinkButton lnkInAdSurgicalImages_ShoulderArthroscopyImage;
    protected HtmlAnchor lnkInMoveSurgicalImages_ShoulderArthroscopyImage;
    /// <summary>
    /// Two fields typed as project classes, controls_module_imageMap and
    /// controls_module_surfaceDrawing, both built on the ShoulderArthroscopy name. The imageMap
    /// prefix keeps their IDs distinct, since IDs must be unique within a naming container.
    /// </summary>
    protected controls_module_imageMap imageMapSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy;
    protected controls_module_surfaceDrawing SurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy;
    protected LinkButton lnkInDelSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy;
    protected LinkButton lnkInEdSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy;
    protected Panel pnlInlineSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy;
    protected HtmlGenericControl srtSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy;
    /// <summary>
    /// SurfaceDrawingNotes is a plain TextBox within the image group, posted with the form like any
    /// other TextBox.
    /// </summary>
    protected TextBox SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes;
    protected LinkButton lnkInDelSurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes;
    protected LinkButton lnkInEdSurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes;
    protected Panel pnlInlineSurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes;
    protected HtmlGenericControl srtSurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes;
    protected HtmlGenericControl divfSurgicalImages_ShoulderArthroscopyImage;
    protected UpdatePanel upSurgicalImages_ShoulderArthroscopyImage;
    protected LinkButton lnkInDelSurgicalImages_SurgicalAttachments;
    protected LinkButton lnkInEdSurgicalImages_SurgicalAttachments;
    protected LinkButton lnkInAdSurgicalImages_SurgicalAttachments;
    protected HtmlAnchor lnkInMoveSurgicalImages_SurgicalAttachments;
    /// <summary>
    /// The attachments field is a LinkButton paired with an HtmlGenericControl whose name ends in
    /// fAttachments, plus the standard companions.
    /// </summary>
    protected LinkButton SurgicalImages_SurgicalAttachments_SurgicalAttachments;
    protected LinkButton lnkInDelSurgicalImages_SurgicalAttachments_SurgicalAttachments;
    protected LinkButton lnkInEdSurgicalImages_SurgicalAttachments_SurgicalAttachments;
    protected Panel pnlInlineSurgicalImages_SurgicalAttachments_SurgicalAttachments;
    protected HtmlGenericControl SurgicalImages_SurgicalAttachments_SurgicalAttachmentsfAttachments;
    protected HtmlGenericControl srtSurgicalImages_SurgicalAttachments_SurgicalAttachments;
    protected HtmlGenericControl divfSurgicalImages_SurgicalAttachments;
    protected UpdatePanel upSurgicalImages_SurgicalAttachments;
    protected HtmlAnchor btnSurgicalImagesLeft;
    protected HtmlAnchor btnSurgicalImagesRight;
    protected HtmlGenericControl fBillingParametersHidden931;
    protected LinkButton lnkInDelBillingParameters_Billing;
    protected LinkButton lnkInEdBillingParameters_Billing;
    protected LinkButton lnkInAdBillingParameters_Billing;
    protected HtmlAnchor lnkInMoveBillingParameters_Billing;
    /// <summary>
    /// This Button is declared among the BillingParameters_Billing group controls although its name
    /// carries OtherIfApplicable. Its name alone doesn't show which group it belongs to.
    /// </summary>
    protected Button BillingParameters_OtherIfApplicable_RedirecttoBillingModule;
    protected LinkButton lnkInDelBillingParameters_OtherIfApplicable_RedirecttoBillingModule;
    protected LinkButton lnkInEdBillingParameters_OtherIfApplicable_RedirecttoBillingModule;
    protected Panel pnlInlineBillingParameters_OtherIfApplicable_RedirecttoBillingModule;
    protected HtmlGenericControl srtBillingParameters_OtherIfApplicable_RedirecttoBillingModule;
    protected HtmlGenericControl divfBillingParameters_Billing;
    protected UpdatePanel upBillingParameters_Billing;
    protected HtmlAnchor btnBillingParametersLeft;
    protected HtmlAnchor btnBillingParametersRight;
    /// <summary>
    /// ddUserLink sits with pnlUserLink, so the list and its container can be shown or hidden
    /// together through the Panel.
    /// </summary>
    protected DropDownList ddUserLink;
    protected Panel pnlUserLink;
    /// <summary>
    /// Wizard navigation buttons sit in pnlWizzardButtons, the regular save buttons in
    /// pnlFormButtons, and btnSaveSingle in pnlFormButtonsSingleItem. Setting Visible on a Panel
    /// shows or hides its whole button set at once.
    /// </summary>
    protected Button btnPrevious;
    protected Button btnCancelWizzard;
    protected Button btnNext;
    protected Button btnFinish;
    protected Panel pnlWizzardButtons;
    protected Button btnSave;
    /// <summary>
    /// btnSaveDropdown is an HtmlButton that renders a button element. Its server click arrives
    /// through the ServerClick event, not Click like the Button and LinkButton controls around it.
    /// </summary>
    protected HtmlButton btnSaveDropdown;
    protected LinkButton btnSaveBack;
    protected LinkButton btnSaveAndNew;
    protected LinkButton btnSaveDraft;
    /// <summary>
    /// btnCancel and btnCancelWizzard are ordinary Buttons. Unless CausesValidation is false in the
    /// markup, they run validation like the save buttons, and with client script on an invalid form
    /// stops their submit in the browser.
    /// </summary>
    protected Button btnCancel;
    protected Panel pnlFormButtons;
    protected Button btnSaveSingle;
    protected Panel pnlFormButtonsSingleItem;
    /// <summary>
    /// UpdatePanels nest. upButtons and the section panels sit within the form whose outer panel is
    /// upSurface, and an outer panel in UpdateMode Always re-renders everything inside it on each
    /// asynchronous postback.
    /// </summary>
    protected UpdatePanel upButtons;
    protected Panel pnlSurfaceForm;
    protected UpdatePanel upSurface;
    protected controls_module_userLink userLink;
    /// <summary>
    /// RadAsyncUpload sends files to the server in the background before the form posts, and makes
    /// them available on the next postback through UploadedFiles. radProgress is the progress
    /// manager declared with it.
    /// </summary>
    protected RadAsyncUpload radUpload;
    protected RadProgressManager radProgress;
    protected Panel pnlFiles;
    /// <summary>
    /// A HiddenField's Value goes to the browser and comes back on postback as the page last held
    /// it. Client script can change it between requests, so the posted value may differ from what
    /// the server wrote.
    /// </summary>
    protected HiddenField hfFieldNameFile;
    protected Button btnCloseFileModal;
    protected UpdatePanel upAddFile;
    /// <summary>
    /// files and notes are typed as project classes, controls_admin_attachments and
    /// controls_module_surfacenotes. Code calls members of those classes directly through these
    /// fields.
    /// </summary>
    protected controls_admin_attachments files;
    protected controls_module_surfacenotes notes;
    /// <summary>
    /// RadEditor's Content returns the HTML the user composed, not plain text. Code that stores or
    /// shows it handles it as HTML.
    /// </summary>
    protected RadEditor radNewNote;
    protected RadAsyncUpload radUploadNotes;
    protected RadProgressManager radProgressNotes;
    protected Label lblNoteTypeCustom;
    /// <summary>
    /// ddNoteCustom sits with lblNoteTypeCustom inside divNoteCustom, so the whole note-type row
    /// can be hidden through that one container.
    /// </summary>
    protected DropDownList ddNoteCustom;
    protected HtmlGenericControl divNoteCustom;
    protected Panel pnlNotes;
    /// <summary>
    /// hfFieldNameNote round-trips a value across postbacks in the same way as hfFieldNameFile does
    /// for the file panel.
    /// </summary>
    protected HiddenField hfFieldNameNote;
    protected Button btnCancelNote;
    protected Button btnSaveNote;
    protected UpdatePanel upAddNote;
    protected controls_admin_imageUpload imageUpload;
    /// <summary>
    /// Bulk-update controls: a ValidationSummary, a result Label with its Panel, the bulk-update
    /// Panel and its UpdatePanel, and btnSaveBulkUpdate.
    /// </summary>
    protected ValidationSummary sumBulkUpdate;
    protected Label lblBulkUpdateResult;
    protected Panel pnlBulkUpdateResult;
    protected Panel pnlBulkUpdate;
    protected UpdatePanel upBulkUpdate;
    protected Button btnSaveBulkUpdate;
    /// <summary>
    /// litModCleanBody is a Literal, which writes its Text with no surrounding tag. Its Mode
    /// defaults to Transform, which for HTML output writes Text unchanged, while Encode
    /// HTML-encodes it.
    /// </summary>
    protected Label lblModCleanTitle;
    protected Literal litModCleanBody;
    /// <summary>
    /// Field-editor controls start here: a ValidationSummary and a result Label in its Panel,
    /// followed by one row per editable property.
    /// </summary>
    protected ValidationSummary valFieldEditSummary;
    protected Label lblResultSurfaceField;
    protected Panel pnlResultSurfaceField;
    protected Label lblDisplay;
    /// <summary>
    /// txtDisplay is an HtmlInputText, read and written through Value rather than Text.
    /// reqFieldDisplay can validate it because HtmlInputText declares Value as its validation
    /// property.
    /// </summary>
    protected HtmlInputText txtDisplay;
    protected RequiredFieldValidator reqFieldDisplay;
    protected Label lblType;
    /// <summary>
    /// Most editor options are a Label and an input followed by an HtmlGenericControl named for the
    /// option, such as actionTypeGroup, lookupGroup or compositeGroup. The display, type, sequence
    /// and status rows have no such container.
    /// </summary>
    protected DropDownList ddFieldTypes;
    protected Label lblActionTypes;
    /// <summary>
    /// ddActionTypes, ddActions and ddActionSource are DropDownLists. Each reports its first item
    /// as selected until another is picked, so a selection cannot be detected through SelectedIndex
    /// alone.
    /// </summary>
    protected DropDownList ddActionTypes;
    protected HtmlGenericControl actionTypeGroup;
    protected Label lblAction;
    protected DropDownList ddActions;
    protected HtmlGenericControl actionGroup;
    protected Label lblActionSource;
    protected DropDownList ddActionSource;
    protected HtmlGenericControl actionSourceGroup;
    protected Label lblLookupCat;
    protected DropDownList ddLookupCategory;
    /// <summary>
    /// btnManagePicklists is declared inside the lookup row, next to ddLookupCategory, and so is
    /// hidden together with lookupGroup.
    /// </summary>
    protected Button btnManagePicklists;
    protected HtmlGenericControl lookupGroup;
    protected Label lblModuleLookup;
    protected DropDownList ddModuleLookup;
    protected HtmlGenericControl moduleLookupGroup;
    protected Label lblContent;
    protected DropDownList ddContent;
    protected HtmlGenericControl content;
    protected Label lblSurfaceApp;
    /// <summary>
    /// Items added to a DropDownList at run time survive postbacks only through ViewState. With
    /// ViewState off for a list such as ddSurfaceAppFields, it has to be bound again on each
    /// request or it posts back empty.
    /// </summary>
    protected DropDownList ddSurfaceApps;
    protected HtmlGenericControl surfaceApp;
    protected Label lblSurfaceAppField;
    protected DropDownList ddSurfaceAppFields;
    protected HtmlGenericControl surfaceAppFields;
    protected Label lblValidation;
    protected CheckBox chkRequired;
    protected HtmlGenericControl validationGroup;
    protected Label lblDefaultCurrent;
    protected CheckBox chkDefaultCurrent;
    protected HtmlGenericControl defaultDateCurrent;
    protected Label lblIsAutoPostback;
    protected CheckBox chkIsAutoPostback;
    protected HtmlGenericControl isAutoPostback;
    protected Label lblPlaceholder;
    /// <summary>
    /// txtPlaceholder, txtControlledValue, txtControlText and txtLength are HtmlInputText controls
    /// too, so each is read through Value as a string.
    /// </summary>
    protected HtmlInputText txtPlaceholder;
    protected HtmlGenericControl placeholderGroup;
    protected Label lblComposite;
    protected DropDownList ddComposite;
    protected HtmlGenericControl compositeGroup;
    protected Label lblIsControlled;
    protected CheckBox chkIsControlled;
    protected HtmlGenericControl isControlled;
    protected Label lblControlledValue;
    protected HtmlInputText txtControlledValue;
    protected HtmlGenericControl controlledValue;
    protected Label lblControlText;
    protected HtmlInputText txtControlText;
    protected HtmlGenericControl controlText;
    protected Label lblParent;
    protected DropDownList ddParentFields;
    protected HtmlGenericControl parentGroup;
    protected Label lblSequence;
    protected DropDownList ddSequence;
    protected Label lblMaxLength;
    /// <summary>
    /// txtLength's Value must be parsed to use as a number. int.TryParse accepts 50, but returns
    /// false for 50.5, a blank entry or text such as abc.
    /// </summary>
    protected HtmlInputText txtLength;
    protected HtmlGenericControl lengthGroup;
    /// <summary>
    /// Seven status CheckBoxes share the lblStatus row with no group container, so they can't be
    /// hidden as a unit through a single container.
    /// </summary>
    protected Label lblStatus;
    protected CheckBox chkActiveField;
    protected CheckBox chkHiddenField;
    protected CheckBox chkHiddenWizzard;
    protected CheckBox chkReadOnlyField;
    protected CheckBox chkGridActive;
    protected CheckBox chkFilter;
    protected CheckBox chkUnique;
    /// <summary>
    /// btnSaveSurfaceField, upSurfaceFields and pnlSurfaceFieldModal hold the field editor's save
    /// button, its UpdatePanel and its Panel.
    /// </summary>
    protected Button btnSaveSurfaceField;
    protected UpdatePanel upSurfaceFields;
    protected Panel pnlSurfaceFieldModal;
    /// <summary>
    /// Picklist, category and grid management are fields typed as project classes, surfaceLookups1,
    /// surfaceLookupCategories1 and surfaceGrids1, each with a close Button except the grid one.
    /// </summary>
    protected controls_admin_surfaceLookups surfaceLookups1;
    protected Button btnClosePicklist;
    protected controls_admin_surfaceLookupCategories surfaceLookupCategories1;
    protected Button btnCloseCategory;
    protected controls_admin_surfaceGrids surfaceGrids1;
    protected Panel pnlParentSurfaceOptions;
    /// <summary>
    /// App-relative virtual paths. The leading ~ is resolved to the application root by ASP.NET
    /// calls such as ResolveUrl, Server.MapPath or LoadControl, but not by string concatenation or
    /// by the browser. Each ends in a slash, so appending a file name gives a complete path under
    /// that folder.
    /// </summary>
    private const string surfacePath = "~/controls/surface/";
    /// <summary>
    /// controlPath is the parent of surfacePath, so surfacePath equals controlPath plus surface/.
    /// Being separate constants, changing one does not change the other.
    /// </summary>
    private const string controlPath = "~/controls/";
    /// <summary>
    /// Like the other two constants, tempPath is compiled into each use within this class, so
    /// changing it takes effect only after the class is rebuilt.
    /// </summary>
    private const string tempPath = "~/upload/temp/";
}
