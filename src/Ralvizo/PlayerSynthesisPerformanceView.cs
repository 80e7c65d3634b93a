/*
 * Fills the battle-record panel from a PlayerInfoRes. SetUI adds the free, colosseum and royal
 * counters into four totals, then fills the highest-reached and current rank sections from the
 * colosseum class master. It then starts a coroutine that builds the used-unit icons. The
 * coroutine keeps only units whose master exists and loads any uncached sprite from the server,
 * one unit at a time, before making that unit's icon under the grid, so the icons appear in order.
 * Rank icons are not set here: setReachingClassIcon and setCurrentClassIcon assign them
 * separately.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Lorroren.Common;
using Lorroren;

namespace Ralvizo
{
	/// <summary>
	/// 戦績を管理するViewクラス
	/// </summary>
	public class PlayerSynthesisPerformanceView : BasePlayerInfoView {
		[SerializeField]
		private Text 		textTotalPlayNum;						//!< タイトル「戦績」の「プレイ回数」のテキストコンポーネント
		[SerializeField]
		private Text 		textTotalKillNum;						//!< タイトル「戦績」の「撃破総数」のテキストコンポーネント
		[SerializeField]
		private Text 		textTotalDeadNum;						//!< タイトル「戦績」の「戦闘不能総数」のテキストコンポーネント
		[SerializeField]
		private Text 		textTotalDamageNum;						//!< タイトル「戦績」の「被ダメージ総数」のテキストコンポーネント
		public  UseUnitView UseUnit;								//!< 使用ユニットビュークラス
		public ReachingClassView ReachingClass;						//!< 到達ランクビュークラス
		public CurrentClassView CurrentClass;						//!< 現在ランクビュークラス

		/// <summary>
		/// Shared by both rank setters to turn a class master id into its record.
		/// </summary>
		ColosseumDataAccess colosseumDataAccess = new ColosseumDataAccess();						//!< コロシアムデータアクセスクラス

		/// <summary>
		/// 戦績のUI設定
		/// </summary>
		public void SetUI(PlayerInfoRes playerInfo){
			BattleUserCareerDataRecord battleUserCareerDataRecord = playerInfo.battleUserCareerData;
			ColosseumUserDataRecord colosseumUserDataRecord = playerInfo.colosseumUserData;
			BattleUseUnit[] useUnitList = playerInfo.useUnitList;

			//各フィールドの値を合算（相互対戦、対戦による値を含む）
			int totalPlayCount =  battleUserCareerDataRecord.freePlayCount + colosseumUserDataRecord.playCount + battleUserCareerDataRecord.royalPlayCount;
			int totalKillCount =  battleUserCareerDataRecord.freeTotalKillCount + colosseumUserDataRecord.totalKillCount + battleUserCareerDataRecord.royalTotalKillCount;
			int totalBeKilledCount =  battleUserCareerDataRecord.freeTotalBeKilledCount + colosseumUserDataRecord.totalBeKilledCount + battleUserCareerDataRecord.royalTotalBeKilledCount;
			long totalDamagePoint =  battleUserCareerDataRecord.freeTotalDamagePoint + colosseumUserDataRecord.totalDamagePoint + battleUserCareerDataRecord.royalTotalDamageCount;

			// Each total is turned into its decimal string and passed through the localization
			// lookup before it is shown.
			textTotalPlayNum.text = Lorroren.Localize.T.Get().GetString(totalPlayCount.ToString());
			textTotalKillNum.text  = Lorroren.Localize.T.Get().GetString(totalKillCount.ToString());
			textTotalDeadNum.text  = Lorroren.Localize.T.Get().GetString(totalBeKilledCount.ToString());
			textTotalDamageNum.text  = Lorroren.Localize.T.Get().GetString(totalDamagePoint.ToString());

			setReachingClassView(colosseumUserDataRecord);
			setCurrentClassView(colosseumUserDataRecord);

			//使用ユニット
			StartCoroutine(GenerateUseUnitIconSync(useUnitList));

		}

		/// <summary>
		/// ユニットアイコンオブジェクトを生成
		/// </summary>
		private void createUnitIcon(UnitIconButtonModel unitIconButtonModel, int useCount){
			// Makes a copy of the UseUnit prefab and attaches it to the grid without keeping world
			// position. It fills the copy through PlayerInfoUnitUseIconView and subscribes
			// ShowUnitDetail to its click event.
			var  _listItem = Instantiate(UseUnit.ObjUnitIcon);
			Transform listItemTransform = _listItem.transform;
			listItemTransform.SetParent (UseUnit.ObjGrid.transform, false);
			PlayerInfoUnitUseIconView unitUseIconView = _listItem.GetComponent<PlayerInfoUnitUseIconView>();
			unitUseIconView.SetUI(unitIconButtonModel, useCount);
			unitUseIconView.OnClickIcon+=ShowUnitDetail;
		}

		public void ShowUnitDetail(GameObject icon){
		}

		/// <summary>
		/// Turns the loaded model and the display settings into detail parameters and opens the
		/// unit-detail popup. It has the same callback shape that PlayerNameView passes to
		/// UnitDetailGetResource.
		/// </summary>
		public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
		{
			var param = UnitLogic.GetUnitDetailData (res, desplay, layoutType);
			PopupManager.Instance.OpenUnitDetail (param);
		}

		/// <summary>
		/// 使用しているユニット
		/// </summary>
		public List<UnitIconButtonModel> GetMyUnitModelList(BattleUseUnit[] useUnitList)
		{
			// Units whose master lookup leaves UnitMst null are skipped, and the rest keep their
			// order. Example: three used units where only the middle one is unknown give a list of
			// two models.
			List<UnitIconButtonModel> myUnitModelList = new List<UnitIconButtonModel>();
			foreach(BattleUseUnit battleUseUnit in useUnitList){
				var unitIconButtonModel = new UnitIconButtonModel();
				unitIconButtonModel.InitializeUnitMst(battleUseUnit.unitMstId);
				if(unitIconButtonModel.UnitMst==null){
					continue;
				}
				myUnitModelList.Add(unitIconButtonModel);
			}
			return myUnitModelList;
		}

		/// <summary>
		/// 使用ユニットのアイコンを表示
		/// </summary>
		private IEnumerator GenerateUseUnitIconSync(BattleUseUnit[] useUnitList){
			List<UnitIconButtonModel> unitModelList = GetMyUnitModelList(useUnitList);
			for(int i = 0; i <= unitModelList.Count-1; i++ ){
				var unitIconButtonModel = unitModelList[i];
				// A sprite already cached by UnitIconLoader is reused. Otherwise the coroutine
				// waits for the server load and then reads the cache again on the next line.
				if(RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(unitIconButtonModel.UnitMst.unitMstId) == null){
					yield return StartCoroutine(RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.LoadUnitSpriteFromServer(unitIconButtonModel.UnitMst.unitMstId));
				}
				unitIconButtonModel.unitIconSprite = RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(unitIconButtonModel.UnitMst.unitMstId);
				createUnitIcon(unitModelList[i], useUnitList[i].useCount);
			}
		}

		/// <summary>
		/// 到達ランクのUI設定
		/// </summary>
		private void setReachingClassView(ColosseumUserDataRecord colosseumUserDataRecord)
		{
			// The highest rank uses maxColosseumClassMstId, while the current rank below uses
			// colosseumClassMstId.
			ColosseumClassMstRecord colosseumClassMstRecord = colosseumDataAccess.GetColosseumClassMst(colosseumUserDataRecord.maxColosseumClassMstId);
			// The rank label is the large class name and the middle class name joined by one
			// space.
			ReachingClass.textHighestReachingClass.text  = Lorroren.Localize.T.Get().GetString(colosseumClassMstRecord.largeClassName + " " + colosseumClassMstRecord.middleClassName);
			ReachingClass.textHighestReachingClassPt.text  = Lorroren.Localize.T.Get().GetString(colosseumUserDataRecord.maxPoint.ToString());
			// The date uses the yyyy/MM/dd pattern: a four-digit year, then a two-digit month and
			// day, separated by slashes.
			ReachingClass.textReachingDate.text  = Lorroren.Localize.T.Get().GetString(colosseumUserDataRecord.maxPointDate.ToString("yyyy/MM/dd"));
		}

		/// <summary>
		/// 到達ランクのアイコンを設定
		/// </summary>
		public void setReachingClassIcon(Sprite spriteIcon){
			ReachingClass.imageClassIcon.sprite = spriteIcon;
		}

		/// <summary>
		/// 現在ランクのUI設定
		/// </summary>
		private void setCurrentClassView(ColosseumUserDataRecord colosseumUserDataRecord)
		{
			ColosseumClassMstRecord colosseumClassMstRecord = colosseumDataAccess.GetColosseumClassMst(colosseumUserDataRecord.colosseumClassMstId);
			CurrentClass.textCurrentClass.text  = Lorroren.Localize.T.Get().GetString(colosseumClassMstRecord.largeClassName + " " + colosseumClassMstRecord.middleClassName);
			CurrentClass.textCurrentClassPt.text  = Lorroren.Localize.T.Get().GetString(colosseumUserDataRecord.point.ToString());
		}

		/// <summary>
		/// 現在ランクのアイコンを設定
		/// </summary>
		public void setCurrentClassIcon(Sprite spriteIcon){
			CurrentClass.imageClassIcon.sprite = spriteIcon;
		}

		/// <summary>
		/// Serializable, so the inspector can assign these grouped references as one nested field
		/// on the view.
		/// </summary>
		[System.Serializable]
		public class UseUnitView
		{
			public GameObject ObjNoDeta;	//!< 使用ユニットがいないと言うオブジェクト
			public GameObject ObjGrid;		//!< 使用ユニットの親オブジェクト
			public GameObject ObjUnitIcon;	//!< 使用ユニットのプレハブオブジェクト
		}

		[System.Serializable]
		public class ReachingClassView
		{
			public Image imageClassIcon;					//!< タイトル「到達ランク」の「アイコン」のテキストコンポーネント
			public Text textHighestReachingClass;			//!< タイトル「到達ランク」の「ランク」のテキストコンポーネント
			public Text textHighestReachingClassPt;			//!< タイトル「到達ランク」の「ランクPT」のテキストコンポーネント
			public Text textReachingDate;					//!< タイトル「到達ランク」の「ランク到達日」のテキストコンポーネント
		}

		[System.Serializable]
		public class CurrentClassView
		{
			public Image imageClassIcon;					//!< タイトル「現在ランク」の「アイコン」のテキストコンポーネント
			public Text textCurrentClass;					//!< タイトル「現在ランク」の「ランク」のテキストコンポーネント
			public Text textCurrentClassPt;					//!< タイトル「現在ランク」の「ランクPT」のテキストコンポーネント
		}
	}
}
