/*
 * Emits a client-side context menu script built from an XML file, and supplies two design-time
 * string converters. ContextMenu keeps three paths in ViewState, each with a default. Render
 * writes a script include, a style block, then the top-level menu from rows whose parentid is 0.
 * It then writes the submenu blocks that LoadSubMenuItem gathers recursively, and finally calls
 * drawMenus(). The converters give a property grid a dropdown: one offers a fixed pair of strings,
 * the other the ClientIDs of certain page controls, and both accept free typing.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Text;
using System.Data;

namespace Evrefen.Web.UI.WebControls
{
	/// <summary>
	/// ContextMenu 的摘要描述。
	/// </summary>
	[
	ToolboxData("<{0}:ContextMenu runat=server></{0}:ContextMenu>")
	]
	[DefaultProperty("ScriptPath")]
	public class ContextMenu : WebControl
	{
		public ContextMenu()
		{
		}


		[Description("Javascript脚本文件所在目录.")]
		[DefaultValue("menu/js")]
		public string ScriptPath
		{
			get
			{
				// ViewState returns null when the property was never set, so the getter falls back
				// to the default; a value that is set persists across postbacks with the control's
				// view state.
				object path = ViewState["ContextMenuScriptPath"];
				return ((path == null) ? "menu/js" : ((string)path));
			}
			set
			{
				ViewState["ContextMenuScriptPath"] = value;
			}
		}

		[
		Bindable(true), 
			Category("Appearance"), 
			DefaultValue("menu/images")
		]
		public string ImageUrl 
		{
			get 
			{
				// The value is used as a URL prefix: Render appends "/" and a file name, so
				// "menu/images" with an imgurl of "sub.gif" gives "menu/images/sub.gif".
				if(base.ViewState["ContextMenuimageurl"]!=null) 
				{
					return (string) base.ViewState["ContextMenuimageurl"];
				}
				else 
				{
					return "menu/images";
				}
			}
			set 
			{
				base.ViewState["ContextMenuimageurl"] = value; 
			}
		}

		[Description("Javascript脚本文件所在目录.")]
		[DefaultValue("menu/xml/contextmenu.xml")]
		public string XmlFileFullPathName
		{
			get
			{
				// The path is resolved with Server.MapPath in Render, so it must name a file,
				// relative to the application, that DataSet.ReadXml can read.
				object path = ViewState["ContextMenuXmlFileFullPathName"];
				return ((path == null) ? "menu/xml/contextmenu.xml" : ((string)path));
			}
			set
			{
				ViewState["ContextMenuXmlFileFullPathName"] = value;
			}
		}

        protected override void Render(HtmlTextWriter output)
        {
            // The include comes before the inline block because that block calls mm_style,
            // menuname, aI and drawMenus, which it expects contextmenu.js to define.
            output.Write("<script type=\"text/javascript\" src=\"" + ScriptPath + "/contextmenu.js\"></script>\r\n");
            output.Write("<script type=\"text/javascript\">\r\n");
            output.Write("fixMozillaZIndex=true;\r\n");//Decreases Z-Index of Calendar Layers
            output.Write("_menuCloseDelay=500;\r\n"); //Menu Close Delay in ms
            output.Write("_menuOpenDelay=150;\r\n"); //Menu Open Delay in ms
            output.Write("_subOffsetTop=2;\r\n"); //Sub Menu Top Offset
            output.Write("_subOffsetLeft=-2;\r\n"); //Sub Menu Left Offset
            // Every menu block below sets style=contextStyle, so this style object must be created
            // before any menuname block.
            output.Write("with(contextStyle=new mm_style())\r\n");
            output.Write("{\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t bordercolor=\"#999999\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t borderstyle=\"solid\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t borderwidth=1;\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t fontfamily=\"arial, verdana, tahoma\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t fontsize=\"75%\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t fontstyle=\"normal\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t headerbgcolor=\"#4F8EB6\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t headerborder=1;\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t headercolor=\"#ffffff\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t offbgcolor=\"#ffffff\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t offcolor=\"#000000\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t onbgcolor=\"#ECF4F9\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t onborder=\"1px solid #316AC5\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t oncolor=\"#000000\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t outfilter=\"randomdissolve(duration=0.4)\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t overfilter=\"Fade(duration=0.2);Shadow(color=#777777', Direction=135, Strength=3)\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t padding=3;\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t pagebgcolor=\"#eeeeee\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t pageborder=\"1px solid #ffffff\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t pageimage=\"" + ImageUrl + "/pageimg.gif\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t separatorcolor=\"#999999\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t\t subimage=\"" + ImageUrl + "/subarrow.gif\";\r\n");
            output.Write("\t\t\t\t\t\t\t\t }\r\n");
            // The top-level menu is named "contextMenu"; each submenu is named by its menuid,
            // which is the value a showmenu= entry points at.
            output.Write("with(milonic=new menuname(\"contextMenu\")){\r\n");
            output.Write("margin=3;\r\n");
            output.Write("style=contextStyle;\r\n");
            output.Write("top=\"offset=2\";\r\n");
            DataSet ds = new DataSet();
            // Only the first table is read, and each row is indexed by the names parentid, menuid,
            // imgurl, showmenu, separatorsize, menutitle, url, itemwidth and margin, so a missing
            // column makes the indexer throw.
            ds.ReadXml(HttpContext.Current.Server.MapPath(XmlFileFullPathName));
            // Submenu blocks are collected here instead of written inline so that each is emitted
            // only after the top-level block has been closed.
            string subMenu = "";
            DataRow dr; 
            // The filter is a DataTable expression; rows with parentid 0 become the top-level
            // items, in the order Select returns them.
            DataRow[] drlist=ds.Tables[0].Select("parentid=0");
            for(int i=0; i<drlist.Length; i++)
            {
                dr = drlist[i];
                // Each aI call takes one string of "key=value;" pairs, and blank fields are
                // skipped, so a row with only menutitle "Open" and url "open.aspx" yields
                // aI("text=Open;url=open.aspx;");
                output.Write("aI(\"");
                if (dr["imgurl"].ToString().Trim() != "")
                {
                    output.Write("image=" + ImageUrl + "/" + dr["imgurl"].ToString().Trim() + ";");
                }
                // Any non-blank showmenu text acts only as a flag: the link written is the row's
                // own menuid, and the child rows are those whose parentid equals that menuid.
                if (dr["showmenu"].ToString().Trim() != "")
                {
                    output.Write("showmenu=" + dr["menuid"].ToString().Trim() + ";");
                    subMenu+=LoadSubMenuItem(ds, dr["menuid"].ToString().Trim(),dr["itemwidth"].ToString().Trim(),dr["margin"].ToString().Trim());
                }
                if (dr["separatorsize"].ToString().Trim() != "")
                {
                    output.Write("separatorsize=" + dr["separatorsize"].ToString().Trim() + ";");
                }
                if (dr["menutitle"].ToString().Trim() != "")
                {
                    output.Write("text=" + dr["menutitle"].ToString().Trim() + ";");
                }
                if (dr["url"].ToString().Trim() != "")
                {
                    output.Write("url=" + dr["url"].ToString().Trim()+ ";");
                }

                output.Write("\");\r\n");
            }
            output.Write("}\r\n");
            output.Write(subMenu);
            // drawMenus is written last, after every menu block has been declared.
            output.Write("drawMenus();\r\n");
            output.Write("</script>\r\n");
        }

        /// <summary>
        /// 加载子菜单
        /// </summary>
        /// <param name="parentid"></param>
        private string LoadSubMenuItem(DataSet dsSrc, string parentid,string itemwidth,string margin)
        {
            // Builds one block for the rows under parentid, then appends the blocks for deeper
            // levels after it, so nested menus follow their parents in the output.
            StringBuilder sb = new StringBuilder();
            // parentid is spliced into the filter text unquoted, so it must parse as a value the
            // expression can compare with the parentid column, such as a number.
            DataRow[] drlist = dsSrc.Tables[0].Select("parentid=" + parentid);
            // With no child rows, nothing is appended and the method returns an empty string.
            if (drlist.Length > 0)
            {
                sb.Append("with(milonic=new menuname(\"" + parentid + "\")){\r\n");
                // A blank itemwidth or margin taken from the parent row falls back to 127 or 3;
                // for example, itemwidth "" and margin "5" give itemwidth=127; margin=5;.
                sb.Append("itemwidth=" + (itemwidth == "" ? "127" : itemwidth) + ";\r\n");
                sb.Append("margin=" + (margin == "" ? "3" : margin) + ";\r\n");
                sb.Append("overflow=\"scroll\";\r\n");
                sb.Append("style=contextStyle;\r\n");
                // Deeper levels are gathered in subM so that this block is closed before they are
                // appended.
                string subM="";
                foreach (DataRow drItem in drlist)
                {
                    sb.Append("aI(\"");
                    if (drItem["imgurl"].ToString().Trim() != "")
                    {
                        sb.Append("image=" + ImageUrl + "/" + drItem["imgurl"].ToString().Trim() + ";");
                    }
                    if (drItem["showmenu"].ToString().Trim() != "")
                    {
                        sb.Append("showmenu=" + drItem["menuid"].ToString().Trim() + ";");
                        // Recurses with the child's own menuid, itemwidth and margin, so each
                        // level takes its width and margin from the row that opens it.
                        subM+= LoadSubMenuItem(dsSrc, drItem["menuid"].ToString().Trim(), drItem["itemwidth"].ToString().Trim(), drItem["margin"].ToString().Trim());
                    }
                    if (drItem["separatorsize"].ToString().Trim() != "")
                    {
                        sb.Append("separatorsize=" + drItem["separatorsize"].ToString().Trim() + ";");
                    }
                    if (drItem["menutitle"].ToString().Trim() != "")
                    {
                        sb.Append("text=" + drItem["menutitle"].ToString().Trim() + ";");
                    }
                    if (drItem["url"].ToString().Trim() != "")
                    {
                        sb.Append("url=" + drItem["url"].ToString().Trim() + ";");
                    }

                    sb.Append("\");\r\n");
                }
                sb.Append("}\r\n");
                sb.Append(subM);
            }
            return sb.ToString();
        }
	}

	/// <summary>
	/// 可为空描绘类。
	/// </summary>
	public class CanBeNullControlsConverter : StringConverter
	{
		/// <summary>
		/// 可为空描绘类构造函数。
		/// </summary>
		public CanBeNullControlsConverter()
		{
		}

		/// <summary>
		/// 获取标准值是否受支持。
		/// </summary>
		/// <param name="context">描绘上下文。</param>
		/// <returns>bool。</returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Returning true makes the property grid show a dropdown of the values below.
			return true;
		}

		/// <summary>
		/// 获取所有的潜在标准值集合。
		/// </summary>
		/// <param name="context">描绘上下文。</param>
		/// <returns>所有的潜在标准值集合。</returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The list is the same two fixed strings whatever the context.
			ArrayList al = new ArrayList();

			al.Add("可为空");
			al.Add("必填");

			return new TypeConverter.StandardValuesCollection(al);
		}

		/// <summary>
		/// 获取标准值是否排斥。
		/// </summary>
		/// <param name="context">描绘上下文。</param>
		/// <returns>bool。</returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Returning false lets the grid accept typed text that is not in the list.
			return false;
		}
	}

	/// <summary>
	/// 窗体控件列表描绘类。
	/// </summary>
	public class FormControlsConverter : StringConverter
	{
		/// <summary>
		/// 窗体控件列表描绘类构造函数。
		/// </summary>
		public FormControlsConverter()
		{
		}

		/// <summary>
		/// 获取标准值是否受支持。
		/// </summary>
		/// <param name="context">描绘上下文。</param>
		/// <returns>bool。</returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// 绑定窗体上的控件。
		/// </summary>
		/// <param name="context">描绘上下文。</param>
		/// <returns>窗体上控件集合。</returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Takes the first component in the designer container as the Page, and reads only the
			// page's direct child controls, not controls nested inside them.
			Page p = (Page)context.Container.Components[0];

			ControlCollection ctrlcllct = p.Controls;

			ArrayList al = new ArrayList();

			for(int i=0;i<ctrlcllct.Count;i++)
			{
				// Only controls of these types contribute their ClientID to the dropdown; all
				// others are passed over.
				if(
					ctrlcllct[i] is HtmlTable
					||ctrlcllct[i] is HtmlForm
					||ctrlcllct[i] is HtmlGenericControl
					||ctrlcllct[i] is HtmlImage
					||ctrlcllct[i] is Label
					||ctrlcllct[i] is DataGrid
					||ctrlcllct[i] is DataList
					||ctrlcllct[i] is Table
					||ctrlcllct[i] is Repeater
					||ctrlcllct[i] is Image

					||ctrlcllct[i] is Panel
					||ctrlcllct[i] is PlaceHolder
					||ctrlcllct[i] is Calendar
					||ctrlcllct[i] is AdRotator
					||ctrlcllct[i] is Xml)
				{
					al.Add(ctrlcllct[i].ClientID );
				}
			}
			return new TypeConverter.StandardValuesCollection(al);
		}

		/// <summary>
		/// 获取标准值是否排斥。
		/// </summary>
		/// <param name="context">描绘上下文。</param>
		/// <returns>bool。</returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Non-exclusive, so the ID of a control not offered in the list can still be typed in.
			return false;
		}
	}

}
