/*
 * Gathers the data for the player-name panel and passes it to the PlayerNameView on the same
 * GameObject. The InitializePlayerName coroutine goes from the active deck to its main-deck entry,
 * then to that user unit and then to its unit master. It loads the icon texture when the master's
 * image path has not been requested before, then calls UpdatePlayerName. That method reads the
 * current user name and builds a UnitIconButtonModel for the view. It relies on userUnitDataRecord
 * and iconTexture, so InitializePlayerName must have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorroren.ResourceManager;

namespace Ralvizo
{
	/// <summary>
	/// プレイヤー名を管理するモデルクラス
	/// </summary>
	public class PlayerNameModel : MonoBehaviour {
		private IDictionary<string,Texture2D> iconTexture;							//!< アイコンテクスチャ情報
	
		/// <summary>
		/// Paths already requested by this instance. The Contains check means a path found here
		/// does not start another load, and iconTexture keeps its earlier contents.
		/// </summary>
		private List<string> imageFilePaths = new List<string>();					//!< アイコン画像パス
		UserDataAccess userDataAccess = new UserDataAccess();						//!< ユーザーデータアクセスクラス
		UnitMstAccess unitMstAccess = new UnitMstAccess();							//!< ユニットマスタアクセスクラス
		UserDataRecord userDataRecord;												//!< ユーザー情報
		UnitMstRecord unitMstRecord;												//!< ユニット情報
		UnitIconButtonModel unitIconButtonModel = new UnitIconButtonModel();		//!< ユニットアイコンボタンモデル
		UserUnitDataRecord userUnitDataRecord = new UserUnitDataRecord();			//!< ユーザーユニットデータ	
				
		/// <summary>
		/// プレイヤー名の初期化
		/// </summary>
		public IEnumerator InitializePlayerName() {

			//精鋭デッキトップ選出
			var unitDeckActiveAccess = new UnitDeckActiveAccess ();
			var unitDeckActiveRecord = unitDeckActiveAccess.GetUnitDeckData();	//精鋭デッキ情報を取得

			UnitDeckMainDataAccess unitDeckMainDataAccess = new UnitDeckMainDataAccess();
			var unitDeckMainDataRecord = unitDeckMainDataAccess.GetUnitDeckMainDataByDeckNo(unitDeckActiveRecord.deckNo);
			UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
			userUnitDataRecord = userUnitDataAccess.GetUserUnitData(unitDeckMainDataRecord.userUnitDataId);
			
			// ユニットマスタアクセスクラスを使ってユニットのレア度、レベルを取得
			unitMstRecord = unitMstAccess.GetDataByUnitMstId(userUnitDataRecord.unitMstId);

			// テクスチャの生成が終わっていないものがあれば読み込み開始
			if(imageFilePaths.Contains(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstRecord.image + ".png") == false){
				imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstRecord.image + ".png");

				// The loader is run as a nested coroutine, so execution resumes only after it
				// finishes. iconTexture is then replaced by the loader's detached contents before
				// the using block disposes the loader.
				using (var loader = new TextureLoader(imageFilePaths)) {
					yield return StartCoroutine(loader);
					iconTexture = loader.DetachContents();
				}
			}
			UpdatePlayerName();
			yield return null;
		}

		/// <summary>
		/// プレイヤー名の更新
		/// </summary>
		public void UpdatePlayerName() {
			userDataRecord = userDataAccess.GetUserData();
			unitIconButtonModel.Initialize(userUnitDataRecord.userUnitDataId);
			GetComponent<PlayerNameView>().SetUI(userDataRecord.name, unitIconButtonModel, iconTexture);
		}
	}
}
