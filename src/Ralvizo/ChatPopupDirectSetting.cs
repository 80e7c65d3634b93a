/*
 * Drives the settings panel of a one-to-one chat room. SetUI(rd) copies the room's protect flag
 * into the favorite images and the lock toggle. The two-argument SetUI also shows either the
 * partner's panel or a no-data text. The partner panel is filled by the MakePopupSync coroutine,
 * which loads each unit icon once into a shared texture cache, makes sure the colosseum class
 * sprite is available and then builds the icon data. The button handlers call InGameChat to
 * unregister or protect the room, and the protect callback runs SetUI again with the returned
 * record.
 */
using Lorroren.ResourceManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupDirectSetting : MonoBehaviour
    {
        public Image ImageFavorite;

        public Image ImageNotFavorite;

        public Toggle ToggleLock;

        public GameObject objGrid;

        public GameObject userPanelPrefab;

        public GameObject noDataText;
        public float fScrollHeightMax;

        /// <summary>
        /// Set to true only while SetUI assigns ToggleLock.isOn, so OnClickFavorite ignores any
        /// call made during that assignment.
        /// </summary>
        private bool forbidchange;

        private ChatRoomDataRecord roomData;

        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        /// <summary>
        /// Every icon path ever requested, added before loading, so the same path is never queued
        /// twice.
        /// </summary>
        private List<string> imageFilePaths = new List<string>();

        private float fScrollHeight;

        /// <summary>
        /// The single partner panel, created on first use and then only shown or hidden.
        /// </summary>
        private GameObject objUser;

        /// <summary>
        /// Cache of loaded icon textures keyed by full path; stays null until the first load
        /// finishes.
        /// </summary>
        private IDictionary<string, Texture2D> IconTexture;


        private void Start()
        {
            InitData();
        }

        private void InitData()
        {
        }

        /// <summary>
        /// Room state is applied first, and a null room stops here before the partner area is
        /// touched.
        /// </summary>
        public void SetUI(ChatRoomDataRecord rd, ChatUser targetUser)
        {
            SetUI(rd);
            if (roomData == null) return;

            if (targetUser != null)
            {
                noDataText.SetActive(false);
                if (!objUser)
                {
                    // The local position and scale are reset after reparenting so the instance
                    // sits at the grid origin at unit scale.
                    objUser = Instantiate(userPanelPrefab);
                    objUser.transform.SetParent(objGrid.transform);
                    objUser.transform.localPosition = Vector3.zero;
                    objUser.transform.localScale = Vector3.one;
                }
                objUser.SetActive(true);

                // The coroutine runs on a component of a new GameObject named after this one, not
                // on this object, but it still reads and writes this instance's caches.
                var fakeObject = new GameObject();
                fakeObject.name = gameObject.name;
                var fakeComponent = fakeObject.AddComponent<ChatPopupDirectSetting>();
                fakeComponent.StartCoroutine(MakePopupSync(objUser, targetUser, fakeComponent));
            }
            else
            {
                if (objUser) objUser.SetActive(false);
                noDataText.SetActive(true);
            }
        }

        /// <summary>
        /// If two calls use the same unit image, the first one loads the texture and the second
        /// skips loading and goes straight to the dictionary lookup.
        /// </summary>
        private IEnumerator MakePopupSync(GameObject objUser, ChatUser user, ChatPopupDirectSetting component)
        {
            var unitMstRecord = unitMstAccess.GetDataByUnitMstId(user.unitMstId);

            var newImageFilePaths = new List<string>();
            if (!imageFilePaths.Contains(ViewElementEintity.Instance.strUnitIconImagePath + unitMstRecord.image + ".png"))
            {
                this.imageFilePaths.Add(ViewElementEintity.Instance.strUnitIconImagePath + unitMstRecord.image + ".png");
                newImageFilePaths.Add(ViewElementEintity.Instance.strUnitIconImagePath + unitMstRecord.image + ".png");
            }
            if (newImageFilePaths.Count() > 0)
            {
                IDictionary<string, Texture2D> newIconTexture;
                using (var loader = new TextureLoader(newImageFilePaths))
                {
                    // The loader runs as a nested coroutine. DetachContents takes its textures
                    // before the using block disposes the loader.
                    yield return component.StartCoroutine(loader);
                    newIconTexture = loader.DetachContents();
                }
                // The first load adopts the returned dictionary, and later loads add their
                // entries, whose keys have already passed the imageFilePaths filter.
                if (IconTexture == null)
                {
                    IconTexture = newIconTexture;
                }
                else
                {
                    // merge
                    foreach (var unit in newIconTexture)
                    {
                        this.IconTexture.Add(unit.Key, unit.Value);
                    }
                }
            }
            // The class sprite is fetched from the server only when the loader has none for this
            // id.
            if (ColosseumIconLoader.Instance.GetColosseumClassSprite(user.colosseumClassMstId) == null)
                yield return component.StartCoroutine(ColosseumIconLoader.Instance.LoadColosseumClassSpriteFromServer(user.colosseumClassMstId));

            // The key is built from the same path string that was used when loading, so the lookup
            // matches the cached entry.
            var texture = IconTexture[ViewElementEintity.Instance.strUnitIconImagePath + unitMstRecord.image + ".png"];

            var data = new UnitIcon.UnitIconData();
            data.iLv = user.unitLevel;
            data.iStar = unitMstRecord.rarity;
            data.iStarMax = unitMstRecord.maxRarity;
            data.iElement = unitMstRecord.element;
            // The sprite spans the whole texture, with its pivot at the bottom-left corner.
            data.spriteUnit = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

            objUser.GetComponent<ChatPopupUserListPrefab>().InitData(user, data);
            yield return null;
        }

        /// <summary>
        /// A null record is stored and leaves the images and the toggle as they were.
        /// </summary>
        public void SetUI(ChatRoomDataRecord rd)
        {
            roomData = rd;
            if (roomData != null)
            {
                // Any nonzero protect value counts as favorite and locked.
                ImageFavorite.gameObject.SetActive(roomData.protect != 0);
                ImageNotFavorite.gameObject.SetActive(roomData.protect == 0);

                forbidchange = true;
                ToggleLock.isOn = roomData.protect != 0;
                forbidchange = false;
            }
        }

        public void OnClickRemoveRoom()
        {
            // The chat room is closed only in the callback, after the unregister call completes.
            InGameChat.Instance.UnregisterRoom(() =>
            {
                ChatBlockManager.Instance.CloseChatRoom();
            });
        }

        public void OnClickFavorite()
        {
            if (forbidchange) return;
            // The returned record refreshes this popup, the comment title and the current room
            // view.
            InGameChat.Instance.ProtectRoom((rd) =>
            {
                SetUI(rd);
                ChatBlockManager.Instance.SetActiveChatCommentTitle(rd);
				ChatBlockManager.Instance.CurrentRoom.SetUI(rd);
            });
        }
    }
}
