<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_surface_custom_SurgicalNotes_form" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<%@ Register Src="~/controls/module/userLink.ascx" TagPrefix="uc" TagName="userLink" %>
<%@ Register Src="~/controls/module/surfacenotes.ascx" TagPrefix="uc" TagName="surfacenotes" %>
<%@ Register Src="~/controls/module/imageMap.ascx" TagPrefix="uc" TagName="imageMap" %>
<%@ Register Src="~/controls/module/surfaceDrawing.ascx" TagPrefix="uc" TagName="surfaceDrawing" %>
<%@ Register Src="~/controls/admin/attachments.ascx" TagPrefix="uc" TagName="attachments" %>
<%@ Register Src="~/controls/admin/imageUpload.ascx" TagPrefix="uc" TagName="imageUpload" %>
<%@ Register Src="~/controls/admin/surfaceLookups.ascx" TagPrefix="uc" TagName="surfaceLookups" %>
<%@ Register Src="~/controls/admin/surfaceLookupCategories.ascx" TagPrefix="uc" TagName="surfaceLookupCategories" %>
<%@ Register Src="~/controls/admin/surfaceGrids.ascx" TagPrefix="uc" TagName="surfaceGrids" %>
<div class="panel panel-default">
<asp:UpdatePanel ID="upHeading" runat="server" UpdateMode="Conditional"><ContentTemplate>
  <div class="panel-heading clearfix"><h3 class="panel-title pull-left"><asp:Label ID="lblSurfaceName" runat="server" Text="Surgical Notes" /> <small><asp:Label ID="lblPanelHeading" runat="server" Text="form" /></small></h3>
  <div class="pull-right"><asp:LinkButton ID="btnNew" runat="server" Text="New" CssClass="btn btn-default btn-sm" OnClick="btnNew_Click" /> <asp:LinkButton ID="lnkGridView" runat="server" Text="Grid view" CssClass="btn btn-default btn-sm" Visible="false" OnClick="lnkGridView_Click" /> <asp:LinkButton ID="lnkCompareView" runat="server" Text="Compare view" CssClass="btn btn-default btn-sm" OnClick="lnkCompareView_Click" /> <asp:LinkButton ID="lnkRefresh" runat="server" Text="Refresh" CssClass="btn btn-default btn-sm" OnClick="lnkRefresh_Click" /> <asp:LinkButton ID="lnkSave" runat="server" Text="Save" CssClass="btn btn-primary btn-sm" ValidationGroup="fGeneralSurgicalNotes" OnClick="lnkSave_Click" /> <asp:LinkButton ID="lnkBack" runat="server" Text="Back" CssClass="btn btn-default btn-sm" OnClick="lnkBack_Click" /></div></div>
</ContentTemplate></asp:UpdatePanel>
<div class="panel-body">
<div class="form-inline"><asp:CheckBox ID="chkToggleLayout" runat="server" Text="Layout mode" AutoPostBack="true" OnCheckedChanged="chkToggleLayout_CheckedChanged" /> <asp:Button ID="btnNewField" runat="server" Text="New field" CssClass="btn btn-link" Visible="false" OnClick="btnNewField_Click" /><asp:Label ID="lblPipe1" runat="server" Text="|" Visible="false" /><asp:Button ID="btnGrid" runat="server" Text="Grid options" CssClass="btn btn-link" Visible="false" OnClick="btnGrid_Click" /><asp:Label ID="lblPipe2" runat="server" Text="|" Visible="false" /><asp:Button ID="btnLookCat" runat="server" Text="Lookup categories" CssClass="btn btn-link" Visible="false" OnClick="btnLookCat_Click" /></div>
<asp:Panel ID="pnlSurfaceCompare" runat="server" />
<asp:ValidationSummary ID="valSumSurface" runat="server" ValidationGroup="fGeneralSurgicalNotes" CssClass="alert alert-danger" />
<asp:UpdatePanel ID="upSurface" runat="server" UpdateMode="Conditional"><ContentTemplate>
<asp:Panel ID="pnlResult" runat="server" Visible="false" CssClass="alert alert-info"><asp:Label ID="lblResult" runat="server" /></asp:Panel>
<asp:Panel ID="pnlSurfaceForm" runat="server">
<asp:UpdatePanel ID="upNone_SurgicalNotesHeaderGroup" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfNone_SurgicalNotesHeaderGroup" runat="server" class="panel panel-default">
  <div class="panel-heading">Patient <span class="pull-right"><a id="lnkInMoveNone_SurgicalNotesHeaderGroup" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdNone_SurgicalNotesHeaderGroup" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdNone_SurgicalNotesHeaderGroup" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelNone_SurgicalNotesHeaderGroup" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtSurgicalNotesHeaderGroup_PatientNumber" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineSurgicalNotesHeaderGroup_PatientNumber" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdSurgicalNotesHeaderGroup_PatientNumber" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelSurgicalNotesHeaderGroup_PatientNumber" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <asp:Label ID="lblSurgicalNotesHeaderGroup_PatientNumberLabel" runat="server" Text="Patient number" CssClass="control-label" />
    <div><asp:Label ID="lblSurgicalNotesHeaderGroup_PatientNumberValue" runat="server" /></div>
  </div>
  <div id="srtSurgicalNotesHeaderGroup_Surname" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineSurgicalNotesHeaderGroup_Surname" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdSurgicalNotesHeaderGroup_Surname" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelSurgicalNotesHeaderGroup_Surname" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <asp:Label ID="lblSurgicalNotesHeaderGroup_SurnameLabel" runat="server" Text="Surname" CssClass="control-label" />
    <div><asp:Label ID="lblSurgicalNotesHeaderGroup_SurnameValue" runat="server" /></div>
  </div>
  <div id="srtSurgicalNotesHeaderGroup_FirstNames" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineSurgicalNotesHeaderGroup_FirstNames" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdSurgicalNotesHeaderGroup_FirstNames" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelSurgicalNotesHeaderGroup_FirstNames" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <asp:Label ID="lblSurgicalNotesHeaderGroup_FirstNamesLabel" runat="server" Text="First names" CssClass="control-label" />
    <div><asp:Label ID="lblSurgicalNotesHeaderGroup_FirstNamesValue" runat="server" /></div>
  </div>
  <div id="srtSurgicalNotesHeaderGroup_MobileNumber" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineSurgicalNotesHeaderGroup_MobileNumber" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdSurgicalNotesHeaderGroup_MobileNumber" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelSurgicalNotesHeaderGroup_MobileNumber" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <asp:Label ID="lblSurgicalNotesHeaderGroup_MobileNumberLabel" runat="server" Text="Mobile number" CssClass="control-label" />
    <div><asp:Label ID="lblSurgicalNotesHeaderGroup_MobileNumberValue" runat="server" /></div>
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<div id="fsurfaceTabs"><ul id="fsurfaceTabsSurgicalNotes" class="nav nav-tabs">
  <li id="li_fGeneralSurgicalNotes" runat="server" class="tb-item active"><a href="#pane_fGeneralSurgicalNotes" data-toggle="tab"><asp:Label ID="lbl_fGeneralSurgicalNotes" runat="server" Text="General surgical notes" /></a></li>
  <li id="li_fArthroscopyIATab" runat="server" class="tb-item"><a href="#pane_fArthroscopyIATab" data-toggle="tab"><asp:Label ID="lbl_fArthroscopyIATab" runat="server" Text="Arthroscopy IA" /></a></li>
  <li id="li_fArthroscopySATab" runat="server" class="tb-item"><a href="#pane_fArthroscopySATab" data-toggle="tab"><asp:Label ID="lbl_fArthroscopySATab" runat="server" Text="Arthroscopy SA" /></a></li>
  <li id="li_fArthroscopicProcedures" runat="server" class="tb-item"><a href="#pane_fArthroscopicProcedures" data-toggle="tab"><asp:Label ID="lbl_fArthroscopicProcedures" runat="server" Text="Arthroscopic procedures" /></a></li>
  <li id="li_fOpenSurgery" runat="server" class="tb-item"><a href="#pane_fOpenSurgery" data-toggle="tab"><asp:Label ID="lbl_fOpenSurgery" runat="server" Text="Open surgery" /></a></li>
  <li id="li_fSurgicalImages" runat="server" class="tb-item"><a href="#pane_fSurgicalImages" data-toggle="tab"><asp:Label ID="lbl_fSurgicalImages" runat="server" Text="Surgical images" /></a></li>
  <li id="li_fBillingParameters" runat="server" class="tb-item"><a href="#pane_fBillingParameters" data-toggle="tab"><asp:Label ID="lbl_fBillingParameters" runat="server" Text="Billing parameters" /></a></li>
</ul></div>
<div class="tab-content">
<div class="tab-pane active" id="pane_fGeneralSurgicalNotes">
<div id="fGeneralSurgicalNotesHidden839" runat="server" class="fGeneralSurgicalNotesHidden839 hidden">0</div>
<asp:UpdatePanel ID="upGeneralSurgicalNotes_GeneralSurgicalNotesGroup" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfGeneralSurgicalNotes_GeneralSurgicalNotesGroup" runat="server" class="panel panel-default">
  <div class="panel-heading">General surgical notes group <span class="pull-right"><a id="lnkInMoveGeneralSurgicalNotes_GeneralSurgicalNotesGroup" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdGeneralSurgicalNotes_GeneralSurgicalNotesGroup" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <asp:TextBox ID="ParentSurfaceItemId" runat="server" CssClass="hidden" />
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SurnameLabel" runat="server" Text="Surname" CssClass="control-label" />
    <div><asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SurnameValue" runat="server" /></div>
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNamesLabel" runat="server" Text="First names" CssClass="control-label" />
    <div><asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNamesValue" runat="server" /></div>
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Date</label>
    <asp:TextBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" CssClass="form-control" placeholder="dd/mm/yyyy" />
    <asp:RequiredFieldValidator ID="reqGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" ControlToValidate="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" ValidationGroup="fGeneralSurgicalNotes" Display="Dynamic" CssClass="text-danger" ErrorMessage="Date is required" Text="Date is required" />
    <asp:RegularExpressionValidator ID="regGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" ControlToValidate="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" ValidationGroup="fGeneralSurgicalNotes" Display="Dynamic" CssClass="text-danger" ErrorMessage="Date must be dd/mm/yyyy" Text="Date must be dd/mm/yyyy" ValidationExpression="^\d{1,2}/\d{1,2}/\d{4}$" />
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Place of service</label>
    <asp:DropDownList ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService" runat="server" CssClass="form-control" />
    <asp:RequiredFieldValidator ID="reqGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService" runat="server" ControlToValidate="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService" ValidationGroup="fGeneralSurgicalNotes" Display="Dynamic" CssClass="text-danger" ErrorMessage="Place of service is required" Text="Place of service is required" InitialValue="0" />
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Side</label>
    <asp:RadioButtonList ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" CssClass="radio-inline-list" />
    <asp:TextBox ID="reasonGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server" CssClass="form-control" placeholder="reason / other" />
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Procedure</label>
    <asp:TextBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" CssClass="form-control" />
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Position</label>
    <asp:RadioButtonList ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" CssClass="radio-inline-list" />
    <asp:TextBox ID="reasonGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position" runat="server" CssClass="form-control" placeholder="reason / other" />
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Anaesthetist</label>
    <asp:RadioButtonList ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" CssClass="radio-inline-list" />
    <asp:TextBox ID="reasonGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist" runat="server" CssClass="form-control" placeholder="reason / other" />
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Medication administered</label>
    <asp:Panel ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered" runat="server">
    <asp:CheckBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered_1370" runat="server" Text="Antibiotics" />
    <asp:CheckBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered_1371" runat="server" Text="Local anaesthetic" />
    <asp:CheckBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered_1457" runat="server" Text="Other" /> <asp:TextBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered_1457Text" runat="server" CssClass="form-control" placeholder="specify" />
  </asp:Panel>
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Authorization number</label>
    <asp:TextBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber" runat="server" CssClass="form-control" />
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelLabel" runat="server" Text="Referring doctor on record" CssClass="control-label" />
    <div><asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelValue" runat="server" /></div>
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Referring doctor</label>
    <asp:TextBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor" runat="server" CssClass="form-control" />
  </div>
  <div id="srtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Referring doctor practice number</label>
    <asp:TextBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber" runat="server" CssClass="form-control" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upBillingParameters_ICD10Confirmation" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfBillingParameters_ICD10Confirmation" runat="server" class="panel panel-default">
  <div class="panel-heading">ICD-10 confirmation <span class="pull-right"><a id="lnkInMoveBillingParameters_ICD10Confirmation" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdBillingParameters_ICD10Confirmation" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdBillingParameters_ICD10Confirmation" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelBillingParameters_ICD10Confirmation" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Primary ICD-10</label>
    <asp:DropDownList ID="ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10" runat="server" CssClass="form-control" AutoPostBack="true" OnSelectedIndexChanged="ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10_SelectedIndexChanged" />
    <asp:RequiredFieldValidator ID="reqModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10" runat="server" ControlToValidate="ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10" ValidationGroup="fGeneralSurgicalNotes" Display="Dynamic" CssClass="text-danger" ErrorMessage="Primary ICD-10 is required" Text="Primary ICD-10 is required" InitialValue="0" />
  </div>
  <div id="srtModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Secondary ICD-10</label>
    <asp:ListBox ID="ModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10" runat="server" SelectionMode="Multiple" CssClass="form-control" />
  </div>
  <div id="srtModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>External cause code</label>
    <asp:TextBox ID="ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode" runat="server" CssClass="form-control" />
    <asp:RequiredFieldValidator ID="reqModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode" runat="server" ControlToValidate="ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode" ValidationGroup="fGeneralSurgicalNotes" Display="Dynamic" CssClass="text-danger" ErrorMessage="External cause code is required" Text="External cause code is required" Enabled="false" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upModifierandICD10Confirmation_ModifierConfirmation" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfModifierandICD10Confirmation_ModifierConfirmation" runat="server" class="panel panel-default">
  <div class="panel-heading">Modifier confirmation <span class="pull-right"><a id="lnkInMoveModifierandICD10Confirmation_ModifierConfirmation" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdModifierandICD10Confirmation_ModifierConfirmation" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>0009 Assistant fee (20%)</label>
    <asp:Panel ID="ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20" runat="server">
    <asp:CheckBox ID="ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20_1453" runat="server" Text="Yes" AutoPostBack="true" OnCheckedChanged="chkToggleView_CheckedChanged" />
  </asp:Panel>
  </div>
  <div id="divToggleViewModifierandICD10Confirmation_ModifierConfirmation_Assistant" runat="server">
    <div id="srtModifierandICD10Confirmation_ModifierConfirmation_Assistant" runat="server" class="form-group">
      <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_Assistant" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_Assistant" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_Assistant" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
      <label>Assistant</label>
      <asp:DropDownList ID="ModifierandICD10Confirmation_ModifierConfirmation_Assistant" runat="server" CssClass="form-control" AutoPostBack="true" OnSelectedIndexChanged="ModifierandICD10Confirmation_ModifierConfirmation_Assistant_SelectedIndexChanged" />
    </div>
  </div>
  <div id="divToggleViewModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber" runat="server">
    <div id="srtModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber" runat="server" class="form-group">
      <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
      <label>Registration number</label>
      <asp:TextBox ID="ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber" runat="server" CssClass="form-control" />
    </div>
  </div>
  <div id="divToggleViewModifierandICD10Confirmation_ModifierConfirmation_Surname" runat="server">
    <div id="srtModifierandICD10Confirmation_ModifierConfirmation_Surname" runat="server" class="form-group">
      <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_Surname" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_Surname" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_Surname" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
      <label>Surname</label>
      <asp:TextBox ID="ModifierandICD10Confirmation_ModifierConfirmation_Surname" runat="server" CssClass="form-control" />
    </div>
  </div>
  <div id="srtModifierandICD10Confirmation_ModifierConfirmation_0018BMI50" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_0018BMI50" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_0018BMI50" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_0018BMI50" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>0018 BMI over 50</label>
    <asp:Panel ID="ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50" runat="server">
    <asp:CheckBox ID="ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50_1453" runat="server" Text="Yes" AutoPostBack="true" OnCheckedChanged="chkToggleView_CheckedChanged" />
  </asp:Panel>
  </div>
  <div id="divToggleViewModifierandICD10Confirmation_ModifierConfirmation_Heightcm" runat="server">
    <div id="srtModifierandICD10Confirmation_ModifierConfirmation_Heightcm" runat="server" class="form-group">
      <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_Heightcm" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_Heightcm" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_Heightcm" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
      <label>Height (cm)</label>
      <asp:TextBox ID="ModifierandICD10Confirmation_ModifierConfirmation_Heightcm" runat="server" CssClass="form-control" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ModifierandICD10Confirmation_ModifierConfirmation_Heightcm" ValidationGroup="fGeneralSurgicalNotes" Display="Dynamic" CssClass="text-danger" ErrorMessage="Height is required" Text="Height is required" Enabled="false" />
    </div>
  </div>
  <div id="divToggleViewModifierandICD10Confirmation_ModifierConfirmation_Weightkg" runat="server">
    <div id="srtModifierandICD10Confirmation_ModifierConfirmation_Weightkg" runat="server" class="form-group">
      <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_Weightkg" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_Weightkg" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_Weightkg" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
      <label>Weight (kg)</label>
      <asp:TextBox ID="ModifierandICD10Confirmation_ModifierConfirmation_Weightkg" runat="server" CssClass="form-control" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ModifierandICD10Confirmation_ModifierConfirmation_Weightkg" ValidationGroup="fGeneralSurgicalNotes" Display="Dynamic" CssClass="text-danger" ErrorMessage="Weight is required" Text="Weight is required" Enabled="false" />
    </div>
  </div>
  <div id="srtModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>0011 Emergency procedure</label>
    <asp:Panel ID="ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure" runat="server">
    <asp:CheckBox ID="ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure_1453" runat="server" Text="Yes" AutoPostBack="true" OnCheckedChanged="chkToggleView_CheckedChanged" />
  </asp:Panel>
  </div>
  <div id="divToggleViewModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server">
    <div id="srtModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" class="form-group">
      <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
      <label>Time in minutes</label>
      <asp:TextBox ID="ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" CssClass="form-control" />
    </div>
  </div>
  <div id="srtModifierandICD10Confirmation_ModifierConfirmation_0014Revision" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_0014Revision" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_0014Revision" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_0014Revision" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>0014 Revision</label>
    <asp:Panel ID="ModifierandICD10Confirmation_ModifierConfirmation_0014Revision" runat="server">
    <asp:CheckBox ID="ModifierandICD10Confirmation_ModifierConfirmation_0014Revision_1453" runat="server" Text="Yes" />
  </asp:Panel>
  </div>
  <div id="srtModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>0008 Specialist assistant</label>
    <asp:Panel ID="ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant" runat="server">
    <asp:CheckBox ID="ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant_1453" runat="server" Text="Yes" AutoPostBack="true" OnCheckedChanged="chkToggleView_CheckedChanged" />
  </asp:Panel>
  </div>
  <div id="divToggleViewModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant" runat="server">
    <div id="srtModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant" runat="server" class="form-group">
      <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
      <label>Specialist assistant</label>
      <asp:DropDownList ID="ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant" runat="server" CssClass="form-control" AutoPostBack="true" OnSelectedIndexChanged="ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant_SelectedIndexChanged" />
    </div>
  </div>
  <div id="divToggleViewModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber" runat="server">
    <div id="srtModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber" runat="server" class="form-group">
      <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
      <label>Specialist registration number</label>
      <asp:TextBox ID="ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber" runat="server" CssClass="form-control" />
    </div>
  </div>
  <div id="divToggleViewModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname" runat="server">
    <div id="srtModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname" runat="server" class="form-group">
      <asp:Panel ID="pnlInlineModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
      <label>Specialist surname</label>
      <asp:TextBox ID="ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname" runat="server" CssClass="form-control" />
    </div>
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upBillingParameters_OtherIfApplicable" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfBillingParameters_OtherIfApplicable" runat="server" class="panel panel-default">
  <div class="panel-heading">Other (if applicable) <span class="pull-right"><a id="lnkInMoveBillingParameters_OtherIfApplicable" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdBillingParameters_OtherIfApplicable" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdBillingParameters_OtherIfApplicable" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelBillingParameters_OtherIfApplicable" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="divTendonGrid" runat="server"><label>Tendons (if applicable)</label>
  <asp:Repeater ID="rptTendons" runat="server" OnItemDataBound="rptTendons_ItemDataBound"><ItemTemplate>
    <div class="form-inline"><asp:Label ID="lblProcedureRecId" runat="server" Visible="false" Text='<%# Eval("ProcedureRecId") %>' /><asp:Label ID="lblTendonOptions" runat="server" Visible="false" Text='<%# Eval("TendonOptions") %>' /><asp:Label ID="lblSelectedTendon" runat="server" Visible="false" Text='<%# Eval("SelectedTendon") %>' />
    <asp:DropDownList ID="ddTendon" runat="server" CssClass="form-control" /> <asp:LinkButton ID="lnkRemoveTendon" runat="server" Text="remove" OnClick="lnkRemoveTendon_Click" /></div>
  </ItemTemplate></asp:Repeater></div>
  <div id="srtBillingParameters_TendonsIfApplicable_Placeholder" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineBillingParameters_TendonsIfApplicable_Placeholder" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdBillingParameters_TendonsIfApplicable_Placeholder" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelBillingParameters_TendonsIfApplicable_Placeholder" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <div id="divBillingParameters_TendonsIfApplicable_Placeholder" runat="server"><asp:PlaceHolder ID="BillingParameters_TendonsIfApplicable_Placeholder" runat="server" /></div>
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<ul class="pager"><li class="previous"><a id="btnGeneralSurgicalNotesLeft" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fGeneralSurgicalNotesHidden839').text()-1)+') a').tab('show');return false;">&larr; Previous</a></li>
<li class="next"><a id="btnGeneralSurgicalNotesRight" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fGeneralSurgicalNotesHidden839').text()+1)+') a').tab('show');return false;">Next &rarr;</a></li></ul>
</div>
<div class="tab-pane" id="pane_fArthroscopyIATab">
<div id="fArthroscopyIATabHidden841" runat="server" class="fArthroscopyIATabHidden841 hidden">1</div>
<asp:UpdatePanel ID="upArthroscopyIATab_Biceps" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopyIATab_Biceps" runat="server" class="panel panel-default">
  <div class="panel-heading">Biceps <span class="pull-right"><a id="lnkInMoveArthroscopyIATab_Biceps" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopyIATab_Biceps" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopyIATab_Biceps" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Biceps" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopyIATab_Biceps_BicepsDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopyIATab_Biceps_BicepsDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopyIATab_Biceps_BicepsDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Biceps_BicepsDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Biceps diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopyIATab_Biceps_BicepsDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  <div id="srtArthroscopyIATab_Biceps_BicepsPlaceholder1" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopyIATab_Biceps_BicepsPlaceholder1" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopyIATab_Biceps_BicepsPlaceholder1" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Biceps_BicepsPlaceholder1" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <div id="divArthroscopyIATab_Biceps_BicepsPlaceholder1" runat="server"><asp:PlaceHolder ID="ArthroscopyIATab_Biceps_BicepsPlaceholder1" runat="server" /></div>
  </div>
  <div id="srtArthroscopyIATab_Biceps_BicepsPlaceholder2" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopyIATab_Biceps_BicepsPlaceholder2" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopyIATab_Biceps_BicepsPlaceholder2" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Biceps_BicepsPlaceholder2" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <div id="divArthroscopyIATab_Biceps_BicepsPlaceholder2" runat="server"><asp:PlaceHolder ID="ArthroscopyIATab_Biceps_BicepsPlaceholder2" runat="server" /></div>
  </div>
  <div id="srtArthroscopyIATab_Biceps_Topographical" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopyIATab_Biceps_Topographical" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopyIATab_Biceps_Topographical" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Biceps_Topographical" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Topographical</label>
    <asp:CheckBoxList ID="ArthroscopyIATab_Biceps_Topographical" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopyIATab_SBSC" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopyIATab_SBSC" runat="server" class="panel panel-default">
  <div class="panel-heading">SBSC <span class="pull-right"><a id="lnkInMoveArthroscopyIATab_SBSC" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopyIATab_SBSC" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopyIATab_SBSC" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_SBSC" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopyIATab_SBSC_SBSCDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopyIATab_SBSC_SBSCDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopyIATab_SBSC_SBSCDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_SBSC_SBSCDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>SBSC diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopyIATab_SBSC_SBSCDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopyIATab_RTC" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopyIATab_RTC" runat="server" class="panel panel-default">
  <div class="panel-heading">RTC <span class="pull-right"><a id="lnkInMoveArthroscopyIATab_RTC" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopyIATab_RTC" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopyIATab_RTC" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_RTC" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopyIATab_RTC_RTCDiagnositc" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopyIATab_RTC_RTCDiagnositc" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopyIATab_RTC_RTCDiagnositc" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_RTC_RTCDiagnositc" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>RTC diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopyIATab_RTC_RTCDiagnositc" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopyIATab_HumeralHead" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopyIATab_HumeralHead" runat="server" class="panel panel-default">
  <div class="panel-heading">Humeral head <span class="pull-right"><a id="lnkInMoveArthroscopyIATab_HumeralHead" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopyIATab_HumeralHead" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopyIATab_HumeralHead" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_HumeralHead" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Humeral head diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopyIATab_Capsule" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopyIATab_Capsule" runat="server" class="panel panel-default">
  <div class="panel-heading">Capsule <span class="pull-right"><a id="lnkInMoveArthroscopyIATab_Capsule" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopyIATab_Capsule" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopyIATab_Capsule" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Capsule" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopyIATab_Capsule_CapsuleDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopyIATab_Capsule_CapsuleDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopyIATab_Capsule_CapsuleDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Capsule_CapsuleDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Capsule diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopyIATab_Capsule_CapsuleDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopyIATab_Synovium" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopyIATab_Synovium" runat="server" class="panel panel-default">
  <div class="panel-heading">Synovium <span class="pull-right"><a id="lnkInMoveArthroscopyIATab_Synovium" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopyIATab_Synovium" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopyIATab_Synovium" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Synovium" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopyIATab_Synovium_SynoviumDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopyIATab_Synovium_SynoviumDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopyIATab_Synovium_SynoviumDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Synovium_SynoviumDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Synovium diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopyIATab_Synovium_SynoviumDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopyIATab_Glenoid" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopyIATab_Glenoid" runat="server" class="panel panel-default">
  <div class="panel-heading">Glenoid <span class="pull-right"><a id="lnkInMoveArthroscopyIATab_Glenoid" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopyIATab_Glenoid" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopyIATab_Glenoid" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Glenoid" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopyIATab_Glenoid_GlenoidDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopyIATab_Glenoid_GlenoidDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopyIATab_Glenoid_GlenoidDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopyIATab_Glenoid_GlenoidDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Glenoid diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopyIATab_Glenoid_GlenoidDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<ul class="pager"><li class="previous"><a id="btnArthroscopyIATabLeft" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fArthroscopyIATabHidden841').text()-1)+') a').tab('show');return false;">&larr; Previous</a></li>
<li class="next"><a id="btnArthroscopyIATabRight" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fArthroscopyIATabHidden841').text()+1)+') a').tab('show');return false;">Next &rarr;</a></li></ul>
</div>
<div class="tab-pane" id="pane_fArthroscopySATab">
<div id="fArthroscopySATabHidden876" runat="server" class="fArthroscopySATabHidden876 hidden">2</div>
<asp:UpdatePanel ID="upArthroscopySA_RotatorCuff" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopySA_RotatorCuff" runat="server" class="panel panel-default">
  <div class="panel-heading">Rotator cuff <span class="pull-right"><a id="lnkInMoveArthroscopySA_RotatorCuff" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopySA_RotatorCuff" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopySA_RotatorCuff" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopySA_RotatorCuff" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopySA_RotatorCuff_RotatorCuffDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopySA_RotatorCuff_RotatorCuffDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopySA_RotatorCuff_RotatorCuffDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopySA_RotatorCuff_RotatorCuffDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Rotator cuff diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopySA_RotatorCuff_RotatorCuffDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  <div id="srtArthroscopySATab_RotatorCuff_RotatorPlaceholder1" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopySATab_RotatorCuff_RotatorPlaceholder1" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopySATab_RotatorCuff_RotatorPlaceholder1" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopySATab_RotatorCuff_RotatorPlaceholder1" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <div id="divArthroscopySATab_RotatorCuff_RotatorPlaceholder1" runat="server"><asp:PlaceHolder ID="ArthroscopySATab_RotatorCuff_RotatorPlaceholder1" runat="server" /></div>
  </div>
  <div id="srtArthroscopySATab_RotatorCuff_RotatorPlaceholder2" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopySATab_RotatorCuff_RotatorPlaceholder2" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopySATab_RotatorCuff_RotatorPlaceholder2" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopySATab_RotatorCuff_RotatorPlaceholder2" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <div id="divArthroscopySATab_RotatorCuff_RotatorPlaceholder2" runat="server"><asp:PlaceHolder ID="ArthroscopySATab_RotatorCuff_RotatorPlaceholder2" runat="server" /></div>
  </div>
  <div id="srtArthroscopySATab_RotatorCuff_RotatorPlaceholder3" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopySATab_RotatorCuff_RotatorPlaceholder3" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopySATab_RotatorCuff_RotatorPlaceholder3" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopySATab_RotatorCuff_RotatorPlaceholder3" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <div id="divArthroscopySATab_RotatorCuff_RotatorPlaceholder3" runat="server"><asp:PlaceHolder ID="ArthroscopySATab_RotatorCuff_RotatorPlaceholder3" runat="server" /></div>
  </div>
  <div id="srtArthroscopySATab_RotatorCuff_RotatorPlaceholder4" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopySATab_RotatorCuff_RotatorPlaceholder4" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopySATab_RotatorCuff_RotatorPlaceholder4" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopySATab_RotatorCuff_RotatorPlaceholder4" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <div id="divArthroscopySATab_RotatorCuff_RotatorPlaceholder4" runat="server"><asp:PlaceHolder ID="ArthroscopySATab_RotatorCuff_RotatorPlaceholder4" runat="server" /></div>
  </div>
  <div id="srtArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Rotator cuff completely torn options</label>
    <asp:RadioButtonList ID="ArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" CssClass="radio-inline-list" />
    <asp:TextBox ID="reasonArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions" runat="server" CssClass="form-control" placeholder="reason / other" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopySA_Bursa" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopySA_Bursa" runat="server" class="panel panel-default">
  <div class="panel-heading">Bursa <span class="pull-right"><a id="lnkInMoveArthroscopySA_Bursa" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopySA_Bursa" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopySA_Bursa" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopySA_Bursa" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopySA_Bursa_BursaDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopySA_Bursa_BursaDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopySA_Bursa_BursaDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopySA_Bursa_BursaDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Bursa diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopySA_Bursa_BursaDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopySA_Acromion" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopySA_Acromion" runat="server" class="panel panel-default">
  <div class="panel-heading">Acromion <span class="pull-right"><a id="lnkInMoveArthroscopySA_Acromion" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopySA_Acromion" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopySA_Acromion" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopySA_Acromion" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopySA_Acromion_AcromionDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopySA_Acromion_AcromionDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopySA_Acromion_AcromionDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopySA_Acromion_AcromionDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Acromion diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopySA_Acromion_AcromionDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopySA_CALigament" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopySA_CALigament" runat="server" class="panel panel-default">
  <div class="panel-heading">CA ligament <span class="pull-right"><a id="lnkInMoveArthroscopySA_CALigament" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopySA_CALigament" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopySA_CALigament" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopySA_CALigament" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopySA_CALigament_CALigamentDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopySA_CALigament_CALigamentDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopySA_CALigament_CALigamentDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopySA_CALigament_CALigamentDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>CA ligament diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopySA_CALigament_CALigamentDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopySA_ACJ" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopySA_ACJ" runat="server" class="panel panel-default">
  <div class="panel-heading">ACJ <span class="pull-right"><a id="lnkInMoveArthroscopySA_ACJ" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopySA_ACJ" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopySA_ACJ" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopySA_ACJ" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopySATab_ACJ_ACJDiagnostic" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopySATab_ACJ_ACJDiagnostic" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopySATab_ACJ_ACJDiagnostic" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopySATab_ACJ_ACJDiagnostic" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>ACJ diagnostic</label>
    <asp:CheckBoxList ID="ArthroscopySATab_ACJ_ACJDiagnostic" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<ul class="pager"><li class="previous"><a id="btnArthroscopySATabLeft" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fArthroscopySATabHidden876').text()-1)+') a').tab('show');return false;">&larr; Previous</a></li>
<li class="next"><a id="btnArthroscopySATabRight" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fArthroscopySATabHidden876').text()+1)+') a').tab('show');return false;">Next &rarr;</a></li></ul>
</div>
<div class="tab-pane" id="pane_fArthroscopicProcedures">
<div id="fArthroscopicProceduresHidden887" runat="server" class="fArthroscopicProceduresHidden887 hidden">3</div>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_BicepsProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_BicepsProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">Biceps procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_BicepsProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_BicepsProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_BicepsProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_BicepsProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Biceps procedures done</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_SBSCProcedureDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_SBSCProcedureDone" runat="server" class="panel panel-default">
  <div class="panel-heading">SBSC procedure done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_SBSCProcedureDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_SBSCProcedureDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_SBSCProcedureDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_SBSCProcedureDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>SBSC procedures done</label>
    <asp:RadioButtonList ID="ArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" CssClass="radio-inline-list" />
    <asp:TextBox ID="reasonArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone" runat="server" CssClass="form-control" placeholder="reason / other" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_RTCProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_RTCProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">RTC procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_RTCProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_RTCProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_RTCProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_RTCProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>PASTA procedures done</label>
    <asp:RadioButtonList ID="ArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" CssClass="radio-inline-list" />
    <asp:TextBox ID="reasonArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone" runat="server" CssClass="form-control" placeholder="reason / other" />
  </div>
  <div id="srtArthroscopicProceduresDone_RTCProceduresDone_RTCRepair" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_RTCProceduresDone_RTCRepair" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_RTCProceduresDone_RTCRepair" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_RTCProceduresDone_RTCRepair" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>RTC repair</label>
    <asp:RadioButtonList ID="ArthroscopicProceduresDone_RTCProceduresDone_RTCRepair" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" CssClass="radio-inline-list" />
    <asp:TextBox ID="reasonArthroscopicProceduresDone_RTCProceduresDone_RTCRepair" runat="server" CssClass="form-control" placeholder="reason / other" />
  </div>
  <div id="srtArthroscopicProceduresDone_RTCProceduresDone_TendonQuality" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_RTCProceduresDone_TendonQuality" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_RTCProceduresDone_TendonQuality" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_RTCProceduresDone_TendonQuality" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Tendon quality</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_RTCProceduresDone_TendonQuality" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  <div id="srtArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Muscle quality</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  <div id="srtArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Other RTC procedures</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  <div id="srtArthroscopicProcedures_RTCProceduresDone_Cuff" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProcedures_RTCProceduresDone_Cuff" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProcedures_RTCProceduresDone_Cuff" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProcedures_RTCProceduresDone_Cuff" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Cuff</label>
    <asp:CheckBoxList ID="ArthroscopicProcedures_RTCProceduresDone_Cuff" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_HumeralHeadProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_HumeralHeadProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">Humeral head procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_HumeralHeadProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_HumeralHeadProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_HumeralHeadProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_HumeralHeadProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Humeral head procedures done</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_JointDebridementProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_JointDebridementProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">Joint debridement procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_JointDebridementProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_JointDebridementProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_JointDebridementProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_JointDebridementProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Joint debridement procedures done</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_CapsuleProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_CapsuleProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">Capsule procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_CapsuleProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_CapsuleProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_CapsuleProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_CapsuleProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Capsule procedures done</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_SynovioumProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_SynovioumProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">Synovium procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_SynovioumProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_SynovioumProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_SynovioumProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_SynovioumProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Synovium procedures done</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_GlenoidProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_GlenoidProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">Glenoid procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_GlenoidProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_GlenoidProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_GlenoidProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_GlenoidProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Glenoid procedures done</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_AcromionProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_AcromionProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">Acromion procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_AcromionProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_AcromionProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_AcromionProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_AcromionProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Acromion procedures done</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_BursaProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_BursaProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">Bursa procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_BursaProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_BursaProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_BursaProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_BursaProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Bursa procedures done</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_CoracoidProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_CoracoidProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">Coracoid procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_CoracoidProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_CoracoidProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_CoracoidProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_CoracoidProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Coracoid procedures done</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProceduresDone_ACJProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProceduresDone_ACJProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">ACJ procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProceduresDone_ACJProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProceduresDone_ACJProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_ACJProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_ACJProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>ACJ procedures done</label>
    <asp:CheckBoxList ID="ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone" runat="server" RepeatColumns="3" RepeatLayout="Table" CssClass="table" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upArthroscopicProcedures_NotesProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfArthroscopicProcedures_NotesProceduresDone" runat="server" class="panel panel-default">
  <div class="panel-heading">Notes procedures done <span class="pull-right"><a id="lnkInMoveArthroscopicProcedures_NotesProceduresDone" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdArthroscopicProcedures_NotesProceduresDone" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdArthroscopicProcedures_NotesProceduresDone" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelArthroscopicProcedures_NotesProceduresDone" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtArthroscopicProcedures_NotesProceduresDone_Notes" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineArthroscopicProcedures_NotesProceduresDone_Notes" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdArthroscopicProcedures_NotesProceduresDone_Notes" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelArthroscopicProcedures_NotesProceduresDone_Notes" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Notes</label>
    <uc:surfacenotes ID="ArthroscopicProcedures_NotesProceduresDone_Notes" runat="server" />
    <asp:LinkButton ID="lnkNote_367" runat="server" Text="All notes" CssClass="btn btn-default btn-sm" OnClick="btnNotes_Click" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<ul class="pager"><li class="previous"><a id="btnArthroscopicProceduresLeft" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fArthroscopicProceduresHidden887').text()-1)+') a').tab('show');return false;">&larr; Previous</a></li>
<li class="next"><a id="btnArthroscopicProceduresRight" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fArthroscopicProceduresHidden887').text()+1)+') a').tab('show');return false;">Next &rarr;</a></li></ul>
</div>
<div class="tab-pane" id="pane_fOpenSurgery">
<div id="fOpenSurgeryHidden918" runat="server" class="fOpenSurgeryHidden918 hidden">4</div>
<asp:UpdatePanel ID="upOpenSurgery_OpenSurgeryGroup" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfOpenSurgery_OpenSurgeryGroup" runat="server" class="panel panel-default">
  <div class="panel-heading">Open surgery group <span class="pull-right"><a id="lnkInMoveOpenSurgery_OpenSurgeryGroup" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdOpenSurgery_OpenSurgeryGroup" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdOpenSurgery_OpenSurgeryGroup" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelOpenSurgery_OpenSurgeryGroup" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtOpenSurgery_OpenSurgeryGroup_OpenSurgery" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineOpenSurgery_OpenSurgeryGroup_OpenSurgery" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdOpenSurgery_OpenSurgeryGroup_OpenSurgery" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelOpenSurgery_OpenSurgeryGroup_OpenSurgery" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Open surgery write-ups</label>
    <asp:Panel ID="OpenSurgery_OpenSurgeryGroup_OpenSurgery" runat="server">
    <asp:Button ID="OpenSurgery_OpenSurgeryGroup_OpenSurgery_GerberApproach" runat="server" Text="Gerber Approach" CssClass="btn btn-default" OnClick="writeUpButton_Click" />
    <asp:Button ID="OpenSurgery_OpenSurgeryGroup_OpenSurgery_Latarjet" runat="server" Text="Latarjet" CssClass="btn btn-default" OnClick="writeUpButton_Click" />
    <asp:Button ID="OpenSurgery_OpenSurgeryGroup_OpenSurgery_OpenBicepsTenodesis" runat="server" Text="Open Biceps Tenodesis" CssClass="btn btn-default" OnClick="writeUpButton_Click" />
    <asp:Button ID="OpenSurgery_OpenSurgeryGroup_OpenSurgery_OpenMumford" runat="server" Text="Open Mumford" CssClass="btn btn-default" OnClick="writeUpButton_Click" />
    <asp:Button ID="OpenSurgery_OpenSurgeryGroup_OpenSurgery_OpenRotatorCuffRepairDeltoidSplit" runat="server" Text="Open Rotator Cuff Repair Deltoid Split" CssClass="btn btn-default" OnClick="writeUpButton_Click" />
    <asp:Button ID="OpenSurgery_OpenSurgeryGroup_OpenSurgery_QuadrilateralSpaceSyndrome" runat="server" Text="Quadrilateral Space Syndrome" CssClass="btn btn-default" OnClick="writeUpButton_Click" />
    <asp:Button ID="OpenSurgery_OpenSurgeryGroup_OpenSurgery_Reverse" runat="server" Text="Reverse" CssClass="btn btn-default" OnClick="writeUpButton_Click" />
    <asp:Button ID="OpenSurgery_OpenSurgeryGroup_OpenSurgery_TotalShoulderReplacement" runat="server" Text="Total Shoulder Replacement" CssClass="btn btn-default" OnClick="writeUpButton_Click" />
    <asp:Button ID="OpenSurgery_OpenSurgeryGroup_OpenSurgery_GeneralNotes" runat="server" Text="General Notes" CssClass="btn btn-default" OnClick="writeUpButton_Click" />
  </asp:Panel>
    <p id="lblOpenSurgeryNote" runat="server" class="help-block"></p>
    <div id="divOpenSurgeryFiles" runat="server" class="list-group"><asp:Repeater ID="rptOpenSurgeryFiles" runat="server"><ItemTemplate>
    <div class="list-group-item"><a href='<%# Eval("FileLocation") %>' target="_blank"><img src='<%# Eval("FileSrc") %>' height="20" width="20" alt="" /> <%# Server.HtmlEncode(Eval("FileName").ToString()) %></a>
    <asp:LinkButton ID="lnkRemoveOpenSurgeryFile" runat="server" Text="remove" CssClass="pull-right" CommandArgument='<%# Eval("recId") %>' OnClick="lnkRemoveOpenSurgeryFile_Click" /></div>
  </ItemTemplate></asp:Repeater></div>
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<ul class="pager"><li class="previous"><a id="btnOpenSurgeryLeft" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fOpenSurgeryHidden918').text()-1)+') a').tab('show');return false;">&larr; Previous</a></li>
<li class="next"><a id="btnOpenSurgeryRight" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fOpenSurgeryHidden918').text()+1)+') a').tab('show');return false;">Next &rarr;</a></li></ul>
</div>
<div class="tab-pane" id="pane_fSurgicalImages">
<div id="fSurgicalImagesHidden1010" runat="server" class="fSurgicalImagesHidden1010 hidden">5</div>
<asp:UpdatePanel ID="upSurgicalImages_ShoulderArthroscopyImage" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfSurgicalImages_ShoulderArthroscopyImage" runat="server" class="panel panel-default">
  <div class="panel-heading">Shoulder arthroscopy image <span class="pull-right"><a id="lnkInMoveSurgicalImages_ShoulderArthroscopyImage" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdSurgicalImages_ShoulderArthroscopyImage" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdSurgicalImages_ShoulderArthroscopyImage" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelSurgicalImages_ShoulderArthroscopyImage" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Shoulder arthroscopy</label>
    <uc:surfaceDrawing ID="SurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy" runat="server" />
    <uc:imageMap ID="imageMapSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopy" runat="server" Visible="false" />
  </div>
  <div id="srtSurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineSurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdSurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelSurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Drawing notes</label>
    <asp:TextBox ID="SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes" runat="server" CssClass="form-control" TextMode="MultiLine" Rows="4" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upSurgicalImages_SurgicalAttachments" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfSurgicalImages_SurgicalAttachments" runat="server" class="panel panel-default">
  <div class="panel-heading">Surgical attachments <span class="pull-right"><a id="lnkInMoveSurgicalImages_SurgicalAttachments" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdSurgicalImages_SurgicalAttachments" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdSurgicalImages_SurgicalAttachments" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelSurgicalImages_SurgicalAttachments" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtSurgicalImages_SurgicalAttachments_SurgicalAttachments" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineSurgicalImages_SurgicalAttachments_SurgicalAttachments" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdSurgicalImages_SurgicalAttachments_SurgicalAttachments" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelSurgicalImages_SurgicalAttachments_SurgicalAttachments" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <label>Surgical attachments</label>
    <asp:LinkButton ID="SurgicalImages_SurgicalAttachments_SurgicalAttachments" runat="server" Text="Add attachment" CssClass="btn btn-default btn-sm" OnClick="btnfAddFile_Click" />
    <div id="SurgicalImages_SurgicalAttachments_SurgicalAttachmentsfAttachments" runat="server" class="list-group"></div>
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<ul class="pager"><li class="previous"><a id="btnSurgicalImagesLeft" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fSurgicalImagesHidden1010').text()-1)+') a').tab('show');return false;">&larr; Previous</a></li>
<li class="next"><a id="btnSurgicalImagesRight" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fSurgicalImagesHidden1010').text()+1)+') a').tab('show');return false;">Next &rarr;</a></li></ul>
</div>
<div class="tab-pane" id="pane_fBillingParameters">
<div id="fBillingParametersHidden931" runat="server" class="fBillingParametersHidden931 hidden">6</div>
<asp:UpdatePanel ID="upBillingParameters_Billing" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="divfBillingParameters_Billing" runat="server" class="panel panel-default">
  <div class="panel-heading">Billing <span class="pull-right"><a id="lnkInMoveBillingParameters_Billing" runat="server" href="javascript:void(0)" visible="false">move</a> <asp:LinkButton ID="lnkInAdBillingParameters_Billing" runat="server" Text="add field" OnClick="btnNewGroupField_Click" Visible="false" /> <asp:LinkButton ID="lnkInEdBillingParameters_Billing" runat="server" Text="edit" OnClick="lnkEditField_Click" Visible="false" /> <asp:LinkButton ID="lnkInDelBillingParameters_Billing" runat="server" Text="remove" OnClick="lnkRemoveField_Click" Visible="false" /></span></div>
  <div class="panel-body">
  <div id="srtBillingParameters_OtherIfApplicable_RedirecttoBillingModule" runat="server" class="form-group">
    <asp:Panel ID="pnlInlineBillingParameters_OtherIfApplicable_RedirecttoBillingModule" runat="server" Visible="false" CssClass="pull-right"><asp:LinkButton ID="lnkInEdBillingParameters_OtherIfApplicable_RedirecttoBillingModule" runat="server" Text="edit" OnClick="lnkEditField_Click" /> <asp:LinkButton ID="lnkInDelBillingParameters_OtherIfApplicable_RedirecttoBillingModule" runat="server" Text="remove" OnClick="lnkRemoveField_Click" /></asp:Panel>
    <asp:Button ID="BillingParameters_OtherIfApplicable_RedirecttoBillingModule" runat="server" Text="Redirect to billing module" CssClass="btn btn-primary" OnClick="surfaceButton_Click" /> <asp:Button ID="btnMediswitch" runat="server" Text="Mediswitch" CssClass="btn btn-default" OnClick="btnMediswitch_Click" />
  </div>
  </div>
</div>
</ContentTemplate></asp:UpdatePanel>
<ul class="pager"><li class="previous"><a id="btnBillingParametersLeft" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fBillingParametersHidden931').text()-1)+') a').tab('show');return false;">&larr; Previous</a></li>
<li class="next"><a id="btnBillingParametersRight" runat="server" visible="false" href="javascript:void(0)" onclick="$('#fsurfaceTabsSurgicalNotes li:eq('+(+$('.fBillingParametersHidden931').text()+1)+') a').tab('show');return false;">Next &rarr;</a></li></ul>
</div>
</div>
<div class="modal fade" id="modMediSwitchMSVSurgicalNotes" tabindex="-1" role="dialog"><div class="modal-dialog"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Mediswitch</h4></div>
  <div class="modal-body"><p>Claims for this note go to Mediswitch from the billing module.</p></div>
  <div class="modal-footer"><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modWriteUp" tabindex="-1" role="dialog"><div class="modal-dialog modal-lg"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Write-up: <span id="lblWriteUpName" runat="server"></span></h4></div>
  <div class="modal-body">
    <asp:TextBox ID="txtWriteUp" runat="server" TextMode="MultiLine" Rows="16" CssClass="form-control" />
  </div>
  <div class="modal-footer"><asp:Button ID="btnSaveWriteUp" runat="server" Text="Save write-up" CssClass="btn btn-primary" OnClick="btnSaveWriteUp_Click" /><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<asp:Panel ID="pnlUserLink" runat="server" Visible="false" CssClass="form-group"><label>Linked user</label><asp:DropDownList ID="ddUserLink" runat="server" CssClass="form-control" /></asp:Panel>
<asp:UpdatePanel ID="upButtons" runat="server" UpdateMode="Conditional"><ContentTemplate>
  <asp:Panel ID="pnlWizzardButtons" runat="server" Visible="false"><asp:Button ID="btnPrevious" runat="server" Text="Previous" CssClass="btn btn-default" OnClick="btnPrevious_Click" Visible="false" /> <asp:Button ID="btnCancelWizzard" runat="server" Text="Cancel" CssClass="btn btn-default" OnClick="btnCancelWizzard_Click" /> <asp:Button ID="btnNext" runat="server" Text="Next" CssClass="btn btn-primary" OnClick="btnNext_Click" /> <asp:Button ID="btnFinish" runat="server" Text="Finish" CssClass="btn btn-success" OnClick="btnFinish_Click" /></asp:Panel>
  <asp:Panel ID="pnlFormButtons" runat="server"><div class="btn-group"><asp:Button ID="btnSave" runat="server" Text="Save" CssClass="btn btn-primary" ValidationGroup="fGeneralSurgicalNotes" OnClick="btnSave_Click" /><button id="btnSaveDropdown" runat="server" type="button" class="btn btn-primary dropdown-toggle" data-toggle="dropdown"><span class="caret"></span></button>
    <ul class="dropdown-menu"><li><asp:LinkButton ID="btnSaveBack" runat="server" Text="Save and back" ValidationGroup="fGeneralSurgicalNotes" OnClick="btnSaveBack_Click" /></li><li><asp:LinkButton ID="btnSaveAndNew" runat="server" Text="Save and new" ValidationGroup="fGeneralSurgicalNotes" OnClick="btnSaveAndNew_Click" /></li><li><asp:LinkButton ID="btnSaveDraft" runat="server" Text="Save draft" OnClick="btnSaveDraft_Click" /></li></ul></div> <asp:Button ID="btnCancel" runat="server" Text="Cancel" CssClass="btn btn-default" OnClick="btnCancel_Click" /></asp:Panel>
  <asp:Panel ID="pnlFormButtonsSingleItem" runat="server" Visible="false"><asp:Button ID="btnSaveSingle" runat="server" Text="Save" CssClass="btn btn-primary" ValidationGroup="fGeneralSurgicalNotes" OnClick="btnSaveSingle_Click" /></asp:Panel>
</ContentTemplate></asp:UpdatePanel>
</asp:Panel>
</ContentTemplate></asp:UpdatePanel>
<asp:Panel ID="pnlParentSurfaceOptions" runat="server" />
<uc:userLink ID="userLink" runat="server" />
</div>
</div>
<div class="modal fade" id="modAddFileSurgicalNotes" tabindex="-1" role="dialog"><div class="modal-dialog"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Add attachment</h4></div>
  <div class="modal-body">
    <asp:UpdatePanel ID="upAddFile" runat="server" UpdateMode="Conditional"><Triggers><asp:PostBackTrigger ControlID="btnCloseFileModal" /></Triggers><ContentTemplate>
      <asp:Panel ID="pnlFiles" runat="server"><telerik:RadAsyncUpload ID="radUpload" runat="server" OnFileUploaded="radUpload_FileUploaded" /><telerik:RadProgressManager ID="radProgress" runat="server" /></asp:Panel>
      <asp:HiddenField ID="hfFieldNameFile" runat="server" />
      <asp:Button ID="btnCloseFileModal" runat="server" Text="Upload" CssClass="btn btn-primary" OnClick="btnCloseFileModal_Click" />
    </ContentTemplate></asp:UpdatePanel>
  </div>
  <div class="modal-footer"><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modFilesSurgicalNotes" tabindex="-1" role="dialog"><div class="modal-dialog"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Attachments</h4></div>
  <div class="modal-body">
    <uc:attachments ID="files" runat="server" />
  </div>
  <div class="modal-footer"><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modNotesSurgicalNotes" tabindex="-1" role="dialog"><div class="modal-dialog modal-lg"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Notes</h4></div>
  <div class="modal-body">
    <uc:surfacenotes ID="notes" runat="server" />
  </div>
  <div class="modal-footer"><asp:LinkButton ID="lnkAddNote" runat="server" CssClass="btn btn-default" Text="Add note" OnClick="btnfAddNotes_Click" /> <button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modAddNoteSurgicalNotes" tabindex="-1" role="dialog"><div class="modal-dialog"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Add note</h4></div>
  <div class="modal-body">
    <asp:UpdatePanel ID="upAddNote" runat="server" UpdateMode="Conditional"><Triggers><asp:PostBackTrigger ControlID="btnSaveNote" /></Triggers><ContentTemplate>
      <asp:Panel ID="pnlNotes" runat="server">
        <div id="divNoteCustom" runat="server" visible="false" class="form-group"><asp:Label ID="lblNoteTypeCustom" runat="server" /><asp:DropDownList ID="ddNoteCustom" runat="server" CssClass="form-control" /></div>
        <telerik:RadEditor ID="radNewNote" runat="server" CssClass="form-control" Rows="6" />
        <telerik:RadAsyncUpload ID="radUploadNotes" runat="server" OnFileUploaded="radUploadNotes_FileUploaded" /><telerik:RadProgressManager ID="radProgressNotes" runat="server" />
      </asp:Panel>
      <asp:HiddenField ID="hfFieldNameNote" runat="server" />
      <asp:Button ID="btnCancelNote" runat="server" Text="Cancel" CssClass="btn btn-default" OnClick="btnCancelNote_Click" OnClientClick="$('#modAddNoteSurgicalNotes').modal('hide');" /> <asp:Button ID="btnSaveNote" runat="server" Text="Save note" CssClass="btn btn-primary" OnClick="btnSaveNote_Click" />
    </ContentTemplate></asp:UpdatePanel>
  </div>
  <div class="modal-footer"><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modImageUpload" tabindex="-1" role="dialog"><div class="modal-dialog"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Image</h4></div>
  <div class="modal-body">
    <uc:imageUpload ID="imageUpload" runat="server" />
  </div>
  <div class="modal-footer"><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modBulkUpdate" tabindex="-1" role="dialog"><div class="modal-dialog"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Bulk update</h4></div>
  <div class="modal-body">
    <asp:UpdatePanel ID="upBulkUpdate" runat="server" UpdateMode="Conditional"><ContentTemplate>
      <asp:ValidationSummary ID="sumBulkUpdate" runat="server" ValidationGroup="bulkUpdate" CssClass="alert alert-danger" />
      <asp:Panel ID="pnlBulkUpdateResult" runat="server" Visible="false" CssClass="alert alert-info"><asp:Label ID="lblBulkUpdateResult" runat="server" /></asp:Panel>
      <asp:Panel ID="pnlBulkUpdate" runat="server"></asp:Panel>
    </ContentTemplate></asp:UpdatePanel>
  </div>
  <div class="modal-footer"><asp:Button ID="btnSaveBulkUpdate" runat="server" Text="Update" CssClass="btn btn-primary" ValidationGroup="bulkUpdate" OnClick="btnSaveBulkUpdate_Click" /><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modCleanSurgicalNotes" tabindex="-1" role="dialog"><div class="modal-dialog"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title"><asp:Label ID="lblModCleanTitle" runat="server" /></h4></div>
  <div class="modal-body">
    <asp:Literal ID="litModCleanBody" runat="server" />
  </div>
  <div class="modal-footer"><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modCompleteReg" tabindex="-1" role="dialog"><div class="modal-dialog"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Registration complete</h4></div>
  <div class="modal-body">
    <p>Your registration is complete.</p>
  </div>
  <div class="modal-footer"><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modFieldSurgicalNotes" tabindex="-1" role="dialog"><div class="modal-dialog modal-lg"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Field</h4></div>
  <div class="modal-body">
    <asp:Panel ID="pnlSurfaceFieldModal" runat="server"><asp:UpdatePanel ID="upSurfaceFields" runat="server" UpdateMode="Conditional"><ContentTemplate>
    <asp:ValidationSummary ID="valFieldEditSummary" runat="server" ValidationGroup="fieldEdit" CssClass="alert alert-danger" />
    <asp:Panel ID="pnlResultSurfaceField" runat="server" Visible="false" CssClass="alert alert-info"><asp:Label ID="lblResultSurfaceField" runat="server" /></asp:Panel>
    <div class="form-group"><asp:Label ID="lblDisplay" runat="server" Text="Display name" CssClass="control-label" /><input type="text" id="txtDisplay" runat="server" class="form-control" /><asp:RequiredFieldValidator ID="reqFieldDisplay" runat="server" ControlToValidate="txtDisplay" ValidationGroup="fieldEdit" Display="Dynamic" CssClass="text-danger" ErrorMessage="Display name is required" Text="Display name is required" /></div>
    <div class="form-group"><asp:Label ID="lblType" runat="server" Text="Field type" CssClass="control-label" /><asp:DropDownList ID="ddFieldTypes" runat="server" CssClass="form-control" AutoPostBack="true" OnSelectedIndexChanged="ddFieldTypes_SelectedIndexChanged" /></div>
    <div id="actionTypeGroup" runat="server" class="form-group"><asp:Label ID="lblActionTypes" runat="server" Text="Action type" CssClass="control-label" /><asp:DropDownList ID="ddActionTypes" runat="server" CssClass="form-control" AutoPostBack="true" OnSelectedIndexChanged="ddActionTypes_SelectedIndexChanged" /></div>
    <div id="actionGroup" runat="server" class="form-group"><asp:Label ID="lblAction" runat="server" Text="Action" CssClass="control-label" /><asp:DropDownList ID="ddActions" runat="server" CssClass="form-control" AutoPostBack="true" OnSelectedIndexChanged="ddActions_SelectedIndexChanged" /></div>
    <div id="actionSourceGroup" runat="server" class="form-group"><asp:Label ID="lblActionSource" runat="server" Text="Action source" CssClass="control-label" /><asp:DropDownList ID="ddActionSource" runat="server" CssClass="form-control" /></div>
    <div id="lookupGroup" runat="server" class="form-group"><asp:Label ID="lblLookupCat" runat="server" Text="Pick list" CssClass="control-label" /><asp:DropDownList ID="ddLookupCategory" runat="server" CssClass="form-control" /><asp:Button ID="btnManagePicklists" runat="server" Text="Manage pick lists" CssClass="btn btn-link" OnClick="btnManagePicklists_Click" /></div>
    <div id="moduleLookupGroup" runat="server" class="form-group"><asp:Label ID="lblModuleLookup" runat="server" Text="Module" CssClass="control-label" /><asp:DropDownList ID="ddModuleLookup" runat="server" CssClass="form-control" /></div>
    <div id="content" runat="server" class="form-group"><asp:Label ID="lblContent" runat="server" Text="Content" CssClass="control-label" /><asp:DropDownList ID="ddContent" runat="server" CssClass="form-control" /></div>
    <div id="surfaceApp" runat="server" class="form-group"><asp:Label ID="lblSurfaceApp" runat="server" Text="Surface" CssClass="control-label" /><asp:DropDownList ID="ddSurfaceApps" runat="server" CssClass="form-control" AutoPostBack="true" OnSelectedIndexChanged="ddSurfaceApps_SelectedIndexChanged" /></div>
    <div id="surfaceAppFields" runat="server" class="form-group"><asp:Label ID="lblSurfaceAppField" runat="server" Text="Surface field" CssClass="control-label" /><asp:DropDownList ID="ddSurfaceAppFields" runat="server" CssClass="form-control" /></div>
    <div id="validationGroup" runat="server" class="form-group"><asp:Label ID="lblValidation" runat="server" Text="Validation" CssClass="control-label" /><asp:CheckBox ID="chkRequired" runat="server" Text="Required" /></div>
    <div id="defaultDateCurrent" runat="server" class="form-group"><asp:Label ID="lblDefaultCurrent" runat="server" Text="Date" CssClass="control-label" /><asp:CheckBox ID="chkDefaultCurrent" runat="server" Text="Default to current date" /></div>
    <div id="isAutoPostback" runat="server" class="form-group"><asp:Label ID="lblIsAutoPostback" runat="server" Text="Postback" CssClass="control-label" /><asp:CheckBox ID="chkIsAutoPostback" runat="server" Text="Auto postback" /></div>
    <div id="placeholderGroup" runat="server" class="form-group"><asp:Label ID="lblPlaceholder" runat="server" Text="Placeholder" CssClass="control-label" /><input type="text" id="txtPlaceholder" runat="server" class="form-control" /></div>
    <div id="compositeGroup" runat="server" class="form-group"><asp:Label ID="lblComposite" runat="server" Text="Composite" CssClass="control-label" /><asp:DropDownList ID="ddComposite" runat="server" CssClass="form-control" /></div>
    <div id="isControlled" runat="server" class="form-group"><asp:Label ID="lblIsControlled" runat="server" Text="Controlled" CssClass="control-label" /><asp:CheckBox ID="chkIsControlled" runat="server" Text="Controlled" AutoPostBack="true" OnCheckedChanged="chkIsControlled_CheckedChanged" /></div>
    <div id="controlledValue" runat="server" class="form-group"><asp:Label ID="lblControlledValue" runat="server" Text="Controlled value" CssClass="control-label" /><input type="text" id="txtControlledValue" runat="server" class="form-control" /></div>
    <div id="controlText" runat="server" class="form-group"><asp:Label ID="lblControlText" runat="server" Text="Control text" CssClass="control-label" /><input type="text" id="txtControlText" runat="server" class="form-control" /></div>
    <div id="parentGroup" runat="server" class="form-group"><asp:Label ID="lblParent" runat="server" Text="Parent" CssClass="control-label" /><asp:DropDownList ID="ddParentFields" runat="server" CssClass="form-control" AutoPostBack="true" OnSelectedIndexChanged="ddParentFields_SelectedIndexChanged" /></div>
    <div class="form-group"><asp:Label ID="lblSequence" runat="server" Text="Sequence" CssClass="control-label" /><asp:DropDownList ID="ddSequence" runat="server" CssClass="form-control" /></div>
    <div id="lengthGroup" runat="server" class="form-group"><asp:Label ID="lblMaxLength" runat="server" Text="Max length" CssClass="control-label" /><input type="text" id="txtLength" runat="server" class="form-control" /></div>
    <div class="form-group"><asp:Label ID="lblStatus" runat="server" Text="Status" CssClass="control-label" /><asp:CheckBox ID="chkActiveField" runat="server" Text="Active" /> <asp:CheckBox ID="chkHiddenField" runat="server" Text="Hidden from form" /> <asp:CheckBox ID="chkHiddenWizzard" runat="server" Text="Hidden from wizard" /> <asp:CheckBox ID="chkReadOnlyField" runat="server" Text="Read only" /> <asp:CheckBox ID="chkGridActive" runat="server" Text="In grid" /> <asp:CheckBox ID="chkFilter" runat="server" Text="Filter" /> <asp:CheckBox ID="chkUnique" runat="server" Text="Unique" /></div>
    <asp:Button ID="btnSaveSurfaceField" runat="server" Text="Save field" CssClass="btn btn-primary" ValidationGroup="fieldEdit" OnClick="btnSaveSurfaceField_Click" />
    </ContentTemplate></asp:UpdatePanel></asp:Panel>
  </div>
  <div class="modal-footer"><asp:Button ID="btnCloseField" runat="server" Text="Close" CssClass="btn btn-default" CausesValidation="false" OnClick="btnCloseField_Click" /></div>
</div></div></div>
<div class="modal fade" id="modLoookupsSurgicalNotes" tabindex="-1" role="dialog"><div class="modal-dialog modal-lg"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Pick lists</h4></div>
  <div class="modal-body">
    <uc:surfaceLookups ID="surfaceLookups1" runat="server" />
  </div>
  <div class="modal-footer"><asp:Button ID="btnClosePicklist" runat="server" Text="Done" CssClass="btn btn-primary" OnClick="btnClosePicklist_Click" /><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modLookupCategoriesSurgicalNotes" tabindex="-1" role="dialog"><div class="modal-dialog modal-lg"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Lookup categories</h4></div>
  <div class="modal-body">
    <uc:surfaceLookupCategories ID="surfaceLookupCategories1" runat="server" />
  </div>
  <div class="modal-footer"><asp:Button ID="btnCloseCategory" runat="server" Text="Done" CssClass="btn btn-primary" OnClick="btnCloseCategory_Click" /><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
<div class="modal fade" id="modGridOptionsSurgicalNotes" tabindex="-1" role="dialog"><div class="modal-dialog modal-lg"><div class="modal-content">
  <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Grid options</h4></div>
  <div class="modal-body">
    <uc:surfaceGrids ID="surfaceGrids1" runat="server" />
  </div>
  <div class="modal-footer"><asp:Button ID="btnCloseGridOptions" runat="server" Text="Done" CssClass="btn btn-primary" CausesValidation="false" OnClick="btnCloseGridOptions_Click" /><button type="button" class="btn btn-default" data-dismiss="modal">Close</button></div>
</div></div></div>
