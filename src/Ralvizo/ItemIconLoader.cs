/*
 * Singleton that serves item master rows and item icon sprites by item id. Sprites live in the
 * shared IconCacheEntity.ItemSpriteDic; LoadItemSpriteFromServer has to run as a coroutine and
 * finish before GetItemSprite can return a sprite for that id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorroren.ResourceManager;
using UnityEngine;

using Lorroren.Common;

namespace Ralvizo
{
	public class ItemIconLoader :RalvizoSingletonMonoBehaviour<ItemIconLoader> {
		ItemMstCashModel itemMstCashModel = new ItemMstCashModel();
		/// <summary>
		/// Master data is loaded in Start, so GetItemMstRecord depends on Start having run.
		/// </summary>
		void Start(){
			itemMstCashModel.getMstData ();
		}
		public Sprite GetItemSprite(int itemId){
			// Returns null both for ids never loaded and for ids whose texture was missing, since
			// those are cached as null.
			if (IconCacheEntity.ItemSpriteDic.ContainsKey(itemId))
			{
				return IconCacheEntity.ItemSpriteDic[itemId];
			}
			return null;
		}
		public ItemMstRecord GetItemMstRecord(int itemId){
			return itemMstCashModel.ItemMstAll.FirstOrDefault(v => v.itemMstId == itemId);
		}
		public ItemSpriteClass GetItemSpriteClass(int itemId){
			ItemSpriteClass itemSpriteClass= new ItemSpriteClass();
			itemSpriteClass.itemMstRecord = RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.GetItemMstRecord (itemId);
			itemSpriteClass.sprite = RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.GetItemSprite (itemId);
			return itemSpriteClass;
		}

		public class ItemSpriteClass{
			public Sprite sprite;
			public ItemMstRecord itemMstRecord;
		}

		public IEnumerator LoadItemSpriteFromServer(int itemId)
		{
			// When the cached master data may not be used, the whole icon cache is reset before
			// checking for this id.
			if (!IconCacheEntity.CanUseCachedMaster)
			{
				IconCacheEntity.ResetCache();
			}
			if (!IconCacheEntity.ItemSpriteDic.ContainsKey(itemId)) 
			{
				ItemMstRecord itemMstRecord = RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.GetItemMstRecord (itemId);
					
				var imageFilePaths = new List<string>();

				imageFilePaths.Add(ViewElementEintity.Instance.strItemIconImagePath + itemMstRecord.img + ".png");

				IDictionary<string, Texture2D> iconTexture;
				// One texture is loaded for the id's image path, and the coroutine yields until it
				// finishes.
				using (var loader = new TextureLoader(imageFilePaths))
				{
					yield return StartCoroutine(loader);
					iconTexture = loader.DetachContents();
				}

				Sprite itemSprite;

				if (iconTexture.ContainsKey(ViewElementEintity.Instance.strItemIconImagePath + itemMstRecord.img + ".png"))
				{
					Texture2D texture = iconTexture[ViewElementEintity.Instance.strItemIconImagePath + itemMstRecord.img + ".png"];
					itemSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
				}
				else
				{
					itemSprite = null; 
				}
				// Checked again after the load because another run for the same id may have added
				// it while this one was waiting, and Dictionary.Add throws on a duplicate key.
				if (!IconCacheEntity.ItemSpriteDic.ContainsKey(itemId))
				{
					IconCacheEntity.ItemSpriteDic.Add(itemId, itemSprite);
				}
			}
		}


	}

}
