/*
 * Shows the frame rate and frame time on two labels, refreshed about every half second of real
 * time. Update counts frames, and once 0.5 s has passed since the last refresh it writes the
 * average rate and starts a new count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    /// <summary>
    /// 実行時に必要になるデバッグ用処理
    /// </summary>
    public class DebugFpsView : MonoBehaviour {
        public Text textDelta;
        public Text textFps;

        private const float FPS_UPDATE_TIME = 0.5f;
        private int frameCount;
        private float prevTime;

        private void Start() {
            this.frameCount = 0;
            this.prevTime = 0;
        }

        private void Update() {
            ++this.frameCount;
            float time = Time.realtimeSinceStartup - this.prevTime;

            if (time >= FPS_UPDATE_TIME) {
                this.textDelta.text = string.Format("{0:f4}s", Time.deltaTime);
                // This is the average over the window, e.g. 30 frames in 0.5 s gives 60.00fps. The
                // delta label above shows only the current frame's time.
                this.textFps.text = string.Format("{0:f2}fps", this.frameCount / time);
                this.frameCount = 0;
                this.prevTime = Time.realtimeSinceStartup;
            }
        }
    }
}
