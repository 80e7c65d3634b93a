/*
 * Tracks the escape line's centre, which CameraController moves along with the camera, and the
 * UserIds of players that have entered the line. SetEnterUnit adds a UserId only if it is not
 * already stored, and RemoveEnterUnit takes it out.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// みんなで力を合わせて脱出難易度で使う脱出ポイントを管理するクラス
    /// </summary>
    public class EscapeLineController : RalvizoSingletonMonoBehaviour<EscapeLineController>
    {
        /// <summary>
        /// 中心の座標を管理するTransfrom
        /// </summary>
        [SerializeField]
        private Transform transCenter;

        /// <summary>
        /// オブジェクトの格納
        /// </summary>
        [SerializeField]
        private GameObject objCenter;

        /// <summary>
        /// 一度ライン内に入ったかの判定を持つ
        /// </summary>
        [SerializeField]
        private List<int> enterUnitList = new List<int>();

        public List<int> EnterUnitList
        {
            // Returns the stored list itself, so changes made by callers affect the entries
            // directly.
            get { return enterUnitList; }
        }

        /// <summary>
        /// 座標更新
        /// </summary>
        /// <param name="v3Pos"></param>
        public void SetPosition(Vector3 v3Pos)
        {
            transCenter.position = v3Pos;
        }

        /// <summary>
        /// 番犬呼び出し等で歯で使用されるセンターの取得
        /// </summary>
        /// <returns></returns>
        public GameObject GetCenterObj()
        {
            return objCenter;
        }

        /// <summary>
        /// ラインイン格納
        /// </summary>
        public void SetEnterUnit(PlayerModel player)
        {
            // 格納確認
            if (enterUnitList.Contains(player.UserId)) { return; }

            enterUnitList.Add(player.UserId);
        }

        /// <summary>
        /// ラインイン削除
        /// </summary>
        public void RemoveEnterUnit(PlayerModel player)
        {
            // Removes one matching id and does nothing if the id is absent; SetEnterUnit never
            // adds the same id twice.
            enterUnitList.Remove(player.UserId);
        }

    }
}
