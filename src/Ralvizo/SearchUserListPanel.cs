/*
 * Builds a list of user panels from a keyword search and fills in each panel's unit icon.
 * OnClickSearch clears the old panels and passes the input text to the overridable SearchUsers. A
 * non-empty result starts MakeListSync, which creates one panel per user through CreateUserPanel,
 * then loads textures per unit master record and updates the matching panels one frame at a time.
 * Every created panel is kept in userPanelList, so OnDisable and the next search can destroy them.
 * Subclasses supply the search and the per-panel binding through the virtual hooks.
 */
namespace Ralvizo
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UnityEngine.UI;

	public class SearchUserListPanel : MonoBehaviour
	{
		public GameObject objListPrefab;
		public GameObject objGrid;
		public GameObject textNoUser;

		/// <summary>
		/// Holds every panel CreateUserPanel instantiated; it is emptied only after its panels are
		/// destroyed.
		/// </summary>
		protected List<GameObject> userPanelList = new List<GameObject>();

		public GameObject searchLoading;
		public InputField inputFieldSearch;
		public PagerUtility pagerUtility;

		private UnitMstAccess unitMstAccess = new UnitMstAccess();

		protected bool isInviteMode;

		//何人アイコンを取得しているかの現在数
		private int userDataCount;

		/// <summary>
		/// CreateUserPanel indexes this directly, so each user's unit image must already have an
		/// entry before panels are built, or the lookup throws.
		/// </summary>
		public IDictionary<string, Texture2D> IconTexture;

		protected virtual void BindData(GameObject obj, ChatUser user, UnitIcon.UnitIconData data)
		{
		}

		protected virtual void SearchUsers(string keyword, System.Action<List<ChatUser>> callback)
		{
		}

		// 戻る・別バトル申請で表示していたものを消す
		void OnDisable()
		{
			userPanelList.ForEach(obj => { Destroy(obj.gameObject); });
			userPanelList.Clear();
			inputFieldSearch.text = string.Empty;
		}

		/// <summary>
		/// Creates and parents one panel, registers it in userPanelList, then builds icon data from
		/// the unit master record and the preloaded texture.
		/// </summary>
		public GameObject CreateUserPanel(ChatUser user)
		{
			// UIをリスト分作成する
			GameObject goListPrefab = Instantiate(objListPrefab);
			Transform goTransform = goListPrefab.transform;
			// Passing false keeps the prefab's local layout instead of its world position under
			// the grid.
			goTransform.SetParent(objGrid.transform, false);
			goListPrefab.name = "ListPrefab";
			userPanelList.Add(goListPrefab);

			// 遠征可能ユーザ情報
			UnitMstRecord rec = unitMstAccess.GetDataByUnitMstId(user.unitMstId);

			// The key is the unit icon path, then the image name, then ".png"; for image "a" it
			// ends in "a.png".
			Texture2D texture = IconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + rec.image + ".png"];
			UnitIcon.UnitIconData unitIcon = new UnitIcon.UnitIconData();
			unitIcon.iLv = user.unitLevel;
			unitIcon.iStar = rec.rarity;
			unitIcon.iStarMax = rec.maxRarity;
			unitIcon.iElement = rec.element;
			// The sprite covers the whole texture, with its pivot at the bottom-left corner.
			unitIcon.spriteUnit = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

			BindData(goListPrefab, user, unitIcon);

			return goListPrefab;
		}

		public IEnumerator MakeListSync(List<ChatUser> users)
		{
			// ToList forces every panel to be created now, before the first yield, so the grid
			// fills at once.
			List<ChatPopupUserListPrefab> userprefabs
				= users
					.Select(user => CreateUserPanel(user))
					.Select(obj => obj.GetComponent<ChatPopupUserListPrefab>())
					.ToList();

			var guids = users.Select(v => v.leaderGuid).ToList();

			var unitMsts = users.Select(v => v.unitMstId);
			List<UnitMstRecord> unitmstrecs = unitMstAccess.GetDataByUnitMstIds(unitMsts.ToList());
			// Waits one frame after building the panels before texture loading starts.
			yield return 0;

			foreach (UnitMstRecord rec in unitmstrecs)
			{
				// The using block disposes each loader after its record, even though the loop
				// yields inside it.
				using (Lorroren.ResourceManager.TextureLoader _textureLoader = new Lorroren.ResourceManager.TextureLoader())
				{
					// Waits for the loader's coroutine to finish before its error flag is read.
					yield return StartCoroutine(_textureLoader.LoadUnitSmallWithGuid(rec.image, guids));

					if (!_textureLoader.error)
					{
						bool isNotFound = unitmstrecs.Where(r => r.image == rec.image).Any();
						if (isNotFound)
						{
							// Panels are matched by unit master id, so several users sharing a
							// unit are all updated.
							var matched = userprefabs.Where(list => list.MstId == rec.id);

							foreach (var userobj in matched)
							{
								var guid = users.Where(user => user.leaderGuid == userobj.Guid).Select(v => v.leaderGuid).First();
								//ユーザーにしか登録していないから、ペットしか取得できない
								var unitData = DataMng.Instance().GetPetStatusWithOutParam(guid);
								if (unitData != null)
								{
									UnitIcon.UnitIconData unitIcon = UnitIcon.CreateUnitIconData(unitData);
									if (userobj != null)
									{
										userobj.unitIcon.SetupUnitIcon(unitIcon);
									}
								}
								// Yields after each panel to spread icon setup over frames.
								yield return 0;
							}

						}
						else
						{
							foreach (var v in guids)
							{
								var user = users.Where(val => val.leaderGuid == v);
								var data = new UnitIcon.UnitIconData
								{
									iElement = rec.element,
									iLv = user.First().unitLevel,
									iStar = rec.rarity,
									iStarMax = rec.maxRarity,
									spriteUnit = _textureLoader.texture
								};

								if (userprefabs.Where(prefab => prefab.Guid == v) != null)
								{
									userprefabs.Where(prefab => prefab.Guid == v).ToList().ForEach(prefab =>
									{
										prefab.unitIcon.SetupUnitIcon(data);
										prefab.unitIcon.ShowUnitLevel(true);
										// Records with a negative id show no rarity stars.
										if (rec.id < 0)
										{
											prefab.unitIcon.ShowUnitStar(false);
										}
									});

								}
								yield return 0;
							}
						}
					}
					else
					{
						// When loading fails, every panel built by this call is destroyed.
						userprefabs.ForEach(userobj =>
						{
							Destroy(userobj.gameObject);
						});
					}
				}
			}
		}

		public void MakeList(List<SearchUserDataRecord> recs)
		{
			// Converts search records to ChatUser before the coroutine starts.
			StartCoroutine(MakeListSync(recs.Select(rec => ChatUser.FromSearchUser(rec)).ToList()));
		}

		public void SetListMode(bool isInvite)
		{
			// Switching mode clears the search box; isInviteMode is left for subclasses to read.
			inputFieldSearch.text = string.Empty;
			isInviteMode = isInvite;
		}

		public void OnClickSearch()
		{
			searchLoading.SetActive(true);
			textNoUser.SetActive(false);
			// Old panels are removed first so new results don't pile onto old ones.
			userPanelList.ForEach(obj => Destroy(obj));
			userPanelList.Clear();
			// A null or empty result shows the no-user text; the loading indicator is hidden in
			// both branches.
			SearchUsers(inputFieldSearch.text, users =>
			{
				if (users != null && users.Count > 0)
				{
					searchLoading.SetActive(false);
					StartCoroutine(MakeListSync(users));
				}
				else
				{
					searchLoading.SetActive(false);
					textNoUser.SetActive(true);
				}
			});
		}

		public void PagerInitialize()
		{
			// The pager is reset to page 1 before it is initialized with the count.
			pagerUtility.SetCurrentPage(1);
			pagerUtility.Initialize(userDataCount, true);
			// Both arrow buttons route to RefreshList with the page's first index and item count.
			pagerUtility.OnLeftButtonClickedEvent += this.OnClickPreviousPageButton;
			pagerUtility.OnRightButtonClickedEvent += this.OnClickNextPageButton;
		}

		public void OnClickNextPageButton(int firstIndex, int listNum)
		{
			RefreshList(firstIndex, listNum);
		}

		public void OnClickPreviousPageButton(int firstIndex, int listNum)
		{
			RefreshList(firstIndex, listNum);
		}

		public void RefreshList(int firstIndex, int listNum)
		{
		}
	}
}
