/*
 * Runner bound to a page that decides what happens to a failed function. When the NeedErrorConver
 * option reads "true" in any letter case, the error goes to ExceptionHandler together with the
 * page; otherwise it is rethrown.
 */
using System;
using System.Web.UI;
using AspNetPlatform.Function.Exception;
using AspNetPlatform.Function.OptionAccess;

namespace AspNetPlatform.Framework.DataAccess
{
	public class FunctionRunner:FunctionRunnerBase
	{
		private Page page;

		public FunctionRunner(Page page)
		{
			this.page=page;
		}

		#region implementation of abstract members of FunctionRunnerBase

		protected override void DoBeforeRun()
		{
		}

		protected override void DoInException(Exception err)
		{
			IReadOption option=new ConfigAccess();
			string needErrorConver=option.Read("NeedErrorConver");
			if(needErrorConver!=null && needErrorConver.ToLower()=="true")
			{
				new ExceptionHandler(err,page);
			}
			else
			{
				// throw(err) restarts the stack trace at this point.
				throw(err);
			}
		}

		#endregion
	}
}
/*
 * FunctionRunner:实现了系统与数据库交互的编程模型
 * 1. DoBeforeRun()可以加入如下操作: 鉴别登陆登用户的合法性等工作
 * 2. DoAfterRun()可以加入如下操作: 释放服务器资源等工作
 * 3. DoInException()发生错误时的处理过程。
 * */
