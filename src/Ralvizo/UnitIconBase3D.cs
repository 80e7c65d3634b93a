using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Ralvizo {
	/// <summary>
	/// ユニットアイコンを基に表示します。
	/// </summary>
	public class UnitIconBase3D : MonoBehaviour {

		/// <summary>
		/// LV値
		/// </summary>
		public Text textLv;
		/// <summary>
		/// ユニット名
		/// </summary>
		public Text textName;
		/// <summary>
		/// 属性アイコン
		/// </summary>
		public Image imageElementIcon;
		/// <summary>
		///   名前の背景画像
		/// </summary>
		public Image imageNameBg;
		/// <summary>
		///  モデルの背景画像
		/// </summary>
		public Image imageModelBg;
		/// <summary>
		/// モデルを配置する親オブジェクト
		/// </summary>
		public GameObject objModelBlock;
		/// <summary>
		///  選択時の背景
		/// </summary>
		public GameObject objBgOn;
		/// <summary>
		/// 非選択時の背景
		/// </summary>
		public GameObject objBgOff;
		/// <summary>
		/// 星のリスト
		/// </summary>
		public List<GameObject> objListStar;
		/// <summary>
		/// 属性ごとの名前背景スプライト
		/// </summary>
		public List<Sprite> spriteListNameBg;
		/// <summary>
		/// 属性ごとのモデル背景スプライト
		/// </summary>
		public List<Sprite> spriteListModelBg;
		
		/// <summary>
		/// UIを設定する
		/// </summary>
		/// <param name="strLv"> lv</param>
		/// <param name="strName">名前</param>
		/// <param name="iElement">属性</param>
		/// <param name="iStarNum">星の数</param>
		/// <param name="objModel">表示モデル</param>
		/// <param name="isActive">if set to <c>true</c> is active.</param>
		public void SetUI(string strLv, string strName, int iElement, int iStarNum, GameObject objModel,
			bool isActive)
		{
			// iElement starts at 1, so 1 picks index 0, and 0 or any value above the list size is
			// out of range.
			imageNameBg.sprite = spriteListNameBg[(iElement - 1)];
			imageModelBg.sprite = spriteListModelBg[(iElement - 1)];
			textLv.text = strLv;
			textName.text = strName;
			for (int i = 0, max = objListStar.Count; i < max; i++)
			{
				if (i < iStarNum)
				{
					objListStar[i].SetActive(true);
				}
				else
				{
					objListStar[i].SetActive(false);
				}
			}
			// モデルがあればPrefabを生成します
			if (objModel != null)
			{
				// A new model is added on each call with a model, and earlier models under
				// objModelBlock are removed.
				foreach (Transform transformOld in objModelBlock.transform)
				{
					if (transformOld.name == "ModelPrefab")
					{
						GameObject.Destroy(transformOld.gameObject);
					}
				}
				GameObject objModelBase = GameObject.Instantiate(objModel);
				objModelBase.name = "ModelPrefab";

				Transform transformModelBase = objModelBase.transform;
				transformModelBase.SetParent(objModelBlock.transform);
				transformModelBase.localPosition = Vector3.zero;
				transformModelBase.localScale = Vector3.one;
				// Resets the local transform so the model sits at the block's origin, at unit
				// scale and unrotated.
				transformModelBase.localEulerAngles = Vector3.zero;
			}
			SetUISelect(isActive);
		}

		/// <summary>
		/// アイコンの背景を切り替え
		/// </summary>
		/// <param name="isActive">アクティブ</param>
		public void SetUISelect(bool isActive)
		{
			objBgOff.SetActive(!isActive);
			objBgOn.SetActive(isActive);
		}
	}
}
