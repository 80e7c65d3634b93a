/*
 * One member row in a chat user list. InitData must run first: it spawns a unit icon under the
 * cover object, stores the user and the icon data, and fills the rank, name, last-login and
 * colosseum class fields. OnClick later fetches the user's detail and opens the shared detail
 * popup with the stored icon data and class sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupUserListPrefab : MonoBehaviour
    {
        [NonSerialized]
        public UnitIcon unitIcon;
        public GameObject objUnitIConPrefab;
        public GameObject objUnitIconCover;

        public Text textRank;
        public Text textUserName;
        public Text textLogin;

        public GameObject objAppling;

        [SerializeField]
        public Image imageColosseumClass;

        public ChatUser ChatUser { get; set; }

        /// <summary>
        /// Both properties read through ChatUser, so they throw until InitData or the setter has
        /// assigned a user.
        /// </summary>
        public int MstId { get { return ChatUser.unitMstId; } }
        public string Guid { get { return ChatUser.leaderGuid; } }

        protected UnitIcon.UnitIconData data;

        public void InitData(ChatUser user, UnitIcon.UnitIconData data)
        {
            GameObject iconobj = Instantiate(objUnitIConPrefab);
            Transform iconobjTra = iconobj.transform;
            // SetParent keeps world values here, so local position and scale are reset to zero and
            // one right after.
            iconobjTra.SetParent(objUnitIconCover.transform);
            iconobjTra.localPosition = Vector3.zero;
            iconobjTra.localScale = Vector3.one;
            unitIcon = iconobj.GetComponent<UnitIcon>();

            this.ChatUser = user;
            this.data = data;


            SetUIUser(user.rank.ToString(), user.name, TextUtilty.TimeDiffToString(user.lastLoginTime), RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(user.colosseumClassMstId));
            SetUIUnit(data);
            // The marker shows only for users with statusType 0 while the current room is a group
            // chat.
            objAppling.SetActive(user.statusType == 0 && InGameChat.Instance.CurrentRoom != null && InGameChat.Instance.CurrentRoom.isGroupChat);
        }



        public void SetUIUnit(UnitIcon.UnitIconData data)
        {
            unitIcon.SetUI(data);
        }

        public void SetUIUser(string strRank, string strName, string strLogin, Sprite spriteColosseumClass)
        {
            textRank.text = strRank;
            textUserName.text = strName;
            textLogin.text = strLogin;
            imageColosseumClass.sprite = spriteColosseumClass;
        }

        public void OnClick()
        {
            InGameChat.Instance.GetChatUserDetail(ChatUser.userId, res =>
            {
                var detail = RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.ChatPopupUserDetail;
                detail.SetUI(res.userDataRecord, res.userUnitDataRecord, data, imageColosseumClass.sprite);
                // The PopupButton on this row is pointed at the shared detail popup on every
                // click, before it opens.
                PopupButton popupButton = GetComponent<PopupButton>();
                popupButton.objPopupInner = detail.gameObject;
                popupButton.PopupOpen();
            });
        }
    }
}
