/*
 * Drives the battle camera on two transforms: transThis follows a target within bounds, and
 * transZoom's local position is animated for the game-start zoom and for skill zooms. Nothing runs
 * until BattleBootstrap.Initialized is set and the follow bounds have been read from
 * CameraFollowMaxController. Each frame the zoom steps run before following. Both zooms share
 * fStartTime, v3StartPos and v3EndPos, so the most recent start call defines the segment being
 * interpolated. The game-start zoom switches following on when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    public class MainCamera : RalvizoSingletonMonoBehaviour<MainCamera>
    {
        public Transform transThis;
        public Camera mainCamera;
        public CameraShake cameraShake;
        public Transform transZoom;
        [System.NonSerialized]
        public GameObject objFollowTarget;
        public List<GameObject> objListGameStartZoomPoint;

        [System.NonSerialized]
        public bool isFollow;
        [System.NonSerialized]
        public bool isZoomGameStart;
        [SerializeField, FloatLabel("ゲーム開始ズーム速度")]
        private float fGameStartZoomTime;
        [SerializeField, FloatLabel("スキルズーム速度")]
        private float fSkillZoomTime;
        public AnimationCurve animCurveGamestartZoom;

        // カメラ追跡最大値
        public float fFollowSpeed;
        private Transform transFollowMaxLeft;
        private Transform transFollowMaxRight;
        private Transform transFollowMaxTop;
        private Transform transFollowMaxBottom;

        // ゲーム開始ズーム
        private float fStartTime;
        /// <summary>
        /// Start and end local positions of transZoom for whichever zoom is running; both zoom
        /// types overwrite them, along with fStartTime.
        /// </summary>
        private Vector3 v3StartPos;
        private Vector3 v3EndPos;
        /// <summary>
        /// Set by InitData; Update returns early until then, so the camera does not move before the
        /// bounds are known.
        /// </summary>
        private bool initialized;

        // スキル連動ズーム
        private bool isSkillZoom;
        /// <summary>
        /// Per-skill zoom targets; SkillZoomForward uses their local positions as the zoom end
        /// point.
        /// </summary>
        [SerializeField]
        private Transform transSkillLaser;
        [SerializeField]
        private Transform transSkillAura;
        [SerializeField]
        private Transform transSkillFlame;
        [SerializeField]
        private Transform transSkillBomb;
        [SerializeField]
        private Transform transSkillMeteor;
        [SerializeField]
        private Transform transSkillSonic;
        [SerializeField]
        private Transform transSkillHoming;

        protected override void Awake()
        {
            // Initialization runs in a coroutine because the follow bounds are read from
            // CameraFollowMaxController only after BattleBootstrap reports ready.
            StartCoroutine(initialize());
        }

        private IEnumerator initialize()
        {
            while (!BattleBootstrap.Initialized) yield return null;

            InitData();
        }

        private void InitData()
        {
            transFollowMaxLeft = CameraFollowMaxController.Instance.transFollowMaxLeft;
            transFollowMaxRight = CameraFollowMaxController.Instance.transFollowMaxRight;
            transFollowMaxTop = CameraFollowMaxController.Instance.transFollowMaxTop;
            transFollowMaxBottom = CameraFollowMaxController.Instance.transFollowMaxBottom;

            initialized = true;
        }

        void Update()
        {
            if (!initialized)
            {
                return;
            }
            // ゲームスタートスローズーム
            ZoomGameStart();

            //　スキルズーム
            ZoomSkill();

            // ターゲットを補正値内でフォロー
            FollowTarget();
        }

        /// <summary>
        /// Clamps the target position into the bounds rectangle, then eases toward it. For example,
        /// with bounds x -10..10, a target at x 12 gives an aim of x 10. The Lerp factor is
        /// Time.deltaTime * fFollowSpeed, so at 60 fps with fFollowSpeed 5 the camera covers about
        /// 8% of the remaining gap each frame. Lerp clamps the factor at 1, which snaps the camera
        /// to the aim.
        /// </summary>
        private void FollowTarget()
        {
            if (isFollow)
            {
                if (this.objFollowTarget == null)
                {
                    return;
                }
                if (this.transFollowMaxLeft == null)
                {
                    return;
                }

                Vector3 v3Pos = this.transThis.position;
                Vector3 v3TargetPos = this.objFollowTarget.transform.position;
                // Keeps the camera's own depth so only x and y move.
                v3TargetPos.z = v3Pos.z;

                var fMaxLeft = this.transFollowMaxLeft.position.x;
                var fMaxRight = this.transFollowMaxRight.position.x;
                var fMaxTop = this.transFollowMaxTop.position.y;
                var fMaxBottom = this.transFollowMaxBottom.position.y;

                if (v3TargetPos.x <= fMaxLeft)
                {
                    v3TargetPos.x = fMaxLeft;
                }
                else if (fMaxRight <= v3TargetPos.x)
                {
                    v3TargetPos.x = fMaxRight;
                }

                if (v3TargetPos.y <= fMaxBottom)
                {
                    v3TargetPos.y = fMaxBottom;
                }
                else if (fMaxTop <= v3TargetPos.y)
                {
                    v3TargetPos.y = fMaxTop;
                }

                this.transThis.position = Vector3.Lerp(v3Pos, v3TargetPos, Time.deltaTime * fFollowSpeed);
            }
        }

        /** ゲームスタートズーム */
        private void ZoomGameStart()
        {
            if (isZoomGameStart)
            {
                // Elapsed time divided by the duration gives the curve input; with
                // fGameStartZoomTime 2 and 1 second elapsed, t is 0.5.
                float fCurrentTime = Time.timeSinceLevelLoad - fStartTime;
                float t = (fCurrentTime / fGameStartZoomTime);

                float value = animCurveGamestartZoom.Evaluate(t);

                transZoom.localPosition = Vector3.Lerp(v3StartPos, v3EndPos, value);

                // The zoom ends once transZoom is within 0.1 units of the end point; it is then
                // snapped exactly to that point and following is enabled.
                if (Vector3.Distance(transZoom.localPosition, v3EndPos) < 0.1f)
                {
                    isZoomGameStart = false;
                    transZoom.localPosition = v3EndPos;
                    isFollow = true;
                }

                // 初期位置が下の方に居た場合、補正
                var v3NowPos = transThis.position;
                // Runs on every frame of the zoom, so the camera never stays below the bottom
                // follow bound while zooming.
                if (v3NowPos.y <= transFollowMaxBottom.position.y)
                {
                    v3NowPos.y = transFollowMaxBottom.position.y;
                }
                transThis.position = v3NowPos;
            }

        }

        /** スキルズーム */
        private void ZoomSkill()
        {
            if (isSkillZoom)
            {
                // Reuses the game-start curve, but with fSkillZoomTime as the duration, and
                // changes nothing about following when it ends.
                float fCurrentTime = Time.timeSinceLevelLoad - fStartTime;
                float t = (fCurrentTime / fSkillZoomTime);

                float value = animCurveGamestartZoom.Evaluate(t);

                transZoom.localPosition = Vector3.Lerp(v3StartPos, v3EndPos, value);

                if (Vector3.Distance(transZoom.localPosition, v3EndPos) < 0.1f)
                {
                    isSkillZoom = false;
                    transZoom.localPosition = v3EndPos;
                }
            }
        }

        public void SetFollowTarget(GameObject obj)
        {
            this.objFollowTarget = obj;
        }

        /** ゲームスタートズームを開始 */
        public void StartGameStartZoom()
        {
            isZoomGameStart = true;
            fStartTime = Time.timeSinceLevelLoad;

            var v3StartUnit = objListGameStartZoomPoint[0].transform.position;

            // Requires SetFollowTarget and a non-empty objListGameStartZoomPoint beforehand. The
            // camera jumps to the target's x and y and keeps its own depth.
            transThis.position = new Vector3(objFollowTarget.transform.position.x, objFollowTarget.transform.position.y, transThis.position.z);
            // transZoom is placed in world space at x 0 with the first zoom point's y and z. Its
            // resulting local position becomes the start, and the zoom ends at local zero.
            transZoom.position = new Vector3(0, v3StartUnit.y, v3StartUnit.z);
            v3StartPos = transZoom.localPosition;
            v3EndPos = Vector3.zero;
        }

        public void ShakeCamera()
        {
            cameraShake.OnShake(true);
        }

        public void SkillZoomForward(BattleSkillType skillType)
        {
            if (skillType == BattleSkillType.Aura)
            {
                v3EndPos = transSkillAura.localPosition;
            }
            else if (skillType == BattleSkillType.Bomb)
            {
                v3EndPos = transSkillBomb.localPosition;
            }
            else if (skillType == BattleSkillType.Flame)
            {
                v3EndPos = transSkillFlame.localPosition;
            }
            else if (skillType == BattleSkillType.Homing)
            {
                v3EndPos = transSkillHoming.localPosition;
            }
            else if (skillType == BattleSkillType.Laser)
            {
                v3EndPos = transSkillLaser.localPosition;
            }
            else if (skillType == BattleSkillType.Meteor)
            {
                v3EndPos = transSkillMeteor.localPosition;
            }
            else if (skillType == BattleSkillType.Sonic)
            {
                v3EndPos = transSkillSonic.localPosition;
            }
            else
            {
                // Skill types without a zoom target leave any running zoom and its endpoints
                // untouched.
                return;
            }
            isSkillZoom = true;
            fStartTime = Time.timeSinceLevelLoad;

            // Starting from the current local position lets a new zoom continue from wherever an
            // earlier one was interrupted.
            v3StartPos = transZoom.localPosition;
        }

        public void SkillZoomReverse()
        {
            isSkillZoom = true;
            fStartTime = Time.timeSinceLevelLoad;
            v3StartPos = transZoom.localPosition;
            // Returns transZoom to its local origin, the same end point the game-start zoom uses.
            v3EndPos = Vector3.zero;
        }
    }
}
