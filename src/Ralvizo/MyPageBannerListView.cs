using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.UI;
using Object=UnityEngine.Object;

#if VALBETEC
using ValbeTec;
#endif

namespace Ralvizo
{
	public class MyPageBannerListView: RalvizoSingletonMonoBehaviour<MyPageBannerListView>
	{
		public GameObject objBannerListPrefab;                // パネルのひな形
		public GameObject objGrid;                            // ↑が並ぶGridのゲームオブジェクト
		public CenterOnChild centerOnChild;                   // 「CenterOnChild」のスクリプトをアタッチする
		public GameObject objBannerListIcon;				  // パネルのひな型
		public GameObject objBannerListIconGrid;			  // ↑が並ぶGridのゲームオブジェクト
		public GameObject objArrowLeft;						  // 矢印　左
		public GameObject objArrowRight;					  // 矢印　右
		List<GameObject> objListBannerList;                   // パネルを保存するList。（消す時に必要になります）

		//パネルに持たせるデータ
		List<BannerMstRecord> bannerMstRecordList = new List<BannerMstRecord>();

		//バナー画像
		public IDictionary<string, Texture2D> IconTexture;

		public void Start()
		{
			centerOnChild.onFinished += OnScrollFinished;
		}

		//バナー一覧の表示
		public void ShowBannerList()
		{
			// バナーデータを取得
			bannerMstRecordList = GetBannerList();

			if (bannerMstRecordList.Count > 0)
			{
				StartCoroutine("GenerateViewSync",bannerMstRecordList);
			}


		}

		IEnumerator GenerateViewSync(List<BannerMstRecord> bannerMstRecordList = null){
			objListBannerList = new List<GameObject> ();
			yield return null;

			var imageFilePaths = new List<string>();
			bannerMstRecordList.ForEach(banner =>
				{
					if (!imageFilePaths.Contains(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strBannerImagePath + banner.bannerImage))
					{
						imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strBannerImagePath + banner.bannerImage);
					}
				});

			using (TextureLoader loader = new TextureLoader(imageFilePaths))
			{
				yield return StartCoroutine(loader);
				IconTexture = loader.DetachContents();
			}
			//Android=1,iPhone=2
			int dtype = 2;
			int index = 0;
			bannerMstRecordList.ForEach(banner =>
			{
					if(banner.osType == 0 || banner.osType == dtype) {

					// 大きい方のパネルを取得
					var obj = Object.Instantiate(objBannerListPrefab);

					Button button = obj.GetComponent<Button>();

					obj.name = "Banner"+banner.bannerMstId;
					obj.transform.SetParent(objGrid.transform, false);


					if (!String.IsNullOrEmpty(banner.jumpSceneName) && !String.IsNullOrEmpty(banner.jumpPageName))
					{
						//ボタンにイベント登録する
						button.onClick.AddListener(() =>
							{
								SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + banner.jumpSceneName , banner.jumpPageName, null, LoadingWindow.LoadEffectType.FullScreenLoading);
							});
					}


					//小さい方のパネルを取得
					var icon = Object.Instantiate(objBannerListIcon);
					icon.SetActive(true);
					icon.name = "icon"+banner.bannerMstId;
					var iconTrans = icon.transform;
					iconTrans.SetParent(objBannerListIconGrid.transform, false);

					//大きい方のパネルに小さい方のアイコンを持たせて取得できるようにしておく
					MyPageBannerPrefabView prefabView = obj.GetComponent<MyPageBannerPrefabView>();
					prefabView.SetSliderOnIcon(iconTrans.GetChild(0).gameObject);

					var tex = IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strBannerImagePath + banner.bannerImage];
					var sprite = Sprite.Create(tex,new Rect(0,0,tex.width,tex.height), Vector2.zero);

					prefabView.SetBannerUI(banner.bannerText,sprite);

					if (index == 0)
					{
						prefabView.IsSliderOnIcon(true);
					}
					else
					{
						prefabView.IsSliderOnIcon(false);
					}

					objListBannerList.Add(obj);
					index++;
					}
				});

			// 表示対象のバナーがなければ終了
			if (objListBannerList.Count == 0)
			{
				yield break;
			}

			// 中心のパネルを取得
			centerOnChild.targetObjTrans = objListBannerList[0].transform;
			//矢印の追加
			ChangeArrow();
			yield return null;
			// 中心のパネルにCenterOnChildを移動
			centerOnChild.Recenter();
		}

		private void switchLocal(String scene,String page)
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + scene , page, null, LoadingWindow.LoadEffectType.FullScreenLoading);
		}

		//Bannerのリストデータを取得
		public List<BannerMstRecord> GetBannerList()
		{
			BannerMstAccess bannerMstAccess = new BannerMstAccess();
			List<BannerMstRecord> bannerMstRecordList = bannerMstAccess.GetDataByDisplayType(BannerMstAccess.EnumBannerDisplayType.Home);

			return bannerMstRecordList;
		}

		//スクロール終了時にアイコンを切り替えるためのメソッド
		// スクロール終了時
		public void OnScrollFinished()
		{
#if VALBETEC
		ValbeTec.StaticUnityLoggerT<Debug>.Log("scroll end スクロール終わり　ステータス切り替え");

#endif 
			ChangeListIcon();
			ChangeArrow();
		}

		//矢印の切り替え
		public void ChangeArrow()
		{
			if (centerOnChild.targetObjTrans.gameObject == objListBannerList[0])
			{
				objArrowLeft.SetActive(false);
				objArrowRight.SetActive(true);
			}
			else if (centerOnChild.targetObjTrans.gameObject == objListBannerList[objListBannerList.Count-1])
			{
				objArrowLeft.SetActive(true);
				objArrowRight.SetActive(false);
			}
			else
			{
				objArrowLeft.SetActive(true);
				objArrowRight.SetActive(true);
			}

		}

		//リストのアイコン
		public void ChangeListIcon()
		{
			//スクロールしているパネルにはスライダーマークをつけて他にはつけない
			for (int i = 0, num = objListBannerList.Count; i < num; i++)
			{
				//スクロールしているパネルにだけのアイコンを操作する
				if (centerOnChild.targetObjTrans.gameObject == objListBannerList[i])
				{
					objListBannerList[i].GetComponent<MyPageBannerPrefabView>().IsSliderOnIcon(true);
				}
				else
				{
					objListBannerList[i].GetComponent<MyPageBannerPrefabView>().IsSliderOnIcon(false);
				}
			}
		}

		//矢印を押したときの挙動
		public void OnClickNext()
		{
			centerOnChild.Next();
			ChangeListIcon();
			ChangeArrow();
		}

		public void OnClickBack()
		{
			centerOnChild.Back();
			ChangeListIcon();
			ChangeArrow();
		}
	}
}
