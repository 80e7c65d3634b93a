/*
 * Rescales a group of particle systems and transforms by one factor. On first use it records their
 * original start sizes and x scales, so later calls scale from those originals rather than from
 * the current values.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class UnitSkillParticleAura : MonoBehaviour
    {
        //レンジ拡大の時にサイズを合わせる
        public List<ParticleSystem> lisParitcles;
        public List<Transform> listTransParticles;

        //変更前のサイズ
        private List<float> fListStartSize;
        private List<float> fListStartScale;

        private bool isInit;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Init()
        {
            // The originals are captured only once. Sizes set later by SetSizeScale are never
            // recorded as a new base.
            if (!isInit)
            {
                fListStartSize = new List<float>();
                fListStartScale = new List<float>();

                for (int i = 0, nLoop = lisParitcles.Count; i < nLoop; ++i)
                {
                    fListStartSize.Add(lisParitcles[i].startSize);
                }

                for (int i = 0, nLoop = listTransParticles.Count; i < nLoop; ++i)
                {
                    // Only the x component is recorded and used for all three axes, so any uneven
                    // original scale becomes uniform.
                    fListStartScale.Add(listTransParticles[i].localScale.x);
                }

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
            // For example, an original start size of 0.5 with fSize 3 gives 1.5. A transform with
            // original x scale 2 becomes (6,6,6).
            for(int i = 0, nLoop = lisParitcles.Count; i < nLoop; ++i)
            {
                lisParitcles[i].startSize = fListStartSize[i] * fSize;
            }

            for (int i = 0, nLoop = listTransParticles.Count; i < nLoop; ++i)
            {
                listTransParticles[i].localScale = Vector3.one * fListStartScale[i] * fSize;
            }
        }
    }
}
