/*
 * Synchronizes a unit over Photon. The owner writes position, model yaw, motion state and the jump
 * effect flag into one UnitSyncValues on each serialize tick. Remote copies apply yaw, motion and
 * flag at once, but store only the X/Y position as a target that Update lerps toward every frame,
 * recording each result in the unit model. Both paths wait for BattleBootstrap.Initialized, and
 * Update also waits for a connection. Initialize must be called before a remote copy's Update
 * runs, because that path writes to unitModel.
 */
using UnityEngine;

namespace Ralvizo
{
    public class PhotonUnit : Photon.MonoBehaviour
    {
        public UnitMotion unitMotion;
        private BattleUnitModel unitModel;

        /// <summary>
        /// Target position for remote copies; it is built from tmpVector, whose z is never written
        /// and so stays 0.
        /// </summary>
        private Vector3 correctPlayerPos; // We lerp towards this
        private Unit unitScript;
        private Transform _3DModel;
        /// <summary>
        /// Reused for every write instead of being allocated per tick.
        /// </summary>
        private UnitSyncValues syncValues = new UnitSyncValues();
        /// <summary>
        /// The previous send, compared against the new values to tell the bad-packet detector
        /// whether anything changed.
        /// </summary>
        private UnitSyncValues lastSyncValues;
        /// <summary>
        /// Scratch vector reused for position and rotation so no vector is allocated per receive.
        /// </summary>
        private Vector3 tmpVector = Vector3.zero;
        
        private Transform transThis;    // キャッシュ

        void Awake()
        {
            this.unitScript = this.gameObject.GetComponent<Unit>();

            this._3DModel = this.gameObject.GetComponent<Unit>().transModelBlock;
            this.unitMotion = this.gameObject.GetComponent<UnitMotion>();
            
            this.transThis = this.transform;
        }

        public void Initialize(PlayerModel player)
        {
            this.unitModel = player.UnitModel;
        }

        private void Update()
        {
            if (!PhotonNetwork.connected)
            {
                return;
            }

            if (!BattleBootstrap.Initialized)
            {
                return;
            }
            
            // The owner moves its own unit locally; only remote copies are smoothed.
            if (this.photonView.isMine)
            {
                return;
            }

            // VS
            this.transThis.position = Vector3.Lerp(
                this.transThis.position, 
                this.correctPlayerPos,
                Time.deltaTime * BattleConfig.PhotonSmoothingDelay);
            
            // 古い位置情報として覚えておく
            this.unitModel.SetLastPosition(this.transThis.position);
        }

        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if ( ! BattleBootstrap.Initialized)
            {
                return;
            }

            if (stream.isWriting)
            {
                this.syncValues.Position = this.transThis.position;
                this.syncValues.RotationY = this._3DModel.eulerAngles.y;
                this.syncValues.MotionType = this.unitMotion.State;
                this.syncValues.JumpEffActivation = this.unitScript.JumpEffActivation;

                // 送り間違いチェック
                if (PhotonBadPacketDetection.DO_SERIALIZE)
                {
                    // Passes whether the values differ from the last send. The ref lets the
                    // detector alter syncValues before they are sent.
                    RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.BadPacketDetection.OnPhotonSerializeWrite(
                        stream,
                        info,
                        !this.syncValues.Equals( this.lastSyncValues),
                        ref this.syncValues);

                    // Updated only while detection is on, so the comparison is always against the
                    // last detected send.
                    this.lastSyncValues = this.syncValues;
                }

                stream.SendNext(this.syncValues);
            }
            else
            {
                // The cast expects the owner to have sent exactly one UnitSyncValues, matching
                // SendNext above.
                UnitSyncValues receiveValues = (UnitSyncValues)stream.ReceiveNext();

                this.tmpVector.x = receiveValues.Position.x;
                this.tmpVector.y = receiveValues.Position.y;
                this.correctPlayerPos = this.tmpVector;

                // x is zeroed and z stays 0, so the model turns only around Y.
                this.tmpVector.x = 0;
                this.tmpVector.y = receiveValues.RotationY;
                this._3DModel.rotation = Quaternion.Euler(this.tmpVector);
                this.unitMotion.State = receiveValues.MotionType;
                this.unitScript.JumpEffActivation = receiveValues.JumpEffActivation;

                // 送り間違いチェック
                if (PhotonBadPacketDetection.DO_SERIALIZE)
                {
                    // Runs after the received values have already been applied.
                    RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.BadPacketDetection.OnPhotonSerializeRead(
                        stream,
                        info,
                        ref receiveValues);
                }
            }
        }
    }
}
