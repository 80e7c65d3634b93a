/*
 * Builds the unit icon for a gacha result. It instantiates the icon prefab under the holder and
 * fills in level 1, rarity, max rarity, element and a sprite from the model's texture dictionary.
 * It then hides the level and NEW markers.
 */
using UnityEngine;
using Lorroren.Localize;

namespace Ralvizo
{
    public class GachaCommonUnitIconView : MonoBehaviour
    {
        public GameObject objUnitIconBasePrefab;
        public GameObject unitIcon;

        public void CreateUnitIcon(GachaModel gachaModel, QuickReport userGachaData)
        {
            GameObject unitIconObj = Instantiate(objUnitIconBasePrefab);
            // Passing false keeps the prefab's local layout relative to the holder, rather than
            // its world placement.
            unitIconObj.transform.SetParent(this.unitIcon.transform, false);
            setUnitIconData(unitIconObj, gachaModel, userGachaData);
        }

        /// <summary>
        /// UnitIcon作成
        /// </summary>
        private void setUnitIconData(GameObject obj,GachaModel gachaModel, QuickReport userGachaData)
        {
            UnitIcon unitIcon = obj.GetComponent<UnitIcon>();
            UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();
            unitIconData.iLv = 1;
            unitIconData.iStar = userGachaData.unitRarity;
            unitIconData.iStarMax = userGachaData.unitRarityMax;
            unitIconData.iElement = userGachaData.unitElement;
            unitIconData.spriteUnit = setSprite(gachaModel, userGachaData);
            // The level and NEW markers are switched off only after SetUI has applied the data.
            unitIcon.SetUI(unitIconData);
            unitIcon.SetActiveLv(false);
            unitIcon.SetActiveNew(false);
        }


        /// <summary>
        /// アイコンスプライトを取得しセットする
        /// </summary>
        /// <param name="userGachaData"></param>
        /// <returns></returns>
        private Sprite setSprite(GachaModel gachaModel, QuickReport userGachaData)
        {
            Sprite spriteUnit = null;
            // The key is the unit icon path plus unitImage plus ".png". Without that key, the
            // sprite stays null and null is passed on.
            if (gachaModel.UnitIconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + userGachaData.unitImage + ".png"))
            {
                Texture2D unitIconTexture = gachaModel.UnitIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + userGachaData.unitImage + ".png"];
                // The sprite spans the full texture, with its pivot at the bottom-left corner.
                spriteUnit = UnityEngine.Sprite.Create(unitIconTexture, new Rect(0, 0, unitIconTexture.width, unitIconTexture.height), Vector2.zero);

            }
            return spriteUnit;
        }
    }
}
