/*
 * Shows the thunder effect object, then hides it again after fTime seconds through a coroutine.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
	public class BattleUIItemThunder : MonoBehaviour
	{
		[SerializeField] GameObject objEff = null;
		#region inspector
		[FloatLabelAttribute("再生時間")]
		[SerializeField] float fTime;
		#endregion

		public void SetStartEff()
		{
            objEff.SetActive(true);
			StartCoroutine(SetStopEff());
		}

		public IEnumerator SetStopEff()
		{
			yield return new WaitForSeconds(fTime);
			objEff.SetActive(false);
		}
	}
}
