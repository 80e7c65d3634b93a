/*
 * Fills the battle-result experience and currency panel from the shared BattleResultCommonModel,
 * then animates the experience bar across any rank-ups. Either initializer switches between the
 * free and colosseum layouts, writes the texts for the battle format, and stores the slider state
 * through SetUIExpSlider. Experience is stored as fractions of each rank's nextRankExp. StartTween
 * plays one pass of the bar, and SliderOnFinished moves a rank counter forward and either starts
 * another pass from zero or ends the sequence on the animation view. The slider fields are the
 * state these three methods share.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren;

namespace Ralvizo
{
	public class BattleResultRewardExpView : MonoBehaviour
	{
		[SerializeField]
		private Text textGetExp;
		[SerializeField]
		private Text textNextExp;
		[SerializeField]
		private Text textGetCoin;
		[SerializeField]
		private Text textAllCoin;
		[SerializeField]
		private Text textGetMedal;
		[SerializeField]
		private Text textHaveMedal;
		[SerializeField]
		private Text textMedalRanking;
		[SerializeField]
		private Text textRankUpNow;
		[SerializeField]
		private Text textRankUpMaxStamina;
		[SerializeField]
		private Slider sliderExp;
		[SerializeField]
		private ScrollRect scrollRect;
		[SerializeField]
		private uTools.uTweenSlider tweenSlider;
		[SerializeField]
		private GameObject[] objArrayFree;
		[SerializeField]
		private GameObject[] objArrayCollosseum;
		[SerializeField]
		private GameObject objExpMax;
		[SerializeField]
		private GameObject objExpNoMax;
		[SerializeField]
		private GameObject objExpUpEffPrefab;
		[SerializeField]
		private GameObject objRankUpBlock;
		[SerializeField]
		private Transform transExpEffCover;
		[SerializeField]
		private BattleResultAnimView animView;

		//Slider関連
		private float iFromRank;
		/// <summary>
		/// Rank counter advanced by SliderOnFinished; once it equals iToRank, the current pass
		/// stops at the target fraction instead of a full bar.
		/// </summary>
		private float iFromRankCalc;
		/// <summary>
		/// Start fraction of the current tween pass; reset to 0 after each rank-up.
		/// </summary>
		private float iFromExp;
		/// <summary>
		/// End fraction of the current pass: 1.0 for a full bar, replaced by iToExp on the final
		/// rank.
		/// </summary>
		private float iFromExpMax;
		private float iToRank;
		private float iToExp;
		/// <summary>
		/// Becomes true once any extra pass has run, and selects the rank-up animation instead of
		/// the area-clear check at the end.
		/// </summary>
		private bool isExpUpDirection;

		/// <summary>
		/// Unity rich-text colour opening tag; SetUIRankUP closes it with "&lt;/color&gt;".
		/// </summary>
		private string strRankUpColor = "<color=\"#f4166a\">";

		public void InitializeBattleResultUserView()
		{
			this.gameObject.SetActive (true);
			SetActiveChangeView ();
			//経験値・コインのら口宇取得
			BattleResultRewardDataModel.BattleResultRewardItemExDataEntity dtExp = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetRewardListByTypeOne (BatleResultRewardType.Experience);
			BattleResultRewardDataModel.BattleResultRewardItemExDataEntity dtCoin = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetRewardListByTypeOne (BatleResultRewardType.Gold);
			UserDataRecord dtUser = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.UserDataRecord;
			BattleResultRewardDataModel.BattleUserRankLogEntity dtUserLog = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.BattleUserRankLog;

			// iMaxExp is the after-rank's threshold and iMinExp is the denominator for the
			// starting fraction. Example: before rank 3 (threshold 100, exp 80), after rank 4
			// (threshold 150, exp 30) gives a start of 0.8 and an end of 0.2.
			int iMaxExp=getUserRankMaxExp(dtUserLog.afterUserRank);
			int iMinExp=iMaxExp;
			if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.IsRankUp()) {
				iMinExp=getUserRankMaxExp(dtUserLog.beforeUserRank);
			}
			//条件分け
			BattleResultRewardDataModel.BattleResultRewardItemExDataEntity dtMedal;
			BattleResultBattleDataModel.BattleResultBattleDataEntity dtBattle = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.BattleResultBattleData;
			switch (dtBattle.format) {
			case Const.Format.ONE:
				// Remaining experience is threshold minus the after-battle exp, e.g. 150 - 30 =
				// 120.
				setUIFree (dtExp.count.ToString (), (iMaxExp - dtUserLog.afterUserExp).ToString (), dtCoin.count.ToString (), dtUser.gold.ToString (), iMaxExp, dtUser.exp);
				break;
			case Const.Format.COLOSSEUM:
				dtMedal = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetRewardListByTypeOne (BatleResultRewardType.Medal);
				BattleResultUserDataModel.BattleResultUserDataEntity dtMyUser = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetMyBattleResultUserData ();
				// Colosseum shows medals and the player's placing, and computes the remaining
				// experience from the current user exp.
				setUICollosseum (dtExp.count.ToString (), (iMaxExp - dtUser.exp).ToString (), dtMedal.count.ToString (), dtUser.medal.ToString (), dtMyUser.rank.ToString (), iMaxExp, dtUserLog.afterUserExp);
				break;
			default:
				// Other formats fill texts only for world matches; otherwise the texts keep their
				// scene values.
				if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.BattleResultBattleData.matchType == MatchType.WORLD) {
					setUIFree (dtExp.count.ToString (), (iMaxExp - dtUserLog.afterUserExp).ToString (), dtCoin.count.ToString (), dtUser.gold.ToString (), iMaxExp, dtUser.exp);
				}
				break;
			}
			//スライダー
			SetUIExpSlider(dtUserLog.beforeUserRank,dtUserLog.beforeUserExp,iMinExp,dtUserLog.afterUserRank,dtUserLog.afterUserExp,iMaxExp);
			SetActiveExpMax ();
		}

		public void InitializeBattleSoloFailView()
		{
			this.gameObject.SetActive (true);
			SetActiveChangeView ();
			UserDataRecord dtUser = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.UserDataRecord;
			int iMaxExp=getUserRankMaxExp(dtUser.rank);

			// A failed solo battle shows zero gains, and from and to are the same rank, so no
			// rank-up pass can follow.
			setUIFree ("0", (iMaxExp - dtUser.exp).ToString (), "0", dtUser.gold.ToString (), iMaxExp, dtUser.exp);

			//スライダー
			SetUIExpSlider(dtUser.rank,dtUser.exp,iMaxExp,dtUser.rank,dtUser.exp,iMaxExp);
			SetActiveExpMax ();
		}

		/// <summary>
		/// Looks up the master row for the rank; its nextRankExp is used as the full-bar
		/// denominator.
		/// </summary>
		private int getUserRankMaxExp(int rank)
		{
			UserRankMstAccess access = new UserRankMstAccess ();
			return access.GetDataByRank (rank).nextRankExp;
		}

		private void setUIFree(string strGetExp,string strNextExp,string strGetCoin,string strHaveCoin,int iExpMax,int iExpNow)
		{
			textGetExp.text = strGetExp;
			textNextExp.text = strNextExp;
			textGetCoin.text = strGetCoin;
		}
		private void setUICollosseum(string strGetExp,string strNextExp,string strGetMedal,string strHaveMedal,string strMedalRanking,int iExpMax,int iExpNow)
		{
			textGetExp.text = strGetExp;
			textNextExp.text = strNextExp;
			textHaveMedal.text = strGetMedal+"枚";
			textMedalRanking.text = strMedalRanking;
		}

		public void SetActiveChangeView()
		{
			bool isChange=false;

			// Free objects show for format ONE or world matches, and colosseum objects for
			// everything else; the two arrays always get opposite states.
			if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.BattleResultBattleData.format == Const.Format.ONE || RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.BattleResultBattleData.matchType == MatchType.WORLD) {
				isChange = true;
			}
				
			for (int i = 0, j = objArrayFree.Length; i < j; i++) {
				objArrayFree [i].SetActive (isChange);
			}
			for (int i = 0, j = objArrayCollosseum.Length; i < j; i++) {
				objArrayCollosseum [i].SetActive (!isChange);
			}
		}

		public void SetActiveExpMax()
		{
			UserDataRecord dtUser = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.UserDataRecord;
			UserRankMstAccess access = new UserRankMstAccess ();
			UserRankMstRecord dtDbMax = access.GetMaxRankData ();

			// The max marker shows only when the user is at the highest master rank and has
			// reached that rank's threshold.
			if (dtDbMax.rank == dtUser.rank && dtDbMax.nextRankExp <= dtUser.exp) {
				objExpMax.SetActive (true);
				objExpNoMax.SetActive (false);
			} else {
				objExpMax.SetActive (false);
				objExpNoMax.SetActive (true);
			}
		}

		/// <summary>
		/// The float casts avoid integer division, e.g. 80/100 gives 0.8 rather than 0. A zero max
		/// yields Infinity or NaN under float rules.
		/// </summary>
		public void SetUIExpSlider(int iFromRank,int iFromExp,int iFromExpMax,int iToRank,int iToExp,int iToExpMax)
		{
			this.iFromRank = iFromRank;
			this.iFromRankCalc=this.iFromRank;
			this.iFromExp = (float)iFromExp / (float)iFromExpMax;
			this.iFromExpMax = 1.0f;
			this.iToRank = iToRank;
			this.iToExp = (float)iToExp / (float)iToExpMax;
			sliderExp.value = this.iFromExp / this.iFromExpMax;
		}

		public void SetUIRankUP()
		{
			textRankUpNow.text = "RANK"+strRankUpColor+iFromRank.ToString()+"</color>　→　RANK"+strRankUpColor+iToRank.ToString()+"</color>";
			textRankUpMaxStamina.text = "スタミナ最大値が"+strRankUpColor+RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.UserDataRecord.stamina+"</color>にUP!";
			objRankUpBlock.SetActive (true);
		}

		public void StartTween()
		{
			// With no rank-up left, the pass ends at the target fraction, e.g. 0.3 to 0.6 on the
			// same rank, instead of filling the bar.
			if (iFromRankCalc == iToRank) {
				iFromExpMax = iToExp;
			}
			tweenSlider.from = iFromExp;
			tweenSlider.to = iFromExpMax;
			// Resets and then plays forward, so each pass runs with the from/to just assigned.
			tweenSlider.ResetBegin ();
			tweenSlider.Play (uTools.PlayDirection.Forward);
		}

		public void SliderOnFinished()
		{
			// Trace for ranks 3 to 5: pass 0.8 to 1; calc 4 gives 0 to 1; calc 5 gives 0 to
			// iToExp; calc 6 exceeds 5 and ends.
			iFromRankCalc++;
			if (iFromRankCalc <= iToRank) {
				isExpUpDirection = true;
				iFromExp = 0.0f;
				if (iFromRankCalc == iToRank) {
					iFromExpMax = iToExp;
				}
				// Effect instance placed at the cover's origin with unit scale, once per rank
				// gained.
				GameObject objTemp = Instantiate (objExpUpEffPrefab);
				Transform transTemp = objTemp.transform;
				transTemp.SetParent (transExpEffCover);
				transTemp.localPosition = Vector3.zero;
				transTemp.localScale = Vector3.one;
				StartTween ();
			} else {
				// The sequence is over, so the bottom buttons are re-enabled before the closing
				// animation.
				animView.SetActiveBottomButtonClick (true);
				if (isExpUpDirection) {
					animView.PlayAnimRankUP ();
					SetUIRankUP ();
				} else {
					animView.CheckAreaClear ();
				}
			}
		}

	}
}
