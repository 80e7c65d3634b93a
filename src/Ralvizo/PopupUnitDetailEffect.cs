/*
 * Holds five serializable groups of four GameObject references each, set in the inspector; the
 * component has no behavior of its own.
 */
using UnityEngine;

namespace Ralvizo
{
	public class PopupUnitDetailEffect : MonoBehaviour
	{
	    public EffectRare fire;
	
	    public EffectRare water;
	
	    public EffectRare wind;
	
	    public EffectRare light;
	
	    public EffectRare dark;
	
	    [System.Serializable]
	    public class EffectRare
	    {
	        public GameObject obj123;
	
	        public GameObject obj4;
	
	        public GameObject obj5;
	
	        public GameObject obj6;
	    }
	}
}
