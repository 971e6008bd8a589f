<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Pages" %>
<!DOCTYPE html>
<html>
<head><title>Pages</title><link rel="stylesheet" href="/lib/bootstrap/css/bootstrap.min.css" /></head>
<body>
    <div class="container">
        <h3><asp:Literal ID="litPage" runat="server" /></h3>
        <p>What the surgical notes handed over in the session:</p>
        <table class="table table-condensed"><asp:Literal ID="litSession" runat="server" /></table>
        <p><a href="/">Back to the surgical notes</a></p>
    </div>
</body>
</html>
