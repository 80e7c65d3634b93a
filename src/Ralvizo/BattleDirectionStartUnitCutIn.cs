/*
 * Builds one cut-in per player, with own-team players under the left container and all others
 * under the right, then plays them staggered by fDelay together with a thunder effect. Each cut-in
 * reports back through EndAnim. Once every cut-in has reported, the thunder is hidden, the
 * game-start direction is played and this object destroys itself. MakeStartCutIn has to be called
 * for all players before StartAnim and SetUISize, because those read the list counts. SetUISize
 * resizes both containers when one side holds more than three entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
    public class BattleDirectionStartUnitCutIn : MonoBehaviour
    {
        [SerializeField] private GameObject objCutInPerfab;
        [SerializeField] private GameObject objCutInPrefabRight;
        [SerializeField] private GameObject objThunder;
        /// <summary>
        /// Seconds between successive cut-ins on one side; entry n (0-based) starts at n * fDelay,
        /// so with 0.2 the third entry starts at 0.4 s. Each side is timed on its own, so the first
        /// left and first right entries start together.
        /// </summary>
        [SerializeField] private float fDelay;
        [SerializeField] private Transform transLeft;
        [SerializeField] private Transform transRight;
        /// <summary>
        /// Row height used by ChangeRectSize; SetUISize reads it from the right prefab's
        /// LayoutElement preferredHeight.
        /// </summary>
        [SerializeField] private float iPrefabHeight;
        [SerializeField] private Animation animThunder;

        private List<BattleDirectionStartUnitCutInPrefab> listLeftCutin = new List<BattleDirectionStartUnitCutInPrefab>();

        private List<BattleDirectionStartUnitCutInPrefab>
            listRightCutin = new List<BattleDirectionStartUnitCutInPrefab>();

        /// <summary>
        /// Number of EndAnim calls received so far, compared against the combined size of both
        /// lists. It is never reset; the object is destroyed once the total is reached.
        /// </summary>
        private int iEndNum;

        public void StartAnim()
        {
            objThunder.SetActive(true);
            animThunder.Play();

            // The loop bound is captured once, so the lists must be complete before StartAnim
            // runs.
            for (int i = 0, max = listLeftCutin.Count; i < max; i++)
            {
                float time = i * fDelay;
                StartCoroutine(StartAnimCoroutine(listLeftCutin[i], time));
            }

            for (int i = 0, max = listRightCutin.Count; i < max; i++)
            {
                float time = i * fDelay;
                StartCoroutine(StartAnimCoroutine(listRightCutin[i], time));
            }
        }

        /// <summary>
        /// Waits the given delay, then starts that cut-in's own animation.
        /// </summary>
        private IEnumerator StartAnimCoroutine(BattleDirectionStartUnitCutInPrefab cutIn, float fTime)
        {
            yield return new WaitForSeconds(fTime);
            cutIn.PlayAnim();
        }

        public void EndAnim()
        {
            iEndNum++;
            // Completion needs one EndAnim per created cut-in, from either side.
            if (iEndNum >= listLeftCutin.Count + listRightCutin.Count)
            {
                objThunder.SetActive(false);

                RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayGameStart();

                // Destruction is delayed by 0.3 seconds after the game-start direction has been
                // triggered.
                Destroy(gameObject, 0.3f);
            }
        }

        public void MakeStartCutIn(Sprite spriteUnit, string strPlayerName, int iMyTeamId, int iPlayerTeamId
            , bool isTeamLeft)
        {
            GameObject objCutIn = null;

            // Side is decided only by team: a player whose team id equals the local player's goes
            // on the left with the left prefab, and any other player goes on the right with the
            // right prefab.
            bool isLeft = iMyTeamId == iPlayerTeamId;

            if (isLeft)
            {
                objCutIn = Instantiate(objCutInPerfab);
            }
            else
            {
                objCutIn = Instantiate(objCutInPrefabRight);
            }

            Transform transCutIn = null;
            transCutIn = objCutIn.transform;

            BattleDirectionStartUnitCutInPrefab cutIn = objCutIn.GetComponent<BattleDirectionStartUnitCutInPrefab>();

            cutIn.SetUI(spriteUnit, strPlayerName, isTeamLeft);
            // Links the cut-in back to this object so that its EndAnim is counted here.
            cutIn.SetData(this);

            if (isLeft)
            {
                transCutIn.SetParent(transLeft);
                listLeftCutin.Add(cutIn);
            }
            else
            {
                transCutIn.SetParent(transRight);
                listRightCutin.Add(cutIn);
            }

            // SetParent keeps the world transform, so local position, scale and rotation are reset
            // to place the cut-in at the container origin with unit scale and no rotation.
            transCutIn.localPosition = Vector3.zero;
            transCutIn.localScale = Vector3.one;
            transCutIn.localEulerAngles = Vector3.zero;
        }

        /// <summary>
        /// Grows one side's container and shrinks the other when a side has more than three
        /// cut-ins. Example with 5 on the right: the right rect gains 2 rows of height and moves
        /// its anchored y up by 2 rows, while the left rect loses 2 rows and also moves up by 2
        /// rows ((3-5) * -1). With 5 on the left, both rects move down by 2 rows instead. With
        /// three or fewer on each side nothing changes.
        /// </summary>
        public void SetUISize()
        {
            iPrefabHeight = objCutInPrefabRight.GetComponent<LayoutElement>().preferredHeight;

            int iCountLeft = listLeftCutin.Count;
            int iCountRight = listRightCutin.Count;

            if (iCountRight > 3)
            {
                ChangeRectSize(3 - iCountRight, -1, transLeft.GetComponent<RectTransform>());
                ChangeRectSize(iCountRight - 3, 1, transRight.GetComponent<RectTransform>());
            }

            if (iCountLeft > 3)
            {
                ChangeRectSize(iCountLeft - 3, -1, transLeft.GetComponent<RectTransform>());
                ChangeRectSize(3 - iCountLeft, 1, transRight.GetComponent<RectTransform>());
            }

            // Puts the thunder last among its siblings so it is drawn after them in the UI.
            objThunder.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Adds iCount1 rows of iPrefabHeight to the rect height and shifts anchored y by the same
        /// amount times iCalc (+1 or -1). A negative iCount1 shrinks the rect, and it moves the
        /// rect the opposite way.
        /// </summary>
        private void ChangeRectSize(int iCount1, int iCalc, RectTransform rect)
        {
            Vector2 v2SizeDelta = rect.sizeDelta;
            v2SizeDelta.y = v2SizeDelta.y + iCount1 * iPrefabHeight;
            rect.sizeDelta = v2SizeDelta;

            v2SizeDelta = rect.anchoredPosition;
            v2SizeDelta.y = v2SizeDelta.y + iCount1 * iPrefabHeight * iCalc;
            rect.anchoredPosition = v2SizeDelta;
        }
    }
}
