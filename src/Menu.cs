/*
 * Renders a menu bar from an XML file: a Menubar element whose name attribute matches MenuName
 * supplies settings, and Menu elements under the document root form the tree. On first load the
 * settings go into ViewState. Each render writes a stylesheet link, script variables and a script
 * include, then the menu. With forcePermission set, a clone of the cached XML is filtered item by
 * item through the render and permission events into sbMenu, then either embedded for client-side
 * XSLT or transformed on the server and kept in Session. Otherwise the whole file is transformed
 * once and kept in the application Cache.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Security;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.Xsl;
using System.Net;
using System.Security.Permissions;
using System.Runtime.CompilerServices;

namespace Evrefen.Web.UI.WebControls
{
    public class Menu : System.Web.UI.WebControls.WebControl, IPostBackEventHandler
    {
        /// <summary>
        /// Element name of a menu item. Both the XPath that picks top-level items and the recursion
        /// into sub-items select children by this name.
        /// </summary>
        public const string CONTROL_FOLDER_NAME = "Menu";

        // 默认的XML配置文件名
        private const string DEFAULT_XML_FILE = "Menu.xml";
        // 默认的 桌面Menu XSL文件
        private const string DEFAULT_XSL_FILE = "Menu.xsl";
        // 默认的 桌面Menu Javascript文件
        private const string DEFAULT_JS = "Menu.js";
        // 默认的 桌面Menu CSS样式文件
        private const string DEFAULT_CSS = "Menu.css";

        /// <summary>
        /// Names of item elements that GetMenuXmlElement drops when it copies an item. OnLoad fills
        /// this list with the two permission elements, so the XML built for the browser does not
        /// carry them.
        /// </summary>
        private ArrayList m_SkipElements = new ArrayList();
        /// <summary>
        /// Physical folder that MenuXMLRelPath maps to, set in OnLoad. It prefixes both the XML
        /// file path and the cache keys, so GetMenuXml and GetMenuHtmlKey depend on OnLoad having
        /// run first; until then the value is empty.
        /// </summary>
        private string m_ControlFilesPath = string.Empty;
        private string m_ClientFilesFolder = "aspnet_client";
        private string m_BtnMenuClientID = string.Empty;
        /// <summary>
        /// Buffer shared by the recursive RenderMenuItem and AppendMenuXml. Each
        /// permission-checking render method creates it before walking the items and empties it
        /// after reading the result.
        /// </summary>
        private StringBuilder sbMenu = null;
       

        #region Public Event Handlers
        public event MenuItemClickedHandler MenuItemClickedEvent;
        /// <summary>
        /// Consulted for an item only when that item's forcePermission element is true. The handler
        /// decides skip, authorization and a denial tooltip.
        /// </summary>
        public event MenuItemCheckPermissionHandler MenuItemCheckPermissionEvent;
        /// <summary>
        /// Consulted for every item before the permission check. The handler may skip the item
        /// together with its sub-items, and may supply attribute text that is added to the item's
        /// opening tag.
        /// </summary>
        public event MenuItemRanderHandler MenuItemRanderEvent;
        #endregion

        #region Public Properties
        /// <summary>
        /// Filled by SetMenubarSettings and held in ViewState. Postbacks skip the XML lookup in
        /// OnLoad, so they still have these settings.
        /// </summary>
        public MenuSettingsType MenubarSettings
        {
            get
            {
                if (ViewState["MenubarSettings"] == null)
                    return default(MenuSettingsType);
                else
                    return (MenuSettingsType)ViewState["MenubarSettings"];
            }
            set
            {
                ViewState["MenubarSettings"] = value;
            }
        }
        /// <summary>
        /// Used on first load to pick the Menubar element by its name attribute. The empty default
        /// matches only a Menubar whose name attribute is empty.
        /// </summary>
        public string MenuName
        {
            get
            {
                if (ViewState["MenuName"] == null)
                    return string.Empty;
                else
                    return Convert.ToString(ViewState["MenuName"]);
            }
            set
            {
                ViewState["MenuName"] = value;
            }
        }
        /// <summary>
        /// File name inside the xml subfolder of MenuXMLRelPath. It is part of every cache key and
        /// is also written to the gMenuXMLFileName script variable.
        /// </summary>
        public string MenuXMLFileName
        {
            get
            {
                if (ViewState["XMLFileName"] == null)
                    return DEFAULT_XML_FILE;
                else
                    return Convert.ToString(ViewState["XMLFileName"]);
            }
            set
            {
                ViewState["XMLFileName"] = value;
            }
        }
        /// <summary>
        /// Relative folder that holds the css, js and xml subfolders. OnLoad maps it to a physical
        /// path, while Render writes it unchanged into link, script and xml src attributes.
        /// </summary>
        public string MenuXMLRelPath
        {
            get
            {
                if (ViewState["XmlRelPath"] == null)
                    return m_ClientFilesFolder;
                else
                    return Convert.ToString(ViewState["XmlRelPath"]);
            }
            set
            {
                ViewState["XmlRelPath"] = value;
            }
        }
        public string DefaultLink
        {
            get
            {
                if (ViewState["defaultLink"] == null)
                    return MenubarSettings.defaultLink;
                else
                    return Convert.ToString(ViewState["defaultLink"]);
            }
            set
            {
                ViewState["defaultLink"] = value;
            }
        }
        /// <summary>
        /// Set from NextMenuItem at the end of each handled postback. It therefore holds the item
        /// from the last click, and the click event receives it as the previous item.
        /// </summary>
        public string CurrentMenuItem
        {
            get
            {
                if (ViewState["CurrentMenuItem"] == null)
                    return string.Empty;
                else
                    return Convert.ToString(ViewState["CurrentMenuItem"]);
            }
            set
            {
                ViewState["CurrentMenuItem"] = value;
            }
        }
        public string NextMenuItem
        {
            get
            {
                if (ViewState["NextMenuItem"] == null)
                    return string.Empty;
                else
                    return Convert.ToString(ViewState["NextMenuItem"]);
            }
            set
            {
                ViewState["NextMenuItem"] = value;
            }
        }
        /// <summary>
        /// Prefix for the XSL file's mapped path and for the gPageUrl variable. It is also part of
        /// the HTML cache key, so different prefixes get separate cached menus.
        /// </summary>
        public string PageUrl
        {
            get
            {
                if (ViewState["MenuPageUrl"] == null)
                    return string.Empty;
                else
                    return Convert.ToString(ViewState["MenuPageUrl"]);
            }
            set
            {
                ViewState["MenuPageUrl"] = value;
            }
        }
        #endregion

        #region Event Handlers Caller
        private void OnMenuItemRanderEvent(System.Xml.XmlNode menu,out bool skip,out string attr)
        {
            skip = false;
            attr = string.Empty;

            if (MenuItemRanderEvent != null)
            {
                MenuItemRanderEvent(menu,out skip, out attr);
            }
        }
        /// <summary>
        /// Decides whether an item is shown and, if it is shown but not authorized, edits the node
        /// in place to mark it disabled with a denial tooltip. An item whose forcePermission
        /// element is missing or not true returns at once with skip false and is left unchanged.
        /// For a checked item, a subscribed handler supplies skip, isAuthorized and errorToolTip.
        /// </summary>
        private void OnMenuItemCheckPermissionEvent(System.Xml.XmlNode menu, out bool skip)
        {
            skip = false;

            string permissions, caption, toolTip, forcePermission, disabled;
            permissions = string.Empty; forcePermission = "false"; disabled = "false";
            bool forcePermit = false;
            bool isAuthorized = true;
            string errorToolTip = string.Empty;

            permissions = GetMenuXmlElementValue(menu.SelectSingleNode("permissions"));
            
            forcePermission = GetMenuXmlElementValue(menu.SelectSingleNode("forcePermission"));
            // Only true or false is parsed, with case and surrounding spaces ignored; for example
            // " TRUE " lowers to "true", which bool.Parse accepts. Any other text leaves
            // forcePermit false, which exempts the item from checking.
            if (forcePermission.Trim().ToLower() == "false" || forcePermission.Trim().ToLower() == "true")
                forcePermit = bool.Parse(forcePermission);

            if (!forcePermit)
                return;
            caption = GetMenuXmlElementValue(menu.SelectSingleNode("caption"));
            toolTip = GetMenuXmlElementValue(menu.SelectSingleNode("toolTip"));

            // The node belongs to this render's copy of the cached document, so text written here
            // reaches no other request. disabled is reset to "false" first.
            if (menu.SelectSingleNode("disabled") != null)
                menu.SelectSingleNode("disabled").InnerText = disabled;
            if (MenuItemCheckPermissionEvent != null)
            {
                MenuItemCheckPermissionEvent(menu, permissions, forcePermit, caption, toolTip, out skip, out isAuthorized, out errorToolTip);
            }
            else
            {
                if (forcePermit && permissions.Length > 0)
                {
                        isAuthorized = true;
                }
            }

            // When ommitNotAuthMenus is set, an unauthorized item is dropped rather than rendered
            // disabled.
            if (MenubarSettings.ommitNotAuthMenus && !isAuthorized)
                skip = true;

            // The tooltip for a shown but unauthorized item comes from the handler's errorToolTip
            // if that is non-empty, else from the item's accessDeniedMessage text, else from the
            // fixed DENIED_MESSAGE text. A missing toolTip element is created first, so every
            // branch has a node to write to.
            if (!skip && !isAuthorized)
            {
                if (menu.SelectSingleNode("disabled") != null)
                    menu.SelectSingleNode("disabled").InnerText = "true";

                if (menu.SelectSingleNode("toolTip") == null)
                    menu.AppendChild(menu.OwnerDocument.CreateElement("toolTip"));
                if (errorToolTip.Length > 0)
                    menu.SelectSingleNode("toolTip").InnerText = errorToolTip;
                else
                {
                    if (menu.SelectSingleNode("accessDeniedMessage") != null)
                        menu.SelectSingleNode("toolTip").InnerText = menu.SelectSingleNode("accessDeniedMessage").InnerText;
                    else
                        menu.SelectSingleNode("toolTip").InnerText = "DENIED_MESSAGE"; // Default message
                }
            }
        }
        /// <summary>
        /// CurrentMenuItem still holds the previous click's item here, because RaisePostBackEvent
        /// updates it only after this call.
        /// </summary>
        private void OnMenuItemClickedEvent(HybridDictionary additionalArgs)
        {
            if (MenuItemClickedEvent != null)
            {
                MenuItemClickedEventArgs args = new MenuItemClickedEventArgs(CurrentMenuItem, NextMenuItem, additionalArgs);
                MenuItemClickedEvent(args);
            }
        }
        /// <summary>
        /// Each file is cached under its own path, so every Menu gets the document of its
        /// MenuXMLFileName.
        /// </summary>
        private XmlDocument GetMenuXml()
        {
            // With physical folder F and file Menu.xml, the key is "CacheMenuXmlData" followed by
            // F and Menu.xml. Because F comes from OnLoad, this method must run after OnLoad.
            string cacheKey = "CacheMenuXmlData" + m_ControlFilesPath + MenuXMLFileName;
            XmlDocument xdoc = this.Page.Cache[cacheKey] as XmlDocument;

            if (xdoc == null)
            {
                // 缓存没有发现，从文件中查找
                xdoc = new XmlDocument();
                // With no resolver, loading the file fetches no external DTDs or entities.
                xdoc.XmlResolver = null;

                    // 默认为使用网站根目录(/) 作为相对路径
                    xdoc.Load(m_ControlFilesPath + "\\xml\\" + MenuXMLFileName);

                // 将加载的菜单XML装入缓存
                this.Page.Cache[cacheKey] = xdoc;
            }

            // Callers receive the cached instance itself. The permission paths clone it before
            // editing item nodes, and the Cache path and OnLoad only read it.
            return xdoc;
        }
        #endregion

        #region Event Handlers Override

        /// <summary>
        /// Runs on every request. The skip list and physical path are rebuilt each time because
        /// they are not kept in ViewState, while the XML lookup and settings parse happen only on
        /// the first, non-postback request and then persist through ViewState.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            m_SkipElements.Add("permissions");
            m_SkipElements.Add("forcePermission");

            // 设置Menubar根目录
            m_ControlFilesPath = this.Page.Server.MapPath(MenuXMLRelPath);

            // 只在不回发(Postback)时调用
            if (!this.Page.IsPostBack)
            {
                XmlDocument xdoc = GetMenuXml();

                // 定位所请求的菜单项设置
                string xpath = "//Menubar[@name='$(Name)']";
                // MenuName is inserted between the quotes as given; "Main" yields
                // //Menubar[@name='Main']. An unmatched name gives a null node, and
                // SetMenubarSettings then stores the defaults.
                xpath = xpath.Replace("$(Name)", MenuName);
                XmlNode node = xdoc.DocumentElement.SelectSingleNode(xpath);

                // 从菜单项节点设置 控制属性
                SetMenubarSettings(node);
            }
        }
        /// <summary>
        /// The link, scripts and menu are written after the control's own tag. forcePermission with
        /// recheck rebuilds filtered XML on every render; forcePermission without recheck builds
        /// HTML once per session; otherwise one HTML copy per key is shared by all users through
        /// the Cache.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            base.Render(output);

            // 输出 菜单 HTML
            Attributes["onclick"] = Page.GetPostBackEventReference( this );
            output.Write("<link rel=STYLESHEET type='text/css' href='" + MenuXMLRelPath + "/css/" + MenubarSettings.customCSSFile + "'>" + Environment.NewLine);

            // 输出javascript库
            output.Write("<script language='javascript' for='onload'>");
            output.Write("var gMenuControlID = '" + ClientID + "';");
            // The two item values come from postback data and sit inside single-quoted script
            // strings, so EncodeJsString escapes them.
            output.Write("var gNextMenu = '" + EncodeJsString(NextMenuItem) + "';");
            output.Write("var gCurrentMenu = '" + EncodeJsString(CurrentMenuItem) + "';");
            // 客户端菜单
            // 使用 DefaultLink，未设置时为 xmlmenudefault.defaultLink 默认站点设置
            output.Write("var gDefaultLink = '" + DefaultLink + "';");
            // Booleans are written as lower-case text inside quotes, so client script receives the
            // strings "true" and "false", not boolean values.
            output.Write("var gTriggerPostBack = '" + MenubarSettings.triggerPostBack.ToString().ToLower() + "';");
            output.Write("var gFrameDivHolder = '" + MenubarSettings.frameDivHolderID + "';");
            output.Write("var gCustomOnClick = '" + MenubarSettings.customOnClick + "';");
            output.Write("var gCustomOnClickIsInFrame = '" + MenubarSettings.customOnClickIsInFrame.ToString().ToLower() + "';");
            output.Write("var gCanNavigateIsInFrame = '" + MenubarSettings.canNavigateIsInFrame.ToString().ToLower() + "';");
            output.Write("var gImgUrl = '" + MenubarSettings.imgUrl.ToLower() + "';");
            output.Write("var gMenuXMLFileName = '" + MenuXMLFileName.ToLower() + "';");
            // For PageUrl "App" and MenuXMLRelPath "aspnet_client" this writes
            // 'app/aspnet_client'; an empty PageUrl gives '/aspnet_client'.
            output.Write("var gPageUrl = '" + this.PageUrl.ToLower() + "/" + MenuXMLRelPath.ToLower() + "';");
            output.Write("</script>");
            output.Write("<SCRIPT LANGUAGE='JavaScript' SRC='" + MenuXMLRelPath + "/js/"+MenubarSettings.customJSFile+"'></SCRIPT>" + Environment.NewLine);

            // 呈现菜单权限检查
            if (MenubarSettings.forcePermission)
            {
                // 重新检查菜单权限
                if (MenubarSettings.recheckPermissionsOnPostBack)
                {
                    RenderMenuHtmlReCheckPermission(output);
                }
                else
                {
                    // 使用 session 缓存菜单
                    RenderMenuHtmlCheckPermissionUseSessionCache(output);
                }
            }
            else // 只客户端菜单权限检查
            {
                // 输出 菜单数据
                output.Write("<xml id='xmlMenuData' src='" + MenuXMLRelPath + "/xml/" + MenuXMLFileName + "'/>" + Environment.NewLine);
                // This HTML is built from the unfiltered file, and its key depends only on the
                // folder, XML file, PageUrl and XSL file, so one copy serves every user.
                string menuHtmlKey = GetMenuHtmlKey();

                // 缓存菜单不存在
                if (this.Page.Cache[menuHtmlKey] == null)
                {

                    // 得到菜单XSLT样式文件路径
                    string xsltFilePath = GetXslFilePath();

                    // 装载转换样式
                    XslTransform xslt = new XslTransform();
                    // The resolver loads the stylesheet and any files it imports or includes,
                    // using the default credentials of the running process.
                    XmlUrlResolver xResolver = new XmlUrlResolver();
                    xResolver.Credentials = CredentialCache.DefaultCredentials;
                    xslt.Load(xsltFilePath, xResolver);

                    // 转换菜单XML到HTML，并在divMenu层中呈现菜单
                    StringWriter transformedHtml = new StringWriter(new StringBuilder());
                    // The writer is disposed even if the transform throws; in that case nothing is
                    // cached, the exception propagates, and a later render tries again.
                    try
                    {
                        xslt.Transform(GetMenuXml().CreateNavigator(), null, transformedHtml);
                        this.Page.Cache[menuHtmlKey] = "<div id='divMenu' style='position: absolute;'>" + transformedHtml.ToString() + "</div>";
                    }
                    finally
                    {
                        if (transformedHtml != null)
                            transformedHtml.Dispose();
                    }
                }

                // 呈现菜单HTML控制
                output.Write(this.Page.Cache[menuHtmlKey]);
            }
        }
        #endregion

        /// <summary>
        /// 用指定的栏目，进行XML转换输出HTML
        /// </summary>
        /// <param name="menu"></param>
        protected void RenderMenuItem(XmlNode menu)
        {
            // 菜单项呈现控制
            bool skip = false;
            string attr = string.Empty;

          
            // The render event runs first, and skipping here drops the item and its whole subtree
            // before any permission check.
            OnMenuItemRanderEvent(menu, out skip, out attr);

            // 如果需要则生成菜单
            if (!skip)
            {
                // 总是呈现该菜单节点的根以确保层次一致
                OnMenuItemCheckPermissionEvent(menu, out skip);

                // 客户端呈现菜单
                if (!skip)
                {
                    // The item is rebuilt as text rather than copied: the element name, the
                    // optional attr text, the fixed child list from AppendMenuXml, then its
                    // sub-items, visited depth first in document order.
                    sbMenu.Append("<" + menu.Name);
                    if (attr.Length > 0)
                        sbMenu.Append(" " + attr);
                    sbMenu.Append(">");

                    AppendMenuXml(menu);


                    // 处理子菜单
                    XmlNodeList nodes = menu.SelectNodes(CONTROL_FOLDER_NAME);
                    if (nodes.Count > 0)
                    {
                        foreach (XmlNode folder in nodes)
                            if (folder.Name == CONTROL_FOLDER_NAME)
                                RenderMenuItem(folder);
                    }

                    // 结束菜单
                    sbMenu.Append("</" + menu.Name + ">");
                }
            }
        }
        /// <summary>
        /// Copies a fixed list of child elements in this order. Elements missing from the item and
        /// those in m_SkipElements are left out. Text is copied escaped.
        /// </summary>
        protected void AppendMenuXml(XmlNode menu)
        {
            // 呈现菜单处理程序所必需的所有属性
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("name")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("permissions")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("forcePermission")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("caption")));
            // toolTip and disabled carry any edits the permission check made to this node just
            // before.
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("toolTip")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("disabled")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("visible")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("triggerPostBack")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("link")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("clientOpenTargetType")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("clientFramesDivHolderName")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("clientParamsGetFunction")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("clientWindowType")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("clientWindowAfterCloseEvent")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("clientWindowGetStyleFuncName")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("clientTargetFrameName")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("customOnClick")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("customOnClickIsInFrame")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("canNavigateIsInFrame")));
            sbMenu.Append(GetMenuXmlElement(menu.SelectSingleNode("imgUrl")));
        }
        
        /// <summary>
        /// 在每次回发(Postback)上重新检查菜单权限
        /// </summary>
        /// <param name="output"></param>
        protected void RenderMenuHtmlReCheckPermission(HtmlTextWriter output)
        {

                // 得到菜单XSLT样式文件
                output.Write("<xml id='xslDisplayMenu' onreadystatechange=\"if (typeof(displayMenu) != 'undefined') displayMenu();\" src='" + MenuXMLRelPath + "/xml/" + MenubarSettings.customXSLFile + "'/>" + Environment.NewLine);

                // 生成内嵌 Xml 数据
                output.Write("<xml id='xmlMenuData'>");
                // The permission check edits this clone, so the cached original keeps its unedited
                // text for later requests.
                XmlDocument menuXml = (XmlDocument)GetMenuXml().Clone();

                // 从菜单节点开始呈现菜单项
                string xpath = CONTROL_FOLDER_NAME;
                XmlNodeList nodes = menuXml.DocumentElement.SelectNodes(xpath);

                // The filtered items are wrapped in a Menubar root inside the xml data island, so
                // the island's firstChild is the element the client script transforms.
                output.Write("<Menubar>");
                sbMenu = new StringBuilder();
                foreach (XmlNode folder in nodes) RenderMenuItem(folder);

                output.Write(sbMenu.ToString());
                sbMenu.Remove(0, sbMenu.Length); // 丢弃值
                output.Write("</Menubar>");
                output.Write("</xml>");

                // 输出用于呈现菜单的javascript
                output.Write("<script language='javascript'>" + Environment.NewLine);
                output.Write("function displayMenu(){" + Environment.NewLine);
                output.Write("//alert(document.getElementById('xslDisplayMenu').readyState);" + Environment.NewLine);
                // displayMenu is called from the stylesheet island's onreadystatechange and acts
                // only once that island reports complete. It then transforms the inline data into
                // divMenu, which is written after this script.
                output.Write("if (document.getElementById('xslDisplayMenu').readyState == 'complete')" + Environment.NewLine);
                output.Write("document.getElementById('divMenu').innerHTML = document.getElementById('xmlMenuData').firstChild.transformNode(document.getElementById('xslDisplayMenu'));" + Environment.NewLine);
                output.Write("}" + Environment.NewLine);
                output.Write("</script>");

                output.Write("<div id='divMenu' style='position: absolute;'></div>");

        }
      
        /// <summary>
        /// 检查菜单权限并使用会话缓存呈现菜单
        /// </summary>
        /// <param name="output"></param>
        protected void RenderMenuHtmlCheckPermissionUseSessionCache(HtmlTextWriter output)
        {
            // 输出菜单数据
            output.Write("<xml id='xmlMenuData' src='/" + MenuXMLRelPath + "/xml/" + MenuXMLFileName + "'/>" + Environment.NewLine);
            // This HTML reflects one user's permission results, so it is kept in Session. It is
            // built on the first render in a session and reused for the rest of that session under
            // the same key, so permission changes made meanwhile do not show.
            string menuHtmlKey = GetMenuHtmlKey();

            // 用于存储在会话中的 HTML 不存在
            if (this.Page.Session[menuHtmlKey] == null)
            {
                // 读取XML菜单配置
                XmlDocument menuXml = (XmlDocument)GetMenuXml().Clone();

                // 从菜单根位置开始呈现菜单项
                string xpath = CONTROL_FOLDER_NAME;
                XmlNodeList nodes = menuXml.DocumentElement.SelectNodes(xpath);
                // 适合XSLT样式的装饰菜单
                sbMenu = new StringBuilder();

                // Unlike the inline path, the Menubar wrapper goes into sbMenu itself, so the
                // built string has a single root and can be loaded as a document.
                sbMenu.Append("<Menubar>");
                foreach (XmlNode folder in nodes) RenderMenuItem(folder);

                sbMenu.Append("</Menubar>");


                // 转换为菜单XML为HTML
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                // The built string must be well-formed XML, so item text is copied escaped.
                xmlDoc.LoadXml(sbMenu.ToString());
                sbMenu.Remove(0, sbMenu.Length); // 丢弃值

                // 得到菜单XSLT样式文件
                string xsltFilePath = GetXslFilePath();

                // 装载转换样式
                XslTransform xslt = new XslTransform();
                XmlUrlResolver xResolver = new XmlUrlResolver();
                xResolver.Credentials = CredentialCache.DefaultCredentials;
                xslt.Load(xsltFilePath, xResolver);

                // 转换菜单XML到HTML，并在divMenu层中呈现菜单
                StringWriter transformedHtml = new StringWriter(new StringBuilder());
                try
                {
                    // The transform reads the filtered document, not the cached file. If it
                    // throws, the session entry stays empty and the next render retries.
                    xslt.Transform(xmlDoc.CreateNavigator(), null, transformedHtml);
                    this.Page.Session[menuHtmlKey] = "<div id='divMenu' style='position: absolute;'>" + transformedHtml.ToString() + "</div>";
                }
                finally
                {
                    if (transformedHtml != null)
                        transformedHtml.Dispose();
                }
            }

            // 呈现菜单HTML控制
            output.Write(this.Page.Session[menuHtmlKey]);
    
        }

        // 菜单项单击处理程序
        // -----------------------------------------------------------------------
        public void RaisePostBackEvent(string eventArgument)
        {
            // 菜单项单击处理程序实现
            if (eventArgument.Length > 0)
            {
                // 将菜单点击事件参数转换给HybridDictionary
                string[] nvc = eventArgument.Split("&".ToCharArray());

                string paramValue = string.Empty;
                string[] nameValuePair;
                HybridDictionary dictArgs = new HybridDictionary(5);

                // Pairs are taken by position: the first is ignored, the second's value becomes
                // NextMenuItem and the rest become handler arguments. For
                // "id=3&next=Orders&mode=edit", NextMenuItem is "Orders" and the dictionary holds
                // mode=edit. A piece without exactly one "=", such as "a=b=c", is ignored, and an
                // empty argument leaves both item properties unchanged.
                for (int i = 0; i < nvc.Length; i++)
                {
                    nameValuePair = nvc[i].Split("=".ToCharArray());
                    if (nameValuePair.Length == 2)
                    {
                        // A key repeated among the later pairs makes Add throw, because
                        // HybridDictionary rejects duplicate keys.
                        if (i == 1)                                     // 下一个菜单项对于第2个值 (第1个参数)
                            NextMenuItem = nameValuePair[1];
                        else if (i > 1)                                 // 忽略iMenuID和nextMenu 所有其他参数将被当作菜单参数处理
                            dictArgs.Add(nameValuePair[0], nameValuePair[1]);
                    }
                }

                // Menu Item Clicked  Args
                OnMenuItemClickedEvent(dictArgs);

                // 设置当前菜单
                CurrentMenuItem = NextMenuItem;
            }
        }//

        // -----------------------------------------------------------------------
        private string GetApplicationPath()
        {
            // Port 8080 with appFolder "shop" gives ":8080/shop/"; with neither set the result is
            // "/".
            string srvAppPath = string.Empty;

            if (MenubarSettings.port.Length > 0)
                srvAppPath = ":" + MenubarSettings.port;

            // 使用菜单设置的应用程序文件夹或建立相对URL
            if (MenubarSettings.appFolder.Length > 0)
                srvAppPath = srvAppPath + "/" + MenubarSettings.appFolder + "/";
            else
                srvAppPath += "/";

            return srvAppPath;
        }
        // -----------------------------------------------------------------------
        // 菜单HTML的缓存(Cache 或 Session)键: 按XML文件、PageUrl和XSL文件区分
        private string GetMenuHtmlKey()
        {
            // Both the Cache path and the Session path use this key, but they are separate stores:
            // the Cache holds the unfiltered HTML and each session holds its own filtered HTML.
            return "MenuHtml" + m_ControlFilesPath + MenuXMLFileName + PageUrl + MenubarSettings.customXSLFile;
        }
        // -----------------------------------------------------------------------
        // XSLT样式文件的物理路径, PageUrl 设置时在其后加 "/"
        private string GetXslFilePath()
        {
            // With PageUrl "app", MenuXMLRelPath "aspnet_client" and the default XSL file, this
            // maps app/aspnet_client/xml/Menu.xsl. An empty PageUrl maps
            // aspnet_client/xml/Menu.xsl, which is resolved relative to the current page.
            return this.Page.Server.MapPath(PageUrl + (PageUrl.Length > 0 ? "/" : "") + MenuXMLRelPath + "/xml/" + MenubarSettings.customXSLFile);
        }
        // -----------------------------------------------------------------------
        private void SetMenubarSettings(XmlNode settings)
        {
          
            // Starts from full defaults and overrides a field only when the matching attribute is
            // present on the Menubar element. Both branches store the result through
            // MenubarSettings into ViewState: the defaults alone when no element matched,
            // otherwise the merged values.
            MenuSettingsType menubarSettings;

            // 菜单默认配置设置
            // -------------------------------------------------------------------
            menubarSettings = new MenuSettingsType();
            menubarSettings.customCSSFile = DEFAULT_CSS;
            menubarSettings.customJSFile = DEFAULT_JS;
            menubarSettings.customXSLFile = DEFAULT_XSL_FILE;
            // UniqueID keeps the name distinct per control instance; a name attribute "Main"
            // replaces the "Menu" prefix, giving "Main_" followed by the UniqueID.
            menubarSettings.name = "Menu_" + UniqueID;      // 设置唯一控制名
            menubarSettings.forcePermission = false;
            menubarSettings.ommitNotAuthMenus = false;
            menubarSettings.recheckPermissionsOnPostBack = false;
            menubarSettings.triggerPostBack = true;
            menubarSettings.appFolder = string.Empty;
            menubarSettings.port = "";
            menubarSettings.canNavigateIsInFrame = false;
            menubarSettings.customOnClickIsInFrame = false;
            menubarSettings.customOnClick = string.Empty;
            menubarSettings.imgUrl = string.Empty;
            menubarSettings.frameDivHolderID = "divMenusContent";

            if (settings == null)
            {
                MenubarSettings = menubarSettings;
             
                return; // 菜单对象请求的名字节点并没有发现  使用默认配置控制
              
            }
            else
            {
                XmlNode value = settings.Attributes.GetNamedItem("name");
                if (value != null && value.Value.Length > 0)
                    menubarSettings.name = value.Value + "_" + UniqueID;

                value = settings.Attributes.GetNamedItem("forcePermission");
                // Boolean attributes are parsed only when they are exactly "true" or "false" in
                // lower case. Any other spelling, such as "True", keeps the default.
                if (value != null && (value.Value == "false" || value.Value == "true"))
                    menubarSettings.forcePermission = bool.Parse(value.Value);

                value = settings.Attributes.GetNamedItem("ommitNotAuthMenus");
                if (value != null && (value.Value == "false" || value.Value == "true"))
                    menubarSettings.ommitNotAuthMenus = bool.Parse(value.Value);

                // The XML attribute is defaultPage, but it fills defaultLink, which the
                // DefaultLink property falls back to.
                value = settings.Attributes.GetNamedItem("defaultPage");
                if (value != null)
                    menubarSettings.defaultLink = value.Value;

                value = settings.Attributes.GetNamedItem("customCSSFile");
                if (value != null)
                    menubarSettings.customCSSFile = value.Value;
                value = settings.Attributes.GetNamedItem("customJSFile");
                if (value != null)
                    menubarSettings.customJSFile = value.Value;
                value = settings.Attributes.GetNamedItem("customXSLFile");
                if (value != null)
                    menubarSettings.customXSLFile = value.Value;
                value = settings.Attributes.GetNamedItem("recheckPermissionsOnPostBack");
                if (value != null && (value.Value == "false" || value.Value == "true"))
                    menubarSettings.recheckPermissionsOnPostBack = bool.Parse(value.Value);
                value = settings.Attributes.GetNamedItem("triggerPostBack");
                if (value != null && (value.Value == "false" || value.Value == "true"))
                    menubarSettings.triggerPostBack = bool.Parse(value.Value);
                value = settings.Attributes.GetNamedItem("appFolder");
                if (value != null)
                    menubarSettings.appFolder = value.Value;
                value = settings.Attributes.GetNamedItem("port");
                if (value != null)
                    menubarSettings.port = value.Value;
                value = settings.Attributes.GetNamedItem("frameDivHolderID");
                if (value != null)
                    menubarSettings.frameDivHolderID = value.Value;
                value = settings.Attributes.GetNamedItem("customOnClick");
                if (value != null) // Default is empty string
                    menubarSettings.customOnClick = value.Value;

                value = settings.Attributes.GetNamedItem("customOnClickIsInFrame");
                if (value != null && (value.Value == "false" || value.Value == "true"))
                    menubarSettings.customOnClickIsInFrame = bool.Parse(value.Value);
                value = settings.Attributes.GetNamedItem("canNavigateIsInFrame");
                if (value != null && (value.Value == "false" || value.Value == "true"))
                    menubarSettings.canNavigateIsInFrame = bool.Parse(value.Value);
                value = settings.Attributes.GetNamedItem("imgUrl");
                if (value != null)
                    menubarSettings.imgUrl = value.Value.Trim();

                // 将菜单配置存储到ViewState中
                MenubarSettings=menubarSettings;
            }
        }
        // -----------------------------------------------------------------------
        private static string EncodeJsString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    default:
                        if (c < 0x20 || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
                            sb.AppendFormat("\\u{0:x4}", (int)c);
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
        // -----------------------------------------------------------------------
        private string GetMenuXmlElementValue(XmlNode node)
        {
            // A missing element reads as empty text, so in the permission check forcePermission
            // falls back to false and permissions has length zero.
            if (node == null)
                return string.Empty;
            else
                return node.InnerText;
        }
        // -----------------------------------------------------------------------
        private string GetMenuXmlElement(XmlNode node)
        {
            // Rebuilds an element from its name and text. An element "caption" with text "Orders"
            // gives "<caption>Orders</caption>", its text escaped, and any attributes on it are lost.
            string strformat = "<{0}>{1}</{2}>";
            if (node == null)
                return string.Empty;
            else if (m_SkipElements.Contains(node.Name))
                return string.Empty;
            else
                return string.Format(strformat, node.Name, SecurityElement.Escape(node.InnerText), node.Name);
        }//
       
        
    }
}
