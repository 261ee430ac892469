/*
 * Lists the kinds of action that a transaction log line records by name.
 */
namespace Telnoto.iEQM.Framework
{
	/// <summary>
	/// 操作类型。
	/// </summary>
	public enum ActionType
	{
		ADD,
		DELETE,
		MODIFY,
		QUERY,
		Login,
		Logout,
		SendMessage,
		ReceiveMessage,
		Other
	}
}
