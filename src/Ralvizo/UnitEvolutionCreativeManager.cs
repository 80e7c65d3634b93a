/*
 * Plays the unit evolution animation. Init freezes the Animator and shows a loading cover.
 * AnimationInitStart, which is public and also run by a 2-second timer in test play, copies
 * material image IDs, rarities, elements and the unit image from the controller's evolution
 * result. A coroutine then turns the downloaded character and material textures into sprites.
 * animeStart places those sprites in the icon slots, unfreezes and plays the "UnitEvolution" clip,
 * hides the cover and plays a sound. An animation event then moves on to the unit get scene, while
 * the skip button returns to the evolution page with the same result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Lorroren.ResourceManager;
using Lorroren.Common;

namespace Ralvizo
{
	public class UnitEvolutionCreativeManager : MonoBehaviour
	{
		public UnitEvolutionCreativeController controller;
		public Image imgChara;
		public Animator aniMain;
		private Sprite setCharaImg;
		public int itemNum;
		/// <summary>
		/// Slot objects and their icons are parallel by index; animeStart only ever picks slots 0
		/// to 3 from these arrays.
		/// </summary>
		public GameObject[] objEvoItems = new GameObject[1];
		public ItemIcon[] objEvoItemIcons = new ItemIcon[1];

		/// <summary>
		/// Sprites are appended in load order, so entry n belongs to the nth material in the
		/// evoItem arrays, which is how animeStart reads it through setCnt.
		/// </summary>
		[SerializeField] private List<Sprite> setEvoItemIgm = new List<Sprite>();
		public string[] evoItemImgID      = new string[1];
        public int[]    evoItemRare       = new int[1];
        public int[]    evoItemElement    = new int[1];

		public string unitImg;
		
        [SerializeField] GameObject dummyLoadingRect; 
        public bool isTestPlay = false;

		private void Start ()
		{
			Init ();
		}

		private void Init () 
		{
			loadingDispCtr (true);
			// Speed 0 holds the clip at its start until the textures are ready; animeStart sets it
			// back to 1.
			aniMain.speed = 0f;

			if( isTestPlay ) {
				StartCoroutine ( animeStartTimer (2f) );
			}
		}

		private IEnumerator animeStartTimer (float waitTime)
		{
			yield return new WaitForSeconds (waitTime);
			
			AnimationInitStart();
		}

		public void AnimationInitStart ()
		{
			if( isTestPlay == false ) {
				// This local shadows the itemNum field; the field is only set later in animeStart,
				// from evoItemRare.Length.
				int itemNum = controller.unitEvolutionRes.beforeItemMaterialList.Length;
				evoItemImgID = new string[itemNum];
				evoItemRare = new int[itemNum];
				evoItemElement = new int[itemNum];

				for( int i = 0 ; i < itemNum ; ++i ) {
					evoItemImgID[i] = controller.unitEvolutionRes.beforeItemMaterialList[i].img;
					evoItemRare[i] = controller.unitEvolutionRes.beforeItemMaterialList[i].rarity;
					evoItemElement[i] = controller.unitEvolutionRes.beforeItemMaterialList[i].element;
				}

				unitImg = controller.unitEvolutionRes.beforeUnitImg;
			} else {
				// Test play fills only the image IDs; evoItemRare and evoItemElement keep their
				// inspector sizes, and animeStart takes the item count from evoItemRare, so those
				// arrays decide how many slots show.
				string[] setStr = {"399210" ,"399110","901030","700030"};                   //実装用スクリプトで登録

				evoItemImgID = new string[setStr.Length];

				for( int i = 0 ; i < evoItemImgID.Length ; ++i ) {
					evoItemImgID[i] = setStr[i];
				}

				unitImg = "200004";
			}

			animeDataLoad ();
		}

		private void animeDataLoad ()
		{
			// Started by method name, so the coroutine can also be stopped by that name.
			StartCoroutine ("LoadEvoharaImg");
		}

		private IEnumerator LoadEvoharaImg ()
		{
			string fileName = string.Empty;

			// キャラ
			// -----------------------------------------------------------------------
			if( isTestPlay == false  ) {
				List<string> getCharaImg = new List<string>();

				fileName = ViewElementEintity.Instance.strUnitStandImagePath + unitImg + ".png";
				getCharaImg.Add (fileName);
				
				IDictionary<string, Texture2D> getCharaImgTexture;
				// The loader runs as a coroutine and this waits for it; DetachContents takes the
				// textures, keyed by the requested path, before the using block disposes of the
				// loader.
				using(TextureLoader loader = new TextureLoader(getCharaImg)) 
				{
					yield return StartCoroutine(loader);
					getCharaImgTexture = loader.DetachContents();
				}
				
				// Only one path is requested, so the loop runs once and setCharaImg ends up as
				// that sprite.
				for( int i = 0 ; i < getCharaImg.Count ; ++i ) {
					fileName = getCharaImg[i];
					
					// The rect covers the whole texture and the pivot Vector2.zero sits at its
					// bottom-left corner.
					Sprite sprite_ui = Sprite.Create (getCharaImgTexture[fileName], new Rect(0,0,getCharaImgTexture[fileName].width, getCharaImgTexture[fileName].height), Vector2.zero);
					setCharaImg = sprite_ui;
				}
			}
			// -----------------------------------------------------------------------
			// 進化素材
			// -----------------------------------------------------------------------
			List<string> _evoItemImg = new List<string>();

			// The bound comes from evoItemRare but the path from evoItemImgID, so evoItemImgID
			// needs at least as many entries as evoItemRare.
			for( int i = 0 ; i < evoItemRare.Length ; ++i ) {
				fileName = ViewElementEintity.Instance.strItemIconImagePath + evoItemImgID[i] + ".png";
				_evoItemImg.Add (fileName);
			} 

			IDictionary<string, Texture2D> evoItemTexture;
			using(TextureLoader loader = new TextureLoader(_evoItemImg)) 
			{
				yield return StartCoroutine(loader);
				evoItemTexture = loader.DetachContents();
			}
			
			for( int i = 0 ; i < _evoItemImg.Count ; ++i ) {
				fileName = _evoItemImg[i];
				
				Sprite sprite_ui = Sprite.Create (evoItemTexture[fileName], new Rect(0,0,evoItemTexture[fileName].width, evoItemTexture[fileName].height), Vector2.zero);
				setEvoItemIgm.Add (sprite_ui);
			}
			// -----------------------------------------------------------------------


			animeStart ();
		}

		private void animeStart ()
		{
			// Example: three materials give itemNum 3 and the case below shows slots 0, 1 and 3.
			itemNum = evoItemRare.Length;
			int[] dispObjIdx = new int[itemNum];
			// With any other count, such as 5, the array stays all zeros, so only slot 0 matches
			// and shows the first material. With 0 materials it is empty and every slot is hidden.
			switch( itemNum ) {
			case 1:
				dispObjIdx[0] = 0;
				break;
			case 2:
				dispObjIdx[0] = 0;
				dispObjIdx[1] = 2;
				break;
			case 3:
				dispObjIdx[0] = 0;
				dispObjIdx[1] = 1;
				dispObjIdx[2] = 3;
				break;
			case 4:
				dispObjIdx[0] = 0;
				dispObjIdx[1] = 1;
				dispObjIdx[2] = 2;
				dispObjIdx[3] = 3;
				break;
			}

			// setCnt only advances when a slot is shown. Because the chosen slot indices rise,
			// materials keep their order: with three items, slot 0 gets item 0, slot 1 gets item 1
			// and slot 3 gets item 2.
			int setCnt = 0;

			for( int i = 0 ; i < objEvoItems.Length ; ++i ) {
		
				// Each slot is hidden first and turned back on only if it appears in dispObjIdx;
				// the break stops after the first match.
				objEvoItems[i].SetActive (false);
				for( int ix = 0 ; ix < dispObjIdx.Length ; ++ix ) {
					if( i == dispObjIdx[ix] ) {
						objEvoItems[i].SetActive(true);
						// The star count is the rarity in tens. For example, rarity 35 gives 3
						// stars and frame 3, while any rarity under 10 gives 0, which hides the
						// stars and uses frame 0.
						int getStarIdx = Mathf.FloorToInt (evoItemRare[setCnt] / 10);
						objEvoItemIcons[i].SetUIStarNum ( getStarIdx );
						if( getStarIdx > 0 ) {
							// 星
							objEvoItemIcons[i].SetActiveStar (true);
							objEvoItemIcons[i].SetUIAttrFrame (ViewElementEintity.Instance.spriteListElementFrame[getStarIdx]);	
						} else {
							// 無属性
							objEvoItemIcons[i].SetActiveStar (false);
							objEvoItemIcons[i].SetUIAttrFrame (ViewElementEintity.Instance.spriteListElementFrame[0]);
						}
						objEvoItemIcons[i].SetUIItem (setEvoItemIgm[setCnt]);				// 画像

						// 属性
						int getElement = evoItemElement[setCnt];
						// Element 0 hides the element icon. Element 99 falls back to icon 0, and
						// any other value indexes spriteListElementIcon directly, so it must be
						// within that list.
						if( getElement == 0 ) {
							objEvoItemIcons[i].SetActiveElement (false);
						} else {

                            // デバッグビルド用マージデータ対応
                            if (getElement == 99)
                            {
                                objEvoItemIcons[i].SetUIAttrIcon(ViewElementEintity.Instance.spriteListElementIcon[0]);
                            }
                            else
                            {  
							    objEvoItemIcons[i].SetUIAttrIcon (ViewElementEintity.Instance.spriteListElementIcon[getElement]);
                            }


							objEvoItemIcons[i].SetActiveElement (true);
						}
						setCnt++;
						break;
					}
				}

			}

			// In test play no character sprite was loaded, so the Image keeps whatever sprite it
			// already has.
			if( isTestPlay == false) {
				imgChara.sprite = setCharaImg;	// キャラ
			}

			aniMain.speed = 1f;
			// Layer 0 is restarted at normalized time 0, so the clip plays from the start even if
			// it had already been shown.
			aniMain.Play ("UnitEvolution", 0, 0f);

			loadingDispCtr(false);

			//SE再生
			SingletonMonoBehaviour<SoundManager>.Instance.Play (Sound.Main.Se_Eff_Evolution);
		}

		private void loadingDispCtr (bool isDisp)
		{
			dummyLoadingRect.SetActive ( isDisp );
		}

		/// <summary>
		/// Returns to the evolution page with the same result object; in test play the button does
		/// nothing.
		/// </summary>
		public void SkipBtPush ()
		{
			if( isTestPlay == false ) {
				object[] param = null;
				param = new object[]{ controller.unitEvolutionRes };
				SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "UnitScene", "UnitEvolutionPage", param, LoadingWindow.LoadEffectType.FullScreenLoading);
			}
		}

		/// <summary>
		/// Only AE_nextScene calls this; it hands the evolution result to the unit get animation
		/// page behind a white mask.
		/// </summary>
		private void goNextScene ()
		{
			if( isTestPlay == false ) {
				object[] param = null;
                param = new object[] { controller.unitEvolutionRes };
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "UnitGet/UnitGetAnimeScene", "GetAnimePage", param, LoadingWindow.LoadEffectType.FullScreenWhiteMask);
			}
		}

		// ==========================================================
		// AnimationEvent
		// ==========================================================

		public void AE_nextScene ()
		{
			// Called by an animation event placed in the clip.
			goNextScene ();
		}

		// ==========================================================
	}
}
