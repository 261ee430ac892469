/*
 * Gathers name/value pairs from a page's control tree. Collect walks every descendant of the page
 * recursively. Each control that passes NeedCollect goes to the collector chosen by
 * ControlCollectorCreator, and that collector's pairs are merged into one collection. Controls
 * with no collector add nothing.
 */
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace AspNetPlatform.Framework.Parse
{
	public class CollectPageField : IDataCollect
	{
		private Page collectPage;
		private string functionSign;

		public CollectPageField(Page page,string functionSign)
		{
			this.CollectPage=page;
			this.FunctionSign=functionSign;
		}

		public CollectPageField(Page page) : this(page,null){}

		public Page CollectPage
		{
			get
			{
				return collectPage;
			}
			set
			{
				collectPage=value;
			}
		}

		public string FunctionSign
		{
			get
			{
				return functionSign;
			}
			set
			{
				functionSign=value;
			}
		}

		#region IDataCollect 成员

		public NameValueCollection Collect()
		{
			return CollectControls(collectPage);
		}

		#endregion

		/// <summary>
		/// Without a FunctionSign, every control passes. With one, a control is skipped if it lacks
		/// that attribute, or if it is neither an HtmlControl nor a WebControl.
		/// </summary>
		protected bool NeedCollect(Control control)
		{
			bool needCollect=true;
			if(FunctionSign!=null&&FunctionSign.Length>0)
			{
				if(control is HtmlControl)
				{
					HtmlControl hc=(HtmlControl)control;
					if(hc.Attributes[FunctionSign]==null){needCollect=false;}
				}
				else if(control is WebControl)
				{
					WebControl wc=(WebControl)control;
					if(wc.Attributes[FunctionSign]==null) {needCollect=false;}
				}
				else
				{
					needCollect=false;
				}
			}
			return needCollect;
		}

		protected NameValueCollection CollectControls(Control control)
		{
			NameValueCollection collection = new NameValueCollection();

			foreach(Control innerControl in control.Controls)
			{
				if(this.NeedCollect(innerControl))
				{
					IControlCollect collector=AspNetPlatform.Framework.Parse.ControlCollectorCreator.CreateControlCollector(innerControl);
					if(collector!=null)
					{
						collection.Add(collector.GetNameValueCollection(innerControl));
					}
				}

				// Children are searched even when their parent was skipped or had no collector, so
				// marked controls inside unmarked containers are still found.
				if(innerControl.HasControls())
				{
					collection.Add(this.CollectControls(innerControl));
				}
			}
			return collection;
		}
	}

}
