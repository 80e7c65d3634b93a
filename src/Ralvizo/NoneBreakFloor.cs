/*
 * Editor-run builder for a non-breaking floor that fills this object with a grid of block models
 * for enumElement and fits the attached collider to it. The top row uses the surface model and
 * deeper rows use the inner model. Models are stripped of shadows, probes and their Animator, and
 * are marked static.
 */
using UnityEngine;

namespace Ralvizo
{
    //=========================================================
    //!< 壊れない床のコンポーネント
    //=========================================================
    public class NoneBreakFloor : MonoBehaviour
    {
        //==============
        //インスタンス
        //==============
        [EnumLabel("属性")]
        public BlockEntity.EnumElement enumElement = BlockEntity.EnumElement.None;
        [SerializeField, IntLabel("ブロックの数X")]
        private int iBlockNumX = 0;
        [SerializeField, IntLabel("ブロックの数Y")]
        private int iBlockNumY = 0;
        public BoxCollider2D boxCollider = null;
        public Vector2 colliderSize = Vector2.zero;

        /// <summary>
        /// 床設置(エディタ実行)
        /// </summary>
        [ContextMenu("モデル設置")]
        public void SetFloorModel()
        {
            //グリッド内のオブジェクトをすべて削除
            int i;
            // Deletes from the last child down, so each removal leaves the remaining indices
            // valid.
            for (i = transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(transform.GetChild(i).gameObject);
            }

            //床オブジェクト並べ
            float fCenter = (iBlockNumX / 2f) * colliderSize.x - (colliderSize.x / 2f);
            for (int x = 0; x < iBlockNumX; x++)
            {
                for (int y = 0; y < iBlockNumY; y++)
                {
                    //配置するオブジェクトの場所
                    Vector3 v3pos = new Vector3(
                        colliderSize.x * x - fCenter,
                        -(colliderSize.y * (y + 1)),
                        0f);

                    // Block set for enumElement, fetched once per cell.
                    var block = RalvizoSingletonMonoBehaviour<BlockEntity>.Instance.GetStageBlockClass(enumElement);

                    GameObject objmodel = null;

                    // Only row 0, the topmost since rows go downward, gets the surface model, and
                    // every row below gets the inner model. With iBlockNumY 1, the inner model is
                    // never used.
                    if (y == 0)
                        objmodel = block.objModelNoneBreak;
                    else
                        objmodel = block.objModelNoneBreakInner;

                    MakeModel(objmodel, v3pos);
                }
            }            

            //コライダーのあたり判定をオブジェクトと合わせる
            boxCollider.size = new Vector2(
                colliderSize.x * iBlockNumX,
                colliderSize.y * iBlockNumY);

            // The x offset cancels to 0 against fCenter. The y offset centres the box between 0
            // and -iBlockNumY·h.
            boxCollider.offset = new Vector2(
               ((colliderSize.x * iBlockNumX) - colliderSize.x) / 2f - fCenter,
               -(iBlockNumY * colliderSize.y) / 2f);
        }

        /// <summary>
        /// モデルを作る
        /// </summary>
        private void MakeModel(GameObject objModel, Vector3 v3Position)
        {
            //モデルを生成してセット
            GameObject objModelInstance = Instantiate(objModel);
            // This local hides the component's transform, which is why the parent is written as
            // this.transform.
            Transform transform = objModelInstance.transform;
            transform.SetParent(this.transform);
            transform.localPosition = v3Position;
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;

            //影を消す
            MeshRenderer mesh = objModelInstance.GetComponent<MeshRenderer>();
            // Expects a MeshRenderer on the model root; a model without one throws here.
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
