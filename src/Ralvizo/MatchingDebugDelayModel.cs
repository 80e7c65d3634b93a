/*
 * Binds a toggle to the static delayOn flag, showing its value on start and writing every change
 * back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo{
public class MatchingDebugDelayModel : MonoBehaviour {

	void Start () {
		ValbeTec.StaticUnityLoggerT<Debug>.Log ("Start On: "+MatchingDebugController.delayOn);
		Toggle toggle = gameObject.GetComponent<Toggle>();

		toggle.isOn = MatchingDebugController.delayOn;
	}

	public void OnValueChanged(Toggle toggle)
	{
		MatchingDebugController.delayOn = toggle.isOn;

		ValbeTec.StaticUnityLoggerT<Debug>.Log ("Delay On: "+MatchingDebugController.delayOn);
	}
}
}
