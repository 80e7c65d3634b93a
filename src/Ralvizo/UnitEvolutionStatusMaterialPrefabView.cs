/*
 * Shows one evolution material: an item icon built from a prefab, plus the held and required
 * counts, with the held count in red when it falls short. MakeIcon builds the icon only while
 * itemIcon is null and must run before SetUiItemIcon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class UnitEvolutionStatusMaterialPrefabView : MonoBehaviour
    {

        [SerializeField] GameObject objIconCommonPrefab;
        [SerializeField] GameObject objIconCover;
        [SerializeField] Text textUseNum;
        [SerializeField] Text textHaveNum;
        /// <summary>
        /// Null until MakeIcon runs; later MakeIcon calls reuse it instead of adding icons.
        /// </summary>
        ItemIcon itemIcon;

        public void MakeIcon()
        {
            if (itemIcon == null)
            {
                GameObject _prefab = Instantiate(objIconCommonPrefab);
                Transform _prefabParentTransform = _prefab.transform;
                _prefabParentTransform.SetParent(objIconCover.transform);
                _prefabParentTransform.localPosition = Vector3.zero;
                _prefabParentTransform.localScale = Vector3.one;
                itemIcon = _prefab.GetComponent<ItemIcon>();
            }
        }

        public void SetUiItemIcon(int iStar, 
                                  int iElement, 
                                  Sprite spriteIcon)
        {
            itemIcon.SetUI(iStar, iElement, spriteIcon);
        }

        public void SetUINum(string strHaveNum, string strUseNum)
        {
            textHaveNum.text = strHaveNum;
            textUseNum.text = strUseNum;
            // The colour changes only on a shortage, for example held "2" against required "3".
            // Both strings must parse as integers or int.Parse throws FormatException.
            if (canUseItem(strHaveNum, strUseNum) == false)
            {
                textHaveNum.color = Color.red;
            }
        }

        bool canUseItem(string strHaveNum, string strUseNum)
        {
            if (int.Parse(strHaveNum) >= int.Parse(strUseNum)) return true;
            else return false;
        }
    }
}
