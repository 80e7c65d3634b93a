/*
 * Singleton component holding one public GameObject reference, objStageCenter.
 */
using UnityEngine;

namespace Ralvizo
{
    public class GameMain : RalvizoSingletonMonoBehaviour<GameMain>
    {
        public GameObject objStageCenter;
    }
}
