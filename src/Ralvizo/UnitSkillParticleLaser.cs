/*
 * Fits laser particle effects to a width, a height and a lifetime. The first call to SetScale or
 * SetLifeTime records the original mesh scales, start sizes, lifetimes and durations through
 * InitData. SetScale then multiplies the recorded values by the width and height factors.
 * SetLifeTime sets lifetimes to an absolute value.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class UnitSkillParticleLaser : MonoBehaviour
    {
        public List<ParticleMeshEditor> listParticleEditor;
        public List<ParticleSystem> listParticleSize;
        public List<ParticleSystem> listParticleShapeSize;
        public List<ParticleSystem> listParticleLifeTime;
        public List<ParticleSystem> listParticleDuration;

        private List<Vector3> v3ListScale;
        private List<float> fListStartSize;
        private List<float> fListShapeStartSize;
        private List<float> fListLifeTime;
        private List<float> fListDuration;
        private bool isInit;

        /// <summary>
        /// 情報を初期化する
        /// </summary>
        public void InitDataHeight()
        {
            // Creates new lists, so calling this directly replaces any values recorded before.
            v3ListScale = new List<Vector3>();
            fListStartSize = new List<float>();
            fListShapeStartSize = new List<float>();

            for(int i = 0, nLoop = listParticleEditor.Count; i < nLoop; ++i)
            {
                v3ListScale.Add(listParticleEditor[i].scale);
            }
            for(int i = 0, nLoop = listParticleSize.Count; i < nLoop; ++i)
            {
                fListStartSize.Add(listParticleSize[i].startSize);
            }
            for(int i = 0, nLoop = listParticleShapeSize.Count; i < nLoop; ++i)
            {
                // The start lifetime of the shape list is recorded here and later scaled by the
                // width factor in SetScale.
                fListShapeStartSize.Add(listParticleShapeSize[i].startLifetime);
            }
        }

        /// <summary>
        /// 情報を初期化する
        /// </summary>
        public void InitDataLife()
        {
            fListLifeTime = new List<float>();
            fListDuration = new List<float>();

            for(int i = 0, nLoop = listParticleLifeTime.Count; i < nLoop; ++i)
            {
                fListLifeTime.Add(listParticleLifeTime[i].startLifetime);
            }
            for(int i = 0, nLoop = listParticleDuration.Count; i < nLoop; ++i)
            {
                fListDuration.Add(listParticleDuration[i].duration);
            }
        }

        /// <summary>
        /// 情報を初期化する
        /// </summary>
        public void InitData()
        {
            // Both recordings happen once, so every later scaling is based on the values from the
            // first call.
            if (!isInit)
            {
                InitDataHeight();
                InitDataLife();
                isInit = true;
            }
        }

        /// <summary>
        /// スケール変更
        /// </summary>
        /// <param name="fWidth">横の倍率</param>
        /// <param name="fHight">縦の倍率</param>
        public void SetScale(float fWidth, float fHight)
        {
            InitData();

            for (int i = 0, nLoop = listParticleEditor.Count; i < nLoop; ++i)
            {
                // The mesh x is scaled by height and y by width, while z is kept. With a base of
                // (1,2,1), width 3 and height 2 give (2,6,1).
                listParticleEditor[i].scale = new Vector3(v3ListScale[i].x * fHight, v3ListScale[i].y * fWidth, v3ListScale[i].z);
                // SetData is called after each change so that the editor applies the new scale.
                listParticleEditor[i].SetData();
            }
            for(int i = 0, nLoop = listParticleSize.Count; i < nLoop; ++i)
            {
                listParticleSize[i].startSize = fListStartSize[i] * fHight;
            }
            for(int i = 0, nLoop = listParticleShapeSize.Count; i < nLoop; ++i)
            {
                listParticleShapeSize[i].startLifetime = fListShapeStartSize[i] * fWidth;
            }
        }

        /// <summary>
        /// Every system in both lists has its start lifetime set to fTime itself, not scaled from a
        /// recorded value.
        /// </summary>
        public void SetLifeTime(float fTime)
        {
            InitData();

            for (int i = 0, nLoop = listParticleLifeTime.Count; i < nLoop; ++i)
            {
                listParticleLifeTime[i].startLifetime = fTime;
            }
            for (int i = 0, nLoop = listParticleDuration.Count; i < nLoop; ++i)
            {
                listParticleDuration[i].startLifetime = fTime;
            }
        }
    }
}
