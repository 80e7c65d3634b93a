/*
 * Shows a help popup for the current scene and page when a help record exists for them. Show
 * triggers init, which looks up the record, opens the popup once automatically when the record
 * asks for it, and wires the help button. With no record, the button is hidden. Opening runs a
 * coroutine that loads the detail rows and their images, builds one popup entry per row, and hands
 * the list to the popup manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.Events;
using Lorroren.ResourceManager;
using Lorroren.Common;

namespace Ralvizo
{
	public class HelpViewController : MonoBehaviour,PageRoot.IPageMonoBehaviour
	{
		#region HowToUse
		// Prefabにこの'HelpViewController.cs'をつけるとFirstTimeの自動ヘルプが表示されます。
		// Prefabがすでに生成されている場合も表示させるには、手動で'HelpViewController'Buttonをボタンに割り当てる必要があります。
		// Prefab名、Page名を確認し、TableのHelpMst,HelpDetailMstにデータを追加すればHelpViewが表示されます。
		// 'forceOpenAtFirstTime'がONだとFirstTimeの自動ヘルプが有効になり、OFFだと手動表示した時のみ表示されます。
		#endregion
		[SerializeField]
		private Button helpBtn;
		[SerializeField]
		private GameObject popup;
		private HelpMstRecord helpMst;
		private HelpPopupView popupView;
		private UnityAction OpenViewCash;

		void PageRoot.IPageMonoBehaviour.OnLoad ()
		{
		}

		void PageRoot.IPageMonoBehaviour.Show ()
		{
			init ();
		}

		void PageRoot.IPageMonoBehaviour.Hide ()
		{
		}

		void PageRoot.IPageMonoBehaviour.OnUnload ()
		{
		}

		void Awake() {
			// One cached delegate lets init remove and re-add the same listener, so repeated Show
			// calls leave a single click registration.
			OpenViewCash = new UnityAction (openHelpView);
		}

		private void init() {
			string sceneName = PageSwitcher.Instance.CurrentPage.SceneName;
			string pageName = PageSwitcher.Instance.CurrentPage.PageName;
			HelpMstAccess helpMstAccess = new HelpMstAccess ();
			helpMst = helpMstAccess.GetHelpMst (sceneName, pageName);
			if (helpMst != null) {
				popupView = popup.GetComponent<HelpPopupView> ();
				// 初回表示
				string playerPrefsKey = string.Format ("FirstTimeHelpView_{0}_{1}", sceneName, pageName);
				// PlayerPrefs returns 0 for a missing key, so the first visit to each scene/page
				// pair opens help, and storing 1 stops it from opening again.
				if (helpMst.forceOpenAtFirstTime && PlayerPrefs.GetInt (playerPrefsKey) == 0) {
					openHelpView ();
					PlayerPrefs.SetInt (playerPrefsKey, 1);
				}

				if (helpBtn != null) {
					// Listenerへ手動表示の処理を登録
					helpBtn.onClick.RemoveListener (OpenViewCash);
					helpBtn.onClick.AddListener (OpenViewCash);
				}
			} else {
				if (helpBtn != null) {
					helpBtn.gameObject.SetActive (false);
				}
			}
		}

		/// <summary>
		/// Relies on init having set helpMst and popupView, which only happens when a help record
		/// was found.
		/// </summary>
		public void openHelpView() {
			StartCoroutine (open ());
		}

		private IEnumerator open() {
			HelpDetailMstAccess helpAccess = new HelpDetailMstAccess ();
			List<HelpDetailMstRecord> helpDetailMstList = helpAccess.GetHelpDetailDataList (helpMst.helpId);
			List<HelpPopupView.HelpPopupData> helpDataList = new List<HelpPopupView.HelpPopupData> ();
			IEnumerable<string> imagesName = helpDetailMstList.Select(mst => mst.img);
			TextureLoader tLoader = new TextureLoader(imagesName.ToArray());
			IDictionary<string, Texture2D> texList = null;
			using (tLoader) {
				// Waits for every image to load before building entries, and DetachContents takes
				// the textures out before the using block disposes the loader.
				yield return StartCoroutine (tLoader);
				texList = tLoader.DetachContents ();
			}
			helpDetailMstList.ForEach(helpDetailMst => {
				Texture2D texture = null;
				// A detail row whose image is missing gets a null sprite instead of stopping the
				// list.
				texList.TryGetValue(helpDetailMst.img, out texture);
				Sprite sprite = null;
				if (texture != null) {
					sprite = Sprite.Create (texture, new Rect (0f, 0f, texture.width, texture.height), Vector2.zero);
				}
				var helpData = new HelpPopupView.HelpPopupData() {
					strTitle = helpDetailMst.title,
					strExplanation = helpDetailMst.description,
					spriteImage = sprite
				};
				helpDataList.Add(helpData);
			});
			popupView.SetUIData(helpDataList);
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup (
				null, popup, PopupManager.EnumTitle.HelpTutorial, null);
		}
	}
}
