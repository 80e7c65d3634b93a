// The scenes and Resources assets of the start, as the project's Unity assets would hold them
// (not in the tree): root objects with the project's own components, named as the code looks them up.
using System;
using System.Linq;
using UnityEngine;

namespace Ralvizo.Example
{
    /// <summary>
    /// Builds the two scenes that BootHost's level loader creates on demand, TopScene and
    /// MyPageScene. Objects are named and placed the way the code looks them up.
    /// </summary>
    public static class Scenes
    {
        /// <summary>The first scene: its root (TopScene) with the pages TopPage and TransferInputPage, and the logger (LoggerComponent).</summary>
        public static GameObject TopScene()
        {
            // The root is created inactive, so the components added below do not run Awake until
            // Wake.
            var root = Root("TopScene", typeof(TopScene));
            var top = SceneKit.Child(root, "TopPage", typeof(TopPageController));
            SceneKit.Child(root, "TransferInputPage", typeof(TransferInputController));
            SceneKit.Child(root, "LoggerComponent", typeof(Lorroren.Loggers.LoggerComponent));
            var controller = top.GetComponent<TopPageController>();
            // mainContents and eventInfoController were both created by Wire when the
            // TopPageController was added. This line only reads them.
            var events = (EventInfoController)SceneKit.Get(SceneKit.Get(controller, "mainContents"), "eventInfoController");
            events.EventInfoRoot = SceneKit.Prefab("Prefabs/EventInfo/EventInfoRoot", typeof(RectTransform), typeof(EventInfoRootView), typeof(EventInfoRootController));
            // The popup prefab is registered under its own path and is also assigned directly to
            // the root controller.
            events.EventInfoRoot.GetComponent<EventInfoRootController>().EventInfoPopupPrefab =
                SceneKit.Prefab("Prefabs/EventInfo/EventInfoPopup", typeof(RectTransform), typeof(EventInfoPopupView), typeof(EventInfoPopupController));
            // Each of these fields was filled by Wire with a bare child GameObject. PopupContent
            // then turns each one into popup content.
            foreach (var field in new[] { "objBackButtonPopup", "objRootErrorPopup", "objSubAccountErrorPopup", "objTimeZoneErrorPopup", "cacheClear" })
                PopupContent((GameObject)SceneKit.Get(controller, field));
            // ViewElement and PopupManager are added before Wake, so every component's Awake finds
            // them in the scene.
            ViewElement(root);
            PopupManager(root);
            return Wake(root);
        }

        /// <summary>GeneralPage/MyPageScene: the home page, MyPage (HomeController).</summary>
        public static GameObject MyPageScene()
        {
            var root = Root("MyPageScene", typeof(SceneRoot));
            var home = SceneKit.Child(root, "MyPage", typeof(HomeController));
            var banners = SceneKit.Child(home, "Banners", typeof(HomeBannerView)).GetComponent<HomeBannerView>();
            // objListPrefab is a field of HomeBannerView that Set writes through reflection; the
            // prefab is registered at "Prefabs/Home/HomeBanner".
            SceneKit.Set(banners, "objListPrefab", SceneKit.Prefab("Prefabs/Home/HomeBanner", typeof(RectTransform), typeof(HomeBannerPrefab)));
            var center = (CenterOnChild)SceneKit.Get(banners, "centerOnChild");
            // The content is given a RectTransform child named Content, so the centering code has
            // children to work on.
            center.scrollRect.content = SceneKit.Child(center.gameObject, "Content").AddComponent<RectTransform>();
            SceneKit.Child(root, "Header", typeof(HeaderView), typeof(HeaderManager));
            SceneKit.Child(root, "TutorialLead", typeof(TutorialLeadView));
            ViewElement(root);
            PopupManager(root);
            return Wake(root);
        }

        static GameObject Root(string name, Type component)
        {
            var root = new GameObject(name);
            // The root is deactivated before its component is added, so that component's Awake is
            // also deferred.
            root.SetActive(false);
            SceneKit.Wire(root.AddComponent(component), root, 0);
            return root;
        }

        // Awake runs for the whole scene once it is built, as when Unity loads a scene.
        static GameObject Wake(GameObject root)
        {
            // Activating the root activates every child whose own active flag is set, which runs
            // Awake across the built hierarchy.
            root.SetActive(true);
            return root;
        }

        // The scene's view settings: resource paths and icon sprites as the inspector holds them (blank art).
        public static void ViewElement(GameObject root)
        {
            var view = SceneKit.Child(root, "ViewElement", typeof(ViewElementEintity)).GetComponent<ViewElementEintity>();
            view.strUnitIconImagePath = "unit/icon/";
            view.strUnitStandImagePath = "unit/stand/";
            view.strBannerImagePath = "banner/";
            // Each sprite list holds eight blank sprites.
            view.spriteListElementIcon = SceneKit.Blanks(8);
            view.spriteListElementFrame = SceneKit.Blanks(8);
            view.spriteListGuageColor = SceneKit.Blanks(8);
            view.spriteListRareStar = SceneKit.Blanks(8);
            // Eight skill-icon entries, each with its own list of eight blank sprites.
            view.spriteListSkillIcon = Enumerable.Range(0, 8).Select(_ => new ViewElementEintity.SkillIcon { spriteSkillElement = SceneKit.Blanks(8) }).ToList();
        }

        public static void PopupManager(GameObject root)
        {
            var manager = SceneKit.Child(root, "PopupManager", typeof(PopupManager)).GetComponent<PopupManager>();
            // The three frame prefabs are registered at "Prefabs/Common/PopupFrame",
            // "Prefabs/Common/PopupFrameTitleOff" and "Prefabs/Common/PopupFrameHelp".
            manager.objPopupFramePrefab = Frame("PopupFrame");
            manager.objPopupFrameTitleOffPrefab = Frame("PopupFrameTitleOff");
            manager.objPopupFrameHelpPrefab = Frame("PopupFrameHelp");
            // unitDetail and popupbButtonError were created by Wire as children. They are switched
            // off so that they do not show when the scene wakes.
            manager.unitDetail.gameObject.SetActive(false);
            manager.popupbButtonError.gameObject.SetActive(false);
        }

        static GameObject Frame(string name)
        {
            var frame = SceneKit.Prefab("Prefabs/Common/" + name, typeof(RectTransform), typeof(PopupFrame));
            // The cast holds because the frame was created with a RectTransform component.
            frame.GetComponent<PopupFrame>().rectTrans = (RectTransform)frame.transform;
            return frame;
        }

        static void PopupContent(GameObject content)
        {
            // Content gets a RectTransform and a PopupInner so that it can be placed inside a
            // popup frame.
            content.AddComponent<RectTransform>();
            content.AddComponent<PopupInner>();
        }
    }
}
