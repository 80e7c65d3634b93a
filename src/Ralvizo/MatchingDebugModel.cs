/*
 * Toggle for one MatchingStatus that arms or disarms that status in the shared debugPoints list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo{
public class MatchingDebugModel : MonoBehaviour {
	public MatchingStatus status;
	
	/// <summary>
	/// Reflects whether the status is currently armed.
	/// </summary>
	void Start () {
		Toggle toggle = gameObject.GetComponent<Toggle>();

		if(MatchingDebugController.debugPoints.Contains(status))
		{
			toggle.isOn = true;
		}else
		{
			toggle.isOn = false;
		}
	}
	
	/// <summary>
	/// The Contains checks keep the list free of duplicates.
	/// </summary>
	public void OnValueChanged(Toggle toggle)
	{
		if(toggle.isOn)
		{
			if(!MatchingDebugController.debugPoints.Contains(status))
			{
				ValbeTec.StaticUnityLoggerT<Debug>.Log("キー追加: "+status);
				MatchingDebugController.debugPoints.Add(status);
			}
		}else
		{
			if(MatchingDebugController.debugPoints.Contains(status))
			{
				ValbeTec.StaticUnityLoggerT<Debug>.Log("キー削除: "+status);
				MatchingDebugController.debugPoints.Remove(status);
			}
		}
	}
}
}
