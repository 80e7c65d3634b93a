using System.Diagnostics;
using UnityEngine;

namespace Lorroren.Coroutines {
    /// <summary>
    /// Spreads main-thread jobs over frames: the time measured between startMeasurement and
    /// stopMeasurement is summed per frame, and MayHaveEnoughTime is false once this frame's sum
    /// reaches the budget. Report logs the totals.
    /// </summary>
    public class UnityFrameJobCoordinator {
        private const double FrameBudgetMilliseconds = 10.0;

        private readonly Stopwatch stopwatch = new Stopwatch();
        private int frame = -1;
        private double frameMilliseconds;
        private double totalMilliseconds;
        private int jobCount;

        public bool MayHaveEnoughTime() {
            syncFrame();
            return frameMilliseconds < FrameBudgetMilliseconds;
        }

        public void startMeasurement() {
            syncFrame();
            stopwatch.Reset();
            stopwatch.Start();
        }

        public void stopMeasurement() {
            stopwatch.Stop();
            var elapsed = stopwatch.Elapsed.TotalMilliseconds;
            frameMilliseconds += elapsed;
            totalMilliseconds += elapsed;
            jobCount++;
        }

        public void Report() {
            UnityEngine.Debug.Log(string.Format("[UnityFrameJobCoordinator] {0} jobs, {1:F1} ms", jobCount, totalMilliseconds));
        }

        private void syncFrame() {
            if (frame != Time.frameCount) {
                frame = Time.frameCount;
                frameMilliseconds = 0;
            }
        }
    }
}
