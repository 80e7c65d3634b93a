/*
 * Chat page that registers its PopupInner with PopupManager when shown and passes back navigation
 * to PageSwitcher; the other overrides only call the base.
 */
using Lorroren;
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class ChatController : PageRoot
    {
        public GameObject PopupInner;

        public override void OnLoad()
        {
            base.OnLoad();
        }

        public override void BackPage()
        {
            SingletonGameObjectComponent<PageSwitcher>.Instance.BackPage();
        }

        public override void Show(object[] parameters = null)
        {
            // Any parameters passed in are ignored; the base receives null.
            base.Show(null);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopupInner);
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void OnUnload()
        {
            base.OnUnload();
        }
    }
}
