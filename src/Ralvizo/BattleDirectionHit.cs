/*
 * Shows hit markers from a fixed pool set in the inspector: Start initialises each marker, Update
 * refreshes the screen position only for markers still playing, and SetActive starts the first
 * idle marker at a world position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// ヒット演出
	/// </summary>
	public class BattleDirectionHit : MonoBehaviour
	{

		/// <summary>
		/// uiオブジェクトプール
		/// </summary>
		[SerializeField]
		List<BattleDirectionHitPrefab> listIconPool;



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
		/// 演出起動
		/// </summary>
		/// <param name="v3Pos">V3 position.</param>
		public void SetActive(Vector3 v3Pos)
		{
			for (int i = 0, len = listIconPool.Count; i < len; i++)
			{
				if (!listIconPool[i].GetIsPlaying())
				{
					// With every marker playing, the loop finds none and the hit is not shown.
					listIconPool[i].SetUI(v3Pos);
					break;
				}
			}
		}

	}
}
