<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_admin_surfaceLookups" %>
<asp:UpdatePanel ID="upLookups" runat="server" UpdateMode="Conditional">
    <ContentTemplate>
        <div class="form-group">
            <label>Picklist</label>
            <asp:DropDownList ID="ddLookupCategories" runat="server" CssClass="form-control" AutoPostBack="true" OnSelectedIndexChanged="ddLookupCategories_SelectedIndexChanged" />
        </div>
        <table class="table table-condensed">
            <tr><th>Display</th><th>Code</th><th></th></tr>
            <asp:Repeater ID="rptLookups" runat="server" OnItemCommand="rptLookups_ItemCommand">
                <ItemTemplate>
                    <tr>
                        <td><%# Server.HtmlEncode((string)Eval("display")) %></td>
                        <td><%# Server.HtmlEncode((string)Eval("customCode")) %></td>
                        <td class="text-right">
                            <asp:LinkButton ID="lnkEditLookup" runat="server" CommandName="edit" CommandArgument='<%# Eval("recId") %>' CausesValidation="false">edit</asp:LinkButton> |
                            <asp:LinkButton ID="lnkRemoveLookup" runat="server" CommandName="remove" CommandArgument='<%# Eval("recId") %>' CausesValidation="false" CssClass="text-danger" OnClientClick="return confirm('Remove this item?');">remove</asp:LinkButton>
                        </td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <asp:HiddenField ID="hfLookupId" runat="server" />
        <div class="form-inline">
            <asp:TextBox ID="txtLookupDisplay" runat="server" CssClass="form-control" placeholder="display" />
            <asp:TextBox ID="txtLookupCode" runat="server" CssClass="form-control" placeholder="code" />
            <asp:Button ID="btnSaveLookup" runat="server" Text="Save" CssClass="btn btn-primary" OnClick="btnSaveLookup_Click" CausesValidation="false" />
            <asp:Button ID="btnNewLookup" runat="server" Text="New" CssClass="btn btn-default" OnClick="btnNewLookup_Click" CausesValidation="false" />
        </div>
        <asp:Label ID="lblLookupResult" runat="server" CssClass="text-info" />
    </ContentTemplate>
</asp:UpdatePanel>
