/*
 * Carries the names of the current and next menu items for a menu click, plus an optional
 * HybridDictionary of extra values. All of these can only be read after construction.
 */
using System;
using System.Collections.Specialized;

namespace Evrefen.Web.UI.WebControls
{
public class MenuItemClickedEventArgs : EventArgs
{

    private string m_CurrentMenuItem = string.Empty;

    private string m_NextMenuItem = string.Empty;

    /// <summary>
    /// Stays null when the two-argument constructor is used, so callers must check it before
    /// reading.
    /// </summary>
    private HybridDictionary m_AdditionalArgs = null;

    public MenuItemClickedEventArgs(string currentMenuItem, string nextMenuItem)
    {
        m_CurrentMenuItem = currentMenuItem;
        m_NextMenuItem = nextMenuItem;
    }

    /// <summary>
    /// Stores the dictionary reference it is given, after the chained constructor has set both
    /// names.
    /// </summary>
    public MenuItemClickedEventArgs(string currentMenuItem, string nextMenuItem, HybridDictionary additionalArgs)
        : this(currentMenuItem, nextMenuItem)
    {
        m_AdditionalArgs=additionalArgs;
    }


    public string CurrentMenuItem
    {
        get{return m_CurrentMenuItem;}
    }

    public string NextMenuItem
    {
        get{return m_NextMenuItem;}
    }

    public HybridDictionary AdditionalArgs
    {
        get{return m_AdditionalArgs;}
    }



}
}
