/*
 * Drives the local player's battle HUD. It covers the HP gauge with a trailing back slider, the
 * unit's icon, element and rarity frame, the rank image, the counter-item text, a row of
 * status-abnormality icons and the double-jump toggle label. Item and skill requests pass
 * unchanged to itemButton and skillButton, so the cooldown and item logic live in those
 * components. Abnormality sprites build up in spriteListAbnormal through add and remove calls, and
 * each change re-lays out the fixed pool of icon slots from the start of that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
    public class BattleUIMyUnit : RalvizoSingletonMonoBehaviour<BattleUIMyUnit>
    {
        [SerializeField]
        private Text textHp;

        [SerializeField]
        private Text textHpMax;

        [SerializeField]
        private Text textCounter;

        [SerializeField]
        private Image imageUnitIcon;

        [SerializeField]
        private Image imageUnitElement;

        [SerializeField]
        private Image imageUnitRare;

        [SerializeField]
        private Image imageRanking;

        [SerializeField]
        private Slider sliderHp;

        [SerializeField]
        private Slider sliderHpBack;

        [SerializeField]
        private GameObject objTweeAlphaHpGuage;

        /// <summary>
        /// Fixed pool of icon slots. The number of icons shown never exceeds its count, and any
        /// extra active abnormalities stay stored in spriteListAbnormal without a slot.
        /// </summary>
        [SerializeField]
        private List<Image> imageListAbnormalIcon = new List<Image>();

        /// <summary>
        /// Active abnormality sprites in the order they were added. Duplicates are allowed, so a
        /// type added twice needs two removals before its icon disappears.
        /// </summary>
        [SerializeField]
        private List<Sprite> spriteListAbnormal = new List<Sprite>();

        /// <summary>
        /// Lookup table indexed by (int)BattleTrapType. A null entry marks a type without an icon,
        /// and both add and remove then ignore that type.
        /// </summary>
        [SerializeField]
        private List<Sprite> spriteListAbnormalData;

        [SerializeField]
        private uTweenSlider tweenSliderHpBack;

        public BattleUIItemButton itemButton;

        [SerializeField]
        private BattleUIMyUnitSkill skillButton;

        private UnitIcon unitIcon;

        [SerializeField]
        private List<Sprite> spriteListRanking;

        [SerializeField]
        private Text textDoubleJump;

        /// <summary>
        /// HPゲージ表示
        /// </summary>
        /// <param name="iHp"> HP </param>
        /// <param name="iHpMax"> HPMAX </param>
        public void SetUIHpGuage(int iHp, int iHpMax)
        {
            // HPゲージの量
            float fHpGage = (float)iHp / (float)iHpMax;
            // HPゲージセット
            sliderHp.value = fHpGage;

            // HPゲージ（刻んでゲージが減る方）のアニメスタート
            PlayTweenHpGuage(fHpGage);

            // HPテキストセット
            textHp.text = iHp.ToString();
            // HP最大テキストセット
            textHpMax.text = iHpMax.ToString();

            // HPがゼロの時はTweenAlpha開始
            if (iHp <= 0)
            {
                // The ratio is HP over HPMAX, so 30 of 120 gives 0.25. That value goes onto the
                // front slider at once while the back slider tweens down to it. At zero HP or
                // below the alpha-tween object is switched on, and any positive HP switches it off
                // again.
                objTweeAlphaHpGuage.SetActive(true);
            }
            else
            {
                objTweeAlphaHpGuage.SetActive(false);
            }
        }

        /// <summary>
        /// HP刻みアニメ開始
        /// </summary>
        /// <param name="fToValue"> HP量 </param>
        public void PlayTweenHpGuage(float fToValue)
        {
            // 開始量
            tweenSliderHpBack.from = sliderHpBack.value;
            // HP量
            tweenSliderHpBack.to = fToValue;
            // The start value is read from the back slider as it is now. A new hit during a
            // running tween therefore starts from wherever the back slider has reached, not from
            // the old HP. The tween is restarted with ResetBegin and played forward on every call.
            tweenSliderHpBack.ResetBegin();
            tweenSliderHpBack.Play(PlayDirection.Forward);
        }

        /// <summary>
        /// まるごと
        /// </summary>
        public void SetUIUnit(UnitIcon.UnitIconData data)
        {
            // The rarity frame index is iStar / 10 with integer division, so iStar 35 picks entry
            // 3. The element icon is indexed by iElement directly. Both come from lists on
            // ViewElementEintity.
            imageUnitRare.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementFrame[data.iStar / 10];
            imageUnitElement.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[data.iElement];
            imageUnitIcon.sprite = data.spriteUnit;
        }

        /// <summary>
        /// 順位
        /// </summary>
        public void SetUIPlayerRanking(int iRanking)
        {
            // iRanking is used directly as an index, so it must lie within spriteListRanking.
            imageRanking.sprite = spriteListRanking[iRanking];
        }

        /// <summary>
        /// 順位表示
        /// </summary>
        public void SetActiveRanking(bool isActive)
        {
            imageRanking.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// カウンターアイテム数設定
        /// </summary>
        /// <param name="iCount">カウント数</param>
        public void SetUICounter(int iCount)
        {
            // A count of 3 is shown as ×3.
            textCounter.text = "×" + iCount.ToString();
        }

        /// <summary>
        /// アクティブ
        /// </summary>
        public void SetActiveCounter(bool isActive)
        {
            textCounter.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 状態異常UI追加
        /// </summary>
        public void SetUIAbnormalAdd(BattleTrapType type)
        {
            // (int)type must be within spriteListAbnormalData. A null entry returns before the
            // list or the icons change.
            Sprite sprite = spriteListAbnormalData[(int)type];
            if (sprite == null)
            {
                return;
            }
            spriteListAbnormal.Add(sprite);

            // アイコンセット
            SetUIAbnormal();
        }

        /// <summary>
        /// 状態異常UI削除
        /// </summary>
        public void SetUIAbnormalRemove(BattleTrapType type)
        {
            Sprite sprite = spriteListAbnormalData[(int)type];
            if (sprite == null)
            {
                return;
            }
            // List.Remove drops only the first matching sprite. If the sprite was never added
            // nothing is removed, but the slots are still refreshed.
            spriteListAbnormal.Remove(sprite);

            // アイコンセット
            SetUIAbnormal();
        }

        /// <summary>
        /// 状態異常アイコンセット
        /// </summary>
        private void SetUIAbnormal()
        {
            // 状態異常アイコンセット
            int i = 0;
            // The loop runs over slots, not abnormalities. With 3 slots and 2 active, slots 0 and
            // 1 show sprites and slot 2 is hidden; with 5 active, only the first 3 are shown.
            int iListAbnormalIcon = imageListAbnormalIcon.Count;
            int iListAbnormal = spriteListAbnormal.Count;
            for (; i < iListAbnormalIcon; i++)
            {
                // 状態異常アイコンの数だけ回す
                if (i < iListAbnormal)
                {
                    // 状態異常アイコンセット
                    imageListAbnormalIcon[i].gameObject.SetActive(true);
                    imageListAbnormalIcon[i].sprite = spriteListAbnormal[i];
                }
                else
                {
                    // 状態異常アイコン非表示
                    imageListAbnormalIcon[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// アイテムアイコンセット
        /// </summary>
        public void SetUIItemIcon(int itemId)
        {
            // Item calls pass straight to itemButton, which is also a public field other code can
            // reach.
            itemButton.SetUIIcon(itemId);
        }

        /// <summary>
        /// 表示非表示セット
        /// </summary>
        public void SetActiveItemIcon(bool isActive)
        {
            itemButton.SetActiveButton(isActive);
        }

        /// <summary>
        /// ボタンのアクティブ
        /// </summary>
        public void SetEnableItemIconButton(bool isActive)
        {
            itemButton.SetEnableButtonItem(isActive);
        }

        /// <summary>
        /// アイテム開始
        /// </summary>
        public void SetStartItemRandomAnim()
        {
            itemButton.StartRandomAnim();
        }

        /// <summary>
        /// スキルアイコンセット
        /// </summary>
        public void SetSkillIcon(Sprite spriteSkill)
        {
            skillButton.SetUISkillIcon(spriteSkill);
        }


        /// <summary>
        /// 競合アイテムボタンイベント
        /// </summary>
        public void OnClickItem()
        {
            // Asks StageAllItemController to use an item for the local player.
            StageAllItemController.Instance.UseItem(PlayerController.Instance.MyPlayer);
        }

        /// <summary>
        /// スキルボタンを設定
        /// </summary>
        public void SetUISkillButton(float fCoolTime)
        {
            skillButton.SetUI(fCoolTime);
        }

        /// <summary>
        /// アクティブ
        /// </summary>
        public void SetActiveClickSkillButton(bool isActive)
        {
            skillButton.SetActiveClickSkill(isActive);
        }

        /// <summary>
        /// 表示を有にするか無にするか
        /// </summary>
        public void SetEnableSkillButton(bool isActive)
        {
            skillButton.SetEnableButton(isActive);
        }

        /// <summary>
        /// クールタイム削減
        /// </summary>
        public void SetSkillCoolTimeReduction(float fTime)
        {
            skillButton.SetSkillCoolTimeReduction(fTime);
        }

        /// <summary>
        /// クールタイム取得
        /// </summary>
        public float GetSkillCoolTimeCounter()
        {
            // Returns the skill component's remaining cooldown seconds, which can be zero or
            // negative once the cooldown has run out.
            return skillButton.GetSkillCoolTimeCounter();
        }

        /// <summary>
        /// Double Jump ON OFF ボタン
        /// </summary>
        public void OnClickDoubleJump(Toggle toggle)
        {
            // The toggle state is written straight onto the local player's Unit, and the label
            // mirrors it as ON or OFF.
            Unit unit = PlayerController.Instance.MyPlayer.UnitModel.Unit;

            unit.isCanDoubleJump = toggle.isOn;
            if (toggle.isOn)
            {
                textDoubleJump.text = "ON";
            }
            else
            {
                textDoubleJump.text = "OFF";
            }
        }
    }
}
