using System;
using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>プレゼント交換マスタ用データ構造</summary>
    [SQLite4Unity3d.Table("PrizeExchangeMst")]
    public class PrizeExchangeMstRecord : AppRecordBase
    {
		///<summary>プレゼント交換マスタID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int prizeExchangeMstId{get;set;}
		///<summary>資源の種類</summary>
		public int sourceType{get;set;}
		///<summary>資源ID</summary>
		public int sourceMstId{get;set;}
		///<summary>必要数</summary>
		public int requiredNum{get;set;}
		///<summary>プレゼントの種類</summary>
		public int prizeType{get;set;}
		///<summary>プレゼントID</summary>
		public int prizeMstId{get;set;}
		///<summary>交換回数制限</summary>
		public int changeLimitNum{get;set;}
		///<summary>有効期間(開始)</summary>
		public DateTime startTime{get;set;}
		///<summary>有効期間(終了)</summary>
		public DateTime endTime{get;set;}
		///<summary>交換回数に制限があるかどうか</summary>
		[Ignore]
		public bool HasLimitedCnt { get { return changeLimitNum > 0; } }
		///<summary>期間制限があるかどうか</summary>
		[Ignore]
		public bool HasLimitedTime { get { return endTime != default(DateTime); } }
	}
}
