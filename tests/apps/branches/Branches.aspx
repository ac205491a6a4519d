<%@ Page Language="C#" %>
<%@ Register TagPrefix="ev" Namespace="Evrefen.Web.UI.WebControls" Assembly="Evrefen.Web.UI.WebControls" %>
<html>
<head runat="server"><title>Branches</title></head>
<body>
	<form runat="server">
		<ev:HighSlideHyperLink ID="NoDiv" runat="server" ControlType="Div" NavigateUrl="#">No div</ev:HighSlideHyperLink>
		<ev:HighSlideHyperLink ID="NoCaption" runat="server" ControlType="Img" NavigateUrl="images/placeholder.png">No caption</ev:HighSlideHyperLink>
		<ev:GroupListBox ID="NoHeading" runat="server">
			<asp:ListItem Value="a">A</asp:ListItem>
			<asp:ListItem Value="b">B</asp:ListItem>
		</ev:GroupListBox>
		<ev:GroupListBox ID="Marked" runat="server" OptionGroupValue="-">
			<asp:ListItem Value="-">The "heading"</asp:ListItem>
			<asp:ListItem Value="optgroup">Not a heading</asp:ListItem>
			<asp:ListItem Value='say "hi"'>Quoted</asp:ListItem>
		</ev:GroupListBox>
		<ev:ContextMenu ID="Childless" runat="server" XmlFileFullPathName="menu/xml/childless.xml" />
	</form>
</body>
</html>
