<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_admin_surfaceLookupCategories" %>
<asp:UpdatePanel ID="upLookupCategories" runat="server" UpdateMode="Conditional">
    <ContentTemplate>
        <div class="list-group">
            <asp:Repeater ID="rptCategories" runat="server" OnItemCommand="rptCategories_ItemCommand">
                <ItemTemplate>
                    <asp:LinkButton ID="lnkEditCategory" runat="server" CssClass="list-group-item" CommandName="edit" CommandArgument='<%# Eval("recId") %>' CausesValidation="false"><%# Server.HtmlEncode((string)Eval("lookupCategory")) %></asp:LinkButton>
                </ItemTemplate>
            </asp:Repeater>
        </div>
        <asp:HiddenField ID="hfCategoryId" runat="server" />
        <div class="form-inline">
            <asp:TextBox ID="txtCategory" runat="server" CssClass="form-control" placeholder="picklist name" />
            <asp:Button ID="btnSaveCategory" runat="server" Text="Save" CssClass="btn btn-primary" OnClick="btnSaveCategory_Click" CausesValidation="false" />
            <asp:Button ID="btnNewCategory" runat="server" Text="New" CssClass="btn btn-default" OnClick="btnNewCategory_Click" CausesValidation="false" />
        </div>
        <asp:Label ID="lblCategoryResult" runat="server" CssClass="text-info" />
    </ContentTemplate>
</asp:UpdatePanel>
