/*
 * Response carrying the battle master rows as a BattleMstRecord array.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
	public class BattleMstRes : AppResBase
	{
		public BattleMstRecord[] battleMstList;
	}
}
