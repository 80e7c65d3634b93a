/*
 * Scrolls the stage camera along a chain of points and keeps the objects that follow it in step.
 * Awake starts a coroutine that waits for BattleBootstrap.Initialized. It then caches the spawn
 * check bounds from MovePointSettingController, builds the screen-space view box, reads the move
 * speed and syncs the followers. After MoveStart, each Update moves the camera toward the next
 * point from CameraMovePointController, moves the followers and starts spawn checks. On reaching a
 * point it fetches the next one, and movement ends when none remains. CheckEffInView lets effect
 * code skip positions outside the padded screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// カメラにつけるスクリプト
    /// </summary>
    public class CameraController : RalvizoSingletonMonoBehaviour<CameraController>
    {
        /// <summary>
        /// カメラオブジェクトを取得
        /// </summary>
        public Camera cameraMain;

        /// <summary>
        /// カメラの動く範囲の余白
        /// </summary>
        public float fCameraViewMargin;

        /// <summary>
        /// カメラの動く範囲の絶対値
        /// </summary>
        private float fCameraViewXMax;
        private float fCameraViewYMax;
        private float fCameraViewXMin;
        private float fCameraViewYMin;

        /// <summary>
        /// 本人のTransform
        /// </summary>
        [SerializeField]
        private Transform transThis;

        /// <summary>
        /// 目的.移動地点に近づいているかを判断を隙間の調整
        /// 例：2.0f
        /// </summary>
        [SerializeField]
        [FloatLabel("到着範囲")]
        private float fDixMax;

        /// <summary>
        /// ボスカメラの保存先
        /// </summary>
        [SerializeField]
        private GameObject objBossCamera;

        /// <summary>
        /// 現在の目的地を保存
        /// </summary>
        private Transform transNextPoint;

        /// <summary>
        /// カメラが動いているかどうか
        /// </summary>
        public bool isMove;
        bool isMoveingLoad;

        /// <summary>
        /// カメラの移動の速さ調整用
        /// </summary>
        private float fMoveSpeed;

        /// <summary>
        /// 移動にかかった時間を測る
        /// </summary>
        private float fStartTime;

        /// <summary>
        /// スタート位置を保存
        /// </summary>
        private Vector3 v3StartPosition;

        /// <summary>
        /// 目的地を保存
        /// </summary>
        private Vector3 v3EndPosition;

        /// <summary>
        /// 今までのポイントのカウント
        /// </summary>
        public int iNowPoint;

        /// <summary>
        /// 敵出現チェック用のポイントを格納するための変数
        /// </summary>
        private Transform transResponeCheckPointLeft;
        private Transform transResponeCheckPointRight;
        private Transform transResponeCheckPointTop;
        private Transform transResponeCheckPointBottom;


        /// <summary>
        /// 初期化用
        /// </summary>
        protected override void Awake()
        {
            StartCoroutine(initialize());
        }

        private IEnumerator initialize()
        {
            // Polls once per frame. cameraMain, the check points and the move speed stay unset
            // until the bootstrap flag is true.
            while(!BattleBootstrap.Initialized)
            {
                yield return null;
            }

            // カメラオブジェクトをMainCameraに
            cameraMain = Camera.main;

            // カメラを動かすポイントの位置を更新
            InitData();

            // カメラの動く範囲を作る
            SetCameraViewPort();

            // 移動速度を保存
            fMoveSpeed = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fStageMoveSpeed;

            // 初期位置を基準に他の判定を作る
            SetPosition();
        }

        /// <summary>
        /// 敵出現判定などの位置を更新するための変数を保存するための関数
        /// </summary>
        void InitData()
        {
            transResponeCheckPointLeft = RalvizoSingletonMonoBehaviour<MovePointSettingController>.Instance.transResponeCheckPointLeft;
            transResponeCheckPointRight = RalvizoSingletonMonoBehaviour<MovePointSettingController>.Instance.transResponeCheckPointRight;
            transResponeCheckPointTop = RalvizoSingletonMonoBehaviour<MovePointSettingController>.Instance.transResponeCheckPointTop;
            transResponeCheckPointBottom = RalvizoSingletonMonoBehaviour<MovePointSettingController>.Instance.transResponeCheckPointBottom;
        }

        /// <summary>
        /// カメラの動く範囲を作る
        /// </summary>
        private void SetCameraViewPort() {
            // X
            fCameraViewXMax = Screen.width + fCameraViewMargin;
            // The box is in screen pixels, padded by the margin on each side. For example, a
            // 1920x1080 screen with margin 100 gives x from -100 to 2020 and y from -100 to 1180.
            fCameraViewXMin = -fCameraViewMargin;
            // Y
            fCameraViewYMax = Screen.height + fCameraViewMargin;
            fCameraViewYMin = -fCameraViewMargin;
        }

        /// <summary>
        /// カメラから見た座標に変換し、カメラの範囲内にあるか通常とは逆の計算を行っている
        /// </summary>
        /// <param name="v3EffPos"></param>
        /// <returns></returns>
        public bool CheckEffInView(Vector3 v3EffPos)
        {
            // Only x and y of the screen point are compared, and a point on an edge of the box
            // counts as inside.
            var pos = cameraMain.WorldToScreenPoint(v3EffPos);
            if(
                (fCameraViewXMin <= pos.x && pos.x <= fCameraViewXMax) && 
                (fCameraViewYMin <= pos.y && pos.y <= fCameraViewYMax)
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 毎フレームの処理
        /// </summary>
        void Update()
        {
            MoveStage();
        }

        /// <summary>
        /// ポイントを参考にposition取りなおし
        /// </summary>
        private void SetPosition()
        {
            // Each follower gets this object's world position. This runs once at startup and every
            // frame while the camera moves.
            RalvizoSingletonMonoBehaviour<DeadLineController>.Instance.SetPosition(transThis.position);
            RalvizoSingletonMonoBehaviour<MovePointSettingController>.Instance.SetPosition(transThis.position);
            RalvizoSingletonMonoBehaviour<CameraFollowMaxController>.Instance.SetPosition(transThis.position);
            RalvizoSingletonMonoBehaviour<EscapeLineController>.Instance.SetPosition(transThis.position);
        }

        /// <summary>
        /// ステージを動かす処理
        /// </summary>
        void MoveStage()
        {
            // 動き始めたら
            if(isMove)
            {
                // Progress is elapsed time times fMoveSpeed. Vector3.Lerp clamps it to 0..1, so
                // every segment takes 1/fMoveSpeed seconds whatever its length. For example,
                // fMoveSpeed 0.5 gives 2 seconds, and after 1 second the camera is halfway.
                float fTime = (Time.timeSinceLevelLoad - fStartTime);
                float fMove = fTime * fMoveSpeed;
                transThis.position = Vector3.Lerp(
                   v3StartPosition,
                   v3EndPosition,
                   fMove
                );

                // 各essentialの位置を更新
                SetPosition();

                // 目的地についたか判定
                if(Vector3.Distance(transThis.position, v3EndPosition) < fDixMax)
                {
                    // Arrival is tested with Distance < fDixMax, so fDixMax has to be above zero.
                    // At full progress the distance is exactly 0, which would fail a strict test
                    // against zero. The next segment starts from the current position, so stopping
                    // up to fDixMax short causes no jump.
                    GetNextPoint();
                    // Item and trap checks start once per reached point, while the respawn check
                    // below starts on every frame the camera moves.
                    StartCoroutine(PhotonSingletonMonoBehaviour<StageAllItemController>.Instance.CheckPoint(transResponeCheckPointTop, transResponeCheckPointBottom, transResponeCheckPointLeft, transResponeCheckPointRight));
                    StartCoroutine(PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.CheckPoint(transResponeCheckPointTop, transResponeCheckPointBottom, transResponeCheckPointLeft, transResponeCheckPointRight));
                }

                // A new coroutine starts on each moving frame, including the frame on which
                // movement stops.
                StartCoroutine(ResponeLocation.Instance.CheckPoint(
                    transResponeCheckPointTop, 
                    transResponeCheckPointBottom, 
                    transResponeCheckPointLeft, 
                    transResponeCheckPointRight
                    )
                );
            }
        }
        /// <summary>
        /// 次の移動ポイントが存在するか確認し、目的地を登録します
        /// </summary>
        void GetNextPoint()
        {
            // Read before GetNextPoint advances, so iNowPoint holds the index of the point just
            // reached.
            iNowPoint = CameraMovePointController.Instance.GetNowPointNumber();

            transNextPoint = CameraMovePointController.Instance.GetNextPoint();

            // ポイントが存在しなかったらそこで処理を終わる
            if (transNextPoint == null)
            {
                // With no further point, movement stops and the start and end positions keep their
                // old values.
                isMove = false;
                return;
            }
            // スタート位置を保存
            v3StartPosition = transThis.position;
            // 終着点を保存
            v3EndPosition = transNextPoint.position;
            // 開始の時間を登録
            fStartTime = Time.timeSinceLevelLoad;

        }

        /// <summary>
        /// 移動を開始する
        /// </summary>
        public void MoveStart()
        {
            // isMove is set first. If no point exists, GetNextPoint turns it off again, but the
            // item and trap checks below still run once for the current area.
            isMove = true;
            GetNextPoint();

            StartCoroutine(PhotonSingletonMonoBehaviour<StageAllItemController>.Instance.CheckPoint(transResponeCheckPointTop, transResponeCheckPointBottom, transResponeCheckPointLeft, transResponeCheckPointRight));
            StartCoroutine(PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.CheckPoint(transResponeCheckPointTop, transResponeCheckPointBottom, transResponeCheckPointLeft, transResponeCheckPointRight));
        }

        /// <summary>
        /// 移動を一旦停止
        /// </summary>
        public void MoveStop()
        {
            isMove = false;
        }

        private void CheckResponePoint()
        {
        }

        /// <summary>
        /// カメラで演出を作成
        /// </summary>
        public void MakeBossCamera()
        {
            // ボスの死亡カメラ演出を用意
            var objTemp = Instantiate(objBossCamera);
            objTemp.name = "BossCameraController";
            var objTrans = objTemp.transform;
            objTrans.position = Vector3.zero;
            // Instantiate without a parent puts the copy at the scene root, and here it is placed
            // at the world origin with unit scale.
            objTrans.localScale = Vector3.one;
        }

        /// <summary>
        /// カメラの有効化
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveCamera(bool isActive)
        {
            // Toggles the whole camera GameObject, not only the Camera component.
            // BossCameraController calls this to hand rendering over during its animation and to
            // hand it back.
            cameraMain.gameObject.SetActive(isActive);
        }
    }
}
