/*
 * Fills the item detail panel and, for stone items, a list of rebirth rows. SetUI shows the
 * description and owned count and loads the item icon in a coroutine. SetUiStone also rebuilds one
 * row per unit in the model's unit filter, loading each unit's icon and its rebirth materials'
 * icons in parallel coroutines through TextureLoader. After the rows are added, SetHeight grows
 * the scroll content by however much the list grew, measured against heights saved in Start.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
using Lorroren.ResourceManager;

namespace Ralvizo {
    public class UnitInfoView : BaseItemView {
        // 転生進化の進化タイプ
        private const int EVOLUTION_TYPE_REBIRTH_EVOLUTION = 2;

        private ItemIconButtonModel itemIconButtonModel;

        public ItemIcon itemIcon;

        public Text TextItemInfo;

        public Text TextHaveNum;

        public GameObject objUnitIconReincarnationPrefab;

        public GameObject objGridReincarnation;

        public RectTransform rectContent;

        public RectTransform rectList;

        /// <summary>
        /// Baseline heights captured in Start; SetHeight measures the list's growth against
        /// fListHeight.
        /// </summary>
        float fContentHeight = 0.0f;
        float fListHeight = 0.0f;

        List<GameObject> objReincarnationList;

        void Start () {
            // Without rectContent, both baselines stay at zero.
            if (rectContent != null) {
                fContentHeight = rectContent.sizeDelta.y;
                fListHeight = rectList.sizeDelta.y;
            }
            objReincarnationList = new List<GameObject> ();
        }

        /// <summary>
        /// The text is set immediately; the icon appears only after the image load finishes.
        /// </summary>
        public void SetUI (ItemIconButtonModel model) {
            itemIconButtonModel = model;
            //プレビュー画像設定
            this.TextItemInfo.text = model.ItemMst.description;
            this.TextHaveNum.text = model.UserItemData.itemNum.ToString ();

            StartCoroutine (ItemIconSync (model));

        }

        public void SetUiStone (ItemIconButtonModel model, ItemMstCashModel mstCash) {
            SetUI (model);

            // Rows from an earlier call are destroyed first so that repeated calls don't stack
            // rows.
            for (int i = 0, iMax = objReincarnationList.Count; i < iMax; i++) {
                Destroy (objReincarnationList[i]);
            }
            objReincarnationList.Clear ();

            foreach (UnitMstRecord unitRecord in model.UnitMstFilter) {

                // Takes the first evolution record for this unit whose type is rebirth evolution;
                // its material list id selects all matching material records.
                UnitEvolutionMstRecord tmpUnitEvolutionMst = model.UnitEvolutionMstFilter.FirstOrDefault (v => v.unitMstId == unitRecord.unitMstId && v.evolutionType == EVOLUTION_TYPE_REBIRTH_EVOLUTION);
                List<UnitEvolutionMaterialMstRecord> evolutionMaterialItem = mstCash.EvolutionMaterialMstAll.Where (v => v.evolutionMaterialListId == tmpUnitEvolutionMst.evolutionMaterialListId).ToList ();

                GameObject objUnitIconReincarnationCommon = Instantiate (objUnitIconReincarnationPrefab);
                objUnitIconReincarnationCommon.name = "Reincarnation" + unitRecord.unitMstId;

                Transform objUnitIconReincarnationTransform = objUnitIconReincarnationCommon.transform;

                objUnitIconReincarnationTransform.SetParent (objGridReincarnation.transform);
                objUnitIconReincarnationTransform.localPosition = Vector3.zero;

                // Rows are scaled to 0.8 of the prefab size inside the grid.
                objUnitIconReincarnationTransform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);

                ItemPopupReincarntionListPrefab listPrefab = objUnitIconReincarnationCommon.GetComponent<ItemPopupReincarntionListPrefab> ();
                // InitData runs before the coroutines below because both fill icons it creates.
                listPrefab.InitData ();

                StartCoroutine (UnitIconSync (unitRecord, listPrefab));

                // The unit icon and material coroutines run independently, so either part of a row
                // can finish first.
                StartCoroutine (setRebirthItemPopup (model, listPrefab, evolutionMaterialItem, mstCash));

                objReincarnationList.Add (objUnitIconReincarnationCommon);
            }
            StartCoroutine (SetHeight ());
        }

        /// <summary>
        /// Builds parallel lists of element, rarity, count and image path for each material, then
        /// loads the images and hands everything to the row. Materials whose item id has no item
        /// master record are skipped, so the lists stay aligned.
        /// </summary>
        private IEnumerator setRebirthItemPopup (ItemIconButtonModel model, ItemPopupReincarntionListPrefab listPrefab, List<UnitEvolutionMaterialMstRecord> evolutionMaterialItem, ItemMstCashModel mstCash) {

            List<int> iListItemElement = new List<int> ();
            List<int> iListItemNum = new List<int> ();
            List<int> iListItemRank = new List<int> ();

            List<Sprite> spriteListItemIcon = new List<Sprite> ();
            List<string> imageListItemIcon = new List<string> ();
            foreach (UnitEvolutionMaterialMstRecord materialItem in evolutionMaterialItem) {
                ItemMstRecord itemMst = mstCash.ItemMstAll.FirstOrDefault (v => v.itemMstId == materialItem.evolutionMaterialItemId);

                if (itemMst == null) {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log ("進化素材マスタの進化素材アイテムIDがアイテムマスタと一致しません");
                    continue;
                }

                iListItemElement.Add (itemMst.element);
                iListItemRank.Add (itemMst.rarity);

                // The path is the shared item icon folder plus the item's image name plus .png;
                // the same path later keys the loaded texture.
                string strItemImagePath = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + itemMst.img + ".png";
                imageListItemIcon.Add (strItemImagePath);
                iListItemNum.Add (materialItem.num);

            }

            // The callback replaces the sprite list before this yield returns, giving one sprite
            // or null per path in the same order.
            yield return StartCoroutine (RebirthItemIconSync (imageListItemIcon, (r) => spriteListItemIcon = r));

                listPrefab.SetUIItemList (iListItemRank, iListItemNum, iListItemElement, spriteListItemIcon);

        }

        /// <summary>
        /// Loads a single unit image and fills the row's unit icon at level 1 with the unit's
        /// rarity and element; if the texture is missing, the icon is set with no sprite.
        /// </summary>
        IEnumerator UnitIconSync (UnitMstRecord unitRecord, ItemPopupReincarntionListPrefab listPrefab) {
            var imageFilePaths = new List<string> ();
            string strUnitImage = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitRecord.image + ".png";

            imageFilePaths.Add (strUnitImage);

            IDictionary<string, Texture2D> UnitIconTexture;
            // The textures are detached before the loader is disposed at the end of the using
            // block.
            using (var loader = new TextureLoader (imageFilePaths)) {
                yield return StartCoroutine (loader);
                UnitIconTexture = loader.DetachContents ();
            }

            if (UnitIconTexture.ContainsKey (strUnitImage)) {
                var texture = UnitIconTexture[strUnitImage];
                UnitIcon.UnitIconData data = new UnitIcon.UnitIconData ();
                data.iLv = 1;
                data.iStar = unitRecord.rarity;
                data.iStarMax = 6;
                data.iElement = unitRecord.element;
                // The sprite covers the whole texture, with its pivot at the bottom-left corner.
                data.spriteUnit = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), Vector2.zero);

                listPrefab.SetUI (data);
            } else {
                UnitIcon.UnitIconData data = new UnitIcon.UnitIconData ();
                data.iLv = 1;
                data.iStar = unitRecord.rarity;
                data.iStarMax = 60;
                data.iElement = unitRecord.element;
                data.spriteUnit = null;

                listPrefab.SetUI (data);
            }
        }

        private IEnumerator ItemIconSync (ItemIconButtonModel model) {
            var imageFilePaths = new List<string> ();
            string strItemImagePath = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + model.ItemMst.img + ".png";
            imageFilePaths.Add (strItemImagePath);

            IDictionary<string, Texture2D> ItemIconTexture;
            using (var loader = new TextureLoader (imageFilePaths)) {
                yield return StartCoroutine (loader);
                ItemIconTexture = loader.DetachContents ();
            }

            // If the loaded set has no entry for the path, the icon still gets rarity and element
            // but no sprite.
            if (ItemIconTexture.ContainsKey (strItemImagePath)) {
                var texture = ItemIconTexture[strItemImagePath];
                this.itemIcon.SetUI (model.ItemMst.rarity, model.ItemMst.element, Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), Vector2.zero));
            } else {
                this.itemIcon.SetUI (model.ItemMst.rarity, model.ItemMst.element, null);
            }
        }

        IEnumerator RebirthItemIconSync (List<string> imageFilePaths, System.Action<List<Sprite>> callback) {
            IDictionary<string, Texture2D> ItemIconTexture;
            using (var loader = new TextureLoader (imageFilePaths)) {
                yield return StartCoroutine (loader);
                ItemIconTexture = loader.DetachContents ();
            }
            List<Sprite> spriteIconList = new List<Sprite> ();
            foreach (string image in imageFilePaths) {
                // Null is added for a missing texture so that each sprite stays at its path's
                // index and matches the other material lists.
                if (ItemIconTexture.ContainsKey (image)) {
                    var texture = ItemIconTexture[image];

                    spriteIconList.Add (Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), Vector2.zero));
                } else {
                    spriteIconList.Add (null);
                }
            }
            callback (spriteIconList);
        }

        IEnumerator SetHeight () {
            // Waits one frame before reading rectList.sizeDelta, so the read comes after the newly
            // added rows have been in the hierarchy for a frame.
            yield return null;

            //　rectList.sizeDelta を取ってコピー
            Vector2 contentSizeDelta = rectList.sizeDelta;

            // rectContent の高さの計算
            float fDis = contentSizeDelta.y - fListHeight;
            // Example: with a baseline list height of 200 and content height of 800, if the list
            // is now 500, fDis is 300 and the content becomes 1100.
            rectContent.sizeDelta = new Vector2 (rectContent.sizeDelta.x, fContentHeight + fDis);
        }

        public void OnClickStoneChangeButton () {
            ValbeTec.StaticUnityLoggerT<Debug>.Log ("交換所へ!");
        }
    }
}
