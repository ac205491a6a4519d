<%@ Page Language="C#" %>
<%@ Import Namespace="System.Xml" %>
<%@ Import Namespace="Evrefen.Web.UI.WebControls" %>
<%@ Register TagPrefix="ev" Namespace="Evrefen.Web.UI.WebControls" Assembly="Evrefen.Web.UI.WebControls" %>
<!DOCTYPE html>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		MainMenu.MenuItemClickedEvent += MainMenu_Clicked;
		MainMenu.MenuItemCheckPermissionEvent += MainMenu_CheckPermission;
		MainMenu.MenuItemRanderEvent += MainMenu_Rander;
		Digits.Attributes["onkeypress"] = string.Format(TextScript.OnKeyPress, TextScript.Number);
		Digits.Attributes["ondrop"] = string.Format(TextScript.OnDrop, TextScript.Number);
		Digits.Attributes["onfocus"] = TextScript.OnFocusCloseInput;
	}

	void MainMenu_Clicked(MenuItemClickedEventArgs e)
	{
		string text = "CurrentMenuItem=" + e.CurrentMenuItem + "; NextMenuItem=" + e.NextMenuItem;
		foreach (DictionaryEntry arg in e.AdditionalArgs)
			text += "; " + arg.Key + "=" + arg.Value;
		Clicked.Text = Server.HtmlEncode(text);
	}

	// admin 权限被拒绝，guest 菜单项不显示
	void MainMenu_CheckPermission(XmlNode menu, string permissions, bool forcePermissions, string caption,
		string originalToolTip, out bool skip, out bool enable, out string toolTip)
	{
		skip = permissions == "guest";
		enable = permissions != "admin";
		toolTip = string.Empty;
	}

	// Debug 菜单项不显示，当前菜单项加上 class="current"
	void MainMenu_Rander(XmlNode item, out bool skipItem, out string xmlAdditionalAttr)
	{
		string name = item.SelectSingleNode("name").InnerText;
		skipItem = name == "Debug";
		xmlAdditionalAttr = name == MainMenu.CurrentMenuItem ? "class=\"current\"" : string.Empty;
	}
</script>
<html>
<head runat="server">
	<title>Evrefen.Web.UI.WebControls</title>
	<script type="text/javascript" src="aspnet_client/js/TextScript.js"></script>
</head>
<body>
	<form runat="server">
		<div style="height: 2.5em"><ev:Menu ID="MainMenu" runat="server" MenuName="MainMenu" /></div>
		<div>
			<p><asp:Label ID="Clicked" runat="server" /></p>
			<ev:GroupListBox ID="Groups" runat="server" Rows="8">
				<asp:ListItem Value="all">All</asp:ListItem>
				<asp:ListItem Value="optgroup">Fruit</asp:ListItem>
				<asp:ListItem Value="apple">Apple</asp:ListItem>
				<asp:ListItem Value="pear">Pear</asp:ListItem>
				<asp:ListItem Value="optgroup">Vegetables</asp:ListItem>
				<asp:ListItem Value="leek">Leek</asp:ListItem>
				<asp:ListItem Value="bean">Bean</asp:ListItem>
			</ev:GroupListBox>
			<p>
				<ev:HighSlideHyperLink ID="AboutLink" runat="server" ControlType="Div" DivID="about" NavigateUrl="#">About</ev:HighSlideHyperLink>
				<ev:HighSlideHyperLink ID="PictureLink" runat="server" ControlType="Img" CaptionID="caption" NavigateUrl="images/placeholder.png">Picture</ev:HighSlideHyperLink>
			</p>
			<div id="about">A library of ASP.NET WebForms server controls.</div>
			<div id="caption">A blank placeholder picture</div>
			<p>Digits only: <asp:TextBox ID="Digits" runat="server" /></p>
			<p>Right-click the page for the context menu.</p>
		</div>
		<ev:ContextMenu ID="PageMenu" runat="server" />
	</form>
</body>
</html>
