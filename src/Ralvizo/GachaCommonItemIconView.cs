/*
 * Builds a bonus item icon. It shows the count as "×" followed by the number, looks up the item's
 * texture in the given dictionary, and instantiates an item icon prefab under the holder with the
 * item's rarity, element and sprite.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Lorroren.Localize;

namespace Ralvizo
{
    public class GachaCommonItemIconView : MonoBehaviour
    {
        public GameObject objItemIconBasePrefab;
        public GameObject itemIcon;
        public UnityEngine.UI.Text textItemNum;

        //レアリティ表示
        public void CreateItemIcon(MultipleOmakeList omakeItem, IDictionary<string, Texture2D> objectIconTexture)
        {
            this.textItemNum.text = T.Get().GetString("×" + omakeItem.objectNum);

            Sprite spriteItem = setSprite(omakeItem, objectIconTexture);

            GameObject itemIconObj = Instantiate(objItemIconBasePrefab);
            itemIconObj.transform.SetParent(this.itemIcon.transform, false);
            // This local variable shadows the itemIcon field; the field serves only as the parent
            // holder used above.
            ItemIcon itemIcon = itemIconObj.GetComponent<ItemIcon>();
            itemIcon.SetUI(omakeItem.objectRarity,omakeItem.objectElement, spriteItem);
        }

        /// <summary>
        /// アイコンスプライトを取得しセットする
        /// </summary>
        /// <param name="omakeItem"></param>
        /// <param name="objectIconTexture"></param>
        /// <returns></returns>
        private Sprite setSprite(MultipleOmakeList omakeItem, IDictionary<string, Texture2D> objectIconTexture)
        {
            Sprite spriteItem = null;
            // The key is the item icon path plus objectImage plus ".png". When the key is absent,
            // the sprite stays null and SetUI receives null.
            if (objectIconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + omakeItem.objectImage + ".png"))
            {
                Texture2D iconTexture = objectIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + omakeItem.objectImage + ".png"];
                // The sprite covers the whole texture, with its pivot at the bottom-left corner.
                spriteItem = UnityEngine.Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), Vector2.zero);

            }
            return spriteItem;
        }
    }
}
