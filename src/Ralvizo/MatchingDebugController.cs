/*
 * Debug hook that cuts or degrades the Photon connection at chosen matching steps. The static
 * debugPoints list, edited by toggles, holds the armed statuses. When a status from that list is
 * reported while connected, the connection is either dropped or, if delayOn is set, switched to
 * simulated lag and loss, and that status is removed so it fires only once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo{
	public class MatchingDebugController : RalvizoSingletonMonoBehaviour<MatchingDebugController>
	{
		public static List<MatchingStatus> debugPoints = new List<MatchingStatus> ();
		public static bool delayOn = false;
		private System.Action callback;

		public bool IsDisconnectPoint(MatchingStatus status)
		{
			return debugPoints.Contains (status);
		}

		public void DisconnectForDebug(MatchingStatus status)
		{
			// Does nothing while offline, leaving the point armed for a later call.
			if(!PhotonNetwork.connected)
			{
				return;
			}

			if(debugPoints.Contains(status))
			{
				ValbeTec.StaticUnityLoggerT<Debug>.LogFormat("[{0}] {1}",status, debugPoints.Count);

				ValbeTec.StaticUnityLoggerT<Debug>.Log("[Debug] 切断: "+status);

				if(delayOn){
					// Simulates 500 ms of lag each way, no jitter, and 80 percent packet loss in
					// both directions.
					int low_pass = 500;
					int jitter = 0;
					int loss = 80;

					ValbeTec.StaticUnityLoggerT<Debug>.Log("[Debug] 遅延:"+loss);
					var peer = PhotonNetwork.networkingPeer;
					peer.IsSimulationEnabled = true;
					peer.NetworkSimulationSettings.IncomingLag  = low_pass;
					peer.NetworkSimulationSettings.OutgoingLag  = low_pass;
					peer.NetworkSimulationSettings.IncomingJitter = jitter;
					peer.NetworkSimulationSettings.OutgoingJitter = jitter;
					peer.NetworkSimulationSettings.IncomingLossPercentage = loss;
					peer.NetworkSimulationSettings.OutgoingLossPercentage = loss;
				}else{
					PhotonNetwork.Disconnect();
				}

				if(debugPoints.Contains(status))
				{
					ValbeTec.StaticUnityLoggerT<Debug>.Log("キー削除");

					debugPoints.Remove(status);
				}
			}
		}
	}
}
