/*
 * Shows a unit icon together with a usage count, for example "3回" passed through the localizer. It
 * spawns the icon prefab under objUnitIcon and fills it via the PlayerInfoUnitIconView on this
 * GameObject. OnClick raises OnClickIcon with this row's GameObject so listeners can tell which
 * row was tapped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PlayerInfoUnitUseIconView : MonoBehaviour
    {
        [SerializeField] private Text textNum;
        [SerializeField] private GameObject objUnitIcon;
        [SerializeField] private GameObject objUnitIconBasePrefab; // ユニットアイコンベースplefab

        /// <summary>
        /// Null when nothing is subscribed; OnClick checks for that before raising it.
        /// </summary>
        public event Action<GameObject> OnClickIcon;

        public void SetUI(UnitIconButtonModel unitIconButtonModel, int useCount)
        {
            // The count and suffix are joined before localization lookup.
            textNum.text = Lorroren.Localize.T.Get().GetString(useCount.ToString() + "回");
            CreateUnitIcon(unitIconButtonModel);
        }

        private void CreateUnitIcon(UnitIconButtonModel unitIconButtonModel)
        {
            // A new icon is spawned on every SetUI call; existing children under objUnitIcon are
            // not removed.
            var obj = Instantiate(objUnitIconBasePrefab);

            // ユニット情報でアイコン再設定
            var transUnit = obj.transform;
            // worldPositionStays false keeps the prefab's local layout under the container.
            transUnit.SetParent(objUnitIcon.transform, false);

            // PlayerInfoUnitIconView must be on this same GameObject.
            var playerInfoUnitIconView = GetComponent<PlayerInfoUnitIconView>();
            playerInfoUnitIconView.SetUnitIconDetail(obj, unitIconButtonModel);
        }

        public void OnClick()
        {
            // Without subscribers, a click does nothing.
            if (OnClickIcon != null)
            {
                OnClickIcon(gameObject);
            }
        }

    }
}
