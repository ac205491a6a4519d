/*
 * Declares a per-item render callback that returns a skip flag and extra attribute text, plus an
 * enum separating menus from items.
 */
using System.Xml;

namespace Evrefen.Web.UI.WebControls
{
    public delegate void MenuItemRanderHandler(XmlNode item,
                                              out bool skipItem,
                                              out string xmlAdditionalAttr);

    public enum MenuItem
    {
        Menu,
        Item,
    }
}
