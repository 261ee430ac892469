/*
 * Reads an HtmlTextArea's text into a collection keyed by the control's ID. Controls of any other
 * type get an empty collection back.
 */
using System.Collections.Specialized; 
using System.Web.UI;
using System.Web.UI.HtmlControls ;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{	
	public class ControlCollectHtmlTextArea : IControlCollect
	{
		public ControlCollectHtmlTextArea()
		{
		}
		public NameValueCollection  GetNameValueCollection(Control control)
		{

			NameValueCollection nc=new NameValueCollection();   //返回的集合

			string controlID;        //控件的值
			bool isString;           //是否传送的字符集


	            		HtmlTextArea thisControl=control as HtmlTextArea;
	    

	
			if(thisControl==null)
			{
				return nc;
			}

			isString=false;	                                  //控制传送值得格式


			//是否要对数据进行转换
			if(thisControl.Attributes[ParseAttributes.IsString]!=null||thisControl.Attributes[ParseAttributes.IsDate]!=null||thisControl.Attributes[ParseAttributes.IsTime]!=null)
			{
				// Any one of IsString, IsDate or IsTime marks the text as needing quotes. The
				// value is then encoded with StringFunction.StringEncode and wrapped in single
				// quotes.
				isString=true;
			}
			//如果需要转换则转换为用单引号括起来的字符
			controlID=isString?"'"+StringFunction.StringEncode(thisControl.Value)+"'":thisControl.Value;

			nc.Add(thisControl.ID,controlID);
			

			return nc;
		}

	}
}
