using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// One stage trap slot beside the deck status panel, showing the trap's icon. A missing trap
	/// record hides the slot and reports false, which stops the caller's trap list.
	/// </summary>
	public class BattleEntryDeckStatusItem : MonoBehaviour
	{
		[SerializeField]
		Image imageTrap;

		public IEnumerator Initialize(StageTrapPriorityMstRecord stageTrapRecord, Action<bool> callback)
		{
			bool isSet = stageTrapRecord != null;
			if (isSet)
			{
				yield return RalvizoSingletonMonoBehaviour<TrapIconLoader>.Instance.LoadTrapSpriteFromServer(stageTrapRecord.trapId);
				if (imageTrap != null)
				{
					imageTrap.sprite = RalvizoSingletonMonoBehaviour<TrapIconLoader>.Instance.GetTrapSprite(stageTrapRecord.trapId);
				}
			}
			gameObject.SetActive(isSet);
			callback(isSet);
		}
	}
}
