<%@ Page Language="C#" Inherits="AspNetSite.ItemPage" %>
<%@ Register TagPrefix="site" Namespace="AspNetSite" Assembly="AspNetSite" %>
<html>
<head><title>Item</title></head>
<body>
<form runat="server">
<input type="hidden" id="StateValue" runat="server" />
ID <input type="text" id="ItemID" Save="" Delete="" runat="server" />
Name <input type="text" id="Name" IsString="" Save="" runat="server" />
Qty <input type="text" id="Qty" Save="" runat="server" />
Price <input type="text" id="Price" Save="" runat="server" />
Amount <input type="text" id="Amount" Save="" Formula="{Qty}*{Price}" Check="{Amount}>1000" CheckDesc="The amount may not exceed 1000." runat="server" />
<site:SiteButton id="SaveButton" Text="Save" InterfaceName="ex_spItemSave" NeedSubmitCheck="true" runat="server" />
<site:SiteButton id="DeleteButton" Text="Delete" InterfaceName="ex_spItemDelete" FunctionID="ITEM_DEL" StateValues="Open|!Draft" runat="server" />
</form>
</body>
</html>
