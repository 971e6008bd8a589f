<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_module_userLink" %>
<asp:UpdatePanel ID="upUserLink" runat="server" UpdateMode="Conditional">
    <ContentTemplate><asp:Panel ID="pnlUserLinkBody" runat="server" Visible="false">
        <div class="form-group">
            <label>Linked user</label>
            <asp:DropDownList ID="ddUsers" runat="server" CssClass="form-control" />
        </div>
        <asp:Button ID="btnSaveUserLink" runat="server" Text="Save link" CssClass="btn btn-primary" OnClick="btnSaveUserLink_Click" CausesValidation="false" />
        <asp:Label ID="lblUserLinkResult" runat="server" CssClass="text-success" />
    </asp:Panel></ContentTemplate>
</asp:UpdatePanel>
