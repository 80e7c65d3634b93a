/*
 * Shows killer markers from a fixed pool set in the inspector: Start initialises each marker,
 * Update refreshes the screen position of those still playing, and SetActive starts the first idle
 * marker at a world position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// キラー演出.
	/// </summary>
	public class BattleDirectionKiller : MonoBehaviour
	{

		/// <summary>
		/// uiオブジェプール
		/// </summary>
		[SerializeField]
		List<BattleDirectionKillerPrefab> listIconPool;



		void Start()
		{
			for (int i = 0, len = listIconPool.Count; i < len; i++)
			{
				listIconPool[i].Init();
			}
		}


		void Update()
		{
			for (int i = 0, len = listIconPool.Count; i < len; i++)
			{
				//演出中
				if (listIconPool[i].GetIsPlaying())
				{
					listIconPool[i].UpdatePosition();
				}
			}
		}


		/// <summary>
		/// 演出を起動
		/// </summary>
		/// <param name="v3Pos">座標を入れる.</param>
		public void SetActive(Vector3 v3Pos)
		{
			for (int i = 0, len = listIconPool.Count; i < len; i++)
			{
				if (!listIconPool[i].GetIsPlaying())
				{
					// If every marker is playing, the request is dropped; break keeps one call to
					// one marker.
					listIconPool[i].SetUI(v3Pos);
					break;
				}
			}
		}

	}
}
