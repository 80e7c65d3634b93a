/*
 * A jump stand that plays its sound when a unit lands on it while no other unit is recorded as
 * riding it. The record clears when that same unit leaves. A context-menu command rebuilds the
 * stand's model from a prefab under transModel.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// objOldUnit holds at most one unit, so a second unit landing while the first is still on the
    /// stand plays no sound.
    /// </summary>
    public class StageTrapJumpStand : MonoBehaviour
    {
        //モデル用プレハブ
        [SerializeField]
        private GameObject objModelPrefab;

        //モデル親
        [SerializeField]
        private Transform transModel;

        //乗っているユニット
        private GameObject objOldUnit;

        //------------------------------------------------------------------------------
        /// <summary>モデル設置</summary>
        [ContextMenu("モデル設置")]
        private void MakeModel()
        {
            //表示しているモデルを削除
            int i;
            // Children are destroyed from the last index down, so removing one never shifts a
            // child that has not been visited yet.
            for (i = transModel.childCount - 1 ; i >= 0 ; i--)
            {
                // DestroyImmediate removes the child at once, which a context-menu action needs
                // because deferred Destroy would leave children in place while the loop runs.
                DestroyImmediate(transModel.GetChild(i).gameObject);
            }

            //モデルをインスタンス化して親に入れる
            GameObject instModel = Instantiate(objModelPrefab);
            Transform transInstModel = instModel.transform;
            // Local values are reset after parenting, so the model sits at transModel's origin
            // with unit scale and no rotation.
            transInstModel.parent = transModel;
            transInstModel.localPosition = Vector3.zero;
            transInstModel.localScale = Vector3.one;
            transInstModel.localEulerAngles = Vector3.zero;
        }

        //------------------------------------------------------------------------------
        /// <summary>乗った時の処理</summary>
        public void OnCollisionEnter2D(Collision2D collider)
        {
            //ユニットか
            if (collider.gameObject.GetComponent<Unit>() != null)
            {

                //誰も乗っていなかったらなら処理
                if (objOldUnit == null)
                {

                    //今乗った奴を設定
                    objOldUnit = collider.gameObject;

                    //Se再生を要求
                    Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Trap_JumpStand);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>降りた時の処理</summary>
        public void OnCollisionExit2D(Collision2D collider)
        {
            //降りた奴が乗っていた奴なら
            if (objOldUnit == collider.gameObject)
            {
                //誰も乗っていない状態にする
                objOldUnit = null;
            }
        }
    }
}
