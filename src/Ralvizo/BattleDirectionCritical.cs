/*
 * Shows critical markers from a fixed pool set in the inspector: Start initialises each one,
 * Update repositions only the ones still playing, and SetActive starts the first idle one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// クリティカル演出
	/// </summary>
	public class BattleDirectionCritical : MonoBehaviour
	{
		/// <summary>
		/// uiのオブジェプール
		/// </summary>
		[SerializeField]
		List<BattleDirectionCriticalPrefab> listCriticalPool;



		void Start()
		{
			for (int i = 0, len = listCriticalPool.Count; i < len; i++)
			{
				listCriticalPool[i].Init();
			}
		}


		void Update()
		{
			for (int i = 0, len = listCriticalPool.Count; i < len; i++)
			{
				//uiアニメション中の時
				if (listCriticalPool[i].GetIsPlaying())
				{
					listCriticalPool[i].UpdatePosition();
				}
			}
		}


		/// <summary>
		/// アニメション起動
		/// </summary>
		/// <param name="v3Pos">座標を入れる.</param>
		public void SetActive(Vector3 v3Pos)
		{
			for (int i = 0, len = listCriticalPool.Count; i < len; i++)
			{
				//uiアニメション中でない時
				if (!listCriticalPool[i].GetIsPlaying())
				{

					// If every marker is playing, no idle one is found and the request is dropped;
					// break keeps one call to one marker.
					listCriticalPool[i].SetUI(v3Pos);
					break;
				}
			}
		}

	}
}
