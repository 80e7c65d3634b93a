/*
 * Rotates one icon through the child order on a fixed interval to animate the matching screen.
 * Start counts transThis's children once, then a coroutine waits fTimeSpan seconds, advances
 * iNowPos and moves transIconOn to that sibling index.
 */
using UnityEngine;
namespace Ralvizo
{
    /// <summary>
    /// バトルエントリー・フリーマッチ：マッチング中画面のくるくるアニメーション
    /// </summary>
    public class BattleEntryMatchingAnim : MonoBehaviour
    {
        /// <summary>
        /// 使うトラップアイコンのtransform(インスペクタでアタッチ)
        /// </summary>
        [SerializeField]
        private Transform transIconOn;
        /// <summary>
        /// 表示用オブジェクト(インスペクタでアタッチ)
        /// </summary>
        [SerializeField]
        private Transform transThis;
        /// <summary>
        /// アニメーションチェンジSpan(インスペクタでアタッチ)
        /// </summary>
        [SerializeField]
        private float fTimeSpan;
        /// <summary>
        /// 子オブジェクト数
        /// </summary>
        int iChildNum;
        /// <summary>
        /// 現在地
        /// </summary>
        int iNowPos;
        void Start()
        {
            // Init must run before the first step so iChildNum holds the count used to wrap
            // iNowPos; children added later are not counted.
            Init();
            StartCoroutine(ChangeInt());
        }
        private void Init()
        {
            iChildNum = transThis.childCount;
        }
        private System.Collections.IEnumerator ChangeInt()
        {
            yield return new WaitForSeconds(fTimeSpan);
            // With three children iNowPos goes 1, 2, 0, 1 and so on; with no children it wraps to
            // 0 on every step.
            iNowPos += 1;
            if (iNowPos >= iChildNum)
            {
                iNowPos = 0;
            }

            transIconOn.SetSiblingIndex(iNowPos);

            // Each step starts a fresh coroutine to schedule the next one, so the cycle repeats
            // while this component's coroutines keep running.
            StartCoroutine(ChangeInt());
        }
    }
}
