/*
 * Shows one pick-up unit entry on the gacha top. Initialize fills a 2D stand image, the name, the
 * type and an element icon from the unit data. OnClick forwards the entry's GameObject to the
 * OnClickIcon callback, if one is set. Each time the entry is enabled, OnEnable restarts the
 * fade-in of the 2D image and the move tween of the 3D image. Initialize does not store the unit,
 * so callers also use SetModel when they need Model later.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using uTools;


namespace Ralvizo
{
    /// <summary>
    /// ピックアップリスト子クラス.
    /// </summary>
    public class GachaTopPickUpListView : MonoBehaviour
    {

        public GameObject imageUnit;
        public GameObject image3DUnit;
        public Image imageAttribute;
        public Text textUnitType;
        public Text textUnitName;

        public PickUpUnit model;

        /// <summary>
        /// Set by the owning view (the special gacha view assigns ShowUnitDetail). While it is
        /// null, clicks do nothing.
        /// </summary>
        public Action<GameObject> OnClickIcon;

        public PickUpUnit Model
        {
            get
            {
                return this.model;
            }
        }

        /// <summary>
        /// Returns this so the call can be chained.
        /// </summary>
        public GachaTopPickUpListView SetModel(PickUpUnit pickUpModel)
        {
            this.model = pickUpModel;
            return this;
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="gachaModel">ガチャモデル.</param>
        /// <param name="pickupUnit">ピックアップユニット.</param>
        public void Initialize(GachaModel gachaModel, PickUpUnit pickupUnit)
        {
            Sprite sprite = null;

            //ユニット画像のファイル名を取得
            string fileName = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitStandImagePath + pickupUnit.pickUpUnitImage + ".png";
            if (gachaModel.Unit2DTexture.ContainsKey(fileName))
            {
                var tex = gachaModel.Unit2DTexture[fileName];
                sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }

            this.imageUnit.GetComponent<Image>().sprite = sprite;
            this.textUnitName.text = pickupUnit.name;
            this.textUnitType.text = pickupUnit.type;
            // element indexes spriteListElementIcon directly, so it must lie within that list's
            // range.
            this.imageAttribute.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[pickupUnit.element];
        }
        public void OnClick ()
        {
            if (this.OnClickIcon != null)
            {
                this.OnClickIcon(gameObject);
            }
        }

        private void OnEnable()
        {
            this.Set2DTween(this.imageUnit);
            this.Set3DTween(this.image3DUnit);
        }

        private void Set2DTween(GameObject obj)
        {
            var image = obj.GetComponent<Image>();
            image.color = Color.white;
            // Alpha is set to 0 so the image starts fully transparent before the alpha tween plays
            // forward.
            image.color = new Vector4(1, 1, 1, 0);
            obj.GetComponent<uTweenAlpha>().Play(PlayDirection.Forward);
            obj.GetComponent<uTweenAlpha>().ResetBegin();
        }

        private void Set3DTween(GameObject obj)
        {
            obj.GetComponent<uTweenPosition>().Play(PlayDirection.Forward);
            obj.GetComponent<uTweenPosition>().ResetBegin();
        }
    }
}
