/*
 * Holds one menu bar's settings as a plain value type. Most field names match the attribute
 * strings in MenuConstsNames.
 */
using System;
using System.Web.UI;

namespace Evrefen.Web.UI.WebControls
{
    /// <summary>
    /// Marked serializable so the whole struct can be persisted. Being a struct, assigning it
    /// copies every field, and a default instance has null strings and false flags.
    /// </summary>
    [Serializable()]
    public struct MenuSettingsType
    {
        public string name;
        public bool forcePermission;
        public bool ommitNotAuthMenus;
        public string defaultLink;
        public string customCSSFile;
        public string customJSFile;
        public string customXSLFile;
        public bool recheckPermissionsOnPostBack;
        public bool triggerPostBack;
        public string appFolder;
        public string port;

        public string frameDivHolderID;
        public string customOnClick;
        public bool customOnClickIsInFrame;
        public bool canNavigateIsInFrame;
        public string imgUrl;
    }
}
