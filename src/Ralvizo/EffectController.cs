/*
 * Keeps a fixed pool of effect instances and plays them at a transform or position, optionally
 * sending the call through Photon. Start fills the pool with iPoolNum inactive copies of
 * objPrefEff parented to this object. Each play call takes the first inactive copy from CheckPool
 * and can skip positions outside the camera's padded view. It then activates the copy, and InitEff
 * returns it here after fActiveTime; when no copy is free, the call does nothing. The RPC variants
 * use PhotonTargets.AllBuffered, which runs the method on every client, including the sender, and
 * keeps it for players who join later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// T is not used in the body; it only makes each EffectController&lt;T&gt; a separate type.
    /// </summary>
    public class EffectController<T> : PhotonSingletonMonoBehaviour<EffectController<T>>
    {
        /// <summary>
        /// 生成するプールの数
        /// </summary>
        public int iPoolNum;

        /// <summary>
        /// 発動し終わるまでの時間
        /// </summary>
        public float fActiveTime;

        /// <summary>
        /// 本人のトランスフォーム
        /// </summary>
        private Transform transThis;

        /// <summary>
        /// プールする為のオブジェクトを仕舞うリスト
        /// </summary>
        public List<GameObject> objListPoolEff = new List<GameObject>();

        /// <summary>
        /// プール生成用のオブジェクト
        /// </summary>
        public GameObject objPrefEff;

        protected virtual void Start()
        {
            transThis = transform;
            // StartCoroutine runs MakeEffect up to its single yield, and the whole pool is built
            // before that yield. So every instance exists as soon as Start returns.
            StartCoroutine(MakeEffect());
        }

        /// <summary>
        /// ★使われていない可能性有★
        /// エフェクト発生
        /// </summary>
        /// <param name="trans"></param>
        public void PlaySetTansform(Transform trans, bool useRpc = false)
        {
            if (useRpc)
            {
                // The effect plays on every client through the RPC instead of a direct call, so
                // the local effect also comes from that RPC.
                photonView.RPC("PlaySetTansformRPC", PhotonTargets.AllBuffered, trans);
                return;
            }

            PlaySetTansformRPC(trans);
        }

        /// <summary>
        /// ★使われていない可能性有★
        /// エフェクト発生
        /// </summary>
        /// <param name="trans"></param>
        public GameObject PlaySetTansformMakeOnly(Transform trans, bool isOutView)
        {
            var obj = CheckPool();
            if (obj == null) return null;
            if (isOutView == false && RalvizoSingletonMonoBehaviour<CameraController>.Instance.CheckEffInView(trans.position) == false) return null;

            var objTrans = obj.transform;
            objTrans.SetParent(trans);
            objTrans.localPosition = Vector3.zero;
            objTrans.localScale = Vector3.one;
            // Unlike the other play methods, no InitEff is started here. The copy stays active and
            // parented to trans until BackPositionEff is called with it.
            obj.SetActive(true);

            return obj;
        }

        /// <summary>
        /// エフェクト発生
        /// </summary>
        /// <param name="v3Pos"></param>
        public GameObject PlaySetPosition(Vector3 v3Pos, bool isOutView = false, bool useRpc = false)
        {
            isOutView = true;

            if (useRpc)
            {
                photonView.RPC("PlaySetPositionRPC", PhotonTargets.AllBuffered, v3Pos, isOutView);
                // The RPC path returns null because each client picks its own instance inside the
                // RPC.
                return null;
            }

            return PlaySetPositionNoRPC(v3Pos, isOutView);
        }

        /// <summary>
        /// エフェクト発生
        /// </summary>
        /// <param name="v3Pos"></param>
        public void PlaySetPositionAndRotation(Vector3 v3Pos, Vector3 effAngle, bool isOutView, bool useRpc = false)
        {
            if (useRpc)
            {
                photonView.RPC("PlaySetPositionAndRotationRPC", PhotonTargets.AllBuffered, v3Pos, effAngle, isOutView);
                return;
            }

            PlaySetPositionAndRotationRPC(v3Pos, effAngle, isOutView);
        }

        /// <summary>
        /// プール生成
        /// </summary>
        /// <returns></returns>
        public IEnumerator MakeEffect()
        {
            // Runs iPoolNum times. Zero or a negative value leaves the pool empty, and every play
            // call then does nothing until AddMakeEff adds a copy.
            for (int i = 0; iPoolNum > i; i++)
            {
                var obj = Instantiate(objPrefEff);
                obj.name = "PoolEff";
                obj.SetActive(false);

                var transObj = obj.transform;
                transObj.SetParent(transThis);
                transObj.localScale = Vector3.one;
                transObj.localPosition = Vector3.zero;

                objListPoolEff.Add(obj);
            }
            yield return null;
        }

        /// <summary>
        /// Adds one more inactive copy set up the same way as in MakeEffect, growing the pool
        /// beyond iPoolNum.
        /// </summary>
        public void AddMakeEff()
        {
            var obj = Instantiate(objPrefEff);
            obj.name = "PoolEff";
            obj.SetActive(false);

            var transObj = obj.transform;
            transObj.SetParent(transThis);
            transObj.localScale = Vector3.one;
            transObj.localPosition = Vector3.zero;

            objListPoolEff.Add(obj);
        }

        /// <summary>
        /// エフェクト開始（トランスフォームを参考に戻ってくる先ものになる可能性が高い）
        /// </summary>
        [PunRPC]
        public void PlaySetTansformRPC(Transform trans)
        {
            var obj = CheckPool();
            if (obj == null) { return; }
            // This path always applies the view check; it has no isOutView flag.
            if (RalvizoSingletonMonoBehaviour<CameraController>.Instance.CheckEffInView(trans.position) == false) { return; }

            var objTrans = obj.transform;
            // Parenting to trans makes the effect follow it until InitEff moves it back under this
            // object.
            objTrans.SetParent(trans);
            objTrans.localPosition = Vector3.zero;
            objTrans.localScale = Vector3.one;
            obj.SetActive(true);

            StartCoroutine(InitEff(obj));
        }

        /// <summary>
        /// エフェクト開始（位置を参考に戻ってくる先が動いている地形なので戻ってくる先は親にしています）
        /// </summary>
        [PunRPC]
        public void PlaySetPositionRPC(Vector3 v3Pos, bool isOutView)
        {
            var obj = CheckPool();
            if (obj == null) { return; }
            if (isOutView == false && RalvizoSingletonMonoBehaviour<CameraController>.Instance.CheckEffInView(v3Pos) == false) { return; }

            // Only the world position is set, and the copy keeps its current parent, which is this
            // object for a fresh or returned copy.
            obj.transform.position = v3Pos;
            obj.SetActive(true);

            StartCoroutine(InitEff(obj));
        }

        /// <summary>
        /// エフェクト開始（位置を参考に戻ってくる先が動いている地形なので戻ってくる先は親にしています）
        /// </summary>
        public GameObject PlaySetPositionNoRPC(Vector3 v3Pos, bool isOutView)
        {
            var obj = CheckPool();
            if (obj == null) { return null; }
            if (isOutView == false && RalvizoSingletonMonoBehaviour<CameraController>.Instance.CheckEffInView(v3Pos) == false) { return null; }

            obj.transform.position = v3Pos;
            obj.SetActive(true);

            StartCoroutine(InitEff(obj));

            return obj;
        }

        /// <summary>
        /// エフェクト開始（位置と回転を参考に戻ってくる先が動いている地形なので戻ってくる先は親にしています）
        /// </summary>
        [PunRPC]
        public void PlaySetPositionAndRotationRPC(Vector3 v3Pos, Vector3 effAngle, bool isOutView)
        {
            var obj = CheckPool();
            if (obj == null) { return; }
            if (isOutView == false && RalvizoSingletonMonoBehaviour<CameraController>.Instance.CheckEffInView(v3Pos) == false) { return; }

            obj.transform.position = v3Pos;
            obj.SetActive(true);

            // The rotation is set after the coroutine starts, but in the same frame, so the effect
            // is already rotated when it first renders.
            StartCoroutine(InitEff(obj));

            //回転の処理を追加
            obj.transform.rotation = Quaternion.Euler(effAngle);
        }

        /// <summary>
        /// プールしているのでその中を探索します
        /// </summary>
        /// <returns></returns>
        private GameObject CheckPool()
        {
            GameObject obj = null;
            for (int i = 0, iLength = objListPoolEff.Count; iLength > i; i++)
            {
                // A copy counts as free when activeInHierarchy is false, and the first free one in
                // list order is used.
                if (objListPoolEff[i].activeInHierarchy == false)
                {
                    obj = objListPoolEff[i];
                    break;
                }
            }
            return obj;
        }

        /// <summary>
        /// エフェクトを戻す場所へ戻します
        /// </summary>
        /// <param name="obj"></param>
        public void BackPositionEff(GameObject obj)
        {
            if (obj == null) { return; }
            obj.transform.SetParent(transThis);
            obj.SetActive(false);
        }


        /// <summary>
        /// 終了してから初期化
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private IEnumerator InitEff(GameObject obj)
        {
            // WaitForSeconds uses scaled time, so a slowed Time.timeScale, as during the boss
            // camera, keeps effects out longer. For example, fActiveTime 1 at timeScale 0.25 lasts
            // about 4 real seconds.
            yield return new WaitForSeconds(fActiveTime);
            obj.transform.SetParent(transThis);
            obj.SetActive(false);
        }

        public void PlaySetPositionAndColor(List<Color32> colorListMaterial, Vector3 v3Pos, bool isOutView, bool useRpc = false)
        {
            var breakWallEffect = PlaySetPosition(v3Pos, isOutView, useRpc);

            // A null result skips colouring. It comes from the RPC path, an empty pool or a culled
            // position, so the RPC path never gets a colour from this method.
            if(breakWallEffect == null) { return; }
            // Needs a BreakWallEffectColor component on the pooled copy; without one, GetComponent
            // returns null and SetColor throws.
            breakWallEffect.GetComponent<BreakWallEffectColor>().SetColor(colorListMaterial);
        }
    }
}
