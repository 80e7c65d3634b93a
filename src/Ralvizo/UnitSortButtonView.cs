/*
 * Shows the sort button's caption for the column chosen in a UnitSortMenuModel, passing each label
 * through T.Get().GetString.
 */
namespace Ralvizo
{
	using Lorroren.Localize;

	public class UnitSortButtonView : BaseUnitView
	{
		public UnityEngine.UI.Text TextSortTitle;

		public void OnChengeButtonTitle(UnitSortMenuModel model)
		{
			// Column types without a case leave the caption as it was.
			switch(model.SelectedColumnType) {
			case SortColumnTypeForUnit.Element:
				this.TextSortTitle.text = T.Get().GetString("属性別順");
				break;
			case SortColumnTypeForUnit.CreateTime:
				this.TextSortTitle.text = T.Get().GetString("入手順");
				break;
			case SortColumnTypeForUnit.Rarity:
				this.TextSortTitle.text = T.Get().GetString("レア度");
				break;
			case SortColumnTypeForUnit.Level:
				this.TextSortTitle.text = T.Get().GetString("レベル");
				break;
			case SortColumnTypeForUnit.Atk:	
				this.TextSortTitle.text = T.Get().GetString("ATK");
				break;
			case SortColumnTypeForUnit.Def:
				this.TextSortTitle.text = T.Get().GetString("DEF");
				break;
			case SortColumnTypeForUnit.Pow:
				this.TextSortTitle.text = T.Get().GetString("POW");
				break;
			case SortColumnTypeForUnit.Jump:
				this.TextSortTitle.text = T.Get().GetString("ジャンプ");
				break;
			}
		}

		/// <summary>
		/// Restores the creation-time caption, matching CreateTime, the model's default column.
		/// </summary>
		public void Reset()
		{
			this.TextSortTitle.text = T.Get().GetString("入手順");
		}
	}
}
