/*
 * Keeps a fixed pool of floating damage numbers under this transform. Start waits for the battle
 * bootstrap, stores the main camera and then builds the pool; the camera must come first because
 * each pooled item copies it when created. SetUIDamage plays the next idle item. Once
 * SetDataMyUnit has been called, Update keeps every playing item pinned to its world point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{
	public class BattleUIDamagePoint : MonoBehaviour
	{
		private bool initialized = false;
		#region inspector
		[SerializeField] Transform transThis;
		[SerializeField] GameObject objDamagePrefab;
		[SerializeField] int iPoolNum;
		[SerializeField] Color[] colorText;
		#endregion
		List<BattleUIDamagePointPrefab> prefabListPool;
		private Camera cameraView;
		private bool isUpdate = false;
		private Vector3 v3OldPos;

		void Start()
		{
			StartCoroutine(initialize());
		}
		
		private System.Collections.IEnumerator initialize()
		{
			while (!BattleBootstrap.Initialized)
			{
				yield return null;
			}
			SetData(CameraController.Instance.cameraMain);
			makePool();
		}

		void Update()
		{
			// Update can run before the coroutine has built the pool; this guard keeps it from
			// touching the empty list.
			if (!initialized)
			{
				return;
			}
			updatePosition();
		}

		private void updatePosition()
		{
			if (isUpdate)
			{
				for (int i = 0; i < iPoolNum; i++)
				{
					prefabListPool[i].UpdatePosition();
				}
			}
		}

		private void makePool()
		{
			prefabListPool = new List<BattleUIDamagePointPrefab>();
			for (int i = 0; i < iPoolNum; i++)
			{
				GameObject objMake = Instantiate(objDamagePrefab);
				Transform transMake = objMake.transform;

				transMake.SetParent(transThis);
				transMake.localPosition = Vector3.zero;
				transMake.localScale = Vector3.one;

				BattleUIDamagePointPrefab uiPrefab = objMake.GetComponent<BattleUIDamagePointPrefab>();
				// EndAnim hides the new item and marks it idle, so SetUIDamage can take it.
				uiPrefab.EndAnim();
				uiPrefab.SetDataCamera(cameraView);
				uiPrefab.Init();
				prefabListPool.Add(uiPrefab);
			}
			initialized = true;
		}

		public void SetUIDamage(int iDamage, Vector3 v3Pos, bool isMyDamage, BattleUnitElementModel.ElementRelation elementRelation)
		{
			// Takes the first idle item; when all iPoolNum items are playing, the damage number is
			// simply not shown.
			for (int i = 0, max = iPoolNum; i < max; i++)
			{
				if (!prefabListPool[i].GetPlaying())
				{
					if (isMyDamage)
					{
						prefabListPool[i].PlayAnim(iDamage, v3Pos);
						// Own damage moves to the last sibling so it draws above the other numbers
						// and uses colorText[2]; other damage uses colorText[1].
						prefabListPool[i].SetUITopView();
						prefabListPool[i].SetUIColor(colorText[2]);
					}
					else
					{
						prefabListPool[i].PlayAnim(iDamage, v3Pos);
						prefabListPool[i].SetUIColor(colorText[1]);
					}
					break;
				}
			}
		}

		public void SetData(Camera camera)
		{
			cameraView = camera;
		}

		public void SetDataMyUnit(PlayerModel player)
		{
			isUpdate = true;
		}
	}
}
