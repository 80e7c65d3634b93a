/*
 * Wraps a content object in a popup window. SetInnerObj reparents the content under rectTrans,
 * sizes the window to the content's rect, links the content back to this frame and plays the
 * scale-in tween. Close plays a sound, reverses the tween and runs the close callback. When the
 * tween finishes, BackObj returns the content to PopupManager and destroys this frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
	public class PopupFrame : MonoBehaviour
	{
		// ポップアップウインドウの大きさ変更用
		public RectTransform rectTrans;

		// ポップアップウインドウのタイトル
		public Text			 textTitle;

		// ポップアップウインドウのぬるっと出現効果
		public uTools.uTweenScale tweenScale;

		// 内部コンテンツのオブジェクト
		// 設定したコンテンツ
		private GameObject objInner;

		// 閉じるボタンのイベント
		public System.Action closeButtonOnClick;

		// 閉じるボタンのオブジェクト
		public UnityEngine.UI.Button buttonClose;
		public void SetUITitle(string str)
		{
			textTitle.text = str;
		}

		// 内部コンテンツの設定
		public void SetInnerObj(string title,GameObject objInner)
		{
			if(textTitle != null)
			{
				textTitle.text = title;
			}
			Transform innerTrans = objInner.transform;
			innerTrans.SetParent(rectTrans.transform);
			innerTrans.localPosition = Vector3.zero;
			innerTrans.localScale    = Vector3.one;
			this.objInner = objInner;
			SetContentSize();

			// The content must carry a PopupInner component; otherwise GetComponent returns null
			// and this line throws.
			this.objInner.GetComponent<PopupInner>().popupFrame = this;

			OpenTweenScale();
		}

		public void OpenTweenScale()
		{
			tweenScale.Play(uTools.PlayDirection.Forward);
		}

		public void CloseTweenScale()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
			tweenScale.onFinished.AddListener(BackObj);
			tweenScale.Play(uTools.PlayDirection.Reverse);
		}

		// 閉じるボタンのイベント
		public void Close()
		{
			CloseTweenScale();

			if(closeButtonOnClick != null)
			{
				closeButtonOnClick();
				// Cleared after the call so each assigned callback runs at most once.
				closeButtonOnClick = null;
			}
		}

		void BackObj()
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.InnerBack(objInner.transform);

			Destroy(gameObject,0.1f);
		}


		// コンテンツサイズに合わせて、ウインドウの大きさを
		// 変更
		public void SetContentSize()
		{
			Vector2 vSize = objInner.GetComponent< RectTransform >().rect.size;
			rectTrans.sizeDelta = vSize;
		}
	}
}
