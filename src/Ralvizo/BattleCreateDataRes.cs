/*
 * Response to a battle data create call, holding a single battleDataId.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
    public class BattleCreateDataRes : AppResBase
	{
		public int		battleDataId;
	}
}
