/*
 * Response holding a single isEnd flag about the last battle.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
	public class BattleIsEndLastBattleRes : AppResBase
	{
		public bool	isEnd;
	}
}
