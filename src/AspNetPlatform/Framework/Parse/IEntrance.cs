namespace AspNetPlatform.Framework.Parse 
{
	/// <summary>
	/// 对数据收集类进行的一个合并类
	/// </summary>
	public interface IEntrance
	{
		string GetParams();
	}
}
