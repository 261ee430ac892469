namespace Telnoto.iEQM.Common
{
	/// <summary>
	/// 系统帐号（SystemContext.SysAccount 的类型）。
	/// </summary>
	public class AccountData
	{
	}
}
