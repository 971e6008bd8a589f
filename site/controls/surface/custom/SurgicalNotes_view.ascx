<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_surface_custom_SurgicalNotes_view" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<%@ Register Src="~/controls/module/userLink.ascx" TagPrefix="uc" TagName="userLink" %>
<%@ Register Src="~/controls/module/surfacenotes.ascx" TagPrefix="uc" TagName="surfacenotes" %>
<%@ Register Src="~/controls/module/imageMap.ascx" TagPrefix="uc" TagName="imageMap" %>
<%@ Register Src="~/controls/module/surfaceDrawing.ascx" TagPrefix="uc" TagName="surfaceDrawing" %>
<%@ Register Src="~/controls/admin/attachments.ascx" TagPrefix="uc" TagName="attachments" %>
<%@ Register Src="~/controls/admin/imageUpload.ascx" TagPrefix="uc" TagName="imageUpload" %>
<div class="panel panel-default">
    <asp:UpdatePanel ID="upHeading" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div class="panel-heading clearfix">
                <h4 class="pull-left"><asp:Label ID="lblPanelHeading" runat="server" Text="Surgical note" /> <small><asp:Label ID="lblSurfaceName" runat="server" Text="Surgical Notes" /></small></h4>
                <div class="pull-right btn-group">
                    <asp:LinkButton ID="btnNew" runat="server" CssClass="btn btn-default noShowSurfaceAdd" Text="New note" />
                    <asp:LinkButton ID="btnEdit" runat="server" CssClass="btn btn-primary" Text="Edit" OnClick="btnEdit_Click" />
                    <asp:LinkButton ID="lnkCompareView" runat="server" CssClass="btn btn-default" Text="Compare view" Visible="false" />
                    <asp:LinkButton ID="lnkGridView" runat="server" CssClass="btn btn-default" Text="Grid view" Visible="false" />
                    <asp:LinkButton ID="lnkRefresh" runat="server" CssClass="btn btn-default" Text="Refresh" Visible="false" />
                    <asp:LinkButton ID="lnkBack" runat="server" CssClass="btn btn-default" Text="Back to list" OnClick="lnkBack_Click" />
                </div>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="upSurface" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div class="panel-body">
            <asp:Panel ID="pnlSurfaceCompare" runat="server" Visible="false">
                <p class="text-muted">No compare columns are set up for this surface.</p>
            </asp:Panel>
            <asp:Panel ID="pnlSurfaceView" runat="server">
                <asp:UpdatePanel ID="upvNone_SurgicalNotesHeaderGroup" runat="server" UpdateMode="Conditional"><ContentTemplate>
                    <div id="divvNone_SurgicalNotesHeaderGroup" runat="server" class="panel panel-default">
                        <div class="panel-heading"><a data-toggle="collapse" href="#togNone_SurgicalNotesHeaderGroup">Patient</a></div>
                        <div id="togNone_SurgicalNotesHeaderGroup" class="panel-collapse collapse in"><div class="panel-body">
                            <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvSurgicalNotesHeaderGroup_PatientNumberLabel" runat="server" Text="Patient number" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvSurgicalNotesHeaderGroup_PatientNumberValue" runat="server" /></div></div>
                            <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvSurgicalNotesHeaderGroup_SurnameLabel" runat="server" Text="Surname" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvSurgicalNotesHeaderGroup_SurnameValue" runat="server" /></div></div>
                            <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvSurgicalNotesHeaderGroup_FirstNamesLabel" runat="server" Text="First names" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvSurgicalNotesHeaderGroup_FirstNamesValue" runat="server" /></div></div>
                            <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvSurgicalNotesHeaderGroup_MobileNumberLabel" runat="server" Text="Mobile number" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvSurgicalNotesHeaderGroup_MobileNumberValue" runat="server" /></div></div>
                        </div></div>
                    </div>
                </ContentTemplate></asp:UpdatePanel>
                <ul id="gSurfaceTabs" class="nav nav-tabs">
                    <li id="li_vGeneralSurgicalNotes" runat="server" class="active"><a href="#vtabGeneralSurgicalNotes" data-toggle="tab"><asp:Label ID="lbl_vGeneralSurgicalNotes" runat="server" Text="General surgical notes" /></a></li>
                    <li id="li_vArthroscopyIATab" runat="server"><a href="#vtabArthroscopyIATab" data-toggle="tab"><asp:Label ID="lbl_vArthroscopyIATab" runat="server" Text="Arthroscopy IA" /></a></li>
                    <li id="li_vArthroscopySATab" runat="server"><a href="#vtabArthroscopySATab" data-toggle="tab"><asp:Label ID="lbl_vArthroscopySATab" runat="server" Text="Arthroscopy SA" /></a></li>
                    <li id="li_vArthroscopicProcedures" runat="server"><a href="#vtabArthroscopicProcedures" data-toggle="tab"><asp:Label ID="lbl_vArthroscopicProcedures" runat="server" Text="Arthroscopic procedures" /></a></li>
                    <li id="li_vOpenSurgery" runat="server"><a href="#vtabOpenSurgery" data-toggle="tab"><asp:Label ID="lbl_vOpenSurgery" runat="server" Text="Open surgery" /></a></li>
                    <li id="li_vSurgicalImages" runat="server"><a href="#vtabSurgicalImages" data-toggle="tab"><asp:Label ID="lbl_vSurgicalImages" runat="server" Text="Surgical images" /></a></li>
                    <li id="li_vBillingParameters" runat="server"><a href="#vtabBillingParameters" data-toggle="tab"><asp:Label ID="lbl_vBillingParameters" runat="server" Text="Billing parameters" /></a></li>
                </ul>
                <div class="tab-content">
                    <div id="vtabGeneralSurgicalNotes" class="tab-pane active">
                        <div id="vGeneralSurgicalNotesHidden839" runat="server" class="hidden"></div>
                        <asp:UpdatePanel ID="upvGeneralSurgicalNotes_GeneralSurgicalNotesGroup" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvGeneralSurgicalNotes_GeneralSurgicalNotesGroup" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togGeneralSurgicalNotes_GeneralSurgicalNotesGroup">General surgical notes</a></div>
                                <div id="togGeneralSurgicalNotes_GeneralSurgicalNotesGroup" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvParentSurfaceItemIdDisplay" runat="server" Text="Patient record" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvParentSurfaceItemId" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SurnameLabel" runat="server" Text="Surname" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SurnameValue" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNamesLabel" runat="server" Text="First names" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNamesValue" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_DateDisplay" runat="server" Text="Date" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofServiceDisplay" runat="server" Text="Place of service" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SideDisplay" runat="server" Text="Side" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ProcedureDisplay" runat="server" Text="Procedure" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PositionDisplay" runat="server" Text="Position" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AnaesthetistDisplay" runat="server" Text="Anaesthetist" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministeredDisplay" runat="server" Text="Medication administered" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumberDisplay" runat="server" Text="Authorization number" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelLabel" runat="server" Text="Referring doctor on file" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelValue" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorDisplay" runat="server" Text="Referring doctor" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumberDisplay" runat="server" Text="Referring doctor practice number" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                    </div>
                    <div id="vtabArthroscopyIATab" class="tab-pane">
                        <div id="vArthroscopyIATabHidden841" runat="server" class="hidden"></div>
                        <asp:UpdatePanel ID="upvArthroscopyIATab_Biceps" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopyIATab_Biceps" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopyIATab_Biceps">Biceps</a></div>
                                <div id="togArthroscopyIATab_Biceps" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopyIATab_Biceps_BicepsDiagnosticDisplay" runat="server" Text="Biceps diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopyIATab_Biceps_BicepsDiagnostic" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong>Topographical</strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopyIATab_Biceps_Topographical" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopyIATab_SBSC" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopyIATab_SBSC" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopyIATab_SBSC">SBSC</a></div>
                                <div id="togArthroscopyIATab_SBSC" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopyIATab_SBSC_SBSCDiagnosticDisplay" runat="server" Text="SBSC diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopyIATab_SBSC_SBSCDiagnostic" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopyIATab_RTC" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopyIATab_RTC" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopyIATab_RTC">RTC</a></div>
                                <div id="togArthroscopyIATab_RTC" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopyIATab_RTC_RTCDiagnositcDisplay" runat="server" Text="RTC diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopyIATab_RTC_RTCDiagnositc" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopyIATab_HumeralHead" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopyIATab_HumeralHead" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopyIATab_HumeralHead">Humeral head</a></div>
                                <div id="togArthroscopyIATab_HumeralHead" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopyIATab_HumeralHead_HumeralHeadDiagnosticDisplay" runat="server" Text="Humeral head diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopyIATab_Capsule" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopyIATab_Capsule" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopyIATab_Capsule">Capsule</a></div>
                                <div id="togArthroscopyIATab_Capsule" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopyIATab_Capsule_CapsuleDiagnosticDisplay" runat="server" Text="Capsule diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopyIATab_Capsule_CapsuleDiagnostic" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopyIATab_Synovium" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopyIATab_Synovium" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopyIATab_Synovium">Synovium</a></div>
                                <div id="togArthroscopyIATab_Synovium" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopyIATab_Synovium_SynoviumDiagnosticDisplay" runat="server" Text="Synovium diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopyIATab_Synovium_SynoviumDiagnostic" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopyIATab_Glenoid" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopyIATab_Glenoid" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopyIATab_Glenoid">Glenoid</a></div>
                                <div id="togArthroscopyIATab_Glenoid" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopyIATab_Glenoid_GlenoidDiagnosticDisplay" runat="server" Text="Glenoid diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopyIATab_Glenoid_GlenoidDiagnostic" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                    </div>
                    <div id="vtabArthroscopySATab" class="tab-pane">
                        <div id="vArthroscopySATabHidden876" runat="server" class="hidden"></div>
                        <asp:UpdatePanel ID="upvArthroscopySA_RotatorCuff" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopySA_RotatorCuff" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopySA_RotatorCuff">Rotator cuff</a></div>
                                <div id="togArthroscopySA_RotatorCuff" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopySA_RotatorCuff_RotatorCuffDiagnosticDisplay" runat="server" Text="Rotator cuff diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopySA_RotatorCuff_RotatorCuffDiagnostic" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong>Completely torn options</strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopySA_Bursa" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopySA_Bursa" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopySA_Bursa">Bursa</a></div>
                                <div id="togArthroscopySA_Bursa" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopySA_Bursa_BursaDiagnosticDisplay" runat="server" Text="Bursa diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopySA_Bursa_BursaDiagnostic" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopySA_Acromion" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopySA_Acromion" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopySA_Acromion">Acromion</a></div>
                                <div id="togArthroscopySA_Acromion" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopySA_Acromion_AcromionDiagnosticDisplay" runat="server" Text="Acromion diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopySA_Acromion_AcromionDiagnostic" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopySA_CALigament" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopySA_CALigament" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopySA_CALigament">CA ligament</a></div>
                                <div id="togArthroscopySA_CALigament" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopySA_CALigament_CALigamentDiagnosticDisplay" runat="server" Text="CA ligament diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopySA_CALigament_CALigamentDiagnostic" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopySA_ACJ" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopySA_ACJ" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopySA_ACJ">ACJ</a></div>
                                <div id="togArthroscopySA_ACJ" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopySATab_ACJ_ACJDiagnosticDisplay" runat="server" Text="ACJ diagnostic" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopySATab_ACJ_ACJDiagnostic" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                    </div>
                    <div id="vtabArthroscopicProcedures" class="tab-pane">
                        <div id="vArthroscopicProceduresHidden887" runat="server" class="hidden"></div>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_BicepsProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_BicepsProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_BicepsProceduresDone">Biceps procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_BicepsProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDoneDisplay" runat="server" Text="Biceps procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_SBSCProcedureDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_SBSCProcedureDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_SBSCProcedureDone">SBSC procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_SBSCProcedureDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDoneDisplay" runat="server" Text="SBSC procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_RTCProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_RTCProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_RTCProceduresDone">RTC procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_RTCProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDoneDisplay" runat="server" Text="PASTA procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_RTCProceduresDone_RTCRepairDisplay" runat="server" Text="RTC repair" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_RTCProceduresDone_RTCRepair" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_RTCProceduresDone_TendonQualityDisplay" runat="server" Text="Tendon quality" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_RTCProceduresDone_TendonQuality" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_RTCProceduresDone_MuscleQualityDisplay" runat="server" Text="Muscle quality" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProceduresDisplay" runat="server" Text="Other RTC procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_HumeralHeadProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_HumeralHeadProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_HumeralHeadProceduresDone">Humeral head procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_HumeralHeadProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDoneDisplay" runat="server" Text="Humeral head procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_JointDebridementProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_JointDebridementProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_JointDebridementProceduresDone">Joint debridement procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_JointDebridementProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDoneDisplay" runat="server" Text="Joint debridement procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_CapsuleProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_CapsuleProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_CapsuleProceduresDone">Capsule procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_CapsuleProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDoneDisplay" runat="server" Text="Capsule procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_SynovioumProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_SynovioumProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_SynovioumProceduresDone">Synovium procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_SynovioumProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDoneDisplay" runat="server" Text="Synovium procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_GlenoidProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_GlenoidProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_GlenoidProceduresDone">Glenoid procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_GlenoidProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDoneDisplay" runat="server" Text="Glenoid procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_AcromionProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_AcromionProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_AcromionProceduresDone">Acromion procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_AcromionProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDoneDisplay" runat="server" Text="Acromion procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_BursaProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_BursaProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_BursaProceduresDone">Bursa procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_BursaProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDoneDisplay" runat="server" Text="Bursa procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_CoracoidProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_CoracoidProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_CoracoidProceduresDone">Coracoid procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_CoracoidProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDoneDisplay" runat="server" Text="Coracoid procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProceduresDone_ACJProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProceduresDone_ACJProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProceduresDone_ACJProceduresDone">ACJ procedures done</a></div>
                                <div id="togArthroscopicProceduresDone_ACJProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDoneDisplay" runat="server" Text="ACJ procedures" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvArthroscopicProcedures_NotesProceduresDone" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvArthroscopicProcedures_NotesProceduresDone" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togArthroscopicProcedures_NotesProceduresDone">Notes</a></div>
                                <div id="togArthroscopicProcedures_NotesProceduresDone" class="panel-collapse collapse in"><div class="panel-body">
                                    <uc:surfacenotes ID="ArthroscopicProcedures_NotesProceduresDone_NotesView" runat="server" />
                                    <asp:LinkButton ID="ArthroscopicProcedures_NotesProceduresDone_Notes" runat="server" CssClass="btn btn-default btn-sm" Text="Add note" OnClick="btnfAddNotes_Click" />
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                    </div>
                    <div id="vtabOpenSurgery" class="tab-pane">
                        <div id="vOpenSurgeryHidden918" runat="server" class="hidden"></div>
                        <asp:UpdatePanel ID="upvOpenSurgery_OpenSurgeryGroup" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvOpenSurgery_OpenSurgeryGroup" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togOpenSurgery_OpenSurgeryGroup">Open surgery</a></div>
                                <div id="togOpenSurgery_OpenSurgeryGroup" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong>Open surgery</strong></div><div class="col-sm-8"><asp:Label ID="lblvOpenSurgery_OpenSurgeryGroup_OpenSurgery" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                    </div>
                    <div id="vtabSurgicalImages" class="tab-pane">
                        <div id="vSurgicalImagesHidden1016" runat="server" class="hidden"></div>
                        <asp:UpdatePanel ID="upvSurgicalImages_ShoulderArthroscopyImage" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvSurgicalImages_ShoulderArthroscopyImage" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togSurgicalImages_ShoulderArthroscopyImage">Shoulder arthroscopy image</a></div>
                                <div id="togSurgicalImages_ShoulderArthroscopyImage" class="panel-collapse collapse in"><div class="panel-body">
                                    <uc:surfaceDrawing ID="SurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopyView" runat="server" />
                                    <uc:imageMap ID="imageMapSurgicalImages_ShoulderArthroscopyImage_ShoulderArthroscopyView" runat="server" Visible="false" />
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvSurgicalImages_SurgicalAttachments" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvSurgicalImages_SurgicalAttachments" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togSurgicalImages_SurgicalAttachments">Surgical attachments</a></div>
                                <div id="togSurgicalImages_SurgicalAttachments" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvSurgicalImages_SurgicalAttachments_SurgicalAttachmentsDisplay" runat="server" Text="Surgical attachments" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvSurgicalImages_SurgicalAttachments_SurgicalAttachments" runat="server" /></div></div>
                                    <div id="SurgicalImages_SurgicalAttachments_SurgicalAttachmentsvAttachments" runat="server"></div>
                                    <asp:LinkButton ID="SurgicalImages_SurgicalAttachments_SurgicalAttachments" runat="server" CssClass="btn btn-default btn-sm" Text="Add attachment" OnClick="btnfAddFile_Click" />
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                    </div>
                    <div id="vtabBillingParameters" class="tab-pane">
                        <div id="vBillingParametersHidden931" runat="server" class="hidden"></div>
                        <asp:UpdatePanel ID="upvBillingParameters_ICD10Confirmation" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvBillingParameters_ICD10Confirmation" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togBillingParameters_ICD10Confirmation">ICD-10 confirmation</a></div>
                                <div id="togBillingParameters_ICD10Confirmation" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10Display" runat="server" Text="Primary ICD-10" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10Display" runat="server" Text="Secondary ICD-10" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCodeDisplay" runat="server" Text="External cause code" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvModifierandICD10Confirmation_ModifierConfirmation" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvModifierandICD10Confirmation_ModifierConfirmation" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togModifierandICD10Confirmation_ModifierConfirmation">Modifier confirmation</a></div>
                                <div id="togModifierandICD10Confirmation_ModifierConfirmation" class="panel-collapse collapse in"><div class="panel-body">
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20Display" runat="server" Text="0009 Assistant fee (20%)" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_AssistantDisplay" runat="server" Text="Assistant" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_Assistant" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumberDisplay" runat="server" Text="Registration number" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_SurnameDisplay" runat="server" Text="Surname" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_Surname" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_0018BMI50Display" runat="server" Text="0018 BMI over 50" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_0018BMI50" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_HeightcmDisplay" runat="server" Text="Height (cm)" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_Heightcm" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_WeightkgDisplay" runat="server" Text="Weight (kg)" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_Weightkg" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedureDisplay" runat="server" Text="0011 Emergency procedure" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutesDisplay" runat="server" Text="Time (minutes)" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_0014RevisionDisplay" runat="server" Text="0014 Revision" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_0014Revision" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistantDisplay" runat="server" Text="0008 Specialist assistant" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistantDisplay" runat="server" Text="Specialist assistant" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumberDisplay" runat="server" Text="Specialist registration number" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber" runat="server" /></div></div>
                                    <div class="row"><div class="col-sm-4"><strong><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurnameDisplay" runat="server" Text="Specialist surname" /></strong></div><div class="col-sm-8"><asp:Label ID="lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname" runat="server" /></div></div>
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                        <asp:UpdatePanel ID="upvBillingParameters_OtherIfApplicable" runat="server" UpdateMode="Conditional"><ContentTemplate>
                            <div id="divvBillingParameters_OtherIfApplicable" runat="server" class="panel panel-default">
                                <div class="panel-heading"><a data-toggle="collapse" href="#togBillingParameters_OtherIfApplicable">Other (if applicable)</a></div>
                                <div id="togBillingParameters_OtherIfApplicable" class="panel-collapse collapse in"><div class="panel-body">
                                    <asp:Button ID="btnvBillingParameters_OtherIfApplicable_RedirecttoBillingModule" runat="server" CssClass="btn btn-default" Text="Redirect to billing module" />
                                </div></div>
                            </div>
                        </ContentTemplate></asp:UpdatePanel>
                    </div>
                </div>
                <asp:Button ID="btnCancelView" runat="server" CssClass="btn btn-default" Text="Back to list" Visible="false" />
            </asp:Panel>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</div>

<div class="modal fade" id="modUserLinksSurgicalNotes" tabindex="-1" role="dialog">
    <div class="modal-dialog"><div class="modal-content">
        <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Linked users</h4></div>
        <div class="modal-body"><uc:userLink ID="userLink" runat="server" /></div>
    </div></div>
</div>

<div class="modal fade" id="modFilesSurgicalNotes" tabindex="-1" role="dialog">
    <div class="modal-dialog"><div class="modal-content">
        <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Files</h4></div>
        <div class="modal-body"><uc:attachments ID="files" runat="server" /></div>
    </div></div>
</div>

<div class="modal fade" id="modAddFileSurgicalNotes" tabindex="-1" role="dialog">
    <div class="modal-dialog"><div class="modal-content">
        <asp:UpdatePanel ID="upAddFile" runat="server" UpdateMode="Conditional">
            <Triggers><asp:PostBackTrigger ControlID="btnCloseFileModal" /></Triggers>
            <ContentTemplate>
                <div class="modal-header"><h4 class="modal-title">Add file</h4></div>
                <div class="modal-body">
                    <asp:Panel ID="pnlFiles" runat="server">
                        <telerik:RadProgressManager ID="radProgress" runat="server" />
                        <telerik:RadAsyncUpload ID="radUpload" runat="server" MultipleFileSelection="true" OnFileUploaded="radUpload_FileUploaded" />
                    </asp:Panel>
                    <asp:HiddenField ID="hfFieldNameFile" runat="server" />
                </div>
                <div class="modal-footer">
                    <button type="button" class="btn btn-default" data-dismiss="modal">Cancel</button>
                    <asp:Button ID="btnCloseFileModal" runat="server" CssClass="btn btn-primary" Text="Upload" OnClick="btnCloseFileModal_Click" />
                </div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </div></div>
</div>

<div class="modal fade" id="modNotesSurgicalNotes" tabindex="-1" role="dialog">
    <div class="modal-dialog"><div class="modal-content">
        <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Notes</h4></div>
        <div class="modal-body"><uc:surfacenotes ID="notes" runat="server" /></div>
    </div></div>
</div>

<div class="modal fade" id="modAddNoteSurgicalNotes" tabindex="-1" role="dialog">
    <div class="modal-dialog"><div class="modal-content">
        <asp:UpdatePanel ID="upAddNote" runat="server" UpdateMode="Conditional">
            <Triggers><asp:PostBackTrigger ControlID="btnSaveNote" /></Triggers>
            <ContentTemplate>
                <div class="modal-header"><h4 class="modal-title">Add note</h4></div>
                <div class="modal-body">
                    <asp:Panel ID="pnlNotes" runat="server">
                        <telerik:RadEditor ID="radNewNote" runat="server" CssClass="form-control" Rows="6" />
                        <telerik:RadProgressManager ID="radProgressNotes" runat="server" />
                        <telerik:RadAsyncUpload ID="radUploadNotes" runat="server" OnFileUploaded="radUploadNotes_FileUploaded" />
                        <div id="divNoteCustom" runat="server" visible="false">
                            <asp:Label ID="lblNoteTypeCustom" runat="server" AssociatedControlID="ddNoteCustom" />
                            <asp:DropDownList ID="ddNoteCustom" runat="server" CssClass="form-control" />
                        </div>
                    </asp:Panel>
                    <asp:HiddenField ID="hfFieldNameNote" runat="server" />
                </div>
                <div class="modal-footer">
                    <asp:Button ID="btnCancelNote" runat="server" CssClass="btn btn-default" Text="Cancel" OnClick="btnCancelNote_Click" OnClientClick="$('#modAddNoteSurgicalNotes').modal('hide');" />
                    <asp:Button ID="btnSaveNote" runat="server" CssClass="btn btn-primary" Text="Save note" OnClick="btnSaveNote_Click" />
                </div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </div></div>
</div>

<div class="modal fade" id="modImageUpload" tabindex="-1" role="dialog">
    <div class="modal-dialog"><div class="modal-content">
        <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Image</h4></div>
        <div class="modal-body"><uc:imageUpload ID="imageUpload" runat="server" /></div>
    </div></div>
</div>

<div class="modal fade" id="modBulkUpdate" tabindex="-1" role="dialog">
    <div class="modal-dialog"><div class="modal-content">
        <asp:UpdatePanel ID="upBulkUpdate" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title">Bulk update</h4></div>
                <div class="modal-body">
                    <asp:ValidationSummary ID="sumBulkUpdate" runat="server" CssClass="alert alert-danger" ValidationGroup="BulkUpdate" />
                    <asp:Panel ID="pnlBulkUpdateResult" runat="server" CssClass="alert alert-info" Visible="false"><asp:Label ID="lblBulkUpdateResult" runat="server" /></asp:Panel>
                    <asp:Panel ID="pnlBulkUpdate" runat="server" />
                </div>
                <div class="modal-footer">
                    <button type="button" class="btn btn-default" data-dismiss="modal">Close</button>
                    <asp:Button ID="btnSaveBulkUpdate" runat="server" CssClass="btn btn-primary" Text="Update selected" ValidationGroup="BulkUpdate" />
                </div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </div></div>
</div>

<div class="modal fade" id="modCleanSurgicalNotes" tabindex="-1" role="dialog">
    <div class="modal-dialog"><div class="modal-content">
        <div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title"><asp:Label ID="lblModCleanTitle" runat="server" /></h4></div>
        <div class="modal-body"><asp:Literal ID="litModCleanBody" runat="server" /></div>
    </div></div>
</div>
