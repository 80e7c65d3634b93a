/*
 * Shows the room's remaining time with a seconds suffix in this object's Text, rebuilding the
 * string every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {

	public class PreBattleTimeView : MonoBehaviour
	{

        private Text textArea;
        
		private PreBattleUnitSelectController controller {
			get { return (PreBattleUnitSelectController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
		}


        private void Start()
        {
            textArea = gameObject.GetComponent<Text>();
        }

        private void Update()
        {
            // A remaining time of 60 displays as "60秒".
            textArea.text = PhotonRoomContext.RemainingTime.ToString() + "秒";
        }
		
	}
}
