/*
 * Renders a list box whose items can be grouped: any item whose Value equals a set marker becomes
 * an optgroup heading, and the plain items after it, up to the next marker, render inside that
 * group. RenderContents hands the item list to a single pass that tracks whether a group is open,
 * writing option tags for plain items and closing and reopening optgroup tags at each marker.
 */
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Evrefen.Web.UI.WebControls
{
    [ToolboxData("<{0}:GroupListBox runat=server></{0}:GroupListBox>")]
    public class GroupListBox : ListBox
    {
        public GroupListBox()
        {
        }

        /// <summary>
        /// The marker Value that turns an item into a group heading. It is kept in ViewState so a
        /// value set in markup or code survives postbacks, and it reads as "optgroup" while unset.
        /// The comparison is exact and case-sensitive, so under the default an item with Value
        /// "OptGroup" renders as an ordinary option.
        /// </summary>
        [Description("用于添加GroupListBox的分组项的ListItem的Value值")]
        [Category("扩展")]
        [Browsable(true)]
        public virtual string OptionGroupValue
        {
            get
            {
                string s = (string)ViewState["OptionGroupValue"];

                return ((s == null) ? "optgroup" : s);
            }

            set
            {
                ViewState["OptionGroupValue"] = value;
            }
        }

      

        protected override void  RenderContents(HtmlTextWriter writer)
        {
            OptionAndGroupRenderContents(writer);
        }

        private void OptionAndGroupRenderContents(HtmlTextWriter writer)
        {
            // Becomes true once any heading has been written. Items before the first heading
            // render outside any group, and each later heading closes the previous group before
            // opening its own. For items A, G1, B, G2, C with G1 and G2 as markers, A stands
            // alone, B sits in group G1 and C sits in group G2.
            bool isOptGroupOpen = false;
            foreach (ListItem li in Items)
            {
                if (li.Value != OptionGroupValue)
                {
                    RenderListItem(li, writer);
                }
                else
                {
                    if (isOptGroupOpen)
                        OptionGroupEndTag(writer);
                    else
                        isOptGroupOpen = true;
                    OptionGroupBeginTag(li, writer);
                }
            }

            // Closes the last group, since no later heading ended it.
            if (isOptGroupOpen)
                OptionGroupEndTag(writer);
        }

        private void RenderListItem(ListItem li, HtmlTextWriter writer)
        {
            writer.WriteBeginTag("option");
            writer.WriteAttribute("value", li.Value, true);
            if (li.Selected)
            {
                writer.WriteAttribute("selected", "selected");
            }
            if (!li.Enabled)
            {
                writer.WriteAttribute("disabled", "disabled");
            }
            foreach (string key in li.Attributes.Keys)
            {
                writer.WriteAttribute(key, li.Attributes[key]);
            }
            writer.Write('>');
            // Option text is HTML-encoded here, and the heading label below is encoded by
            // WriteAttribute.
            HttpUtility.HtmlEncode(li.Text, writer);
            writer.WriteEndTag("option");
            writer.WriteLine();
        }

        private void OptionGroupBeginTag(ListItem li, HtmlTextWriter writer)
        {
            writer.WriteBeginTag("optgroup");
            // The heading's Text becomes the group label; its Value serves only as the marker and
            // is not written.
            writer.WriteAttribute("label", li.Text, true);
            foreach (string key in li.Attributes.Keys)
            {
                writer.WriteAttribute(key, li.Attributes[key]);
            }
            writer.Write('>');
            writer.WriteLine();
        }

        private void OptionGroupEndTag(HtmlTextWriter writer)
        {
            writer.WriteEndTag("optgroup");
            writer.WriteLine();
        }
    }
}
