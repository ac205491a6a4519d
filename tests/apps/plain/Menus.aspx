<%@ Page Language="C#" %>
<%@ Register TagPrefix="ev" Namespace="Evrefen.Web.UI.WebControls" Assembly="Evrefen.Web.UI.WebControls" %>
<html>
<body>
	<form runat="server">
		<ev:Menu ID="First" runat="server" MenuName="MainMenu" />
		<ev:Menu ID="Second" runat="server" MenuName="Second" MenuXMLFileName="Second.xml" PageUrl="/plain" DefaultLink="Start.aspx" />
	</form>
</body>
</html>
