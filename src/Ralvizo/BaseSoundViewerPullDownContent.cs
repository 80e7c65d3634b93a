/*
 * Base behaviour for sound viewer pull-down entries, holding a label and a Category; subclasses
 * override OnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using static Ralvizo.Sound;

namespace Ralvizo
{
    public class BaseSoundViewerPullDownContent : MonoBehaviour
    {
        public Text ButtonName;

        /// <summary>
        /// The direct cast throws if the current page controller is of another type.
        /// </summary>
        protected SoundViewerController controller { get { return (SoundViewerController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; } }

        public Category Caterory { get; protected set; }

        public virtual void OnClick()
        { /*何もしない*/ }
    }
}
