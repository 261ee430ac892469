/*
 * Binds a data table to a target. ReleaseDataSource forwards the table it receives to an
 * IReleaseDataSource, and DataGridReleaseAdapter is such a target: it sets a DataGrid's DataSource
 * and binds it.
 */
using System.Data;

namespace AspNetPlatform.Framework.Parse
{
	public class ReleaseDataSource : IDataRelease
	{
		private IReleaseDataSource target;

		public ReleaseDataSource(IReleaseDataSource target)
		{
			Target = target;
		}


		public IReleaseDataSource Target
		{
			get
			{
				return target;
			}
			set
			{
				target = value;
			}
		}

		#region IDataRelease 成员
		public void Release(DataTable dataSource ) 
		{
			Target.DataBind(dataSource);
		}

		public void Release()
		{
			// The parameterless overload passes null on to the target's DataBind.
			Release(null);
		}
		#endregion
	}	

	

/// <summary>
/// 把数据发布到DataGrid上的对象
/// </summary>
	public class DataGridReleaseAdapter : IReleaseDataSource
	{
		private System.Web.UI.WebControls.DataGrid grid;

		public DataGridReleaseAdapter(System.Web.UI.WebControls.DataGrid grid)
		{
			this.grid = grid;
		}

		#region IReleaseDataSource 成员

		public void DataBind(DataTable dataSource)
		{
			grid.DataSource = dataSource;
			grid.DataBind();

		}

		#endregion
	}
}
