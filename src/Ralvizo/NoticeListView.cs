/*
 * Lays out and animates one row of the notice popup list. SetUI fills in the category, title,
 * message, banner and link area, sizing the banner to a width of 320, and either leaves the text
 * area closed at height 0 or opens it one frame later. SwitchTextArea clears the row's new mark
 * and grows or shrinks the text area at a fixed speed through coroutines. After opening, DoScroll
 * moves the list content to bring the opened area into view. Each frame, Update matches the row
 * height to its child and hides the child when the row lies outside the visible band.
 */
namespace Ralvizo
{
	using System.Collections;
	using System.Collections.Generic;

	using UnityEngine;
	using UnityEngine.UI;

	public class NoticeListView : MonoBehaviour
	{
		/// <summary>
		/// Pixels per second for every open, close and scroll animation; at 60 fps one frame moves
		/// about 63.
		/// </summary>
		private const float speed = 3800;  // 移動の速度

		// お知らせリストコントローラー
		public NoticeListController noticeListCon;
		// テキストエリア開放ボタン
		public Button ButtonToggle;

		// テキストエリアの画面上の長さを変える
		public LayoutElement TextAreaLayoutElement;
		public RectTransform MessageRt;
		public RectTransform MessageParentRt;
		public RectTransform ButtonLinkRt;
		public RectTransform TextAreaRt;
		/// <summary>
		/// Both are found in Start from the parent (content) and grandparent (scroll view), so the
		/// row must sit two levels under the scroll view.
		/// </summary>
		private RectTransform ScrollViewRt;
		private RectTransform ContentRt;

		// スクロール時に表示非表示を切り替える
		public RectTransform MyRt;
		public GameObject Child;
		public RectTransform ChildRt;
		public LayoutElement MyLayoutElement;

		// コルーチン
		private Coroutine setUi_cor;
		/// <summary>
		/// Each handle is kept so that a new run of the same animation can stop the previous one
		/// first.
		/// </summary>
		private Coroutine close_text_area_cor;
		private Coroutine open_text_area_cor;
		private Coroutine scroll_other_area_cor;
		private Coroutine scroll_text_area_cor;

		// テキストエリア開閉ボタンの画像
		public Image ButtonToggleImage;
		/// <summary>
		/// SetUI and closing show index 1; opening shows index 0.
		/// </summary>
		public List<Sprite> SpriteButtonToggle;  // 閉：0 開：1

		// タイトルの画像
		public Image TitleImage;

		public Sprite TitleEvent;  // タイトル画像：イベント
		public Sprite TitleCampain;  // タイトル画像：キャンペーン
		public Sprite TitleUpdate;  // アップデート
		public Sprite TitleImportant;  // タイトル画像：重要
		public Sprite TitleMaintenance;  // メンテナンス
		public Sprite TitleOther;  // タイトル画像：その他

		// お知らせタイトルの文字
		public Text Title;

		// お知らせコメント
		public Text TitleComment;

		// カテゴリー名
		public Text TitleName;

		// ビックリメーク
		public GameObject BikuriMark;

		// お知らせコンテンツのテキストエリアの文字
		public Text Message;

		// 画像があると表示するエリアの大きさを調整する
		public Image BannerImage;
		public LayoutElement BannerLayoutElement;

		// 画像やリンクのボタンは、判定が存在しないなら表示領域を取らなくする
		public GameObject BannerArea;
		public GameObject LinkButtonArea;

		// テキストエリアの文言を変えるときにリストのカテゴリーイメージサイズから参照してお知らせポップアップのお知らせリストの文言のカテゴリーを定義する
		// (お知らせマスタのカテゴリーに合わせる)
		public enum eCategory
		{
			/// <summary>
			/// Values start at 1 and are compared with record.category. SetUI leaves the title
			/// label and sprite unchanged for any other number.
			/// </summary>
			e_important = 1,  // 重要
			e_update,  // アップデート
			e_maintenance,  // メンテナンス
			e_event,  // イベント
			e_campain,  // キャンペーン
			e_other,  // その他
		}

		// Use this for initialization
		void Start()
		{
			this.ScrollViewRt = this.gameObject.transform.parent.parent.GetComponent<RectTransform>();
			this.ContentRt = this.gameObject.transform.parent.GetComponent<RectTransform>();
		}

		// Update is called once per frame
		void Update()
		{
			// 子要素のデータ量に合わせて高さを調整
			this.MyLayoutElement.preferredHeight = this.ChildRt.sizeDelta.y;

			// スクロールしている要素が表示範囲にいるかどうか調べる
			float content_rt = this.ContentRt.anchoredPosition.y;
			float my_rt = this.MyRt.anchoredPosition.y;
			float list_size_y = this.MyRt.sizeDelta.y;
			// Top and bottom edges of the row: content offset plus row offset, with the bottom
			// being the top minus the height. For example, content 200, row -600 and height 100
			// give a top of -400 and a bottom of -500.
			float list_up_line = content_rt + my_rt;
			float list_down_line = content_rt + my_rt - list_size_y;

			// Only the child is switched off, so the row itself stays in the layout.
			if (list_up_line < -455
			  || list_down_line > 0)
			{
				// 一部ではみ出し
				this.Child.SetActive(false);
			}
			else
			{
				this.Child.SetActive(true);
			}
		}

		/// <summary>
		/// record.title, titleComment and link are trimmed, so none may be null.
		/// </summary>
		public void SetUI(NoticeMstRecord record, Sprite banner , bool isNew = false, bool isOpenTextArea = false)
		{
			// お知らせカテゴリー
			switch (record.category)
			{
				case (int)eCategory.e_important:
					this.TitleName.text = "重要";
					this.TitleImage.sprite = this.TitleImportant;
					break;
				case (int)eCategory.e_update:
					this.TitleName.text = "アップデート";
					this.TitleImage.sprite = this.TitleUpdate;
					break;
				case (int)eCategory.e_maintenance:
					this.TitleName.text = "メンテナンス";
					this.TitleImage.sprite = this.TitleMaintenance;
					break;
				case (int)eCategory.e_event:
					this.TitleName.text = "イベント";
					this.TitleImage.sprite = this.TitleEvent;
					break;
				case (int)eCategory.e_campain:
					this.TitleName.text = "キャンペーン";
					this.TitleImage.sprite = this.TitleCampain;
					break;
				case (int)eCategory.e_other:
					this.TitleName.text = "その他";
					this.TitleImage.sprite = this.TitleOther;
					break;
			}

			this.ButtonToggleImage.sprite = this.SpriteButtonToggle[1];
			this.BikuriMark.SetActive(isNew);

			// お知らせタイトル情報ゲット（可変なのでここで情報引っ張る）
			this.Title.text = record.title.Trim();
			// お知らせコメント
			this.TitleComment.text = record.titleComment.Trim();
			// お知らせコンテンツ情報
			this.Message.text = AppUtilty.ReplaceNewLine(record.message).Trim();
			// バナー
			if (banner == null)
			{
				this.BannerArea.SetActive(false);
			}
			else
			{
				this.BannerImage.sprite = banner;
				this.BannerArea.SetActive(true);
			}
			// リンク
			if (record.link.Trim() == string.Empty)
			{
				this.LinkButtonArea.SetActive(false);
			}
			else
			{
				this.LinkButtonArea.SetActive(true);
			}

			// バナーエリアを横幅320に合わせて調整
			float image_size_x = this.BannerImage.preferredWidth;
			// Height scaled so the banner fits a width of 320: a 640×200 sprite gives 200 / (640 /
			// 320) = 100.
			float image_size_y = this.BannerImage.preferredHeight / (image_size_x / 320);

			this.BannerLayoutElement.preferredHeight = image_size_y;

			if (isOpenTextArea)
			{
				// 画面に出たときにテキストを開長状態にする
				if (this.setUi_cor != null)
				{
					this.StopCoroutine(this.setUi_cor);
				}

				// The open height is set a frame later by SetUiCoroutine. Any pending run is
				// stopped first so that only one sets it.
				this.setUi_cor = StartCoroutine(this.SetUiCoroutine());
			}
			else
			{
				// 指定しなかったら閉じてる状態にする
				this.TextAreaLayoutElement.preferredHeight = 0;
			}
		}

		void TurnOffBikuriMark(int noticeMstId)
		{
			// 新着情報削除
			this.noticeListCon.noticePopupCon.DeleteNewNoticeMstId(noticeMstId);
			// ビックリ印表示停止
			this.BikuriMark.SetActive(false);
		}

		public void SwitchTextArea(int noticeMstId)
		{
			this.TurnOffBikuriMark(noticeMstId);

			// Exactly 0 is the closed state, set by SetUI or by CloseNoticeTextArea's clamp. A
			// height partway through closing counts as open, so a click during a close restarts
			// the close.
			if (this.TextAreaLayoutElement.preferredHeight == 0)
			{
				// テキスト欄が展開していないなら、表示しに行く
				this.OpenNoticeTextArea();
				this.ButtonToggleImage.sprite = this.SpriteButtonToggle[0];
			}
			else
			{
				// 既にテキスト欄が展開していたら、テキスト欄を閉じに行く
				if (this.close_text_area_cor != null)
				{
					StopCoroutine(this.close_text_area_cor);
				}

				this.close_text_area_cor = StartCoroutine(this.CloseNoticeTextArea());
				this.ButtonToggleImage.sprite = this.SpriteButtonToggle[1];
			}
		}

		// お知らせ一件分のデータを格納する
		// 1フレーム終わらしてやるのは、ButtonLinkRtにpreferredHeightが設定されているけど高さの判別に引いてこれない時があるから
		IEnumerator SetUiCoroutine()
		{
			yield return null;

			this.TextAreaLayoutElement.preferredHeight = GetTextAreaHeight();
			SetMessageYposition(GetTextAreaHeight());
		}

		// テキストエリア全体の高さを取得する
		float GetTextAreaHeight()
		{
			// テキストの長さを取得する文言が入っていない場合、でもUI上は表示させる
			float text_area_height = this.MessageRt.sizeDelta.y + 20;

			// テキストリンクがあるかないかで判定
			if (this.LinkButtonArea.activeSelf)
			{
				// リンクボタンの高さとY位置の絶対値を足す
				text_area_height += this.ButtonLinkRt.sizeDelta.y + Mathf.Abs(this.ButtonLinkRt.anchoredPosition.y);
			}

			// Message height plus 20, plus the link button's height and its distance from the top
			// when the link area is shown. For example, message 300 and a button of 60 at y -340
			// give 320 + 400 = 720.
			return text_area_height;
		}

		// テキストを一番上に持ってくる
		void SetMessageYposition(float text_area_height)
		{
			int text_area_num = this.TextAreaRt.childCount;

			if (!this.LinkButtonArea.activeSelf)
			{
				// お知らせに黒板とテキストしかない場合
				text_area_num = 1;
			}

			// The area height is divided by the text area's child count, forced to 1 without a
			// link. With no link, message 300 gives an area of 320, so y = -(300 - 320 + 10) = 10.
			this.MessageRt.anchoredPosition = new Vector2(this.MessageRt.anchoredPosition.x, -(this.MessageRt.sizeDelta.y - text_area_height / text_area_num + 10));
		}

		void OpenNoticeTextArea()
		{
			float text_area_height = GetTextAreaHeight();

			if (this.open_text_area_cor != null)
			{
				// お知らせが連続して開かれたとき手前を削除する
				StopCoroutine(this.open_text_area_cor);
			}

			this.open_text_area_cor = StartCoroutine(this.OpenTextArea(text_area_height));
		}

		// お知らせ項目に飛んできたとき、テキストエリアをスライドさせる
		IEnumerator OpenTextArea(float text_area_height)
		{
			float list_num = 0;

			SetMessageYposition(GetTextAreaHeight());  // 位置をセットする（戻すときに崩してる）

			while (true)
			{
				// For example, a target of 720 at 60 fps grows about 63 per frame, passes 720 on
				// frame 12, then snaps to 720 and hands off to DoScroll.
				list_num += Time.deltaTime * speed;

				if (list_num > text_area_height)
				{
					// 黒板を完全に表示した
					this.TextAreaLayoutElement.preferredHeight = text_area_height;

					// スクロールのあるなしを確認する
					this.DoScroll(text_area_height);  // スクロールする、なら下けつかするための計算をすることになるのでここに飛ばす

					yield break;
				}
				else
				{
					// まだ画面を動かしてる方
					this.TextAreaLayoutElement.preferredHeight = list_num;
				}

				yield return null;
			}
		}

		// テキストエリアを全画面表示するのには、内容とテキストの高さを足して、
		// その後全体をスクロールさせるか、テキストエリアをスクロールさせる分を増やしてやらないといけない
		void DoScroll(float text_area_height)
		{
			// Both values are summed anchored y offsets: display_amount is minus the viewport
			// height, and all_height is where the text area's top sits.
			float display_amount = -this.ScrollViewRt.sizeDelta.y;  // 表示範囲するやつ
			float all_height = this.ContentRt.anchoredPosition.y + this.MyRt.anchoredPosition.y + this.TextAreaRt.anchoredPosition.y;  // 全体の高さ = Content + MyList + 黒板

			// まずタイトル画像を表示可能だったらスクロールさせる
			if (display_amount - all_height > 0)
			{
				// 表示範囲で置いてきぼりになってしまう範囲（表示範囲 - 全体の高さ）
				if (this.scroll_other_area_cor != null)
				{
					StopCoroutine(this.scroll_other_area_cor);
				}

				// Runs when the text area's top lies below the viewport bottom; for example,
				// display -900 and a top at -1000 scroll by 100. Otherwise only what the area's
				// bottom, its top minus the open height, sticks out is scrolled.
				this.scroll_other_area_cor = StartCoroutine(this.ScrollOtherArea(display_amount - all_height));
			}
			else
			{
				// タイトル画像を表示できないなら黒板の下半分が表示できるかな？
				float yazirushi_under = this.ContentRt.anchoredPosition.y + this.MyRt.anchoredPosition.y + this.TextAreaRt.anchoredPosition.y - text_area_height;

				if (display_amount - yazirushi_under > 0)
				{
					// 下半分表示できない分だけスクロール
					if (this.scroll_text_area_cor != null)
					{
						StopCoroutine(this.scroll_text_area_cor);
					}
					this.scroll_text_area_cor = StartCoroutine(this.ScrollTextArea(display_amount - yazirushi_under));
				}
			}
		}

		// お知らせコンテンツをスクロールさせる
		IEnumerator ScrollOtherArea(float amount_of_movement)
		{
			float num = 0;

			while (true)
			{
				// Moves the content up by speed × deltaTime while the running total is below the
				// target, and on the last frame adds only the remainder. With a steady frame time,
				// a target of 100 moves 63 and then 37.
				num += Time.deltaTime * speed;

				if (num < amount_of_movement)
				{
					this.ContentRt.anchoredPosition = new Vector2(this.ContentRt.anchoredPosition.x, this.ContentRt.anchoredPosition.y + Time.deltaTime * speed);

					yield return null;
				}
				else
				{
					this.ContentRt.anchoredPosition = new Vector2(this.ContentRt.anchoredPosition.x, this.ContentRt.anchoredPosition.y + (amount_of_movement - (num - Time.deltaTime * speed)));

					// 残りの画面分もスクロールさせる
					Vector2 size_message = this.MessageRt.sizeDelta;
					float text_area_height = size_message.y + this.ButtonLinkRt.sizeDelta.y + Mathf.Abs(this.MessageRt.anchoredPosition.y) * 2 + Mathf.Abs(this.ButtonLinkRt.anchoredPosition.y);  // 黒板両方を表示させるために必須な高さ

					if (this.scroll_text_area_cor != null)
					{
						StopCoroutine(this.scroll_text_area_cor);
					}

					// A second scroll follows, and ScrollTextArea itself stops early once the
					// row's top offset reaches 0.
					this.scroll_text_area_cor = StartCoroutine(this.ScrollTextArea(text_area_height));
					yield break;
				}
			}
		}

		// テキストエリアをスクロールさせる
		IEnumerator ScrollTextArea(float amount_of_movement)
		{
			float num = 0;
			float list_up_line = 0;

			while (true)
			{
				num += Time.deltaTime * speed;
				list_up_line = this.ContentRt.anchoredPosition.y + this.MyRt.anchoredPosition.y;

				if (num < amount_of_movement)
				{
					// When the next step would lift content plus row offset above 0, the content
					// moves only up to 0. For example, at -40 with a step of 63 it moves 40 and
					// stops.
					if (list_up_line + Time.deltaTime * speed > 0)
					{
						// 移動距離が足りない場合
						this.ContentRt.anchoredPosition = new Vector2(this.ContentRt.anchoredPosition.x, this.ContentRt.anchoredPosition.y + (0 - list_up_line));

						yield break;
					}
					else
					{
						// まだ画面を動かしてる方
						this.ContentRt.anchoredPosition = new Vector2(this.ContentRt.anchoredPosition.x, this.ContentRt.anchoredPosition.y + Time.deltaTime * speed);

						yield return null;
					}
				}
				else
				{
					// 残り全ての範囲をスクロールさせてる方
					this.ContentRt.anchoredPosition = new Vector2(this.ContentRt.anchoredPosition.x, this.ContentRt.anchoredPosition.y + (amount_of_movement - (num - Time.deltaTime * speed)));

					yield break;
				}
			}
		}

		// テキストエリアを閉じるのに使う
		// お知らせをテキストエリアに戻すのは、スクロールはしない
		IEnumerator CloseNoticeTextArea()
		{
			while (true)
			{
				// Shrinks at the same speed and clamps to exactly 0, which SwitchTextArea reads as
				// closed.
				if (this.TextAreaLayoutElement.preferredHeight > 0)
				{
					// 条件：まだテキストエリアは表示されているはず
					this.TextAreaLayoutElement.preferredHeight -= Time.deltaTime * speed;

					yield return null;
				}
				else
				{
					// 閉じ切ったので完了
					this.TextAreaLayoutElement.preferredHeight = 0;

					yield break;
				}
			}
		}
	}
}
