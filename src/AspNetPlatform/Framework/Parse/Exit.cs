/*
 * Holds an ordered list of data releasers, each paired with the index of the DataSet table it
 * publishes. Two parallel ArrayLists keep a releaser and its table index at the same position, and
 * Add, Insert, Remove and Clear change both lists together. Execute walks the releasers in list
 * order and hands each the table its index selects, or null for index -1.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;

using AspNetPlatform.Function.Exception;

namespace AspNetPlatform.Framework.Parse
{
	public class Exit : IExit
	{
		/// <summary>
		/// Both lists must stay the same length, with entry i of one belonging to entry i of the
		/// other.
		/// </summary>
		private ArrayList releasers;
		private ArrayList dataSourceIndexs;


		public Exit()
		{
			releasers			= new ArrayList();
			dataSourceIndexs	= new ArrayList();
		}

		/// <summary>
		/// 获得所有的数据发布者
		/// </summary>
		/// <value>数据发布者列表</value>
		public IDataRelease[] DataReleaser
		{
			get
			{
				// Each read returns a new array copy, so changing the returned array leaves the
				// list untouched.
				IDataRelease[] arrayTemp = new IDataRelease[releasers.Count];
				releasers.CopyTo(0, arrayTemp, 0, releasers.Count);
				return arrayTemp;
			}
		}

		/// <summary>
		/// 获得Exit所持有的数据发布者数目
		/// </summary>
		/// <value>数据发布者的数目</value>
		public int Count
		{
			get
			{
				return releasers.Count;
			}
		}

		/// <summary>
		/// 运行所有的数据发布者，把预定的数据发布到指定的地方
		/// </summary>
		/// <param name="dataSource">数据发布者的数据来源</param>
		public void Execute(DataSet dataSource)
		{
			// Releasers run in list order; an Exit built by FunctionDeleteData, for example, shows
			// its message before refreshing the parent and closing the window. dataSource may be
			// null only when every index is -1.
			for (int i = 0; i < releasers.Count; i++)
			{
				DataReleaser[i].Release(GetDataSourceTable(dataSource, i));
			}
		}

		/// <summary>
		/// 将指定的releaser添加到Exit的数据发布者列表中
		/// </summary>
		/// <param name="releaser">需要被添加的数据发布者</param>
		/// <param name="sourceIndex">数据发布者使用的表在数据集中的索引位置</param>
		public void Add(IDataRelease releaser, int sourceIndex)
		{
			Insert(releasers.Count, releaser, sourceIndex);
		}

		/// <summary>
		/// 将指定的releaser添加到Exit的数据发布者列表中
		/// </summary>
		/// <param name="releaser">需要被添加的数据发布者</param>
		public void Add(IDataRelease releaser)
		{
			// The default index 0 points at the data set's first table.
			Add(releaser, 0);
		}

		/// <summary>
		/// 在列表中的指定releaseIndex位置添加releaser对象
		/// </summary>
		/// <param name="releaseIndex">被插入的数据发布者在列表中的索引值</param>
		/// <param name="releaser">需要被添加的数据发布者</param>
		/// <param name="sourceIndex">数据发布者使用的表在数据集中的索引位置</param>
		public void Insert(int releaseIndex, IDataRelease releaser, int sourceIndex)
		{
			releasers.Insert(releaseIndex, releaser);
			// The source index is kept at the releaser's position, so later entries shift with it.
			dataSourceIndexs.Insert(releaseIndex, sourceIndex);
		}

		public void Insert(int releaseIndex, IDataRelease releaser)
		{
			Insert(releaseIndex, releaser, 0);
		}

		/// <summary>
		/// 从Exit持有的数据发布者列表中移除指定的releaser。
		/// </summary>
		/// <param name="releaser">需要被移除的数据发布者</param>
		public void Remove(IDataRelease releaser)
		{
			// The index entry is removed at the releaser's position before the releaser itself.
			// ArrayList.IndexOf and Remove both act on the first match, so duplicates stay
			// aligned. Removing a releaser that is not in the list changes nothing.
			if (releasers.Contains(releaser))
			{
				dataSourceIndexs.RemoveAt(releasers.IndexOf(releaser));
			}
			releasers.Remove(releaser);
		}

		/// <summary>
		/// 从Exit持有的数据发布者列表中移除所有的数据发布者，将列表清空
		/// </summary>
		public void Clear()
		{
			releasers.Clear();
			dataSourceIndexs.Clear();
		}

		private DataTable GetDataSourceTable(DataSet dataSource, int releaserIndex)
		{
			try
			{
				int sourceIndex = Convert.ToInt32(dataSourceIndexs[releaserIndex]);
				// Index -1 means the releaser needs no table: null is returned without touching
				// dataSource.
				if (sourceIndex == -1)
				{
					return null;
				}
				return dataSource.Tables[Convert.ToInt32(dataSourceIndexs[releaserIndex])];
			}
			catch (IndexOutOfRangeException e)
			{
				// An index beyond the data set's tables makes DataTableCollection throw
				// IndexOutOfRangeException, which is rethrown as a logged exception saying the
				// releaser has no matching table.
				throw new ExceptionWriteLog(DateTime.Now, "AspNetPlatform.Framework.Parse.Exit", "GetDataSourceTable()", e.Message, "数据发布对象无法与数据源中的表对应！");
			}
		}
	}
}
