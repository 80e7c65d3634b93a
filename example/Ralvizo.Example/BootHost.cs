// The host's part of the start (Unity's part, for the first scene and no more): it loads the first
// scene, creates the scenes and prefabs the code loads, runs frames and makes the taps a user would
// make, printing each step it sees, until the home page is shown or a popup stops the boot.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lorroren.Login;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo.Example
{
    public enum BootEnd { HomeReached, ErrorPopup, Popup, Quit, TimedOut }

    public sealed class BootHost
    {
        readonly HashSet<string> steps = new HashSet<string>();
        readonly HashSet<object> closed = new HashSet<object>();
        bool tapped;
        int homeFrames;

        public Action<string> Print = Console.WriteLine;

        /// <summary>What the popup that stopped the boot said (error popup: title and message; other popup: its content's name).</summary>
        public string Shown { get; private set; }
        public int Frames { get; private set; }
        public int Exceptions { get; private set; }

        /// <summary>Frames run once the home page is shown, for what it asks the server (header, notices, badges).</summary>
        public int SettleFrames { get; set; } = 90;

        /// <summary>Most frames run after a popup stopped the boot, until the program is idle again.</summary>
        public int AfterStopFrames { get; set; } = 600;

        /// <summary>The host runs as a device in Japan: TZ=Asia/Tokyo for this process unless TZ is set.</summary>
        public static string EnsureJapanTimeZone()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TZ")))
                return "TZ=" + Environment.GetEnvironmentVariable("TZ") + " (as set)";
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            return "TZ=Asia/Tokyo (set by the host: the device is in Japan)";
        }

        /// <summary>Registers the Resources assets and the loader of the scenes the code loads.</summary>
        public void Install()
        {
            Assets.Register();
            StandInHost.LevelLoader = (name, additive) =>
            {
                Print("[host] step: " + name + " loaded" + (name == "TopScene" ? " (the first scene)" : ""));
                if (name == "TopScene") Scenes.TopScene();
                else if (name == "MyPageScene") Scenes.MyPageScene();
                else Print("[host] scene " + name + " is not part of the start: nothing created");
            };
        }

        /// <summary>Loads the first scene as Unity does at start, then runs frames until the boot ends.</summary>
        public BootEnd Run(int maxFrames = 6000)
        {
            if (PlayerPrefs.GetInt("TutorialFinished", 0) == 0)
            {
                // The device is one on which the player finished the tutorial (the flag is device-local).
                PlayerPrefs.SetInt("TutorialFinished", 1);
                Print("[host] device: the tutorial was finished on this device (PlayerPrefs TutorialFinished=1)");
            }
            Application.LogCallback count = (message, stack, type) => { if (type == LogType.Exception) Exceptions++; };
            Application.logMessageReceived += count;
            try
            {
                Application.LoadLevel("TopScene");
                var end = BootEnd.TimedOut;
                StandInHost.RunUntil(() =>
                {
                    Thread.Sleep(1);
                    Frames++;
                    return Watch(out end);
                }, maxFrames);
                if (end == BootEnd.ErrorPopup || end == BootEnd.Popup)
                {
                    // Where the popup's button leads is shown, once the program is idle again.
                    var idle = StandInHost.RunUntil(() => { Thread.Sleep(1); return Idle(); }, AfterStopFrames);
                    var switcher = UnityEngine.Object.FindObjectOfType<PageSwitcher>();
                    Print("[host] then: " + (idle ? "idle on " : "still busy on ") + (switcher == null ? "no page" : switcher.CurrentPage.ToString()));
                }
                return end;
            }
            finally
            {
                Application.logMessageReceived -= count;
            }
        }

        bool Watch(out BootEnd end)
        {
            end = BootEnd.TimedOut;
            if (StandInHost.QuitRequested)
            {
                Say("the program asked to quit");
                end = BootEnd.Quit;
                return true;
            }
            var error = UnityEngine.Object.FindObjectsOfType<AppErrorPopupController>().FirstOrDefault();
            if (error != null)
            {
                Shown = ((Text)SceneKit.Get(error, "textTitle")).text + ": " + ((Text)SceneKit.Get(error, "textMessage")).text;
                Say("error popup shown: " + Shown.Replace("\n", " "));
                var button = error.GetComponentsInChildren<AppErrorButton>().FirstOrDefault();
                if (button != null)
                {
                    Print("[host] tap: '" + button.TextButton.text + "' on the error popup");
                    Tap(() => button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null)));
                }
                end = BootEnd.ErrorPopup;
                return true;
            }
            var switcher = UnityEngine.Object.FindObjectOfType<PageSwitcher>();
            if (switcher == null || switcher.currentScene == null) return false;
            Say("AppConfig: configs bound, msgpack protocol and sound set up");
            var page = switcher.currentPageController;
            if (page is TopPageController top && page.gameObject.activeInHierarchy && !tapped)
            {
                Say("TopPage shown (" + switcher.CurrentPage + ")");
                var frame = UnityEngine.Object.FindObjectsOfType<PopupFrame>().FirstOrDefault();
                if (frame != null)
                {
                    // A popup on the top page before the start (time zone, rooted device) has no way on.
                    Shown = frame.name.Substring(0, frame.name.Length - "Popup".Length);
                    Say("popup shown: " + Shown);
                    end = BootEnd.Popup;
                    return true;
                }
                if (true.Equals(SceneKit.Get(top, "initialized")))
                {
                    Print("[host] tap: Start button on the top page");
                    tapped = true;
                    Say("Start");
                    Tap(((Button)SceneKit.Get(SceneKit.Get(top, "mainContents"), "startButton")).onClick.Invoke);
                }
            }
            if (tapped && LoginInfo.SessionId != null) Say("LoginManager.Login: logged in, userId=" + LoginInfo.UserId + ", session=" + LoginInfo.SessionId);
            var progress = UnityEngine.Object.FindObjectsOfType<LoadingEffectProgress>().FirstOrDefault();
            var shows = progress == null ? null : ((Text)SceneKit.Get(progress, "processText")).text;
            if (shows == "事前準備中...") Say("GameStartPreTask: preparing (tips master and images)");
            if (tapped && Math.Abs((AppUtilty.Now - DateTime.Now).TotalSeconds) > 1) Say("server time", "server time: AppUtilty.Now = " + AppUtilty.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            if (shows == "リソースダウンロード中..." || shows == "プレイヤーデータダウンロード中...") Say("prefetch: " + shows);
            foreach (var info in UnityEngine.Object.FindObjectsOfType<EventInfoPopupController>())
                if (closed.Add(info))
                {
                    Say("event info popup shown (eventInfoMstId=" + info.eventInfoMstRecord.eventInfoMstId + ")");
                    Print("[host] tap: close on the event info popup");
                    Tap(info.OnCloseButtonClicked);
                }
            if (page is HomeController && page.gameObject.activeInHierarchy && !switcher.IsSwitching)
            {
                Say("MyPage shown (" + switcher.CurrentPage + ")");
                end = BootEnd.HomeReached;
                return ++homeFrames > SettleFrames;
            }
            return false;
        }

        // No page switch, loading effect or popup under way.
        static bool Idle()
        {
            var switcher = UnityEngine.Object.FindObjectOfType<PageSwitcher>();
            return switcher != null && !switcher.IsSwitching && UnityEngine.Object.FindObjectsOfType<LoadingEffectBase>().Length == 0
                && UnityEngine.Object.FindObjectsOfType<AppErrorPopupController>().Length == 0;
        }

        // A tap runs its handlers as Unity's event system does: an exception is logged, not thrown.
        static void Tap(Action handlers)
        {
            try { handlers(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        void Say(string text)
        {
            Say(text, text);
        }

        void Say(string key, string text)
        {
            if (steps.Add(key)) Print("[host] step: " + text);
        }
    }
}
