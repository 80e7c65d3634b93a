/*
 * MonoBehaviour holding inspector references to a UI root and a host selector prefab, plus an
 * OpenSelector entry point.
 */
using UnityEngine;
using Lorroren.DebugUtilities;

namespace Ralvizo{
	public class HostSelectorManager : MonoBehaviour {
		
		public GameObject UIRoot;
		public GameObject HostSelectPrefab;
		
		HostSelectorController controller;
		
		//UIROOTをつないでおく事!
		public void OpenSelector(){
		}
		
	}
	
}
