<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_surface_custom_SurgicalNotes_grid" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<%@ Register TagPrefix="sn" Namespace="SurgicalNotes" Assembly="SurgicalNotes" %>
<%@ Register Src="~/controls/module/userLink.ascx" TagPrefix="uc" TagName="userLink" %>
<%@ Register Src="~/controls/module/surfacenotes.ascx" TagPrefix="uc" TagName="surfacenotes" %>
<%@ Register Src="~/controls/admin/attachments.ascx" TagPrefix="uc" TagName="attachments" %>
<%@ Register Src="~/controls/admin/imageUpload.ascx" TagPrefix="uc" TagName="imageUpload" %>
<div class="panel panel-default">
    <asp:UpdatePanel ID="upHeading" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div class="panel-heading clearfix">
                <h4 class="pull-left"><asp:Label ID="lblPanelHeading" runat="server" Text="Surgical Notes" /> <small><asp:Label ID="lblSurfaceName" runat="server" /></small></h4>
                <div class="pull-right btn-group">
                    <asp:LinkButton ID="btnNew" runat="server" CssClass="btn btn-primary" Text="New note" OnClick="btnNew_Click" />
                    <asp:LinkButton ID="btnBulkUpdate" runat="server" CssClass="btn btn-default" Text="Bulk update" OnClick="btnBulkUpdate_Click" />
                    <asp:LinkButton ID="btnEdit" runat="server" CssClass="btn btn-default noShowSurfaceAdd" Text="Edit" OnClick="btnEdit_Click" />
                    <asp:LinkButton ID="lnkCompareView" runat="server" CssClass="btn btn-default" Text="Compare view" Visible="false" OnClick="lnkCompareView_Click" />
                    <asp:LinkButton ID="lnkGridView" runat="server" CssClass="btn btn-default" Text="Grid view" Visible="false" OnClick="lnkGridView_Click" />
                </div>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="upSurface" runat="server" UpdateMode="Conditional">
        <Triggers>
            <asp:AsyncPostBackTrigger ControlID="lnkCompareView" />
            <asp:AsyncPostBackTrigger ControlID="lnkGridView" />
            <asp:AsyncPostBackTrigger ControlID="btnSaveBulkUpdate" />
        </Triggers>
        <ContentTemplate>
            <div class="panel-body">
                <asp:Panel ID="pnlSurfaceGridFilter" runat="server" CssClass="form-inline">
                    <div id="divFilterColumns" runat="server" class="well well-sm">
                        <div id="divFilter_GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" class="form-group"><label>Procedure</label> <sn:FilterListBox ID="colFilter_GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" SelectionMode="Multiple" Rows="4" CssClass="form-control input-sm" /></div>
                        <asp:LinkButton ID="lnkFilterSurfaceGrid" runat="server" CssClass="btn btn-default btn-sm" Text="Filter" OnClick="lnkFilterSurfaceGrid_Click" />
                        <asp:LinkButton ID="lnkRefreshFilterSurfaceGrid" runat="server" CssClass="btn btn-default btn-sm" Text="Refresh filters" OnClick="lnkRefreshFilterSurfaceGrid_Click" />
                        <asp:LinkButton ID="lnkRemoveFilterSurfaceGrid" runat="server" CssClass="btn btn-default btn-sm" Text="Clear filters" OnClick="lnkRemoveFilterSurfaceGrid_Click" />
                    </div>
                    <label>Show
                        <asp:DropDownList ID="ddSurfaceEntries" runat="server" CssClass="form-control input-sm" AutoPostBack="true" OnSelectedIndexChanged="ddSurfaceEntries_SelectedIndexChanged">
                            <asp:ListItem Value="10" />
                            <asp:ListItem Value="25" />
                            <asp:ListItem Value="50" Selected="True" />
                            <asp:ListItem Value="100" />
                        </asp:DropDownList> entries</label>
                    <asp:LinkButton ID="btnPageBack" runat="server" CssClass="btn btn-default btn-sm" OnClick="btnPageBack_Click">&laquo; Previous</asp:LinkButton>
                    Page <input id="txbPageNumber" runat="server" type="text" class="form-control input-sm" size="3" value="1" />
                    of <asp:Label ID="lblPageCount" runat="server" Text="1" />
                    <asp:LinkButton ID="btnPageNext" runat="server" CssClass="btn btn-default btn-sm" OnClick="btnPageNext_Click">Next &raquo;</asp:LinkButton>
                    (<asp:Label ID="lblCount" runat="server" Text="0" /> notes)
                    <input id="txbSearchSurface" runat="server" type="text" class="form-control input-sm" placeholder="Search" />
                    <asp:Button ID="btnSearch" runat="server" CssClass="btn btn-default btn-sm" Text="Search" OnClick="btnSearch_Click" />
                </asp:Panel>
                <asp:Panel ID="pnlSurfaceGrid" runat="server" CssClass="table-responsive"><asp:Repeater ID="rptSurgicalNotes0" runat="server" OnItemDataBound="rptSurfaceGrid_ItemDataBound" OnItemCreated="rptSurfaceGrid_ItemCreated" OnPreRender="rptSurfaceGrid_PreRender">
                        <HeaderTemplate>
                            <table class="table table-striped table-condensed surface-grid">
                                <thead>
                                    <tr>
                                        <th><asp:CheckBox ID="chkBulkUpdateAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkBulkUpdateAll_OnCheckedChanged" ToolTip="Select all" /></th>
                                        <th id="thUserLink" runat="server" visible="false">User</th>
                                        <th id="thGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" data-sort="1">Date</th>
                                        <th id="thSurgicalNotesHeaderGroup_PatientNumber" runat="server" data-sort="1">Patient number</th>
                                        <th id="thSurgicalNotesHeaderGroup_Surname" runat="server" data-sort="1">Surname</th>
                                        <th id="thSurgicalNotesHeaderGroup_FirstNames" runat="server" data-sort="1">First names</th>
                                        <th id="thSurgicalNotesHeaderGroup_MobileNumber" runat="server" data-sort="1">Mobile number</th>
                                        <th id="thGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" data-sort="1">Procedure</th>
                                        <th id="thGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server" data-sort="1">Side</th>
                                        <th id="thModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" data-sort="1">Time (min)</th>
                                        <th>Notes</th>
                                        <th>Files</th>
                                        <th id="thView" runat="server">View</th>
                                        <th id="thEdit" runat="server">Edit</th>
                                        <th id="thClone" runat="server">Clone</th>
                                        <th id="thRemove" runat="server">Delete</th>
                                    </tr>
                                </thead>
                                <tbody>
                        </HeaderTemplate>
                        <ItemTemplate>
                                    <tr>
                                        <td><asp:CheckBox ID="chkBulkUpdate" runat="server" /><asp:HiddenField ID="hfParentSurfaceItemId" runat="server" Value='<%# Eval("ParentSurfaceItemId") %>' /></td>
                                        <td id="tdUserLink" runat="server" visible="false"><asp:LinkButton ID="lnkUserLink" runat="server" CssClass="fa fa-users" Text="Link" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkUserLink_Click" /></td>
                                        <td id="tdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server"><asp:Label ID="lblToSortGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" CssClass="noShow sortKey" Text='<%# DateText(Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date"), "yyyy-MM-dd") %>' /><asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" Text='<%# DateText(Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date"), "dd/MM/yyyy") %>' /><div id="dvdtGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" class="input-group date noShow"><asp:TextBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" CssClass="form-control input-sm" Text='<%# DateText(Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date"), "dd/MM/yyyy") %>' /></div></td>
                                        <td id="tdSurgicalNotesHeaderGroup_PatientNumber" runat="server"><asp:Label ID="lblToSortSurgicalNotesHeaderGroup_PatientNumber" runat="server" CssClass="noShow sortKey" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_PatientNumber"))) %>' /><asp:Label ID="lblSurgicalNotesHeaderGroup_PatientNumber" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_PatientNumber"))) %>' /></td>
                                        <td id="tdSurgicalNotesHeaderGroup_Surname" runat="server"><asp:Label ID="lblToSortSurgicalNotesHeaderGroup_Surname" runat="server" CssClass="noShow sortKey" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_Surname"))) %>' /><asp:Label ID="lblSurgicalNotesHeaderGroup_Surname" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_Surname"))) %>' /></td>
                                        <td id="tdSurgicalNotesHeaderGroup_FirstNames" runat="server"><asp:Label ID="lblToSortSurgicalNotesHeaderGroup_FirstNames" runat="server" CssClass="noShow sortKey" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_FirstNames"))) %>' /><asp:Label ID="lblSurgicalNotesHeaderGroup_FirstNames" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_FirstNames"))) %>' /></td>
                                        <td id="tdSurgicalNotesHeaderGroup_MobileNumber" runat="server"><asp:Label ID="lblToSortSurgicalNotesHeaderGroup_MobileNumber" runat="server" CssClass="noShow sortKey" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_MobileNumber"))) %>' /><asp:Label ID="lblSurgicalNotesHeaderGroup_MobileNumber" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_MobileNumber"))) %>' /></td>
                                        <td id="tdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server"><asp:Label ID="lblToSortGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" CssClass="noShow sortKey" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure"))) %>' /><asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure"))) %>' /><asp:TextBox ID="GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" CssClass="form-control input-sm noShow" Text='<%# Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure") %>' /></td>
                                        <td id="tdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server"><asp:Label ID="lblToSortGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server" CssClass="noShow sortKey" Text='<%# LookupText(Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side")) %>' /><asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server" Text='<%# LookupText(Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side")) %>' /></td>
                                        <td id="tdModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server"><asp:Label ID="lblToSortModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" CssClass="noShow sortKey" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes"))) %>' /><asp:Label ID="lblModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes"))) %>' /><asp:TextBox ID="ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" CssClass="form-control input-sm noShow" Text='<%# Eval("ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes") %>' /></td>
                                        <td><asp:LinkButton ID="lnkNote_367" runat="server" Text="Notes" CommandArgument='<%# Eval("itemID") %>' OnClick="btnNotes_Click" /></td>
                                        <td><asp:LinkButton ID="SurgicalImages_SurgicalAttachments_SurgicalAttachments" runat="server" Text="Files" CommandArgument='<%# Eval("itemID") %>' OnClick="btnAttachments_Click" /></td>
                                        <td runat="server" visible='<%# Allowed(Options.allowView, Options.viewAccessType) %>'><asp:LinkButton ID="lnkView" runat="server" Text="View" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkView_Click" /></td>
                                        <td runat="server" visible='<%# Allowed(Options.allowEdit, Options.editAccessType) %>'><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkEdit_Click" /><asp:LinkButton ID="lnkSaveRow" runat="server" CssClass="noShow" Text="Save" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkSaveRow_Click" /></td>
                                        <td runat="server" visible='<%# Allowed(Options.allowClone, Options.cloneAccessType) %>'><asp:LinkButton ID="lnkClone" runat="server" Text="Clone" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkClone_Click" /></td>
                                        <td runat="server" visible='<%# Allowed(Options.allowRemove, Options.removeAccessType) %>'><asp:LinkButton ID="lnkRemove" runat="server" Text="Delete" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkRemove_Click" OnClientClick="return confirm('Delete this note?');" /><asp:LinkButton ID="lnkCancel" runat="server" CssClass="noShow" Text="Cancel" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkCancel_Click" /></td>
                                    </tr>
                        </ItemTemplate>
                        <FooterTemplate>
                                </tbody>
                                <tfoot id="tfAggregates" runat="server" visible='<%# Options.showAggregate %>'>
                                    <tr>
                                        <td></td>
                                        <td id="tfUserLink" runat="server" visible="false"></td>
                                        <td id="tfGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server">Total<br />Average</td>
                                        <td id="tfSurgicalNotesHeaderGroup_PatientNumber" runat="server"></td>
                                        <td id="tfSurgicalNotesHeaderGroup_Surname" runat="server"></td>
                                        <td id="tfSurgicalNotesHeaderGroup_FirstNames" runat="server"></td>
                                        <td id="tfSurgicalNotesHeaderGroup_MobileNumber" runat="server"></td>
                                        <td id="tfGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server"></td>
                                        <td id="tfGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side" runat="server"></td>
                                        <td id="tfModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server"><%# getTotalFor("ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes", "0.##") %><br /><%# getAverageFor("ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes", "0.##") %></td>
                                        <td></td>
                                        <td></td>
                                        <td id="tfView" runat="server"></td>
                                        <td id="tfEdit" runat="server"></td>
                                        <td id="tfClone" runat="server"></td>
                                        <td id="tfRemove" runat="server"></td>
                                    </tr>
                                </tfoot>
                            </table>
                        </FooterTemplate>
                    </asp:Repeater></asp:Panel>
                <asp:Panel ID="pnlSurfaceCompare" runat="server" Visible="false" CssClass="row">
                    <div class="col-sm-4"><asp:DropDownList ID="ddlCompare_1__2" runat="server" CssClass="form-control" OnSelectedIndexChanged="ddlCompare_SelectedIndexChanged" /><asp:LinkButton ID="lnkEdit_1__2" runat="server" CssClass="btn btn-default btn-sm" Text="Edit" OnClick="lnkEditCompare_Click" /> <asp:LinkButton ID="lnkClone_1__2" runat="server" CssClass="btn btn-default btn-sm" Text="Clone" OnClick="lnkCloneCompare_Click" /></div>
                    <div class="col-sm-4"><asp:DropDownList ID="ddlCompare_2__2" runat="server" CssClass="form-control" OnSelectedIndexChanged="ddlCompare_SelectedIndexChanged" /><asp:LinkButton ID="lnkEdit_2__2" runat="server" CssClass="btn btn-default btn-sm" Text="Edit" OnClick="lnkEditCompare_Click" /> <asp:LinkButton ID="lnkClone_2__2" runat="server" CssClass="btn btn-default btn-sm" Text="Clone" OnClick="lnkCloneCompare_Click" /></div>
                    <div class="col-sm-4"><asp:DropDownList ID="ddlCompare_3__2" runat="server" CssClass="form-control" OnSelectedIndexChanged="ddlCompare_SelectedIndexChanged" /><asp:LinkButton ID="lnkEdit_3__2" runat="server" CssClass="btn btn-default btn-sm" Text="Edit" OnClick="lnkEditCompare_Click" /> <asp:LinkButton ID="lnkClone_3__2" runat="server" CssClass="btn btn-default btn-sm" Text="Clone" OnClick="lnkCloneCompare_Click" /></div>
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
        <div class="modal-footer"><asp:LinkButton ID="SurgicalImages_SurgicalAttachments_SurgicalAttachments" runat="server" CssClass="btn btn-default" Text="Add file" OnClick="btnfAddFile_Click" /></div>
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
        <div class="modal-footer"><asp:LinkButton ID="ArthroscopicProcedures_NotesProceduresDone_Notes" runat="server" CssClass="btn btn-default" Text="Add note" OnClick="btnfAddNotes_Click" /></div>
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
                    <asp:ValidationSummary ID="sumBulkUpdate" runat="server" CssClass="text-danger" ValidationGroup="BulkUpdate" />
                    <asp:Panel ID="pnlBulkUpdateResult" runat="server" CssClass="alert alert-info" Visible="false"><asp:Label ID="lblBulkUpdateResult" runat="server" /></asp:Panel>
                    <asp:Panel ID="pnlBulkUpdate" runat="server"><div class="form-group"><label>Time in minutes</label><asp:TextBox ID="bulk_ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes" runat="server" CssClass="form-control" /></div></asp:Panel>
                </div>
                <div class="modal-footer">
                    <button type="button" class="btn btn-default" data-dismiss="modal">Close</button>
                    <asp:Button ID="btnSaveBulkUpdate" runat="server" CssClass="btn btn-primary" Text="Update selected" ValidationGroup="BulkUpdate" OnClick="btnSaveBulkUpdate_Click" />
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

<script type="text/javascript">
    // Column sort: a click on a header with data-sort orders the rows by that column's hidden sort key (lblToSort...), numbers as numbers; a second click reverses.
    $(document).on('click', '.surface-grid th[data-sort]', function () {
        var th = $(this), i = th.index(), body = th.closest('table').children('tbody'), dir = th.data('dir') === 1 ? -1 : 1;
        var key = function (tr) { return $.trim($(tr).children('td').eq(i).find('.sortKey').text()); };
        body.append(body.children('tr').get().sort(function (a, b) {
            var x = key(a), y = key(b);
            return dir * (x !== '' && y !== '' && isFinite(x) && isFinite(y) ? x - y : x.localeCompare(y));
        }));
        th.data('dir', dir).siblings().removeData('dir');
    });
</script>
