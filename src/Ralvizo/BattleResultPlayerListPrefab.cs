/*
 * Fills one row of a battle result player list. The first SetUI call creates a UnitIcon under
 * transIconCover and keeps it, so later calls reuse that icon. SetUI then writes the name and the
 * four stat strings, picks a rank sprite by index and an ally or enemy background, and turns the
 * objYouIcon and objDisIcon markers on or off. SetFocusMode runs separately from SetUI and
 * highlights at most one of the four stat column backgrounds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class BattleResultPlayerListPrefab : MonoBehaviour
    {
        [SerializeField]
        private Text textPoint;
        [SerializeField]
        private Text textDamage;
        [SerializeField]
        private Text textKill;
        [SerializeField]
        private Text textDeath;
        [SerializeField]
        private Text textPlayerName;
        [SerializeField]
        private Image imageRank;
        [SerializeField]
        private Image imageBg;
        [SerializeField]
        private GameObject objUnitIconBasePrefab;
        [SerializeField]
        private GameObject objYouIcon;
        [SerializeField]
        private GameObject objDisIcon;
        [SerializeField]
        private Transform transIconCover;

        [SerializeField]
        private Image imageBgScore;
        [SerializeField]
        private Image imageBgKill;
        [SerializeField]
        private Image imageBgDeath;
        [SerializeField]
        private Image imageBgDamage;

        [SerializeField]
        private Sprite spriteBgAlly;
        [SerializeField]
        private Sprite spriteBgEnemy;
        [SerializeField]
        private Sprite[] spriteAllayRank;


        /// <summary>
        /// Set once MakeIcon has built the icon, so repeated SetUI calls on the same row reuse one
        /// icon instead of stacking new instances under transIconCover.
        /// </summary>
        private bool isInitIcon;
        private UnitIcon unitIcon;


        /// <summary>
        /// アイコン生成
        /// </summary>
        private void MakeIcon()
        {
            if (!isInitIcon)
            {
                GameObject objItem = Instantiate(objUnitIconBasePrefab);
                var transItem = objItem.transform;
                // SetParent keeps the world transform by default, so the local position and scale
                // are reset right after to centre the icon at unit scale inside the cover.
                transItem.SetParent(transIconCover);
                transItem.localPosition = Vector3.zero;
                transItem.localScale = Vector3.one;

                unitIcon = objItem.GetComponent<UnitIcon>();

                isInitIcon = true;
            }
        }


        /// <summary>
        /// UI反映
        /// </summary>
        public void SetUI(UnitIcon.UnitIconData unitIconData, string strPlayerName, string strPoint, string strKill, string strDeath, string strDamage, int iRanking, bool isAlly, bool isMine, bool isDis)
        {
            // MakeIcon must run first because unitIcon is only assigned there and SetUIUnitIcon
            // dereferences it.
            MakeIcon();
            SetUIUnitIcon(unitIconData);

            textPlayerName.text = strPlayerName;

            // Point
            textPoint.text = strPoint;

            // Kill
            textKill.text = strKill;

            // Death
            textDeath.text = strDeath;

            // Damage
            textDamage.text = strDamage;

            // iRanking is used directly as an array index, so it must lie in 0 to
            // spriteAllayRank.Length - 1; with three sprites, a rank of 3 throws
            // IndexOutOfRangeException.
            imageRank.sprite = spriteAllayRank[iRanking];

            if (!isAlly)
            {
                imageBg.sprite = spriteBgEnemy;
            }
            else
            {
                imageBg.sprite = spriteBgAlly;
            }

            // Both markers are set from the flags on every call, so a reused row also hides
            // markers that were shown for an earlier player.
            objYouIcon.SetActive(isMine);
            objDisIcon.SetActive(isDis);
        }


        /// <summary>
        /// 集計リスト反映
        /// </summary>
        public void SetFocusMode(BatleResultUserSubject subjectType)
        {
            // All four highlights are cleared first, so switching from Kill to Death leaves only
            // Death lit, and a subject with no matching case leaves all four off.
            imageBgScore.enabled = false;
            imageBgKill.enabled = false;
            imageBgDeath.enabled = false;
            imageBgDamage.enabled = false;

            switch (subjectType)
            {
                case BatleResultUserSubject.Point:

                    imageBgScore.enabled = true;

                    break;

                case BatleResultUserSubject.Kill:

                    imageBgKill.enabled = true;
                    break;

                case BatleResultUserSubject.Death:

                    imageBgDeath.enabled = true;
                    break;

                case BatleResultUserSubject.Damage:

                    imageBgDamage.enabled = true;
                    break;

            }
        }


        /// <summary>
        /// UnitIcon
        /// </summary>
        private void SetUIUnitIcon(UnitIcon.UnitIconData data)
        {
            // The order matters: the data is applied first, then SetActiveAll(false) overrides
            // what is active, and SetActiveElement(true) comes last so it is not undone.
            unitIcon.SetUI(data);
            unitIcon.SetActiveAll(false);
            unitIcon.SetActiveElement(true);
        }
    }
}
