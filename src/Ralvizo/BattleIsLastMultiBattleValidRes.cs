/*
 * Response holding a single isValid flag for the last multi battle.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
	public class BattleIsLastMultiBattleValidRes : AppResBase
	{
		public bool		isValid;
	}
}
