/*
 * Keeps a chat channel number in sync with an input field, and changes it by parsed entry or by
 * one step down or up; every change is then only written to the log.
 */
using ValbeTec;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatChannelBlock : MonoBehaviour
    {
        public InputField inputFieldChannel;
        public int iChannel;

        public void SetUIChannel(int iChannel)
        {
            this.iChannel = iChannel;
            inputFieldChannel.text = iChannel.ToString();
        }

        public void ChangeChannelInput()
        {
            // int.Parse throws on empty text or on text that is not an integer in range, so on
            // such input neither the field nor the channel changes.
            SetUIChannel(int.Parse(inputFieldChannel.text));
            ChangeChannel();
        }

        public void ChangeChannelBefore()
        {
            // No bound is applied, so stepping down from 0 gives -1 and the field shows "-1".
            iChannel -= 1;
            SetUIChannel(iChannel);
            ChangeChannel();
        }

        public void ChangeChanneAfter()
        {
            iChannel += 1;
            SetUIChannel(iChannel);
            ChangeChannel();
        }

        public void ChangeChannel()
        {
            StaticUnityLoggerT<Debug>.Log("change channel: " + iChannel);
        }
    }
}
