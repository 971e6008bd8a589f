<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_admin_surfaceGrids" %>
<asp:UpdatePanel ID="upGridOptions" runat="server" UpdateMode="Conditional">
    <ContentTemplate>
        <div class="form-group">
            <label>Rows per page</label>
            <asp:DropDownList ID="ddPagingCount" runat="server" CssClass="form-control">
                <asp:ListItem Value="10" /><asp:ListItem Value="25" /><asp:ListItem Value="50" /><asp:ListItem Value="100" />
            </asp:DropDownList>
        </div>
        <div class="form-group">
            <label>Edit type</label>
            <asp:DropDownList ID="ddGridEditType" runat="server" CssClass="form-control" />
        </div>
        <div class="form-group">
            <asp:CheckBox ID="chkAllowEdit" runat="server" Text=" edit" />
            <asp:CheckBox ID="chkAllowView" runat="server" Text=" view" />
            <asp:CheckBox ID="chkAllowRemove" runat="server" Text=" remove" />
            <asp:CheckBox ID="chkAllowClone" runat="server" Text=" clone" />
            <asp:CheckBox ID="chkAllowFilter" runat="server" Text=" filter" />
        </div>
        <div class="form-group">
            <asp:CheckBox ID="chkShowAggregate" runat="server" Text=" show totals and averages for" />
            <asp:CheckBoxList ID="cblAggregates" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal" />
        </div>
        <asp:Button ID="btnSaveGridOptions" runat="server" Text="Save" CssClass="btn btn-primary" OnClick="btnSaveGridOptions_Click" CausesValidation="false" />
        <asp:Label ID="lblGridResult" runat="server" CssClass="text-info" />
    </ContentTemplate>
</asp:UpdatePanel>
