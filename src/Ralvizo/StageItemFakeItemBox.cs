/*
 * Keeps a pool of fake item box scene objects shared over Photon, and places one at a player's
 * unit when that player uses the item. On start the master client fills the pool up to eight
 * boxes. It tells every client, through SetStageTrapFakeItemBoxList, to add each new box to its
 * own stageTrapFakeItemBoxList. Process asks the master to run MakeItemBox, which reuses the first
 * inactive box or creates a new one. MakeItemBox then broadcasts a buffered SyncMakeItemBox, so
 * every client, including ones that join later, sets up the same box at the unit's position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ralvizo;

namespace Ralvizo
{
	// フェイクアイテムボックスの挙動に関するクラス
	public class StageItemFakeItemBox : Ralvizo.PhotonSingletonMonoBehaviour<StageItemFakeItemBox>
	{
		[SerializeField]
		GameObject objBoxPrefab;
		/// <summary>
		/// Photon resource path used for every box instantiation here; InstantiateSceneObject loads
		/// the box by this name, not through objBoxPrefab.
		/// </summary>
		string objBoxPrefabName = "Prefabs/Battle/Stage/Gimmick/Trap/GimmickTrapFakeItemBoxPrefab";

		public bool isAllUnitTarget;
		/// <summary>
		/// One flag shared by every run of SetFakeItemBoxObject and read by blink; a new run sets
		/// it false, which also ends the loop of any box still blinking.
		/// </summary>
		private bool isBlink;

		public GameObject stageTrapFakeItemBoxParent = null;
		public List<StageTrapFakeItemBox> stageTrapFakeItemBoxList = null;


		// Use this for initialization
		void Start()
		{
			if (PhotonNetwork.isMasterClient)
			{
				// i starts at the current Count, so the number of new boxes is fixed when the loop
				// begins: three boxes already listed yields five new ones, and eight or more
				// yields none.
				for (int i = stageTrapFakeItemBoxList.Count; i < 8; i++)
				{
					GameObject silencePartsPrefab = PhotonNetwork.InstantiateSceneObject(objBoxPrefabName, Vector3.zero, Quaternion.identity, 0, null);

					// Sent to all clients, the master included, so each one appends the same box
					// to its list by view id.
					photonView.RPC("SetStageTrapFakeItemBoxList", PhotonTargets.All, new object[] { silencePartsPrefab.GetPhotonView().viewID });
				}

			}
		}

		[PunRPC]
		public void SetStageTrapFakeItemBoxList(int itemBoxViewId)
		{
			PhotonView view = PhotonView.Find(itemBoxViewId);

			// The list is only appended to here, so it must already exist on every client before
			// the first call arrives.
			stageTrapFakeItemBoxList.Add(view.gameObject.GetComponent<StageTrapFakeItemBox>());
		}


		/// <summary>
		/// 呼び出し元
		/// </summary>
		public void Process(PlayerModel player)
		{
			// アイテムボックスを生成
			photonView.RPC("MakeItemBox", PhotonTargets.MasterClient, new object[] { player.UserId });
		}


		/// <summary>
		/// アイテムボックスを配置する
		/// </summary>
		[PunRPC]
		public void MakeItemBox(int userId)
		{
			// Set once an inactive pooled box is found; if it stays false, a new box is created
			// below.
			bool sisFilled = false;
			PlayerModel pm = PlayerController.Instance.GetPlayerByUserId(userId);
			Unit unit = pm.UnitModel.Unit;

			// Takes the first box whose isActive is false; boxes still in use are skipped.
			for (var i = 0; i < stageTrapFakeItemBoxList.Count; ++i)
			{
				if ( stageTrapFakeItemBoxList[i].isActive )
				{
					continue;
				}

				sisFilled = true;

				// AllBuffered so clients joining later replay the placement; the position sent is
				// the using unit's position as the master sees it.
				photonView.RPC("SyncMakeItemBox", PhotonTargets.AllBuffered, new object[] {
					pm.UserId, stageTrapFakeItemBoxList[i].gameObject.GetPhotonView().viewID, unit.transThis.position });

				break;
			}

			if (!sisFilled)
			{
				// Pool exhausted: it grows by one scene object.
				GameObject silencePartsPrefab = PhotonNetwork.InstantiateSceneObject(objBoxPrefabName, Vector3.zero, Quaternion.identity, 0, null);

				photonView.RPC("SyncMakeItemBox", PhotonTargets.AllBuffered, new object[] {
					pm.UserId, silencePartsPrefab.GetPhotonView().viewID, unit.transThis.position });

				// Added to the master's list only; no SetStageTrapFakeItemBoxList call is sent for
				// this box.
				stageTrapFakeItemBoxList.Add(silencePartsPrefab.GetComponent<StageTrapFakeItemBox>());
			}
		}


		[PunRPC]
		void SyncMakeItemBox( int userId, int itemBoxViewId, Vector3 position )
		{
			PlayerModel pm = PlayerController.Instance.GetPlayerByUserId(userId);
			PhotonView pview = PhotonView.Find(itemBoxViewId);
			StageTrapFakeItemBox sr = pview.gameObject.GetComponent<StageTrapFakeItemBox>();

			// Hands the owning player and the position to the box's own SetFakeItemBoxObject.
			sr.SetFakeItemBoxObject(pm, position);
		}



		/// <summary>
		/// Moves a box to the given position at unit scale, stamps the owner's user id and shows
		/// it. It then waits FakeItemBoxViewTime, blinks the box for ItemBoxBlinkTime and
		/// deactivates it with InActiveFakeItemBox(false).
		/// </summary>
		IEnumerator SetFakeItemBoxObject( PlayerModel player, int itemBoxViewId, Vector3 position )
		{
			PhotonView view = PhotonView.Find(itemBoxViewId);

			float blinkTime = StageItemEntity.Instance.ItemBoxBlinkTime;

			isBlink = false;

			GameObject obj = view.gameObject;
			StageTrapFakeItemBox stageTrapFakeItemBox = obj.GetComponent<StageTrapFakeItemBox>();

			Transform objTrans = obj.transform;
			objTrans.position = position;
			objTrans.localScale = Vector3.one;

			stageTrapFakeItemBox.iSetUserId = player.UserId;
			stageTrapFakeItemBox.SetView();

			yield return new WaitForSeconds( StageTrapDisplayEntity.Instance.FakeItemBoxViewTime );		// 2017_07_24 サウンドのため追加

			if (!stageTrapFakeItemBox.isActive) yield return null;	// ゲートを通った時

			isBlink = true;

			StartCoroutine(blink(stageTrapFakeItemBox));


			yield return new WaitForSeconds(blinkTime);

			if (!stageTrapFakeItemBox.isActive) yield return null;	// ゲートを通った時

			isBlink = false;
			stageTrapFakeItemBox.InActiveFakeItemBox( false );
		}

		/// <summary>
		/// Flips visibility once per frame while isBlink is set and the box is active; the first
		/// frame passes false because isActive starts true.
		/// </summary>
		IEnumerator blink(StageTrapFakeItemBox stageTrapFakeItemBox)
		{
			// 消えるとき、点滅させる
			bool isActive = true;
			while (isBlink && stageTrapFakeItemBox.isActive)
			{
				isActive = !isActive;
				stageTrapFakeItemBox.blink(isActive);
				yield return null;
			}
		}
	}
}
