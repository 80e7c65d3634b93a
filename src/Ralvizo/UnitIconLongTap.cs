/*
 * Tells a tap from a long press on a UI element. Pointer down starts a 0.4-second countdown and
 * raises OnTapStart, and Update counts down and raises OnLongTapStart when the countdown passes
 * zero. Pointer up stops the countdown and raises OnTapFinish only if time was left, so a long
 * press does not also end as a tap.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ralvizo {
    
    public class UnitIconLongTap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// When false the countdown never runs, the counter stays at 0.4, and every release raises
        /// OnTapFinish.
        /// </summary>
        [System.NonSerialized]
        public bool isLongTap = true;

        public event System.Action OnTapStart;
        public event System.Action OnLongTapStart;
        public event System.Action OnTapFinish;

        private float fTapTime = 0.4f;

        private bool isLongTapCalc = false;
        private float fTimeCounter;
        
        /// <summary>
        /// The mouse position at the last pointer down, read from Input rather than from the event
        /// data.
        /// </summary>
        public Vector3 v3TapStartPos = new Vector3();

        

        void Update()
        {
            if (isLongTap && isLongTapCalc)
            {
                OnLongTap();
            }
        }

        private void OnLongTap()
        {
            fTimeCounter -= Time.deltaTime;
            // After 0.45 s of holding, the counter is -0.05, so counting stops and the long-tap
            // event fires.
            if (fTimeCounter < 0)
            {
				Debug.Log("log tap");
                EndTap();
                if (OnLongTapStart != null)
                    OnLongTapStart();
            }
        }

        private void EndTap()
        {
            isLongTapCalc = false;
        }
        
        #region IPointerDownHandler メンバ

        public void OnPointerDown(PointerEventData eventData)
        {
            v3TapStartPos = Input.mousePosition;
            isLongTapCalc = true;
            fTimeCounter = fTapTime;
            if (OnTapStart != null)
                OnTapStart();
        }
        #endregion

        #region IPointerUpHandler メンバ

        public void OnPointerUp(PointerEventData eventData)
        {
            EndTap();
            // Releasing at 0.3 s leaves 0.1 and fires OnTapFinish; at 0.5 s the counter is already
            // negative.
            if (OnTapFinish != null && fTimeCounter > 0)
                OnTapFinish();
        }
        #endregion
    }
}
