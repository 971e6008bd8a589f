<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_module_surfacenotes" %>
<asp:UpdatePanel ID="upNotes" runat="server" UpdateMode="Conditional">
    <ContentTemplate>
        <asp:Panel ID="pnlNewNote" runat="server" CssClass="form-group">
            <asp:TextBox ID="txtNewNote" runat="server" TextMode="MultiLine" Rows="3" CssClass="form-control" placeholder="add a note (saved with the form)" />
        </asp:Panel>
        <asp:Repeater ID="rptNotes" runat="server">
            <ItemTemplate>
                <div class="panel panel-default surface-note">
                    <div class="panel-heading"><%# HttpUtility.HtmlEncode((string)Eval("title")) %></div>
                    <div class="panel-body"><%# new Ganss.Xss.HtmlSanitizer().Sanitize((string)Eval("caption")) %><%# NoteFiles(Eval("recId")) %></div>
                </div>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Label ID="lblNoNotes" runat="server" Text="No notes yet." CssClass="text-muted" Visible="false" />
    </ContentTemplate>
</asp:UpdatePanel>
