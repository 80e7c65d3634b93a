/*
 * Request sending a batch of BattlePhotonRttStatsDataRecord entries in one array.
 */
using Lorroren.Http;

namespace Ralvizo
{
	public class BattlePhotonRttStatsCreateReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public BattlePhotonRttStatsDataRecord[]	photonRttStatsList;
	}
}
