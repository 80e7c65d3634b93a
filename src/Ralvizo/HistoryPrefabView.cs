/*
 * One history row: SetUI fills the title, comment and timestamp from a log record, and
 * StartAnimation plays a scale-in tween delayed by the row's position so rows appear one after
 * another.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
	public class HistoryPrefabView:BaseHistoryView
	{
		[SerializeField]
		public Text Title;
		[SerializeField]
		public Text comment;
		[SerializeField]
		public Text date;
		[SerializeField]
		uTweenScale tweenScale;

		public void SetUI(CommonHistoryLogRecord record)
		{
			// Items and units use the record's own name, gold, coin and medal use fixed labels,
			// and the count is appended after the switch.
			switch (record.objectType) {
				//item
				case (int)HistoryController.CommonHistoryLogObjectType.item:
					Title.text = record.objectName;
					break;
				//unit
				case (int)HistoryController.CommonHistoryLogObjectType.unit:
					Title.text = record.objectName;
					break;
				//gold
				case (int)HistoryController.CommonHistoryLogObjectType.gold:
					Title.text = "ゴールド";
					break;
				//coin
				case (int)HistoryController.CommonHistoryLogObjectType.coin:
					Title.text = "ダイヤ";
					break;
				//medal
				case (int)HistoryController.CommonHistoryLogObjectType.medal:
					Title.text = "メダル";
					break;
			}
			Title.text = Title.text + " × " + record.num.ToString();
			comment.text = AppUtilty.ReplaceNewLine (record.message);
			// Coin rows are tinted red with rich-text tags, applied after the count is added so
			// the whole title is colored.
			if (record.objectType == (int)HistoryController.CommonHistoryLogObjectType.coin) {
				Title.text = "<color=red>" + Title.text + "</color>";
				comment.text = "<color=red>" + comment.text + "</color>";
			}
			// Apology records get an extra red notice line under the message.
			if (record.category == (int)HistoryController.CommonHistoryLogCategory.apology) {
				comment.text = comment.text + "\n<color=red>※運営チームからのお詫びです</color>";
			}
			date.text = record.createdTime.ToString ("yyyy/MM/dd HH:mm:ss");
				
		}

		private void SetUITween(int iNum)
		{
			tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
			// The delay grows linearly with the row index, so row 3 waits three times the
			// configured step.
			tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iNum;
			tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
			// Starting from the tween's from scale keeps a reused row from showing at its old size
			// before the delay ends.
			tweenScale.transform.localScale = tweenScale.from;
			tweenScale.ResetBegin();
		}

		private void StartTween()
		{
			tweenScale.Play(PlayDirection.Forward);
		}

		public void StartAnimation(int iNum)
		{
			SetUITween(iNum);
			StartTween();
		}
	}
}
