/*
 * Response carrying a user's solo battle history records as an array.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
    public class BattleSoloUserHistoryDataRes : AppResBase
    {
        public BattleSoloUserHistoryDataRecord[] battleSoloUserHistoryDataList;
	}
}
