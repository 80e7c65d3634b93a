/*
 * Response with the room number in short and long forms, plus userId, validTo, format, stage, rule
 * and a result flag.
 */
namespace Ralvizo
{
	[MsgpackTypemapAttribute]
	public class BattleRoomNoRes : AppResBase
	{
		public BattleFormat		battleFormat;
		public int				userId;
		public string			roomNo;
		public string			roomNoLong;
		public int				validTo;
		public int				stageId;
		public int				ruleId;
		public bool				result;
	}
}
