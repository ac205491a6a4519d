/*
 * Checks, over HTTP, the context menu script that the example site writes from its data file. Each
 * parent row becomes one menuname block, with the main menu first, then each submenu in
 * depth-first order, and drawMenus last.
 */
using System;
using Xunit;

namespace Evrefen.Web.UI.WebControls.Tests
{
    public class ContextMenuTests
    {
        [Fact]
        public void TheDataFileBecomesTheMenuScriptWithSubMenusDepthFirst()
        {
            string page = Site.Get("/Default.aspx");

            Assert.Contains("<script type=\"text/javascript\" src=\"menu/js/contextmenu.js\"></script>", page);
            // The contextMenu block holds the top-level rows. The Pictures row points to submenu 2
            // through showmenu=2, and the separatorsize row stands for a divider.
            string main = "with(milonic=new menuname(\"contextMenu\")){\r\nmargin=3;\r\nstyle=contextStyle;\r\ntop=\"offset=2\";\r\n"
                + "aI(\"text=Home;url=Default.aspx;\");\r\naI(\"showmenu=2;text=Pictures;\");\r\naI(\"separatorsize=1;\");\r\n"
                + "aI(\"text=Reload;url=Default.aspx?reload=1;\");\r\n}\r\n";
            // Submenu 2 has its own itemwidth, margin and overflow settings. Its More row points
            // on to submenu 6, so with depth-first order, 6 follows 2 directly.
            string pictures = "with(milonic=new menuname(\"2\")){\r\nitemwidth=160;\r\nmargin=4;\r\noverflow=\"scroll\";\r\nstyle=contextStyle;\r\n"
                + "aI(\"text=Placeholder;url=images/placeholder.png;\");\r\naI(\"showmenu=6;text=More;\");\r\n}\r\n";
            string more = "with(milonic=new menuname(\"6\")){\r\nitemwidth=127;\r\nmargin=3;\r\noverflow=\"scroll\";\r\nstyle=contextStyle;\r\n"
                + "aI(\"text=Placeholder again;url=images/placeholder.png?again;\");\r\n}\r\n";
            // Joining the three blocks pins their order and checks that nothing is written between
            // them or before drawMenus.
            Assert.Contains(main + pictures + more + "drawMenus();\r\n</script>", page);
        }

        [Fact]
        public void ARowWithShowmenuAndNoChildRowsWritesNoSubMenu()
        {
            string page = Site.Get("/branches/Branches.aspx");

            // A showmenu row whose number has no child rows still gets its item line, and the menu
            // closes straight into drawMenus.
            Assert.Contains("aI(\"showmenu=1;text=Lonely;\");\r\n}\r\ndrawMenus();", page);
            Assert.DoesNotContain("new menuname(\"1\")", page);
        }
    }
}
