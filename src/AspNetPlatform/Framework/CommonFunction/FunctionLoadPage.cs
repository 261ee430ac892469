using System.Web;
using System.Web.UI;
using AspNetPlatform.Framework.Parse;

namespace AspNetPlatform.Framework.CommonFunction
{
	/// <summary>
	/// 页面装载功能的实现类, 用于在新页面加载后进行初始化行为。
	/// </summary>
	public class FunctionLoadPage : CommonFunctionBase
	{
		private Page collectReleasePage;
		private string param;

		/// <summary>
		/// The entrance and exit lists live as long as this object, and every Create, Add, Remove
		/// and Insert call changes those same lists.
		/// </summary>
		private Entrance entance = new Entrance();
		private Exit exit = new Exit();
		
		public FunctionLoadPage(Page page, string param)
		{
			// 设置控件输入输出发布的页面对象
			CollectReleasePage = page;

			// 请求参数的设置
			Param = param;
		}

		/// <summary>
		/// 设置或获取数据输入输出发布的页
		/// </summary>
		public Page CollectReleasePage
		{
			get{return collectReleasePage;}
			set{collectReleasePage = value;}
		}
		
		/// <summary>
		/// 设置或获取请求参数
		/// </summary>
		public string Param
		{
			get{return param;}
			set{param = value;}
		}

		/// <summary>
		/// 装载页面缺省时的输入接口
		/// </summary>
		/// <returns>输入接口</returns>
		public override IEntrance CreateEntrance()
		{
			// Each call appends another CollectURL to the shared entrance, next to any collectors
			// already added through AddEntrance.
			entance.Add(new CollectURL(collectReleasePage, param));
			
			return entance;
		}

		/// <summary>
		/// 为输入接口添加新的数据输入对象
		/// </summary>
		/// <param name="dataCollect">数据输入对象</param>
		public virtual void AddEntrance(IDataCollect dataCollect)
		{
			entance.Add(dataCollect);
		}

		/// <summary>
		/// 为输接口移除数据输入对象
		/// </summary>
		/// <param name="dataCollect">数据输入对象</param>
		public virtual void RemoveEntrance(IDataCollect dataCollect)
		{
			entance.Remove(dataCollect);
		}
	
		/// <summary>
		/// 装载页面缺省时的输出接口
		/// </summary>
		/// <returns>输出接口</returns>
		public override IExit CreateExit()
		{
			// The exit publishes in the order added: page fields from the row analyser, then
			// checks, then formulas. The insert and add methods below place further outputs
			// relative to these three.
			exit.Add(new ReleasePageField(collectReleasePage, new DataSourceAnalyserRow()));

			// 公式发布
			exit.Add(new ReleaseCheck(collectReleasePage));
			exit.Add(new ReleaseFormula(collectReleasePage));

			return exit;	
		}
		
		/// <summary>
		/// 为输出接口添加新的数据输出对象排在数据源之后发布
		/// </summary>
		/// <param name="releaseDataSource">数据输出对象</param>
		/// <param name="index">数据输出对象在数据源中的索引</param>
		public virtual void AddExit(IDataRelease releaseDataSource, int index)
		{
			// The index is the position of this output's data source in the data source list, not
			// its place in the publish order.
			exit.Add(releaseDataSource, index); 
		}
		
		/// <summary>
		/// 为输出接口添加新的数据输出对象排在数据源之后发布
		/// </summary>
		/// <param name="releaseDataSource">数据输出对象</param>
		public virtual void AddExit(IDataRelease releaseDataSource)
		{
			// With no index given, the output is tied to the first data source.
			AddExit(releaseDataSource, 0);
		}

		/// <summary>
		/// 为输出接口添加新的数据输出对象并定制其发布顺序
		/// </summary>
		/// <param name="releaseIndex">数据输出对象的排列位置</param>
		/// <param name="releaseDataSource">数据输出对象</param>
		/// <param name="sourceIndex">数据输出对象所对应数据源在数据源列表中的索引</param>
		public virtual void InsertExit(int releaseIndex, IDataRelease releaseDataSource, int sourceIndex)
		{
			// releaseIndex sets where the output sits in the publish order. sourceIndex picks its
			// data source, as in AddExit.
			exit.Insert(releaseIndex, releaseDataSource, sourceIndex);
		}
	}
}
