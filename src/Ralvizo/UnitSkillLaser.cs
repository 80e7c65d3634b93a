/*
 * Runs a laser skill that fans several laser bodies out evenly around the z-axis. setData picks
 * the laser model for the unit's element from EffectEntity and builds the bodies through
 * SetDataModel. It also parents the skill to a spawn point on the unit's collider block.
 * actionStart turns the skill toward the nearest opponent or the unit's facing, then shows every
 * body. actionEnd gives the unit back its layer, position, camera and AI. listBody is created only
 * in SetDataModel, so setData must run before actionStart or Clear.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class UnitSkillLaser : BaseUnitSkill
    {
        public enum EnumCharaSkillLaserType
        {
            One,
            Two,
            Three,
            X,
            Cross
        };

        /// <summary>
        /// Prefab cloned once per laser body. It must carry a UnitSkillLaserBody component, which
        /// SetDataModel fetches without a null check.
        /// </summary>
        public GameObject objSkillLaserBodyPrefab;

        [SerializeField, IntLabel("ユニットの体の出現位置")]
        private int sponePoint;
        //レーザーの太さ
        [SerializeField, FloatLabel("長さ")]
        private float fWidth;

        [SerializeField, BoolLabel("近くの敵に向く")]
        private bool isRockOn;

        //生産したレーザーのリスト
        private List<UnitSkillLaserBody> listBody;

        public bool isFollow = false;
        public Transform transTarget;

        /// <summary>
        /// 情報を入れる
        /// </summary>
        protected override void setData(PlayerModel player)
        {
            //情報を入れる
            skillType = BattleSkillType.Laser;

            seType = Sound.Battle.Se_Skill_Laser;

            BattleUnitModel data = player.UnitModel;
            // Element is used as a 1-based index: element 1 selects entry 0 of objListSkillLaser.
            // Number and Size from the skill parameters become the body count and the scale.
            SetDataModel(RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objListSkillLaser[data.UnitParam.Element-1], data.UnitSkillParam.Number, data.UnitSkillParam.Size);

            //スポーンポイントを取得し、親子付けする。
            transform.SetParent(unit.colliderBlock.objListSkillSponePoint[sponePoint].transform);
        }

        /// <summary>
        /// スキルの設定
        /// </summary>
        /// <param name="_objModel">スキルモデル</param>
        /// <param name="iNum">生産個数</param>
        /// <param name="fSize">スキルの大きさ</param>
        public void SetDataModel(GameObject _objModel, int iNum, float fSize)
        {
            //スキルヒット範囲_最小のヒット範囲
            fWidth = RalvizoSingletonMonoBehaviour<UnitSkillEntity>.Instance.fLaserWidth;

            // Integer division, so 4 bodies gives 90 and the rotations are 0, 90, 180 and 270. The
            // quotient is truncated before it becomes a float. An iNum of 0 throws
            // DivideByZeroException.
            float fAngleOne = 360 / iNum;

            listBody = new List<UnitSkillLaserBody>();
            for(int i = 0; i < iNum; ++i)
            {
                GameObject obj = Instantiate(objSkillLaserBodyPrefab);
                obj.name = "Laser" + i;
                Transform trans = obj.transform;
                trans.SetParent(transThis);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                // Each body is rotated around the local z-axis by its share of the circle. The
                // same angle is stored in v3Euler for the body to use later.
                Vector3 v3E = new Vector3(0, 0, fAngleOne * i);
                trans.localEulerAngles = v3E;
                UnitSkillLaserBody laserBody = obj.GetComponent<UnitSkillLaserBody>();
                laserBody.SetModel(this, _objModel, fWidth, fSize);
                laserBody.v3Euler = v3E;
                // Bodies stay hidden until actionStart turns them on.
                laserBody.SetActive(false);
                listBody.Add(laserBody);
            }
        }

        /// <summary>
        /// Rotates the whole skill in world space so that its z angle equals TMath.GetAim from the
        /// skill to the given target. Any x or y rotation is reset to zero.
        /// </summary>
        public void SetEuler(Transform _transTarget)
        {
            transThis.eulerAngles = new Vector3(0, 0, TMath.GetAim(transThis.position, _transTarget.position));
        }

        /// <summary>
        /// プレイヤーにラインを向ける
        /// </summary>
        public void SetTargetRotate()
        {
            GameObject target = PhotonSingletonMonoBehaviour<PlayerController>.Instance.SearchNearOpponentPlayer(unit.gameObject);

            // With isRockOn off, the unit's own facing is used even when an opponent was found.
            if (target != null && isRockOn)
            {
                // Only the x positions are compared. A y rotation of 180 mirrors the lasers to
                // face left, and 0 keeps them facing right.
                if (transform.position.x < target.transform.position.x)
                {
                    //Rright
                    transThis.localEulerAngles = new Vector3(0, 0, 0);
                }
                else
                {
                    //Left
                    transThis.localEulerAngles = new Vector3(0, 180, 0);
                }
            }
            else
            {
                SetRotateLR();
            }
        }
        
        /// <summary>
        /// プレイヤーにラインを向ける
        /// </summary>
        public void SetRotateLR()
        {
            // Any facing other than Right or Left leaves the current rotation as it is.
            var rotateType = unit.enumRotate;
            if (rotateType == Unit.EnumRotate.Right)
            {
                //Rright
                transThis.localEulerAngles = new Vector3(0, 0, 0);
            }
            else if(rotateType == Unit.EnumRotate.Left)
            {
                //Left
                transThis.localEulerAngles = new Vector3(0, 180, 0);
            }
        }

        /// <summary>
        /// スキル発動時にやっておくこと
        /// </summary>
        protected override void actionStart()
        {
            // The rotation is set before the bodies are shown, so they appear already facing the
            // right way.
            SetTargetRotate();

            for (int i = 0, nLoop = listBody.Count; i < nLoop; ++i)
            {
                listBody[i].SetActive(true);
            }
        }

        /// <summary>
        /// スキル終了時にやっておくこと
        /// </summary>
        protected override void actionEnd()
        {
            // Gives the unit back its normal layer and unfreezes its position.
            unit.SetGameObjectLayer(unit.layerName);
            unit.ThawPosition();

            // The camera zoom is reversed only on the client that owns this player.
            if (player.Myself)
            {
                RalvizoSingletonMonoBehaviour<MainCamera>.Instance.SkillZoomReverse();
            }

            if (unit.isAI)
            {
                //AI起動
                unit.unitAI.StartMoveWait();
            }

            // Hides the skill's display once the unit has been restored.
            SetActiveViewing(false);
        }

        /// <summary>
        /// 表示をオフにする
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            // Hides the bodies but keeps them in listBody, so a later actionStart can show them
            // again without creating new ones.
            for (int i = 0, nLoop = listBody.Count; i < nLoop; ++i)
            {
                listBody[i].SetActive(false);
            }
        }
    }
}
