/*
 * Runs a repeating hidden, warning and visible cycle for a stage trap, and sends each phase change
 * to every client through Photon RPCs. A subclass fills the four timing fields, subscribes
 * onStarted and onFinished, calls InitData and then sets isReady. ControlView counts remainTime
 * down. At zero it calls the matching Sync method, which picks the next duration and broadcasts
 * ActiveView, EndView or SetActiveSignEff. Those receivers set isView, isSignView and remainTime
 * on each client, and SetActive shows or hides the model and collider and raises the subclass
 * events.
 */
namespace Ralvizo
{
    using UnityEngine;
    using System.Collections.Generic;

    public class StageTrapCommon : Photon.MonoBehaviour
    {

        protected float firstViewTime;
        protected float waitTimeMin;
        protected float waitTimeMax;
        protected float viewTime;

        public Transform transThis;

        public GameObject objModelPrefab;
        [System.NonSerialized]
        public GameObject objModel;

        public CircleCollider2D circleCollider;

        public GameObject objParticlePrefab;
        [System.NonSerialized]
        public GameObject objParticle;

        public GameObject objSignEff;

        /// <summary>
        /// One countdown serves all three phases: entering any phase overwrites it, and ControlView
        /// subtracts the frame time from it.
        /// </summary>
        [SerializeField]
        float remainTime;
        [SerializeField]
        public bool isView;

        /// <summary>
        /// Starts empty, so the emission loops in subclasses do nothing when the particle prefab
        /// has no StageTrapEffParticle. Otherwise InitData replaces it with that component's list.
        /// </summary>
        [System.NonSerialized]
        public List<ParticleSystem> particleListEffect = new List<ParticleSystem>();

        public delegate void OnStarted();
        public delegate void OnFinished();

        public OnStarted onStarted;
        public OnStarted onFinished;

        protected bool isReady;

        bool isSignView;

        public void InitData()
        {
            //モデル
            if (objModelPrefab != null)
            {
                objModel = Instantiate(objModelPrefab);
                objModel.name = "TrapModel";

                Transform transLocal = objModel.transform;
                transLocal.SetParent(transThis);
                {
                    transLocal.localPosition = Vector3.zero;
                    transLocal.localScale = Vector3.one;
                    transLocal.localEulerAngles = Vector3.zero;
                }
            }

            //パーティクル
            if (objParticlePrefab != null)
            {
                objParticle = Instantiate(objParticlePrefab);
                Transform transLocal = objParticle.transform;
                transLocal.SetParent(transThis);
                {
                    transLocal.localPosition = Vector3.zero;
                    transLocal.localScale = Vector3.one;
                    transLocal.localEulerAngles = Vector3.zero;
                }
                if (objParticle.GetComponent<StageTrapEffParticle>() != null)
                {
                    particleListEffect = objParticle.GetComponent<StageTrapEffParticle>().particleListEffect;
                }
            }

            remainTime = firstViewTime;

            //トラップ表示のエフェクト
            GameObject objEff = Instantiate(RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objTrapSignEffPrefab);
            Transform transEff = objEff.transform;
            // The sign effect becomes a child of objSignEff, so SetActiveSignEff shows or hides it
            // by toggling objSignEff, with no reference to objEff kept.
            transEff.SetParent(objSignEff.transform);
            {
                transEff.localPosition = Vector3.zero;
                transEff.localScale = Vector3.one;
                transEff.localEulerAngles = Vector3.zero;
            }

            //表示の予告
            SetActiveSignEff(false);
        }

        /// <summary>
        /// Example with firstViewTime 3: after 3 seconds the warning shows and the countdown
        /// restarts at fGimmickSignTime. When that ends, the trap shows for viewTime, then hides
        /// for a random wait. Nothing advances while isReady is false.
        /// </summary>
        public void ControlView()
        {
            if (isReady)
            {
                remainTime -= Time.deltaTime;
                if (isView)
                {
                    if (remainTime <= 0)
                    {
                        EndViewSync(true);
                    }
                }
                else
                {
                    if (isSignView)
                    {
                        //表示予告の時間終了したら表示
                        if (remainTime <= 0)
                        {
                            ActiveViewSync(true);
                        }
                    }
                    else
                    {
                        //消えてる時
                        if (remainTime <= 0)
                        {
                            SetActiveSignSync(true, true);
                        }
                    }
                }
            }
        }

        //消える
        [PunRPC]
        public void EndViewSync(bool useRpc)
        {
            // Both this method and ActiveViewSync set remainTime locally before broadcasting, so
            // the next ControlView call no longer sees zero and does not send the RPC again.
            float ftime = Random.Range(waitTimeMin, waitTimeMax);

            remainTime = ftime;

            // AllBuffered sends to every client, this one included, and stores the call so clients
            // joining later replay it. With useRpc false the change applies on this client only.
            if (useRpc)
                photonView.RPC("EndView", PhotonTargets.AllBuffered, new object[] { remainTime });
            else
                EndView(remainTime);
        }

        //出す
        [PunRPC]
        public void ActiveViewSync(bool useRpc)
        {
            remainTime = viewTime;

            if (useRpc)
                photonView.RPC("ActiveView", PhotonTargets.AllBuffered, new object[] { remainTime });
            else
                ActiveView(remainTime);
        }

        public void SetActiveSignSync(bool useRpc, bool isActive)
        {
            if (useRpc)
                photonView.RPC("SetActiveSignEff", PhotonTargets.AllBuffered, new object[] { isActive });
            else
                SetActiveSignEff(isActive);
        }

        public void SetRemainTime(float fTime)
        {
            remainTime = fTime;
        }

        [PunRPC]
        public void ActiveView(float remainTime)
        {
            isView = true;
            SetActive(true);

            this.remainTime = remainTime;

            //エフェクトを消す
            SetActiveSignEff(false);
        }

        [PunRPC]
        public void EndView(float remainTime)
        {
            SetActive(false);
            isView = false;
            this.remainTime = remainTime;
        }

        /// <summary>
        /// Invokes onStarted or onFinished directly, so both delegates need a subscriber before the
        /// first call, or a NullReferenceException is thrown.
        /// </summary>
        protected void SetActive(bool _isActive)
        {
            if (objModel != null)
            {
                objModel.SetActive(_isActive);
            }
            circleCollider.enabled = _isActive;

            if (_isActive)
                onStarted(); //発生側のイベント
            else
                onFinished();
        }

        [PunRPC]
        public void SetActiveSignEff(bool isActive)
        {
            isSignView = isActive;
            objSignEff.SetActive(isActive);
            if (isActive)
            {
                // The warning length comes from DataEntity, not from the trap's own timings.
                // Hiding the sign leaves remainTime untouched, so ActiveView keeps the value it
                // has just set.
                remainTime = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fGimmickSignTime;
            }
        }
    }
}
