/*
 * Shows or hides one assigned effect object when SetActiveEff is called.
 */
using UnityEngine;

namespace Ralvizo
{
	public class BattleUIAbnormalIce : MonoBehaviour
	{
		[SerializeField]
		GameObject objEff;
		
		public void SetActiveEff( bool isActive )
		{
			objEff.SetActive( isActive );
		}
	}
}
