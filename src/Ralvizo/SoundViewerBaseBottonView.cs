/*
 * Button view whose stop handler halts all sounds through the SoundManager singleton.
 */
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class SoundViewerBaseBottonView : MonoBehaviour
    {
        public void OnClickStop()
        { SingletonMonoBehaviour<SoundManager>.Instance.StopAll(); }
    }
}
