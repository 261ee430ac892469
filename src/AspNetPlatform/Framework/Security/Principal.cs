/*
 * Holds the function rights of one Identity. The constructor loads the user's function ID string
 * through a stored procedure, and IsAuthorized checks requested function IDs against that string.
 * The identity reference is not serialized, so after the object is read back from storage Storer
 * reattaches the page's identity, while the function string is kept.
 */
using System;
using System.Data;
using System.Web.UI;

using AspNetPlatform.Framework.WebUI;
using AspNetPlatform.Framework.Parse;
using AspNetPlatform.Function.DatabaseAccess;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Security
{
	/// <summary>
	/// 授权类
	/// </summary>
	[Serializable]
	public class Principal
	{
		/******** 成员变量 ***********************************************************/

		/// <summary>
		/// 保存那个针对的身份
		/// </summary>
		[NonSerialized]
		private Identity targetIdentity;

		/// <summary>
		/// 保存拥有功能的FunIDString
		/// </summary>
		private string funcIDString;


		/******** 构造函数 ***********************************************************/

		/// <summary>
		/// 构造函数，需要具体的一个Identity
		/// </summary>
		/// <param name="identity">针对一个身份</param>
		public Principal(Identity identity)
		{
			// The identity must be assigned before BuildMe, because GetPrincipalInfo reads its
			// UserID.
			targetIdentity = identity;
			BuildMe();
		}


		/******** 属性 ***********************************************************/
		
		/// <summary>
		/// 指定或返回针对目标身份
		/// </summary>
		/// <value>针对目标身份</value>
		public Identity TargetIdentity
		{
			get
			{
				return targetIdentity;
			}
			set
			{
				targetIdentity = value;
			}
		}


		/// <summary>
		/// 验证对所输入的功能函数
		/// </summary>
		/// <param name="funcIDs">欲判断的功能ID字段</param>
		/// <returns>是否具有相应的权限</returns>
		public bool IsAuthorized(string funcIDs)
		{
			// Requested IDs are split on Seperator1, and the check passes as soon as any one of
			// them is held.
			string[] funcIDArray = StringFunction.Split(funcIDs, Function.Text.Seperator.Seperator1);
			foreach(string funcID in funcIDArray)
			{
				// The stored string and the probe are both wrapped in Seperator1, so only whole
				// IDs match. With separator S and stored S12S13S, asking for 1 searches S1S and
				// fails, while asking for 12 succeeds.
				if (funcIDString.IndexOf(Function.Text.Seperator.Seperator1 + funcID + Function.Text.Seperator.Seperator1) != -1)
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// 建立授权所需的信息
		/// </summary>
		private void BuildMe()
		{
			DataTable principalInfoTable;
			try
			{
				principalInfoTable = GetPrincipalInfo();
			}
			catch
			{
				// Any failure while reading the data is reported as this one ApplicationException.
				// Errors in BuildPrincipal, such as an empty result, are not wrapped.
				throw new ApplicationException("无法取得此用户的授权！");
			}
			
			BuildPrincipal(principalInfoTable);
		}

		/// <summary>
		/// 取得目标身份的授权数据
		/// </summary>
		/// <returns>存有授权数据的DataTable</returns>
		private DataTable GetPrincipalInfo()
		{
			SqlBuilder sb = new SqlBuilder("EXEC PF_spGetUserPrincipalInfo @UserID");
			sb.FillParameter("@UserID", targetIdentity.UserID);

			IDatabaseAccess da = new SqlDatabaseManager();
			try
			{
				return da.ExecuteDataTable(sb.BuildSql());
			}
			finally
			{
				// The connection is closed even when the query throws.
				da.CloseConnection();
			}
		}

		/// <summary>
		/// 从查询出的datatable获取拥有的功能列表
		/// </summary>
		/// <param name="principalInfoTable">存有拥有的功能列表信息的datatable</param>
		private void BuildPrincipal(DataTable principalInfoTable)
		{
			// Only the first row is used, and an empty table makes this line throw.
			DataRow row = principalInfoTable.Rows[0];
			funcIDString = Function.Text.Seperator.Seperator1 + row["FuncIDString"].ToString() + Function.Text.Seperator.Seperator1;
		}
	}
}
