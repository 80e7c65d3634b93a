using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// Singleton holding the fields for one unit's stats. It assigns only what it is given and does
	/// no formatting or range checks.
	/// </summary>
	public class UnitPartyEditStats : RalvizoSingletonMonoBehaviour<UnitPartyEditStats>
	{
		#region SerializedField

		/// <summary>
		/// タスクテキスト
		/// </summary>
		public Text textTas;

		/// <summary>
		/// タイプテキスト
		/// </summary>
		public Text textType;

		/// <summary>
		/// コストテキスト
		/// </summary>
		public Text texCost;

		/// <summary>
		/// HPテキスト　親
		/// </summary>
		public Text textHp;

		/// <summary>
		/// HPテキスト　子
		/// </summary>
		public Text textHpSub;

		/// <summary>
		/// ATKテキスト　親
		/// </summary>
		public Text textAtk;

		/// <summary>
		/// ATKテキスト　子
		/// </summary>
		public Text textAtkSub;

		/// <summary>
		/// POWテキスト　親
		/// </summary>
		public Text texPow;

		/// <summary>
		/// POWテキスト　子
		/// </summary>
		public Text texPowSub;

		/// <summary>
		/// サイズテキスト
		/// </summary>
		public Text textSize;

		/// <summary>
		/// ジャンプテキスト
		/// </summary>
		public Text textJump;

		/// <summary>
		/// プロパティテキスト
		/// </summary>
		public Text textProperty;

		/// <summary>
		/// スペシャルムーブテキスト
		/// </summary>
		public Text textSpm;

		/// <summary>
		/// ユニットアイコン画像
		/// </summary>
		public Image imageUnitIcon;

		/// <summary>
		/// ユニット属性アイコン画像
		/// </summary>
		public Image imageUnitElement;

		/// <summary>
		/// スライダー　HP親
		/// </summary>
		public Slider sliderHpMain;

		/// <summary>
		/// スライダー　HP子
		/// </summary>
		public Slider sliderHpSub;

		/// <summary>
		/// スライダー　ATK親
		/// </summary>
		public Slider sliderAtkMain;

		/// <summary>
		/// スライダー　ATK子
		/// </summary>
		public Slider sliderAtkSub;

		/// <summary>
		/// スライダー　POW親
		/// </summary>
		public Slider sliderPowMain;

		/// <summary>
		/// スライダー　POW子
		/// </summary>
		public Slider sliderPowSub;

		#endregion

		/// <summary>
		/// ユニットアイコンとスペシャルムーブアイコンの画像を変更します
		/// </summary>
		/// <param name="spriteUnitIcon">ユニットアイコンのSpriteオブジェクト</param>
		/// <param name="spriteUnitElement">ユニットスペシャルムーブアイコンのSpriteオブジェクト</param>
		public void SetUIUnitIcon(Sprite spriteUnitIcon, Sprite spriteUnitElement)
		{
			// The second sprite is shown in imageUnitElement.
			imageUnitIcon.sprite = spriteUnitIcon;
			imageUnitElement.sprite = spriteUnitElement;
		}

		/// <summary>
		/// UIの内容を変更します
		/// </summary>
		/// <param name="strType">タイプの文字列</param>
		/// <param name="strCost">コストの文字列</param>
		/// <param name="strSize">サイズの文字列</param>
		/// <param name="strJump">ジャンプの文字列</param>
		/// <param name="strProperty">プロパティの文字列</param>
		/// <param name="strSpm">スペシャルムーブの文字列</param>
		public void SetUIInfo(string strType, string strCost, string strSize, string strJump, string strProperty, string strSpm)
		{
			// Strings are shown exactly as given, so callers format numbers beforehand. textTas is
			// never set here.
			textType.text = strType;
			texCost.text = strCost;
			textSize.text = strSize;
			textJump.text = strJump;
			textProperty.text = strProperty;
			textSpm.text = strSpm;
		}

		/// <summary>
		/// スライダーの内容を変更します
		/// </summary>
		/// <param name="strHp">HPの文字列</param>
		/// <param name="strHpSub">HP+の文字列</param>
		/// <param name="strAtk">ATKの文字列</param>
		/// <param name="strAtkSub">ATK+の文字列</param>
		/// <param name="strPow">POWの文字列</param>
		/// <param name="strPowSub">POW+の文字列</param>
		/// <param name="fHp">HPのスライダー値</param>
		/// <param name="fHpSub">HP+のスライダー値</param>
		/// <param name="fAtk">ATKのスライダー値</param>
		/// <param name="fAtkSub">ATK+のスライダー値</param>
		/// <param name="fPow">POWのスライダー値</param>
		/// <param name="fPowSub">POW+のスライダー値</param>
		public void SetUISlider(
			string strHp, string strHpSub, string strAtk, string strAtkSub, string strPow, string strPowSub,
			float fHp, float fHpSub, float fAtk, float fAtkSub, float fPow, float fPowSub)
		{
			// Each of HP, ATK and POW has a main and a sub text and slider pair. Slider.value is
			// clamped to the slider's min and max, so values outside that range show as empty or
			// full.
			textHp.text = strHp;
			textHpSub.text = strHpSub;
			textAtk.text = strAtk;
			textAtkSub.text = strAtkSub;
			texPow.text = strPow;
			texPowSub.text = strPowSub;
			sliderHpMain.value = fHp;
			sliderHpSub.value = fHpSub;
			sliderAtkMain.value = fAtk;
			sliderAtkSub.value = fAtkSub;
			sliderPowMain.value = fPow;
			sliderPowSub.value = fPowSub;
		}
	}
}
