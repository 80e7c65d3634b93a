/*
 * Button that plays one Battle sound; Initialize sets its type and label before it is clicked.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class SoundViewerBattleButtonView : SoundViewerBaseBottonView
    {
        [SerializeField]
        Sound.Battle soundType;
        public Text ButtonText;

        public void Initialize(Sound.Battle type, int subStringNum)
        {
            soundType = type;
            // The label drops the first subStringNum characters of the enum name, so "ABCDef" with
            // 3 gives "Def"; a count longer than the name throws.
            ButtonText.text = soundType.ToString().Substring(subStringNum);
        }

        public void OnClickPlay()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(soundType);
        }
    }
}
