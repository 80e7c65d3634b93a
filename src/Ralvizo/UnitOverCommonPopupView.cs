/*
 * Each public method plays the decide sound and then switches to a page of UnitScene under the
 * general page path with a full-screen loading effect. The unit box and merge switches pass a
 * UnitPageCategory as the page argument, and the sell switch passes null.
 */
using UnityEngine;
using Ralvizo;
using Lorroren.Common;

namespace Ralvizo
{
public class UnitOverCommonPopupView : MonoBehaviour {

	public void SwitchUnitBox()
	{
		this.soundDecide ();
		
		SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
			CommonConst.GENERAL_PAGE_PATH + "UnitScene",
			"UnitTopPage",
			new object[] { UnitPageCategory.UnitBox },
			LoadingWindow.LoadEffectType.FullScreenLoading
		);
	}

	public void SwitchUnitMergePage()
	{
		this.soundDecide ();
		
		SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
			CommonConst.GENERAL_PAGE_PATH + "UnitScene",
			"UnitListPage",
			new object[] { UnitPageCategory.MergePage },
			LoadingWindow.LoadEffectType.FullScreenLoading
		);
	}

	public void SwitchUnitSellPage()
	{
		this.soundDecide ();
		
		SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
			CommonConst.GENERAL_PAGE_PATH + "UnitScene",
			"UnitSellPage",
			null,
			LoadingWindow.LoadEffectType.FullScreenLoading
		);
	}

	/// <summary>
	/// All three switch methods call this first, so the sound plays before the page switch begins.
	/// </summary>
	private void soundDecide()
	{
		Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play (Sound.Main.Se_Ui_Decide);
	}
}
}
