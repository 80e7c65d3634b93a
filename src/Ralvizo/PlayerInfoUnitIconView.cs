/*
 * Fills a spawned unit icon from a unit icon model: rarity, max rarity, element and sprite. It
 * turns off the level and new markers, and the icon object passed in must carry UnitIcon.
 */
using UnityEngine;

namespace Ralvizo
{
    public class PlayerInfoUnitIconView : MonoBehaviour
    {
        public void SetUnitIconDetail(GameObject obj, UnitIconButtonModel unitIconButtonModel)
        {
            // The component comes from the spawned icon, not from this object.
            var unitIcon = obj.GetComponent<UnitIcon>();
            var unitIconData = new UnitIcon.UnitIconData();
            // Rarity, max rarity and element are read from the model's unit master, so
            // InitializeUnitMst must have run on the model first.
            unitIconData.iStar = unitIconButtonModel.UnitMst.rarity;
            unitIconData.iStarMax = unitIconButtonModel.UnitMst.maxRarity;
            unitIconData.iElement = unitIconButtonModel.UnitMst.element;
            unitIconData.spriteUnit = unitIconButtonModel.unitIconSprite;
            // SetUI is called before the markers are switched off, so those two calls override
            // whatever SetUI set for level and new.
            unitIcon.SetUI(unitIconData);
            unitIcon.SetActiveLv(false);
            unitIcon.SetActiveNew(false);
        }
    }
}
