/*
 * Response carrying the battle tip master rows as an array.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
    public class BattleTipMstRes : AppResBase
	{
		public BattleTipMstRecord[] battleTipMstList;
	}
}
