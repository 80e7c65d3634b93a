/*
 * Reverses a target's horizontal motion off a wall. Bounce scales the incoming x velocity by a
 * configured factor, flips its sign and drops the y part. It then hands the result to a coroutine
 * that stops the body and, one frame later, applies it as an impulse.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Lorroren.Common;

namespace Ralvizo
{
	public class BounceWall : MonoBehaviour
	{
        public Transform transThis;


        //-------------------------------------------------
        //		選択した壁のBounce
        //-------------------------------------------------
        public void Bounce( GameObject objTarget , Vector2 targetVelocity )
        {
            Rigidbody2D rigidTarget = objTarget.GetComponent < Rigidbody2D >();
            // Targets that are inactive in the hierarchy or have no Rigidbody2D are ignored.
            if ( objTarget.activeInHierarchy == true 
                && ( rigidTarget != null  ) )
            {
                Vector2 velocity = targetVelocity;
                        ValbeTec.StaticUnityLoggerT < Debug >.Log ( "b "+velocity );
                // Example: an incoming (4, 3) with a factor of 0.5 becomes (2, 3), then (-2, 3),
                // then (-2, 0).
                velocity.x = velocity.x * DataEntity.Instance.fBounceWallX;
                velocity.x = velocity.x * -1;
                velocity.y = 0;
                StartCoroutine ( BounceCoroutine ( rigidTarget ,velocity  ) );
            }
        }

        private IEnumerator BounceCoroutine ( Rigidbody2D rigidTarget , Vector2 velocity )
        {
            rigidTarget.velocity = Vector2.zero;

            // The impulse lands one frame after the stop, so the body starts that frame at rest
            // and carries only the bounce impulse.
            yield return null;
            rigidTarget.AddForce ( velocity , ForceMode2D.Impulse );
            ValbeTec.StaticUnityLoggerT < Debug >.Log ( rigidTarget + "  a " + velocity);
        }
	}
}
