/*
 * Drives page navigation as a persistent singleton. A request becomes CurrentTransition, which
 * either swaps pages inside the loaded scene or first loads another scene behind the loading
 * window, from the build list or from an asset bundle. Scene loads wait until the new scene's
 * SceneRoot reports itself through NoticeSceneAwake, then call NoticeLoad and finish in
 * switchPage, which hides the old page, updates the back history, promotes the transition to
 * CurrentPage and shows the new page. A failed bundle load restores the previous scene and page.
 * CurrentTransition doubles as the busy flag, so requests made mid-transition are dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Lorroren;
using Lorroren.Common;
using Lorroren.ResourceManager;
using Ralvizo;
using Debug = UnityEngine.Debug;

public class PageSwitcher : SingletonGameObjectComponent<PageSwitcher>, ISingletonGameObjectComponent
{
    /// <summary>
    /// Push trims only while the history holds more than this many entries and then adds one, so
    /// the list tops out at 101: at 100 entries nothing is removed and the add makes 101, and the
    /// next push removes one back to 100 and adds again.
    /// </summary>
    private const int historyBufferSize = 100;

    public enum HistoryOperation
    {
        None,
        Push,
        Pop,
    }

    /// <summary>
    /// One navigation target. Equality and hash use only SceneName and PageName, so entries that
    /// differ only in parameters, load effect or bundle path count as the same page, in line with
    /// the same-page check in SwitchPage.
    /// </summary>
    public class PageEntry
    {
        public string SceneName;
        public string PageName;
        public string AssetBundleFullPath;

        public object[] Parameters;
        public Ralvizo.LoadingWindow.LoadEffectType LoadEffectType;

        public PageEntry(string sceneName, string pageName, object[] parameters = null, Ralvizo.LoadingWindow.LoadEffectType loadEffectType = Ralvizo.LoadingWindow.LoadEffectType.None, string assetBundleFullPath = "")
        {
            this.SceneName = sceneName;
            this.PageName = pageName;
            this.Parameters = parameters;
            this.LoadEffectType = loadEffectType;
            this.AssetBundleFullPath = assetBundleFullPath;
        }

        /// <summary>
        /// Formats as scene/page followed by any parameters, e.g. Battle/Deck [params: Free, None].
        /// </summary>
        override public string ToString()
        {
            string result = this.SceneName + "/" + this.PageName;
            if (this.Parameters != null)
            {
                result += " [params: ";
                for (int i = 0; i < this.Parameters.Length; i++)
                {
                    if (i > 0) result += ", ";
                    result += this.Parameters[i];
                }
                result += "]";
            }

            return result;
        }

        override public bool Equals(object obj)
        {
            if (obj == null) return false;
            var rhs = obj as PageEntry;
            if (rhs == null) return false;

            return Equals(rhs);
        }

        public bool Equals(PageEntry other)
        {
            return this.SceneName == other.SceneName
                && this.PageName == other.PageName;
        }

        public override int GetHashCode()
        {
            return this.SceneName.GetHashCode() ^ this.PageName.GetHashCode();
        }
    }

    /// <summary>
    /// Back stack of pages that were left, most recent first. BackPage reads First, and the Pop
    /// operation removes it only once the switch completes.
    /// </summary>
    public LinkedList<PageEntry> PageHistory = new LinkedList<PageEntry>();

    /// <summary>
    /// CurrentPage is the page on screen. CurrentTransition is the pending target; it stays
    /// non-null from a request until switchPage or OnTransitionError clears it.
    /// </summary>
    public PageEntry CurrentPage;
    public PageEntry CurrentTransition;

    /// <summary>
    /// OnStartLoadScene clears this during a scene load, and it is set again when the new scene's
    /// SceneRoot calls NoticeSceneAwake; the load coroutines poll for that.
    /// </summary>
    public SceneRoot currentScene;
    public Ralvizo.PageRoot currentPageController;

    /// <summary>
    /// 遷移の種類を変更する必要がある場合にセットする。
    /// 主にPageRootのOnLoadでBackSceneやPopupを乗っ取る場合に使用。
    /// </summary>
    public HistoryOperation historyOperation;

    /// <summary>
    /// File names of the scenes in the build, filled in Awake. startSwitchPage loads a target
    /// listed here with LoadLevelAsync and fetches any other scene from an asset bundle.
    /// </summary>
    private static HashSet<string> localScenes;

    public bool IsSwitching
    {
        get
        {
            return CurrentTransition != null;
        }
    }

    /// <summary>
    /// Shared URL scheme request state, polled by SceneRoot.Update.
    /// </summary>
    public UrlSchemeData urlSchemeGolobalData = new UrlSchemeData();

    private void Awake()
    {
        localScenes = new HashSet<string>(BuildData.Instance.BuildInScenes);
    }

    /// <summary>
    /// Initializes the asset bundle manager at startup; each remote scene load also runs Initialize
    /// again before using it.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine(AssetBundleManager.Initialize());
    }

    /// <summary>
    /// Called from each SceneRoot's init. With no transition running (the first scene, or one
    /// loaded outside this class) it shows the scene's default page directly and records it as
    /// CurrentPage. During a transition it only stores the scene and leaves the rest to the load
    /// coroutine.
    /// </summary>
    public void NoticeSceneAwake(SceneRoot scene)
    {
        currentScene = scene;
        if (CurrentTransition == null)
        {
            currentPageController = scene.GetDefaultPageController();
            CurrentPage = new PageEntry(Application.loadedLevelName, currentPageController.PageName, null, Ralvizo.LoadingWindow.LoadEffectType.None);
            currentPageController.Show();
        }
    }

    #region 公開メソッド

    public void SwitchPage(string sceneName, string pageName, object[] parameters = null, Ralvizo.LoadingWindow.LoadEffectType loadEffectType = Ralvizo.LoadingWindow.LoadEffectType.FullScreenLoading)
    {
        if (IsSwitching)
        {
            Debug.LogWarning("他の遷移を実行中");
            return;
        }
        // The same-page check compares names only, so a request for the current page with new
        // parameters is ignored.
        if ((CurrentPage.SceneName == sceneName && CurrentPage.PageName == pageName))
        {
            Debug.Log("同じページへの遷移なので無視");
            return;
        }

        CurrentTransition = new PageEntry(sceneName, pageName, parameters, loadEffectType);
        // Whether the page being left is recorded depends on that page's IgnoreHistory flag, not
        // on the target's.
        historyOperation = (currentPageController.IgnoreHistory) ? HistoryOperation.None : HistoryOperation.Push; 
        startSwitchPage();
    }

    /// <summary>
    /// Same as SwitchPage, but a different scene is loaded from the given bundle path. It skips the
    /// API connection close and the build-scene lookup done in startSwitchPage.
    /// </summary>
    public void SwitchPageByAssetBundle(string sceneName, string pageName, string assetBundleFullPath, object[] parameters = null, Ralvizo.LoadingWindow.LoadEffectType loadEffectType = Ralvizo.LoadingWindow.LoadEffectType.FullScreenLoading)
    {
        if (IsSwitching)
        {
            Debug.LogWarning("他の遷移を実行中");
            return;
        }
        if ((CurrentPage.SceneName == sceneName && CurrentPage.PageName == pageName))
        {
            Debug.Log("同じページへの遷移なので無視");
            return;
        }

        CurrentTransition = new PageEntry(sceneName, pageName, parameters, loadEffectType, assetBundleFullPath);
        historyOperation = (currentPageController.IgnoreHistory) ? HistoryOperation.None : HistoryOperation.Push; 
        startSwitchPageAssetBundle();
    }

    /// <summary>
    /// Switches within the current scene with the default FullScreenLoading effect.
    /// </summary>
    public void SwitchPage(string pageName, object[] parameters = null)
    {
        SwitchPage(CurrentPage.SceneName, pageName, parameters);
    }

    /// <summary>
    /// Returns to the most recent history entry. It does nothing while switching, when the current
    /// page sets IgnoreBack, or when the history is empty. The entry is removed only when the
    /// switch completes, so a failed transition keeps it.
    /// </summary>
    public void BackPage()
    {
        if (IsSwitching)
        {
            return;
        }

        if (currentPageController.IgnoreBack)
        {
            return;
        }

        if (PageHistory.Count == 0)
        {
            return;
        }

        CurrentTransition = PageHistory.First.Value;
        historyOperation = HistoryOperation.Pop;
        startSwitchPage();
    }

    public void ClearHistory()
    {
        PageHistory.Clear();
    }

    #endregion

    #region 非公開メソッド

    private void startSwitchPage()
    {
        ApiConnectionManager.CloseConnection();

        OnStartTransition();

        // Scene names may carry a folder path; the lookup and the load use only the file name,
        // e.g. battle/Deck loads Deck.
        if (CurrentPage.SceneName == CurrentTransition.SceneName)
        {
            switchPage();
        }
        else if (localScenes.Contains(Path.GetFileName(CurrentTransition.SceneName)))
        {
            StartCoroutine(loadLocalScene());
        }
        else
        {
            StartCoroutine(loadRemoteScene());
        }
    }

    private void startSwitchPageAssetBundle()
    {
        OnStartTransition();

        if (CurrentPage.SceneName == CurrentTransition.SceneName)
        {
            switchPage();
        }
        else 
        {
            StartCoroutine(loadRemoteSceneUseAssetBundlePath());
        }
    }

    IEnumerator loadLocalScene()
    {
        // OnStartLoadScene nulls currentScene, so the loop below ends only when the new scene's
        // SceneRoot has called NoticeSceneAwake.
        yield return StartCoroutine(OnStartLoadScene());
        yield return Application.LoadLevelAsync(Path.GetFileName(CurrentTransition.SceneName));
        yield return Resources.UnloadUnusedAssets();

        while (currentScene == null)
        {
            yield return 0;
        }

        OnFinishLoadScene();
    }

    IEnumerator loadRemoteScene()
    {
        yield return StartCoroutine(AssetBundleManager.Initialize());

        // The old scene and page are kept so restoreScene can show them again if the bundle fails.
        SceneRoot previousScene = currentScene;
        Ralvizo.PageRoot previousPage = currentPageController;
        yield return StartCoroutine(OnStartLoadScene());

        bool sceneLoaded = false;
        bool loadFailed = false;

        // The bundle name is scenes/ plus the lowercased scene path, e.g. Battle/Deck gives bundle
        // scenes/battle/deck and level Deck.
        AssetBundleTask task = new AssetBundleTask("scenes/" + CurrentTransition.SceneName.ToLower());
        task.LoadLevel(Path.GetFileName(CurrentTransition.SceneName), ()=> { sceneLoaded = true; });
        // OnFinish flags any error and disposes the task; the LoadLevel callback is what sets
        // sceneLoaded.
        task.OnFinish += (bool isAllTask, System.Exception error) => 
        {
            if (error != null) loadFailed = true;
            task.Dispose();
        };
        task.Start();

        // Waits for the load callback, and stops waiting if the task reports an error.
        while(!sceneLoaded && !loadFailed)
        {
            yield return 0;
        }

        // Reached only when loadFailed ended the wait without a loaded scene.
        if (!sceneLoaded)
        {
            restoreScene(previousScene, previousPage);
            yield break;
        }

        yield return Resources.UnloadUnusedAssets();

        while (currentScene == null)
        {
            yield return 0;
        }

        OnFinishLoadScene();
    }
    /// <summary>
    /// 指定パスからアセットバンドル作成してシーンをダウンロードし開く
    /// </summary>
    IEnumerator loadRemoteSceneUseAssetBundlePath()
    {
        yield return StartCoroutine(AssetBundleManager.Initialize());

        SceneRoot previousScene = currentScene;
        Ralvizo.PageRoot previousPage = currentPageController;
        yield return StartCoroutine(OnStartLoadScene());

        bool sceneLoaded = false;
        bool loadFailed = false;

        // Unlike loadRemoteScene, the bundle name takes AssetBundleFullPath as given, without
        // lowercasing, while the level name still comes from SceneName.
        AssetBundleTask task = new AssetBundleTask("scenes/" + CurrentTransition.AssetBundleFullPath);
        task.LoadLevel(Path.GetFileName(CurrentTransition.SceneName), ()=> { sceneLoaded = true; });
        task.OnFinish += (bool isAllTask, System.Exception error) => 
        {
            if (error != null) loadFailed = true;
            task.Dispose();
        };
        task.Start();

        while(!sceneLoaded && !loadFailed)
        {
            yield return 0;
        }

        if (!sceneLoaded)
        {
            restoreScene(previousScene, previousPage);
            yield break;
        }

        yield return Resources.UnloadUnusedAssets();

        while (currentScene == null)
        {
            yield return 0;
        }

        OnFinishLoadScene();
    }

    /// <summary>
    /// A scene that failed to load leaves the previous scene in place, so its page is shown again.
    /// </summary>
    private void restoreScene(SceneRoot scene, Ralvizo.PageRoot page)
    {
        // The effect type is read first because OnTransitionError nulls CurrentTransition.
        Ralvizo.LoadingWindow.LoadEffectType loadEffectType = CurrentTransition.LoadEffectType;
        OnTransitionError("シーンのロードに失敗");
        currentScene = scene;
        currentPageController = page;
        // NoticeLoad reruns OnLoad on every page controller, which deactivates them, before the
        // previous page is shown with its original parameters.
        currentScene.NoticeLoad();
        currentPageController.Show(CurrentPage.Parameters);
        SingletonGameObjectComponent<Ralvizo.LoadingWindow>.Instance.Hide(loadEffectType, OnFinishTransition);
    }

    /// <summary>
    /// Completes every transition: same-scene switches call it directly, and scene loads call it
    /// from OnFinishLoadScene.
    /// </summary>
    private void switchPage()
    {
        Ralvizo.PageRoot nextPage = currentScene.GetPageController(CurrentTransition.PageName);
        // A null currentPageController means a scene was just loaded, so an unknown page name
        // falls back to the default page with no parameters. Within the same scene an unknown name
        // aborts the transition instead.
        if (nextPage == null && currentPageController == null)
        {
            Debug.LogError("指定されたページが見つからない");
            nextPage = currentScene.GetDefaultPageController();
            CurrentTransition = new PageEntry(CurrentTransition.SceneName, nextPage.PageName, null, CurrentTransition.LoadEffectType, CurrentTransition.AssetBundleFullPath);
        }
        if (nextPage == null)
        {
            OnTransitionError("指定されたページが見つからない");
            return;
        }

        OnStartSwitchPage();

        if (currentPageController != null)
        {
            currentPageController.Hide();
        }

        // Must run before CurrentPage is replaced, since Push records the outgoing CurrentPage.
        ExcecuteHistoryOperation();

        bool isChangedScene = false;
        if (CurrentPage.SceneName != CurrentTransition.SceneName)
        {
            isChangedScene = true;
        }

        currentPageController = nextPage;
        CurrentPage = CurrentTransition;
        // Clearing the transition before Show means IsSwitching is already false when the new page
        // shows, so that page can request another switch.
        CurrentTransition = null;
        historyOperation = HistoryOperation.None;

        nextPage.Show(CurrentPage.Parameters);
        OnFinishSwitchPage();
        // Only scene loads show the loading window, so it is hidden, and OnFinishTransition
        // called, only on a scene change.
        if (isChangedScene)
        {
            SingletonGameObjectComponent<Ralvizo.LoadingWindow>.Instance.Hide(CurrentPage.LoadEffectType, OnFinishTransition);
        }
    }

    /// <summary>
    /// Push adds the outgoing page to the front unless it equals the current front entry, so
    /// repeated visits don't stack duplicates. Pop drops the entry BackPage navigated to, and None
    /// leaves the history unchanged.
    /// </summary>
    private void ExcecuteHistoryOperation()
    {
        switch (historyOperation)
        {
            case HistoryOperation.Push:
                if (PageHistory.Count == 0)
                {
                    PageHistory.AddFirst(CurrentPage);
                }
                else if (!CurrentPage.Equals(PageHistory.First.Value))
                {
                    while (PageHistory.Count > historyBufferSize)
                    {
                        PageHistory.RemoveLast();
                    }

                    PageHistory.AddFirst(CurrentPage);
                }                
                break;
            case HistoryOperation.Pop:
                PageHistory.RemoveFirst();
                break;
        }
    }

    /// <summary>
    /// ページの遷移を開始する
    /// </summary>
    private void OnStartTransition()
    {
        currentPageController.OnStartTransition();
    }

    /// <summary>
    /// ページの遷移を終了する
    /// </summary>
    private void OnFinishTransition()
    {
        currentPageController.OnFinishTransition();
    }

    /// <summary>
    /// Waits for the loading window to become active before hiding the page and unloading the
    /// scene, so the teardown stays covered.
    /// </summary>
    private IEnumerator OnStartLoadScene()
    {
        Ralvizo.LoadingWindow.LoadEffect effect = SingletonGameObjectComponent<Ralvizo.LoadingWindow>.Instance.Show(CurrentTransition.LoadEffectType, null);
        while (!effect.isActive)
        {
            yield return 0;
        }

        currentPageController.Hide();
        currentPageController = null;
        currentScene.NoticeUnload();
        currentScene = null;
    }

    /// <summary>
    /// シーンのロード完了
    /// </summary>
    private void OnFinishLoadScene()
    {
        currentScene.NoticeLoad();
        switchPage();
    }

    /// <summary>
    /// ページの切り替えを開始する前に呼ばれる
    /// </summary>
    private void OnStartSwitchPage()
    {
    }

    /// <summary>
    /// ページの切り替えが終了した後に呼ばれる
    /// </summary>
    private void OnFinishSwitchPage()
    {
    }

    /// <summary>
    /// 遷移中にエラーが発生したとき
    /// </summary>
    private void OnTransitionError(string msg)
    {
        // Clearing CurrentTransition ends IsSwitching so new requests are accepted. History stays
        // unchanged, since both callers run before ExcecuteHistoryOperation.
        Debug.LogError(msg);
        CurrentTransition = null;
        historyOperation = HistoryOperation.None;
    }

    /// <summary>
    /// Places this persistent singleton under the shared root object.
    /// </summary>
    public GameObject GetSingletonParent()
    {
        return LorrorenRootObject.Instance().gameObject;
    }

    public bool IsPersistentSingleton
    {
        get { return true; }
    }

    /// <summary>
    /// ゲームの遷移状態を取得する
    /// </summary>
    /// <returns></returns>
    public string GetSceneNameForUrlScheme()
    {
        // Returns the string IsSwitching while a transition is pending; otherwise it returns the
        // current scene name as it was passed to the switch.
        if(IsSwitching)
        {
            return "IsSwitching";
        }
        
        return CurrentPage.SceneName;
    }
    #endregion
}
