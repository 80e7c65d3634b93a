/*
 * One chat message row. SetUI fills the name, text and time from a message record, and for battle
 * messages turns the text into a button that calls JoinBattle. JoinBattle resolves the room
 * through GroupMatchingService, picks the battle format from the last character of the returned
 * room number, stores match data in MatchingDataEntity and the page switcher, then moves to the
 * deck page. SetHeight runs one frame after SetUI so the comment rect has its laid-out height, and
 * grows the row by the same amount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren;
using Lorroren.Common;
using ValbeTec;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatCommentListParterView : MonoBehaviour
    {
        /// <summary>
        /// The messageType that marks a battle invitation: it enables rich text and the join
        /// button.
        /// </summary>
        public const int TYPE_BATTLE_MESSAGE = 1;
        public UnityEngine.UI.Text textName;
        public UnityEngine.UI.Text textComment;
        public UnityEngine.UI.Text textDate;
        public Image imageUnit;
        public Image imageElement;

        public LayoutElement layputThis;
        public RectTransform rectComment;

        /// <summary>
        /// The comment and row heights from the prefab layout; SetHeight adds their difference to
        /// the measured comment height.
        /// </summary>
        public float fCommentHeightDefault;
        public float fThisHeightDefault;

        public ChatMessageDataRecord MessageData
        {
            get
            {
                return messageData;
            }
        }

        private ChatMessageDataRecord messageData;

        private UnitIcon.UnitIconData unitIconData;
        private int colosseumClassMstId;

        public void SetUI(ChatMessageDataRecord msgdata)
        {
            messageData = msgdata;
            // A null record leaves every text as it was, and MessageData returns null.
            if (messageData == null)
            {
                return;
            }
            
            if (textName)
            {
                textName.text = messageData.userName;
            }
            textComment.supportRichText = messageData.messageType == TYPE_BATTLE_MESSAGE;
            if(messageData.messageType == TYPE_BATTLE_MESSAGE)
            {
                var btn = textComment.GetComponent<Button>();
                // The button is added on the first battle message and reused after that; its
                // listeners are cleared first so repeated SetUI calls leave one handler.
                if(btn == null)
                {
                    btn = textComment.gameObject.AddComponent<Button>();
                }
                if(btn)
                {
                    btn.onClick.RemoveAllListeners();
                    btn.onClick.AddListener(JoinBattle);
                }
            }
            else
            {
                var btn = textComment.GetComponent<Button>();
                if(btn)
                {
                    // Non-battle messages lose any button so the row is not clickable; Destroy
                    // takes effect at the end of the frame.
                    GameObject.Destroy(btn);
                }
            }
            textComment.text = messageData.GetMessageText();
            // Example: 3 July 14:05 gives "07.03 02:05PM", with the AM/PM designator taken from
            // the current culture.
            textDate.text = messageData.createdTime.ToString("MM.dd hh:mmtt");
        }

        public void JoinBattle()
        {
            // These defaults are replaced in the callback before use, or the callback returns
            // early.
            var battleFormat = BattleFormat.Free;
            var battleDeckDisplayMode = BattleDeckDisplayMode.None;
            GroupMatchingService.GetRoomNo(messageData.parameter, (res) =>
            {
                StaticUnityLoggerT<Debug>.LogFormat("JoinBattle roomNo: {0}, res.roomNoLong:{1}", messageData.parameter, res.roomNoLong);
                var hash = res.roomNoLong;
                // A suffix of F selects a free party match and P a private match; any other suffix
                // shows an error popup and stops with no transition.
                if (hash.EndsWith("F"))
                {
                    battleFormat = BattleFormat.Free;
                    battleDeckDisplayMode = BattleDeckDisplayMode.PartyMatchSub;

                }
                else if (hash.EndsWith("P"))
                {
                    battleFormat = BattleFormat.Private;
                    battleDeckDisplayMode = BattleDeckDisplayMode.PrivateMatchSub;
                }
                else
                {
                    InGameChat.Instance.showErrorPopupErrorWithReason("このルームは存在しません。");
                    return;
                }
                var inFromArgs = new object[]
                {
                    battleFormat,
                    battleDeckDisplayMode
                };
                // All match data is set before TransitToDeckPage so it is in place when the
                // transition runs.
                MatchingDataEntity.inflowChannel = InflowChannel.Chat;
                MatchingDataEntity.roomOwner = res.userId;
                MatchingDataEntity.roomName = messageData.parameter;
                MatchingDataEntity.stageId = res.stageId;
                MatchingDataEntity.ruleId = res.ruleId;
                SingletonGameObjectComponent<PageSwitcher>.Instance.urlSchemeGolobalData.roomId = messageData.parameter;
                BattleEntryLogic.TransitToDeckPage(inFromArgs);
            });
        }

        public IEnumerator SetHeight()
        {
            // Waiting one frame lets the layout size rectComment to the text.
            yield return null;
            float fAfterCommentHeight = rectComment.sizeDelta.y;
            // Example: row default 120, comment default 40, measured comment 100 gives 120 + 100 -
            // 40 = 180.
            float fAfterThisHeight = fThisHeightDefault + fAfterCommentHeight - fCommentHeightDefault;

            layputThis.preferredHeight = fAfterThisHeight;
        }
    }
}
