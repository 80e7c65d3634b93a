/*
 * Plain field holder for match data: room numbers, entry result, party matching status and
 * division.
 */
using Ralvizo;

public class MatchDataRecord {
	public string ownRoomNoFull;
	public string ownRoomNo;
	public string enemyRoomNo;
	public bool entryResult;
	public PartyMatchingStatus partyMatchingStatus;
	public string playerDivision;
}
