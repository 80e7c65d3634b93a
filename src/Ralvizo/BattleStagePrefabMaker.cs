/*
 * Singleton that holds two string constants for stage prefab paths: a base asset folder and the
 * prefab file extension.
 */
using UnityEngine;

namespace Ralvizo
{
    public class BattleStagePrefabMaker : RalvizoSingletonMonoBehaviour<BattleStagePrefabMaker>
    {
        public static readonly string StagePrefabBasePath = "Assets/AssetBundleSources/";
        public static readonly string PrefabEx = ".prefab";
    }
}
