/*
 * A thorn trap made of a grid of thorn models, each with its own circle collider. The trap appears
 * and hides on the Thorn timings. A context-menu command rebuilds the grid: it keeps the first
 * collider as a template, deletes the other colliders, adds one per extra thorn, and then sizes
 * and places every collider on its thorn. When the local player's unit enters, the trap sends the
 * trap position, HP cut rate and knockback forces to StageTrapThornCommon. objOldEnter stops the
 * same unit from being hit again until it exits.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// トラップ(トゲ)
    /// </summary>
    public class StageTrapThorn : StageTrapCommon
    {
        //トゲをX方向にいくつ置くか
        [IntLabel("トゲの数X")]
        public int iBlockNumX;
        //トゲをY方向にいくつ置くか
        [IntLabel("トゲの数Y")]
        public int iBlockNumY;

        //トゲモデル管理用親
        [SerializeField]
        private Transform transGrid;
        //当たり判定用
        [SerializeField]
        private CircleCollider2D colliderThis;

        /// <summary>
        /// Remembers the last unit that entered, so touching several thorn colliders at once counts
        /// as one hit.
        /// </summary>
        private GameObject objOldEnter;

        //------------------------------------------------------------------------------
        /// <summary>初期化する</summary>
        void Start ()
        {
            //表示、非表示の時間をパラメータから設定する
            firstViewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.ThornFirstViewTime;
            // Bounds of the wait between appearances.
            waitTimeMin = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.ThornWaitTimeMin;
            waitTimeMax = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.ThornWaitTimeMax;
            // Time the trap stays shown.
            viewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.ThornViewTime;
            
            // Only this class's InitData is called from Start.
            InitData();
        }


        /// <summary>データ初期化(個別)</summary>
        public void InitData()
        {
            //表示、非表示のイベント登録
            onStarted += OnStartView;
            // OnStartView and OnFinishedView are empty here, so the events have no visible effect
            // on this trap.
            onFinished += OnFinishedView;
            //初期状態は非表示
            SetActive(false);
            //設置可能
            isReady = true;
        }

        //------------------------------------------------------------------------------
        /// <summary>モデル設置</summary>
        [ContextMenu("モデル設置")]
        public void MakeModel()
        {
            //表示しているモデルを削除
            int i;
            // Children are removed from the last index down, so no index shifts during the loop.
            for (i = transGrid.childCount - 1 ; i >= 0 ; i--)
            {
                // Removes the child at once, which a context-menu action in the editor needs.
                DestroyImmediate(transGrid.GetChild(i).gameObject);
            }

            //Colliderを削除
            CircleCollider2D[] colliders = this.GetComponents<CircleCollider2D>();
            int length;
            // Starting at 1 keeps the first collider, which later serves as the template for
            // trigger flag and radius.
            for (i = 1, length = colliders.Length; i < length; i++)
            {
                // Leaves exactly one collider, assuming at least one was present.
                DestroyImmediate(colliders[i]);
            }

            //モデルをインスタンス化して親に入れる
            for (int x = 0; x < iBlockNumX; x++)
            {
                // Thorns are created in x-major order, with every y for x = 0 first.
                for (int y = 0 ; y < iBlockNumY ; y++)
                {
                    GameObject instModel = Instantiate(objModelPrefab);
                    Transform transInstModel = instModel.transform;
                    // The model is parented first, then its local scale, rotation and position are
                    // set.
                    transInstModel.parent = transGrid;
                    transInstModel.localScale = Vector3.one;
                    transInstModel.localEulerAngles = Vector3.zero;

                    // x is centered on the trap and y stacks rows 0.65 apart; for iBlockNumX = 3,
                    // x values 0, 1 and 2 become -1, 0 and 1.
                    Vector3 pos = new Vector3(x - ((0.5f) * ((iBlockNumX - 1)))  , y * 0.65f);

                    transInstModel.localPosition = pos;

                    // The first thorn uses the kept collider, so the collider count ends up equal
                    // to iBlockNumX × iBlockNumY.
                    if (x + y != 0)
                    {
                        // The new collider is set up in the second pass.
                        this.gameObject.AddComponent<CircleCollider2D>();
                    }
                }
            }

            //Colliderをつける
            colliders = this.GetComponents<CircleCollider2D>();
            // counter indexes both the colliders and the transGrid children, which were created in
            // the same x-then-y order.
            int counter = 0;
            for (int x = 0; x < iBlockNumX; x++)
            {
                for (int y = 0 ; y < iBlockNumY ; y++)
                {
                    // Copies the template's trigger flag and radius onto every collider, including
                    // the template itself.
                    colliders[counter].isTrigger = colliders[0].isTrigger;
                    colliders[counter].radius = colliders[0].radius;
                    
                    // Each collider sits 0.35 above its thorn's local position.
                    Vector2 offset = new Vector2(0, 0.35f);
                    offset.x = transGrid.GetChild(counter).localPosition.x;
                    // A thorn at (-1, 0.65) gets a collider offset of (-1, 1.0).
                    offset.y = transGrid.GetChild(counter).localPosition.y + offset.y;

                    colliders[counter].offset = offset;
                    // Advances to the next thorn and collider in the same order.
                    counter++;
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>表示開始時に呼ばれる</summary>
        public void OnStartView()
        {
        }

         //------------------------------------------------------------------------------
        /// <summary>表示終了時に呼ばれる</summary>
        public void OnFinishedView()
        {
        }

        //------------------------------------------------------------------------------
        /// <summary>トラップに入った時の処理</summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            //タグがユニットか検索
            if (collision.gameObject.tag == TagName.UNIT)
            {

                //プレイヤーの取得
                PlayerModel enterPlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);

                //自分か
                if (enterPlayer.UnitModel.Unit.isMine)
                {
                    // Fires only for a unit that is not the recorded one, so the same unit hits
                    // again only after OnTriggerExit2D clears the record.
                    if (objOldEnter == null || objOldEnter != collision.gameObject)
                    {
                        //減らす部分はItemでやらないと同期に問題が出てしまったのでスキルでは共通処理になっている
                        int cutRate = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.ThornCutHpRate;
                        // Sends the trap's world position for the knockback direction, along with
                        // the HP cut rate and the X and Y forces from StageTrapEntity.
                        PhotonSingletonMonoBehaviour<StageTrapThornCommon>.Instance.EnterTrap(
                            enterPlayer, transThis.position, cutRate,
                            RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.ThornAddForceX,
                            RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.ThornAddForceY);

                        // Recorded after the hit is sent.
                        objOldEnter = collision.gameObject;
                    }
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>離れた時</summary>
        void OnTriggerExit2D(Collider2D collision)
        {
            // Clears the record only when the leaving object is the recorded unit.
            if (objOldEnter == collision.gameObject)
            {
                // The next entry by any unit counts as a new hit.
                objOldEnter = null;
            }
        }
    }
}
