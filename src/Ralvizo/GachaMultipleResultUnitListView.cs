/*
 * Fills the multi-draw gacha result screen. GachaResult clears the result grid and starts an
 * asynchronous load of every result icon. It then shows the one button group that matches the
 * draw's gachaType, with its costs, the held-amount area and any bonus items. The per-type display
 * methods store, in private flags, whether each single and multiple draw can be paid for, together
 * with the user-unit-limit flag and, for tickets, the matching ticket info. The public OpenPopUp
 * handlers read those flags later to choose which gachaMultipleResultController popup opens, so a
 * result must be displayed before they run. Tapping a result icon loads that unit's detail popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using Lorroren.Localize;
using UnityEngine;
using UnityEngine.UI;
using Lorroren.ResourceManager;

namespace Ralvizo
{
    /// <summary>
    /// UIガチャ結果マルチ画面コントローラ
    /// </summary>
    public class GachaMultipleResultUnitListView : BaseGachaView
    {
        /// <summary>
        /// SpecialSummons
        /// </summary>
        [Serializable] public class SpecialSummonsButton {
            public GameObject obj;

            /// <summary>
            /// diamond
            /// </summary>
            [Serializable] public class DiamondSingle {
                public GameObject button;
                public Text textNum;
            }
            public DiamondSingle SingleButton;

            /// <summary>
            /// multiple
            /// </summary>
            [Serializable] public class DiamondMultiple {
                public GameObject button;
                public Text textNum;
            }
            public DiamondMultiple MultipleButton;
        }

        /// <summary>
        /// DiamondSummons
        /// </summary>
        [Serializable] public class DiamondSummonsButton {
            public GameObject obj;

            /// <summary>
            /// diamond
            /// </summary>
            [Serializable] public class DiamondSingle {
                public GameObject button;
                public Text textNum;
            }
            public DiamondSingle SingleButton;

            /// <summary>
            /// multiple
            /// </summary>
            [Serializable] public class DiamondMultiple {
                public GameObject button;
                public Text textNum;
            }
            public DiamondMultiple MultipleButton;
        }
        /// <summary>
        /// Only one of the four button groups is visible at a time, and buttonSetActive chooses it.
        /// The special and diamond groups hold just a cost label per button. The ticket and medal
        /// groups also expose the images that are handed to SetBlackOutButton.
        /// </summary>
        public SpecialSummonsButton SpecailGachaButton;
        public DiamondSummonsButton DiamondGachaButton;
        /// <summary>
        /// TicketSummons
        /// </summary>
        [Serializable] public class TicketSummonsButton {
            public GameObject obj;

            /// <summary>
            /// diamond
            /// </summary>
            [Serializable] public class DiamondSingle {
                public GameObject button;
                public Image imageGachaText;
                public Image imageIcon;
                public Text textNum;
            }
            public DiamondSingle SingleButton;

            /// <summary>
            /// multiple
            /// </summary>
            [Serializable] public class DiamondMultiple {
                public GameObject button;
                public Image imageGachaText;
                public Image imageIcon;
                public Text textNum;
            }
            public DiamondMultiple MultipleButton;
        }
        public TicketSummonsButton TicketGachaButton;
        /// <summary>
        /// Ticket entry whose scheduleId matched the last ticket draw. It is set in
        /// ticketResultDisplay and handed on by the ticket popup handlers, so it stays null until a
        /// ticket result has been shown.
        /// </summary>
        private GachaTicketInfo ticketInfoModel;

        /// <summary>
        /// MedalSummons
        /// </summary>
        [Serializable] public class MedalSummonsButton {
            public GameObject obj;

            /// <summary>
            /// diamond
            /// </summary>
            [Serializable] public class DiamondSingle {
                public GameObject button;
                public Image imageGachaText;
                public Image imageIcon;
                public Text textNum;
            }
            public DiamondSingle SingleButton;

            /// <summary>
            /// multiple
            /// </summary>
            [Serializable] public class DiamondMultiple {
                public GameObject button;
                public Image imageGachaText;
                public Image imageIcon;
                public Text textNum;
            }
            public DiamondMultiple MultipleButton;
        }
        public MedalSummonsButton MedalGachaButton;
        /// <summary>
        /// Affordability flags, all starting true. Within this class the button-control methods
        /// only ever set them to false. Special and diamond draws share the two diamond flags, and
        /// the popup handlers read all six.
        /// </summary>
        public bool isMultiMedal = true;
        public bool isSingleMedal = true;
        private bool isSingleDiamond = true;
        private bool isMultiDiamond = true;
        private bool isSingleTicket = true;
        private bool isMultiTicket = true;

        /// <summary>
        /// 所持中エリア
        /// </summary>
        [Serializable] public class PossessionAreaContents {
            public Text textItemName;
            public Image imageItemIcon;
            public Text textItemNum;
        }
        /// <summary>
        /// Shared by every gacha type; setPossessionArea overwrites its label, number and sprite on
        /// each displayed result.
        /// </summary>
        public PossessionAreaContents PossessionArea;

        /// <summary>
        /// おまけエリア
        /// </summary>
        [Serializable] public class OmakeContents {
            public GameObject objOmake;
            public GameObject objGrid;
            public GameObject objOmakeItemBase;
        }
        /// <summary>
        /// objOmakeItemBase is the template cloned for each bonus item and lives inside objGrid
        /// itself, which is why the clearing loop in CreateOmakeObject skips it.
        /// </summary>
        public OmakeContents Omake;

        /// <summary>
        /// Instantiated once per result record in LoadUniItemIcontSync. It must carry
        /// GachaMultipleResultUnitPrefabView, and that view needs GachaResultUnitIconView on the
        /// same object.
        /// </summary>
        public GameObject objResultUnitBasePrefab;

        public GameObject objResultItemBasePrefab;

        public GameObject objOmakePrefab;

        /// <summary>
        /// Parent of the result items; createGachaResultList empties it before each new result is
        /// built.
        /// </summary>
        public GameObject objGrid;

        /// <summary>
        /// Read by fixed index: 0 for the diamond icon (special and diamond draws), 1 for tickets
        /// and 2 for medals, so the list needs at least three sprites.
        /// </summary>
        public List<Sprite> spriteListUseItemIcon;
        /// <summary>
        /// Copied from the last result. When true, every popup handler opens the unit-over popup
        /// instead of a draw popup.
        /// </summary>
        private bool isUserUnitLimit;

        /// <summary>
        /// Set to resData.gachaType at the end of each displayed result, even when that code
        /// matches none of the four known types.
        /// </summary>
        public int GachaType { get; set; }

        /// <summary>
        /// ガチャ結果を表示します
        /// </summary>
        /// <returns>The result.</returns>
        /// <param name="resData">Res data.</param>
        /// <param name="modelData">Model data.</param>
        public IEnumerator GachaResult( GachaExecRes resData, GachaModel modelData ) {

            // The icon loading started inside is not awaited. It runs as its own coroutine, so
            // GachaResult can finish while result items are still missing.
            createGachaResultList( resData );

            // The buttons, held amount and flags are set in the same call, before any result icon
            // has appeared.
            gachaResultDisplay( resData, modelData );

            yield return 0;
        }
        /// <summary>
        /// ガチャの種類別で結果を表示
        /// </summary>
        /// <param name="resData">Res data.</param>
        /// <param name="modelData">Model data.</param>
        private void gachaResultDisplay( GachaExecRes resData , GachaModel modelData ) {
            // Codes other than these four leave every button group, label and flag as it was; only
            // the unit limit and GachaType below are updated.
            if( resData.gachaType == GachaCode.SpecialType ) {
                specialResultDisplay( resData, modelData );
            } else if( resData.gachaType == GachaCode.DiamondType ) {
                diamondResultDisplay( resData, modelData );
            } else if( resData.gachaType == GachaCode.MedalType ) {
                medalResultDisplay( resData, modelData );
            } else if( resData.gachaType == GachaCode.TicketType ) {
                ticketResultDisplay( resData, modelData );
            }

            setUserUnitLimit( resData );

            GachaType = resData.gachaType;
        }

        /// <summary>
        /// 特別召喚の表示
        /// </summary>
        /// <param name="resData">Res data.</param>
        /// <param name="modelData">Model data.</param>
        private void specialResultDisplay( GachaExecRes resData , GachaModel modelData ) {

            // Each display method shows exactly its own group and hides the other three.
            buttonSetActive( true, false, false, false );

            // Special draws show the bonus list configured for the multiple draw. An empty list
            // hides the bonus area instead.
            showOmake( modelData.ServerGachaData.gachaTopSpecialInfo.multipleOmake );

            SpecailGachaButton.SingleButton.textNum.text = modelData.ServerGachaData.gachaTopSpecialInfo.singleStoneNum.ToString();
            SpecailGachaButton.MultipleButton.textNum.text = modelData.ServerGachaData.gachaTopSpecialInfo.multipleStoneNum.ToString();

            // The first argument is a key that setPossessionArea passes to T.Get().GetString, not
            // the text shown as is.
            setPossessionArea( "所持 ダイヤ", modelData.ServerGachaData.gachaTopSpecialInfo.hasNum.ToString(), spriteListUseItemIcon[ 0 ] );
            // Runs after the labels are set, so the flags are computed from the same costs the
            // buttons display.
            buttonSpecialControll( modelData );
        }
        /// <summary>
        /// 特別召喚ボタンのコントロール
        /// </summary>
        /// <param name="modelData">Model data.</param>
        private void buttonSpecialControll( GachaModel modelData ) {
            // Only the flags change here, and no button is blacked out. Example: if IsCanNotDraw
            // is true for the multiple cost but false for the single cost, only isMultiDiamond is
            // cleared, and the multiple button later opens the diamond purchase popup.
            if( IsCanNotDraw( modelData.ServerGachaData.gachaTopSpecialInfo.singleStoneNum, modelData.ServerGachaData.gachaTopSpecialInfo.hasNum ) ) {
                isSingleDiamond = false;
            }

            if( IsCanNotDraw( modelData.ServerGachaData.gachaTopSpecialInfo.multipleStoneNum, modelData.ServerGachaData.gachaTopSpecialInfo.hasNum ) ) {
                isMultiDiamond = false;
            }
        }
        /// <summary>
        /// ダイヤ召喚の表示
        /// </summary>
        /// <param name="resData">Res data.</param>
        /// <param name="modelData">Model data.</param>
        private void diamondResultDisplay( GachaExecRes resData , GachaModel modelData ) {

            buttonSetActive( false, true, false, false );

            // Uses the diamond info's own multipleOmake list, not the special one.
            showOmake( modelData.ServerGachaData.gachaTopDiamondInfo.multipleOmake );

            DiamondGachaButton.SingleButton.textNum.text = modelData.ServerGachaData.gachaTopDiamondInfo.singleStoneNum.ToString();
            DiamondGachaButton.MultipleButton.textNum.text = modelData.ServerGachaData.gachaTopDiamondInfo.multipleStoneNum.ToString();

            setPossessionArea( "所持 ダイヤ", modelData.ServerGachaData.gachaTopDiamondInfo.hasNum.ToString(), spriteListUseItemIcon[ 0 ] );
            buttonDiamondControll( modelData );
        }
        /// <summary>
        /// ダイヤ召喚ボタンのコントロール
        /// </summary>
        /// <param name="modelData">Model data.</param>
        private void buttonDiamondControll( GachaModel modelData ) {
            // Writes the same two flags as buttonSpecialControll, so special and diamond results
            // both feed isSingleDiamond and isMultiDiamond.
            if( IsCanNotDraw( modelData.ServerGachaData.gachaTopDiamondInfo.singleStoneNum, modelData.ServerGachaData.gachaTopDiamondInfo.hasNum ) ) {
                isSingleDiamond = false;
            }

            if( IsCanNotDraw( modelData.ServerGachaData.gachaTopDiamondInfo.multipleStoneNum, modelData.ServerGachaData.gachaTopDiamondInfo.hasNum ) ) {
                isMultiDiamond = false;
            }
        }

        /// <summary>
        /// メダル召喚の表示
        /// </summary>
        /// <param name="resData">Res data.</param>
        /// <param name="modelData">Model data.</param>
        private void medalResultDisplay( GachaExecRes resData , GachaModel modelData ) {
            buttonSetActive( false ,false, true, false);

            // Medal and ticket results have no bonus list. An empty array is passed, so the bonus
            // area is always hidden for them.
            showOmake( empty<MultipleOmakeList>());

            // Medal draws use sprite index 2 for the held-amount icon.
            setPossessionArea( "所持 メダル", modelData.ServerGachaData.gachaMedalInfo.hasNum.ToString(), spriteListUseItemIcon[ 2 ] );

            MedalGachaButton.SingleButton.textNum.text = modelData.ServerGachaData.gachaMedalInfo.singleStoneNum.ToString();
            MedalGachaButton.MultipleButton.textNum.text = modelData.ServerGachaData.gachaMedalInfo.multipleStoneNum.ToString();
            buttonMedalControll( modelData );
        }
        /// <summary>
        /// メダル召喚ボタンのコントロール
        /// </summary>
        /// <param name="modelData">Model data.</param>
        private void buttonMedalControll(GachaModel modelData) {
            // An unaffordable medal draw greys its button through SetBlackOutButton and clears its
            // flag. After that, its popup handler does nothing on tap.
            if( IsCanNotDraw( modelData.ServerGachaData.gachaMedalInfo.singleStoneNum, modelData.ServerGachaData.gachaMedalInfo.hasNum ) ) {
                SetBlackOutButton(
                    MedalGachaButton.SingleButton.button,
                    MedalGachaButton.SingleButton.imageGachaText,
                    MedalGachaButton.SingleButton.imageIcon,
                    MedalGachaButton.SingleButton.textNum
                    );
                isSingleMedal = false;
            }

            if( IsCanNotDraw( modelData.ServerGachaData.gachaMedalInfo.multipleStoneNum, modelData.ServerGachaData.gachaMedalInfo.hasNum ) ) {
                SetBlackOutButton(
                    MedalGachaButton.MultipleButton.button,
                    MedalGachaButton.MultipleButton.imageGachaText,
                    MedalGachaButton.MultipleButton.imageIcon,
                    MedalGachaButton.MultipleButton.textNum
                    );
                isMultiMedal = false;
            }
        }
        /// <summary>
        /// チケット召喚の表示
        /// </summary>
        /// <param name="resData">Res data.</param>
        /// <param name="modelData">Model data.</param>
        private void ticketResultDisplay( GachaExecRes resData , GachaModel modelData ) {
            buttonSetActive( false, false, false, true );

            showOmake( empty<MultipleOmakeList>() );

            // Picks the ticket entry for the schedule just drawn, using the first one if several
            // match. The next lines read its fields directly, so an entry with this scheduleId
            // must exist.
            ticketInfoModel = modelData.ServerGachaData.gachaTicketInfo.FirstOrDefault( x => x.scheduleId == resData.scheduleId );

            // Ticket counts get a counter suffix appended to the number; for example, a cost of 10
            // is shown as "10枚".
            TicketGachaButton.SingleButton.textNum.text = ticketInfoModel.singleStoneNum + "枚";
            TicketGachaButton.MultipleButton.textNum.text = ticketInfoModel.multipleStoneNum + "枚";

            setPossessionArea( "所持 チケット", ticketInfoModel.hasNum + "枚", spriteListUseItemIcon[ 1 ] );

            // The ticket sprite is assigned and sized but then hidden, so the ticket held area
            // shows no icon.
            PossessionArea.imageItemIcon.enabled = false;
            buttonTicketControll( modelData );
        }
        /// <summary>
        /// チケット召喚ボタンのコントロール
        /// </summary>
        /// <param name="modelData">Model data.</param>
        private void buttonTicketControll( GachaModel modelData ) {
            // Reads the cached ticketInfoModel instead of modelData, so it must run after
            // ticketInfoModel is set above.
            if( IsCanNotDraw( ticketInfoModel.singleStoneNum, ticketInfoModel.hasNum ) ) {
                SetBlackOutButton(
                    TicketGachaButton.SingleButton.button,
                    TicketGachaButton.SingleButton.imageGachaText,
                    TicketGachaButton.SingleButton.imageIcon,
                    TicketGachaButton.SingleButton.textNum
                    );
                isSingleTicket = false;
            }

            if( IsCanNotDraw( ticketInfoModel.multipleStoneNum, ticketInfoModel.hasNum ) ) {
                SetBlackOutButton(
                    TicketGachaButton.MultipleButton.button,
                    TicketGachaButton.MultipleButton.imageGachaText,
                    TicketGachaButton.MultipleButton.imageIcon,
                    TicketGachaButton.MultipleButton.textNum
                    );
                isMultiTicket = false;
            }
        }
        /// <summary>
        /// ユニットのリミット数配置数
        /// </summary>
        /// <param name="resData">Res data.</param>
        private void setUserUnitLimit( GachaExecRes resData ) {
            isUserUnitLimit = resData.isUserUnitLimit;
        }
        /// <summary>
        /// 「所持中」のコンテンツをセットする
        /// </summary>
        /// <param name="txtHasName">Txt has name.</param>
        /// <param name="strHasNum">String has number.</param>
        /// <param name="sprIcon">Spr icon.</param>
        private void setPossessionArea( string txtHasName , string strHasNum , Sprite sprIcon ) {
            // Only the label goes through T.Get().GetString; the number string is shown exactly as
            // given.
            PossessionArea.textItemName.text = T.Get().GetString( txtHasName );
            PossessionArea.textItemNum.text = strHasNum;
            PossessionArea.imageItemIcon.sprite = sprIcon;
            // Sizes the image to the sprite's own pixel size, so whichever sprite is chosen also
            // sets the icon's dimensions.
            PossessionArea.imageItemIcon.SetNativeSize();
        }
        /// <summary>
        /// ガチャ種類でセットアクティブ
        /// </summary>
        /// <param name="isSpecial">If set to <c>true</c> is special.</param>
        /// <param name="isDiamond">If set to <c>true</c> is diamond.</param>
        /// <param name="isMedal">If set to <c>true</c> is medal.</param>
        /// <param name="isTicket">If set to <c>true</c> is ticket.</param>
        private void buttonSetActive( bool isSpecial, bool isDiamond, bool isMedal , bool isTicket ) {
            SpecailGachaButton.obj.SetActive( isSpecial );
            DiamondGachaButton.obj.SetActive( isDiamond );
            MedalGachaButton.obj.SetActive( isMedal );
            TicketGachaButton.obj.SetActive( isTicket );
        }

        /// <summary>
        /// ガチャ結果アイテムを生成
        /// </summary>
        /// <param name="resData">Res data.</param>
        private void createGachaResultList( GachaExecRes resData ) {
            // childCount is read once. Unity's Destroy takes effect only at the end of the frame,
            // so the children stay in place and every index stays valid during the loop.
            for( int i = 0, max = objGrid.transform.childCount; i < max; ++i ) {
                Destroy( objGrid.transform.GetChild( i ).gameObject );
            }
            // New result items are created only inside the coroutine, after all their textures
            // have loaded.
            StartCoroutine( LoadUniItemIcontSync( resData ) );
        }

        /// <summary>
        /// Replaced on every load with the textures for the latest result. Keys are the full path
        /// strings built below, and GachaResultUnitIconView rebuilds the same strings to look
        /// textures up.
        /// </summary>
        public IDictionary<string , Texture2D> ObjectIconTexture;
        /// <summary>
        /// Builds one icon path per result and loads them all. It then creates one result item per
        /// record, in the order of resData.objectInfo.
        /// </summary>
        private IEnumerator LoadUniItemIcontSync( GachaExecRes resData ) {
            List<string> iconPathList = new List<string>();
            for( int i = 0 ; i < resData.objectInfo.Length ; i++ ) {
                ObjectRecord objectInfo = resData.objectInfo[i];
                // objectType 1 loads from the item icon folder and every other type from the unit
                // icon folder. GachaResultUnitIconView draws icons only for types 1 and 2.
                if( resData.objectInfo[i].objectType == 1 ) {
                    iconPathList.Add( RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + objectInfo.img + ".png" );
                } else {
                    iconPathList.Add( RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + objectInfo.img + ".png" );
                }
            }

            // DetachContents takes the textures out of the loader before the using block disposes
            // it.
            using( var loader = new TextureLoader( iconPathList ) ) {
                // Waits until every requested texture has finished loading before any item is
                // created.
                yield return StartCoroutine( loader );
                ObjectIconTexture = loader.DetachContents();
            }

            // Pairs each record with its index i, which SetUI uses to stagger the appearance
            // tweens: the first item has no delay, and each later one waits one more step.
            foreach( var v in resData.objectInfo.Select( ( v , i ) => new { v, i } ) ) {
                GameObject obj = Instantiate( objResultUnitBasePrefab );
                Transform btnTrans = obj.transform;
                btnTrans.SetParent( objGrid.transform, false );
                GachaMultipleResultUnitPrefabView view = obj.GetComponent<GachaMultipleResultUnitPrefabView>();
                // SetModel returns the same view, so SetUI runs on that instance after the record
                // is stored in it.
                view.SetModel( v.v ).SetUI( v.v, v.i,  ObjectIconTexture );
                // The prefab view passes its own GameObject to this callback, which lets
                // ShowUnitDetail find that view and its record.
                view.OnClickIcon = ( _obj ) =>
                    {
                        ShowUnitDetail( _obj );
                    };
            }
        }
        /// <summary>
        /// ユニット詳細を開く
        /// </summary>
        /// <param name="icon">Icon.</param>
        public void ShowUnitDetail( GameObject icon ) {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(( Sound.Main.Se_Ui_Open ));

            // The tapped object must carry GachaMultipleResultUnitPrefabView with a model already
            // set by SetModel.
            GachaMultipleResultUnitPrefabView resultUnit = icon.GetComponent<GachaMultipleResultUnitPrefabView>();
            var iconModel = new UnitIconButtonModel();
            // Only the record's userUnitLogId is taken from the tapped item to build the icon
            // model for the detail request.
            iconModel.Initialize( resultUnit.model.userUnitLogId );

            // OnSuccess is the callback handed in; its parameters match the model, display and
            // layout values passed here.
            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(
                iconModel,
                UnitDetailDesplay.Current,
                UnitDetailLayoutType.Gacha,
                OnSuccess
            );
        }

        public void OnSuccess(
            UnitIconButtonModel res,
            UnitDetailDesplay desplay,
            UnitDetailLayoutType layoutType
        ) {
            // Turns the loaded model into detail data with the same display and layout values,
            // then opens the unit detail popup with it.
            var data = UnitLogic.GetUnitDetailData( res, desplay, layoutType );
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail( data );
        }

        /// <summary>
        /// おまけ情報を表示する
        /// </summary>
        /// <param name="omakeList">Omake list.</param>
        private void showOmake<T>( IList<T> omakeList ) where T : MultipleOmakeList {
            // An empty list hides the whole bonus area at once. A non-empty list leaves the area
            // as it is until CreateOmakeObject has loaded and built the items and shows it.
            if( omakeList.Count() > 0 ) {
                StartCoroutine( CreateOmakeObject( omakeList ) );
            } else {
                Omake.objOmake.SetActive( false );
            }
        }

        /// <summary>
        /// Gives a zero-length array, which satisfies the IList&lt;T&gt; parameter of showOmake.
        /// </summary>
        private T[] empty<T>() {
            return Enumerable.Empty<T>().ToArray();
        }

        /// <summary>
        /// おまけオブジェクトを生成します
        /// </summary>
        /// <returns>The omake object.</returns>
        /// <param name="omakeList">Omake list.</param>
        private IEnumerator CreateOmakeObject<T>( IList<T> omakeList ) where T : MultipleOmakeList {
            // Every bonus image path is built from the item icon folder, whatever the bonus kind.
            List<string> objectImageFilePaths = new List<string>();
            foreach( var objectInfo in omakeList ) {
                objectImageFilePaths.Add( RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + objectInfo.objectImage + ".png" );
            }
            IDictionary<string , Texture2D> objectIconTexture;
            using( var loader = new TextureLoader( objectImageFilePaths ) ) {
                // Old bonus items stay on screen while these textures load, and are removed just
                // below.
                yield return StartCoroutine( loader );
                objectIconTexture = loader.DetachContents();
            }

            // Removes the previous bonus items but keeps objOmakeItemBase, which sits in the same
            // grid and is cloned below. Without it there would be nothing to instantiate from.
            for( int i = 0, max = Omake.objGrid.transform.childCount; i < max; ++i ) {
                GameObject child = Omake.objGrid.transform.GetChild( i ).gameObject;
                if( child != Omake.objOmakeItemBase ) {
                    Destroy( child );
                }
            }

            //おまけの生成
            foreach( var omake in omakeList ) {
                // Earlier bonus icons are removed above, so each call shows only its own icons.
                GameObject obj = Instantiate( Omake.objOmakeItemBase );
                Transform objtrans = obj.transform;
                objtrans.SetParent( Omake.objGrid.transform, false );
                // Each clone gets the bonus entry and the freshly loaded textures, so icons
                // resolve only against this call's images.
                obj.GetComponent<GachaCommonItemIconView>().CreateItemIcon( omake, objectIconTexture );
            }

            // The area becomes visible only once textures are loaded and every bonus item has been
            // built.
            Omake.objOmake.SetActive( true );
        }
        /// <summary>
        /// ガチャ単発(特別)のpopup表示制御
        /// </summary>
        public void OpenPopUpSingleSpecialConfirmation() {
            //リミットを超えた場合
            if( isUserUnitLimit ) {
                // The unit-limit check comes first and returns, so it wins over every cost check
                // in these handlers.
                gachaMultipleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            //単発ダイヤの足りない場合
            if( isSingleDiamond ) {
                gachaMultipleResultController.OpenPopUpSingleSpecialConfirmation();
            } else {
                // Special and diamond handlers fall back to the diamond purchase popup when the
                // draw can't be paid for. Example: after a special result in which isSingleDiamond
                // was cleared, the single button opens OpenPopUpDiamondPurchaseConfirmation.
                gachaMultipleResultController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }
        /// <summary>
        /// ガチャ複数(特別)のpopup表示制御
        /// </summary>
        public void OpenPopUpMultipleSpecialConfirmation() {
            //リミットを超えた場合
            if( isUserUnitLimit ) {
                gachaMultipleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            //複数ダイヤの足りない場合
            if( isMultiDiamond ) {
                // Uses isMultiDiamond, which both special and diamond results write.
                gachaMultipleResultController.OpenPopUpMultipleSpecialConfirmation();
            } else {
                gachaMultipleResultController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }
        /// <summary>
        /// ガチャ単発(ダイヤ)のpopup表示制御
        /// </summary>
        public void OpenPopUpSingleDiamondConfirmation() {
            //リミットを超えた場合
            if( isUserUnitLimit ) {
                gachaMultipleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            //単発ダイヤの足りない場合
            if( isSingleDiamond ) {
                // Same choice as the single special handler, driven by the same isSingleDiamond
                // flag.
                gachaMultipleResultController.OpenPopUpSingleDiamondConfirmation();
            } else {
                gachaMultipleResultController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }
        /// <summary>
        /// ガチャ複数(ダイヤ)のpopup表示制御
        /// </summary>
        public void OpenPopUpMultipleDiamondConfirmation() {
            //リミットを超えた場合
            if( isUserUnitLimit ) {
                gachaMultipleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            //複数ダイヤの足りない場合
            if( isMultiDiamond ) {
                // Same choice as the multiple special handler, driven by the same isMultiDiamond
                // flag.
                gachaMultipleResultController.OpenPopUpMultipleDiamondConfirmation();
            } else {
                gachaMultipleResultController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }
        /// <summary>
        /// ガチャ単発(チケット)のpopup表示制御
        /// </summary>
        public void OpenPopUpSingleTicketConfirmation() {
            //リミットを超えた場合
            if( isUserUnitLimit ) {
                gachaMultipleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            if( isSingleTicket ) {
                // Hands over the cached ticket entry. When isSingleTicket is false nothing opens,
                // because tickets have no purchase popup.
                gachaMultipleResultController.OpenPopUpSingleTicketConfirmation( ticketInfoModel );
            }
        }
        /// <summary>
        /// ガチャ複数(チケット)のpopup表示制御
        /// </summary>
        public void OpenPopUpMultipleTicketConfirmation() {
            //リミットを超えた場合
            if( isUserUnitLimit ) {
                gachaMultipleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            if( isMultiTicket ) {
                // Same as the single ticket handler, but driven by isMultiTicket and the multiple
                // confirmation.
                gachaMultipleResultController.OpenPopUpMultipleTicketConfirmation( ticketInfoModel );
            }
        }
        /// <summary>
        /// ガチャ単発(メダル)のpopup表示制御
        /// </summary>
        public void OpenPopUpSingleMedalConfirmation() {
            //リミットを超えた場合
            if( isUserUnitLimit ) {
                gachaMultipleResultController.OpenPopUpUnitOverCommon();
                return;
            }
            //メダルの足りない場合
            if( isSingleMedal ) {
                // Medal draws also have no fallback popup, so a cleared flag makes the tap do
                // nothing.
                gachaMultipleResultController.OpenPopUpSingleMedalConfirmation();
            }
        }
        /// <summary>
        /// ガチャ複数(メダル)のpopup表示制御
        /// </summary>
        public void OpenPopUpMultipleMedalConfirmation() {
            //リミットを超えた場合
            if( isUserUnitLimit ) {
                gachaMultipleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            //メダルの足りない場合
            if( isMultiMedal ) {
                // Same rule as the single medal handler, driven by isMultiMedal.
                gachaMultipleResultController.OpenPopUpMultipleMedalConfirmation();
            }
        }
    }
}
