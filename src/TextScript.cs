// 文件名：TextScript.cs
// 文件功能描述：更多的页面脚本
using System;

using System.Web.UI;

using System.Web;

namespace Evrefen.Web.UI.WebControls
{
    /// <summary>
    /// Holds JavaScript regex literals, in slash form, and format strings whose {0} takes one of
    /// those patterns.
    /// </summary>
    public static class TextScript
    {
        /// <summary>
        /// Every pattern uses *, so an empty string also matches. This one accepts only characters
        /// from U+4E00 to U+9FA5.
        /// </summary>
        public static string ChineseLanguage = "/^[\\u4E00-\\u9FA5]*$/";
        public static string Lower = "/^[a-z]*$/";
        public static string Number = "/^[0-9]*$/";
        /// <summary>
        /// Accepts 1 to 4 digits, optionally followed by "-" or "/" and up to 8 more digits, for
        /// example "010-12345678".
        /// </summary>
        public static string Phone = "/^\\d{1,4}([-\\/](\\d{1,8}?)?)?$/";
        public static string IP = "/^\\d{1,3}([.\\/](\\d{1,3}([.\\/](\\d{1,3}([.\\/](\\d{1,3}([.\\/](\\d{1,3}([.\\/](\\d{1,3}?)?)?)?)?)?)?)?)?)?)?$/";
        public static string Upper = "/^[A-Z]*$/";
        //======================
        //输入限制事件

        //输入数字
        public static string OnKeyPress = "return regInput(this,	{0},String.fromCharCode(event.keyCode))";
        //粘贴
        public static string OnPaste = "return regInput(this,{0},window.clipboardData.getData('Text'))";
        //拖拽
        public static string OnDrop = "return regInput(this,{0},event.dataTransfer.getData('Text'))";
        //焦点输入法关闭
        public static string OnFocusCloseInput = "this.style.imeMode='disabled'";
    }
}
