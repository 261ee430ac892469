<%@ Page Language="C#" Inherits="AspNetSite.LoginPage" %>
<html>
<head><title>Login</title></head>
<body>
<form runat="server">
User <asp:TextBox id="UserCode" runat="server" />
Password <asp:TextBox id="Password" TextMode="Password" runat="server" />
<asp:Button id="LoginButton" Text="Login" OnClick="LoginButton_Click" runat="server" />
</form>
</body>
</html>
