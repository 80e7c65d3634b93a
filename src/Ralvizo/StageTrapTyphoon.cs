/*
 * Gust trap that switches between a hidden and an active phase, each lasting a random time counted
 * down on the master client. When the master starts a gust, it picks a random angle and magnitude
 * and broadcasts a buffered RPC so every client enables the AreaEffector2D with those values and
 * shows the effect. Start builds the effect child and deactivates it locally without an RPC.
 * fCounter is shared by both countdowns, and isViewing selects which one runs.
 */
using UnityEngine;

namespace Ralvizo
{
    // 台風
    public class StageTrapTyphoon : Photon.MonoBehaviour
    {
        [SerializeField]
        private GameObject objEffPrefab;
        [SerializeField]
        private AreaEffector2D areaEffector2D;

        private Transform transEff;
        private float fCounter;
        /// <summary>
        /// Also selects which countdown Update runs.
        /// </summary>
        private bool isViewing;            // effector が有効かどうか。

        private void Start()
        {
            this.MakeEff();

            // fCounter starts at 0, so the master's first Update finds the hide countdown already
            // expired and starts a gust.
            SetActiveEffector(false, 0f, 0f);
        }

        private void MakeEff()
        {
            GameObject objEffAutoGun = Object.Instantiate(this.objEffPrefab);
            this.transEff = objEffAutoGun.transform;
            this.transEff.SetParent(this.transform);
            this.transEff.localPosition = Vector3.zero;
            this.transEff.localScale = Vector3.one;
        }

        /// <summary>
        /// アップデート
        /// </summary>
        private void Update()
        {
            // マスタークライアントだけが、演出する
            if (PhotonNetwork.isMasterClient)
            {
                // Only one of these two calls does work in a given frame, chosen by isViewing.
                this.HideCount();
                this.ViewingCount();
            }
        }

        private void ViewingCount()
        {
            if (!this.isViewing)
            {
                return;
            }

            // Once the counter goes below zero, SetActiveEffectorSync turns the gust off and sets
            // a new hide time.
            this.fCounter -= Time.deltaTime;
            if (this.fCounter < 0f)
            {
                this.SetActiveEffectorSync(false);
            }
        }

        private void HideCount()
        {
            if (this.isViewing)
            {
                return;
            }

            // Once the counter goes below zero, SetActiveEffectorSync starts a gust and sets a new
            // viewing time.
            this.fCounter -= Time.deltaTime;
            if (this.fCounter < 0f)
            {
                this.SetActiveEffectorSync(true);
            }
        }

        /// <summary>
        /// SetActiveEffectorと見分けがつくように
        /// Sync を足している
        /// </summary>
        /// <param name="isActive"></param>
        private void SetActiveEffectorSync(bool isActive)
        {
            float forceAngle = 0f;
            float forceMagnitude = 0f;

            // This runs only on the master, so the gust sound is played and stopped there only.
            if (isActive)
            {
                this.fCounter = Random.Range(
                    RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TyphoonViewingTimeMin,
                    RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TyphoonViewingTimeMax);
                forceAngle = Random.Range(
                    RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TyphoonAngleMin,
                    RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TyphoonAngleMax);
                forceMagnitude = Random.Range(
                    RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TyphoonPowerMin,
                    RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TyphoonPowerMax);
                
                // SE 再生
                SoundManager.Instance.Play(Sound.Battle.Se_Trap_Gust);
            }
            else
            {
                this.fCounter = Random.Range(
                    RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TyphoonHideTimeMin,
                    RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.TyphoonHideTimeMax);
                
                // SE 再生
                SoundManager.Instance.Stop(Sound.Battle.Se_Trap_Gust);
            }

            // fCounter is set here, but isViewing changes only when the RPC handler runs.
            this.photonView.RPC(
                "SetActiveEffector",
                PhotonTargets.AllBuffered,
                new object[] { isActive, forceAngle, forceMagnitude });
        }

        [PunRPC]
        public void SetActiveEffector(bool isActive, float fAngle, float forceMagnitude)
        {
            // When turning off, the angle and magnitude are left as they were; disabling the
            // effector stops the force.
            this.areaEffector2D.enabled = isActive;
            this.isViewing = isActive;
            this.transEff.gameObject.SetActive(isActive);

            if (isActive)
            {
                this.areaEffector2D.forceAngle = fAngle;
                this.areaEffector2D.forceMagnitude = forceMagnitude;
                // The effect's z rotation follows the force angle offset by 180, together with a
                // 180 flip on y. For example, fAngle 90 gives z -90.
                this.transEff.localEulerAngles = new Vector3(0f, 180f, fAngle - 180f);
            }
        }
    }
}
