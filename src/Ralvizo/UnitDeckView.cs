using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// View part of the party edit unit list.
    /// </summary>
    public class UnitDeckView : MonoBehaviour
    {
        public GameObject ObjNoDataTitle;

        /// <summary>
        /// Zero or a negative count shows the no-data title.
        /// </summary>
        public void SetActiveNoDataTile(int count)
        {
            this.ObjNoDataTitle.SetActive(count < 1);
        }
    }
}
