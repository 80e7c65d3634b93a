/*
 * Shakes a transform vertically each frame for fShakeTime seconds after OnShake(true), then snaps
 * it back to the local origin; OnShake(false) stops the shake and resets the position at once.
 */
using UnityEngine;

namespace Ralvizo
{
    public class CameraShake : MonoBehaviour
    {
        public Transform transThis;

        public float fShakeTime;
        public float fShakeSpeed;
        public float fShakeWidth;
        private bool isShake;
        private float fTimeCounter;

        private void Update()
        {
            CountShake();
        }

        private void CountShake()
        {
            if (isShake)
            {
                fTimeCounter -= Time.deltaTime;

                Vector3 _v3pos = transThis.localPosition;
                // The sine of frameCount * fShakeSpeed, scaled by fShakeWidth, is added to the
                // previous frame's position, so offsets build on each other until the final reset
                // to Vector3.zero.
                _v3pos.y += Mathf.Sin(Time.frameCount *
                                      fShakeSpeed) * fShakeWidth;
                transThis.localPosition = _v3pos;

                if (fTimeCounter <= 0)
                {
                    isShake = false;
                    // The reset assumes the resting position is the local origin.
                    transThis.localPosition = Vector3.zero;
                }
            }
        }

        public void OnShake(bool _isShake)
        {
            if (_isShake)
            {
                // Calling this while already shaking restarts the timer at the full duration.
                fTimeCounter = fShakeTime;
            }
            else
            {
                transThis.localPosition = Vector3.zero;
            }

            isShake = _isShake;
        }
    }
}
