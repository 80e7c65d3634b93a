/*
 * Shows a list of player entries that move to screen positions by rank. SetUIList fills each
 * BattleUIPlayerListBlockPrefab slot with an icon, a name and a team colour from PlayerRanking
 * data, and hides unused slots. Each filled slot is handed this block and fMoveDuration.
 * SetPlayerRanking gives each slot a rank, resolving ties among the top three by moving later
 * players to the next free rank. GetMovePoint maps a rank to one of the transArryPosition targets,
 * and Update calls MovePoint on every slot each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
    /// <summary>
    /// プレイヤーリストブロック本体
    /// </summary>
    public class BattleUIPlayerListBlock : MonoBehaviour
    {
        // ============================================================
        // 変数定義
        // ============================================================

        // プレイヤーリストプレハブ
        [SerializeField]
        List<BattleUIPlayerListBlockPrefab> listPlayer;

        // 順位画像
        [SerializeField]
        List<Image> imageRank;

        // 自チームの色
        [SerializeField]
        Color colorMyTeam;

        // 敵チームの色
        [SerializeField]
        Color colorEnemyTeam;

        // 順位画像
        [SerializeField]
        private Sprite[] spriteRanking;

        // 移動場所
        [SerializeField]
        private Transform[] transArryPosition;

        // 移動時間
        [SerializeField]
        private float fMoveDuration;

        // リストの順位中のすべて
        private bool[] isArrayRank = new bool[4];

        // ============================================================
        // 関数定義
        // ============================================================

        private void Update()
        {
            ListUpdate();
        }

        /// <summary>
        /// アップデート
        /// </summary>
        private void ListUpdate()
        {
            for (int i = 0, iLenght = listPlayer.Count; i < iLenght; ++i)
            {
                // Runs for every slot, including those SetUIList has hidden.
                listPlayer[i].MovePoint();
            }
        }

        /// <summary>
        /// リスト作成
        /// </summary>
        /// <param name="listRanking"> リスト </param>
        public void SetUIList(List<PlayerRanking> listRanking)
        {
            int i = 0;
            int iListCount = listRanking.Count;
            int iPlayerCount = listPlayer.Count;

            // The loop runs over slots. With 4 slots and 3 rankings, slot 3 is hidden; rankings
            // beyond the slot count are ignored.
            for (; i < iPlayerCount; ++i)
            {
                // ランキングの数以下なら
                if (i < iListCount)
                {
                    // Immediately replaced by one of the two team colours.
                    Color color = new Color();

                    // 自分のチームなら自チームの色にする
                    if (listRanking[i].isMyTeam) 
                    {
                        color = colorMyTeam;
                    } 
                    // 相手のチームなら相手チームの色にする
                    else
                    {
                        color = colorEnemyTeam;
                    }

                    // アクティブ表示
                    listPlayer[i].SetActive(true);
                    // プレイヤーリストプレハブにこのクラスを渡しておく
                    listPlayer[i].SetData(fMoveDuration, this);
                    // プレイヤーリストプレハブの
                    listPlayer[i].SetUI(listRanking[i].spriteUnit, listRanking[i].strName, color);
                }
                else
                {
                    // プレイヤーリストのアクティブをなくす
                    listPlayer[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// 順位付け
        /// </summary>
        /// <param name="iListRank"> プレイヤーごとの順位が入ったリスト </param>
        public void SetPlayerRanking(List<int> iListRank)
        {
            // A fresh array is made on each call, so ties are only resolved within one call. Index
            // 0 is unused, and indices 1 to 3 mark top ranks already taken.
            isArrayRank = new bool[4];

            // Position i in iListRank addresses listPlayer[i]. The list must therefore follow the
            // same order as the one given to SetUIList and be no longer than listPlayer.
            for (int i = 0, iLenght = iListRank.Count; i < iLenght; ++i)
            {
                int iRank = iListRank[i];

                // 範囲外
                if (iRank <= 0 || 6 < iRank)
                {
                    // Ranks of 0 or less, or above 6, are logged and skipped, and that slot keeps
                    // its previous rank.
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("ランキング値が不正: " + iRank);
                    continue;
                }

                // 3位以内
                if (iRank <= 3) 
                {
                    // 入っていない場合
                    if (!isArrayRank[iRank])
                    {
                        // プレイヤーリストへ順位セット
                        listPlayer[i].SetNewRank(iRank);
                        // 1位以外の場合は順位を決める配列に値に値が入ったことを教える
                        isArrayRank[iRank] = true;
                        // 順位画像を入れる
                        imageRank[iRank].sprite = spriteRanking[iRank];
                    }
                    // 入っている場合は低い順位にしておく
                    else
                    {
                        // For a tie, the search starts at the requested rank and stops at 3. Two
                        // players both given 2 end up as 2 and 3, and a third player given 2 gets
                        // 4 because no top rank is free.
                        bool isRank = false;

                        // 順位配列の回数分繰り返す
                        for (int j = iRank, jLenght = isArrayRank.Length; j < jLenght; ++j)
                        {
                            // 配列のサイズ制限（0は参照しない）
                            if (j <= 3)
                            {
                                // 配列に入っていない場合
                                if (!isArrayRank[j])
                                {
                                    // プレイヤーリストへ順位付け
                                    listPlayer[i].SetNewRank(j);
                                    // 1位以外の場合は順位を決める配列に値に値が入ったことを教える
                                    isArrayRank[j] = true;
                                    // 順位画像を入れる
                                    imageRank[j].sprite = spriteRanking[iRank];

                                    // ランキングattachした。
                                    isRank = true;

                                    // forも抜ける
                                    break;
                                }
                            }
                        }

                        // 順位に入っていない場合は順位なし（4位以下）
                        if (!isRank)
                        {
                            // Rank 4 is the shared rank below the top three.
                            listPlayer[i].SetNewRank(4);
                        }
                    }
                }
                // 4位以下
                else
                {
                    // Ranks 4 to 6 pass through unchanged.
                    listPlayer[i].SetNewRank(iListRank[i]);
                }
            }
        }

        /// <summary>
        /// 順位ごとの移動場所を返す
        /// </summary>
        /// <param name="i"> 順位 </param>
        public Vector3 GetMovePoint(int i)
        {
            // Ranks up to 3 use their own target, and every higher rank shares index 4, so
            // transArryPosition needs at least five entries.
            if(i <= 3)
            {
                return transArryPosition[i].localPosition;
            }
            else
            {
                return transArryPosition[4].localPosition;
            }
        }

        /// <summary>
        /// リストに受け渡す為にまとめた
        /// </summary>
        public class PlayerRanking
        {
            // プレイヤーアイコン
            public Sprite spriteUnit;

            // プレイヤー名
            public string strName;

            // 自分のチームならTrueでいい
            public bool isMyTeam;
        }
    }
}
