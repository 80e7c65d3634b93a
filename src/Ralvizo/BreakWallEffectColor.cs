/*
 * Sets the start colour of each listed particle system from the colour at the same index.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorroren.Common;

namespace Ralvizo
{
	public class BreakWallEffectColor : MonoBehaviour
	{
		public ParticleSystem [] particles;
		
		public void SetColor ( List<Color32> colorListMaterial )
		{
			for ( int i = 0, num = particles.Length; i < num ; i ++ )
			{
				// colorListMaterial needs at least as many entries as there are particle systems.
				particles[i].startColor = colorListMaterial[i];
			}
		}
	}
}
