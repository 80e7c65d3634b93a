/*
 * Fills a fixed row of enemy slots with a unit icon, an element icon and a count, hiding slots
 * that have no entry or a null entry. Enemies beyond the slot count are not shown, and SetUICount
 * ignores enemy numbers past the last slot.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
	public class BattleUIEnemyBlock : MonoBehaviour 
	{
		[SerializeField] BattleUIEnemyBlockPrefab[] listPrefab;

		public void SetUI(List<EnemyList> enemyList)
		{
			for (int i = 0, max = listPrefab.Length; i < max; i++)
			{
				if (i < enemyList.Count && enemyList[i] != null)
				{
					listPrefab[i].SetActive(true);
					listPrefab[i].SetUI(enemyList[i].spriteUnit, Ralvizo.RalvizoSingletonMonoBehaviour<Ralvizo.ViewElementEintity>.Instance.spriteListElementIcon[enemyList[i].iElement]);
					listPrefab[i].SetUICount(enemyList[i].iCount, true);
				}
				else
				{
					listPrefab[i].SetActive(false);
				}
			}
		}

		public void SetUICount(int iCount, int iEnemyNo, bool canRevival)
		{
			if (iEnemyNo >= listPrefab.Length)
			{
				return;
			}
			listPrefab[iEnemyNo].SetUICount(iCount, canRevival);
		}

		/// <summary>
		/// Plain data for one slot, filled by BattleUIMainCanvas.SetUIEnemyList.
		/// </summary>
		public class EnemyList
		{
			public Sprite spriteUnit;
			public int iElement;
			public int iCount;
		}
	}
}
