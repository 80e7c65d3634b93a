/*
 * One cell of the item grid: SetUI shows the owned count, creates or updates the embedded ItemIcon
 * and prepares a scale tween delayed by the cell's row, and StartTween then plays it. Tapping the
 * cell sends the stored model to the nearest parent PageRoot's IItemPopUpEventHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;
using UnityEngine.EventSystems;


namespace Ralvizo
{
	public class ItemIconButtonView : MonoBehaviour {

		[SerializeField]
		//アイコンのカバー親オブジェクトスケール
		GameObject iconCoverRef;


		[SerializeField]
		//リスト生成後のスケールアニメーション
		uTools.uTweenScale tweenScale;


		[SerializeField]
		//アイテムの所有数のオブジェクトテキスト
		Text textHaveNum;

		public ItemIconButtonModel itemIconButtonModel;

		//アイテムアイコンのプレハブ
		public GameObject ItemIconPrefab;

		private ItemIcon itemIcon;

		private bool isMakeIcon = false;

		//アイテムのオブジェクトセット
		public void SetUI(ItemIconButtonModel itemIconButtonModel, string strHaveNum, Sprite itemIconSprite, int iNum)
		{

			this.itemIconButtonModel = itemIconButtonModel;
			textHaveNum.text = strHaveNum;

			SetUIIcon (itemIconButtonModel, itemIconSprite);
			SetUITween(iNum);
		}

		public void SetUIIcon(ItemIconButtonModel itemIconButtonModel, Sprite itemIconSprite){

			// The icon child is instantiated only on the first call; later calls reuse it and only
			// replace rarity, element and sprite.
			if (!isMakeIcon) {

				//アイテムアイコン
				GameObject itemIconObj = Instantiate (ItemIconPrefab);
				Transform t = itemIconObj.transform;
				t.SetParent (iconCoverRef.transform);
				t.localPosition = Vector3.zero;
				t.localScale = Vector3.one;
				this.itemIcon = itemIconObj.GetComponent<ItemIcon> ();
			}
			//該当アイコン部分のみ差し替え
			//アイテム画像
			itemIcon.SetUI (itemIconButtonModel.ItemMst.rarity, itemIconButtonModel.ItemMst.element, itemIconSprite);
			isMakeIcon = true;

		}

		//非同期でアニメーションを遅らせる
		private void SetUITween(int iNum){

			tweenScale.duration = UITweenEntity.Instance.VerticalListAnimation.fListScaleDuration;
			// The delay grows with the row index, so rows scale in one after another; a base delay
			// of 0.05 at row 3 gives 0.15.
			tweenScale.delay = UITweenEntity.Instance.VerticalListAnimation.fListScaleDelay * iNum;
			tweenScale.animationCurve = UITweenEntity.Instance.VerticalListAnimation.animCurveListScale;
			// The cell is put at the tween's start scale so it stays there until StartTween plays.
			tweenScale.transform.localScale = tweenScale.from;

		}

		/// <summary>
		/// 取得したアイテムのポップアップ表示
		/// </summary>
		public void OnClickItemIconButton()
		{
			// ExecuteEvents calls only handlers on that PageRoot's own GameObject, so nothing
			// happens if it has no IItemPopUpEventHandler.
			ExecuteEvents.Execute<IItemPopUpEventHandler>(GetComponentInParent<PageRoot>().gameObject, null,
				(controller, data) => controller.OpenPopUpItemInfo (itemIconButtonModel));
		}

		public void StartTween(){
			tweenScale.Play (uTools.PlayDirection.Forward);
		}


	}

}
