/*
 * Boundary on one side of the field. When a unit owned by this client collides with it, the death
 * process runs with a respawn rotation picked from the side: Left gives -90 degrees on z, Right
 * 90, Top 180, and Bottom or None zero. Collisions with non-unit objects or with other clients'
 * units do nothing.
 */
using UnityEngine;

namespace Ralvizo
{
    public class DeadLine : MonoBehaviour
    {
        public enum EnumLineSide
        {
            [EnumLabel("NONE")] None,
            [EnumLabel("上側")] Top,
            [EnumLabel("下側")] Bottom,
            [EnumLabel("左側")] Left,
            [EnumLabel("右側")] Right
        }

        [EnumLabel("置き場所")] public EnumLineSide enumLineSide;

        public void OnCollisionEnter2D(Collision2D collision)
        {
            Vector3 v3RateR = Vector3.zero;

            //置いてある場所向きに応じてリスポーン角度設定
            if (enumLineSide == EnumLineSide.Left)
            {
                v3RateR = new Vector3(0, 0, -90);
            }
            else if (enumLineSide == EnumLineSide.Right)
            {
                v3RateR = new Vector3(0, 0, 90);
            }
            else if (enumLineSide == EnumLineSide.Top)
            {
                v3RateR = new Vector3(0, 0, 180);
            }

            if (collision.gameObject.tag == TagName.UNIT)
            {
                // The owner check means each client triggers the death process only for its own
                // unit.
                PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);
                if (!player.UnitModel.Unit.isMine)
                {
                    return;
                }

                PhotonSingletonMonoBehaviour<Death>.Instance.UnitDeathProcess(player, v3RateR);
            }
        }
    }
}
