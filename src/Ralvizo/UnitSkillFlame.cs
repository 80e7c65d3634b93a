/*
 * Runs a flame skill: setup places one body per flame at the skill's centre, each turned by an
 * equal share of a full circle, and parents the skill to a spawn point on the unit. actionStart
 * sets isCircle so that Update spins the whole group around z, aligns it to the unit's facing and
 * shows every body. actionEnd stops the spin, gives the unit back its layer and movement, resets
 * the camera and AI, and hides the view. SetTargetRotate is a separate entry point that aims the
 * group at the nearest opponent instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Class : ユニットスキルのFlame
    /// </summary>
    public class UnitSkillFlame : BaseUnitSkill
    {
        /// <summary>Prefab : FlameBody</summary>
        public GameObject objFlameBodyPrefab;

        /// <summary>回転中</summary>
        private bool isCircle;

        /// <summary>出現ポイント</summary>
        [SerializeField, IntLabel("ユニットの体の出現位置")]
        private int sponePoint;

        /// <summary>体リスト</summary>
        private List<UnitSkillFlameBody> listBody;

        /// <summary>
        /// 更新
        /// </summary>
        protected override void Update()
        {
            base.Update();
            // The base Update still runs before this pause check, and only the spin is skipped.
            if (Time.timeScale == 0f)
            {
                return;
            }

            if (isCircle)
            {
                // 回転
                transThis.localEulerAngles += new Vector3(0, 0, UnitSkillEntity.Instance.fFlameCircleSpeed * Time.deltaTime);
            }
        }

        /// <summary>
        /// BaseUnitSkill : データ設定
        /// </summary>
        /// <param name="player"></param>
        protected override void setData(PlayerModel player)
        {
            skillType = BattleSkillType.Flame;
            seType    = Sound.Battle.Se_Skill_Flame;

            // ユニット
            BattleUnitModel basicModel = player.UnitModel;
            // モデル変更
            SetDataModel(EffectEntity.Instance.objListSkillFlame[basicModel.UnitParam.Element - 1], basicModel.UnitSkillParam.Number, basicModel.UnitSkillParam.Size, UnitSkillEntity.Instance.fFlameCircleSpeed);

            // 出現位置
            transform.SetParent(unit.colliderBlock.objListSkillSponePoint[sponePoint].transform);
        }

        /// <summary>
        /// モデル設定
        /// </summary>
        /// <param name="_objModel">3Dオブジェクト</param>
        public void SetDataModel(GameObject _objModel, int iNum, float fSize, float fSpeed)
        {
            // This integer division runs before the loop: 4 flames give 90, with angles 0, 90, 180
            // and 270, and 7 flames give 51. iNum must be at least 1, because 360 / 0 throws.
            float fAngleOne = 360 / iNum;

            listBody = new List<UnitSkillFlameBody>();
            for (int i = 0; i < iNum; ++i)
            {
                // 体生成
                GameObject body    = Instantiate(objFlameBodyPrefab);
                           body.name = "ModelFrame";
                Transform  bodyTrans  = body.transform;
                           bodyTrans.SetParent(transform);
                           bodyTrans.localPosition   = Vector3.zero;
                           bodyTrans.localScale      = Vector3.one;
                           bodyTrans.localEulerAngles = new Vector3(0, 0, fAngleOne * i);

                // 体データ設定
                UnitSkillFlameBody skillFlameBody = body.GetComponent<UnitSkillFlameBody>();
                           listBody.Add(skillFlameBody);

                // Flame bodies run InitData before SetDataModel, the opposite order to bomb
                // bodies.
                skillFlameBody.InitData();
                skillFlameBody.SetDataModel(this, _objModel, fSize);
                // Each body stays hidden until actionStart.
                skillFlameBody.SetActive(false);
            }
        }

        /// <summary>
        /// 向く方向
        /// </summary>
        public void SetTargetRotate()
        {
            GameObject objOpponent = PhotonSingletonMonoBehaviour<PlayerController>.Instance.SearchNearOpponentPlayer(unit.gameObject);

            if (objOpponent != null)
            {
                // 常に相手の方向に向くようにする
                float fAngle = TMath.GetAim(transform.position, objOpponent.transform.position);
                // 角度設定
                transform.localEulerAngles = new Vector3(0, 0, fAngle);
            }
            else
            {
                // When no opponent is found, the group falls back to the unit's facing.
                SetRotateLR();
            }
        }

        /// <summary>
        /// 左右の向きに合わせる
        /// </summary>
        public void SetRotateLR()
        {
            Unit.EnumRotate enumRotate = unit.enumRotate;
            if (enumRotate == Unit.EnumRotate.Left)
            {
                // A left-facing unit is mirrored by turning 180 degrees around y; this also sets z
                // to 0, which resets any spin.
                transThis.localEulerAngles = new Vector3(0, 180, 0);
            }
            else if (enumRotate == Unit.EnumRotate.Right)
            {
                // Any other facing value leaves the rotation unchanged.
                transThis.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

        /// <summary>
        /// 行動開始
        /// </summary>
        protected override void actionStart()
        {
            // 回転開始
            isCircle = true;
            // The facing is applied both before and after the bodies are shown, and Update spins
            // from that rotation.
            SetRotateLR();

            // 表示
            for (int i = 0, iL = listBody.Count; i < iL; ++i)
            {
                listBody[i].SetActive(true);
            }
            SetRotateLR();
        }

        /// <summary>
        /// 行動終了
        /// </summary>
        protected override void actionEnd()
        {
            // レイヤー変更
            unit.SetGameObjectLayer(unit.layerName);

            // 固定解除
            unit.ThawPosition();

            // 回転停止
            isCircle = false;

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
            // Shared state is cleared first and then each body is hidden, so listBody must already
            // exist.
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
