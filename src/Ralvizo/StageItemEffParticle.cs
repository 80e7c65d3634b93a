/*
 * Holds the particle systems that StageItemCommon.InitData copies after spawning the particle
 * prefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    public class StageItemEffParticle : MonoBehaviour
    {
        public List<ParticleSystem> particleListEffect;
    }
}
