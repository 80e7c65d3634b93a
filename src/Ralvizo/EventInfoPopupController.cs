/*
 * Drives one event info popup. Start plays the scale tween forward and finds the root controller
 * on the parent. Closing, by button, Escape key or a successful "don't show again" update, plays
 * the tween in reverse. When that finishes, it plays the close sound, destroys the popup and asks
 * the root to open the next popup.
 */
using UnityEngine;
using uTools;

namespace Ralvizo
{
    public class EventInfoPopupController : MonoBehaviour
    {

        public EventInfoPopupView eventInfoPopupView;

        public uTweenScale tweenScale;

        public EventInfoMstRecord eventInfoMstRecord;

        private EventInfoRootController eventInfoRootCon;

        void Start()
        {
            tweenScale.Play(PlayDirection.Forward);
            // The parent must carry an EventInfoRootController, or DoCloseLogic fails when it
            // calls OpenEventInfoPopup.
            eventInfoRootCon = gameObject.transform.parent.GetComponent<EventInfoRootController>();
        }

        void Update()
        {
            // GetKey stays true on every frame the key is held, so this call can repeat and
            // restart the reverse tween each frame.
            if(Input.GetKey(KeyCode.Escape))
                OnCloseButtonClicked();
        }


        public void SetUI(Sprite banner)
        {
            eventInfoPopupView.SetUI(eventInfoMstRecord, banner);
        }

        public void OnCloseButtonClicked()
        {
            // The listener is removed first so that repeated calls keep only one.
            tweenScale.onFinished.RemoveListener(DoCloseLogic);
            tweenScale.onFinished.AddListener(DoCloseLogic);
            tweenScale.Play(PlayDirection.Reverse);
        }

        private void DoCloseLogic()
        {
            //閉じるボタンクリック
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
            // Unity defers Destroy to the end of the frame, so the call below still runs on this
            // instance.
            Destroy(gameObject);
            eventInfoRootCon.OpenEventInfoPopup();
        }

        public void OnNoDisplayAgainToggleValueChanged()
        {
            //非表示にするボタンクリック
            EventInfoService.SetEventInfoUserData(eventInfoMstRecord.eventInfoMstId, (EventInfoUserDataSelectRes res) =>
            {
                // Closing happens only after the server confirms the update. On failure the error
                // is logged and the popup stays open.
                UpdateEventInfoUserDataSuccess(res.eventInfoMstId);
            }, (AppResErrorContainer error) => {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("eventInfoUserData更新失敗");
            });
        }

        private void UpdateEventInfoUserDataSuccess(int eventInfoMstId)
        {
            ValbeTec.StaticUnityLoggerT<Debug>.Log(string.Format("eventInfoUserData更新成功(eventInfoMstId={0})",eventInfoMstId));
            OnCloseButtonClicked();
        }

    }
}
