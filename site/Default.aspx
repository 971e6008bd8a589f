<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="_Default" ValidateRequest="false" Title="Surgical Notes" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
    <asp:PlaceHolder ID="phSurface" runat="server" />
</asp:Content>
