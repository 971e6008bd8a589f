<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_admin_attachments" %>
<asp:UpdatePanel ID="upFiles" runat="server" UpdateMode="Conditional">
    <ContentTemplate>
        <div class="list-group">
            <asp:Repeater ID="rptFiles" runat="server" OnItemCommand="rptFiles_ItemCommand">
                <ItemTemplate>
                    <div class="list-group-item">
                        <span class="glyphicon <%# Eval("icon") %>"></span>
                        <a href="<%# HttpUtility.HtmlAttributeEncode((string)Eval("url")) %>" target="_blank"><%# HttpUtility.HtmlEncode((string)Eval("display")) %></a>
                        <small class="text-muted"><%# HttpUtility.HtmlEncode((string)Eval("info")) %></small>
                        <asp:LinkButton ID="lnkRemoveFile" runat="server" CommandName="remove" CommandArgument='<%# Eval("recId") %>' CssClass="pull-right text-danger" CausesValidation="false" OnClientClick="return confirm('Remove this file?');">remove</asp:LinkButton>
                    </div>
                </ItemTemplate>
            </asp:Repeater>
        </div>
        <asp:Label ID="lblNoFiles" runat="server" Text="No files attached." Visible="false" />
    </ContentTemplate>
</asp:UpdatePanel>
