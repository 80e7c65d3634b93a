/*
 * Head-up plate that follows one player's unit on screen and shows name, stamina slider, element
 * icon and ranking icon. SetData must run first: it stores the target transform, camera and rank
 * model, colours the plate by team, applies the visibility options through ViewChange and computes
 * the screen factors used for positioning. After that, each frame while the target is active in
 * the hierarchy, Update moves the plate and refreshes the ranking sprite. SetUIHpGuage can be
 * called again at any time to update the slider and the zero-HP effect.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class BattleNamePlatePrefab : MonoBehaviour
    {
        /// <summary>
        /// Relation of the shown player to the local player, set in ViewChange: MySelf for the
        /// local player, Mine for a teammate and Enemy for anyone on another team. SetUIHpGuage
        /// reads it.
        /// </summary>
        private enum EnumPlayer
        {
            MySelf,
            Mine,
            Enemy
        }

        public Transform transThis;
        public Camera cameraView;
        public Transform transTarget;

        public Text textPlayerName;
        public Image imageStaminaGuage;
        public Image imageElement;

        [SerializeField] public Image imageRankingIcon;
        [SerializeField] private Image imageGuageBg;
        [SerializeField] private Transform transRankIcon;
        public Slider sliderStamina;

        /// <summary>
        /// Shown by SetUIHpGuage when HP reaches zero, except on teammate plates.
        /// </summary>
        [SerializeField] private GameObject objTweeAlphaHpGuage;

        [SerializeField] private Color redTeamColor;
        [SerializeField] private Color blueTeamColor;
        [SerializeField] private Sprite spriteBlueTeam;
        [SerializeField] private Sprite spriteRedTeam;

        [SerializeField] private Sprite spriteRedTeamGuageBg;
        [SerializeField] private Sprite spriteBlueTeamGuageBg;

        /// <summary>
        /// Rank model shared with the target player; Update reads its Ranking every frame.
        /// </summary>
        private PlayerRankModel playerRank;

        private EnumPlayer enumPlayer;

        /// <summary>
        /// Working value for FollowTarget: pixel position first, then the scaled position assigned
        /// to the plate.
        /// </summary>
        private Vector3 v3PosWtoP;

        /// <summary>
        /// Screen width and height divided by the constants in SetData; FollowTarget divides pixel
        /// coordinates by them.
        /// </summary>
        private float fScreenWidth;
        private float fScreenHeight;

        private void Update()
        {
            // Nothing happens until SetData has set transTarget, and the plate stops moving while
            // the target object is inactive in the hierarchy. Because the rank is read from the
            // shared model each frame, rank changes appear without another call.
            if (transTarget != null && transTarget.gameObject.activeInHierarchy)
            {
                FollowTarget();

                SetUIRanking(playerRank.Ranking);
            }
        }

        public void SetActiveRanking(bool isActive)
        {
            imageRankingIcon.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Projects the target to screen pixels and scales them down by the SetData factors. On a
        /// 640x1128 screen both factors are 2, so a target at pixel (320, 564) becomes (160, 282),
        /// and y is then raised by DataEntity.fHeadGuagePosY. Depth from WorldToScreenPoint is kept
        /// in z, and the result becomes the plate's world position.
        /// </summary>
        private void FollowTarget()
        {
            v3PosWtoP = cameraView.WorldToScreenPoint(transTarget.position);
            v3PosWtoP.x = v3PosWtoP.x / fScreenWidth;
            v3PosWtoP.y = v3PosWtoP.y / fScreenHeight;
            v3PosWtoP.y = v3PosWtoP.y + RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fHeadGuagePosY;
            transThis.position = v3PosWtoP;
        }

        public void SetData(PlayerModel myPlayer, PlayerModel targetPlayer, GameObject _objTarget, Camera _camera)
        {
            // All values are read once from the target's model; the float HP values are truncated
            // to int for SetUIHpGuage.
            string strPlayerName = targetPlayer.UserName;
            int iMyTeamId = myPlayer.TeamId;
            int iPlayerTeamId = targetPlayer.TeamId;
            float fHp = targetPlayer.UnitModel.UnitParam.Hp;
            float fMaxHp = targetPlayer.UnitModel.UnitParam.MaxHp;
            int iElement = targetPlayer.UnitModel.UnitParam.Element;

            bool isMine = targetPlayer.Myself;

            playerRank = targetPlayer.Rank;
            transTarget = _objTarget.transform;
            cameraView = _camera;

            textPlayerName.text = strPlayerName;

            // Runs before ViewChange assigns enumPlayer, so the zero-HP check sees the value held
            // earlier (MySelf on a fresh plate).
            SetUIHpGuage((int) fHp, (int) fMaxHp);

            // Blue text, gauge and background sprites for the local player's team, including the
            // local player; red for everyone else.
            if (iMyTeamId == iPlayerTeamId)
            {
                textPlayerName.color = blueTeamColor;
                imageStaminaGuage.sprite = spriteBlueTeam;
                imageGuageBg.sprite = spriteBlueTeamGuageBg;
                imageElement.gameObject.SetActive(false);
                sliderStamina.gameObject.SetActive(false);
            }
            else
            {
                textPlayerName.color = redTeamColor;
                imageStaminaGuage.sprite = spriteRedTeam;
                imageGuageBg.sprite = spriteRedTeamGuageBg;
            }

            if (isMine)
            {
                // The local player's name is yellow, overriding the team colour.
                textPlayerName.color = Color.yellow;
            }

            // The element id indexes the shared icon list directly, so it has to be within the
            // list's range.
            imageElement.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[
                iElement];

            ViewChange(iMyTeamId, iPlayerTeamId, isMine);

            // Example: a 640 px wide screen gives 640 / 320 = 2, and a 1128 px tall screen gives
            // 1128 / 564 = 2.
            fScreenWidth = Screen.width / 320f;
            fScreenHeight = Screen.height / 564f;
        }

        /// <summary>
        /// Starts with name, slider and element all shown, then applies the three DataEntity
        /// options, each to its own UI element. Only equality of the two team ids is tested, so
        /// their order does not matter.
        /// </summary>
        private void ViewChange(int _iPlayerTeamId, int _iUserTeamId, bool isMine)
        {
            textPlayerName.gameObject.SetActive(true);
            sliderStamina.gameObject.SetActive(true);
            imageElement.gameObject.SetActive(true);

            // Same-team rules: MyTeamMyself hides an element only on the local player's plate,
            // MyTeamOther only on other teammates, and MyTeamAll on both. For example,
            // enumViewOffName = MyTeamOther hides teammates' names while the local player's and
            // enemies' names stay visible.
            if (_iPlayerTeamId == _iUserTeamId)
            {
                enumPlayer = EnumPlayer.Mine;
                if (isMine)
                {
                    //自分の場合を分岐
                    enumPlayer = EnumPlayer.MySelf;
                    if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffName ==
                        DataEntity.EnumViewOffHeadUI.MyTeamMyself)
                    {
                        //自分名前非表示の場合
                        textPlayerName.gameObject.SetActive(false);
                    }

                    if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage ==
                        DataEntity.EnumViewOffHeadUI.MyTeamMyself)
                    {
                        //自分ゲージ非表示の場合
                        sliderStamina.gameObject.SetActive(false);
                    }

                    if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffElement ==
                        DataEntity.EnumViewOffHeadUI.MyTeamMyself)
                    {
                        //自分属性非表示の場合
                        imageElement.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffName ==
                        DataEntity.EnumViewOffHeadUI.MyTeamOther)
                    {
                        //自分のチームメイト名前非表示の場合
                        textPlayerName.gameObject.SetActive(false);
                    }

                    if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage ==
                        DataEntity.EnumViewOffHeadUI.MyTeamOther)
                    {
                        //自分のチームメイトゲージ非表示の場合
                        sliderStamina.gameObject.SetActive(false);
                    }

                    if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffElement ==
                        DataEntity.EnumViewOffHeadUI.MyTeamOther)
                    {
                        //自分のチームメイト属性非表示の場合
                        imageElement.gameObject.SetActive(false);
                    }
                }

                if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffName ==
                    DataEntity.EnumViewOffHeadUI.MyTeamAll)
                {
                    textPlayerName.gameObject.SetActive(false);
                }

                if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage ==
                    DataEntity.EnumViewOffHeadUI.MyTeamAll)
                {
                    sliderStamina.gameObject.SetActive(false);
                }

                if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffElement ==
                    DataEntity.EnumViewOffHeadUI.MyTeamAll)
                {
                    imageElement.gameObject.SetActive(false);
                }
            }
            else
            {
                // Enemy plates skip the team options above; only AllTeam below can hide their
                // elements.
                enumPlayer = EnumPlayer.Enemy;
            } //自チーム以外のユーザー

            // AllTeam hides the element on every plate, whichever team it belongs to.
            if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffName ==
                DataEntity.EnumViewOffHeadUI.AllTeam)
            {
                textPlayerName.gameObject.SetActive(false);
            }

            if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage ==
                DataEntity.EnumViewOffHeadUI.AllTeam)
            {
                sliderStamina.gameObject.SetActive(false);
            }

            if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffElement ==
                DataEntity.EnumViewOffHeadUI.AllTeam)
            {
                imageElement.gameObject.SetActive(false);
            }

            //全表示にする場合
            if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffName ==
                DataEntity.EnumViewOffHeadUI.None)
            {
                // None shows the element again, even if an earlier branch had hidden it.
                textPlayerName.gameObject.SetActive(true);
            }

            if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage ==
                DataEntity.EnumViewOffHeadUI.None)
            {
                sliderStamina.gameObject.SetActive(true);
            }

            if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffElement ==
                DataEntity.EnumViewOffHeadUI.None)
            {
                imageElement.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The slider shows hp / maxHp as a fraction, with a float cast so 30 / 120 gives 0.25
        /// rather than 0.
        /// </summary>
        public void SetUIHpGuage(int hp, int maxHp)
        {
            sliderStamina.value = (float) hp / maxHp;

            // At zero or below, the fade object appears for MySelf and Enemy plates but not for
            // teammates; any positive HP hides it again.
            if (hp <= 0)
            {
                if (enumPlayer != EnumPlayer.Mine)
                {
                    objTweeAlphaHpGuage.SetActive(true);
                }
            }
            else
            {
                objTweeAlphaHpGuage.SetActive(false);
            }
        }

        /// <summary>
        /// The rank indexes BattleBalloonManager's ranking sprite list directly, so it must be a
        /// valid index there.
        /// </summary>
        public void SetUIRanking(int iRank)
        {
            imageRankingIcon.sprite = RalvizoSingletonMonoBehaviour<BattleBalloonManager>.Instance.spriteListRanking[
                iRank];

            // First place is enlarged to 1.4 times; every other rank is set back to normal scale.
            if (iRank == 1)
            {
                transRankIcon.localScale = Vector3.one * 1.4f;
            }
            else
            {
                transRankIcon.localScale = Vector3.one;
            }
        }
    }
}
