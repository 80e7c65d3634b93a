using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Ralvizo
{
    /// <summary>
    /// リスト作成の基底クラス
    /// </summary>
    public class BaseList : MonoBehaviour
    {

        /// <summary>
        /// ソートメソッド
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="KEY"></typeparam>
        /// <param name="list"></param>
        /// <param name="expr"></param>
        /// <param name="sortType"></param>
        /// <returns></returns>
        protected IEnumerable<T> sort<T, KEY>(IEnumerable<T> list, System.Func<T, KEY> expr, SortType sortType)
        {
            // Any sort type other than Asc or Desc returns the list in its original order.
            switch (sortType)
            {
                case SortType.Asc:
                    // OrderBy is lazy and stable: items are sorted only when the result is
                    // enumerated, and equal keys keep their input order.
                    return list.OrderBy(expr);
                case SortType.Desc:
                    return list.OrderByDescending(expr);
                default:
                    return list;
            }
        }

        /// <summary>
        /// リスト作成用クリアメソッド
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">リスト変数</param>
        protected void clear<T>(List<T> list) where T : MonoBehaviour
        {
            // Moves each item under the scene root so it leaves this list's hierarchy; the items
            // are not destroyed and the list is not emptied.
            foreach (var obj in list)
            {
                obj.transform.SetParent(this.transform.root);
            }
        }
    }
}
