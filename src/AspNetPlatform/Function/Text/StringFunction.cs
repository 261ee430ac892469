using System;
using System.Globalization;
using System.Text;

namespace AspNetPlatform.Function.Text
{
	/// <summary>
	/// String helpers of the platform.
	/// </summary>
	public class StringFunction
	{
		/// <summary>
		/// Splits the text at every occurrence of the separator, which may be several characters long.
		/// Empty parts are kept.
		/// </summary>
		/// <param name="text">text to split</param>
		/// <param name="separator">separator</param>
		/// <returns>the parts</returns>
		public static string[] Split(string text, string separator)
		{
			return text.Split(new string[] { separator }, StringSplitOptions.None);
		}

		/// <summary>
		/// Encodes text for use between single quotes in SQL: each quote is doubled.
		/// </summary>
		/// <param name="text">text to encode</param>
		/// <returns>the encoded text</returns>
		public static string StringEncode(string text)
		{
			return text.Replace("'", "''");
		}

		/// <summary>
		/// Reverses StringEncode: a value enclosed in single quotes, as StringEncode's callers write it,
		/// gives the text between them; in any value each doubled quote becomes one.
		/// </summary>
		/// <param name="text">text to decode</param>
		/// <returns>the decoded text</returns>
		public static string StringDecode(string text)
		{
			if (text.Length > 1 && text[0] == '\'' && text[text.Length - 1] == '\'')
			{
				text = text.Substring(1, text.Length - 2);
			}
			return text.Replace("''", "'");
		}

		/// <summary>
		/// Writes the bytes as hexadecimal text, two digits a byte.
		/// </summary>
		/// <param name="bytes">bytes to write</param>
		/// <returns>the hexadecimal text</returns>
		public static string ByteArrayToHexString(byte[] bytes)
		{
			StringBuilder sb = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
			{
				sb.Append(b.ToString("X2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Reads hexadecimal text written by ByteArrayToHexString back into bytes.
		/// </summary>
		/// <param name="hex">hexadecimal text</param>
		/// <returns>the bytes</returns>
		public static byte[] HexStringToByteArray(string hex)
		{
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			}
			return bytes;
		}
	}
}
