/*
 * Fills the recycled scroll list of other guild members on the expulsion page. Initialize takes
 * OtherUserDataList from the guild model, passes it with the row prefab to ScrollLoopLogic,
 * scrolls to the top and fills the pooled rows. When there are no members, it shows NoDataTitle
 * instead. Recycled rows are refilled through OnScrollUp and OnScrollDown. A tap on a row's unit
 * icon loads that unit's detail and opens the unit detail popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

namespace Ralvizo
{
	public class GuildMemberExpulsionListView : BaseGuildView {
		[SerializeField]
		private GameObject grid;                                    //メンバーリストのコンテンツエリア
		[SerializeField]
		private GameObject listPrefab;                              //メンバーリストの各行のプレハブ
		[SerializeField]
		private UnityEngine.UI.ScrollRect scrollRect;               //ScrollRect
		[SerializeField]
		private ListScrollViewLoop scrolLoop;                       //スクロールの判定
		public GameObject NoDataTitle;                              //メンバーがいなかった時にでるオブジェクト

		GuildModel guildModel;

		List<GuildUserDataEntity> guildMemberList = new List<GuildUserDataEntity>();
		IDictionary<string, Texture2D> unitIconTexture;

		ScrollLoopLogic<GuildUserDataEntity> scrollLoopLogic = new ScrollLoopLogic<GuildUserDataEntity>();
		UnitMstAccess unitMstAccess = new UnitMstAccess();

		//=============================Unity=============================
		// 初期化
		public void Initialize(GuildModel guildModel) {
			this.guildModel = guildModel;
			// データをセットする
			guildMemberList = guildModel.MyGuildData.OtherUserDataList;
			// Reset on every Initialize, including the rebuild after an expulsion; only an empty
			// list turns it back on.
			NoDataTitle.SetActive(false);
			// scrollViewに渡すマスタ
			scrollLoopLogic.Initialize(listPrefab, scrolLoop, guildMemberList);
			scrollLoopLogic.OnScrollUp = OnScrollUp;
			scrollLoopLogic.OnScrollDown = OnScrollDown;
			// Moves the ScrollRect to its top (normalized position 1), so each rebuild starts at
			// the first member.
			setScrollRect();

			if (guildMemberList.Count >= 1)
				createPrefab();
			else
				NoDataTitle.SetActive(true);
		}

		
		// PrefabにDataを設定
		void createPrefab()
		{
			int iNum = 0;               // フォーカス位置であるための変数

			// 表示サイズ分を01から再生成
			List<GameObject> objectList = scrolLoop.GetObjList();
			int createObjectCount = objectList.Count;
			int masterListCount = guildMemberList.Count;
			// Fills min(pool size, member count) rows. For example, 6 pooled rows and 2 members
			// fill rows 0 and 1 only.
			for (int i = 0; i < createObjectCount && i < masterListCount; i++)
			{
				objectList[i].SetActive(true);
				// iNum equals i, which staggers each first row's tween by its position; reset is
				// true here.
				createUserData(objectList[i], guildMemberList[i], iNum, true);
				iNum++;
			}
		}

		//Prefabにguild情報を挿入
		void createUserData(GameObject obj, GuildUserDataEntity memberData, int iNum, bool reset){
			GuildMemberExpulsionPrefabView view  = obj.GetComponent<GuildMemberExpulsionPrefabView>();

			view.Initialize(memberData, iNum);
			view.StartTween(reset);
			// MakeIcon must come before SetUIUnit, which fills the icon that MakeIcon creates.
			view.MakeIcon();
			view.SetUIUnit(memberData);
			view.OnClickIcon = ShowUnitDetail;
			obj.SetActive(true);
		}

		//ScrollRectでListを何度も作らないように
		void setScrollRect() {
			// 一度、 1f にする
			scrollRect.verticalNormalizedPosition = 1f;
		}
		#region UserDetail
		public void OnScrollUp(GameObject obj, GuildUserDataEntity memberData) {
			// Recycled rows get iNum 0 and no tween reset.
			createUserData(obj, memberData, 0, false);
		}
		
		public void OnScrollDown(GameObject obj, GuildUserDataEntity memberData) {
			createUserData(obj, memberData, 0, false);
		}
		#endregion

		// スクロールしてない時用のzeroVector
		public void InitializeScale() {
			// グリッドの数だけ回す
			for (int i = grid.transform.childCount-1; i >= 0; i--)
				grid.transform.GetChild(i).gameObject.transform.localScale = Vector2.zero;
		}
		
		// Unit詳細ポップアップを展開
		public void ShowUnitDetail(GameObject icon){
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Open);
			GuildMemberExpulsionPrefabView iconData = icon.GetComponent<GuildMemberExpulsionPrefabView>();
			UnitIconButtonModel unitIconButtonModel = new UnitIconButtonModel();
         	// Builds the detail request from the clicked row's unit record, reached through its
         	// prefab view.
         	unitIconButtonModel.Initialize(iconData.UserUnitData);
			UnitDetailGetResource.Instance.StartLoadResource(
				unitIconButtonModel,
					UnitDetailDesplay.Current,
					UnitDetailLayoutType.Battle,
					OnSuccess);
		}
	
		//------------
		// 成功したかどうか
		public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType){
			// Converts the loaded model into popup data and opens the unit detail popup.
			var popupData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
			PopupManager.Instance.OpenUnitDetail(popupData);
		}

	}//ClassEnd
}//Ralvizo
