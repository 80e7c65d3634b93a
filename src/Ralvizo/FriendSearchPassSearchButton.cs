/*
 * Looks up a user by a five-digit pass number and opens a confirmation popup that shows that user.
 * OnClick sends the number to the server. On a positive result it starts GeneratePopupViewSync,
 * which loads the user's unit icon texture and colosseum class sprite and fills the confirm popup.
 * It also stores the user id and the typed number on the popup for the later accept step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren.ResourceManager;
using Ralvizo;

namespace Ralvizo {
public class FriendSearchPassSearchButton : MonoBehaviour {
	public PopupButton        	popupSuccess;
	public PopupButton        	popupMIss;
	public UnityEngine.UI.Text 	passNumber;
	public IDictionary <string, Texture2D>	UnitIconTexture;

	private FriendLogic _cFriendLogic;
	private FriendLogic cFriendLogic
	{
		get
		{
			if (this._cFriendLogic == null)
			{
				this._cFriendLogic = new FriendLogic();
			}
			return this._cFriendLogic;
		}
	}
	/// <summary>
	/// The input must be exactly this many characters long; the check is on the text length, not on
	/// the parsed value.
	/// </summary>
	private const int NUMBER_MAX_LENGTH = 5;

    private UnitMstAccess unitMstAccess = new UnitMstAccess();

	public void OnClick () {
		RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);
		var inputNumber = this.passNumber.text;
		// Any other length only clears the loading overlay and sends no request. A five-character
		// string that is not an integer makes int.Parse throw.
		if (inputNumber.Length == FriendSearchPassSearchButton.NUMBER_MAX_LENGTH)
		{
			var req = new FriendPassNumberInputReq ();
			req.passNumber = int.Parse (inputNumber);
			Action<FriendPassNumberInputRes> onSuccess = (res) =>
			{
				RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                if (res.result)
				{
					// Runs as a coroutine because the textures and the class sprite load
					// asynchronously.
					StartCoroutine(this.GeneratePopupViewSync(inputNumber, res.userDataRecord, res.userUnitDataRecord, res.colosseumClassMstId ));
				}
				else
				{
                    popupSuccess.ErrorPopupOpen(res.message, "エラー");
				}
			};
			Action<AppResErrorContainer> onError = (error) =>
			{
				RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
			};

			FriendService.InputPassNumber (req, onSuccess, onError);
		}
		else
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
		}
    }

    /// <summary>
    /// ポップアップビュー生成
    /// </summary>
    /// <param name="inputNumber"></param>
    /// <param name="userDataRecord"></param>
    /// <param name="userUnitDataRecord"></param>
    /// <returns></returns>
    private IEnumerator GeneratePopupViewSync(string inputNumber, UserDataRecord userDataRecord, UserUnitDataRecord userUnitDataRecord, int colosseumClassMstId) {

        var unitMstRecord = this.unitMstAccess.GetDataByUnitMstId(userUnitDataRecord.unitMstId);
        var imageFilePaths = new List<string>();
        // A single path made of the icon folder, the unit's image name and .png; the same string
        // is the key read back below.
        imageFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstRecord.image + ".png");

        using (var loader = new TextureLoader(imageFilePaths))
        {
            yield return this.StartCoroutine(loader);
            // The loaded textures are kept in UnitIconTexture and read back by path just below.
            this.UnitIconTexture = loader.DetachContents();
        }

        var texture = this.UnitIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstRecord.image + ".png"];
        // The sprite spans the whole texture, with its pivot at the bottom-left corner.
        var spriteUnitIcon = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height), Vector2.zero);

		// The class sprite is fetched from the server only when the loader has none for this id;
		// it is then read again.
		if(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(colosseumClassMstId) == null){
			yield return this.StartCoroutine(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.
				LoadColosseumClassSpriteFromServer(colosseumClassMstId));
		}
			
		Sprite colosseumClass = RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(colosseumClassMstId);
		
		var data = new UnitIcon.UnitIconData();
        data.iLv = userUnitDataRecord.unitLevel;
        data.iStar = unitMstRecord.rarity;
        data.iStarMax = unitMstRecord.maxRarity;
        data.iElement = unitMstRecord.element;
		data.spriteUnit = spriteUnitIcon;

        // ポップアップ表示
        var popupEntryConfirm = this.popupSuccess.objPopupInner.GetComponent<FriendSearchPopupEntryConfirm> ();
		cFriendLogic.SetUserDetailUI(popupEntryConfirm.popupUserDetail, userDataRecord, userUnitDataRecord, data, colosseumClass);
		popupEntryConfirm.popupUserDetail.UserId = userDataRecord.userId;
		// FriendSearchPopupEntryConfirm sends this number again when the user accepts.
		popupEntryConfirm.inputNumber = inputNumber;
		this.popupSuccess.PopupOpen();
		yield return null;
	}
}
}
