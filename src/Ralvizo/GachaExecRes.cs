/*
 * Gacha execution response with result flags, the drawn objects and refreshed user, present, unit,
 * item and guide step records; ObjectRecord describes one drawn object.
 */
namespace Ralvizo {
    [MsgpackTypemap]
public class GachaExecRes : AppResBase {
		public bool isResult;

		public bool isUserUnitLimit; 

		public int switchFlg; 

		public int gachaType; 

		public int showPattern;

		public ObjectRecord[] objectInfo;

		public bool isAdditionalPresent;

		public int scheduleId;

		public UserDataRecord userDataRecord;

		public PresentDataRecord[] presentDataRecordList;

		public UserUnitDataRecord[] userUnitDataList;

		public UserItemDataRecord[] userItemDataList;
		
		public UserGuideStepDataRecord userGuideStepData;
}

public class ObjectRecord {
		/// <summary>
		/// Long log id, unlike the int ids elsewhere in this record.
		/// </summary>
		public long userUnitLogId;

		public int objectId;

		public int rarity;

		public int maxRarity;

		public int objectType;

		public string img;

		public string img3d;

		public string objectName;

		/// <summary>
		/// isNew is an int, not a bool like isPresent.
		/// </summary>
		public int isNew;

		public bool isPresent;

		public int element;
}


}
