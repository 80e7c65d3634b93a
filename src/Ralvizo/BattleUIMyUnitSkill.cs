/*
 * Runs the skill button's cooldown. Calling SetActiveClickSkill(false) after a skill use sets
 * isCount and loads fCounter from fSkillTime. Update then lowers fCounter each frame and drives
 * the radial cover fill and the seconds label. At zero it re-enables the button, plays the ready
 * sound and sends the SetSkillChargeEffect RPC to all clients. While isCount is true,
 * SetEnableButton(true) does nothing, so outside callers cannot re-enable the button mid-cooldown.
 * Two effect prefabs are instantiated under their cover objects in Awake and are shown only while
 * the button is ready.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;
using uTools;

namespace Ralvizo
{
    public class BattleUIMyUnitSkill : MonoBehaviour
    {
        [SerializeField]
        private Button buttonSkill;

        [SerializeField]
        private Image imageSkillCover;

        [SerializeField]
        private Image imageSkillIcon;

        [SerializeField]
        private Text textCoolTimeCount;

        [SerializeField]
        private uTweenScale tweenScale;

        [SerializeField]
        private GameObject objEffCover;

        [SerializeField]
        private GameObject objEffPrefab;

        [SerializeField]
        private GameObject objEffCover2;

        [SerializeField]
        private GameObject objEffPrefab2;

        /// <summary>
        /// Cooldown length in seconds, set by SetUI. Non-positive values are replaced by 45.
        /// </summary>
        private float fSkillTime;

        /// <summary>
        /// Remaining cooldown seconds. It may end slightly below zero on the last frame, or further
        /// below after a reduction.
        /// </summary>
        private float fCounter;

        private bool isCount;


        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            MakeEff(objEffPrefab, objEffCover.transform);
            MakeEff(objEffPrefab2, objEffCover2.transform);
        }

        private void MakeEff(GameObject objPrefab, Transform transParent)
        {
            GameObject objEff = Instantiate(objPrefab);

            Transform transEff = objEff.transform;

            transEff.SetParent(transParent);

            transEff.localPosition = Vector3.zero;

            transEff.localScale = Vector3.one;

            // The parent is hidden so both effects start off until the button becomes ready.
            transParent.gameObject.SetActive(false);
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            CountTimer();
        }

        /// <summary>
        /// タイマー
        /// </summary>
        private void CountTimer()
        {
            // カウント中ならスキル発動
            if (isCount)
            {
                // The cover fill is remaining time over total time, so 22.5 of 45 seconds gives
                // 0.5, shrinking to 0 as the cooldown ends.
                fCounter -= Time.deltaTime;

                // 円カバー
                imageSkillCover.fillAmount = fCounter / (fSkillTime);

                // ゲージカバー
                SetUICountTime(fCounter);

                // SetActiveClickSkill(true) clears isCount, so this branch and its RPC run once
                // per cooldown.
                if (fCounter <= 0)
                {
                    SetActiveClickSkill(true);

                    // スキルの可能演出（一回だけ）
                    PlayerController.Instance.MyPlayer.UnitModel.UnitSkill
                        .photonView.RPC("SetSkillChargeEffect", PhotonTargets.All, true);
                }
            }
        }

        /// <summary>
        /// Timerのみ
        /// </summary>
        public void SetUICountTime(float i)
        {
            // Adding one before truncating shows a rounded-up count: 2.3 shows 3 and 0.5 shows 1.
            // A whole value such as 2.0 shows 3. A value of -0.2 becomes 0.8, truncates to 0 and
            // hides the label.
            i++;

            if ((int)i <= 0)
            {
                i = 0;
                textCoolTimeCount.gameObject.SetActive(false);
            }
            else
            {
                textCoolTimeCount.gameObject.SetActive(true);
            }

            textCoolTimeCount.text = ((int)i).ToString();
        }

        /// <summary>
        /// クールタイム削減
        /// </summary>
        public void SetSkillCoolTimeReduction(float fTime)
        {
            //ゲージで再設定
            fCounter -= fTime;
            // Only the counter and the label change here. If the countdown is running, the next
            // CountTimer sees a counter at or below zero and makes the button ready.
            SetUICountTime(fCounter);
        }

        /// <summary>
        /// スキルクリックイベント
        /// </summary>
        public void OnClickSKill()
        {
            // If any guard below fails, the method returns before the tutorial step, the skill and
            // the cooldown start.
            var player = PlayerController.Instance.MyPlayer;

            // バトルスタートしていない
            if (!BattleController.Instance.HasBattleStarted)
            {
                return;
            }

            // 死んでいる
            if (!player.IsAlive)
            {
                return;
            }

            // スキル中
            if (player.UnitModel.Unit.isSkilling)
            {
                return;
            }

            // ワープ中
            if (player.UnitModel.Unit.isWarping)
            {
                return;
            }

            // チュートリアル
            BattleTutorialController.Instance.Step(BattleTutorialStepType.UseSkill);

            // スキル発動
            player.Skill();

            // クールタイム開始
            SetActiveClickSkill(false);
        }

        /// <summary>
        /// クールタイムセット
        /// </summary>
        /// <param name="fCoolTime"></param>
        public void SetUI(float fCoolTime)
        {
            fSkillTime = fCoolTime;

            // 秒数未定の時は10以上の値を適当
            if (fSkillTime <= 0)
            {
                fSkillTime = 45f;
            }
        }

        /// <summary>
        /// スキルアイコンセット
        /// </summary>
        public void SetUISkillIcon(Sprite spriteSkill)
        {
            imageSkillIcon.sprite = spriteSkill;
        }

        /// <summary>
        /// アクティブ
        /// </summary>
        public void SetActiveClickSkill(bool isActive)
        {
            buttonSkill.interactable = isActive;
            objEffCover.SetActive(isActive);
            objEffCover2.SetActive(isActive);

            isCount = !isActive;

            if (!isActive)
            {
                // Covers the case where SetUI was never called and fSkillTime is still 0, so the
                // counter always starts positive.
                if (fSkillTime <= 0)
                {
                    fSkillTime = 45f;
                }
                fCounter = fSkillTime;
            }
            else
            {
                SoundManager.Instance.Play(Sound.Battle.Se_Unit_Skill_Ready);
            }

            // isCount was just set to the opposite of isActive, so enabling here passes
            // SetEnableButton's cooldown check and plays the scale tween.
            SetEnableButton(isActive);
        }

        /// <summary>
        /// 表示を有にするか無にするか
        /// </summary>
        public void SetEnableButton(bool isActive)
        {
            if (isActive)
            {
                if (isCount)
                {
                    // Enable requests during a cooldown are ignored completely. The covers and
                    // interactable stay as SetActiveClickSkill left them.
                    return;
                }

                tweenScale.Play(PlayDirection.Forward);
            }
            else
            {
                tweenScale.enabled = false;
                // Disabling stops the tween and snaps the scale back to its from value, so the
                // next enable starts from the same size.
                tweenScale.transform.localScale = tweenScale.from;
            }

            objEffCover.SetActive(isActive);
            objEffCover2.SetActive(isActive);
            buttonSkill.interactable = isActive;
        }

        /// <summary>
        /// クールタイム取得
        /// </summary>
        public float GetSkillCoolTimeCounter()
        {
            return fCounter;
        }
    }
}
