/*
 * A decoy box that a player places. It reuses the model, particle and collider setup from
 * StageTrapCommon but runs its own lifetime. SetFakeItemBoxObject moves it into place, records the
 * placer's user id and starts a timeline: particles first, model and collider after
 * FakeItemBoxSetTime, blinking after FakeItemBoxViewTime, and a quiet removal after
 * ItemBoxBlinkTime. If a qualifying unit touches the box first, that unit's client deals bomb
 * damage and broadcasts InActiveFakeItemBox(true), which stops the timeline and plays the
 * explosion. isActive tracks whether the box is live and also ends the blink loop.
 */
namespace Ralvizo
{
    using System.Collections;
    using UnityEngine;

    public class StageTrapFakeItemBox : StageTrapCommon
    {
        [SerializeField]
        private GameObject objExplosionPrefab;
        private GameObject objExplosion;
        private GameObject objParticleExplosion;

        /// <summary>
        /// The damage rate passed to StageTrapBombCommon.EnterTrap; 50 by default.
        /// </summary>
        [SerializeField][IntLabel("ダメージ")]
        public int cutRemainHpPer = 50;

        public int iSetUserId;

        public bool isActive;
        /// <summary>
        /// Handle of the placement coroutine, kept so InActiveFakeItemBox can stop it. Only
        /// SetFakeItemBoxObject assigns it.
        /// </summary>
        private IEnumerator coroutine;
        private bool isBlink;

        // Use this for initialization
        void Start()
        {
            // Only viewTime is filled here. The other timings keep their defaults, so
            // base.InitData starts remainTime at zero.
            viewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.FakeItemBoxViewTime;

            base.InitData();
            InitData();
        }

        public void InitData()
        {
            onStarted += OnStartView;
            onFinished += OnFinishedView;

            // The explosion is parented to this object rather than transThis, and keeps its prefab
            // rotation.
            objExplosion = Instantiate(objExplosionPrefab);
            Transform transLocal = objExplosion.transform;
            transLocal.SetParent(this.transform);
            {
                transLocal.localPosition = Vector3.zero;
                transLocal.localScale = Vector3.one;
            }

            // Everything starts hidden. SetActive is not called here, so onFinished is not raised
            // at startup.
            objModel.SetActive(false);
            circleCollider.enabled = false;

            for (int i = 0, len = particleListEffect.Count; i < len; i++)
            {
                particleListEffect[i].enableEmission = false;
            }
            objParticle.SetActive(false);

            objExplosion.SetActive(false);
        }

        public void OnStartView()
        {
            isActive = true;

            SetRemainTime(viewTime);

            StartCoroutine(ViewFakeItem());
        }

        public void OnFinishedView()
        {
            isActive = false;
        }

        /// <summary>
        /// CollisionState系はプレイヤーが重なっているときに呼ばれ続けるので、関数内には条件判定かRPC呼び出しのみ記述
        /// </summary>
        void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag == TagName.UNIT)
            {
                PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);
                PlayerModel setPlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(iSetUserId);
                // When the teams differ, the placer is set as last attacker, even if the box then
                // does not trigger on this client.
                if (player.TeamId != setPlayer.TeamId)
                {
                    player.PlayerPoint.SetLastAttacker(setPlayer);
                }

                //包囲する（全体攻撃になる）場合
                if (PhotonSingletonMonoBehaviour<StageItemFakeItemBox>.Instance.isAllUnitTarget)
                {
                    // With isAllUnitTarget set, any local unit triggers the box, including the
                    // placer and the placer's teammates.
                    if (player.UnitModel.Unit.isMine)
                    {
                        PhotonSingletonMonoBehaviour<StageTrapBombCommon>
                            .Instance.EnterTrap(player, cutRemainHpPer,
                            RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.FakeItemAddForceX,
                            RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.FakeItemAddForceY, false);

                        // Only the owning client requests the damage, while this RPC makes every
                        // client hide the box and show the explosion.
                        photonView.RPC("InActiveFakeItemBox", PhotonTargets.AllBuffered, true);

                        Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Trap_Bomb);
                    }
                }
                else
                {
                    //設置した人ダケは引っかからないみたいな条件分岐
                    if (player.UnitModel.Unit.isMine && player.UserId != iSetUserId && player.TeamId != setPlayer.TeamId)
                    {
                        // Example: the placer is on team 1. The placer or a team 1 unit passes
                        // through with no effect, while a team 2 unit owned by this client
                        // triggers the box.
                        PhotonSingletonMonoBehaviour<StageTrapBombCommon>
                            .Instance.EnterTrap(player, cutRemainHpPer,
                            RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.FakeItemAddForceX,
                            RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.FakeItemAddForceY, false);

                        photonView.RPC("InActiveFakeItemBox", PhotonTargets.AllBuffered, true);

                        Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Trap_Bomb);
                    }
                }
            }
        }

        [PunRPC]
        public void InActiveFakeItemBox(bool isBomb)
        {
            // SetActive(false) hides the model, turns off the collider and raises OnFinishedView.
            // Its isActive = false also ends the blink loop.
            SetActive(false);
            // Stops the placement timeline so it cannot later blink or remove the box a second
            // time.
            StopCoroutine(coroutine);
            if (isBomb)
            {
                StartCoroutine(EndFakeItem());
            }
            else
            {
                EndFakeItemLimitTime();
            }
        }

        /// <summary>
        /// Shows the explosion for one second; the particles stop at once.
        /// </summary>
        public IEnumerator EndFakeItem()
        {
            objExplosion.SetActive(true);

            for (int i = 0, len = particleListEffect.Count; i < len; i++)
            {
                particleListEffect[i].enableEmission = false;
            }
            objParticle.SetActive(false);

            yield return new WaitForSeconds(1f);

            objExplosion.SetActive(false);
        }

        public void EndFakeItemLimitTime()
        {
            for (int i = 0, len = particleListEffect.Count; i < len; i++)
            {
                particleListEffect[i].enableEmission = false;
            }
            objParticle.SetActive(false);
        }

        public IEnumerator ViewFakeItem()
        {
            objParticle.SetActive(true);
            for (int i = 0, len = particleListEffect.Count; i < len; i++)
            {
                particleListEffect[i].enableEmission = true;
            }

            // The collider stays off until this wait ends, so nothing can trigger the box before
            // it appears.
            yield return new WaitForSeconds(RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.FakeItemBoxSetTime);

            circleCollider.enabled = true;
            objModel.SetActive(true);
        }

        public void SetView()
        {
            OnStartView();
        }

        public void blink(bool isActive)
        {
            objModel.SetActive(isActive);
        }

        public void SetFakeItemBoxObject(PlayerModel player, Vector3 position)
        {
            coroutine = SetFakeItemBoxObjectCoroutine(player, position);
            StartCoroutine(coroutine);
        }

        public IEnumerator SetFakeItemBoxObjectCoroutine(PlayerModel player, Vector3 position)
        {
            float blinkTime = RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxBlinkTime;

            // Cleared at the start, so a blink loop left from an earlier placement stops on its
            // next frame.
            isBlink = false;

            var gameObj = gameObject;
            StageTrapFakeItemBox fake = gameObj.GetComponent<StageTrapFakeItemBox>();
            Transform objTrans = gameObj.transform;

            objTrans.position = position;
            objTrans.localScale = Vector3.one;
            fake.iSetUserId = player.UserId;
            // SetView sets isActive, resets remainTime to viewTime and starts ViewFakeItem.
            fake.SetView();

            yield return new WaitForSeconds(RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.FakeItemBoxViewTime);

            if (!fake.isActive)
            {
                yield return null;
            }

            isBlink = true;
            StartCoroutine(blink(fake));

            yield return new WaitForSeconds(blinkTime);

            if (!fake.isActive)
            {
                yield return null;
            }

            isBlink = false;
            // Called directly rather than by RPC, and with false, so this ending shows no
            // explosion.
            fake.InActiveFakeItemBox(false);
        }

        private IEnumerator blink(StageTrapFakeItemBox fake)
        {
            // Starts true, so the first toggle hides the model. The model then flips every frame
            // until isBlink or fake.isActive turns false.
            bool isActive = true;
            while (isBlink && fake.isActive)
            {
                isActive = !isActive;
                fake.blink(isActive);
                yield return null;
            }
        }
    }
}
