/*
 * Gathers name-value pairs from registered collectors and renders them as one comma-separated
 * parameter string, such as "@Name = 'Tom', @Age = 30". GetParams asks each collector in the order
 * it was added. BuildParam then decides for each value whether to emit NULL, the value unchanged,
 * or a quoted and escaped literal.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.Globalization;
using System.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class Entrance:IEntrance
	{
		ArrayList collectors;
		public Entrance()
		{
			collectors=new ArrayList();
		}

		//一个用以收集HTML控件参数的集合
		public IDataCollect[] DataCollectors
		{
			get{
				   // Each read builds a fresh array copy, so GetParams rebuilds it on every pass
				   // of its loop.
				   IDataCollect[] dc=new IDataCollect[collectors.Count];
				   collectors.CopyTo(0,dc,0,collectors.Count);
				   return dc;
			   }
		}

		//返回DataCollectors的数量
		public int Count
		{
			get{return collectors.Count;}
		}

		//返回参数字符串
		public string GetParams()
		{
			StringBuilder sb=new StringBuilder();


			for(int i=0;i<Count;i++)
			{
				NameValueCollection nc=DataCollectors[i].Collect();
				if(nc!=null)
				{
					for(int j=0;j<nc.Count;j++)
					{
						sb.Append(", "); 
						sb.Append(BuildParam(nc.Keys[j],nc[j]));
					}
				}

			}

			if(sb.Length>0)
			{
				// Every pair was prefixed with ", ", so removing the first two characters drops
				// the leading separator.
				sb.Remove(0,2);			
			}
			return sb.ToString();
		}
		//向集合中添加收集类
		public void Add(IDataCollect collector)
		{
			collectors.Add(collector);
		}

		public void Remove(IDataCollect collector)
		{
			collectors.Remove(collector);
		}

		public void Clear()
		{
			collectors.Clear();
		}

		//根据key和value形成相应的字符串
		private string BuildParam(string key,string keyValue)
		{
			StringBuilder strAppend=new StringBuilder();
			
			//以@开始
			strAppend.Append("@");
			//需要传的参数
			strAppend.Append(key);
			strAppend.Append(" = ");
			//该参数的值
			if(keyValue==""||keyValue=="''")
			{

				// An empty value and an empty quoted string both become NULL.
				strAppend.Append("NULL");

			}
			else if(IsNumber(keyValue)||IsQuotedLiteral(keyValue))
			{
				// These go out unchanged: numbers parsed with the invariant culture (such as
				// "-1.5" or "1e3", but not "1,000") and quoted literals whose inner quotes are
				// already doubled.
				strAppend.Append(keyValue);
			}
			else
			{
				strAppend.Append("'");
				// Every other value has its quotes doubled, so O'Brien becomes 'O''Brien'.
				strAppend.Append(keyValue.Replace("'","''"));
				strAppend.Append("'");
			}
			return strAppend.ToString();
		}

		//判断是否为数值
		private static bool IsNumber(string value)
		{
			decimal number;
			return decimal.TryParse(value,NumberStyles.Float,CultureInfo.InvariantCulture,out number);
		}

		//判断是否为完整的单引号字符串
		private static bool IsQuotedLiteral(string value)
		{
			if(value.Length<2||value[0]!='\''||value[value.Length-1]!='\'')
			{
				return false;
			}
			string inner=value.Substring(1,value.Length-2);
			// Once the doubled quotes are removed, no single quote may remain. So "'it''s'"
			// passes, while "'a'b'" fails and gets requoted.
			return inner.Replace("''","").IndexOf('\'')<0;
		}

	
	}
}
