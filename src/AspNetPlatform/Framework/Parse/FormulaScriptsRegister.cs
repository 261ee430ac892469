/*
 * Holds formula scripts for one page until RegisterToPage passes them on. Event scripts are keyed
 * by control and event, startup scripts by key, and each is already wrapped in script tags.
 * Registering the same control and event again cuts the old body out of its wrapper and appends
 * the new one, so every formula that depends on one input runs on its change. RegisterToPage only
 * copies what is stored when it is called.
 */
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Text;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// 公式脚本注册类
	/// </summary>
	public class FormulaScriptsRegister
	{
		/// <summary>
		/// Event keys are the ClientID, "_" and the event name, for example txtA_onchange.
		/// </summary>
		private const string registerKeySeperator = "_";

		/// <summary>
		/// These markers bracket each body so that GetScriptBody can cut it back out when a later
		/// script is appended.
		/// </summary>
		private const string scriptBodyBegin = "<!--\n";
		private const string scriptBodyEnd = "//-->\n";

		private NameValueCollection eventScripts;
		private NameValueCollection startupScripts;
		
		private Page targetPage;
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="page">脚本注册到的页</param>
		public FormulaScriptsRegister(Page page)
		{
			eventScripts = new NameValueCollection();
			startupScripts = new NameValueCollection();

			targetPage = page;
		}

		/// <summary>
		/// 事件脚本注册
		/// </summary>
		/// <param name="ctlClientID">控件的ClientID</param>
		/// <param name="eventName">事件名称</param>
		/// <param name="scriptBody">用于注册的脚本主体</param>
		public void RegisterEvent(string ctlClientID, string eventName, string scriptBody)
		{
			// 如果该控件的指定事件已经被注册过了, 则将新脚本主体与原脚本主体相加
			string totalScriptBody;
			if (IsRegisteredEvent(GetEventRegisterKey(ctlClientID, eventName)))
			{
				// Example: a first body X stored as head+X+foot and a second body Y give
				// head+XY+foot under the same key, not two blocks.
				totalScriptBody = GetScriptBody(GetRegisteredEventScript(GetEventRegisterKey(ctlClientID, eventName))) + scriptBody;
			}
			else
			{
				totalScriptBody = scriptBody;
			}
			
			// register script
			StringBuilder sb = new StringBuilder();
			sb.Append(GetEventHead(ctlClientID, eventName));
			sb.Append(totalScriptBody);
			sb.Append(GetScriptFoot());
			
			// The indexer replaces any earlier entry for the key rather than adding a second value
			// under it.
			eventScripts[GetEventRegisterKey(ctlClientID, eventName)] = sb.ToString();
		}

		/// <summary>
		/// 启动时脚本注册
		/// </summary>
		/// <param name="key">标识脚本块的索引键</param>
		/// <param name="scriptBody">用于注册的脚本主体</param>
		public void RegisterStartup(string key, string scriptBody)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(GetStartupHead());
			sb.Append(scriptBody);
			sb.Append(GetScriptFoot());
			
			// A repeated key replaces the earlier startup script rather than appending to it.
			startupScripts[key] = sb.ToString();
		}

		/// <summary>
		/// 脚本注册到页
		/// </summary>
		public void RegisterToPage()
		{
			for (int i=0; i<eventScripts.Count; i++)
			{
				// The stored key becomes the page's script key, so blocks for different controls
				// or events stay distinct.
				targetPage.RegisterClientScriptBlock(eventScripts.Keys[i], eventScripts[i]);
			}

			for (int i=0; i<startupScripts.Count; i++)
			{
				targetPage.RegisterStartupScript(startupScripts.Keys[i], startupScripts[i]);
			}
		}

		private string GetEventRegisterKey(string ctlClientID, string eventName)
		{
			return ctlClientID + registerKeySeperator + eventName;	
		}

		private string GetEventHead(string ctlClientID, string eventName)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<script language=\"javascript\" for=\"" + ctlClientID + "\" event=\"" + eventName + "\">\n");
			sb.Append(scriptBodyBegin);

			return sb.ToString();
		}

		private string GetStartupHead()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<script language=\"javascript\">\n");
			sb.Append(scriptBodyBegin);

			return sb.ToString();
		}

		private string GetScriptFoot()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(scriptBodyEnd);
			sb.Append("</script>\n");

			return sb.ToString();
		}

		private string GetScriptBody(string script)
		{
			int index = script.IndexOf(scriptBodyBegin);
			if (index == -1)
			{
				throw new ApplicationException("无法取得脚本块！");
			}
			index += scriptBodyBegin.Length;

			// The body runs from the first start marker to the last end marker, so the wrapper's
			// own markers bound it.
			int end = script.LastIndexOf(scriptBodyEnd);
			if (end == -1)
			{
				throw new ApplicationException("无法取得脚本块！");
			}

			return script.Substring(index, end-index);
		}

		/// <summary>
		/// This and GetEventName split a key at its last underscore, so a ClientID that contains
		/// underscores still comes back whole.
		/// </summary>
		private string GetEventClientID(string registerKey)
		{
			int index = registerKey.LastIndexOf(registerKeySeperator);
			if (index == -1)
			{
				throw new ApplicationException("无法取到控件ClientID！");
			}

			return registerKey.Substring(0, index);
		}
	
		private string GetEventName(string registerKey)
		{
			int index = registerKey.LastIndexOf(registerKeySeperator);
			if (index == -1)
			{
				throw new ApplicationException("无法取到控件的事件名！");
			}

			return registerKey.Substring(index + registerKeySeperator.Length);
		}
	
		private bool IsRegisteredEvent(string registerKey)
		{
			for (int i=0; i<eventScripts.Count; i++)
			{
				if (eventScripts.Keys[i] == registerKey)
				{
					return true;
				}
			}

			return false;
		}

		private string GetRegisteredEventScript(string registerKey)
		{
			return eventScripts[registerKey].ToString();
		}
	}
}
