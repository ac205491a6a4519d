/*
 * Fetches pages from the running site and checks how the grouped list box writes its select
 * element. Heading items become optgroup elements wrapped around the items that follow them.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Evrefen.Web.UI.WebControls.Tests
{
    public class GroupListBoxTests
    {
        /// <summary>
        /// Takes the first select whose name equals id, through its first closing tag. Singleline
        /// lets the lazy .*? cross line breaks, and an empty string comes back when there is no
        /// match.
        /// </summary>
        static string Select(string page, string id)
        {
            return Regex.Match(page, "<select name=\"" + id + "\".*?</select>", RegexOptions.Singleline).Value;
        }

        [Fact]
        public void HeadingsBecomeOptionGroupsOverTheItemsAfterThem()
        {
            // Whitespace is stripped so indentation does not matter, which is why the expected
            // markup reads optionvalue and optgrouplabel.
            string list = Regex.Replace(Select(Site.Get("/Default.aspx"), "Groups"), "\\s+", "");

            // All, which comes before the first heading, stays outside any group. Each group
            // closes before the next heading or at the end of the select.
            Assert.Contains("<optionvalue=\"all\">All</option><optgrouplabel=\"Fruit\">"
                + "<optionvalue=\"apple\">Apple</option><optionvalue=\"pear\">Pear</option></optgroup>"
                + "<optgrouplabel=\"Vegetables\"><optionvalue=\"leek\">Leek</option><optionvalue=\"bean\">Bean</option></optgroup></select>", list);
        }

        [Fact]
        public void NoHeadingWritesNoGroupAndASetOptionGroupValueIsTheMarker()
        {
            string page = Site.Get("/branches/Branches.aspx");

            Assert.DoesNotContain("optgroup", Select(page, "NoHeading"));
            string marked = Select(page, "Marked");
            // Quotes are encoded in labels and values. In this list the plain value optgroup stays
            // an ordinary option, because another value is set as the heading marker.
            Assert.Contains("<optgroup label=\"The &quot;heading&quot;\">", marked);
            Assert.Contains("<option value=\"optgroup\">Not a heading</option>", marked);
            Assert.Contains("<option value=\"say &quot;hi&quot;\">Quoted</option>", marked);
        }
    }
}
