/*
 * Builds and clears the visual effects of a unit merge. StartMerge loads light and success prefabs
 * chosen by a two-digit count and places copies under fixed anchors. It also duplicates the unit
 * icon base for brightness animation, then starts the controller's animation and a sound.
 * DeleteEffectData destroys everything under those anchors and hides the particle and sub
 * canvases.
 */
using Lorroren.Common;
using Lorroren.ResourceManager;
using UnityEngine;

namespace Ralvizo
{
    public class UnitMergeDirection : RalvizoSingletonMonoBehaviour<UnitMergeDirection>
    {
        public GameObject objUnitIcon;          // ユニットアイコン
        public GameObject objParticleCanvas;    // 強化成功数に応じて生成し、一旦非表示にしておく場所
        public GameObject objSubCanvas;         // 強化成功数に応じて生成し、一旦非表示にしておく場所
        public GameObject objUnitIconDummyCover;// ユニットアイコン演出用ダミー生成先（消えない）
        public GameObject objUnitIconEffPosition;// ユニットアイコンエフェクト
        public GameObject objMergeSuccessDummyCover;// ユニット強化数に応じたダミー生成場所（消します）


        /// <summary>
        /// 合成演出開始処理
        /// 強化回数に応じて、パーティクルなどの演出を生成、再生開始する
        /// </summary>
        /// <param name="successNum">強化成功数</param>
        public void StartMerge(int successNum)
        {
            // 強化成功数を演出実行回数にする
            successNum++;

            // For example, a success count of 2 becomes 3 and loads eff_merge_light_03;
            // ToString("00") pads values below 10 to two digits.
            GameObject objEffectLoad = Resources.Load<GameObject>(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strSystemEffectPath + "UnitMerge/eff_merge_light_" + successNum.ToString("00"));
            GameObject objEffectDummy = Instantiate<GameObject>(objEffectLoad);
            // SetParent keeps the world position by default, so local position, scale and rotation
            // are reset next to seat the effect on the anchor.
            objEffectDummy.transform.SetParent(objUnitIconEffPosition.transform);
            objEffectDummy.transform.localPosition = Vector3.zero;
            objEffectDummy.transform.localScale = Vector3.one;
            objEffectDummy.transform.localEulerAngles = Vector3.zero;

            GameObject objMergeSuccessLoad = Resources.Load<GameObject>(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strSystemEffectPath + "UnitMerge/MergeSuccess" + successNum.ToString("00"));
            GameObject objMergeSuccessDummy = Instantiate<GameObject>(objMergeSuccessLoad);
            objMergeSuccessDummy.transform.SetParent(objMergeSuccessDummyCover.transform);
            objMergeSuccessDummy.transform.localPosition = Vector3.zero;
            objMergeSuccessDummy.transform.localScale = Vector3.one;
            objMergeSuccessDummy.transform.localEulerAngles = Vector3.zero;

            // アイコンの明るさの調整用Dummyを作成する
            GameObject objUnitIconBase = objUnitIcon.transform.FindChild("UnitIconBase").gameObject;
            GameObject objDummyIcon = Instantiate<GameObject>(objUnitIconBase);
            // The world position is kept here, then localPosition is zeroed anyway, placing the
            // copy at the anchor's origin.
            objDummyIcon.transform.SetParent(objUnitIconDummyCover.transform, true);
            objDummyIcon.transform.localPosition = Vector3.zero;
            objDummyIcon.transform.localScale = Vector3.one;

            // アイコンの明るさ調整アニメーション開始
            UnitMergeController controller = (UnitMergeController)PageSwitcher.Instance.currentPageController;
            controller.StartAnimation();
            playMergeSound(successNum);
        }

        /// <summary>
        /// 合成演出終了処理
        /// エフェクトやアイコンのゲームオブジェクトを削除する
        /// </summary>
        public void DeleteEffectData()
        {
            // Destroy only takes effect after the current frame, so the children stay in place and
            // index iteration up to the starting childCount reaches every one.
            for (int i = 0, max = objUnitIconEffPosition.transform.childCount; i < max; i++)     // エフェクトのゲームオブジェクト削除
            {
                Destroy(objUnitIconEffPosition.transform.GetChild(i).gameObject);
            }
            for (int i = 0, max = objUnitIconDummyCover.transform.childCount; i < max; i++)     // 明るさ調整用アイコンのゲームオブジェクト削除
            {
                Destroy(objUnitIconDummyCover.transform.GetChild(i).gameObject);
            }
            for (int i = 0, max = objMergeSuccessDummyCover.transform.childCount; i < max; i++)     // 強化成功数に応じた場所を削除
            {
                Destroy(objMergeSuccessDummyCover.transform.GetChild(i).gameObject);
            }

            objParticleCanvas.SetActive(false);
            objSubCanvas.SetActive(false);
        }

        private void playMergeSound(int successNum)
        {
            // Because the value was already incremented, 1 here means StartMerge was given 0,
            // which plays sound A; every larger count plays sound B.
            if (successNum == 1)
            {
                SoundManager.Instance.Play(Sound.Main.Se_Eff_Merge_Success_A);
            }
            else
            {
                SoundManager.Instance.Play(Sound.Main.Se_Eff_Merge_Success_B);
            }
        }

    }

}
