/*
 * Declares the click callback type, plus enums for the client window kind and for where a clicked
 * item opens.
 */
namespace Evrefen.Web.UI.WebControls
{
    public delegate void MenuItemClickedHandler(MenuItemClickedEventArgs e);

    public enum ClientWindow
    {
        Window,
        DialogWindow,
    }

    public enum MenuOpenTarget
    {
        PostBack,
        Window,
        Frames
    }
}
