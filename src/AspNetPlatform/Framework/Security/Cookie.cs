/*
 * Stores objects in the response cookie PF_Security, one sub-value per object name. SaveObject
 * binary-serializes the object, protects the bytes with MachineKey under a fixed purpose and
 * writes them as a hex string. LoadObject reverses these steps on the request cookie. Because
 * saving writes to the response and loading reads the request, a saved object can only be read on
 * a later request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Security
{
	/// <summary>
	/// CookieStorage 页面Cookie存储器
	/// </summary>
	public class Cookie : IStorage
	{
		private const string CookieName = "PF_Security";
		/// <summary>
		/// Protect and Unprotect must use the same purpose string; Unprotect throws for data that
		/// was altered or protected under another purpose.
		/// </summary>
		private const string CookiePurpose = "PF_Security.Cookie";

		private Page targetPage;

		/// <summary>
		/// 构造函数，提供目标页对象
		/// </summary>
		/// <param name="targetPage">用于存储的网页</param>
		public Cookie(Page targetPage)
		{
			this.targetPage = targetPage;
		}

		/// <summary>
		/// 将对象序列化后保存到Cookie中
		/// </summary>
		/// <param name="objName">对象的名称</param>
		/// <param name="objToSave">要保存的对象</param>
		public void SaveObject(string objName, object objToSave)
		{
			// 序列化对象
			IFormatter formatter = new BinaryFormatter();
			Stream stream = new MemoryStream();
			
			try
			{
				formatter.Serialize(stream, objToSave);
			}
			catch(Exception ex)
			{
				throw(ex);
			}

			// 读取序列化结果
			byte[] result = new byte[stream.Length];
			// The stream is rewound because Serialize leaves its position at the end.
			stream.Seek(0, SeekOrigin.Begin);
			stream.Read(result, 0, (int)stream.Length);

			// 保护数据并写入Cookie
			byte[] protectedResult = MachineKey.Protect(result, CookiePurpose);
			targetPage.Response.Cookies[CookieName][objName] = StringFunction.ByteArrayToHexString(protectedResult);

			// 关闭流
			stream.Close();
		}

		/// <summary>
		/// 从Cookie中装载指定名称的对象
		/// </summary>
		/// <param name="objName">要装载的对象的名称</param>
		/// <returns>反序列化得到的对象</returns>
		public object LoadObject(string objName)
		{
			// 从Cookie中取得保存的字符串，没有保存该对象时返回null
			HttpCookie cookie = targetPage.Request.Cookies[CookieName];
			string str = (cookie == null) ? null : cookie[objName];
			// A missing cookie and a missing sub-value both give null.
			if (str == null)
			{
				return null;
			}

			// 将字符串转换为byte[]并校验
			byte[] result = MachineKey.Unprotect(StringFunction.HexStringToByteArray(str), CookiePurpose);

			// 反序列化对象
			Stream stream = new MemoryStream(result);
			IFormatter formatter = new BinaryFormatter();
			return formatter.Deserialize(stream);
		}

		/// <summary>
		/// 清除所有响应Cookie
		/// </summary>
		public void ClearObject()
		{			
			// This empties the whole response cookie collection, not only the PF_Security cookie.
			targetPage.Response.Cookies.Clear();

		}

		/// <summary>
		/// 从响应的Cookie中移除指定名称的对象
		/// </summary>
		/// <param name="objName">要清除的对象的名称</param>
		public void ClearObject(string objName)
		{
			targetPage.Response.Cookies[CookieName].Values.Remove(objName);
			
		}
	}
}
