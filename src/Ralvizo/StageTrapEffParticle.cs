/*
 * Holds particle systems that StageTrapCommon.InitData adopts as particleListEffect.
 */
namespace Ralvizo
{
    using UnityEngine;
    using System.Collections.Generic;

    public class StageTrapEffParticle : MonoBehaviour
    {
        public List<ParticleSystem> particleListEffect;
    }
}
