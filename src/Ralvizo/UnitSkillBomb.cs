/*
 * Runs a bomb skill made of several bodies in a ring, each of which appears after its own delay,
 * stays active for a set time and then reports back. SetDataModel builds the bodies once.
 * actionStart moves the skill to a spawn point, starts every body and counts each one in
 * iShootedNum. Every body's hide calls MinusShootedNum, and when the count reaches zero the unit
 * gets its layer and movement back, the base state is cleared, and the camera and AI are reset.
 * actionEnd only hides the view, so the unit's recovery waits for the last body.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Class : ユニットのスキルBomb
    /// </summary>
    public class UnitSkillBomb : BaseUnitSkill
    {
        /// <summary>Prefab : スキルBomb体</summary>
        public GameObject objBombBodyPrefab;
        /// <summary>リスト : スキルBomb body</summary>
        private List<UnitSkillBombBody> listSkillBombBody;
        /// <summary>機能した個数</summary>
        private int iShootedNum;

        /// <summary>出現ポイント</summary>
        [SerializeField, IntLabel("ユニットの体の出現位置")]
        private int sponePoint;
        /// <summary>時間差計算用の時間</summary>
        [SerializeField, FloatLabel("発射時間差")]
        private float fTimeSpan;
        /// <summary>体生存時間</summary>
        [SerializeField, FloatLabel("当たり判定生存時間")]
        private float fHitLifeTime;

        /// <summary>
        /// BaseUnitSkill : データ設定
        /// </summary>
        /// <param name="player"></param>
        protected override void setData(PlayerModel player)
        {
            skillType = BattleSkillType.Bomb;
            seType = Sound.Battle.Se_Skill_Explode;

            // ユニット
            BattleUnitModel basicModel = player.UnitModel;
            // モデル変更
            SetDataModel(EffectEntity.Instance.objListSkillBomb[basicModel.UnitParam.Element - 1], basicModel.UnitSkillParam.Number, basicModel.UnitSkillParam.Size);
        }

        /// <summary>
        /// モデル設定
        /// </summary>
        /// <param name="_objModel">3Dオブジェクト</param>
        public void SetDataModel(GameObject _objModel, int iNum, float fSize)
        {
            if (UnitSkillEntity.Instance.isEntityUse)
            {
                fSize = UnitSkillEntity.Instance.fBombWidth;
                iNum  = UnitSkillEntity.Instance.iBombNum;
            }
            // The delay and lifetime always come from the singleton, overwriting the serialized
            // fTimeSpan and fHitLifeTime.
            fTimeSpan   = UnitSkillEntity.Instance.fBombTimeSpan;
            fHitLifeTime = UnitSkillEntity.Instance.fBombLifeTime;
            listSkillBombBody = new List<UnitSkillBombBody>();
            transThis.eulerAngles = new Vector3(0, 0, 90);

            for (int i = 0; i < iNum; ++i)
            {
                // 体生成
                GameObject body = Instantiate(objBombBodyPrefab);
                body.name = "Model";
                Transform bodyTrans = body.transform;
                bodyTrans.SetParent(transform);
                bodyTrans.localScale = Vector3.one;

                // 位置
                Vector3 vPos = Vector3.zero;
                float fPow = fSize;
                if (iNum == 1)
                {
                    // 1個のときは、中心位置
                    vPos = Vector3.zero;
                }
                else
                {
                    // 角度
                    float fAngle = 360 / iNum * i;
                    // The step angle comes from integer division, as in the other ring skills: 6
                    // bodies give a step of 60 and angles from 0 to 300.
                    float fX = fPow * Mathf.Cos(fAngle * Mathf.PI / 180);
                    float fY= fPow * Mathf.Sin(fAngle * Mathf.PI / 180);
                    vPos = new Vector3(fX, fY, 0);
                }
                bodyTrans.localPosition = vPos;

                // 体データ設定
                UnitSkillBombBody skillBombBody = body.GetComponent<UnitSkillBombBody>();
                // The delay grows with the index, so with a span of 0.2 the fourth body (i = 3)
                // waits 0.6 seconds. InitData must follow SetDataModel because it uses the model
                // created there.
                skillBombBody.SetDataModel(this, _objModel, fTimeSpan * i, fHitLifeTime, fSize);
                skillBombBody.InitData();

                // 体リストにデータ設定
                listSkillBombBody.Add(skillBombBody);
            }

            // An even count turns the ring to 90 - 180 / iNum degrees, for example 60 for 6
            // bodies.
            if (iNum % 2 == 0)
            {
                // 2個以上のとき、ズレ除去
                transThis.eulerAngles = new Vector3(0, 0, 90 - (180 / iNum));
            }
        }

        /// <summary>
        /// 角度変更し位置移動
        /// </summary>
        private void ResetPosition()
        {
            // 出現位置
            transThis.position = unit.colliderBlock.objListSkillSponePoint[sponePoint].transform.position;
        }

        /// <summary>
        /// 配列表示
        /// </summary>
        private void SetActiveList()
        {
            // Each started body adds one to the count, and that body's hide coroutine supplies the
            // matching decrement.
            for (int i = 0, iL = listSkillBombBody.Count; i < iL; ++i)
            {
                // 表示
                listSkillBombBody[i].SetActive(true);
                // 機能した個数追加
                AddShootedNum();
            }
        }

        /// <summary>
        /// スキルで機能した個数追加
        /// </summary>
        public void AddShootedNum()
        {
            ++iShootedNum;
        }

        /// <summary>
        /// スキルで機能した個数減らし
        /// </summary>
        public void MinusShootedNum()
        {
            --iShootedNum;
            // A count of zero means every started body has finished, and this is where the unit is
            // released rather than in actionEnd.
            if (iShootedNum <= 0)
            {
                // レイヤー変更
                unit.SetGameObjectLayer(unit.layerName);
                // ユニット移動可能な状態にする
                unit.ThawPosition();
                // The shared skill state is reset only once the last body has ended.
                base.Clear();
                if (player.Myself)
                {
                    MainCamera.Instance.SkillZoomReverse();
                }
                if (unit.isAI)
                {
                    unit.unitAI.StartMoveWait();
                }
            }
        }

        /// <summary>
        /// 行動開始
        /// </summary>
        protected override void actionStart()
        {
            // 位置リセット
            ResetPosition();

            // 値セット
            SetActiveList();
        }

        /// <summary>
        /// 行動終了
        /// </summary>
        protected override void actionEnd()
        {
            // 非表示
            SetActiveViewing(false);
        }
    }
}
