/*
 * Base for functions that run one named stored procedure. Execute asks the virtual CreateEntrance
 * and CreateExit for the parameter source and the result target. It then passes both, with
 * InterfaceName and a new SqlDatabaseManager, to a DataAccess.Function and runs it. Subclasses
 * override the two factories; the defaults here collect nothing and release nothing.
 */
using AspNetPlatform.Function.DatabaseAccess;
using AspNetPlatform.Framework.DataAccess;
using AspNetPlatform.Framework.Parse;

namespace AspNetPlatform.Framework.CommonFunction
{
	public abstract class CommonFunctionBase:IFunction
	{
		private string interfaceName;

		#region Implement of IFunction
		public string InterfaceName
		{
			get{return interfaceName;}
			set{interfaceName=value;}
		}

		#endregion

		#region Implement of IFunction
		public virtual void Execute()
		{
			IEntrance entrance=this.CreateEntrance();
			IExit exit=this.CreateExit();
			AspNetPlatform.Framework.DataAccess.Function function = new AspNetPlatform.Framework.DataAccess.Function(this.InterfaceName,new SqlDatabaseManager(),entrance,exit);
			function.Execute();
		}
		#endregion

		public virtual AspNetPlatform.Framework.Parse.IEntrance CreateEntrance()
		{
			IDataCollect col = new CollectNothing();
			Entrance ent = new Entrance();
			ent.Add(col);
			return ent;
		}

		public virtual AspNetPlatform.Framework.Parse.IExit CreateExit()
		{
			IDataRelease rel = new ReleaseNothing();
			Exit ex = new Exit();
			ex.Add(rel);
			return ex;
		}
	}

}
