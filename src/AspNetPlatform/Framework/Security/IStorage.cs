/*
 * Contract for saving, loading and clearing named objects in some storage, one at a time or all
 * together.
 */
using System.Web.UI;
namespace AspNetPlatform.Framework.Security 
{
	/// <summary>
	/// 对象存储必须实现的功能
	/// </summary>
	public interface IStorage
	{
		void SaveObject(string objName,object objToSave);
		object LoadObject(string objName);
		void ClearObject(string objName);
		void ClearObject();
	}
}
