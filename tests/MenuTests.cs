/*
 * Checks the XML menu control across several applications of the site: /plain without permission
 * checks, the root and /ommit with a permission handler, /branches, /recheck, and postbacks. Items
 * are found by their data-name attribute, and an empty match means the item was not written.
 * Postbacks go through Site.PostBack, which resends the page's hidden fields, so what the menu
 * remembered comes back with the next request.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Evrefen.Web.UI.WebControls.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Returns the first anchor whose tag has data-name equal to name, through its closing tag,
        /// or an empty string. Without Singleline, the anchor must sit on one line.
        /// </summary>
        static string Item(string page, string name)
        {
            return Regex.Match(page, "<a [^>]*data-name=\"" + name + "\".*?</a>").Value;
        }

        [Fact]
        public void WithoutForcePermissionTheFileIsTransformedAsItIs()
        {
            string page = Site.Get("/plain/Default.aspx");

            // The stylesheet link, script tag and menu div are matched exactly, including their
            // own quoting and letter case.
            Assert.Contains("<link rel=STYLESHEET type='text/css' href='aspnet_client/css/Menu.css'>", page);
            Assert.Contains("<SCRIPT LANGUAGE='JavaScript' SRC='aspnet_client/js/Menu.js'></SCRIPT>", page);
            Assert.Contains("<div id='divMenu' style='position: absolute;'><ul class=\"menubar\">", page);
            Assert.Contains("title=\"Open a document\"", Item(page, "Open"));
            Assert.Contains("onclick=\"return menuItemClick(this)\">Open</a>", Item(page, "Open"));
            // Hidden is not written at all, while Off is still written, only with class disabled.
            Assert.Equal("", Item(page, "Hidden"));
            Assert.Contains("class=\"disabled\">Off</a>", Item(page, "Off"));
            // With no permission checks, Admin keeps its own tooltip and click handler.
            Assert.Contains("title=\"Administration\"", Item(page, "Admin"));
            Assert.Contains("onclick=", Item(page, "Admin"));
        }

        [Fact]
        public void WithForcePermissionTheHandlerDisablesDeniedAndDropsSkippedItems()
        {
            string page = Site.Get("/Default.aspx");

            string admin = Item(page, "Admin");
            // The handler swaps in its denial tooltip, marks Admin disabled and removes its
            // onclick. Guest is dropped entirely.
            Assert.Contains("title=\"Administrators only\"", admin);
            Assert.Contains("class=\"disabled\">Admin</a>", admin);
            Assert.DoesNotContain("onclick", admin);
            Assert.Equal("", Item(page, "Guest"));
            // The ampersand in the caption is encoded as &amp;.
            Assert.Contains(">R&amp;D</a>", Item(page, "RD"));

            // In the /ommit application, a denied item is dropped instead of disabled.
            string ommitted = Site.Get("/ommit/Default.aspx");
            Assert.Contains(">Open</a>", Item(ommitted, "Open"));
            Assert.Equal("", Item(ommitted, "Admin"));
        }

        [Fact]
        public void ADenialStaysWithItsRequestAndAnItemWithoutToolTipGetsOne()
        {
            string denied = Site.Get("/branches/Permissions.aspx");
            // Both denied items show the handler's message, including one that has no tooltip of
            // its own.
            Assert.Contains("title=\"DENIED_MESSAGE\"", Item(denied, "Admin"));
            Assert.Contains("title=\"DENIED_MESSAGE\"", Item(denied, "Staff"));

            // With admin=1 the same page admits Admin, so a denial from the earlier request does
            // not carry over.
            string admitted = Item(Site.Get("/branches/Permissions.aspx?admin=1"), "Admin");
            Assert.Contains("title=\"Administration\"", admitted);
            Assert.Contains("onclick=", admitted);
        }

        [Fact]
        public void TwoMenusOfOneApplicationRenderTheirOwnFilesAndSettings()
        {
            string page = Site.Get("/plain/Menus.aspx");

            // Each menu on one page renders items from its own file, and gDefaultLink comes from
            // one menu's settings.
            Assert.Contains(">Open</a>", Item(page, "Open"));
            Assert.Contains(">Next</a>", Item(page, "Next"));
            Assert.Contains("var gDefaultLink = 'Start.aspx';", page);
        }

        [Fact]
        public void RecheckingOnPostBackSendsTheFilteredXml()
        {
            string page = Site.Get("/recheck/Default.aspx");

            // Rechecking writes the stylesheet and the filtered data as XML islands. The data
            // keeps only RD and Admin, and Admin carries the denial tooltip and the disabled flag.
            Assert.Contains("<xml id='xslDisplayMenu' onreadystatechange=\"if (typeof(displayMenu) != 'undefined') displayMenu();\" src='aspnet_client/xml/Menu.xsl'/>", page);
            Assert.Contains("<xml id='xmlMenuData'><Menubar><Menu><name>RD</name><caption>R&amp;D</caption></Menu>"
                + "<Menu><name>Admin</name><caption>Admin</caption><toolTip>Administrators only</toolTip><disabled>true</disabled></Menu>"
                + "</Menubar></xml>", page);
        }

        [Fact]
        public void AClickPostsBackAndTheMenuRemembersTheNewItem()
        {
            // The argument uses query-string form: iMenuID, nextMenu, then any extra pairs, which
            // are passed through, as k=v shows.
            string page = Site.PostBack("/Default.aspx", Site.Get("/Default.aspx"), "MainMenu", "iMenuID=A&nextMenu=New&k=v");

            // CurrentMenuItem is empty on the first click because nothing was remembered yet.
            // Afterwards gCurrentMenu is New.
            Assert.Contains("<span id=\"Clicked\">CurrentMenuItem=; NextMenuItem=New; k=v</span>", page);
            Assert.Contains("var gCurrentMenu = 'New';", page);

            // This posts the page just returned, whose hidden fields carry New, so New becomes the
            // current item.
            page = Site.PostBack("/Default.aspx", page, "MainMenu", "iMenuID=X&nextMenu=Open");
            Assert.Contains("<span id=\"Clicked\">CurrentMenuItem=New; NextMenuItem=Open</span>", page);
        }

        [Fact]
        public void TheRenderHookDropsAnItemAndAddsAttributesToAnother()
        {
            // An empty iMenuID with nextMenu=New makes New current, so the render hook can mark
            // its li.
            string page = Site.PostBack("/Default.aspx", Site.Get("/Default.aspx"), "MainMenu", "iMenuID=&nextMenu=New");

            Assert.Equal("", Item(page, "Debug"));
            // \s* allows line breaks between the li and its anchor.
            Assert.Matches("<li class=\"current\">\\s*<a [^>]*data-name=\"New\"", page);
        }

        [Fact]
        public void AnItemThatDoesNotPostBackOpensItsLink()
        {
            string picture = Item(Site.Get("/Default.aspx"), "Picture");

            // data-post="false" makes a click open data-link in the named target instead of
            // posting back. Menu.js does this through window.open.
            Assert.Contains("data-post=\"false\" data-link=\"images/placeholder.png\" data-target=\"Window\"", picture);
            Assert.Contains("window.open(item('link')", Site.Get("/aspnet_client/js/Menu.js"));
        }
    }
}
