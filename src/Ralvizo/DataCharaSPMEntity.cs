/*
 * A singleton MonoBehaviour that holds references to the sword aura, charge aura, homing laser and
 * laser prefabs and model lists; its public fields start null and nothing in the class sets them.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Ralvizo
{
  public class DataCharaSPMEntity : RalvizoSingletonMonoBehaviour<DataCharaSPMEntity>
  {
    /** ソードオーラ [Sd01000UI_sd_aura_hit] */
    public GameObject objAutaPrefab = null;

    /** チャージ(尻尾)オーラ [Skif001AU_aura_blue_charge] */
    public List<GameObject> objListAuraModel = null;

    /** ホーミングレーザー */
    public GameObject objHomingPrefab = null;

    /** ホーミングレーザー */
    public List<GameObject> objListHomingModel = null;

    /** レーザー */
    public GameObject objLaserPrefab = null;

    /** レーザー */
    public List<GameObject> objListLaserModel = null;
  } // class

} // namespace Ralvizo
