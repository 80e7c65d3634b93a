/*
 * Room button on the room-select page. At start it appends a suffix to its room label. Every frame
 * it refreshes the player count from PrivateMatchLogic, using that label as the room name. Clicks
 * pass the same label to the current page controller.
 */
using Lorroren.Common;
using ValbeTec;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {

	public class PreBattleRoomSelectRoomButtonView : MonoBehaviour
	{

		public Text textRoomName;
		public Text textPlayerNum;


		private PreBattleRoomSelectController controller {
			get { return (PreBattleRoomSelectController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
		}


		private void Start()
		{
			// Because the suffix becomes part of the label, the names sent to GetPlayerCount and
			// OnClickRoomButton include it.
			textRoomName.text += "(PRODUCTION用)";
		}

		private void Update()
		{
			textPlayerNum.text = PrivateMatchLogic.Instance.GetPlayerCount(textRoomName.text).ToString();
		}


		public void SetUI(string strPlayerNum)
		{
			// Whatever is set here is overwritten by Update on the next frame.
			textPlayerNum.text = strPlayerNum;
		}

		public void OnClick()
		{
			controller.OnClickRoomButton(textRoomName.text);
		}
		


	}
}
