/*
 * Adds the icon for one gacha result under unitIcon. CreateUnitItemIcon branches on objectType,
 * and each branch instantiates objUnitIconBasePrefab and looks up the preloaded texture by the
 * same path string the list view used to load it. It then sets up either the ItemIcon or the
 * UnitIcon component of the new object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


namespace Ralvizo
{
    /// <summary>
    /// ガチャ結果のアイテム分岐
    /// </summary>
    public class GachaResultUnitIconView : MonoBehaviour {
        public GameObject objUnitIconBasePrefab;
        public GameObject unitIcon;

        public void CreateUnitItemIcon(ObjectRecord resultObject, IDictionary<string, Texture2D> ObjectIconTexture) {


            // Type 1 is drawn as an item and type 2 as a unit; any other type adds no icon at all.
            if( resultObject.objectType == 1 ) {
                itemIconView( resultObject, ObjectIconTexture );
            } else if( resultObject.objectType == 2 ) {
                unitIconView( resultObject, ObjectIconTexture );
            }
        }

        /// <summary>
        /// アイテムアイコン表示
        /// </summary>
        /// <param name="resultObject">Result object.</param>
        private void itemIconView( ObjectRecord resultObject, IDictionary<string, Texture2D> ObjectIconTexture ) {
            Sprite sprite = null;

            GameObject go = Instantiate( objUnitIconBasePrefab );
            go.transform.SetParent( unitIcon.transform, false );

            // A missing key leaves sprite null, and that null is passed on to the icon unchanged.
            if( ObjectIconTexture.ContainsKey( RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + resultObject.img + ".png" ) == true ) {

                Texture2D texture = ObjectIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + resultObject.img + ".png"];
                // The sprite covers the whole texture, and Vector2.zero puts its pivot at the
                // bottom-left corner.
                sprite = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ), Vector2.zero );
            }
            ItemIcon itemIcon = go.GetComponent<ItemIcon>();
            itemIcon.SetUI( resultObject.rarity, resultObject.element, sprite );

        }

        /// <summary>
        /// ユニットアイコン表示
        /// </summary>
        /// <param name="resultObject">Result object.</param>
        private void unitIconView( ObjectRecord resultObject, IDictionary<string, Texture2D> ObjectIconTexture ) {

            Sprite sprite = null;

            GameObject go = Instantiate( objUnitIconBasePrefab );
            // this.unitIcon is the parent field; the local UnitIcon variable declared below has
            // the same name.
            go.transform.SetParent( this.unitIcon.transform, false );

            if( ObjectIconTexture.ContainsKey( RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + resultObject.img + ".png" ) == true ) {
                Texture2D texture = ObjectIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + resultObject.img + ".png"];
                sprite = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ), Vector2.zero );
            }

            UnitIcon unitIcon = go.GetComponent<UnitIcon>();
            UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();
            // Result icons always show level 1, with star counts and element taken from the
            // record.
            unitIconData.iLv = 1;
            unitIconData.iStar = resultObject.rarity;
            unitIconData.iStarMax = resultObject.maxRarity;
            unitIconData.iElement = resultObject.element;
            unitIconData.spriteUnit = sprite;
            unitIcon.SetUI( unitIconData );
            // The level and new markers on the icon are hidden. The result item sets its own new
            // marker in SetUI instead.
            unitIcon.SetActiveLv( false );
            unitIcon.SetActiveNew( false );
        }
    }
}
