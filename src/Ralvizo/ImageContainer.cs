/*
 * Loads a texture by path on a coroutine, wraps it in a full-size sprite with its pivot at the
 * bottom-left corner, and caches both by path so later requests reuse them. LoadAsync only starts
 * the coroutine, and results arrive through the callback.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo {

	/// <summary>
	/// 画像コンテナ基底クラス
	/// </summary>
	public class ImageContainer : MonoBehaviour {

		private Dictionary<string, Texture2D> textureDic = new Dictionary<string, Texture2D>();
		private Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();

		public void LoadAsync(string path, System.Action<Sprite> callback) {
			StartCoroutine(LoadAsyncRoutine(path, callback));
		}

		/// <summary>Texture2DのAbファイルを読み込む</summary>
		public IEnumerator LoadAsyncRoutine(string path, System.Action<Sprite> callback) {

			// A cached sprite is handed to the callback right away, before any yield.
			if (spriteDic.ContainsKey(path)) {
				callback(spriteDic[path]);
			} else {
				Texture2D texture = null;
				if (textureDic.ContainsKey(path)) {
					texture = textureDic[path];
				} else {
					using (var loader = new Lorroren.ResourceManager.TextureLoader(new string[] { path })) {
						yield return StartCoroutine(loader);
						var textures = loader.DetachContents();
						if (textures.ContainsKey(path)) {
							texture = textures[path];
						}
					}
				}
				// If no texture was found for the path, the callback is not called and nothing is
				// cached.
				if (texture != null) {
					// テクスチャ格納
					textureDic[path] = texture;
					// スプライトの作成
					Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
					// スプライト格納
					spriteDic[path] = sprite;
					callback(sprite);
				}
			}
		}

	}

}
