/*
 * Response wrapping a single battle career data record, not a list.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
	public class BattleUserCareerDataRes : AppResBase
	{
		public BattleUserCareerDataRecord	battleUserCareerData;
	}
}
