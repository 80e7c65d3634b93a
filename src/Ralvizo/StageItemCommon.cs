/*
 * Drives one item spawn point through sign, shown box and hidden box, kept the same on all clients
 * by buffered Photon RPCs. On the master client, Update runs the sign and display timers and sends
 * the RPCs. The handlers run everywhere, setting isSignView and isView, moving the model into or
 * out of view, toggling the collider and changing the controller's shown-box count. When a unit
 * touches the box, the client that owns the unit draws an item from StageAllItemController or
 * applies a heart, and the box is hidden. Subclasses hook onStarted and onFinished for their own
 * effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    public class StageItemCommon : Photon.MonoBehaviour
    {
        public enum EnumItem
        {
            RandomBox = 0,
            Heart,
        }

        public delegate void OnStarted();

        public delegate void OnFinished();

        public EnumItem enumItem;

        /// <summary>
        /// Parent of the spawned model and particles, and the position CheckPoint tests against its
        /// bounds.
        /// </summary>
        public Transform transThis;

        public GameObject objModelPrefab;

        [System.NonSerialized]
        public GameObject objModel;

        /// <summary>
        /// Model transform; hiding moves it to v3blinkPos rather than deactivating it.
        /// </summary>
        private Transform transObjModel;

        public GameObject objParticlePrefab;

        [System.NonSerialized]
        public GameObject objParticle;

        public List<ParticleSystem> particleListEffect;

        [SerializeField]
        private GameObject objGet;

        [SerializeField]
        private GameObject objSignEff;

        public CircleCollider2D circleCollider;

        private float fTimeCounter;

        /// <summary>
        /// Index in the controller's stageItemList, set by the controller's Start.
        /// </summary>
        [System.NonSerialized]
        public int itemResponePointNo;

        /// <summary>
        /// Countdown for the active phase: sign time while isSignView, display time while isView.
        /// </summary>
        private float remainTime;

        /// <summary>
        /// Seconds before the display ends at which blinking starts.
        /// </summary>
        private float fBlinkTime;

        [SerializeField]
        public bool isView;

        private bool isBlink;

        private bool isActiveBlinkModel;

        [System.NonSerialized]
        public bool isSignView;

        private Vector3 v3blinkPos = new Vector3(1000f, 1000f, 1000f);

        public OnStarted onStarted;

        public OnStarted onFinished;

        /// <summary>
        /// Spawns the model and particles under transThis, the sign effect under objSignEff and the
        /// get effect under objGet; it has to run before SetActive or Blink, which move
        /// transObjModel.
        /// </summary>
        public void InitData()
        {
            if (objModelPrefab != null)
            {
                objModel = Instantiate(objModelPrefab);
                objModel.name = "ItemModel";
                Transform objModelTransform = objModel.transform;
                transObjModel = objModelTransform;
                objModelTransform.SetParent(transThis);
                objModelTransform.localPosition = Vector3.zero;
                objModelTransform.localScale = Vector3.one;
                objModelTransform.localEulerAngles = Vector3.zero;
            }

            if (objParticlePrefab != null)
            {
                objParticle = Instantiate(objParticlePrefab);
                Transform objModelTransform = objParticle.transform;
                objModelTransform.SetParent(transThis);
                objModelTransform.localPosition = Vector3.zero;
                objModelTransform.localScale = Vector3.one;
                objModelTransform.localEulerAngles = Vector3.zero;

                StageItemEffParticle tempparticle = objParticle.GetComponent<StageItemEffParticle>();
                // Replaces any inspector-set list with the one from the spawned particle prefab.
                particleListEffect = tempparticle.particleListEffect;
            }

            remainTime = RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxViewTime;


            GameObject _getEffObj = Instantiate(
                RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objItemSignEffPrefab) as GameObject;
            Transform _getEffTransform = _getEffObj.transform;
            _getEffTransform.SetParent(objSignEff.transform);
            _getEffTransform.localPosition = Vector3.zero;
            _getEffTransform.localScale = Vector3.one;
            _getEffTransform.localEulerAngles = Vector3.zero;

            // A direct call, not an RPC, so each client hides its own sign at start.
            ActiveSignView(false);

            GameObject _getEffObj2 = Instantiate(
                RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objItemGetEffPrefab) as GameObject;
            Transform _getEffTransform2 = _getEffObj2.transform;
            _getEffTransform2.SetParent(objGet.transform);
            _getEffTransform2.localPosition = Vector3.zero;
            _getEffTransform2.localScale = Vector3.one;
            _getEffTransform2.localEulerAngles = Vector3.zero;
        }

        /// <summary>
        /// Timers run only on the master, which drives the others by RPC; blinking runs on every
        /// client.
        /// </summary>
        private void Update()
        {
            if (PhotonNetwork.isMasterClient)
            {
                ControlView();
            }

            Blink();
        }

        private void Blink()
        {
            if (isBlink)
            {
                // Flips every frame, so a blinking model shows on every other frame.
                isActiveBlinkModel = !isActiveBlinkModel;
                transObjModel.localPosition = isActiveBlinkModel ? Vector3.zero : v3blinkPos;
            }
        }

        public void ControlView()
        {
            if (isView)
            {
                remainTime -= Time.deltaTime;
                if (remainTime <= 0)
                {
                    // Time ran out with no pickup, so isGet is false and no get effect plays.
                    EndViewSync(true);
                }
                // 点滅開始
                else if (!isBlink && remainTime <= fBlinkTime)
                {
                    // With a view time of 10 and a blink time of 3, this fires 7 seconds after the
                    // box appears; !isBlink stops resending once StartBlink has run here.
                    photonView.RPC("StartBlink", PhotonTargets.AllBuffered);
                }
            }
            // 時間経過でサイン消す
            else if (isSignView)
            {
                remainTime -= Time.deltaTime;
                if (remainTime <= 0)
                {
                    // The sign phase ends by showing the box on all clients with fresh view and
                    // blink times.
                    ActiveViewSync(true);
                }
            }
        }

        [PunRPC]
        public void StartBlink()
        {
            isBlink = true;
        }

        /// <summary>
        /// Every client that sees the contact runs this, but item draws and heart effects happen
        /// only on the client that owns the touching unit.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag == TagName.UNIT)
            {
                if (collision.GetComponent<Unit>() != null)
                {
                    var player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);

                    if (enumItem == EnumItem.RandomBox)
                    {
                        if (player.Myself)
                        {
                            RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(
                                BattleTutorialStepType.HowToUseItem);
                            RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(
                                BattleTutorialStepType.HowToUseItemStep4);
                        }

                        if (player.UnitModel.Unit.isMine)
                        {
                            // A unit already holding an item only removes the box, with no get
                            // effect, and returns before the ending block below.
                            if (player.Item.CheckHaveItem())
                            {
                                EndViewSync(true);
                                return;
                            }

                            var itemType =
                                PhotonSingletonMonoBehaviour<StageAllItemController>.Instance.LotteryItem(player);
                            player.Item.Get(itemType);
                        }
                    }
                    else if (enumItem == EnumItem.Heart)
                    {
                        if (player.UnitModel.Unit.isMine)
                        {
                            PhotonSingletonMonoBehaviour<StageItemHeart>.Instance.Process(player,
                                                                                          BattleItemType.None);
                        }
                    }

                    // Only the client that owns the unit sends EndView, so one pickup causes a
                    // single EndView call and a single decrement of the counter.
                    if (player.Myself)
                    {
                        EndViewSync(true, true);
                    }
                    else if (player.UnitModel.Unit.isMine)
                    {
                        EndViewSync(true);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the timer to ItemBoxViewTime and sends it with the hide so all clients hold the
        /// same value; with useRpc false only this client hides the box.
        /// </summary>
        public void EndViewSync(bool useRpc, bool isGet = false)
        {
            remainTime = RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxViewTime;
            if (useRpc)
            {
                photonView.RPC("EndView", PhotonTargets.AllBuffered, remainTime, isGet);
            }
            else
            {
                EndView(remainTime, isGet);
            }
        }

        /// <summary>
        /// Reads both times on the caller and passes them in the RPC, so every client uses the
        /// sender's values.
        /// </summary>
        public void ActiveViewSync(bool useRpc)
        {
            remainTime = RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxViewTime;
            fBlinkTime = RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxBlinkTime;

            if (useRpc)
            {
                photonView.RPC("ActiveView", PhotonTargets.AllBuffered, remainTime, fBlinkTime);
            }
            else
            {
                ActiveView(remainTime, fBlinkTime);
            }
        }

        public void ActiveSginViewSync(bool useRpc, bool isActive)
        {
            if (useRpc)
            {
                photonView.RPC("ActiveSignView", PhotonTargets.AllBuffered, isActive);
            }
            else
            {
                ActiveSignView(isActive);
            }
        }

        /// <summary>
        /// Clears the sign, moves the model into view, enables the collider and adds one to the
        /// controller's nowViewItemBoxCount.
        /// </summary>
        [PunRPC]
        public void ActiveView(float remainTime, float fBlinkTime)
        {
            RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(
                BattleTutorialStepType.ItemBox);
            RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(
                BattleTutorialStepType.ItemBoxStep4);

            PhotonSingletonMonoBehaviour<StageAllItemController>.Instance.nowViewItemBoxCount++;

            isView = true;

            ActiveSignView(false);

            SetActive(true);
            this.remainTime = remainTime;
            this.fBlinkTime = fBlinkTime;

            transObjModel.localPosition = Vector3.zero;
        }

        [PunRPC]
        public void EndView(float remainTime, bool isGet = false)
        {
            // Each call subtracts one from the count ActiveView raised, so the cap in ControlView
            // depends on one EndView per shown box.
            PhotonSingletonMonoBehaviour<StageAllItemController>.Instance.nowViewItemBoxCount--;

            SetActive(false);
            isView = false;
            isBlink = false;
            this.remainTime = remainTime;

            if (isGet)
            {
                StartCoroutine(GetItem());
            }
        }

        /// <summary>
        /// Turning the sign on starts its countdown from fGimmickSignTime, after which the master's
        /// ControlView shows the box; turning it off leaves remainTime unchanged.
        /// </summary>
        [PunRPC]
        public void ActiveSignView(bool isActive)
        {
            isSignView = isActive;
            objSignEff.SetActive(isActive);

            if (isActive)
            {
                isView = false;
                remainTime = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fGimmickSignTime;
            }
        }

        public IEnumerator GetItem()
        {
            objGet.SetActive(true);
            // The get effect stays on for 1.5 seconds.
            yield return new WaitForSeconds(1.5f);
            objGet.SetActive(false);
        }

        /// <summary>
        /// Calls onStarted or onFinished without a null check, so both need a handler before the
        /// first call; the collider follows visibility so a hidden box can't be touched.
        /// </summary>
        protected void SetActive(bool _isActive)
        {
            if (objModel != null)
            {
                transObjModel.localPosition = _isActive ? Vector3.zero : v3blinkPos;
            }

            circleCollider.enabled = _isActive;

            if (_isActive)
            {
                onStarted();
            }
            else
            {
                onFinished();
            }
        }
    }
}
