<%@ Page Language="C#" Inherits="AspNetSite.ListPage" %>
<html>
<head><title>Items</title></head>
<body>
<form runat="server">
<asp:Label id="LastItem" runat="server" />
Name <asp:TextBox id="QueryName" runat="server" />
<asp:Button id="QueryButton" Text="Query" runat="server" />
<asp:DataGrid id="ItemGrid" runat="server" />
<asp:DataGrid id="StateGrid" runat="server" />
</form>
</body>
</html>
