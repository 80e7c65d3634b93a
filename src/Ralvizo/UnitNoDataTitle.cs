/*
 * Sets the empty-list notice to a localized message matching the unit page currently shown, as
 * recorded in UnitPageManager's unitPageCategory.
 */
using Lorroren;
using Lorroren.Localize;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// ユニットなしタイトル
	/// </summary>
	public class UnitNoDataTitle : UnityEngine.MonoBehaviour
	{
        /// <summary>
        /// 対象ユニットなしテキスト
        /// </summary>
        public Text textAlert;

        /// <summary>
        /// Runs on every enable, so the text follows whatever category the manager holds at that
        /// moment, and the manager singleton must exist by then. A category with no case here
        /// leaves the previous text in place.
        /// </summary>
        private void OnEnable()
        {
            switch (RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitPageCategory)
            {
                case UnitPageCategory.MergePage:
                    textAlert.text = T.Get().GetString("強化できるユニットがありません");
                    break;
                case UnitPageCategory.ListPage:
                    textAlert.text = T.Get().GetString("一覧できるユニットがありません");
                    break;
                case UnitPageCategory.SellPage:
                    textAlert.text = T.Get().GetString("売却できるユニットがありません");
                    break;
                case UnitPageCategory.EvolutionPage:
                    textAlert.text = T.Get().GetString("進化できるユニットがありません");
                    break;
                case UnitPageCategory.PartyEditPage:
                    textAlert.text = T.Get().GetString("編成できるユニットがありません");
                    break;
            }
        }
	}
}
