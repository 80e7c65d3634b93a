/*
 * Response carrying the solo battle master rows as one array.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
	public class BattleSoloMstRes : AppResBase
	{
		public BattleSoloMstRecord[] battleSoloMstList;
	}
}
