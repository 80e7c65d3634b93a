/*
 * Handles the notice popup's layout and list visibility. It plays the open sound in Awake,
 * stretches its RectTransform to its anchors and starts with scrolling off, so the controller has
 * to call SetScrollViewEnabled(true) once items are built. IsHaveList switches between the scroll
 * view and the no-data title.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;
using UnityEngine.EventSystems;

namespace Ralvizo
{
    public class NoticePopupView : MonoBehaviour
    {

        public RectTransform MyRt;
        public ScrollRect MyScrollRect;
        public RectTransform ContentRt;

        public GameObject ScrollView;
        public GameObject NoDataTitle;		

        // Use this for initialization
        void Awake()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Open);
        }
        void Start()
        {
           
            MyRt.rect.Set(0, 0, 0, 0);
            // With both offsets at zero, the rect fills exactly the area set by its anchors.
            MyRt.offsetMin = new Vector2(0, 0);
            MyRt.offsetMax = new Vector2(0, 0);
            MyRt.localPosition = Vector3.zero;
            SetScrollViewEnabled(false);
            // Resets the vertical scroll position to the top.
            ContentRt.anchoredPosition = new Vector2(ContentRt.anchoredPosition.x, 0);

            // Depends on a scene object named "EventSystem" being present.
            var eventSystemObj = GameObject.Find("EventSystem").gameObject;
            // Scales the drag threshold with screen DPI; e.g. at 350 dpi, 0.5 * 350 / 3.5 = 50
            // pixels, and the int cast drops any fraction.
            eventSystemObj.GetComponent<EventSystem>().pixelDragThreshold = (int)(0.5 * Screen.dpi / 3.5);
            
        }

        // Update is called once per frame
        void Update()
        {

        }
      
        public void SetUI()
        {
        }

        public void SetScrollViewEnabled(bool flg)
        {
            MyScrollRect.enabled = flg;
        }

        /// <summary>
        /// True shows the scroll view and hides the no-data title; false does the reverse.
        /// </summary>
        public void IsHaveList(bool isHaveList)
        {
            if (isHaveList)
            {
                ScrollView.SetActive(true);
                NoDataTitle.SetActive(false);
            }
            else
            {
                ScrollView.SetActive(false);
                NoDataTitle.SetActive(true);
            }
        }
    }
}
