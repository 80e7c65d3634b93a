/*
 * Unity header bar view that puts rank experience, stamina, currency strings and a stamina
 * recovery countdown onto UI widgets. Two seconds after Start it plays a position tween to slide
 * the header in, and its coin-buy handler switches to the purchase page. Callers push values in
 * through SetUI or through the single-purpose setters, and the view keeps no values of its own
 * beyond its serialized widget references.
 */
using uTools;
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

public class HeaderView : SingletonMonoBehaviour<HeaderView> {

    public uTweenPosition TweenPosition;

    public Image ImageRank;
    public Slider SliderStamina;
    public Text TextRank;
    public Text TextStamina;
    public Text TextStaminaMax;
    public Text TextGold;
    public Text TextCoin;
    public Text TextMedal;
    public Text TextExperiencePoint;
    public Text TextAfterTime;
    public GameObject objBlinkBar;

    // Use this for initialization
    void Start () {
        // Invoke finds StartTween by its name as a string, so renaming that method stops the tween
        // from playing without a compile error.
        Invoke("StartTween", 2f);
    }

    public void StartTween()
    {
        TweenPosition.Play();
    }

    // 表示更新処理
    public void SetUI(int iRankExp, int iRankExpMax, string strRank,  int iStamina, int iStaminaMax, string strCoin, string strGold, string strMedal)
    {
        // ランク
        SetUIRank(iRankExp, iRankExpMax, strRank);
        // スタミナ
        SetUIStamina(iStamina, iStaminaMax);
        // コインとゴールドとメダル
        SetUICoin(strCoin);
        SetUIGold(strGold);
        SetUIMedal(strMedal);
    }

    // ランクとその下にある経験値を表示更新処理
    public void SetUIRank(int iRankExp, int iRankExpMax, string strRank)
    {
        // Fill ratio of experience within the current rank: 30 of 120 gives 0.25. The float casts
        // avoid integer division, which would give 0 for every value below the max. A max of zero
        // gives NaN or infinity instead of an exception.
        ImageRank.fillAmount = (float)iRankExp / (float)iRankExpMax;
        TextRank.text = strRank;
        // Shows the experience still needed for the next rank: 120 max with 30 earned shows 90,
        // wrapped in rich-text color and size tags.
        TextExperiencePoint.text = "あと <color=orange><size=9>" + (iRankExpMax-iRankExp).ToString() + "</size></color>";
    }

    // スタミナ表示更新処理
    public void SetUIStamina(int iStamina, int iStaminaMax)
    {
        // Same ratio as the rank bar: 45 of 60 sets 0.75. The Slider clamps the value to its
        // range, so stamina above max shows a full bar while the texts still show the real
        // numbers.
        SliderStamina.value =  (float)iStamina / (float)iStaminaMax;
        TextStamina.text = iStamina.ToString();
        TextStaminaMax.text = iStaminaMax.ToString();
    }

    // コイン表示更新処理
    public void SetUICoin(string strCoin)
    {
        TextCoin.text = strCoin;
    }

    // ゴールド表示更新処理
    public void SetUIGold(string strGold)
    {
        TextGold.text = strGold;
    }

    // メダル表示更新処理
    public void SetUIMedal(string strMedal)
    {
        TextMedal.text = strMedal;
    }

    // 回復時間を1秒ずつ減らして更新する処理
    public void SetUIAfterTime(int minutes, int seconds)
    {
        // D2 pads each part to two digits, so 2 minutes and 5 seconds shows as 02:05.
        TextAfterTime.text = "あと <color=orange>" + string.Format("{0:D2}",minutes) + ":" + string.Format("{0:D2}", seconds) + "</color>";
    }

    // 回復時間を無効にする
    public void SetActiveAfterTime(bool isActive)
    {
        TextAfterTime.gameObject.SetActive(isActive);
    }

    // バーの点滅表示を無効にする
    public void SetActiveBlinkBar(bool isActive)
    {
        objBlinkBar.gameObject.SetActive(isActive);
    }

    // コインを買うボタンを押した場合
    public void OnClickCoinBuyButton()
    {
        SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GeneralPage/DiamondBuyScene", "PurchasePage", null, Ralvizo.LoadingWindow.LoadEffectType.FullScreenLoading);
    }
}
