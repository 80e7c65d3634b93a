/*
 * Runs the mission screen's shared frame: three tab buttons for daily, weekly and special, their
 * scroll views, the New badges, the title and toggle texts, an empty-list message and a scrolling
 * notice. The caller supplies the page, whether the received view is shown and whether that page
 * has entries. SetUI opens the last page and seeds the badge counts; the tab and toggle handlers
 * then switch what is visible. Badge counts live only in the badge Text fields, which later
 * methods parse back to integers, so SetUI must run before WhenReceiveToggleButtonClicked or
 * RefreshNewBadge.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

namespace Ralvizo
{
	public class MissionView : MonoBehaviour
	{
		public MissionController missionController;

		public Text TitleText;
		public Text ExplanatoryText;
		public Text ReceiveToggleButtonText;

		public Sprite ButtonImageWhite;
		public Sprite ButtonImageYellow;

		public Image DailyButton;
		public Image WeeklyButton;
		public Image SpecialButton;

		//3つ分のリストを入れるオブジェクト
		public GameObject DailyScrollView; 
		public GameObject WeeklyScrollView;
		public GameObject SpecialScrollView;

		//3つ分のリストのスクロールビュー
		private ScrollRect dailyScrollRect;
		private ScrollRect weeklyScrollRect;
		private ScrollRect specialScrollRect;

		//3つ分のリストを入れるビューポートの高さを調節するレイアウト
		public LayoutElement dailyScrollLayOutElement;
		public LayoutElement weeklyScrollLayOutElement;
		public LayoutElement specialScrollLayOutElement;

		//3つ分のリストのスクロールビューのコンテンツ
		public RectTransform DailyContentRt;
		public RectTransform WeeklyContentRt;
		public RectTransform SpecialContentRt;

		//ミッションがないときに出す表記
		public GameObject NoDataTitle;
		public Text NoDataMessage;

		//New　バッジ　PDTA-168
		public GameObject DailyBadge;
		public GameObject WeeklyBadge;
		public GameObject SpecialBadge;
		public Text DailyBadgeText;
		public Text WeeklyBadgeText;
		public Text SpecialBadgeText;


		//文言スクロール
		public MarqueeUtility marqueeUtility;

		// Use this for initialization
		void Start ()
		{
			//受注済みを見るためのテキストを入れる
			ReceiveToggleButtonText.text ="受取済";

			//見やすさのためスクロールのインスタンスを入れる
			dailyScrollRect = DailyScrollView.GetComponent<ScrollRect>();
			weeklyScrollRect = WeeklyScrollView.GetComponent<ScrollRect>();
			specialScrollRect = SpecialScrollView.GetComponent<ScrollRect>();
		}

		// Update is called once per frame
		void Update ()
		{

		}

		//表示切替表記と画像の切り替え
		public void WhenReceiveToggleButtonClicked(MissionController.ePageName pageName ,bool isReceviedPage, bool isHaveList)
		{
			//isReceviedPage = 受注済み、受注画面かどうか
			//isHaveList = リストが0じゃないかどうか
			if (isReceviedPage)
			{
				// On the received view all badges are hidden. Switching back derives each badge's
				// visibility again from the count kept in its Text.
				TitleText.text = "ミッション受取済";
				ReceiveToggleButtonText.text = "未受取";
				DailyBadge.SetActive(false);
				WeeklyBadge.SetActive(false);
				SpecialBadge.SetActive(false);
			}
			else
			{
				TitleText.text = "ミッション未受取";
				ReceiveToggleButtonText.text = "受取済";
				DailyBadge.SetActive(int.Parse(DailyBadgeText.text) > 0);
				WeeklyBadge.SetActive(int.Parse(WeeklyBadgeText.text) > 0);
				SpecialBadge.SetActive(int.Parse(SpecialBadgeText.text) > 0);
			}

			// 指定のページのスクロールリストとスクロール位置を初期化
			ScrollRect scR = null;
			RectTransform reT = null;
			GameObject scrollObj = null;
			// Only the chosen page is reset and shown or hidden; the other pages keep their
			// current state.
			switch(pageName){
				case MissionController.ePageName.dailyPage:
					scR = dailyScrollRect;
					reT = DailyContentRt;
					scrollObj = DailyScrollView;
				break;
				case MissionController.ePageName.weeklyPage:
					scR = weeklyScrollRect;
					reT = WeeklyContentRt;
					scrollObj = WeeklyScrollView;
				break;
				case MissionController.ePageName.specialPage:
					scR = specialScrollRect;
					reT = SpecialContentRt;
					scrollObj = SpecialScrollView;
				break;
			}
			this.ResetScrollPosition(scR , reT);

			// 指定のページをリスト形式かNoデータ用画像で表示する
			this.DisplayListOrNoDataTitle(isReceviedPage , isHaveList , scrollObj);

		}

		//表示非表示切替機能
		public void DisplayListOrNoDataTitle(bool isReceviedPage, bool isHaveList , GameObject scrollView){

			//リストが0じゃなければリストを表示
			if (isHaveList)
			{
				scrollView.SetActive(true);
				NoDataTitle.SetActive(false);
			}
			else
			{
				//リストがなければ表記を出す
				scrollView.SetActive(false);
				NoDataTitle.SetActive(true);
				//受注中なのか、受け取ったのかを分岐でもたせる
				if (isReceviedPage)
				{
					NoDataMessage.text = "達成済みのミッションはありません";
				}
				else
				{
					NoDataMessage.text = "現在挑戦できるミッションはありません";
				}
			}
		}

		/// <summary>
		/// The tab sequence: reset this page's scroll, hide the other two views, make this button
		/// yellow and the others white, set the explanation text, restart the notice, size the
		/// viewport, then show the list or the empty message.
		/// </summary>
		public void WhenDailyButtonClicked(bool isReceviedPage, bool isHaveList)
		{
			ResetScrollPosition(dailyScrollRect , DailyContentRt);

			WeeklyScrollView.SetActive(false);
			SpecialScrollView.SetActive(false);
			DailyButton.sprite = ButtonImageYellow;
			WeeklyButton.sprite = ButtonImageWhite;
			SpecialButton.sprite = ButtonImageWhite;
			ExplanatoryText.text = "毎日AM5:00更新";
			marqueeUtility.InitialMarquee(
				"デイリー報酬は前日のAM5:00～4:59に達成した報酬までさかのぼって受け取れます。前日AM4:59以前の報酬は受け取れませんのでご注意下さい。");


			// A paged list gets the 275 height, an unpaged one 305.
			if (this.missionController.useDailyPager) {
				this.dailyScrollLayOutElement.preferredHeight = 275f;
			} else {
				this.dailyScrollLayOutElement.preferredHeight = 305f;
			}


			DisplayListOrNoDataTitle(isReceviedPage , isHaveList , DailyScrollView);
		}

		/// <summary>
		/// Same sequence as the daily tab, using the weekly fields and texts.
		/// </summary>
		public void WhenWeeklyButtonClicked(bool isReceviedPage, bool isHaveList)
		{
			ResetScrollPosition(weeklyScrollRect , WeeklyContentRt);

			DailyScrollView.SetActive(false);
			SpecialScrollView.SetActive(false);
			DailyButton.sprite = ButtonImageWhite;
			WeeklyButton.sprite = ButtonImageYellow;
			SpecialButton.sprite = ButtonImageWhite;
			ExplanatoryText.text = "毎週月曜AM5:00更新";
			marqueeUtility.InitialMarquee(
				"ウィークリー報酬は前週月曜AM5:00～今週月曜AM4:59に達成した報酬までさかのぼって受け取れます。前週月曜AM4:59以前の報酬は受け取れませんのでご注意下さい。");

			if (this.missionController.useWeeklyPager) {
				this.weeklyScrollLayOutElement.preferredHeight = 275f;
			} else {
				this.weeklyScrollLayOutElement.preferredHeight = 305f;
			}


			DisplayListOrNoDataTitle(isReceviedPage , isHaveList , WeeklyScrollView);
		}

		/// <summary>
		/// Same sequence as the daily tab, using the special fields and texts.
		/// </summary>
		public void WhenSpecialButtonClicked(bool isReceviedPage, bool isHaveList)
		{
			ResetScrollPosition(specialScrollRect , SpecialContentRt);

			DailyScrollView.SetActive(false);
			WeeklyScrollView.SetActive(false);
			DailyButton.sprite = ButtonImageWhite;
			WeeklyButton.sprite = ButtonImageWhite;
			SpecialButton.sprite = ButtonImageYellow;
			ExplanatoryText.text = "1回だけ挑戦可能な特別ミッション";
			marqueeUtility.InitialMarquee(
				"スペシャルミッション報酬は1回だけ受け取れます。");

			if (this.missionController.useSpecialPager) {
				this.specialScrollLayOutElement.preferredHeight = 275f;
			} else {
				this.specialScrollLayOutElement.preferredHeight = 305f;
			}


			DisplayListOrNoDataTitle(isReceviedPage , isHaveList , SpecialScrollView);
		}

		// スクロールの初期化
		private void ResetScrollPosition(ScrollRect sR , RectTransform rT){
			sR.velocity = Vector2.zero;
			rT.anchoredPosition = new Vector2(rT.anchoredPosition.x , 0f);
		}

		/// <summary>
		/// Always opens the unreceived view, since false is passed as isReceviedPage. A
		/// lastOpenningPage matching no page opens no tab, but badges and the notice are still set
		/// up.
		/// </summary>
		public void SetUI(int lastOpenningPage, int dailyNewNum, int weeklyNewNum, int specialNewNum, int dailyListNum, int weeklyListNum, int specialListNum)
		{
			//直近で表示してた画面にいく(もしかしたら中身ないかもしれないので判別する)
			
			bool isHaveList = false;
			switch(lastOpenningPage)
			{
			case (int)MissionController.ePageName.dailyPage:
				// DailyPage
				isHaveList = dailyListNum > 0 ? true : false;
				WhenDailyButtonClicked(false , isHaveList);
				break;
			case (int)MissionController.ePageName.weeklyPage:
				// WeeklyPage
				isHaveList = weeklyListNum > 0 ? true : false;
				WhenWeeklyButtonClicked(false , isHaveList);
				break;
			case (int)MissionController.ePageName.specialPage:
				// SpecialPage
				isHaveList = specialListNum > 0 ? true : false;
				WhenSpecialButtonClicked(false , isHaveList);
				break;
			}

			//New　Badgeの表記
			DailyBadge.SetActive(dailyNewNum > 0);
			DailyBadgeText.text = dailyNewNum.ToString();
			WeeklyBadge.SetActive(weeklyNewNum > 0);
			WeeklyBadgeText.text = weeklyNewNum.ToString();
			SpecialBadge.SetActive(specialNewNum > 0);
			SpecialBadgeText.text = specialNewNum.ToString();

			// Started after the tab handler has loaded the notice text through InitialMarquee.
			marqueeUtility.StartMarquee(true);
		}

		//New 表記の増減
		public void RefreshNewBadge(MissionController.ePageName currentPage)
		{
			int resultNum = 0;
			switch(currentPage)
			{
				case MissionController.ePageName.dailyPage:
					resultNum = int.Parse(DailyBadgeText.text) - 1;
					DailyBadgeText.text = resultNum.ToString();
					DailyBadge.SetActive(resultNum > 0);
					break;
				case MissionController.ePageName.weeklyPage:
					resultNum = int.Parse(WeeklyBadgeText.text) - 1;
					WeeklyBadgeText.text = resultNum.ToString();
					WeeklyBadge.SetActive(resultNum > 0);
					break;
				case MissionController.ePageName.specialPage:
					resultNum = int.Parse(SpecialBadgeText.text) - 1;
					SpecialBadgeText.text = resultNum.ToString();
					SpecialBadge.SetActive(resultNum > 0);
					break;
			}
		}
	}

}
