/*
 * Shows a message in a browser alert by registering a startup script on a page. The text comes
 * from the Message property, or in FromDataTable mode from the first cell of the table given to
 * Release. In that mode it falls back to Message when the table is null or has no rows. The
 * parameterless Release passes a null table.
 */
using System;
using System.Data;
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{	
	
	public class ReleaseMessage:IDataRelease
	{
		public enum MessageSourceType
		{
			FromDataTable,
			FromUser
		} 

		//消息发布类型
		private MessageSourceType	messageSource;    //信息

		//消息内容
		private string message;    //发布的信息

		//页面是Release在的页面，暂时只支持Release在一个页面上
		private Page	releasePage;

		/// <summary>
		/// Supplying the text selects FromUser, while the page-only constructor selects
		/// FromDataTable.
		/// </summary>
		public ReleaseMessage(Page page,string message):this(page,MessageSourceType.FromUser)
		{
			Message=message;
		}

		public ReleaseMessage(Page page,MessageSourceType msgSrc)
		{
			ReleasePage=page;
			MessageSource=msgSrc;
		}

		public ReleaseMessage(Page page):this(page,MessageSourceType.FromDataTable)
		{		
		}

		public  MessageSourceType MessageSource
		{
			get {return messageSource;}
			set {messageSource=value;}
		}

		public string Message
		{
			get{return message;}
			set{message=value;}
		}

		public Page ReleasePage
		{
			get{return releasePage;}
			set{releasePage =value;}
		}

		public void Release(DataTable dataSource)
		{
			string messageText=Message;

			switch(MessageSource)
			{

			case MessageSourceType.FromDataTable :
				if(dataSource!=null)
				{
					if(dataSource.Rows.Count>0)
					{
						messageText=dataSource.Rows[0][0].ToString();


					}
				}

				break;
			case MessageSourceType.FromUser :
				messageText=Message;
				break;

			}
			// Backslashes are escaped first so the later escapes are not doubled, and a'b becomes
			// a\'b. "</" is split so the text cannot end the script element.
			string encodedMessage=messageText==null?"":messageText.Replace("\\","\\\\").Replace("'","\\'").Replace("\r","\\r").Replace("\n","\\n").Replace("</","<\\/");
			string str="<script langage='javascript'>alert('"+encodedMessage+"')</script>";
			// The fixed key names this script for the page.
			ReleasePage.RegisterStartupScript("ReleaseMessageScript",str);


		}

		public void Release()
		{
			Release(null);
		}
		


	}
}
