/*
 * Response wrapping one BattleDataRecord rather than a list of records.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]    
    public class BattleDataSelectRes : AppResBase
	{
		public BattleDataRecord	battleDataRecord;
	}
}
