/*
 * Fills one score list row. The first SetUI call creates a UnitIcon under transIconCover and keeps
 * it for later calls, then each call passes the unit data to it and writes the player name and
 * number text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class BattleResultScorePlayerListPrefab : MonoBehaviour
    {
        [SerializeField]
        private Text textPlayerName;
        [SerializeField]
        private Text textNum;
        [SerializeField]
        private GameObject objUnitIconBasePrefab;
        [SerializeField]
        private Transform transIconCover;

        [SerializeField]
        private Color32 colorYellow;
        [SerializeField]
        private Color32 colorRed;

        private bool isInitIcon;
        private UnitIcon unitIcon;


        /// <summary>
        /// アイコン生成
        /// </summary>
        private void MakeIcon()
        {
            // Set after creation so repeated SetUI calls reuse the same icon.
            if (!isInitIcon)
            {
                GameObject objItem = Instantiate(objUnitIconBasePrefab);
                var transItem = objItem.transform;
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
        public void SetUI(UnitIcon.UnitIconData data, string strPlayerName, string strNum, bool isColorRed)
        {
            MakeIcon();
            SetUIUnitIcon(data);

            textPlayerName.text = strPlayerName;
            textNum.text = strNum;
        }


        /// <summary>
        /// UnitIcon
        /// </summary>
        private void SetUIUnitIcon(UnitIcon.UnitIconData data)
        {
            unitIcon.SetUI(data);
            // Unlike the player list row, nothing is reactivated after SetActiveAll(false).
            unitIcon.SetActiveAll(false);
        }
    }
}
