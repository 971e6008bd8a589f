<%@ Control Language="C#" AutoEventWireup="true" Inherits="controls_admin_imageUpload" %>
<div class="form-group">
    <asp:FileUpload ID="fuImage" runat="server" accept="image/*" />
</div>
<asp:Button ID="btnUploadImage" runat="server" Text="Upload" CssClass="btn btn-primary" OnClick="btnUploadImage_Click" CausesValidation="false" />
<asp:Label ID="lblImageResult" runat="server" CssClass="text-info" />
