/*
 * Shows kill-point markers that follow a target Transform: Start initialises each pooled marker,
 * Update re-projects the playing ones every frame so they track a moving target, and SetActive
 * hands the target to the first idle marker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// キルポイント演出.
	/// </summary>
	public class BattleDirectionKillPoint : MonoBehaviour
	{
		/// <summary>
		/// 演出オブジェ
		/// </summary>
		[SerializeField]
		List<BattleDirectionKillPointPrefab> listIconPool;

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
				//演出中か
				if (listIconPool[i].GetIsPlaying())
				{
					listIconPool[i].UpdatePosition();
				}
			}
		}


		/// <summary>
		/// 演出を起動
		/// </summary>
		/// <param name="transTarget">対象のトランスフォーム</param>
		public void SetActive(Transform transTarget)
		{
			for (int i = 0, len = listIconPool.Count; i < len; i++)
			{
				if (!listIconPool[i].GetIsPlaying())
				{
					// Only one marker starts per call; if all are playing, nothing is shown.
					listIconPool[i].SetUI(transTarget);
					break;
				}
			}
		}

	}
}
