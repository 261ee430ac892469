/*
 * Builds a client-side validation function, ReleaseCheckData, from the Check attributes on the
 * page's HtmlInputText and TextBox controls. GetScript wraps the checks gathered by the recursive
 * WriteCheck walk in a script block, and that block returns true when no check fires. Each check
 * becomes an if statement that alerts its CheckDesc text and returns false. The checks accumulate
 * in the sbCheck field for the life of the instance.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;


namespace  AspNetPlatform.Framework.Parse
{	
	
	public class ReleaseCheckGetScript
	{
		private Page _thePage;
		/// <summary>
		/// One builder is shared by every WriteCheck level, so checks from child controls land in
		/// it too. This is why the recursive call's return value can be ignored.
		/// </summary>
		StringBuilder  sbCheck=new StringBuilder();

		public ReleaseCheckGetScript(Page thePage)
		{
			_thePage = thePage;
		}

		public string GetScript()
		{
			StringBuilder sbGetScript=new StringBuilder("");

	

			sbGetScript.Append("<script language=javascript>function ReleaseCheckData()");
			sbGetScript.Append("{");
			sbGetScript.Append(WriteCheck(_thePage));
			sbGetScript.Append("return true;");
			sbGetScript.Append("}");
			sbGetScript.Append("</script>");
	
			return sbGetScript.ToString();
		}

		private string WriteCheck(Control control)
		{	
			//判断所有的控件
			foreach(Control singalControl in control.Controls)
			{
				if(singalControl is System.Web.UI.HtmlControls.HtmlInputText||singalControl is System.Web.UI.WebControls.TextBox)
				{
					if(singalControl is System.Web.UI.HtmlControls.HtmlInputText)
					{
						HtmlInputText hit=(HtmlInputText)singalControl;
						//如果需检查控件
						if(hit.Attributes[ParseAttributes.Check]!=null)
						{

							string Check=hit.Attributes[ParseAttributes.Check].ToString();
							// CheckDesc is read as plain text and JavaScript-string-encoded later
							// in WriteScript.
							string CheckDesc=Convert.ToString(hit.Attributes["CheckDesc"]);

							sbCheck.Append(WriteScript(Check,CheckDesc));

						}
					}
					else if(singalControl is System.Web.UI.WebControls.TextBox)
					{
						TextBox hit=(TextBox)singalControl;
						//如果需检查控件
						if(hit.Attributes[ParseAttributes.Check]!=null)
						{

							string Check=hit.Attributes[ParseAttributes.Check].ToString();
							string CheckDesc=Convert.ToString(hit.Attributes["CheckDesc"]);

							sbCheck.Append(WriteScript(Check,CheckDesc));

						}
					}
				}
				//如果含有子控件,递归调用
				if(singalControl.HasControls())
				{
					WriteCheck(singalControl);
				}
			}
			return sbCheck.ToString();

		}


		private string WriteScript(string check,string checkDesc)
		{
			//本语句去除了原语句中的大括号
			string tmpCheck=check.Replace("{","parseFloat(document.all.").Replace("}",".value)").ToString();

			string strAppend="";
			strAppend="\r\n\t\t\t\tif(" + tmpCheck + ")\r\n\t\t\t\t{\r\n\t\t\t\t\talert('" + System.Web.HttpUtility.JavaScriptStringEncode(checkDesc) + "');\r\n\t\t\t\t\treturn false;\r\n\t\t\t\t}\r\n\t\t\t";

			return strAppend.ToString();
		}

	}
}
