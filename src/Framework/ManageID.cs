using System;
using System.Data.SqlClient;
using BluePrint.DBHelper.MsSql;

namespace Framework
{
	public class ManageID
	{
		//通过表名,获得一个新的ID;若为空字符串则说明出现错误
		public static string GetNewID(string TableName)
		{
			MsSqlDb db = new MsSqlDb(MsSqlConnection.GetConn(BaseConfig.ConnectionString));

			// Quotes are doubled so the name fits inside the single-quoted SQL literal.
			string safeName = TableName == null ? TableName : TableName.Replace("'", "''");
			string theSql = "select ID,tChar,Charlong from ManageID where tableName='" + safeName + "'";
			SqlDataReader dr = db.ExecuteDataReader(theSql);

			if(dr.Read())
			{
				string id = dr["id"].ToString() ;
				string tChar = dr["tChar"].ToString();
				// Charlong is the total digit width; e.g. id "42" with Charlong 5 pads to "00042".
				int dif = int.Parse(dr["Charlong"].ToString()) - id.Length;
				dr.Close();
			
				// The returned number is the value read before this increment, so the stored
				// counter always holds the next free ID. The counter moves on only if it still holds
				// the ID read; when another caller took that ID first, a new one is read.
				if (db.Execute("update ManageID set id=id+1 where tableName='" + safeName + "' and id=" + id) == 0)
				{
					db.Close();
					return GetNewID(TableName);
				}
				db.Close();
				return tChar + id.PadLeft(id.Length+dif,'0');
			}
			else
			{
				dr.Close();
				db.Close();
				// An empty string means no ManageID row exists for this table.
				return string.Empty;
			}

		}

	}
}
