/*
 * Base class for one page in a scene. PageSwitcher and SceneRoot drive its lifecycle, and it
 * relays OnLoad, Show, Hide and OnUnload to every IPageMonoBehaviour found beneath it.
 */
namespace Ralvizo
{
    using System.Linq;
    using System.Collections.Generic;
    using UnityEngine;
    using Lorroren.ResourceManager;


    /// <summary>
    /// PageRootコントローラ
    /// </summary>
    public class PageRoot : MonoBehaviour
    {
        /// <summary>
        /// ページ通知のためのIPageMonoBehaviour
        /// </summary>
        public interface IPageMonoBehaviour : UnityEngine.EventSystems.IEventSystemHandler
        {
            void OnLoad();
            void Show();
            void Hide();
            void OnUnload();
        }
        
        /// <summary>
        /// A HashSet, so the repeated OnLoad after a failed scene load doesn't register a child
        /// twice.
        /// </summary>
        private HashSet<IPageMonoBehaviour> noticeList = new HashSet<IPageMonoBehaviour>();

        /// <summary>
        /// ページの遷移に対する動作。
        /// Trueの場合にはスタックから削除され、Falseの場合はスタックに残る。
        /// </summary>
        public bool IgnoreHistory;
        /// <summary>
        /// When set, PageSwitcher.BackPage ignores back requests while this page is current.
        /// </summary>
        public bool IgnoreBack;

        /// <summary>
        /// ページの名前
        /// </summary>
        /// <value>The name of the page.</value>
        public string PageName
        {
            // The GameObject name is the key SceneRoot uses to find this page, so names must be
            // unique within a scene.
            get
            {
                return this.gameObject.name;
            }
        }

        public virtual void OnLoad()
        {
            this.gameObject.SetActive(false);
            
            // Passing true includes inactive children, which is needed because the page object was
            // just deactivated.
            this.GetComponentsInChildren<IPageMonoBehaviour>(true).ToList().ForEach(target => noticeList.Add(target));
            noticeList.ToList().ForEach(target => target.OnLoad());
        }

        public virtual void Show(object[] parameters = null)
        {
            this.gameObject.SetActive(true);
            noticeList.ToList().ForEach(target => target.Show());

            // Every Show, including a redisplay after a failed load, updates the last login date.
            Login();
        }

        public virtual void Login()
        {
            UserService.updateLastLoginDate();
        }

        public virtual void Hide()
        {
            this.gameObject.SetActive(false);
            noticeList.ToList().ForEach(target => target.Hide());
        }

        public virtual void OnUnload()
        {
            noticeList.ToList().ForEach(target => target.OnUnload());
        }

        /// <summary>
        /// 遷移開始時に呼ばれる
        /// </summary>
        public virtual void OnStartTransition()
        {
        }        

        /// <summary>
        /// 遷移終了時に呼ばれる
        /// </summary>
        public virtual void OnFinishTransition()
        {
        }

        public virtual void BackPage()
        {
            if (!PageSwitcher.Instance.IsSwitching)
            {
                PageSwitcher.Instance.BackPage();
            }
        }

    }
}
