/*
 * One stage entry inside a category row. SetBattleSoloMstEntity stores the entry's category and
 * stage records, and SetUI shows its rule text, cost, reward sprite and NEW and clear state. A
 * click copies those records into BattleEntrySoloDataEntity and then switches to the deck select
 * page, which gets the chosen stage from that static holder.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Ralvizo
{
    public class BattleEntrySoloSmallListPrefab : MonoBehaviour
    {
        [SerializeField]
        Text textRuleName;

        [SerializeField]
        Text textStamina;

        [SerializeField]
        Image imageBgIcon;

        [SerializeField]
        Image imageItem;
        
        [SerializeField]
        GameObject objNewIcon;
        
        [SerializeField]
        GameObject objClearIcon;

        [SerializeField]
        GameObject objGetText;

        [SerializeField]
        GameObject objClearText;

        private BattleTopEntity.BattleSoloCategoryMstEntity battleSoloCategoryMstEntity;
        
        private BattleTopEntity.BattleSoloMstEntity battleSoloMstEntity;

        public void SetBattleSoloMstEntity(BattleTopEntity.BattleSoloCategoryMstEntity categoryMstEntity, BattleTopEntity.BattleSoloMstEntity battleSoloMstEntity)
        {
            battleSoloCategoryMstEntity = categoryMstEntity;
            this.battleSoloMstEntity = battleSoloMstEntity;
        }

        public void SetUI(string strRule, string strStamina, Sprite spriteItem, bool isNew, bool isClear)
        {
            textRuleName.text = strRule;
            textStamina.text = strStamina;

            // A null sprite keeps whatever image the entry already shows.
            if(spriteItem != null)
            {
                imageItem.sprite = spriteItem;
            }

            SetActiveNewIcon(isNew);
            SetActiveClearIcon(isClear);
            isCompleted(isClear);
        }
        
        public void SetActiveNewIcon(bool isActive)
        {
            objNewIcon.SetActive(isActive);
        }
        
        public void SetActiveClearIcon(bool isActive)
        {
            objClearIcon.SetActive(isActive);
        }

        public void OnClick()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            
            // These are stored before the page switch so that the deck select page can read the
            // selection.
            BattleEntrySoloDataEntity.battleSoloCategoryMstEntity = battleSoloCategoryMstEntity;
            BattleEntrySoloDataEntity.battleSoloMstEntity = battleSoloMstEntity;
            
            PageSwitcher.Instance.SwitchPage(BattleEntrySolo.DECK_SELECT_PAGE, null);
            TutorialLeadView.Instance.PlayTutorialLead();
        }

        private void isCompleted(bool isClear)
        {
            // A cleared stage shows objGetText and greys both images; an uncleared one shows
            // objClearText and turns them white. Both branches set the colours, so a reused entry
            // never keeps a stale tint.
            objClearText.SetActive(!isClear);
            objGetText.SetActive(isClear);
            if (isClear)
            {
                imageBgIcon.color = Color.gray;
                imageItem.color = Color.gray;
            }
            else
            {
                imageBgIcon.color = Color.white;
                imageItem.color = Color.white;
            }
        }
    }
}
