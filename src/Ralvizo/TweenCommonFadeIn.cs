/*
 * Adds nothing to uTweenAlpha; it only gives fade-in alpha tweens their own component type.
 */
using UnityEngine;
using uTools;

namespace Ralvizo
{
	public class TweenCommonFadeIn : uTweenAlpha
	{
	}
}
