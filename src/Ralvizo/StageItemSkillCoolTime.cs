/*
 * Shortens skill cooldown on the client that controls the unit when the item is used, and sends no
 * RPC. For the local player it plays the effect and cuts the cooldown shown in that player's UI.
 * For another unit this client owns, it does the same through that unit's AI; any other unit is
 * left alone.
 */
using UnityEngine;

using Ralvizo;

namespace Ralvizo
{
	/// <summary>
	/// スキルCT短縮の挙動に関するクラス
	/// </summary>
	public class StageItemSkillCoolTime : PhotonSingletonMonoBehaviour<StageItemSkillCoolTime>
	{
		public void Process(PlayerModel player)
		{
			if (player.Myself)
			{
				// The effect anchors to the second effect point, so objListEffPoint needs at least
				// two entries.
				PhotonSingletonMonoBehaviour<EffectController<EffectItemSkillCoolTime>>.Instance.PlaySetTansform(
					player.UnitModel.Unit.objListEffPoint[1].transform, false);

				// スキルCTを削減する
				BattleUIMyUnit.Instance.SetSkillCoolTimeReduction(StageItemEntity.Instance.SkillCoolTimeReduction);
			}
			else if(player.UnitModel.Unit.isMine)
			{
				PhotonSingletonMonoBehaviour<EffectController<EffectItemSkillCoolTime>>.Instance.PlaySetTansform(
					player.UnitModel.Unit.objListEffPoint[1].transform, false);

				// スキルCTを削減する
				player.UnitModel.Unit.unitAI.SetSkillCoolTimeReduction(StageItemEntity.Instance.SkillCoolTimeReduction);
			}
		}
	}
}
