/*
 * Makes a hyperlink that opens a highslide popup when clicked, using the embedded highslide.css,
 * highslide.js and highslide-html.js resources. ControlType chooses the popup kind. Div shows the
 * element named by DivID as HTML content. Img expands the link's target, with an optional caption
 * element named by CaptionID. OnPreRender runs first: it adds the stylesheet to the page head,
 * registers both scripts and emits a startup script that sets the CSS class on the target element.
 * AddAttributesToRender then writes the matching onclick at render time. Both read the same three
 * properties, so changes to them must be made before prerender.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

[assembly: WebResource("Evrefen.Web.UI.WebControls.highslide.css", "text/css")]
[assembly: WebResource("Evrefen.Web.UI.WebControls.highslide.js", "text/javascript")]
[assembly: WebResource("Evrefen.Web.UI.WebControls.highslide-html.js", "text/javascript")]

namespace Evrefen.Web.UI.WebControls
{
    /// <summary>
    /// ParseChildren(true, "Text") makes the markup between the tags set Text, not child controls.
    /// </summary>
    [ToolboxData("<{0}:HighSlideHyperLink runat=server></{0}:HighSlideHyperLink>")]
    [DefaultProperty("Text"), ParseChildren(true, "Text")]
    public class HighSlideHyperLink : HyperLink
    {

        /// <summary>
        /// Left unset, this holds the enum's zero value, so a new link behaves as Div.
        /// </summary>
        private InputType _controlType;
        /// <summary>
        /// Used both as the contentId in the onclick call and as the element id whose class the
        /// startup script sets.
        /// </summary>
        private string _divID;
        /// <summary>
        /// Browsable(false) only hides this from the designer's property grid; markup can still set
        /// it.
        /// </summary>
        private string _captionID;

        [Description(@"Control类型:
                        Div------Div层,
                        Img------Img图像")]
        public InputType ControlType
        {
            get
            {
                return _controlType;
            }
            set
            {
                _controlType = value;
            }
        }

        [Description("设置或获取弹出ControlType所对的类型Div时的ID号")]
        public string DivID
        {
            get
            {
                return _divID;
            }
            set
            {
                _divID = value;
            }
        }
        [Browsable(false), Description("设置或获取弹出ControlType所对的类型Img时标题的ID号")]
        public string CaptionID
        {
            get
            {
                return _captionID;
            }
            set
            {
                _captionID = value;
            }
        }

        /// <summary>
        /// Div is 0 and Img is 1.
        /// </summary>
        public enum InputType
        {
            Div = 0,
            Img
        }


        /// <summary>
        /// The onclick must go into Attributes before the base call, because that call is what
        /// writes the attributes out. For example, Div with DivID "box" gives onclick "return
        /// hs.htmlExpand(this, { contentId: 'box' } )". Div with an empty DivID adds no onclick.
        /// Img with CaptionID "cap" gives "return hs.expand(this, { captionId: 'cap' } )", and
        /// without it "return hs.expand(this)". Any exception is rethrown as an
        /// ApplicationException whose message is the full ToString text.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            try
            {
                if (ControlType == InputType.Div)
                    if (!string.IsNullOrEmpty(DivID))
                    {
                        regScriptKey("onclick", "return hs.htmlExpand(this, { contentId: '" + DivID + "' } )");
                    }

                if (ControlType == InputType.Img)
                {
                    string ImgCaption = "";
                    if (!string.IsNullOrEmpty(CaptionID)) ImgCaption = ", { captionId: '" + CaptionID + "' } ";
                    regScriptKey("onclick", "return hs.expand(this" + ImgCaption + ")");
                }
                base.AddAttributesToRender(writer);
            }
            catch (Exception Ex)
            {
                throw new ApplicationException(Ex.ToString());
            }
        }


        /// <summary>
        /// Page.Header is null unless the head element has runat="server", and then this throws.
        /// Each call adds another link element to the head.
        /// </summary>
        private void RegisterClientCSSResource(string cssResource)
        {

            if (this.Page.Header != null)
            {
                string cssPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), cssResource);


                HtmlLink cssContainer = new HtmlLink();
                cssContainer.Href = cssPath;
                cssContainer.Attributes.Add("type", "text/css");
                cssContainer.Attributes.Add("rel", "stylesheet");

                this.Page.Header.Controls.Add(cssContainer);
            }
            else
            {
                throw new NotSupportedException("页面没有Header对象");
            }
        }
        /// <summary>
        /// Resources and startup scripts have to be registered before rendering, which is why this
        /// work is done here and not at render time.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            RegisterClientCSSResource("Evrefen.Web.UI.WebControls.highslide.css");
            this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Evrefen.Web.UI.WebControls.highslide.js");

            this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Evrefen.Web.UI.WebControls.highslide-html.js");

            // Each link registers under a key of its own, so every instance sets its element's
            // class. Startup scripts run after the form markup, so the element already exists.
            if (!this.Page.ClientScript.IsStartupScriptRegistered("baseTextScript" + ClientID))
            {
                // No startup script is registered when the matching id is empty, so a link without
                // one gets no class set.
                if (ControlType == InputType.Div)
                {
                    if (!string.IsNullOrEmpty(DivID))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "baseTextScript" + ClientID,
                            @"<script type='text/javascript'>
                            document.getElementById('" + DivID + "').className='highslide-html-content';</script>", false);
                    }
                }
                if (ControlType == InputType.Img)
                {
                    if (!string.IsNullOrEmpty(CaptionID))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "baseTextScript" + ClientID,
                            @"<script type='text/javascript'>
                            document.getElementById('" + CaptionID + "').className='highslide-caption';</script>", false);
                    }
                }
            }

            base.OnPreRender(e);
        }



        /// <summary>
        /// Adds any attribute name and value to the rendered tag, not only event handlers.
        /// </summary>
        public void regScriptKey(string events, string script)
        {
            base.Attributes.Add(events, script);
        }
    }
}
