/*
 * Does week arithmetic with Monday as day 1 and Sunday as day 7, plus one database lookup.
 * InputInWeek takes the latest record date for a retail ID, product and colour and tests whether a
 * date falls on or before the Sunday of that record's week. GetWeekNum counts the Monday-to-Sunday
 * weeks that cover two dates, and In4_5weeks and GetWeekParameter build on it.
 */
using System;
using System.Data.SqlClient;
using BluePrint.DBHelper.MsSql;

namespace Framework
{
	public class PSILogic
	{

		//调入后计算时间,以周计算
		public static bool InputInWeek(string RetailID,int ProductID,int Color,DateTime PSIdate)
		{
			MsSqlDb db=new MsSqlDb(MsSqlConnection.GetConn(BaseConfig.ConnectionString));
			string safeRetailID=RetailID==null?RetailID:RetailID.Replace("'","''");
			string Sql=string.Format("select max(psirq) as psirq from tb_psi where chpxh={0} and ys={1} and fdbh='{2}'",ProductID,Color,safeRetailID);
			SqlDataReader dr=db.ExecuteDataReader(Sql);
			if(!dr.Read())
			{
				dr.Close();
				db.Close();
				return false;
			}
			// max over zero rows still returns one row holding NULL, so this check, not the Read
			// above, is what catches a combination that has no records.
			if(dr["psirq"]==DBNull.Value)
			{
				dr.Close();
				db.Close();
				return false;			
			}
			
			DateTime psiRQ=Convert.ToDateTime(dr["psirq"]);
			dr.Close();
			db.Close();
			int w=0;
			switch(psiRQ.Date.DayOfWeek)
			{
				case DayOfWeek.Monday:
					w=1;
					break;
				case DayOfWeek.Tuesday:
					w=2;
					break;
				case DayOfWeek.Wednesday:
					w=3;
					break;
				case DayOfWeek.Thursday:
					w=4;
					break;
				case DayOfWeek.Friday:
					w=5;
					break;
				case DayOfWeek.Saturday:
					w=6;
					break;
				case DayOfWeek.Sunday:
					w=7;
					break;
				default:
					break;
			}

			// Example: a latest date on a Wednesday gives w=3, so the limit is four days later,
			// that Sunday; any earlier date also passes.
			if(PSIdate<=psiRQ.Date.AddDays(7-w))
				return true;
			return false;
		}

		public static int MyDayOfWeek(DateTime dateTime)
		{
			int w=0;
			switch(dateTime.DayOfWeek)
			{
				case DayOfWeek.Monday:
					w=1;
					break;
				case DayOfWeek.Tuesday:
					w=2;
					break;
				case DayOfWeek.Wednesday:
					w=3;
					break;
				case DayOfWeek.Thursday:
					w=4;
					break;
				case DayOfWeek.Friday:
					w=5;
					break;
				case DayOfWeek.Saturday:
					w=6;
					break;
				case DayOfWeek.Sunday:
					w=7;
					break;
				default:
					break;
			}

			return w;

		}

		public static bool In4_5weeks(DateTime dt1,DateTime dt2)
		{
			int n=GetWeekNum(dt1,dt2);
			if(n==4||n==5) return true;
			return false;
		}

		public static int GetWeekNum(DateTime dt1,DateTime dt2)
		{
			if(dt2<dt1) return 0;

			int w=MyDayOfWeek(dt1);
			// Moves dt1 back to its Monday and dt2 forward to its Sunday, so that partial weeks
			// count in full. Example: a Wednesday to the next week's Tuesday becomes Monday to the
			// following Sunday, 13 days, plus one makes 14, giving 2.
			DateTime x=dt1.AddDays(-w+1);

			w=MyDayOfWeek(dt2);
			DateTime y=dt2.AddDays(7-w);

			TimeSpan t=y.Subtract(x);
			int days=t.Days+1;
			days=days/7;
			return  days;
		}

		/// <summary>
		/// Returns Monday and Sunday dates per week in pairs; the array has at least 12 slots, and
		/// more when the range spans more than 6 weeks.
		/// </summary>
		public static string[] GetWeekParameter(DateTime dt1,DateTime dt2)
		{
			int w=MyDayOfWeek(dt1);

			int weeknum=GetWeekNum(dt1,dt2);

			string[] s=new string[Math.Max(12,weeknum*2)];

			DateTime x=dt1.AddDays(-w+1);

			for(int i=0;i<weeknum;i++)
			{
				s[i*2]=x.ToShortDateString();
				x=x.AddDays(6);
				s[i*2+1]=x.ToShortDateString();
				x=x.AddDays(1);
			}

			return s;
		}

	}
}
