/*
 * Request naming a gacha schedule, slot type and gacha type as integers.
 */
using Lorroren.Http;

namespace Ralvizo {
public class GachaExecReq : ReqBase {
		public int scheduleId; //スケジュールID

		public int slotType; //0=ダイヤ、1=ストーン
	
		public int gachaType; //GachaCode

}
}
