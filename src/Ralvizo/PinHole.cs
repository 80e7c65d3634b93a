/*
 * Singleton that tracks a target on screen and passes its position, as a fraction of screen size,
 * to the mask image's material through the _HolePos property. setActive switches following and the
 * mask together. SetTarget and SetCamera change what is tracked and which camera projects it.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PinHole : RalvizoSingletonMonoBehaviour<PinHole>
    {
        [SerializeField] private GameObject objMask; //Rect上のオブジェクト
        [SerializeField] private GameObject objTarget; //追う対象
        [SerializeField] private new Camera camera; //UI上の2Dを映さないカメラ(Canvasごとに違う)
        [SerializeField] private Image imagePinHole;
        [SerializeField] private bool isFollow;
        [SerializeField] private float fScreenWidth = 320;
        [SerializeField] private float fScreenHeight = 568;

        private void Start()
        {
            // The serialized image and screen sizes are replaced at Start, and a missing camera
            // falls back to Camera.main.
            imagePinHole = objMask.GetComponent<Image>();

            // Screen size is captured once here, so later resolution changes are not picked up.
            fScreenWidth = Screen.width;
            fScreenHeight = Screen.height;

            if (camera == null)
            {
                camera = Camera.main;
            }
        }

        private void Update()
        {
            if (isFollow)
            {
                targetFlattery();
            }
        }

        public void SetTarget(GameObject obj)
        {
            objTarget = obj;
        }

        public void SetCamera(Camera camera)
        {
            this.camera = camera;
        }

        /// <summary>
        /// Example: on a 1080x1920 screen, a target at pixel (540, 480) is sent as (0.5, 0.25, 0),
        /// with depth dropped. objTarget must be set before following is enabled.
        /// </summary>
        public void targetFlattery()
        {
            //ワールド→スクリーン変換
            Vector3 screenPos = camera.WorldToScreenPoint(objTarget.transform.position);

            //スクリーン座標から見たターゲットの割合を求める
            screenPos = new Vector3(screenPos.x / fScreenWidth, screenPos.y / fScreenHeight, 0f);

            //ターゲットの位置をシェーダーに送る
            imagePinHole.material.SetVector("_HolePos", screenPos);
        }

        /// <summary>
        /// Turning this off also hides the mask and stops the per-frame position updates.
        /// </summary>
        public void setActive(bool isActive)
        {
            isFollow = isActive;
            objMask.SetActive(isActive);
        }
    }
}
