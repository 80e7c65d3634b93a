/*
 * A random item box point that turns its particle emission on while shown and off while hidden.
 */
using UnityEngine;

namespace Ralvizo
{
    public class StageItemRandomBox : StageItemCommon
    {
        /// <summary>
        /// base.InitData runs first because it creates the particles the hooks use and the model
        /// SetActive(false) moves.
        /// </summary>
        private void Start()
        {
            base.InitData();

            InitData();
        }

        /// <summary>
        /// Subscribes both hooks before SetActive(false), which invokes onFinished.
        /// </summary>
        public void InitData()
        {
            onStarted += OnStartView;
            onFinished += OnFinishedView;

            SetActive(false);
        }

        public void OnStartView()
        {
            objParticle.SetActive(true);
            int iLen = particleListEffect.Count;
            for (int i = 0; i < iLen; i++)
            {
                particleListEffect[i].enableEmission = true;
            }
        }

        public void OnFinishedView()
        {
            int iLen = particleListEffect.Count;
            for (int i = 0; i < iLen; i++)
            {
                particleListEffect[i].enableEmission = false;
            }
        }
    }
}
