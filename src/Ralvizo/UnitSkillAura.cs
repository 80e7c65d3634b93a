/*
 * Builds an aura skill out of a ring of body objects placed around the skill's own transform, then
 * attaches the whole skill to one of the unit's spawn points. The element of the player's unit
 * chooses the model that every body receives, and the unit's skill parameters set the body count
 * and the ring radius. The bodies stay hidden until actionStart turns them on. actionEnd resets
 * the camera and AI and hides the view, and Clear hides each body again; both need setData to have
 * filled listBody first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Class : ユニットスキルのオーラ
    /// </summary>
    public class UnitSkillAura : BaseUnitSkill
    {
        /// <summary>Prefab : オーラ</summary>
        [SerializeField]
        private GameObject objAuraPrefab;
        /// <summary>出現ポイント</summary>
        [SerializeField, IntLabel("ユニットの体の出現位置")]
        private int sponePoint;

        /// <summary>体リスト</summary>
        private List<UnitSkillAuraBody> listBody;

        /// <summary>
        /// BaseUnitSkill : データ設定
        /// </summary>
        /// <param name="player"></param>
        protected override void setData(PlayerModel player)
        {
            skillType = BattleSkillType.Aura;
            seType    = Sound.Battle.Se_Skill_Aura;

            // ユニット
            BattleUnitModel basicModel = player.UnitModel;
            // モデル変更
            setDataModel(EffectEntity.Instance.objListSkillAura[basicModel.UnitParam.Element - 1], basicModel.UnitSkillParam.Number, basicModel.UnitSkillParam.Size);

            // 出現位置
            transform.SetParent(unit.colliderBlock.objListSkillSponePoint[sponePoint].transform);
        }

        /// <summary>
        /// モデル設定
        /// </summary>
        /// <param name="_objModel">3Dオブジェクト</param>
        private void setDataModel(GameObject _objModel, int iNum, float fSize)
        {
            listBody = new List<UnitSkillAuraBody>();
            // This is the base rotation used for odd counts: at 90 degrees, the body placed at
            // local angle 0 ends up straight above the centre.
            transThis.eulerAngles = new Vector3(0, 0, 90);


            for (int i = 0; i < iNum; ++i)
            {
                // 体生成
                GameObject body    = Instantiate(objAuraPrefab);
                           body.name = "Model";
                Transform  bodyTrans  = body.transform;
                           bodyTrans.SetParent(transform);
                           bodyTrans.localScale      = Vector3.one;
                           bodyTrans.localEulerAngles = Vector3.zero;

                // 位置
                Vector3 vPos = Vector3.zero;
                float   fPow = fSize;
                if (iNum == 1)
                {
                    // 1個のときは、中心位置
                    vPos = Vector3.zero;
                }
                else
                {
                    // 角度
                    float fAngle = 360 / iNum * i;
                    // 360 / iNum is integer division, so 3 bodies get a step of 120 and sit at 0,
                    // 120 and 240 degrees on radius fSize, while 7 bodies get a step of 51, not
                    // 51.4.
                    float fX = fPow * Mathf.Cos(fAngle * Mathf.PI / 180);
                    float fY= fPow * Mathf.Sin(fAngle * Mathf.PI / 180);
                    vPos = new Vector3(fX, fY, 0);
                }
                bodyTrans.localPosition = vPos;

                // 体データ設定
                UnitSkillAuraBody skillAuraBody = body.GetComponent<UnitSkillAuraBody>();
                                  skillAuraBody.SetModel(this, _objModel, fSize);
                                  // Bodies start hidden, and actionStart is what shows them.
                                  skillAuraBody.SetActive(false);

                // 体リストにデータ設定
                listBody.Add(skillAuraBody);
            }

            // An even count turns the ring to 90 - 180 / iNum degrees. With 4 bodies that is 45,
            // placing them at 45, 135, 225 and 315 degrees; with 2 it is 0, placing them left and
            // right. iNum must be at least 1 here, because 180 / 0 would throw.
            if (iNum % 2 == 0)
            {
                // 2個以上のとき、ズレ除去
                transThis.eulerAngles = new Vector3(0, 0, 90 - (180 / iNum));
            }
        }

        /// <summary>
        /// 行動開始
        /// </summary>
        protected override void actionStart()
        {
            // 表示
            for (int i = 0, iL = listBody.Count; i < iL; ++i)
            {
                listBody[i].SetActive(true);
            }
            // レイヤー変更
            unit.SetGameObjectLayer(unit.layerName);

            // 固定解除
            unit.ThawPosition();
        }

        /// <summary>
        /// 行動終了
        /// </summary>
        protected override void actionEnd()
        {
            // カメラリセット
            if (player.Myself)
            {
                // The zoom is undone only for the local player's camera.
                MainCamera.Instance.SkillZoomReverse();
            }
            if (unit.isAI)
            {
                unit.unitAI.StartMoveWait();
            }

            // 非表示
            SetActiveViewing(false);
        }

        /// <summary>
        /// クリア
        /// </summary>
        public override void Clear()
        {
            // Shared state is cleared first and then each body is hidden; listBody must already
            // exist, so Clear depends on setData having run.
            base.Clear();

            // 体
            for (int i = 0, iL = listBody.Count; i < iL; ++i)
            {
                // 非表示
                listBody[i].SetActive(false);
            }
        }
    }
}
