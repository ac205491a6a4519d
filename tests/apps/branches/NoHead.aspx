<%@ Page Language="C#" %>
<%@ Register TagPrefix="ev" Namespace="Evrefen.Web.UI.WebControls" Assembly="Evrefen.Web.UI.WebControls" %>
<html>
<head><title>No head</title></head>
<body>
	<form runat="server">
		<ev:HighSlideHyperLink ID="Link" runat="server" ControlType="Div" DivID="content">Link</ev:HighSlideHyperLink>
	</form>
</body>
</html>
