/*
 * Shows a ripple wherever the screen is pressed, using a fixed pool. Start instantiates iPoolNum
 * inactive copies of the prefab under transGrid. Each primary-button press activates the first
 * inactive copy, moves it to the pressed point and schedules it to turn off after fOffTime
 * seconds. When every copy is active, the press shows nothing.
 */
namespace Ralvizo
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// タッチした際に波紋でOpenした際の場所を確認するためのもの
    /// </summary>
    public class ScreenTouch : MonoBehaviour
    {
        /// <summary>
        /// 波紋プレハブ
        /// </summary>
        [SerializeField]
        private GameObject objPrefab = null;

        /// <summary>
        /// 波紋配置場所
        /// </summary>
        [SerializeField]
        private Transform transGrid = null;

        /// <summary>
        /// 波紋Transform
        /// </summary>
        [SerializeField]
        private Transform transEff = null;

        /// <summary>
        /// メインカメラ
        /// </summary>
        [SerializeField]
        private Camera cameraThis = null;

        /// <summary>
        /// プールして使い回すように
        /// </summary>
        [SerializeField]
        private int iPoolNum = 0;

        /// <summary>
        /// 何秒後に消すか
        /// </summary>
        [SerializeField]
        private float fOffTime = 0;

        /// <summary>
        /// 波紋移動リスト
        /// </summary>
        private List<Transform> transListEff = new List<Transform>();

        /// <summary>
        /// 開始時に行ってう処理
        /// </summary>
        void Start()
        {
            MakeEff();
        }

        /// <summary>
        /// エフェクトを作成する
        /// </summary>
        private void MakeEff()
        {
            for (var i = 0; i < iPoolNum; i++)
            {
                var obj = Instantiate<GameObject>(objPrefab);
                obj.SetActive(false);
                var trans = obj.transform;
                // SetParent keeps the world position by default, so the local position and scale
                // are reset right after it.
                trans.SetParent(transGrid);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                transListEff.Add(trans);
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            // Button 0 is the primary button; by default Unity also reports a first touch this
            // way.
            if (Input.GetMouseButtonDown(0))
            {
                startTouch();
            }
        }

        /// <summary>
        /// タッチされたときに波紋移動を行うもの
        /// </summary>
        private void startTouch()
        {
            var transListCount = this.transListEff.Count;

            for (int i = 0; i < transListCount; i++)
            {
                // An active entry is still in use by a pending offEff, so the search moves on to
                // the next one.
                if (!transListEff[i].gameObject.activeInHierarchy)
                {
                    transListEff[i].gameObject.SetActive(true);

                    // 物理的にタッチした場所
                    var p = Input.mousePosition;
                    p = cameraThis.ScreenToWorldPoint(p);
                    transListEff[i].position = p;

                    // After the world-space move, local z is zeroed so the ripple sits on the
                    // grid's plane.
                    p = transListEff[i].localPosition;
                    p.z = 0;
                    transListEff[i].localPosition = p;

                    // The pool index is passed so the coroutine deactivates this same entry later.
                    StartCoroutine(offEff(i));

                    break;
                }
            }
        }

        /// <summary>
        /// エフェクトをオフ
        /// </summary>
        /// <param name="i"></param>
        private IEnumerator offEff(int i)
        {
            // WaitForSeconds runs on scaled time, so changing Time.timeScale stretches or shrinks
            // how long the ripple stays visible.
            yield return new WaitForSeconds(fOffTime);

            transListEff[i].gameObject.SetActive(false);
        }
    }
}
