/*
 * Plays a slow-motion close-up when a boss is defeated, at most once per instance. StartAnim swaps
 * the main camera for the boss camera rig, slows Time.timeScale to fTimeScale, and stores the boss
 * unit and a callback. While the animation flag is set, Update keeps the rig on the boss. EndAnim
 * must follow StartAnim, because it uses the stored unit and callback to run the boss's death
 * behaviour and start the clear sequence after restoring time scale 1 and the main camera.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
    public class BossCameraController : RalvizoSingletonMonoBehaviour<BossCameraController>
    {
        /// <summary>
        /// カメラ枠を取得
        /// </summary>
        [SerializeField]
        private Transform transCameraBlock;

        /// <summary>
        /// ボスカメラの枠を取得
        /// </summary>
        [SerializeField]
        private Camera cameraBoss;

        /// <summary>
        /// カメラのスローを行うタイムスケールの変数
        /// </summary>
        [SerializeField]
        private float fTimeScale;

        /// <summary>
        /// 現在カメラがボス倒した時のアニメーション中か
        /// </summary>
        private bool isAnim;

        /// <summary>
        /// ボスのユニットを取得
        /// </summary>
        private Unit unitTarget;

        /// <summary>
        /// カメラのアニメーションが終了した時に呼ばれるコールバック
        /// </summary>
        private Action callback;

        /// <summary>
        /// 一度でも再生されているかが YES NO
        /// </summary>
        private bool isPlayed;

        private void Update()
        {
            UpdateCamera();
        }

        /// <summary>
        /// ボスカメラの更新
        /// </summary>
        private void UpdateCamera()
        {
            if (!isAnim) { return; }

            // Moves the rig to the boss every frame, so it tracks the boss while it moves in slow
            // motion.
            transCameraBlock.position = unitTarget.transThis.position;
        }

        /// <summary>
        /// ボスのUnitを参照し、スローに扱い演出を行います
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="callback"></param>
        public void StartAnim(Unit unit, Action callback)
        {
            // isPlayed is never cleared, so later calls on the same instance do nothing, even
            // after EndAnim.
            if (isPlayed) { return; }

            isAnim = true;
            isPlayed = true;
            transCameraBlock.position = unit.transThis.position;
            unitTarget = unit;

            // 演出を行うため、ボス用のカメラを起動
            transCameraBlock.gameObject.SetActive(true);
            // Time.timeScale is global, so everything driven by scaled time slows down, including
            // WaitForSeconds delays elsewhere, until EndAnim sets it back to 1.
            Time.timeScale = fTimeScale;

            // メインカメラ停止
            RalvizoSingletonMonoBehaviour<CameraController>.Instance.SetActiveCamera(false);

            // 終了時用のコールバックを
            this.callback = callback;

            // タイムスケールに影響される為、中断ボタンを無効にする
            PhotonSingletonMonoBehaviour<BattleUIClock>.Instance.SetActiveStopButton(false);
        }

        /// <summary>
        /// ボスカメラの終了演出
        /// </summary>
        public void EndAnim()
        {
            // 演出終了時の終了処理
            transCameraBlock.gameObject.SetActive(false);
            isAnim = false;
            Time.timeScale = 1f;

            // メインカメラ再稼働
            RalvizoSingletonMonoBehaviour<CameraController>.Instance.SetActiveCamera(true);

            // ボスの死亡行動を実行
            unitTarget.unitAI.BossDead();

            // クリア行動
            RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartClear(callback);
        }
    }
}
