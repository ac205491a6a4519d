/*
 * Defines the callback signature for deciding a menu item's access. It receives the item's node,
 * permission string, force flag, caption and original tooltip, and hands back through out
 * parameters whether to skip the item, whether to enable it, and what tooltip to show.
 */
using System.Xml;

namespace Evrefen.Web.UI.WebControls
{
    /// <summary>
    /// C# requires every handler to assign skip, enable and toolTip before returning.
    /// </summary>
    public delegate void MenuItemCheckPermissionHandler(XmlNode menu,
                                                        string permissions,
                                                        bool forcePermissions,
                                                        string caption,
                                                        string originalToolTip,
                                                        out bool skip,
                                                        out bool enable,
                                                        out string toolTip);
}
