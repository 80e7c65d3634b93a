/*
 * Fills the mission detail popup from a MissionMstRecord: the title, a status icon, the button's
 * visibility and label, the description, and five reward slots with their counts. Each reward slot
 * reuses or creates one ItemIcon under its Transform. The icon image comes from a sprite cached on
 * MissionController, from a texture in the dictionary passed to SetUI, or from a common resource
 * loaded in a coroutine that downloads it from the server when the loader does not have it yet.
 * The record is also stored so that DetailPopupController can read it when the button is clicked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Ralvizo
{
    // ミッション詳細表示のビュー
    public class DetailPopupView : MonoBehaviour
    {
        // --------------------------
        // パーツとのバインド
        // --------------------------
        // ミッションのタイトル
        public Text Title;

        // 報酬獲得状態のアイコン
        public Image IconAchievement;

        // 「獲得済み」のSprite
        public Sprite SpriteAchievement;

        //「未獲得」のSprite
        public Sprite SpriteNotAchieved;

        // 「受取済み」のSprite
        public Sprite SpriteReceive;

        // 報酬１
        public Transform Reward1;

        // 報酬２
        public Transform Reward2;

        // 報酬３
        public Transform Reward3;

        // 報酬４
        public Transform Reward4;

        // 報酬５
        public Transform Reward5;

        // 報酬数１
        public Text RewardNum1;

        // 報酬数２
        public Text RewardNum2;

        // 報酬数３
        public Text RewardNum3;

        // 報酬数４
        public Text RewardNum4;

        // 報酬数５
        public Text RewardNum5;

        // アイコンプレハブ
        public GameObject ItemIconPrefab;

        // 説明
        public Text ExplanMessage;

        // 「挑戦する」「報酬受け取る」ボタン
        public GameObject ButtonArea;

        // ボタンのテキスト
        public Text ButtonText;

        // --------------------------
        // DBから取ったミッションのレコードに保持用
        // --------------------------
        [HideInInspector]
        public MissionMstRecord missionMstRecord;


        #region メソッド
        // 各表示対象のUIへバインドする
        public void SetUI(MissionMstRecord record, IDictionary<string, Texture2D> iconTexture)
        {
            // レコードに保持
            this.missionMstRecord = record;
            // The record is stored before anything else so the controller later reads the same
            // one; each call overwrites it.
            Title.text = record.title;

            // アイコン
            switch (record.missionStatus)
            {
                //★★★ 未獲得状態 ★★★ ===============
                case (int)MissionController.eMissionStatus.notYetCleared:
                    this.IconAchievement.sprite = SpriteNotAchieved;

                    // リンクがなければ非表示
                    if (string.IsNullOrEmpty(record.link))
                    {
                        // With no link the challenge button has nowhere to go, so the whole area
                        // is hidden. SetActive is set in both branches so that no state carries
                        // over from an earlier SetUI call.
                        this.ButtonArea.SetActive(false);
                    }
                    else
                    {
                        this.ButtonArea.SetActive(true);
                    }

                    // The label is set even when the area is hidden.
                    this.ButtonText.text = "挑戦する";

                    break;
                //★★★ 獲得済み状態 ★★★ ===============
                case (int)MissionController.eMissionStatus.cleared:
                    this.IconAchievement.sprite = SpriteAchievement;
                    // Cleared: the button is always shown with the receive label, which matches
                    // the controller's cleared branch that requests the reward.
                    this.ButtonArea.SetActive(true);
                    this.ButtonText.text = "受け取る";

                    break;
                //★★★ 受け取る済み状態 ★★★ ===============
                case (int)MissionController.eMissionStatus.isRewardReceived:
                    this.IconAchievement.sprite = SpriteReceive;

                    // Reward already received: the button is hidden and ButtonText keeps its
                    // previous value. A status value matching none of these cases leaves the icon,
                    // button area and label unchanged.
                    this.ButtonArea.SetActive(false);

                    break;
            }

            // 説明
            this.ExplanMessage.text = AppUtilty.ReplaceNewLine(record.message);

            // 報酬１
            switch (record.objectType1)
            {
                // コイン
                case MissionController.OBJECT_TYPE_GOLD:
                    // Gold uses the sprite cached on MissionController when it is present;
                    // otherwise the common resource is loaded by id in a coroutine. Slots 2 to 5
                    // below repeat this same pattern.
                    if (MissionController.goldIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.goldIconSprite, Reward1);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_GOLD, Reward1);
                    }
                    break;
                // メダル
                case MissionController.OBJECT_TYPE_MEDAL:
                    if (MissionController.medalIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.medalIconSprite, Reward1);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL, Reward1);
                    }
                    break;
                // ダイヤ
                case MissionController.OBJECT_TYPE_COIN:
                    // OBJECT_TYPE_COIN is paired with coinIconSprite and the DIA resource id.
                    if (MissionController.coinIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.coinIconSprite, Reward1);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_DIA, Reward1);
                    }
                    break;
                // ガチャアイテム
                case MissionController.OBJECT_TYPE_ITEM:
                    // Item rewards take rarity, element and image name from the slot's numbered
                    // record fields and look up the texture in iconTexture.
                    SetItemIcon(record.itemRarity1, record.itemElement1, record.itemImg1, Reward1, iconTexture);
                    break;
                default:
                    // Any other type hides the slot's parent object. The other cases reactivate it
                    // through GetIconObj, so a slot hidden by an earlier call can appear again.
                    this.Reward1.parent.gameObject.SetActive(false);
                    break;
            }

            // 報酬２
            switch (record.objectType2)
            {
                // コイン
                case MissionController.OBJECT_TYPE_GOLD:
                    // Slot 2 follows slot 1's rules, using Reward2 and the record fields numbered
                    // 2.
                    if (MissionController.goldIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.goldIconSprite, Reward2);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_GOLD, Reward2);
                    }
                    break;
                // メダル
                case MissionController.OBJECT_TYPE_MEDAL:
                    if (MissionController.medalIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.medalIconSprite, Reward2);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL, Reward2);
                    }
                    break;
                // ダイヤ
                case MissionController.OBJECT_TYPE_COIN:
                    if (MissionController.coinIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.coinIconSprite, Reward2);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_DIA, Reward2);
                    }
                    break;
                // ガチャアイテム
                case MissionController.OBJECT_TYPE_ITEM:
                    SetItemIcon(record.itemRarity2, record.itemElement2, record.itemImg2, Reward2, iconTexture);
                    break;
                default:
                    this.Reward2.parent.gameObject.SetActive(false);
                    break;
            }

            // 報酬３
            switch (record.objectType3)
            {
                // コイン
                case MissionController.OBJECT_TYPE_GOLD:
                    // Slot 3 follows the same rules, using Reward3 and the fields numbered 3.
                    if (MissionController.goldIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.goldIconSprite, Reward3);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_GOLD, Reward3);
                    }
                    break;
                // メダル
                case MissionController.OBJECT_TYPE_MEDAL:
                    if (MissionController.medalIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.medalIconSprite, Reward3);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL, Reward3);
                    }
                    break;
                // ダイヤ
                case MissionController.OBJECT_TYPE_COIN:
                    if (MissionController.coinIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.coinIconSprite, Reward3);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_DIA, Reward3);
                    }
                    break;
                // ガチャアイテム
                case MissionController.OBJECT_TYPE_ITEM:
                    SetItemIcon(record.itemRarity3, record.itemElement3, record.itemImg3, Reward3, iconTexture);
                    break;
                default:
                    this.Reward3.parent.gameObject.SetActive(false);
                    break;
            }

            // 報酬４
            switch (record.objectType4)
            {
                // コイン
                case MissionController.OBJECT_TYPE_GOLD:
                    // Slot 4 follows the same rules, using Reward4 and the fields numbered 4.
                    if (MissionController.goldIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.goldIconSprite, Reward4);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_GOLD, Reward4);
                    }
                    break;
                // メダル
                case MissionController.OBJECT_TYPE_MEDAL:
                    if (MissionController.medalIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.medalIconSprite, Reward4);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL, Reward4);
                    }
                    break;
                // ダイヤ
                case MissionController.OBJECT_TYPE_COIN:
                    if (MissionController.coinIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.coinIconSprite, Reward4);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_DIA, Reward4);
                    }
                    break;
                // ガチャアイテム
                case MissionController.OBJECT_TYPE_ITEM:
                    SetItemIcon(record.itemRarity4, record.itemElement4, record.itemImg4, Reward4, iconTexture);
                    break;
                default:
                    this.Reward4.parent.gameObject.SetActive(false);
                    break;
            }

            // 報酬５
            switch (record.objectType5)
            {
                // コイン
                case MissionController.OBJECT_TYPE_GOLD:
                    // Slot 5 follows the same rules, using Reward5 and the fields numbered 5.
                    if (MissionController.goldIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.goldIconSprite, Reward5);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_GOLD, Reward5);
                    }
                    break;
                // メダル
                case MissionController.OBJECT_TYPE_MEDAL:
                    if (MissionController.medalIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.medalIconSprite, Reward5);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL, Reward5);
                    }
                    break;
                // ダイヤ
                case MissionController.OBJECT_TYPE_COIN:
                    if (MissionController.coinIconSprite != null)
                    {
                        this.SetCommonIcon(MissionController.coinIconSprite, Reward5);
                    }
                    else
                    {
                        this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_DIA, Reward5);
                    }
                    break;
                // ガチャアイテム
                case MissionController.OBJECT_TYPE_ITEM:
                    SetItemIcon(record.itemRarity5, record.itemElement5, record.itemImg5, Reward5, iconTexture);
                    break;
                default:
                    this.Reward5.parent.gameObject.SetActive(false);
                    break;
            }

            // Counts are written for all five slots, including slots hidden above; for example,
            // num1 = 300 displays "x300".
            RewardNum1.text = "x" + record.num1;
            RewardNum2.text = "x" + record.num2;
            RewardNum3.text = "x" + record.num3;
            RewardNum4.text = "x" + record.num4;
            RewardNum5.text = "x" + record.num5;

        }

        // 報酬アイテムのアイコンを設定する
        private void SetItemIcon(int rarity, int element, string imgName, Transform reward, IDictionary<string, Texture2D> iconTexture)
        {
            // 報酬の親を表示させる
            reward.parent.gameObject.SetActive(true);

            // アイコンのインスタンスを取ってくる
            GameObject iconObj = GetIconObj(reward);

            // The key is the item icon path from ViewElementEintity, then imgName, then ".png".
            // Through the IDictionary indexer a missing key throws KeyNotFoundException, so
            // iconTexture must already contain every item image the record names.
            var loadedImg = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + imgName + ".png"];

            // 画像を入れて報酬アイコンを生成する
            var itemIconSprite = Sprite.Create(loadedImg, new Rect(0, 0, loadedImg.width, loadedImg.height), Vector2.zero);

            // The sprite built above covers the whole texture with its pivot at Vector2.zero, the
            // bottom-left corner, and a new sprite is created on every call.
            var itemIcon = iconObj.GetComponent<ItemIcon>();
            itemIcon.SetUI(rarity, element, itemIconSprite);
        }

        // 報酬普通アイコン設定する
        private void SetCommonIcon(Sprite sprite, Transform parent)
        {
            // アイコンのインスタンスを取ってくる
            GameObject iconObj = GetIconObj(parent);

            // Currency icons hide the star and element indicators and pass 0 for both rarity and
            // element.
            var itemIcon = iconObj.GetComponent<ItemIcon>();
            itemIcon.SetActiveStar(false);
            itemIcon.SetActiveElement(false);
            itemIcon.SetUI(0, 0, sprite);
        }

        // 指定したcommon_resource_mst_idのCommonIconを設定する。
        private void SetCommonResourceIcon(int commonResourceId, Transform parent)
        {
            // Returns at once. StartCoroutine runs the coroutine synchronously up to its first
            // yield, so GetIconObj activates the slot now, and the sprite is filled in on later
            // frames.
            StartCoroutine(SetCommonIconByLoad(commonResourceId, parent));
        }

        // 指定したcommon_resource_mst_idのCommonIconを設定するコルーチン。
        private IEnumerator SetCommonIconByLoad(int commonResourceId, Transform parent)
        {
            // アイコンのインスタンスを取ってくる
            GameObject iconObj = GetIconObj(parent);
            // The rest of the setup waits one frame; the icon object already exists from
            // GetIconObj.
            yield return null;

            var itemIcon = iconObj.GetComponent<ItemIcon>();
            itemIcon.SetActiveStar(false);
            itemIcon.SetActiveElement(false);

            // 対応するcommon_resourceの名前を取得する。
            CommonResourceMstAccess commonResourceMstAccess = new CommonResourceMstAccess();
            // The record is used below without a null check, so commonResourceId must exist in the
            // master data.
            CommonResourceMstRecord commonResourceMstRecord = commonResourceMstAccess.GetDataByResourceMstId(commonResourceId);

            // 一回spriteを取得して見る
            var sprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(commonResourceMstRecord.resourceFileName);
            // 対応するCommonResourceをダウンロードする。
            if (sprite == null)
            {
                // Runs only when the loader has no sprite for the file name: it waits for the
                // download coroutine to finish, then asks the loader for the sprite again.
                yield return StartCoroutine(
                    RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(commonResourceMstRecord.resourceFileName)
                    );
                sprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(commonResourceMstRecord.resourceFileName);
            }

            // The sprite is passed as is, including null if the second lookup still found nothing.
            itemIcon.SetUI(0, 0, sprite);
        }

        // 親のGameObjectから対応するアイコンのインスタンスを取得する
        private GameObject GetIconObj(Transform parent)
        {
            // アイコンのインスタンスを取ってくる
            parent.gameObject.SetActive(true);
            // Both the slot and its parent are activated, which undoes the hide done in SetUI's
            // default case.
            parent.parent.gameObject.SetActive(true);
            GameObject obj = null;
            // Each slot holds at most one icon: the first call instantiates the prefab and later
            // calls reuse child 0, so repeated SetUI calls don't stack icons.
            if (parent.childCount <= 0)
            {
                obj = Instantiate(ItemIconPrefab);
                var objRect = obj.transform;
                // SetParent keeps the world position by default, so local position and scale are
                // reset afterwards to put the icon at the slot's origin at unit scale.
                objRect.SetParent(parent);
                objRect.localPosition = Vector3.zero;
                objRect.localScale = Vector3.one;
            }
            else
            {
                obj = parent.GetChild(0).gameObject;
            }

            return obj;
        }
        #endregion

    }
}
