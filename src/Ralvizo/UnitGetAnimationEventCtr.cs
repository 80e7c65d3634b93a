/*
 * Receives animation events for the unit get sequence. The rare and star events go to
 * UnitGetManager only when one is assigned, and the three rare text sounds play directly through
 * SoundManager. The remaining sound events call the manager directly, so those need it assigned.
 */
namespace Ralvizo
{
	using UnityEngine;
	using Lorroren.Common;

	public class UnitGetAnimationEventCtr : MonoBehaviour
	{
		public UnitGetManager manager;

		// イベントハンドラー

		// Rare演出
		public void RareAnimeStart ()
		{
			if (manager != null) {
				manager.AnimeEvent_rareStart ();
			}
		}

		// 星演出
		public void RareStarAnimeStart ()
		{
			if (manager != null) {
				manager.AnimeEvent_rareStarAppear ();
			}
		}

		// 星演出_アイテム
		public void RareStarAnimeStart_item ()
		{
			if (manager != null) {
				manager.AnimeEvent_rareStarItemAppear ();
			}
		}

		// 星演出終了
		public void RareStarDisp ()
		{
			if (manager != null) {
				manager.AnimeEvent_rareStarDisp ();
			}
		}

		// SE演出
		// Rare
		public void SePlayRareText3 ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play (Sound.Main.Se_Eff_GetUnit_Text3);
		}

		public void SePlayRareText4 ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play (Sound.Main.Se_Eff_GetUnit_Text4);
		}

		public void SePlayRareText5 ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play (Sound.Main.Se_Eff_GetUnit_Text5);
		}
			
		public void SePlayStarAppear ()
		{
			// Unlike the rare events above, this call has no null guard on manager.
			manager.SePlayStarAppear ();
		}

		public void SePlayNew ()
		{
			manager.SePlayNew ();
		}

		public void SePlayCharaBackFlare ()
		{
			manager.SePlayCharaBackFlare ();
		}
	}
}
