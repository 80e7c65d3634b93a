/*
 * Response carrying the battle common master rows as one array.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
	public class BattleCommonMstRes : AppResBase
	{
		public BattleCommonMstRecord[] battleCommonMstList;
	}
}
