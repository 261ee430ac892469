/*
 * Runs one stored procedure and passes its result on. Execute builds an "EXEC <InterfaceName>
 * <params>" command from the entrance and runs it through the database accessor. The connection is
 * closed even on failure, and the resulting DataSet goes to the exit. With no interface name, no
 * SQL runs; the entrance parameters are instead turned into a Key/Value table for the exit.
 */
using System;
using System.Data;
using AspNetPlatform.Function.DatabaseAccess;
using AspNetPlatform.Framework.Parse;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.DataAccess
{
	public class Function:IFunction
	{
		private string interfaceName;
		private IEntrance entrance;
		private IExit exit;
		private IDatabaseAccess databaseAccesser;

		public Function(string interfaceName,IDatabaseAccess dbAccesser,IEntrance entrance,IExit exit)
		{
			this.InterfaceName=interfaceName;
			this.DatabaseAccesser=dbAccesser;
			this.Entrance=entrance;
			this.Exit=exit;
		}

		public Function(string interfaceName,IDatabaseAccess dbAccesser,IEntrance entrance):this(interfaceName,dbAccesser,entrance,null){}
		public Function(string interfaceName,IDatabaseAccess dbAccesser,IExit exit):this(interfaceName,dbAccesser,null,exit){}
		public Function(string interfaceName,IDatabaseAccess dbAccesser):this(interfaceName,dbAccesser,null,null){}
		public Function():this(null,null,null,null){}
		public Function(IEntrance entrance,IExit exit):this(null,null,entrance,exit){}
		public Function(IEntrance entrance):this(null,null,entrance,null){}
		public Function(IExit exit):this(null,null,null,exit){}

		#region For IFunction

		public string InterfaceName
		{
			get
			{
				return interfaceName;
			}
			set
			{
				interfaceName=value;
			}
		}

		public IEntrance Entrance
		{
			get
			{
				return entrance;
			}
			set
			{
				entrance=value;
			}
		}

		public IExit Exit
		{
			get
			{
				return exit;
			}
			set
			{
				exit=value;
			}
		}

		public IDatabaseAccess DatabaseAccesser
		{
			get
			{
				return databaseAccesser;
			}
			set
			{
				databaseAccesser=value;
			}
		}

		public void Execute()
		{	
			// Parameters are appended as raw text; e.g. with InterfaceName "P" and GetParams
			// returning "@a = 1", the command is "EXEC P @a = 1".
			string sql="EXEC "+InterfaceName;
			if(entrance!=null)
			{
				sql=sql+" "+entrance.GetParams();
			}
			// Starts empty, so the exit still receives a DataSet when no procedure runs.
			DataSet dataSet=new DataSet();
			if(InterfaceName!=null&&InterfaceName.Length!=0)
			{
				try
				{
					dataSet=databaseAccesser.ExecuteDataSet(sql);
				}
				finally
				{
					// Closing in finally frees the connection when ExecuteDataSet throws; the
					// exception still propagates and the exit step is skipped.
					databaseAccesser.CloseConnection();
				}
			}
			if(exit!=null)
			{
				if(InterfaceName==null||InterfaceName.Length==0)
				{
					// Without a procedure, the entrance's own parameters become the exit's input
					// in place of query results.
					dataSet=this.TranslateEntranceToExit(entrance);
				}
				exit.Execute(dataSet);
			}
		}
		#endregion
        
		private DataSet TranslateEntranceToExit(IEntrance entrance)
		{
			CollectString col=new CollectString(", "," = ",entrance==null?"":entrance.GetParams());
			System.Collections.Specialized.NameValueCollection coll=col.Collect();
			string keyColumnName="Key";
			string valueColumnName="Value";
			
			DataTable table=new DataTable();
			table.Columns.Add(keyColumnName,typeof(string));
			table.Columns.Add(valueColumnName,typeof(string));
			for(int i=0;i<coll.Count;i++)
			{
				DataRow row=table.NewRow();
				row[keyColumnName]=coll.Keys[i].Replace("@","");
				row[valueColumnName]=coll[i];
				table.Rows.Add(row);
			}
			DataSet dataSet=new DataSet();
			dataSet.Tables.Add(table);
			return dataSet;
		}
	}

}
