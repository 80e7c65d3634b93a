/*
 * One user row in direct-chat selection. InitData keeps the user, instantiates a unit icon, and
 * fills in the name, comment, relative last login, friend marker and colosseum class sprite, then
 * the icon. Invite creates a room named after this user that holds only this user, then closes the
 * popup and opens that room.
 */
using System;
using System.Collections.Generic;
using Lorroren;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupDirectSelectUserPrefab : MonoBehaviour
    {
        public Text textUserName;
        public Text textComment;
        public Text textLogin;
        public GameObject objUnitCover;
        public GameObject objUnitPrefab;
        public GameObject objIconFriend;

        [NonSerialized]
        public UnitIcon unitIcon;

        public GameObject objInviteButton;

        private bool isFriend;

        public ChatUser ChatUser { get; set; }

        [SerializeField]
        public Image imageColosseumClass;

        public void InitData(ChatUser rec, UnitIcon.UnitIconData data)
        {
            this.ChatUser = rec;
            // InitUnit
            GameObject objIconUnit = Instantiate(objUnitPrefab);
            Transform t = objIconUnit.transform;
            t.SetParent(objUnitCover.transform);
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            unitIcon = objIconUnit.GetComponent<UnitIcon>();
            // InitUser
			SetUIUser(rec.name, rec.comment, TextUtilty.TimeDiffToString(rec.lastLoginTime),
			                rec.relationship == "ACCEPT",
			      			  RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(rec.colosseumClassMstId));
            // Needs unitIcon from the icon instantiated just above.
            SetUIUnit(data);
        }
        /// <summary>
        /// InitUnitデータに使用
        /// </summary>
        public void SetUIUnit(UnitIcon.UnitIconData data)
        {
            unitIcon.SetUI(data);
        }

        /// <summary>
        /// InitUserデータに使用
        /// </summary>
        public void SetUIUser(string strName, string strComment, string strLogin, bool isFriend,Sprite spriteColosseumClass)
        {
            this.textUserName.text = strName;
            this.textComment.text = strComment;
            this.textLogin.text = strLogin;
            // The friend marker is on only when the relationship string is exactly "ACCEPT".
            objIconFriend.SetActive(isFriend);
            this.imageColosseumClass.sprite = spriteColosseumClass;
        }

        public void OnClickInvite()
        {
			InGameChat inst = InGameChat.Instance;
			var direct = ChatUser.name;
			var type = 0;
			var category = 3;
			// The room's member list holds only this row's user.
			var users = new List<ChatUser>();
			users.Add(ChatUser);
			inst.CreateRoom(direct, type, (EnumChatCategory)category, users, roomdata =>
            {
                // The nearest PopupInner above this row is closed only after the room exists, and
                // then the new room is opened from the returned data.
                GetComponentInParent<PopupInner>().ClosePopup();
                RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.OpenChatRoomByData(roomdata);
            });
        }
    }
}
