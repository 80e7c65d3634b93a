/*
 * Moves a pass-through floor up and down between its start position and a point fMoveRange above
 * it, with only the master client computing the motion. Each frame the master interpolates along
 * the current leg over fMoveFloorMoveSpeed seconds. At the end of a leg it swaps the endpoints,
 * and it sends each result to all clients through MovePositionSync, which sets the local position.
 * SetFloorModel is an editor-run builder that fills this object with the pass-floor model for
 * enumElement and fits the collider to the grid.
 */
using UnityEngine;

namespace Ralvizo
{
    //================================================
    //!< 通り抜けができる動く床のコンポーネント
    //================================================
    public class MovePassFloor : Photon.MonoBehaviour
    {
        //==============
        //シリアライズ
        //==============
        [SerializeField]
        private Transform transThis = null;

        //==============
        //インスタンス
        //==============
        [EnumLabel("属性")]
        public BlockEntity.EnumElement enumElement = BlockEntity.EnumElement.None;
        [SerializeField, IntLabel("ブロックの数X")]
        private int iBlockNumX = 0;
        [SerializeField, IntLabel("ブロックの数Y")]
        private int iBlockNumY = 0;
        /// <summary>
        /// Vertical travel in local units; a negative value makes the first leg go downward.
        /// </summary>
        [SerializeField, FloatLabel("移動距離")]
        private float fMoveRange = 0f;
        public BoxCollider2D boxCollider = null;
        public Vector2 colliderSize = Vector2.zero;

        //===========
        //ローカル変数
        //===========
        private bool isMove = true;
        /// <summary>
        /// Time the current leg started; reset at each turnaround.
        /// </summary>
        private float fStartTime = 0f;
        /// <summary>
        /// Endpoints of the current leg, swapped at each turnaround so the next Lerp runs back the
        /// other way.
        /// </summary>
        private Vector3 v3StartPos = Vector3.zero;
        private Vector3 v3EndPos = Vector3.zero;
        /// <summary>
        /// Position worked out this frame and sent to all clients.
        /// </summary>
        private Vector3 v3DataPos = Vector3.zero;

        //==============================
        //初期化(Awake前にInspectorから設定)
        //==============================
        void Start()
        {
            // Every client records its start, but only the master uses it, because Update returns
            // early on the others.
            fStartTime = Time.timeSinceLevelLoad;
            v3StartPos = transThis.localPosition;
            v3EndPos = v3StartPos;
            v3EndPos.y += fMoveRange;
        }

        //====
        //ループ
        //====
        void Update()
        {
            //マスタークライアント以外は動作しない
            if (!PhotonNetwork.isMasterClient)
                return;

            MovePosition();
        }

        //==========================
        //指定した場所に移動する処理
        //==========================
        private void MovePosition()
        {
            // The position goes out every frame, unbuffered, to PhotonTargets.All, so a late
            // joiner picks it up from the next frame's RPC.
            if (isMove)
            {
                // fMoveFloorMoveSpeed acts as the leg duration in seconds. With a range of 2 and 4
                // s, at 1 s the fraction is 0.25 and the floor is 0.5 above its start.
                float fTime = Time.timeSinceLevelLoad - fStartTime;
                if (fTime > RalvizoSingletonMonoBehaviour<BlockEntity>.Instance.fMoveFloorMoveSpeed)
                {
                    //スピードを超えたら折り返し
                    v3DataPos = v3EndPos;

                    // On overshoot the floor snaps exactly to the end point and the endpoints
                    // swap, so the next frame starts the return leg at fraction 0.
                    Vector3 v3Temp = v3StartPos;
                    v3StartPos = v3EndPos;
                    v3EndPos = v3Temp;                          //移動の処理の入れ替え

                    fStartTime = Time.timeSinceLevelLoad;     //タイマーセット
                }
                else
                {
                    float fSpeed = fTime / RalvizoSingletonMonoBehaviour<BlockEntity>.Instance.fMoveFloorMoveSpeed;
                    v3DataPos = Vector3.Lerp(v3StartPos, v3EndPos, fSpeed);     //移動処理
                }

                //移動の同期
                photonView.RPC("MovePositionSync", PhotonTargets.All, v3DataPos);
            }
        }

        //==========================
        //移動の同期
        //==========================
        [PunRPC]
        public void MovePositionSync(Vector3 v3Pos)
        {
            // Runs on the master as well, so even the master's transform moves only through this
            // RPC.
            transThis.localPosition = v3Pos;
        }

        //==============
        //床設置(エディタ実行)
        //==============
        [ContextMenu("モデル設置")]
        public void SetFloorModel()
        {
            //グリッド内のオブジェクトをすべて削除
            int i;
            // Deletes from the last child down, so removing one does not shift the indices still
            // to visit.
            for (i = transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(transform.GetChild(i).gameObject);
            }

            //床オブジェクト並べ
            float fCenter = (iBlockNumX / 2f) * colliderSize.x - (colliderSize.x / 2f);
            // Same centring as the collider: 4 blocks of width 2 give fCenter 3 and x positions
            // -3, -1, 1 and 3.
            for (int x = 0; x < iBlockNumX; x++)
            {
                for (int y = 0; y < iBlockNumY; y++)
                {
                    //配置するオブジェクトの場所
                    Vector3 v3pos = new Vector3(
                        colliderSize.x * x - fCenter,
                        -(colliderSize.y * (y + 1)),
                        0f);

                    // The block set for enumElement is looked up once per cell, and each cell gets
                    // its pass-floor model.
                    var block = RalvizoSingletonMonoBehaviour<BlockEntity>.Instance.GetStageBlockClass(enumElement);
                    MakeModel(block.objModelPassFloor, v3pos);
                }
            }

            //コライダーのあたり判定をオブジェクトと合わせる
            boxCollider.size = new Vector2(
                colliderSize.x * iBlockNumX,
                colliderSize.y * iBlockNumY);

            // The x offset works out to 0 for any block count and width. The y offset centres the
            // box over 0 to -iBlockNumY·h.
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
            // Hides the component's transform, so the parent is given explicitly as
            // this.transform.
            Transform transform = objModelInstance.transform;
            transform.SetParent(this.transform);
            transform.localPosition = v3Position;
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;

            //影を消す
            MeshRenderer mesh = objModelInstance.GetComponent<MeshRenderer>();
            // Expects the model's root to carry a MeshRenderer; otherwise this throws.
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
