/*
 * Query function that takes its parameters from a delimited condition string and sends its results
 * to a release target. The constructor stores both values. The base Execute calls the overrides
 * below only when it runs, so changing either property before Execute changes what is sent and
 * where results go.
 */
using AspNetPlatform.Framework.Parse;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.CommonFunction
{
	public class FunctionQueryList : CommonFunctionBase
	{
		private string queryConditionString;
		private IReleaseDataSource releaseTarget;

		public FunctionQueryList(string queryConditionString,IReleaseDataSource releaseTarget)
		{
			this.QueryConditionString=queryConditionString;
			this.ReleaseTarget=releaseTarget;
		}

		public string QueryConditionString
		{
			get
			{
				return queryConditionString;
			}
			set
			{
				queryConditionString=value;
			}
		}

		public IReleaseDataSource ReleaseTarget
		{
			get
			{
				return releaseTarget;
			}
			set
			{
				releaseTarget=value;
			}
		}

		public override IEntrance CreateEntrance()
		{
			Entrance entrance=new Entrance();
			// Seperator1 and Seperator2 fill the places that ", " and " = " fill in
			// Function.TranslateEntranceToExit.
			entrance.Add(new CollectString(Seperator.Seperator1,Seperator.Seperator2,QueryConditionString));
			return entrance;
		}

		public override IExit CreateExit()
		{
			Exit exit=new Exit();
			exit.Add(new ReleaseDataSource(releaseTarget));
			return exit;
		}
	}
}
