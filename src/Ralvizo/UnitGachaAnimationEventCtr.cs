/*
 * Receives animation events from a clip on its GameObject and forwards each one to the
 * UnitGachaManger, skipping the call when no manager is assigned.
 */
using UnityEngine;

namespace Ralvizo
{
	public class UnitGachaAnimationEventCtr : MonoBehaviour
	{
		public UnitGachaManger manager;

        // Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}

		// イベントハンドラー
		// ==================================================
		public void DragObjBureON ()
		{
			if (manager != null) {
				// True starts the per-frame shake of the manager's current object; false stops it
				// and moves that object back to the origin.
				manager.dragObjBureWorkCtr (true);
			}
		}

		public void DragObjBureOFF ()
		{
			if (manager != null) {
				manager.dragObjBureWorkCtr (false);
			}
		}

		public void FukidasiAnimeStart ()
		{
			if (manager != null) {
				manager.FukidasiStart ();
			}
		}

		public void SceneNext ()
		{
			if (manager != null) {
				manager.SceneNext ();
			}
		}

		public void ChangeSkyObj ()
		{
			if (manager != null) {
				manager.SkyObjChange ();
			}
		}

		public void AppearUFO ()
		{
			if (manager != null) {
				manager.AppearUFO ();
			}
		}

		public void BombAppears ()
		{
			if (manager != null) {
				manager.BombAppears ();
			}
		}

		public void SceneChangeUnitGet ()
		{
			if (manager != null) {
				manager.SceneChangeUnitGet ();
			}
		}
	}
}
