/*
 * Adds nothing to uTweenAlpha; it only gives fade-out alpha tweens their own component type.
 */
using UnityEngine;
using uTools;

namespace Ralvizo
{
	public class TweenCommonFadeOut : uTweenAlpha
	{
	}
}
