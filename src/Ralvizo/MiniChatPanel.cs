/*
 * Queues the non-empty chat messages and shows them one at a time in objPanel, each for the given
 * seconds, then hides the panel. One coroutine drains the queue, and isShowing keeps a second from
 * starting, so messages added meanwhile join the running loop at its first duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// Small panel that shows chat messages during a battle, one after another, each for the given
    /// number of seconds.
    /// </summary>
    public class MiniChatPanel : MonoBehaviour
    {
        public GameObject objPanel;
        public Text textMessage;

        private readonly Queue<ChatMessageDataRecord> promptQueue = new Queue<ChatMessageDataRecord>();
        private bool isShowing;

        public void ShowPromptMessages(List<ChatMessageDataRecord> msgs, float seconds)
        {
            foreach (ChatMessageDataRecord msg in msgs)
            {
                if (!msg.IsMessageEmpty())
                {
                    promptQueue.Enqueue(msg);
                }
            }
            // Unity cannot start a coroutine on an inactive object, so the messages stay queued
            // until a later call finds the object active.
            if (!isShowing && promptQueue.Count > 0 && gameObject.activeInHierarchy)
            {
                StartCoroutine(ShowPromptSync(seconds));
            }
        }

        private IEnumerator ShowPromptSync(float seconds)
        {
            isShowing = true;
            objPanel.SetActive(true);
            while (promptQueue.Count > 0)
            {
                textMessage.text = promptQueue.Dequeue().GetFullMessageText();
                yield return new WaitForSeconds(seconds);
            }
            objPanel.SetActive(false);
            isShowing = false;
        }
    }
}
