/*
 * Lists the formats a text value can be classified as.
 */
namespace Evrefen.Web.UI.WebControls
{
    using System;
    using System.Web;

    public enum TextType { String, Upper, Lower, Number, FormatNumber, Date, ChineseLanguage, IP, Phone };
}
