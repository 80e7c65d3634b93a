/*
 * Builds a networked battle unit. Instantiate spawns the unit prefab as a scene object at the
 * player's position, and SetUnitObject then dresses it on each client. The all-player pass parents
 * and names the unit and adds a collider block with its effects. It then adds the 3D model and
 * animator, team-dependent outline and invincible and invisible materials, aura and jump effects,
 * the physics layer and size, and a name plate and balloon. A second pass runs only for the local
 * player and fills the battle UI, skill button and follow camera. Effects read the collider
 * block's spawn point lists, so setColliderObject must run before any of them is parented.
 */
using UnityEngine;

namespace Ralvizo {
	public class MakeUnit : PhotonSingletonMonoBehaviour <MakeUnit> {
		/// <summary>
		/// Parent for every unit object; setName moves each unit under it.
		/// </summary>
		public	GameObject		UnitAllManager;

		/// <summary>
		/// Resources-relative paths; UnitPath goes to PhotonNetwork.InstantiateSceneObject, while
		/// the collider and animator paths get a prefab name appended.
		/// </summary>
		public		static readonly	string		UnitPath						= "Prefabs/Battle/Unit/Unit";
		public		static readonly	string		UnitModelDefaultPath			= "Model/Battle/Character/";
		public		static readonly	string		UnitColliderPath				= "Prefabs/Battle/Unit/UnitCollider/";
		public		static readonly	string		UnitAnimatorPath				= "Model/Battle/CharacterAnimaation/Animator/";
		public		static readonly	string		Unit3dModelAssetBundlePath		= "prefabs/model/battle/character/";
		
		/// <summary>
		/// A scene object belongs to the room rather than a player, and PUN only allows creating
		/// one from the master client; it is created in group 0 with no instantiation data.
		/// </summary>
		public GameObject Instantiate(PlayerModel player){
			GameObject unitObj = PhotonNetwork.InstantiateSceneObject(UnitPath, player.Position, Quaternion.identity, 0, null);	
			return unitObj;
		}
		
		/// <summary>
		/// Called for each target player; the second step returns at once unless the target is the
		/// local player.
		/// </summary>
		public void SetUnitObject(PlayerModel myPlayer, PlayerModel targetPlayer, BattleRuleType rule){
			setUnitObjectForAllPlayer(myPlayer, targetPlayer, rule);
			setUnitObjectForMyself(myPlayer, targetPlayer, rule);
		}
		
		private void setUnitObjectForAllPlayer(PlayerModel myPlayer, PlayerModel targetPlayer, BattleRuleType rule){
			setName(targetPlayer);
			setColliderObject(targetPlayer);
			setModel(targetPlayer);
			setModelMaterial(targetPlayer);
			setJumpAura(targetPlayer);
			MakeSkillHaveEff(targetPlayer);
			MakinfiniteJumpEff(targetPlayer);
			MakeJumpFootEff(targetPlayer);
			setTeamColliderSet(myPlayer, targetPlayer, rule);
			setUnitSize(targetPlayer);
			
			var namePlate = makeNamePlate(myPlayer, targetPlayer, rule);
			var balloon = makeBalloon(myPlayer, targetPlayer, rule);
			targetPlayer.SetUnitOptionParts(namePlate, balloon);
		}
		
		private void setUnitObjectForMyself(PlayerModel myPlayer, PlayerModel targetPlayer, BattleRuleType rule){
			if(targetPlayer.Myself == false){
				return;
			}
			
			var unitSprite = BattleLogic.GetUnitIcon(targetPlayer.UnitModel.UnitMstId);
			var unitIconData = new UnitIcon.UnitIconData();
			// Solo and Guide matches turn isNonPlayingCheckTargetUser off on the local unit's
			// input; every other match type turns it on.
			if(PhotonSingletonMonoBehaviour <BattleController>.Instance.MatchType == BattleMatchType.Solo 
			|| PhotonSingletonMonoBehaviour <BattleController>.Instance.MatchType == BattleMatchType.Guide){
				targetPlayer.UnitModel.Unit.springInput.isNonPlayingCheckTargetUser = false;
			}else{
				targetPlayer.UnitModel.Unit.springInput.isNonPlayingCheckTargetUser =true;
			}
			unitIconData.iLv = targetPlayer.UnitModel.UnitLevel;
			unitIconData.iStar = targetPlayer.UnitModel.UnitMst.rarity;
			unitIconData.iStarMax = targetPlayer.UnitModel.UnitMst.maxRarity;
			unitIconData.iElement = targetPlayer.UnitModel.UnitParam.Element;
			unitIconData.spriteUnit = unitSprite;
			RalvizoSingletonMonoBehaviour <BattleUIMyUnit>.Instance.SetUIUnit(unitIconData);
			// The icon is looked up by skill id, then by element, so both must be valid indexes
			// into the sprite tables.
			RalvizoSingletonMonoBehaviour <BattleUIMyUnit>.Instance.SetSkillIcon(
				RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListSkillIcon[targetPlayer.UnitModel.UnitSkillParam.SkillId].spriteSkillElement[targetPlayer.UnitModel.UnitParam.Element]);
			RalvizoSingletonMonoBehaviour <BattleUIMyUnit>.Instance.SetUISkillButton(targetPlayer.UnitModel.UnitSkillParam.CoolTime);
			setFollowCamera(targetPlayer.UnitModel.UnitObject);
			RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetDamagePointMyUnit(targetPlayer);
			
			// PinHole is optional in the scene; when present it gets the main camera and the unit
			// as target and starts hidden.
			if(RalvizoSingletonMonoBehaviour <PinHole>.Instance != null){
				RalvizoSingletonMonoBehaviour<PinHole>.Instance.SetCamera(RalvizoSingletonMonoBehaviour<CameraController>.Instance.cameraMain);
				RalvizoSingletonMonoBehaviour<PinHole>.Instance.SetTarget(targetPlayer.UnitModel.UnitObject);
				RalvizoSingletonMonoBehaviour<PinHole>.Instance.setActive(false);
			}
		}
		
		public void MakeStartCutIn(int myTeamId, string userName, int teamId, int positionId, int unitMstId, int unitUniqueId){
			var unitCutIn = BattleLogic.GetUnitCutIn(unitMstId);
			// Positions 3 and below count as the same team, e.g. position 3 gives true and
			// position 4 gives false.
			var isSameTeam = positionId <= 3;
 			RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.MakeStartCutIn(
											unitCutIn,
											userName,
											myTeamId,
											teamId,
											isSameTeam);
		}
		
		/// <summary>
		/// Moves the unit under UnitAllManager and renames it to the user id as text, e.g. user 42
		/// gives "42".
		/// </summary>
		private void setName(PlayerModel player){
			player.UnitModel.Unit.transform.SetParent(UnitAllManager.transform);
			player.UnitModel.Unit.gameObject.name = player.UserId.ToString();
		}
		
		/// <summary>
		/// Loads the ColliderBlock prefab, parents it to the unit and wires its head and foot
		/// colliders back to the unit. It copies the prefab's body box and circle shapes onto the
		/// unit's own 2D colliders and disables the prefab's objects, so only the unit's colliders
		/// take part in physics.
		/// </summary>
		private void setColliderObject(PlayerModel player){
			var unitModel = player.UnitModel;
			var unit = player.UnitModel.Unit;
			
			var obj = Instantiate(Resources.Load(UnitColliderPath + "ColliderBlock", typeof(GameObject))) as GameObject;
			obj.name = "Collider";
			var objTrans = obj.transform;
			objTrans.SetParent(unit.transThis);
			objTrans.localPosition = Vector3.zero;
			objTrans.localScale = new Vector3(1,1,1);
			unit.colliderBlock = objTrans.GetComponent<ColliderBlock>();
			unit.colliderBlock.headCollider.unit = unit;
			unit.colliderBlock.footCollider.unit = unit;
			unit.footCollider = unit.colliderBlock.footCollider;
			unit.footCollider.InitTrans();
			unit.headCollider = unit.colliderBlock.headCollider;
			
			// Later effect steps index these spawn point lists from 0 to 2, so this assignment
			// must come before them.
			unit.objListEffPoint = unit.colliderBlock.objListEffSponePoint;
			unit.objListSkillPoint = unit.colliderBlock.objListSkillSponePoint;
			
			setAbnormalEff(unit.colliderBlock);
			setBlastEff(unit.colliderBlock);
			setItemJumEff(unit.colliderBlock, unitModel);
			SetCesspoolEff(unit.colliderBlock);
			
			var boxCollider = unit.gameObject.GetComponent<BoxCollider2D>();
			var collider = unit.colliderBlock.objBodyCollider.GetComponent<BoxCollider2D>();
			boxCollider.offset = collider.offset;
			boxCollider.size = collider.size;
			collider.gameObject.SetActive(false);
			
			var circleCollider = unit.gameObject.GetComponent<CircleCollider2D>();
			var circle2d = unit.colliderBlock.circleCollider;
			circleCollider.offset = circle2d.offset;
			circleCollider.radius = circle2d.radius;
			circle2d.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Burn, freeze and gravity effects sit at spawn point 0, darkness at 1 and tornado at 2;
		/// all start hidden.
		/// </summary>
		private void setAbnormalEff(ColliderBlock colliderBlock){
			colliderBlock.SetObjectAbnormalEffBurn(setAbnormalEffMakeObject(colliderBlock.objListEffSponePoint[0], RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objAbnormalPrefabBurn));
			colliderBlock.SetObjectAbnormalEffIce(setAbnormalEffMakeObject(colliderBlock.objListEffSponePoint[0], RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objAbnormalPrefabFreeze));
			colliderBlock.SetObjectAbnormalEffSlow(setAbnormalEffMakeObject(colliderBlock.objListEffSponePoint[0], RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objAbnormalPrefabGravity));
			colliderBlock.SetObjectAbnormalEffDark(setAbnormalEffMakeObject(colliderBlock.objListEffSponePoint[1], RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objAbnormalPrefabDarkness));
			colliderBlock.SetObjectAbnormalEffTornado(setAbnormalEffMakeObject(colliderBlock.objListEffSponePoint[2], RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objAbnormalPrefabTornado));
			
			colliderBlock.SetActiveAbnormalEffBurn(false);
			colliderBlock.SetActiveAbnormalEffIce(false);
			colliderBlock.SetActiveAbnormalEffSlow(false);
			colliderBlock.SetActiveAbnormalEffDark(false);
			colliderBlock.SetActiveAbnormalEffTornado(false);
		}
		
		/// <summary>
		/// Shared helper for the effects attached to a unit: keeps the prefab name and parents the
		/// instance to the point at zero offset and unit scale. Its rotation is not reset.
		/// </summary>
		GameObject setAbnormalEffMakeObject(GameObject objSetPoint, GameObject objPrefab){
			var obj = UnityEngine.Object.Instantiate(objPrefab);
			obj.name = objPrefab.name;
			var objTrans = obj.transform;
			objTrans.SetParent(objSetPoint.transform);
			objTrans.localPosition = Vector3.zero;
			objTrans.localScale = Vector3.one;
			return obj;
		}
		
		private void setBlastEff(ColliderBlock colliderBlock){
			colliderBlock.objBlastS = setAbnormalEffMakeObject(colliderBlock.objListEffSponePoint[1], RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objUnitBlastS);
			colliderBlock.objBlastL = setAbnormalEffMakeObject(colliderBlock.objListEffSponePoint[1], RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objUnitBlastL);
			colliderBlock.SetActiveBlastS(false);
			colliderBlock.SetActiveBlastL(false);
		}
		
		private void setItemJumEff(ColliderBlock colliderBlock, BattleUnitModel unitModel){
			colliderBlock.objItemJump = setAbnormalEffMakeObject(colliderBlock.objListEffSponePoint[2], RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objItemJumpS);
			colliderBlock.SetActiveItemJump(false);
		}
		
		private void SetCesspoolEff(ColliderBlock colliderBlock){
			// Only the first entry of the cesspool prefab array is used.
			colliderBlock.objCesspoolEff = setAbnormalEffMakeObject(colliderBlock.objListEffSponePoint[1], RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objArrayCesspoolEffPrefab[0]);
			colliderBlock.SetActiveCesspool(false);
		}
		
		/// <summary>
		/// Instantiates the model chosen by UnitMstId under the model block, records it in
		/// objModelList, and gives its Animator a fresh copy of the Animator125 controller.
		/// </summary>
		private void setModel(PlayerModel player){
			var unitObj = UnityEngine.Object.Instantiate(BattleLogic.GetUnit3DModelObject(player.UnitModel.UnitMstId));
			var runtimeAnimatorController = Instantiate(Resources.Load(UnitAnimatorPath + "Animator125", typeof(RuntimeAnimatorController))) as RuntimeAnimatorController;
			
			var unit = player.UnitModel.Unit;
			unitObj.name = "Model";
			var objTrans = unitObj.transform;
			objTrans.SetParent(unit.transModelBlock);
			objTrans.localPosition = Vector3.zero;
			objTrans.localScale = new Vector3(1,1,1);
			objTrans.rotation = new Quaternion(0,180,0,0);
			unitObj.SetActive(true);
			unit.objModelList.Add(unitObj);
			
			unit.unitMotion.SetAnimator(unitObj.GetComponent<Animator>());
			unitObj.GetComponent<Animator>().runtimeAnimatorController = runtimeAnimatorController;
		}
		
		/// <summary>
		/// Takes the first SkinnedMeshRenderer found under the unit, so setModel must already have
		/// added the model. Shadows and probes are turned off; units on the local player's team,
		/// including the local unit, get a 0.03 black outline, all others a 0.09 red one.
		/// </summary>
		private void setModelMaterial(PlayerModel player){
			var unit = player.UnitModel.Unit;
			var teamId = player.TeamId;
			var myTeamId = PhotonSingletonMonoBehaviour <PlayerController>.Instance.MyPlayer.TeamId;
			var meshRenderListModel = unit.gameObject.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
			unit.meshRenderListModel = meshRenderListModel[0];
			unit.meshRenderListModel.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			unit.meshRenderListModel.receiveShadows = false;
			unit.meshRenderListModel.useLightProbes = false;
			unit.meshRenderListModel.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
			if(teamId == myTeamId){
				unit.meshRenderListModel.material.SetFloat("_Outline", 0.03f);
				unit.meshRenderListModel.material.SetColor("_OutlineColor", new Color(0f, 0f, 0f));
			}else{
				unit.meshRenderListModel.material.SetFloat ("_Outline", 0.09f);
				unit.meshRenderListModel.material.SetColor ("_OutlineColor", new Color (1f, 0f, 0f));
			}
			
			// Keeps the current material as the default, builds an invincible material that
			// carries the model's _MainTex and _MainTex2 textures, and a plain invisible copy;
			// ChangeShaderDefault then selects the default.
			unit.materialListDefault = meshRenderListModel[0].material;
			Material meshRenderMat = Instantiate(RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.materialInvicible);
			meshRenderMat.mainTexture = meshRenderListModel[0].material.mainTexture;
			meshRenderMat.SetTexture("_MainTex", meshRenderListModel[0].material.GetTexture ("_MainTex"));
			meshRenderMat.SetTexture("_MainTex2", meshRenderListModel[0].material.GetTexture ("_MainTex2"));
			unit.materialListInvicible =  meshRenderMat;
			Material invisibleMat = Instantiate(RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.materialInvisible);
			unit.materialListInvisible =  invisibleMat;
			unit.ChangeShaderDefault();
		}
		
		private GameObject makeNamePlate(PlayerModel myPlayer, PlayerModel targetPlayer, BattleRuleType rule){
			var namePlate = RalvizoSingletonMonoBehaviour<BattleNamePlateManager>.Instance.MakeNamePlate(myPlayer, targetPlayer, rule);
			return namePlate;
		}
		
		private GameObject makeBalloon(PlayerModel myPlayer, PlayerModel targetPlayer, BattleRuleType rule){
			var unitSprite = BattleLogic.GetUnitIcon(targetPlayer.UnitModel.UnitMstId);
			var balloon = RalvizoSingletonMonoBehaviour<BattleBalloonManager>.Instance.MakeBalloon(myPlayer, targetPlayer, rule, unitSprite);
			return balloon;
		}
		
		/// <summary>
		/// Picks the aura prefab by element; unknown elements fall back to the fire aura. The
		/// instance starts hidden at spawn point 1 and is stored on the unit.
		/// </summary>
		private void setJumpAura(PlayerModel player){
			var unitModel = player.UnitModel;
			var unit = player.UnitModel.Unit;
			
			GameObject effectObj = null;
			var element = unitModel.UnitParam.Element;
			switch(element){
				case (int)ElementType.Fire:
					effectObj = RalvizoSingletonMonoBehaviour <EffectEntity>.Instance.objUnitAttrAuraFire;
					break;
				case (int)ElementType.Water:
					effectObj = RalvizoSingletonMonoBehaviour <EffectEntity>.Instance.objUnitAttrAuraWater;
					break;
				case (int)ElementType.Wind:
					effectObj = RalvizoSingletonMonoBehaviour <EffectEntity>.Instance.objUnitAttrAuraWind;
					break;
				case (int)ElementType.Light:
					effectObj = RalvizoSingletonMonoBehaviour <EffectEntity>.Instance.objUnitAttrAuraLight;
					break;
				case (int)ElementType.Dark:
					effectObj = RalvizoSingletonMonoBehaviour <EffectEntity>.Instance.objUnitAttrAuraDark;
					break;
				default:
					effectObj = RalvizoSingletonMonoBehaviour <EffectEntity>.Instance.objUnitAttrAuraFire;
					break;
			}
			
			var obj = Instantiate(effectObj);
			obj.name = "JumpAura";
			obj.SetActive(false);
			var objTrans = obj.transform;
			objTrans.SetParent(unit.objListEffPoint[1].transform);
			objTrans.localPosition = Vector3.zero;
			objTrans.localScale = Vector3.one;
			unit.transJumpAura = objTrans;
		}
		
		/// <summary>
		/// Hidden skill-have effect at spawn point 1, stored on the unit.
		/// </summary>
		private void MakeSkillHaveEff(PlayerModel player){
			var unit = player.UnitModel.Unit;
			
			var obj = Instantiate(RalvizoSingletonMonoBehaviour <EffectEntity>.Instance.objUnitSkillHave) as GameObject;
			obj.name = "SKillHave";
			obj.SetActive(false);
			var objTrans = obj.transform;
			objTrans.SetParent(unit.objListEffPoint[1].transform);
			objTrans.localPosition = Vector3.zero;
			objTrans.localScale = Vector3.one;
			unit.objSkillHave = obj;
		}
		
		/// <summary>
		/// Infinite-jump effect at spawn point 0, handed to the collider block and hidden.
		/// </summary>
		private void MakinfiniteJumpEff(PlayerModel player){
			var unit = player.UnitModel.Unit;
			
			var obj = Instantiate(RalvizoSingletonMonoBehaviour <EffectEntity>.Instance.objUnitInfiniteJump) as GameObject;
			obj.name = "InfiniteJump";
			obj.SetActive(false);
			var objTrans = obj.transform;
			objTrans.SetParent(unit.objListEffPoint[0].transform);
			objTrans.localPosition = Vector3.zero;
			objTrans.localScale = Vector3.one;
			unit.colliderBlock.SetObjectInfiniteJump(obj);
			unit.colliderBlock.SetActiveInfiniteJump(false);
		}
		
		/// <summary>
		/// Each unit calls AddMakeEff twice on the jump-foot effect controller for its element;
		/// unknown elements use the fire controller.
		/// </summary>
		private void MakeJumpFootEff(PlayerModel player){
			var element = player.UnitModel.UnitParam.Element;
			switch(element){
				case (int)ElementType.Fire:
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootFire>>.Instance.AddMakeEff();
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootFire>>.Instance.AddMakeEff();
					break;
				case (int)ElementType.Water:
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootWater>>.Instance.AddMakeEff();
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootWater>>.Instance.AddMakeEff();
					break;
				case (int)ElementType.Wind:
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootWind>>.Instance.AddMakeEff();
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootWind>>.Instance.AddMakeEff();
					break;
				case (int)ElementType.Light:
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootLight>>.Instance.AddMakeEff();
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootLight>>.Instance.AddMakeEff();
					break;
				case (int)ElementType.Dark:
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootDark>>.Instance.AddMakeEff();
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootDark>>.Instance.AddMakeEff();
					break;
				default:
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootFire>>.Instance.AddMakeEff();
					PhotonSingletonMonoBehaviour <EffectController <EffectUnitJumpFootFire>>.Instance.AddMakeEff();
					break;
			}
		}
		
		/// <summary>
		/// The locally owned, non-scene view gets MY_UNIT. Otherwise the same team gives ALLY_UNIT,
		/// and other teams get OTHER_UNIT under BattleRoyal and ENEMY_UNIT under every other rule.
		/// layerName keeps the chosen layer on the unit as well.
		/// </summary>
		private void setTeamColliderSet(PlayerModel myPlayer, PlayerModel targetPlayer, BattleRuleType rule){
			var photonView = targetPlayer.UnitModel.PhotonView;
			var unit = targetPlayer.UnitModel.Unit;
			if(photonView.isMine && !photonView.isSceneView){
				unit.layerName = LayerName.MY_UNIT;
				unit.SetGameObjectLayer(LayerName.MY_UNIT);
			}else{	
				if(myPlayer.TeamId == targetPlayer.TeamId){
					unit.layerName = LayerName.ALLY_UNIT;
					unit.SetGameObjectLayer(LayerName.ALLY_UNIT);
				}else if(rule == BattleRuleType.BattleRoyal){
					unit.layerName = LayerName.OTHER_UNIT;
					unit.SetGameObjectLayer(LayerName.OTHER_UNIT);
				}else{
					unit.layerName = LayerName.ENEMY_UNIT;
					unit.SetGameObjectLayer(LayerName.ENEMY_UNIT);
				}
			}
		}
		
		/// <summary>
		/// Makes the main camera follow the given object and starts the game-start zoom; only the
		/// local pass calls it.
		/// </summary>
		private void setFollowCamera(GameObject playerUnit){
			RalvizoSingletonMonoBehaviour<MainCamera>.Instance.SetFollowTarget(playerUnit);
			RalvizoSingletonMonoBehaviour<MainCamera>.Instance.StartGameStartZoom();
		}
		
		/// <summary>
		/// Applies the size from the default unit parameters, not the current ones.
		/// </summary>
		private void setUnitSize(PlayerModel player){
			var unit = player.UnitModel.Unit;
			unit.ChangeUnitSize(player.UnitModel.DefalutUnitParam.UnitSize);
		}
		
		/// <summary>
		/// Writes _Evolution as 0 for neither flag, 1 for Evo50 only and 2 for Evo61 only; with
		/// both flags set no branch matches and the material keeps its current value.
		/// </summary>
		public void SetModelEvolutionVersion(Material material, bool isActiveEvo50, bool isActiveEvo61){
			if(!isActiveEvo50 && !isActiveEvo61){
				material.SetInt("_Evolution", 0);
			}else if(isActiveEvo50 && !isActiveEvo61){
				material.SetInt("_Evolution", 1);
			}else if(!isActiveEvo50 && isActiveEvo61){
				material.SetInt("_Evolution", 2);
			}
		}
	}
}
