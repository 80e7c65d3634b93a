/*
 * Represents one row of a mission list. The owner fills missionMstRecord and listKey, then calls
 * SetUI to show or hide the row and pass in the shared icon textures. A click sends the record,
 * key, textures and row object to every subscribed handler.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Lorroren.Common;

namespace Ralvizo
{
	public class MissionListController : MonoBehaviour
	{
		[HideInInspector]
		public delegate void OnMissionListClickedDelegate(MissionMstRecord missionMstRecord, int listKey,IDictionary<string,Texture2D> itemIconTextureList, GameObject missionListObj);

		[SerializeField]
		private MissionListView missionListView;

		[HideInInspector]public MissionMstRecord missionMstRecord ;
		[HideInInspector]public int listKey = 0;
		[HideInInspector]public IDictionary<string,Texture2D> itemIconTextureList;
		private OnMissionListClickedDelegate onMissionListClickedEvent;

		public event OnMissionListClickedDelegate OnMissionListClickedEvent
		{
			add{onMissionListClickedEvent += value;}
			remove{onMissionListClickedEvent -= value;}
		}

		// 表示を設定する
		public void SetUI(bool displayFlg , IDictionary<string,Texture2D> ItemIconTextureList) {
			// The textures are stored before the view draws, so item rewards can be looked up
			// through the view's missionListCon field.
			itemIconTextureList = ItemIconTextureList;
			if (displayFlg) {				
				gameObject.SetActive(true);
				missionListView.SetUI (missionMstRecord);
			} else {
				gameObject.SetActive(false);
			}
		}

		public void OnMissionListClicked() {
			//delegateの登録があるなら処理を行う
			if (onMissionListClickedEvent != null) {
				// The New mark is cleared only when at least one handler is registered.
				missionListView.SetNewIconActive (false);
				onMissionListClickedEvent (this.missionMstRecord, this.listKey , this.itemIconTextureList , gameObject);
			}

		}
	
	}


}
