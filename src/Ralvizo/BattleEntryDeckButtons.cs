/*
 * Shows, hides and enables the quick and party entry buttons for a battle entry deck, and writes
 * the same stamina value into both cost labels. Initialize is the entry point. It sets the labels,
 * chooses which buttons are visible from the battle format, and then sets whether the party button
 * is clickable from the rule type.
 */
using Ralvizo;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
/// <summary>
/// BattleEntryDeckButtons
/// </summary>
public class BattleEntryDeckButtons : MonoBehaviour
{
    [SerializeField]
    GameObject objQuickButton = null;
    [SerializeField]
    GameObject objPartyButton = null;

    [SerializeField]
    Text textQuickStamina = null;
    [SerializeField]
    Text textPartyStamina = null;

    public BattleEntryDeckButtons()
    {

    }

    /// <summary>
    /// 状態の初期化
    /// </summary>
    public void Initialize(BattleFormat format, int stamina, int ruleType)
    {
        setUI(stamina.ToString());
        setButtonUI(format);

        // Team rules make the party button clickable and battle royal makes it unclickable. Any
        // other rule leaves its current state unchanged.
        if (BattleRuleTypeExt.IsTeamBattleRule((BattleRuleType)ruleType))
        {
            SetActiveClickParty(true);
        }
        else if (ruleType == BattleRuleType.BattleRoyal.GetHashCode())
        {
            SetActiveClickParty(false);
        }
    }

    /// <summary>
    /// UIの表示情報を設定する
    /// </summary>
    void setUI(string stamina)
    {
        textPartyStamina.text = stamina;
        textQuickStamina.text = stamina;
    }

    void setButtonUI(BattleFormat format)
    {
        // Free shows both buttons, Private hides both, and any other format shows only the quick
        // button.
        if (format == BattleFormat.Free)
        {
            this.SetActiveQuickButton(true);
            this.SetActivePartyButton(true);
        }
        else if (format == BattleFormat.Private)
        {
            this.SetActiveQuickButton(false);
            this.SetActivePartyButton(false);
        }
        else
        {
            this.SetActiveQuickButton(true);
            this.SetActivePartyButton(false);
        }
    }

    /// <summary>
    /// クイックボタンを画面に表示するか決める
    /// </summary>
    public void SetActiveQuickButton(bool isActive)
    {
        this.objQuickButton.SetActive(isActive);
    }

    /// <summary>
    /// パートボタンを画面に表示するか決める
    /// </summary>
    public void SetActivePartyButton(bool isActive)
    {
        this.objPartyButton.SetActive(isActive);
    }

    /// <summary>
    /// パートボタンをクリックできるようにする
    /// </summary>
    public void SetActiveClickParty(bool isActive)
    {
        // This requires a Button component on the party object. Visibility and clickability are
        // set separately, so a visible button can still be unclickable.
        this.objPartyButton.GetComponent<Button>().interactable = isActive;
    }
}
}
