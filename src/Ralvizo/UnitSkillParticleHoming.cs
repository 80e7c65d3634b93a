/*
 * Resizes a homing effect. It scales its particle start sizes and the shader controller's scale by
 * one factor, using values recorded on the first call as the base.
 */
using UnityEngine;
using System.Collections.Generic;
using SPC;

namespace Ralvizo
{
    public class UnitSkillParticleHoming : MonoBehaviour
    {
        public List<ParticleSystem> lisParitcles;
        public ShaderParamContoroller shaderController;
        
        private List<float> fListStartSize;
        private int iScale;
        private Vector2 v2Scale;

        private bool isInit;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Init()
        {
            if (!isInit)
            {
                fListStartSize = new List<float>();

                for (int i = 0, nLoop = lisParitcles.Count; i < nLoop; ++i)
                {
                    fListStartSize.Add(lisParitcles[i].startSize);
                }

                // Records the shader controller's starting scale alongside the particle sizes.
                v2Scale = shaderController.scale;

                isInit = true;
            }
        }

        /// <summary>
        /// 外部依頼に寄るサイズ調整
        /// </summary>
        /// <param name="fSize"></param>
        public void SetSize(float fSize)
        {
            Init();

            SetSizeScale(fSize);
        }

        /// <summary>
        /// 範囲を拡大する
        /// </summary>
        /// <param name="fSize">サイズ</param>
        private void SetSizeScale(float fSize)
        {
            // A base start size of 0.4 with fSize 2 gives 0.8. A recorded shader scale of (1,2)
            // becomes (2,4).
            for(int i = 0, nLoop = lisParitcles.Count; i < nLoop; ++i)
            {
                lisParitcles[i].startSize = fListStartSize[i] * fSize;
            }
            
            //ShaderEditorだからShaderParamEditorを使ってはいけない
            shaderController.scale = v2Scale * fSize;
        }
    }
}
