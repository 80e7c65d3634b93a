/*
 * Runs a unit's skill across the network. Initialize binds the skill to a player, attaches a
 * hidden charge effect to the unit and lets subclasses load their data. When isViewing is true,
 * Action asks every client to run MakeSkill; only the master client acts on it, spawning a skill
 * object and broadcasting rpcSetUnitObject. Otherwise Action sends a charge RPC and, after a
 * delay, rpcSkillStart, whose coroutine runs the subclass hooks around a timed wait and then calls
 * Clear. While the skill is live, HitObject damages each enemy collider once, and Update expires
 * those entries so the same target can be hit again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ralvizo;
using Lorroren.Common;

namespace Ralvizo{
	[RequireComponent(typeof(PhotonView))]
	public class BaseUnitSkill : Photon.MonoBehaviour {
		/// <summary>
		/// Set per prefab in the inspector; it selects the camera zoom in startCameraZoom, while
		/// getSkillTime reads the skill id from the player's parameters instead.
		/// </summary>
		[SerializeField] protected BattleSkillType skillType;
		public BattleSkillType SkillType{get{return skillType;}}
		public PlayerModel player;
		public Unit unit;
		public Transform transThis;
		
		float fTimeCounter;
		/// <summary>
		/// Chooses what Action does: false runs the charge-and-start sequence here and sets it
		/// true; true sends MakeSkill instead. SetActiveViewing is the only other writer.
		/// </summary>
		bool isViewing;
		/// <summary>
		/// Targets already hit, each with its remaining lockout in seconds; HitObject adds and
		/// checks entries, countTimer counts them down, and skillOperation empties the list at each
		/// skill start.
		/// </summary>
		List<ReHit> listReHit = new List<ReHit>();
		bool isCount = true;
		/// <summary>
		/// Sound played when the skill starts; subclasses may assign another value.
		/// </summary>
		protected Sound.Battle seType = Sound.Battle.Se_Skill_Explode;
		
		/// <summary>
		/// Subclass hooks, empty here. setData runs at the end of Initialize, actionPreProcess in
		/// Action before the charge, actionStart after the start sound, and actionEnd then
		/// actionPostProcess after Clear once the skill time has passed.
		/// </summary>
		protected virtual void setData(PlayerModel player){
		}
		
		protected virtual void actionPreProcess(){
		}
		
		protected virtual void actionStart(){
		}
		
		protected virtual void actionEnd(){
		}
		
		protected virtual void actionPostProcess(){
		}
		
		/// <summary>
		/// Leaves the skilling state and turns the player's Skill item state off, which lets Action
		/// run again; only the local player gets the item icon button re-enabled.
		/// </summary>
		public virtual void Clear(){
			unit.isSkilling = false;
			if(player.Myself){
				RalvizoSingletonMonoBehaviour <BattleUIMyUnit>.Instance.SetEnableItemIconButton(true);
			}
			player.UnitModel.StateByItem.ChangeState(BattleItemType.Skill, false);
		}
		
		protected virtual void startCameraZoom(){
			RalvizoSingletonMonoBehaviour<MainCamera>.Instance.SkillZoomForward(skillType);
		}
		
		/// <summary>
		/// Order matters: player and unit must be set before makeCharge reads the unit's effect
		/// spawn points, and setData then sees a fully bound instance. The re-hit list is reset so
		/// the component starts with no lockouts.
		/// </summary>
		public void Initialize(PlayerModel player){
			this.player = player;
			unit = player.UnitModel.Unit;
			listReHit = new List<ReHit>();
			makeCharge(player.UnitModel.Unit);
			setData(player);
			setTransform();
		}
		
		protected virtual void Update () {
			countTimer();
		}
		
		/// <summary>
		/// Parents a new charge effect under the unit's second effect spawn point at zero offset
		/// and hides it; rpcSkillCharge shows it and skillOperation hides it again.
		/// </summary>
		void makeCharge(Unit unit){
			GameObject obj = UnityEngine.Object.Instantiate(RalvizoSingletonMonoBehaviour <EffectEntity>.Instance.objSkillCharge) as GameObject;
			var objTrans = obj.transform;
			objTrans.SetParent(unit.colliderBlock.objListEffSponePoint[1].transform);
			objTrans.localPosition = Vector3.zero;
			objTrans.localScale = Vector3.one;
			objTrans.localEulerAngles = Vector3.zero;
			unit.objSkillCharge = obj;
			unit.SetActiveSkillCharge(false);
		}
		
		void setTransform(){
			var thisTrans = this.transform;
			thisTrans.localPosition = Vector3.zero;
			thisTrans.localScale = Vector3.one;
		}
		
		/// <summary>
		/// Maps the player's skill id to a duration from UnitSkillEntity; ids other than Aura,
		/// Laser, Flame and Sonic get 1 second.
		/// </summary>
		float getSkillTime(){
			float fTime = 1f;
			var skillId = player.UnitModel.UnitSkillParam.SkillId;
			switch(skillId){
				case (int)BattleSkillType.Aura:
					fTime = RalvizoSingletonMonoBehaviour <UnitSkillEntity>.Instance.fAuraTime;
					break;
				case (int)BattleSkillType.Laser:
					fTime = RalvizoSingletonMonoBehaviour <UnitSkillEntity>.Instance.fLaserTime;
					break;
				case (int)BattleSkillType.Flame:
					fTime = RalvizoSingletonMonoBehaviour <UnitSkillEntity>.Instance.fFlameTime;
					break;
				case (int)BattleSkillType.Sonic:
					fTime = RalvizoSingletonMonoBehaviour <UnitSkillEntity>.Instance.fSonicTime;
					break;
			}
			return fTime;
		}
		
		/// <summary>
		/// Only the owning client resolves hits, so damage is sent once. A collider qualifies when
		/// tagged as a unit, belongs to a player on another team that is not invincible, and is not
		/// already in listReHit. Example: with fSkillReHitTime 0.5, a target hit at t=0 is refused
		/// until countTimer drops its entry at about t=0.5.
		/// </summary>
		public bool HitObject(Collider2D collider, Transform _myTrans){
			if(unit.isMine == false){
				return false;
			}
			if(collider.gameObject.tag == TagName.UNIT && collider.gameObject != unit){
				var myPlayer = player;
				var attackedPlayer = PhotonSingletonMonoBehaviour <PlayerController>.Instance.GetPlayer(collider);
				if(myPlayer.TeamId != attackedPlayer.TeamId){
					if(attackedPlayer.UnitModel.Unit.isInvicible){
						return false;
					}
					for (int i = 0, n = listReHit.Count; i < n; i++) {
						if(listReHit[i].objTarget == collider.gameObject){
							return false;
						}
					}
					var reHit = new ReHit();
					reHit.fTimeCounter = RalvizoSingletonMonoBehaviour <DataEntity>.Instance.fSkillReHitTime;
					reHit.objTarget = collider.gameObject;
					listReHit.Add(reHit);
					// Direction passed to the attack: +1 when the target lies to the right of
					// _myTrans, -1 when it is to the left or at the same x.
					int iFace = 1;
					if(_myTrans.position.x >= collider.transform.position.x){
						iFace = -1;
					}
					PhotonSingletonMonoBehaviour <Attack>.Instance.AttackProcessSkill(myPlayer, attackedPlayer, player.UnitModel.UnitSkillParam.Power, player.UnitModel.UnitSkillParam.Attack, iFace);
					SingletonMonoBehaviour <SoundManager>.Instance.Play(Sound.Battle.Se_Unit_HitSkill);
					return true;
				}
			}
			return false;
		}
		
		private void countTimer(){
			if(isCount){
				// Walks backwards so RemoveAt does not shift entries that are still to be visited.
				for (int i = listReHit.Count - 1; i >= 0; i--) {
					listReHit[i].fTimeCounter -= Time.deltaTime;
					if(listReHit[i].fTimeCounter <= 0){
						listReHit.RemoveAt(i);
					}
				}
			}
		}
		
		/// <summary>
		/// Does nothing while the player's Skill item state is on; Clear turns it off again.
		/// </summary>
		public void Action(){
			if(player.UnitModel.StateByItem.Check(BattleItemType.Skill)){
				return;
			}
			if(isViewing){
				photonView.RPC("MakeSkill", PhotonTargets.AllBuffered);
				return;
			}
			actionPreProcess();
			isViewing = true;
			StartCoroutine(action());
		}
		
		/// <summary>
		/// The charge RPC carries the current facing as an int so every client rotates the unit the
		/// same way; AllBuffered also replays both calls to clients that join later.
		/// </summary>
		IEnumerator action(){
			photonView.RPC("rpcSkillCharge", PhotonTargets.AllBuffered, (int)unit.enumRotate);
			yield return new WaitForSeconds(RalvizoSingletonMonoBehaviour <DataEntity>.Instance.fItemSKillDelay);
			photonView.RPC("rpcSkillStart", PhotonTargets.AllBuffered);
		}
		
		[PunRPC]
		public void rpcSkillCharge(int rotate) {
			unit.enumRotate = (Unit.EnumRotate)rotate;
			unit.FreezePosition();
			unit.isSkilling = true;
			unit.SetGameObjectLayer(LayerName.RECEIVE_ATTACK_UNIT);
			unit.SetActiveSkillCharge(true);
			unit.RotateFlont();
			unit.unitMotion.Blast_B();
			unit.SetActiveJumpAura(false);
			SetSkillChargeEffect(false);
			
			unit.isAttack = false;
			unit.springInput.v2InputDirectionJump = Vector2.zero;
			unit.springInput.v2InputDirection = Vector2.zero;
			
			player.UnitModel.SkillCharge();
			if(player.Myself){
				startCameraZoom();
			}
		}
		
		[PunRPC]
		public void rpcSkillStart() {
			StartCoroutine(skillOperation());
		}
		
		/// <summary>
		/// Runs on each client. The re-hit list is emptied so targets struck by an earlier use can
		/// be hit again, then the coroutine waits getSkillTime seconds before Clear and the end
		/// hooks.
		/// </summary>
		IEnumerator skillOperation() {
			unit.SetActiveSkillCharge(false);
			unit.isSkilling = true;
			unit.SetActiveJumpAura(false);
			unit.isAttack = false;
			unit.springInput.v2InputDirectionJump = Vector2.zero;
			unit.springInput.v2InputDirection = Vector2.zero;
			this.gameObject.SetActive(true);
			listReHit = new List<ReHit>();
			listReHit.Clear();
			SingletonMonoBehaviour <SoundManager>.Instance.Play(seType);
			actionStart();
			yield return new WaitForSeconds(getSkillTime());
			Clear();
			actionEnd();
			actionPostProcess();
		}
		
		public void SetActiveViewing(bool isActive){
			isViewing = isActive;
		}
		
		[PunRPC]
		public void SetSkillChargeEffect(bool isActive){
			unit.SetActiveSkillHave(isActive);
		}
		
		[PunRPC]
		public void MakeSkill(){
			if(!PhotonNetwork.isMasterClient){
				return;
			}
			var obj = RalvizoSingletonMonoBehaviour <UnitSkillMake>.Instance.Instantiate(player);
			var skillPhotonView = obj.GetPhotonView();
			photonView.RPC("rpcSetUnitObject", PhotonTargets.AllBuffered, skillPhotonView.viewID, player.UserId);
		}
		
		[PunRPC]
		public void rpcSetUnitObject(int skillViewId, int userId){
			StartCoroutine(setUnitObject(skillViewId, userId));
		}
		
		/// <summary>
		/// The spawned object's PhotonView may not exist yet on a receiving client, so this polls
		/// once per frame until Find returns it, then attaches it to the player and calls Skill.
		/// </summary>
		IEnumerator setUnitObject(int skillViewId, int userId){
			var skillView = PhotonView.Find(skillViewId);
			var targetPlayer = PhotonSingletonMonoBehaviour <PlayerController>.Instance.GetPlayerByUserId(userId);
			while(skillView == null){
				yield return null;
				skillView = PhotonView.Find(skillViewId);
			}
			RalvizoSingletonMonoBehaviour <UnitSkillMake>.Instance.SetSkillObject(targetPlayer, skillView);
			targetPlayer.Skill();
		}
		
		[System.Serializable]public class ReHit{
			public float fTimeCounter;
			public GameObject objTarget;
		}
	}
}
