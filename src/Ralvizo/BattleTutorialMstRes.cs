/*
 * Response carrying the battle tutorial master rows as an array.
 */
namespace Ralvizo
{
	[MsgpackTypemapAttribute]
	public class BattleTutorialMstRes : AppResBase
	{
		public BattleTutorialMstRecord[] battleTutorialMstList;
	}
}
