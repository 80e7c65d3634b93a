/*
 * Runs a pass-through floor that vanishes after units stand on it and later returns, keeping all
 * clients in step through Photon RPCs. Only collisions with locally owned units are reported. The
 * unit's user ID is broadcast, and OnCollisionListSetSync turns it back into a GameObject in the
 * shared rider list. While the floor is shown and has riders, fCounter counts down, blinking
 * starts near the end, and at zero SetActiveFloorSync hides the grid and collider; while hidden,
 * the same counter runs down to its return. SetFloorModel is an editor-run builder that fills the
 * grid with block models and fits the collider.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    //==================================================================================================================================
    //!< 通り抜けでき一定時間経過で消える床のコンポーネント
    //==================================================================================================================================
    public class DisappearPassFloor : Photon.MonoBehaviour
    {
        //==============
        //シリアライズ
        //==============
        [SerializeField]
        private Transform transGrid = null;

        //==============
        //インスタンス
        //==============
        [SerializeField, IntLabel("ブロックの数X")]
        private int iBlockNumX = 0;
        [SerializeField, IntLabel("ブロックの数Y")]
        private int iBlockNumY = 0;
        /// <summary>
        /// Collider switched on and off with the floor; SetFloorModel resizes it to cover the whole
        /// block grid.
        /// </summary>
        public BoxCollider2D boxCollider = null;
        /// <summary>
        /// Size of one block cell, used both as the spacing of placed models and as the unit of the
        /// collider size.
        /// </summary>
        public Vector2 colliderSize = Vector2.zero;

        //===========
        //ローカル変数
        //===========
        private bool isAppear = false;
        /// <summary>
        /// True while the grid is flickering; changed only through SetActiveBlinkSync so every
        /// client holds the same value.
        /// </summary>
        private bool isBlink = false;
        /// <summary>
        /// Shared countdown for both phases: time left before vanishing while shown, and time left
        /// before returning while hidden.
        /// </summary>
        private float fCounter = 0f;
        /// <summary>
        /// Units currently standing on the floor, kept in sync by OnCollisionListSetSync; the
        /// shown-phase countdown runs only while this list is non-empty.
        /// </summary>
        private List<GameObject> objListOnUnit = new List<GameObject>();
        /// <summary>
        /// Reused offset whose y toggles between 0 and 10000 to make the grid blink.
        /// </summary>
        private Vector3 v3BlinkingYPos = new Vector3(0, 0, 0);

        //==============================
        //初期化(Awake前にInspectorから設定)
        //==============================
        void Start()
        {
            //インスタンスを取得する
            fCounter = RalvizoSingletonMonoBehaviour<BlockEntity>.Instance.fDisappearFloorDisViewingTime;
            // Starts in the shown phase with the full stay time loaded, so nothing counts down
            // until a unit steps on.
            isAppear = true;
        }

        //====
        //ループ
        //====
        void Update()
        {
            CountBlink();
            CountAppear();
            CountDisappear();
        }

        //=========================
        //カウント後、床を消す処理
        //=========================
        private void CountAppear()
        {
            //出現中かつ誰かが乗っている
            if (isAppear && objListOnUnit.Count > 0)
            {
                // Time drains only while at least one unit is on the floor, so stepping off
                // without blinking keeps the remaining time. Once the counter reaches
                // fDisappearFloorBlinkTime, blinking is started, and the !isBlink check stops that
                // RPC from being resent every frame.
                fCounter -= Time.deltaTime;

                //消えるまでの時間を図る
                if (fCounter <= 0f)
                {
                    // At zero the floor is hidden on all clients, the counter is reloaded with the
                    // hidden duration, and the blink is stopped. The new counter value is sent
                    // with the RPC so every client holds the same time.
                    SetActiveFloor(false);  //消す

                    //床が出現する時間
                    fCounter = RalvizoSingletonMonoBehaviour<BlockEntity>.Instance.fDisappearFloorViewingTime;

                    //同期(カウントの加算を止める)
                    photonView.RPC("SetActiveBlinkSync", PhotonTargets.AllBuffered, false, fCounter);
                }

                //点滅まで時間を図る
                else if (!isBlink && fCounter <= RalvizoSingletonMonoBehaviour<BlockEntity>.Instance.fDisappearFloorBlinkTime)
                {
                    //同期(カウントの加算を止める)
                    photonView.RPC("SetActiveBlinkSync", PhotonTargets.AllBuffered, true, fCounter);
                }
            }
        }

        //==========================
        //カウント後、床を作る処理
        //==========================
        private void CountDisappear()
        {
            // Hidden phase: counts down whether or not anyone is near, since the rider list was
            // emptied when the floor vanished.
            if (!isAppear)
            {
                fCounter -= Time.deltaTime;

                //出現するまでの時間を図る
                if (fCounter <= 0f)
                {
                    // At zero the floor returns, the counter is reloaded with the stay time, and
                    // blinking is switched off on all clients with that value.
                    SetActiveFloor(true);   //出現させる

                    //床が出現する時間
                    fCounter = RalvizoSingletonMonoBehaviour<BlockEntity>.Instance.fDisappearFloorDisViewingTime;

                    //同期(カウントの加算を止める)
                    photonView.RPC("SetActiveBlinkSync", PhotonTargets.AllBuffered, false, fCounter);
                }
            }
        }

        //========
        //点滅処理
        //========
        private void CountBlink()
        {
            //点滅
            if (isBlink)
            {
                // Flips y each frame (0, 10000, 0, ...), so while blinking the grid sits in its
                // place only on alternate frames.
                v3BlinkingYPos.y = v3BlinkingYPos.y != 0 ? 0 : 10000;
                transGrid.localPosition = v3BlinkingYPos;
            }
        }

        //==========================
        //床の活性/非活性の切り替え
        //==========================
        private void SetActiveFloor(bool isActive)
        {
            // Buffered, so players who join later also replay the latest show or hide call.
            photonView.RPC("SetActiveFloorSync", PhotonTargets.AllBuffered, isActive);
        }

        //===========================
        //床の活性/非活性の切り替え同期
        //===========================
        [PunRPC]
        private void SetActiveFloorSync(bool isActive)
        {
            boxCollider.enabled = isActive; //コライダーの活性/非活性を切り替え
            transGrid.gameObject.SetActive(isActive);    //床オブジェクトを活性/非活性を切り替え
            // Clears any blink offset left by CountBlink, so a returning floor appears in its
            // place.
            transGrid.localPosition = Vector3.zero;      //オブジェクトを初期化しておく
            // Switching phase also empties the rider list, so units must report themselves again
            // through OnCollisionStay2D.
            isAppear = isActive;           //出現/停止を切り替え

            //上に乗っている対象を削除する
            objListOnUnit.Clear();
        }

        //==========================
        //点滅の活性/非活性の切り替え
        //==========================
        [PunRPC]
        private void SetActiveBlinkSync(bool isActive, float fTime)
        {
            //結果を同期
            isBlink = isActive;
            // The sender's counter overwrites the local one, so clients converge on the same
            // remaining time.
            fCounter = fTime;

            //消えるときは元の位置に戻す
            if (!isActive)
            {
                // Ending a blink returns the grid to its rest position, in case it was at the
                // 10000 offset.
                transGrid.localPosition = Vector3.zero;
            }
        }

        //==============
        //当たり判定
        //==============
        void OnCollisionStay2D(Collision2D collision)
        {
            //ユニットでない場合もしくは自分のユニットでない場合はスルーする
            if (collision.gameObject.tag != TagName.UNIT || collision.gameObject.GetComponent<Unit>() == null || !collision.gameObject.GetComponent<Unit>().isMine)
                return;

            int i;
            // A unit already in the list is skipped, so a rider is sent only once while it keeps
            // touching.
            for (i = 0; i < objListOnUnit.Count; i++)
            {
                if (objListOnUnit[i] == collision.gameObject)
                    return;
            }

            //同期
            int iID = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision).UserId;
            // Sends the player's user ID rather than the object; each receiver resolves it back to
            // its own unit GameObject.
            photonView.RPC("OnCollisionListSetSync", PhotonTargets.AllBuffered, true, iID);
        }
        
        //==============
        //当たり判定(抜けた時)
        //==============
        void OnCollisionExit2D(Collision2D collision)
        {
            //ユニットでない場合もしくは自分のユニットでない場合はスルーする
            if (collision.gameObject.tag != TagName.UNIT || collision.gameObject.GetComponent<Unit>() == null || !collision.gameObject.GetComponent<Unit>().isMine)
                return;

            //同期
            int iID = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision).UserId;
            photonView.RPC("OnCollisionListSetSync", PhotonTargets.AllBuffered, false, iID);

            //誰も乗っていない場合
            if (objListOnUnit.Count == 0)
            {
                // When the last rider leaves during a blink, the blink is cancelled and the full
                // stay time restored. Without a blink, the partly used time is kept.
                if (isBlink)
                {
                    //床が出現する時間
                    fCounter = RalvizoSingletonMonoBehaviour<BlockEntity>.Instance.fDisappearFloorDisViewingTime;

                    //同期(カウントの加算を止める)
                    photonView.RPC("SetActiveBlinkSync", PhotonTargets.AllBuffered, false, fCounter);
                }
            }
        }

        //================
        //リスト設定同期
        //================
        [PunRPC]
        public void OnCollisionListSetSync(bool isAdd,int iID)
        {
            //オブジェクトを取得する
            var objUnit = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(iID).UnitModel.Unit.gameObject;

            // Add does not check for duplicates; the list scan in OnCollisionStay2D runs before an
            // add is sent.
            if (isAdd)
            {
                objListOnUnit.Add(objUnit); //乗っているユニット追加
            }
            else
            {
                // Remove drops only the first match and does nothing if the unit is not in the
                // list.
                objListOnUnit.Remove(objUnit);  //乗っているユニット削除
            }
        }

        //==============
        //床設置(エディタ実行)
        //==============
        [ContextMenu("モデル設置")]
        public void SetFloorModel()
        {
            //グリッド内のオブジェクトをすべて削除
            int i;
            // Walks the children from the end, so destroying one does not shift the indices still
            // to visit.
            for (i = transGrid.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(transGrid.GetChild(i).gameObject);
            }

            //床オブジェクト並べ
            float fCenter = (iBlockNumX / 2f) * colliderSize.x - (colliderSize.x / 2f);
            // Example: 3 blocks of width 1 give fCenter 1 and x positions -1, 0 and 1, which
            // centres the row on the grid origin. Row y sits at -(y+1) cell heights, so blocks
            // stack downward.
            for (int x = 0; x < iBlockNumX; x++)
            {
                for (int y = 0; y < iBlockNumY; y++)
                {
                    //配置するオブジェクトの場所
                    Vector3 v3pos = new Vector3(
                        colliderSize.x * x - fCenter,
                        -(colliderSize.y * (y + 1)),
                        0f);

                    MakeModel(RalvizoSingletonMonoBehaviour<BlockEntity>.Instance.objDisappearFloor, v3pos);
                }
            }

            //コライダーのあたり判定をオブジェクトと合わせる
            boxCollider.size = new Vector2(
                colliderSize.x * iBlockNumX,
                colliderSize.y * iBlockNumY);

            // The x term is (N·w - w)/2 - fCenter, which equals 0 for any N and w, so the collider
            // stays centred on x. The y term makes it span from 0 down to -iBlockNumY·h.
            boxCollider.offset = new Vector2(
               ((colliderSize.x * iBlockNumX) - colliderSize.x) / 2f - fCenter,
               -(iBlockNumY * colliderSize.y) / 2f);
        }

        //==============
        //モデルを作る
        //==============
        private void MakeModel(GameObject objModel, Vector3 v3Position)
        {
            //モデルを生成してセット
            GameObject objModelInstance = Instantiate(objModel);
            // This local hides the component's transform; the model is parented to transGrid, not
            // to this object.
            Transform transform = objModelInstance.transform;
            transform.SetParent(transGrid);
            transform.localPosition = v3Position;
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;

            //影を消す
            MeshRenderer mesh = objModelInstance.GetComponent<MeshRenderer>();
            // Expects a MeshRenderer on the prefab root; without one this line throws.
            mesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            mesh.receiveShadows = false;
            mesh.useLightProbes = false;
            mesh.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;

            //アニメーターを削除
            DestroyImmediate(objModelInstance.GetComponent<Animator>());

            //プレファブのstatic
            objModelInstance.isStatic = true;
        }
    }
}
