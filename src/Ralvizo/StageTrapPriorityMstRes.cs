/*
 * Response extending AppResBase with an array of stage trap priority master records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class StageTrapPriorityMstRes : AppResBase {
		public StageTrapPriorityMstRecord[] stageTrapPriorityMstList;
	}
}
