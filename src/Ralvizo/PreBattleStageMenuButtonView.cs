/*
 * Syncs the stage menu button with the room's stage every frame. Non-master clients get a disabled
 * image and toggle that show the room's stage name. The master gets an active button that shows
 * the chosen stage name, or the label captured in Awake when none is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {

	public class PreBattleStageMenuButtonView : MonoBehaviour
	{
		private Image image;
		private Toggle toggle;
		private Text text;
		private string defalutText;


		private void Awake()
		{
			image = GetComponent<Image>();
			toggle = GetComponent<Toggle>();
			text = GetComponentInChildren<Text>();
			// Captured once so that the master's label can fall back to it while the room stage
			// name is empty.
			defalutText = text.text;
		}

		private void Update()
		{
			if (!PhotonNetwork.isMasterClient) {
				image.enabled = false;
				toggle.enabled = false;
				text.text = PhotonRoomContext.StageName;
				return;
			}

			image.enabled = true;
			toggle.enabled = true;

			if (PhotonRoomContext.StageName != string.Empty) {
				text.text = PhotonRoomContext.StageName;
				return;
			}
			
			text.text = defalutText;
		}
		
	}
}
