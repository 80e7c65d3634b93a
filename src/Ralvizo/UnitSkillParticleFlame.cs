/*
 * Enlarges flame particle systems by one factor. It scales their start size and start lifetime
 * from values recorded on first use, and it multiplies the object's own x and y scale.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class UnitSkillParticleFlame : MonoBehaviour
    {
        public List<ParticleSystem> particleList;

        private List<float> fListStartSize;
        private List<float> fListLifeTime;

        private bool isInit;

        /// <summary>
        /// 初期化
        /// </summary>
        public void InitData()
        {
            // The original size and lifetime are recorded once, so repeated calls scale from those
            // values.
            if (!isInit)
            {
                fListStartSize = new List<float>();
                fListLifeTime = new List<float>();

                for (int i = 0, nLoop = particleList.Count; i < nLoop; ++i)
                {
                    fListStartSize.Add(particleList[i].startSize);
                    fListLifeTime.Add(particleList[i].startLifetime);
                }

                isInit = true;
            }
        }

        public void SetSize(float fSizeRange)
        {
            InitData();

            // A lifetime of 1 and size of 0.5 with fSizeRange 2 become 2 and 1, so the flames
            // reach further as well as growing larger.
            for (int i = 0, nLoop = particleList.Count; i < nLoop; ++i)
            {
                particleList[i].startLifetime = fListLifeTime[i] * fSizeRange;
                particleList[i].startSize = fListStartSize[i] * fSizeRange;
            }

            // This multiplies the current scale, not a recorded one, and z is left unchanged.
            Vector3 v = transform.localScale;
            v.x *= fSizeRange;
            v.y *= fSizeRange;
            transform.localScale = v;
        }
    }
}
