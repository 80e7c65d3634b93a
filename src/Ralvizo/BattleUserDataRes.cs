/*
 * Response carrying battle user data records as a BattleUserDataRecord array.
 */
using Lorroren.Http;

namespace Ralvizo
{
	[MsgpackTypemapAttribute]
	public class BattleUserDataRes : AppResBase
	{
		public BattleUserDataRecord[] battleUserDataList;
	}
}
