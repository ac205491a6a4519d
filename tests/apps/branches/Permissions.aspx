<%@ Page Language="C#" %>
<%@ Import Namespace="System.Xml" %>
<%@ Register TagPrefix="ev" Namespace="Evrefen.Web.UI.WebControls" Assembly="Evrefen.Web.UI.WebControls" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		Permitted.MenuItemCheckPermissionEvent += Permitted_CheckPermission;
	}

	// 只有带 admin 参数的请求有权限
	void Permitted_CheckPermission(XmlNode menu, string permissions, bool forcePermissions, string caption,
		string originalToolTip, out bool skip, out bool enable, out string toolTip)
	{
		skip = false;
		enable = Request.QueryString["admin"] != null;
		toolTip = string.Empty;
	}
</script>
<html>
<body>
	<form runat="server">
		<ev:Menu ID="Permitted" runat="server" MenuName="MainMenu" PageUrl="/branches" />
	</form>
</body>
</html>
