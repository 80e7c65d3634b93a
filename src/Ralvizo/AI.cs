/*
 * Supplies the helpers that unit AI code calls. GetRandomIndex makes a weighted random pick of an
 * action pattern. Other methods pick the nearest or a random object from a GameObject list, or get
 * the stage centre from the EscapeLineController singleton. ReviseTargetPosition adjusts a target
 * that lies below the unit, and it also records in isToDown whether a downward jump fits that
 * target, so callers read that field after calling it. GetRandomIndex indexes its weight list by
 * EnumActionPatern values, so the list order must match the enum order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// AIの思考ルーチン
    /// これを参照してユニットのAIを決めている
    /// </summary>
    public class AI : MonoBehaviour
    {
        /// <summary>
        /// どの行動を取るか
        /// Centerからタワーの中心へ行く
        /// LowStaminaTargetから体力の低い敵を追跡
        /// NearTargetから近い敵を追跡する
        /// NearObjから近い障害物を追跡する
        /// </summary>
        public enum EnumActionPatern
        {
            /// <summary>
            /// These values are used as indexes into the weight list given to GetRandomIndex, so
            /// reordering them changes which weight belongs to which action.
            /// </summary>
            Center,
            LowStaminaTarget,
            NearTarget,
            NearObj,
            Top,
            ItemUse,
            ItemTarget,
        }
        /// <summary>
        /// Only ReviseTargetPosition sets this. It becomes true when the target lies below the unit
        /// and inside the fAIDownJumpWidth window. It keeps its last value when the target is not
        /// below.
        /// </summary>
        public bool isToDown;

        /// <summary>
        /// 行動パターンから重きをランダムで選出する処理
        /// </summary>
        /// <param name="fListFloat"></param>
        /// <returns></returns>
        public int GetRandomIndex(List<float> fListFloat, bool isHeldItem,bool isSkillItem)
        {

            // The first pass sums only the eligible weights. ItemUse counts when either flag is
            // true, and ItemTarget counts unless both flags are true.
            float fTotal = 0;
            for(int iList = 0,max = fListFloat.Count;iList < max;iList++)
            {
                if (iList == (int)EnumActionPatern.ItemUse)
                {
                    if(isHeldItem || isSkillItem)
                        fTotal += fListFloat[iList];
                }
                else if (iList == (int)EnumActionPatern.ItemTarget)
                {
                    if(!isHeldItem || !isSkillItem)
                        fTotal += fListFloat[iList];
                }
                else
                    fTotal += fListFloat[iList];
            }

            // This is roulette selection. For example, eligible weights 2, 1, 1 give a total of 4,
            // and a roll of 2.5 passes index 0 (leaving 0.5) and returns index 1. The eligibility
            // tests must match the first pass so the roll only covers weights that can be
            // returned.
            float fRandom = Random.Range(0,fTotal);
            for (int iList = 0,max = fListFloat.Count; iList < max; iList++)
            {
                if (iList == (int)EnumActionPatern.ItemUse)
                {
                    if (isHeldItem || isSkillItem)
                    {
                        if (fRandom < fListFloat[iList])
                            return iList;
                        fRandom -= fListFloat[iList];
                    }
                }
                else if (iList == (int)EnumActionPatern.ItemTarget)
                {
                    if (!isHeldItem || !isSkillItem)
                    {
                        if (fRandom < fListFloat[iList])
                            return iList;
                        fRandom -= fListFloat[iList];
                    }
                }
                else
                {
                    if (fRandom < fListFloat[iList])
                        return iList;
                    fRandom -= fListFloat[iList];
                }
            }

            // This is reached when the float roll equals the total, which Random.Range can return,
            // or when all weights are zero or the list is empty. In those cases it falls back to
            // Center.
            return 0;
        }

        /// <summary>
        /// エスケープラインの方向を計算する
        /// 壁や鉄骨を登る時、行く側と反対に行かないために
        /// </summary>
        /// <param name="enumLine"></param>
        /// <returns></returns>
        public bool ConfirmEscapeLine(EscapeLine.EnumLineSide enumLine)
        {
            // Only Left gives false; every other side returns true.
            if (enumLine == EscapeLine.EnumLineSide.Left)
                return false;
            return true;
        }

        /// <summary>
        /// オブジェクトリストから近い物をピックアップする
        /// </summary>
        /// <param name="objThis"></param>
        /// <param name="objTargetList"></param>
        /// <returns></returns>
        public GameObject SearchNearTarget(GameObject objThis,List<GameObject> objTargetList)
        {
            // This is the starting distance, so targets farther away than this are never chosen.
            float fMinLength = 100000000f;
            GameObject objCloseObj = null;

            for (int iIndex = 0, max = objTargetList.Count; iIndex < max; iIndex++)
            {
                // Inactive objects are skipped, so the result is null when the list is empty or
                // nothing in it is active. On a tie the earlier entry is kept because the
                // comparison is strict.
                if (objTargetList[iIndex].activeInHierarchy)
                {
                    float fNew = Vector3.Distance(objThis.transform.position, objTargetList[iIndex].transform.position);
                    if (fNew < fMinLength)
                    {
                        fMinLength = fNew;
                        objCloseObj = objTargetList[iIndex];
                    }
                }
            }

            return objCloseObj;
        }

        /// <summary>
        /// 残りのTPが少ない敵の検索用（現状は常にnullを返す）
        /// </summary>
        /// <param name="objTargetList"></param>
        /// <returns></returns>
        public GameObject SearchLowStaminaTargetEnemy(List<GameObject> objTargetList)
        {
            GameObject objCloseObj = null;

            for (int iIndex = 0, max = objTargetList.Count; iIndex < max; iIndex++)
            {
            }

            return objCloseObj;
        }

        /// <summary>
        /// ステージの中心のオブジェクトを探す
        /// </summary>
        /// <returns></returns>
        public GameObject SearchStageCenter()
        {
            return RalvizoSingletonMonoBehaviour<EscapeLineController>.Instance.GetCenterObj();
        }

        /// <summary>
        /// リストの内容からランダムで選んで返す
        /// </summary>
        /// <param name="objListTarget"></param>
        /// <returns></returns>
        public GameObject RandomBlock(List<GameObject> objListTarget)
        {
            // This guard keeps Random.Range away from an empty range. The int overload excludes
            // its upper bound, so the index always stays within the list.
            if (objListTarget.Count <= 0)
                return null;

            int index = Random.Range(0, objListTarget.Count);
            return objListTarget[index];
        }

        /// <summary>
        /// ターゲットへの移動ベクトルを修正する
        /// AIが足場の斜め端で立っているとき、乗り移るために一旦反対を向いて歩くなど
        /// </summary>
        /// <param name="v3ThisPos"></param>
        /// <param name="v3TargetPos"></param>
        /// <returns></returns>
        public Vector3 ReviseTargetPosition(Vector3 v3ThisPos, Vector3 v3TargetPos)
        {
            Vector3 v3Corrected = v3TargetPos;
            // Targets at or above the unit's height are returned unchanged.
            if (v3ThisPos.y > v3TargetPos.y)
            {
                // The window is inclusive on both sides. With the unit at x = 5 and a width of 2,
                // targets from x = 3 to 7 allow a down jump.
                if (v3ThisPos.x + RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAIDownJumpWidth >= v3TargetPos.x
                    && v3TargetPos.x >= v3ThisPos.x - RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAIDownJumpWidth)
                {
                    //ダウンジャンプ可能
                    isToDown = true;
                }
                else
                {
                    isToDown = false;
                    // Outside the window, the target is flattened to the unit's own height, so the
                    // unit first moves sideways instead of heading down.
                    v3TargetPos.y = v3ThisPos.y;
                    v3Corrected = v3TargetPos;
                }
            }

            return v3Corrected;
        }
    }
}
