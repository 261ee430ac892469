/*
 * Fills controls on a page from a data table. The analyser turns the table into name-value pairs,
 * and FillWeb walks the page's control tree recursively. For each control and each pair it asks
 * ControlReleaseCreator for a release object and applies the one it returns.
 */
using System.Data;
using System.Collections.Specialized;
using System.Web.UI;


namespace AspNetPlatform.Framework.Parse
{	
	public class ReleasePageField : IDataRelease
	{	
		//页面是Release在的页面，暂时只支持Release在一个页面上

		private Page	releasePage;

		//分析数据源
		public	IDataSourceAnalyser analyser;
		//一个页面对象，数据绑定在其上
		//分析类，分析数据集
		public	ReleasePageField(Page page,IDataSourceAnalyser analyser)
		{
			ReleasePage=page;
			Analyser=analyser;
		}

		public Page ReleasePage
		{
			get{return releasePage;}
			set{releasePage =value;}
		}

		public IDataSourceAnalyser Analyser
		{
			get{return analyser;}
			set{analyser=value;}
		}

		public void Release(DataTable dataSource)
		{
			//将页面上的控件 与数据集的值绑定在一起
			NameValueCollection nc=analyser.Analyse(dataSource);
			// Binding starts at the page root, so every nested control is visited.
			FillWeb(nc,ReleasePage);
		}

		public void Release()
		{
			// Passes a null table straight through to the analyser.
			Release(null);

		}
		
		protected void  FillWeb(NameValueCollection  nameValueCollection,Control control)
		{
			//对控件集合中的控件进行绑定
			foreach(Control singalControl in control.Controls)
			{
				// Every control is tried against every pair, so the work grows with controls times
				// pairs. The creator decides which pairs match.
				for(int i=0;i<=nameValueCollection.Count-1;i++)	
				{
					//绑定名称
					string strKey=nameValueCollection.Keys[i].ToString();
					//绑定值
					string strValue=nameValueCollection[i].ToString();
					// 绑定主类
					IControlRelease  crl=ControlReleaseCreator.CreateControlRelease(strKey,strValue,singalControl);

					if(crl!=null)
					{
						crl.SetRelease(strKey,strValue,singalControl);
					}

				}
				//如果含有子控件,递归调用
				if(singalControl.HasControls())
				{
					FillWeb(nameValueCollection,singalControl);
				}
			}

		}
	}
}
