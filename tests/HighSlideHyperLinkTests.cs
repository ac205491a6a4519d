/*
 * Checks the popup hyperlink over HTTP. Its two modes write different onclick calls, to
 * hs.htmlExpand or hs.expand. It registers startup code that gives the popup elements hiding CSS
 * classes, and it adds a stylesheet and two WebResource.axd scripts. A page without a server-side
 * head makes the control fail.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Evrefen.Web.UI.WebControls.Tests
{
    public class HighSlideHyperLinkTests
    {
        [Fact]
        public void BothModesOpenTheirPopupWithTheirElementsHidden()
        {
            string page = Site.Get("/Default.aspx");

            // Single quotes inside onclick come out encoded as &#39;. The picture mode also keeps
            // the image URL in href.
            Assert.Contains("<a id=\"AboutLink\" onclick=\"return hs.htmlExpand(this, { contentId: &#39;about&#39; } )\"", page);
            Assert.Contains("<a id=\"PictureLink\" onclick=\"return hs.expand(this, { captionId: &#39;caption&#39; } )\" href=\"images/placeholder.png\"", page);
            Assert.Contains("document.getElementById('about').className='highslide-html-content';", page);
            Assert.Contains("document.getElementById('caption').className='highslide-caption';", page);

            // The stylesheet link is searched for only inside head. Its href is HTML-decoded
            // because the resource query string is written with &amp;.
            string head = Regex.Match(page, "<head>.*</head>", RegexOptions.Singleline).Value;
            string css = Regex.Match(head, "<link href=\"([^\"]+)\" type=\"text/css\" rel=\"stylesheet\"").Groups[1].Value;
            Assert.Contains("hides the popups' content", Site.Get(WebUtility.HtmlDecode(css)));
            // The WebResource.axd scripts are taken in page order: the expand script must come
            // first and htmlExpand second.
            MatchCollection scripts = Regex.Matches(page, "<script src=\"(/WebResource.axd[^\"]+)\"");
            Assert.Contains("hs.expand(anchor, options)", Site.Get(scripts[0].Groups[1].Value));
            Assert.Contains("hs.htmlExpand = function", Site.Get(scripts[1].Groups[1].Value));
        }

        [Fact]
        public void WithoutDivIdOrCaptionIdTheLinkWritesNoOptions()
        {
            string page = Site.Get("/branches/Branches.aspx");

            // With no div id the anchor gets no onclick at all. With no caption id, hs.expand is
            // called without an options object.
            Assert.Contains("<a id=\"NoDiv\" href=\"#\">", page);
            Assert.Contains("<a id=\"NoCaption\" onclick=\"return hs.expand(this)\"", page);
        }

        [Fact]
        public void APageWithoutAServerHeadGetsNotSupportedException()
        {
            // Uses the overload that reports the status, because the plain Get throws on anything
            // but 200.
            string body = Site.Get("/branches/NoHead.aspx", out HttpStatusCode status);

            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.Contains("NotSupportedException", body);
            // The error page must name the exception type and carry the control's own message
            // text.
            Assert.Contains("页面没有Header对象", body);
        }
    }
}
