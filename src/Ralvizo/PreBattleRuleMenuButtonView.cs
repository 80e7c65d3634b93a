/*
 * Syncs the rule menu button with the room's rule every frame. Non-master clients get a disabled
 * image and toggle that show the room's rule name. The master gets an active button that shows the
 * chosen rule name, or the label captured in Awake when none is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {

	public class PreBattleRuleMenuButtonView : MonoBehaviour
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
			// Captured once so that the master's label can fall back to it while the room rule
			// name is empty.
			defalutText = text.text;
		}

		private void Update()
		{
			if (!PhotonNetwork.isMasterClient) {
				image.enabled = false;
				toggle.enabled = false;
				text.text = PhotonRoomContext.RuleName;
				return;
			}

			image.enabled = true;
			toggle.enabled = true;

			if (PhotonRoomContext.RuleName != string.Empty) {
				text.text = PhotonRoomContext.RuleName;
				return;
			}
			
			text.text = defalutText;
		}
		
	}
}
