/*
 * One blocked-user row. InitData stores the relation, instantiates a unit icon under the cover
 * object, fills it from the relation's level with fixed star and element values, then writes the
 * name and comment. Its remove button hands this row to the blacklist popup through
 * ChatBlockManager, which opens the remove confirmation.
 */
using System;
using Lorroren;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupBlackListPrefab : MonoBehaviour
    {
        public Text textUserName;
        public Text textComment;
        public GameObject objUnitCover;
        public GameObject objUnitPrefab;
        public GameObject objIconFriend;

        [NonSerialized]
        public UnitIcon unitIcon;

        /// <summary>
        /// The blacklist popup matches rows to relations through this userId.
        /// </summary>
        public RelationshipDataRecord Relation { get; set; }

        public void InitData(RelationshipDataRecord r)
        {
            Relation = r;
            // InitUnit
            GameObject objIconUnit = Instantiate(objUnitPrefab);
            Transform t = objIconUnit.transform;
            t.SetParent(objUnitCover.transform);
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            unitIcon = objIconUnit.GetComponent<UnitIcon>();
            UnitIcon.UnitIconData data = new UnitIcon.UnitIconData();
            data.iLv = r.unitLevel;
            // Only the level comes from the relation; star, max star and element are fixed, and no
            // sprite is set.
            data.iStar = 10;
            data.iStarMax = 60;
            data.iElement = 1;
            data.spriteUnit = null;

            SetUIUnit(data);
            // InitUser
            SetUIUser(r.name, r.comment);
        }

        /// <summary>
        /// InitUnitデータに使用
        /// </summary>
        private void SetUIUnit(UnitIcon.UnitIconData data)
        {
            unitIcon.SetUI(data);
        }

        /// <summary>
        /// InitUserデータに使用
        /// </summary>
        private void SetUIUser(string strName, string strComment)
        {
            this.textUserName.text = strName;
            this.textComment.text = strComment;
        }

        public void OnClickBlackListRemove()
        {
            // Assigning the property runs its setter, which opens the remove confirmation for this
            // row.
            RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.ChatPopupBlackList.CurrentBlockUser = this;
        }
    }
}
