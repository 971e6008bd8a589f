<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_surface_custom_SurgicalNotes_grid" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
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
                    <asp:LinkButton ID="btnPageBack" runat="server" CssClass="btn btn-default btn-sm" Text="&laquo; Previous" OnClick="btnPageBack_Click" />
                    Page <input id="txbPageNumber" runat="server" type="text" class="form-control input-sm" size="3" value="1" />
                    of <asp:Label ID="lblPageCount" runat="server" Text="1" />
                    <asp:LinkButton ID="btnPageNext" runat="server" CssClass="btn btn-default btn-sm" Text="Next &raquo;" OnClick="btnPageNext_Click" />
                    (<asp:Label ID="lblCount" runat="server" Text="0" /> notes)
                    <input id="txbSearchSurface" runat="server" type="text" class="form-control input-sm" placeholder="Search" />
                    <asp:Button ID="btnSearch" runat="server" CssClass="btn btn-default btn-sm" Text="Search" OnClick="btnSearch_Click" />
                </asp:Panel>
                <asp:Panel ID="pnlSurfaceGrid" runat="server" CssClass="table-responsive"><asp:Repeater ID="rptSurgicalNotes0" runat="server" OnItemDataBound="rptSurfaceGrid_ItemDataBound" OnItemCreated="rptSurfaceGrid_ItemCreated" OnPreRender="rptSurfaceGrid_PreRender">
                        <HeaderTemplate>
                            <table class="table table-striped table-condensed">
                                <thead>
                                    <tr>
                                        <th><asp:CheckBox ID="chkBulkUpdateAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkBulkUpdateAll_OnCheckedChanged" ToolTip="Select all" /></th>
                                        <th id="thUserLink" runat="server" visible="false">User</th>
                                        <th id="thGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server">Date</th>
                                        <th id="thSurgicalNotesHeaderGroup_PatientNumber" runat="server">Patient number</th>
                                        <th id="thSurgicalNotesHeaderGroup_Surname" runat="server">Surname</th>
                                        <th id="thSurgicalNotesHeaderGroup_FirstNames" runat="server">First names</th>
                                        <th id="thSurgicalNotesHeaderGroup_MobileNumber" runat="server">Mobile number</th>
                                        <th id="thGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server">Procedure</th>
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
                                        <td id="tdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server"><asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date" runat="server" Text='<%# Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date") is DateTime ? ((DateTime)Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date")).ToString("dd/MM/yyyy").Replace("01/01/1900", "") : (Convert.ToString(Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date")) + "          ").Substring(0, 10).Trim().Replace("1900-01-01", "") %>' /></td>
                                        <td id="tdSurgicalNotesHeaderGroup_PatientNumber" runat="server"><asp:Label ID="lblSurgicalNotesHeaderGroup_PatientNumber" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_PatientNumber"))) %>' /></td>
                                        <td id="tdSurgicalNotesHeaderGroup_Surname" runat="server"><asp:Label ID="lblSurgicalNotesHeaderGroup_Surname" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_Surname"))) %>' /></td>
                                        <td id="tdSurgicalNotesHeaderGroup_FirstNames" runat="server"><asp:Label ID="lblSurgicalNotesHeaderGroup_FirstNames" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_FirstNames"))) %>' /></td>
                                        <td id="tdSurgicalNotesHeaderGroup_MobileNumber" runat="server"><asp:Label ID="lblSurgicalNotesHeaderGroup_MobileNumber" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("SurgicalNotesHeaderGroup_MobileNumber"))) %>' /></td>
                                        <td id="tdGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server"><asp:Label ID="lblGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure" runat="server" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure"))) %>' /></td>
                                        <td><asp:LinkButton ID="lnkNote_367" runat="server" Text="Notes" CommandArgument='<%# Eval("itemID") %>' OnClick="btnNotes_Click" /></td>
                                        <td><asp:LinkButton ID="SurgicalImages_SurgicalAttachments_SurgicalAttachments" runat="server" Text="Files" CommandArgument='<%# Eval("itemID") %>' OnClick="btnAttachments_Click" /></td>
                                        <td runat="server"><asp:LinkButton ID="lnkView" runat="server" Text="View" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkView_Click" /></td>
                                        <td runat="server"><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkEdit_Click" /><asp:LinkButton ID="lnkSaveRow" runat="server" CssClass="noShow" Text="Save" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkSaveRow_Click" /></td>
                                        <td runat="server"><asp:LinkButton ID="lnkClone" runat="server" Text="Clone" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkClone_Click" /></td>
                                        <td runat="server"><asp:LinkButton ID="lnkRemove" runat="server" Text="Delete" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkRemove_Click" OnClientClick="return confirm('Delete this note?');" /><asp:LinkButton ID="lnkCancel" runat="server" CssClass="noShow" Text="Cancel" CommandArgument='<%# Eval("itemID") %>' OnClick="lnkCancel_Click" /></td>
                                    </tr>
                        </ItemTemplate>
                        <FooterTemplate>
                                </tbody>
                            </table>
                        </FooterTemplate>
                    </asp:Repeater></asp:Panel>
                <asp:Panel ID="pnlSurfaceCompare" runat="server" Visible="false">
                    <p class="text-muted">No compare columns are set up for this surface.</p>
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
                    <asp:ValidationSummary ID="sumBulkUpdate" runat="server" CssClass="alert alert-danger" ValidationGroup="BulkUpdate" />
                    <asp:Panel ID="pnlBulkUpdateResult" runat="server" CssClass="alert alert-info" Visible="false"><asp:Label ID="lblBulkUpdateResult" runat="server" /></asp:Panel>
                    <asp:Panel ID="pnlBulkUpdate" runat="server" />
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
