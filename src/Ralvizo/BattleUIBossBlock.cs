/*
 * Boss status panel. SetUI sets the unit icon and the element icon, using the element as an index
 * into ViewElementEintity's list. SetUIHp sets the main slider straight to the HP ratio and starts
 * a tween toward the same ratio.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleUIBossBlock : MonoBehaviour
	{
		[SerializeField]
		private Image imageUnitIcon;
		
		[SerializeField]
		private Image imageElement;
		
		[SerializeField]
		private Slider sliderBossHp;
		
		[SerializeField]
		private Slider sliderBossHpDummy;
		
		[SerializeField]
		private uTools.uTweenSlider tweenSliderHp;

		public void SetUI( Sprite spriteUnit, int iElement )
		{
			imageUnitIcon.sprite = spriteUnit;
			imageElement.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[iElement];
		}
		
		public void SetUIHp( int iHp, int iHpMax )
		{
			float fToValue = (float)iHp / (float)iHpMax;
			sliderBossHp.value = fToValue;
			PlayTweenHpGuage( fToValue );
		}
		
		/// <summary>
		/// from is read from sliderBossHpDummy, so each call restarts the tween at that slider's
		/// current value, e.g. 0.8 to 0.5.
		/// </summary>
		private void PlayTweenHpGuage( float fToValue )
		{
			tweenSliderHp.from = sliderBossHpDummy.value;
			tweenSliderHp.to = fToValue;
			tweenSliderHp.ResetBegin();
			tweenSliderHp.Play( uTools.PlayDirection.Forward );
		}
	}
}
