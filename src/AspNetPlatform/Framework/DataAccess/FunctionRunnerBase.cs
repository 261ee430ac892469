/*
 * Template for running a function: DoBeforeRun, then Execute inside a try, then DoInException on
 * any exception from either step, and DoAfterRun in every case. An exception escapes only if
 * DoInException throws.
 */
using System;

namespace AspNetPlatform.Framework.DataAccess
{
	public class FunctionRunnerBase
	{
		public void Run(IFunction function)
		{
			try
			{
				DoBeforeRun();
				function.Execute();
			}
			catch(Exception err)
			{
				DoInException(err);
			}
			finally
			{
				DoAfterRun();
			}
		}

		protected virtual void DoBeforeRun(){}
		protected virtual void DoAfterRun(){}
		protected virtual void DoInException(Exception err){}
	}
}
