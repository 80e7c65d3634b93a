/*
 * Shows a loading icon by placing a copy of its own GameObject inside an emptied copy of the
 * effect container, which is parented to the current page scene. prepare builds these lazily and
 * attaches the container to the scene only once. The copy points back to this component through
 * original, so destroying the copy clears the attached flag and the next prepare attaches the
 * container again.
 */
using UnityEngine;
using Lorroren;
using Lorroren.Common;

namespace Ralvizo
{
    public class LoadingEffectIcon : LoadingEffectBase 
    {
        private GameObject container;
        private GameObject icon;
        private bool appendedContainer;
        private LoadingEffectIcon original;

        protected override void prepare()
        {
            if (container == null) {
                var eContainer = Instantiate(effectContainer);
                // Children of the cloned container are removed so that only the icon copy appears
                // in it.
                foreach(Transform child in eContainer.transform) {
                    Destroy(child.gameObject);
                } 
                container = eContainer;
            }

            if (icon == null) {
                var self = Instantiate(gameObject);
                var selfCom = self.GetComponent<LoadingEffectIcon>();
                selfCom.original = this;
                self.transform.SetParent(container.transform, false);
                icon = self;
            }

            if (!appendedContainer) {
                var crntScene = SingletonGameObjectComponent<PageSwitcher>.Instance.currentScene;
                container.transform.SetParent(crntScene.transform, false);
                appendedContainer = true;
            }
        }

        protected override void showInvoke ()
        {
            // 子でアイコン画像切り替え処理が含まれることを想定しているので
            // 基底クラスが持つ画面管理対象GameObjectのアクティブ操作は行わない
            if (icon != null) {
                icon.SetActive(true);
            }
            noticeInvokeTransition();
        }

        protected override void hideInvoke ()
        {
            if (icon != null) {
                icon.SetActive(false);
            }
            noticeCompleteTransition();
        }

        private void OnDestroy()
        {
            if (original != null) {
                original.appendedContainer = false;
            }
            // Also reports completion, so a hide still pending when the copy is destroyed still
            // finishes.
            noticeCompleteTransition();
        }
    }
}
