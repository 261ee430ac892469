using System;
using System.Web;
using System.Web.UI;
using System.Data;

using AspNetPlatform.Function.DatabaseAccess;
using AspNetPlatform.Function.OptionAccess;
using AspNetPlatform.Function.Exception;

namespace AspNetPlatform.Framework.Security
{
	/// <summary>
	/// Identity 身份标识类
	/// </summary>
	[Serializable]
	public class Identity
	{

		/******** 结构 ***********************************************************/

		/// <summary>
		/// 描述代理身份的结构
		/// </summary>
		[Serializable]
		public struct Department
		{
			/// <summary>
			/// Used for both departments and filiales. For a filiale, the fields hold the
			/// FilialeID, FilialeName and FilialeFullPathName columns.
			/// </summary>
			public string DepID;
			public string DepName;
			public string DepFullPathName;
		}


		/******** 成员变量 ***********************************************************/

		/// <summary>
		/// 用户的唯一表示串
		/// </summary>
		private string userID;

		/// <summary>
		/// 用户登录使用的用户代码
		/// </summary>
		private string userCode;

		/// <summary>
		/// 此人的真实姓名
		/// </summary>
		private string userName;


		/// <summary>
		/// 部门列表
		/// </summary>
		private Department[] departments;


		/// <summary>
		/// 分公司列表
		/// </summary>
		private Department[] filiales;


		/******** 构造函数 ***********************************************************/

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="userCode">用户代码</param>
		/// <param name="passWord">密码</param>
		public Identity(string userCode, string passWord)
		{
			// Every construction queries the database with the given code and password. There is
			// no way to build an instance without it.
			BuildMe(userCode, passWord);
		}


		/******** 属性 ***********************************************************/

		/// <summary>
		/// 指定或返回身份唯一字符串
		/// </summary>
		/// <value>身份唯一字符串</value>
		public string UserID
		{
			get
			{
				return userID;
			}
			set
			{
				userID = value;
			}
		}

		/// <summary>
		/// 指定或返回登录识别码
		/// </summary>
		/// <value>登录识别码</value>
		public string UserCode
		{
			get
			{
				return userCode;
			}
			set
			{
				userCode = value;
			}
		}

		/// <summary>
		/// 指定或返回身份识别的用户真实姓名
		/// </summary>
		/// <value>用户真实姓名</value>
		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}


		/// <summary>
		/// 返回识别出来的所有归属身份
		/// </summary>
		/// <value>归属身份列表</value>
		public Department[] Departments
		{
			get
			{
				return departments;
			}
		}


		/// <summary>
		/// 返回识别出来的所有归属分公司
		/// </summary>
		/// <value>归属分公司列表</value>
		public Department[] Filiales
		{
			get
			{
				return filiales;
			}
		}



		/// <summary>
		/// 用户是否认证成功
		/// </summary>
		/// <value>认证是否成功</value>
		public bool IsAuthenticated
		{
			// Any constructed instance reports true. A failed lookup throws in the constructor, so
			// no instance is ever produced for it.
			get
			{
				return true;
			}
		}



		/******** 方法 ***********************************************************/

		/// <summary>
		/// 建立用户身份所需的各种信息
		/// </summary>
		/// <param name="userCode">用户代码</param>
		/// <param name="passWord">密码</param>
		private void BuildMe(string userCode, string passWord)
		{

			DataSet userInfoDataSet;
			try 
			{
				userInfoDataSet = GetUserInfo(userCode, passWord);
			}
			catch(Exception)
			{
				throw new ApplicationException("非法用户！");
			}

			// Runs outside the try, so missing tables or rows throw their own exceptions instead
			// of this message.
			BuildIdentity(userInfoDataSet);

		}

		/// <summary>
		/// 取得用户身份所需的信息
		/// </summary>
		/// <param name="userCode"></param>
		/// <param name="passWord"></param>
		/// <returns></returns>
		private DataSet GetUserInfo(string userCode, string passWord)
		{
			IDatabaseAccess data = new SqlDatabaseManager();

			SqlBuilder sb = new SqlBuilder("EXEC PF_spGetUserInfo @UserCode, @Password");
			sb.FillParameter("@UserCode", userCode, true);
			sb.FillParameter("@Password", passWord, true);
			
			try
			{
				return data.ExecuteDataSet(sb.BuildSql());
			}
			finally
			{
				// The connection closes whether the query succeeds or throws.
				data.CloseConnection();
			}
		}


		
		/// <summary>
		/// 根据从数据库中取得的数据，建立用户身份
		/// </summary>
		/// <param name="userInfoDataSet"></param>
		private void BuildIdentity(DataSet userInfoDataSet)
		{
			// The procedure must return three tables in this order: user, departments, filiales.
			BuildUserInfo(userInfoDataSet.Tables[0]);
			BuildDepartment(userInfoDataSet.Tables[1]);
			BuildFiliale(userInfoDataSet.Tables[2]);
		}

		/// <summary>
		/// 建立用户身份信息
		/// </summary>
		/// <param name="table"></param>
		private void BuildUserInfo(DataTable table)
		{
			// Only the first row counts. An empty table throws here.
			DataRow row = table.Rows[0];
			UserID = row["UserID"].ToString();
			UserCode = row["UserCode"].ToString();
			UserName = row["UserName"].ToString();
		}

		/// <summary>
		/// 建立用户归属部门身份信息
		/// </summary>
		/// <param name="table">资源表格</param>
		private void BuildDepartment(DataTable table)
		{
			// The array is sized to the row count, so zero rows give an empty array, never null.
			// The struct elements are filled in place through the index.
			departments = new Department[table.Rows.Count];
			for (int i = 0; i < table.Rows.Count; i++)
			{
				departments[i].DepID			= table.Rows[i]["DepID"].ToString();
				departments[i].DepName			= table.Rows[i]["DepName"].ToString();
				departments[i].DepFullPathName	= table.Rows[i]["DepFullPathName"].ToString();
			}
	
		}

		/// <summary>
		/// 建立用户归属分公司信息
		/// </summary>
		/// <param name="table">资源表格</param>
		private void BuildFiliale(DataTable table)
		{
			// GetUserFilialeID and GetUserFilialeName in PageBase return a value only when this
			// array holds exactly one entry.
			filiales = new Department[table.Rows.Count];
			for (int i = 0; i < table.Rows.Count; i++)
			{
				filiales[i].DepID				= table.Rows[i]["FilialeID"].ToString();
				filiales[i].DepName				= table.Rows[i]["FilialeName"].ToString();
				filiales[i].DepFullPathName		= table.Rows[i]["FilialeFullPathName"].ToString();
			}
	
		}
	}
}
