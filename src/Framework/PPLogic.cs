/*
 * Reads one serial number per line from a text file and splits the lines into a set of accepted
 * numbers and the caller's collection of rejects, each keyed by the line. A line is accepted only
 * if it passes a 16-digit check whose last two digits are computed from the first fourteen.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;

namespace Framework
{
	public class PPLogic
	{
		public static HybridDictionary ReadSNfromFile(string path,ref HybridDictionary badsn)
		{
			HybridDictionary hd=new HybridDictionary();
			TextReader reader=null;
			try
			{
				reader=new StreamReader(path);
				for(string line=reader.ReadLine();line!=null;line=reader.ReadLine())
				{
					// A line is recorded in badsn only once, so a line that is already there keeps
					// its first reason.
					if(!ValidateSN(line))
					{
						if(!badsn.Contains(line))
							badsn.Add(line,"条形码验证失败");
						continue;
					}
					if(hd.Contains(line))
					{
						if(!badsn.Contains(line))
							badsn.Add(line,"重复");
						continue;
					}
					hd.Add(line,line);
				}
				reader.Close();
			}
			catch
			{
				if(reader!=null) reader.Close();
				throw new Exception("格式非法");
			}
			return hd;
		}

		public static bool ValidateSN(string sn)
		{
			if(sn=="") return false;
			// Exactly 16 digits, 0 to 9, and nothing else.
			Regex reg=new Regex(@"^[0-9]{16}$");
			if(!reg.IsMatch(sn)) return false;
			char[] ch1=sn.Substring(0,14).ToCharArray();
			int[] n1=new int[14];
			for(int i=0;i<ch1.Length;i++)
				n1[i]=ch1[i]-48;
			int mod=n1[13];
			int sum1=0;
			int sum2=0;
			if(mod%2==0)
				sum1=n1[1]+n1[3]+n1[5]+n1[7]+n1[9]+n1[11]+n1[13];
			else
				sum1=n1[0]+n1[2]+n1[4]+n1[6]+n1[8]+n1[10]+n1[12];
			// The digit at index 13 picks the parity above and the start of a five-digit window,
			// which ends at index 13 at most (9+4), so the window stays within the fourteen
			// digits.
			for(int i=mod;i<=mod+4;i++)
				sum2=sum2+n1[i];
			// Example: the digits 12345678901232 give mod 2, sum1 24 from the odd indices, sum2
			// 3+4+5+6+7=25, and (100-24+25)*2%100=2, so the serial must end in 02.
			int chkv=(100-sum1+sum2)*mod%100;
			string chk=chkv.ToString("D2");
			if(sn.Substring(14,2)==chk)
				return true;
			return false;
		}

		private static int[] GetCodeArray(string part1,string part2,string part3)
		{
			string sn=part1+part2+part3;
			char[] ch1=sn.ToCharArray();
			int[] n1=new int[ch1.Length];
			for(int i=0;i<ch1.Length;i++)
				n1[i]=ch1[i]-48;
			return n1;
		}
	}
}
