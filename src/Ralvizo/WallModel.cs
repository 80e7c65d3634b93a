/*
 * Holds the stage's breakable walls. On the master client it advances their rebirth countdowns
 * each frame until fever mode begins. FeverWall breaks every wall and stops further countdowns.
 * SyncWallStatus asks each wall to send its health to a given user.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    public class WallModel : MonoBehaviour
    {
        // フィーバー状態かどうか
        [SerializeField]
        bool isFeverWall = false;
        public bool IsFeverWall {
            get {
                return isFeverWall;
            }
        }

        private List<BreakWall> breakWallList = new List<BreakWall>();

        void Start()
        {
            isFeverWall = false;
        }

        void Update()
        {
            if (!BattleBootstrap.Initialized)
            {
                return;
            }

            // Only the master client counts down, so rebirth RPCs are sent from a single client.
            if (!PhotonNetwork.isMasterClient) return;
            // Once fever is on, the walls broken by FeverWall stay broken because no countdown
            // runs.
            if (isFeverWall) return;

            countRebirth();
        }

        /// <summary>
        /// 壁を追加する
        /// </summary>
        /// <param name="wall">Wall.</param>
        public void Add(BreakWall wall)
        {
            this.breakWallList.Add(wall);
        }

        /// <summary>
        /// 壊れた壁の復活カウント
        /// </summary>
        public void countRebirth()
        {
            if (this.breakWallList == null) return;
            if (this.breakWallList.Count <= 0) return;

            this.breakWallList.ForEach(wall =>
            {
                // Skips entries whose wall object has been destroyed, since Unity compares
                // destroyed objects equal to null.
                if (wall == null) return;
                wall.CountRebirth();
            });
        }

        /// <summary>
        /// 破壊ブロックの情報を同期する
        /// </summary>
        public void SyncWallStatus(int userId)
        {
            this.breakWallList.ForEach(wall =>
            {
                wall.ResponseSyncWallStatus(userId);
            });
        }

        /// <summary>
        /// フィーバー状態になったら、壁を消す
        /// </summary>
        public void FeverWall()
        {
            // The flag is set before the walls are killed, so Update stops counting down from the
            // next frame on.
            isFeverWall = true;

            this.breakWallList.ForEach(wall =>
            {
                wall.Kill();
            });
        }
    }
}
