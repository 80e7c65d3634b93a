/*
 * One popup panel driven by a scale tween. OpenPopup plays the tween forward, and ClosePopup plays
 * it in reverse with EndCloseAnim attached to its finish event. EndCloseAnim hides the panel and,
 * unless the close came through ClosePopupMainOnly, also closes the parent BattleUIPopup.
 */
using System;
using Lorroren.Common;
using uTools;
using UnityEngine;

namespace Ralvizo
{
    public class BattleUIPopupInner : MonoBehaviour
    {
        [SerializeField] private uTweenScale tweenScale;
        [SerializeField] private BattleUIPopup battlePopup;
        private bool isMainOnly;
        private bool isOpen;

        public void OpenPopup()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);

            isOpen = true;
            // Reset on every open so a previous main-only close does not carry over.
            isMainOnly = false;
            gameObject.SetActive(true);
            // Clears the close handler added by an earlier ClosePopup, so EndCloseAnim does not
            // fire when the forward tween finishes.
            tweenScale.onFinished.RemoveAllListeners();
            tweenScale.ResetBegin();
            tweenScale.Play(PlayDirection.Forward);
        }

        public void ClosePopup()
        {
            // Closing a panel that is not open is ignored, so ClosePopupAll can call this on every
            // panel.
            if (!isOpen)
            {
                return;
            }

            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
            tweenScale.onFinished.AddListener(EndCloseAnim);
            tweenScale.Play(PlayDirection.Reverse);
        }

        public void ClosePopupMainOnly()
        {
            isMainOnly = true;
            ClosePopup();
        }

        public void EndCloseAnim()
        {
            Debug.Log("this.isMainOnly	" + isMainOnly);

            isOpen = false;
            gameObject.SetActive(false);
            // A main-only close leaves the parent popup open and its background shown.
            if (!isMainOnly)
            {
                battlePopup.ClosePopup();
            }
        }
    }
}
