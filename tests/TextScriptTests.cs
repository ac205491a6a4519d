/*
 * Checks that the numeric text box includes its script file and wires its keypress, drop and focus
 * handlers to regInput.
 */
using Xunit;

namespace Evrefen.Web.UI.WebControls.Tests
{
    public class TextScriptTests
    {
        [Fact]
        public void TheTextBoxCallsRegInputFromTheIncludedScript()
        {
            string page = Site.Get("/Default.aspx");

            Assert.Contains("<script type=\"text/javascript\" src=\"aspnet_client/js/TextScript.js\"></script>", page);
            Assert.Contains("function regInput(field, pattern, text)", Site.Get("/aspnet_client/js/TextScript.js"));
            // There is a tab after "this," in the keypress call, and the pattern allows only
            // digits.
            Assert.Contains("onkeypress=\"return regInput(this,\t/^[0-9]*$/,String.fromCharCode(event.keyCode))\"", page);
            Assert.Contains("ondrop=\"return regInput(this,/^[0-9]*$/,event.dataTransfer.getData(&#39;Text&#39;))\"", page);
            // On focus the input method editor is turned off through imeMode.
            Assert.Contains("onfocus=\"this.style.imeMode=&#39;disabled&#39;\"", page);
        }
    }
}
