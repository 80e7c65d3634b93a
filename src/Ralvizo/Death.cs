/*
 * Handles a unit's death and respawn across clients. When the dying unit is the caller's own, the
 * caller shakes its camera, and the death is then broadcast. Every client runs the death and waits
 * a fixed time, after which only the unit's owner broadcasts the revive. Each client then moves
 * the unit to its respawn point, resets its state, plays an appearance effect and revives the
 * player after another delay.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
	public class Death : PhotonSingletonMonoBehaviour<Death>
{


	// ユニットが死亡する

	public void UnitDeathProcess( PlayerModel player, Vector3 effAngle )
	{

		if (player.Myself)
		{
			RalvizoSingletonMonoBehaviour<MainCamera>.Instance.ShakeCamera();
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetActiveUnitOrbit(false);
        }

		// Buffered, so clients that join later also replay the death.
		photonView.RPC("UnitDeathProcessRPC", PhotonTargets.AllBuffered , player.UserId, player.PlayerPoint.LastAttackerUserId, effAngle);
	}


	[PunRPC]
	public void UnitDeathProcessRPC(int userId, int lastAttackerUserId, Vector3 effAngle)
	{
		var player  = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);

		player.Death(lastAttackerUserId, effAngle);

		StartCoroutine( waitAndRevive( player ) );
	}

    IEnumerator waitAndRevive( PlayerModel player ) {

        yield return new WaitForSeconds(BattleConfig.UnitDeathFixCameraSec);

        // オーナーが復活RPC
        if ( player.UnitModel.PhotonView.isMine ) { 
            // Only the owner sends the revive, so it is broadcast once instead of once per client.
            photonView.RPC("rpcRevive", PhotonTargets.AllBuffered, player.UserId);
        }
    }

    [PunRPC]
    void rpcRevive( int userId ) {

        var player  = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);

        StartCoroutine( revive( player ) );
    }

    /// <summary>
    /// Moves the unit to respawn location PositionId - 1 (PositionId 1 uses the first entry) and
    /// resets its layer, input, shader and size. Input stays off until Revival runs after
    /// UnitReviveSec.
    /// </summary>
    IEnumerator revive( PlayerModel player )
	{

        // リスポーン位置へ移動
        player.UnitModel.PhotonView.transform.position = RalvizoSingletonMonoBehaviour<ResponeLocation>.Instance.responeLocationList[player.PositionId - 1].position;

        var unit = player.UnitModel.Unit;

        unit.SetGameObjectLayer( unit.layerName );
		unit.springInput.v2InputDirection = Vector2.zero;
		unit.springInput.v2InputDirectionJump = Vector2.zero;
        unit.ChangeShaderDefault();
        unit.springInput.SetActiveInput(false);

        unit.ChangeUnitSize(player.UnitModel.DefalutUnitParam.UnitSize);
        unit.ChangeModelSize( Vector3.one );

        PhotonSingletonMonoBehaviour<EffectController<EffectUnitArearance>>.Instance.PlaySetPosition(player.UnitModel.Unit.transThis.position, true);

        yield return new WaitForSeconds(BattleConfig.UnitReviveSec);

        player.Revival();
    }
}
}
