/*
 * Collects the string names a menu control uses around its XML definition: attribute and element
 * names for menu bars and items, view-state keys, cache and session keys, and XPath queries. All
 * members are compile-time constants in a struct with no fields, so code refers to them as
 * MenuConstsNames.X and the values are inlined at each use site. The queries find a Menubar
 * element by its name attribute and then walk its Menu children, with the name inserted through a
 * placeholder token.
 */
namespace Evrefen.Web.UI.WebControls
{
    public struct MenuConstsNames
    {
        // Attributes

        // Menubar
        public const string  ATT_MENU_NAME                          = "name";
        public const string  ATT_PERMISSIONS                        = "permissions";
        public const string  ATT_FORCE_PERMISSION                   = "forcePermission";
        public const string ATT_OMMIT_NOT_AUTH_ITEMS                = "ommitNotAuthMenus";
        /// <summary>
        /// The attribute is spelled defaultPage, while the MenuSettingsType field and the
        /// view-state key are both spelled defaultLink.
        /// </summary>
        public const string  ATT_DEFAULT_PAGE                       = "defaultPage";
        public const string  ATT_CUSTOM_CSS                         = "customCSSFile";
        public const string  ATT_CUSTOM_JS                          = "customJSFile";
        public const string  ATT_CUSTOM_XSL                         = "customXSLFile";
        public const string  ATT_RECHECK_PERMISSION_ON_POSTBACK     = "recheckPermissionsOnPostBack";
        public const string  ATT_DO_POST_BACK                       = "triggerPostBack";
        public const string  ATT_APP_FOLDER                         = "appFolder";
        public const string  ATT_APP_PORT                           = "port";
        public const string  ATT_FRAMES_DIV_ID                      = "frameDivHolderID";
        public const string  ATT_CUSTOM_ON_CLICK                    = "customOnClick";
        public const string  ATT_CUSTOM_ON_CLICK_IN_FRAME           = "customOnClickIsInFrame";
        public const string  ATT_CAN_NAVIGATE_IN_FARME              = "canNavigateIsInFrame";
        public const string  ATT_IMGURL                             = "imgUrl";

        // Element names:

        // Menubar
        public const string  EL_MENU                                = "Menu";
        /// <summary>
        /// Several element names repeat attribute values above, such as name, permissions,
        /// forcePermission, triggerPostBack, customOnClick, customOnClickIsInFrame,
        /// canNavigateIsInFrame and imgUrl. Each pair is still two separate constants, so editing
        /// one leaves the other unchanged.
        /// </summary>
        public const string  EL_NAME                                = "name";
        public const string  EL_PERMISSIONS                         = "permissions";
        public const string EL_FORCE_PERMISSIONS                    = "forcePermission";
        public const string  EL_CAPTION                             = "caption";
        public const string  EL_TOOL_TIP                            = "toolTip";
        public const string  EL_DISABLED                            = "disabled";
        public const string  EL_ACCESS_DENIED_MESSAGE               = "accessDeniedMessage";
        public const string  EL_VISIBLE                             = "visible";
        public const string  EL_TRIGGET_POSTBACK                    = "triggerPostBack";
        public const string  EL_LINK                                = "link";
        public const string  EL_CLIENT_OPEN_TARGET_TYPE             = "clientOpenTargetType";
        public const string  EL_CLIENT_FRAMES_DIV_ID                = "clientFramesDivHolderName";
        public const string  EL_CLIENT_PARAMS_GET_FN                = "clientParamsGetFunction";
        public const string  EL_CLIENT_WINDOW_TYPE                  = "clientWindowType";
        public const string  EL_CLIENT_AFTER_WIN_CLOSE_FN           = "clientWindowAfterCloseEvent";
        public const string  EL_CLIENT_GET_WIN_STYLE_FN             = "clientWindowGetStyleFuncName";
        public const string  EL_CLIENT_TAGET_FRAME_NAME             = "clientTargetFrameName";
        public const string  EL_CLIENT_CUSTOM_CLICK_FN              = "customOnClick";
        public const string  EL_CLIENT_CUSTOM_CLICK_IN_FRAME        = "customOnClickIsInFrame";
        public const string  EL_CLIENT_CAN_NAV_IN_FRAME             = "canNavigateIsInFrame";
        public const string  EL_CLIENT_IMGURL                       = "imgUrl";

        // Viewstate member names:
        public const string VIEWSTATE_XML_MENU_NAME                 = "MenuName";
        public const string VIEWSTATE_XML_DIR                       = "DIR";
        public const string  VIEWSTATE_XML_APP_FOLDER               = "ApplicationFolder";
        public const string  VIEWSTATE_XML_WEB_POTR                 = "WebPort";
        public const string  VIEWSTATE_XML_FILE_NAME                = "XMLFileName";
        public const string  VIEWSTATE_XML_REL_PATH                 = "XmlRelPath";
        public const string  VIEWSTATE_XSL_FILE_NAME                = "XSLFileName";
        public const string  VIEWSTATE_DEFAULT_LINK                 = "defaultLink";
        public const string  VIEWSTATE_FORCE_PERMISSION             = "ForcePermission";
        public const string VIEWSTATE_USE_HTML_MENU_CACHE           = "HtmlMenuCache";
        public const string  VIEWSTATE_CURRENT_MENU_ITEM            = "CurrentMenuItem";
        public const string  VIEWSTATE_NEXT_MENU_ITEM               = "NextMenuItem";

        // Cache: Caceh Keys
        public const string   CACHE_MENU_XML_DATA                   = "CacheMenuXmlData";
        /// <summary>
        /// SESSION_MENU_HTML is defined from this constant, so the cache entry and the session
        /// entry share the key string MenuHtml. Changing this value changes both keys.
        /// </summary>
        public const string   CACHE_MENU_HTML                       = "MenuHtml";

        // Session: Caceh Keys
        public const string   SESSION_MENU_HTML                     = CACHE_MENU_HTML;

        // XPath Queries
        public const string   XML_QUERY_MENU_BAR_ROOT               = "//Menubar[@name='$(Name)']";

        public const string   XML_QUERY_REPLACE_NAME                = "$(Name)";

        // Query for getting the root menu items inside a menu bar by menubar name
        // Applies to a whole Menu document
        public const string   XML_QUERY_MENU_BAR_ITEMS            = "/Menubar[@name='$(Name)']/Menu";

        // Query for finding all child menu items
        // Applies to a context node
        public const string   XML_QUERY_MENU_CHILDS_ITEMS         = "Menu";
    }
}
