/*
 * Gacha screen display data: a response holding special, diamond, medal and ticket gacha entries
 * plus recent-pull reports, and the plain classes those fields use. The special and diamond
 * entries share most fields, while the special one adds pick-up units. Single and multiple bonus
 * lists have identical shapes.
 */
using System;

namespace Ralvizo {
[MsgpackTypemap]
public class GachaDisplayInfoRes : AppResBase {
	
		/// <summary>
		/// Result flag reported alongside the gacha entries.
		/// </summary>
		public bool isResult;
		
		public GachaTopSpecialInfo gachaTopSpecialInfo;

		public GachaTopDiamondInfo gachaTopDiamondInfo;

		public GachaMedalInfo gachaMedalInfo;
		
		/// <summary>
		/// Ticket gachas come as an array, unlike the single special, diamond and medal entries.
		/// </summary>
		public GachaTicketInfo[] gachaTicketInfo;
		
		public QuickReport[] quickReport;
}

public class GachaTopSpecialInfo {
		public int hasNum;
	
		public bool isRelease; 

		public int scheduleId; 
		
		public int infoId; 
		
		public string bannerImage;

		/// <summary>
		/// Pick-up units appear on the special entry but not on the diamond one.
		/// </summary>
		public PickUpUnit[] pickUpUnits;
		
		public int singleStoneNum;//ガチャ実行に必要なストーンの数（単発）
		
		public int multipleStoneNum;//ガチャ実行に必要なストーンの数（多段）
		
		/// <summary>
		/// Bonus lists for single and multiple pulls; both element types have identical fields.
		/// </summary>
		public SingleOmakeList[] singleOmake;
		
		public MultipleOmakeList[] multipleOmake;
		
		public string gachaName;

		/// <summary>
		/// Period kept as a string, not parsed to DateTime here.
		/// </summary>
		public string gachaDateTime;

		public RarityProbability rarityProbability;
		
		public int timeTableId;

		public int tableId;
}

public class PickUpUnit {
		public int unitId;
	
		public int unitUniqueId;
		
		public string pickUpUnitImage;

		public string name;

		public string type; 

		public int element; 
}

public class GachaTopDiamondInfo {
		public int hasNum;
		
		public bool isRelease; 

		public int scheduleId; 
		
		public int infoId; 
		
		public string bannerImage; 
		
		public int singleStoneNum;//ガチャ実行に必要なストーンの数（単発）
		
		public int multipleStoneNum;//ガチャ実行に必要なストーンの数（多段）
		
		public  SingleOmakeList[] singleOmake;
		
		public  MultipleOmakeList[] multipleOmake;
		
		public string gachaName;

		public string gachaDateTime;

		public RarityProbability rarityProbability;

		public int timeTableId;

		public int tableId;
}

/// <summary>
/// Single-pull bonus entry; same five fields as MultipleOmakeList.
/// </summary>
public class SingleOmakeList {
		public string objectImage;

		public int presentType;

		public int objectNum;

		public int objectRarity;

		public int objectElement;
}

public class MultipleOmakeList {
		public string objectImage;
		
		public int presentType;
		
		public int objectNum;
		
		public int objectRarity;
	
		public int objectElement;
}

public class GachaTicketInfo {
		public int hasNum;
	
		public int itemMstId;
	
		public bool isRelease; 

		public int scheduleId;
		
		public int infoId;
		
		public string bannerImage;
		
		public int singleStoneNum;//ガチャ実行に必要なストーンの数（単発）
		
		public int multipleStoneNum;//ガチャ実行に必要なストーンの数（多段）
		
		/// <summary>
		/// Ticket and medal entries describe bonuses with one comment string instead of bonus
		/// lists.
		/// </summary>
		public string omakeComment;
		
		public string gachaName;

		public string gachaDateTime;
}

public class GachaMedalInfo {
		public int hasNum;
	
		public bool isRelease; 

		public int scheduleId; 

		public int infoId; 

		public string bannerImage; 

		public int singleStoneNum;//ガチャ実行に必要なストーンの数（単発）

		public int multipleStoneNum;//ガチャ実行に必要なストーンの数（多段）

		public string omakeComment;

		public string gachaName;
}


public class QuickReport {
		public int unitMstId;//ユニットIMGを取得する

		public string unitImage;

		public string playerName;

		public string unitName;

		public int unitRarity;

		public int unitRarityMax;

		public int unitElement;

		/// <summary>
		/// The only field typed as DateTime, which is why the System import is needed.
		/// </summary>
		public DateTime getUnitTime;
}

/// <summary>
/// Five float values keyed by rarity level, stored as given in the response.
/// </summary>
public class RarityProbability {
		public float rarity30;

		public float rarity40;

		public float rarity50;

		public float rarity60;

		public float rarity70;
}
}
