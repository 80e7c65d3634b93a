/*
 * Holds one battle unit's state: master and user data copied in the constructor, scene components
 * attached later, and the HP, lives and adjustable parameters that change during battle. Setup
 * runs in steps. The constructor builds parameters, abilities, element data, the AI move pattern
 * and the voice. SetUnitPhotonView binds the networked GameObject and its components,
 * SetUnitOptionParts attaches the name plate and balloon and pushes the first HP, and
 * SetMemoryFalsificationDetection supplies the object that every parameter setter reports to.
 * Death hides the unit and clears its states, CanRevival and DecrementLifePoint track lives, and
 * the Revival coroutine brings the unit back with a timed invincibility window.
 */
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
	[System.Serializable]
	public class BattleUnitModel
	{
		/// <summary>
		/// True only for the unit the local player controls; gates voice lines, HUD updates and the
		/// death count.
		/// </summary>
		private bool myself;
		/// <summary>
		/// Created in the constructor; SetUnitOptionParts later moves its instance under the unit's
		/// GameObject.
		/// </summary>
		private SoundCriModel voice;
		/// <summary>
		/// Set by SetUnitPhotonView; Revival passes it to EscapeLineController to drop the unit
		/// from the escape line.
		/// </summary>
		private PlayerModel player;

		[SerializeField]
		private bool isEnemy;

		[SerializeField]
		private bool isBoss;

		[SerializeField]
		private UnitMstRecord unitMst;

		[SerializeField]
		private long userUnitDataId;

		[SerializeField]
		private int unitMstId;

		[SerializeField]
		private int unitUniqueId;

		[SerializeField]
		private int unitLevel;

		[SerializeField]
		private Unit unit;

		[SerializeField]
		private UnitMotion motion;

		[SerializeField]
		private PhotonUnit photonUnit;

		[SerializeField]
		private PhotonView photonView;

		[SerializeField]
		private PhotonView photonSkillView;

		[SerializeField]
		private int photonViewId;

		[SerializeField]
		private GameObject unitObject;

		[SerializeField]
		private UnitAI unitAI;

		private BaseUnitSkill unitSkill;

		/// <summary>
		/// Starting number of lives; CanRevival treats 0 as unlimited lives.
		/// </summary>
		[SerializeField]
		private int initialLifePoint;

		/// <summary>
		/// Remaining lives; DecrementLifePoint lowers it and never takes it below 0.
		/// </summary>
		[SerializeField]
		private int nowLifePoint;

		[SerializeField]
		private GameObject namePlate;

		private BattleNamePlatePrefab namePlatePrefab;

		[SerializeField]
		private GameObject balloon;

		private BattleBalloonPrefab balloonPrefab;

		[SerializeField]
		private UnitParameter unitParam;

		[SerializeField]
		private UnitSkillParameter unitSkillParam;

		[SerializeField]
		private BattleUnitElementModel unitElement;

		[SerializeField]
		private UnitAbilityModel unitAbility;

		[SerializeField]
		private StateByItemModel stateByItem;

		[SerializeField]
		private StateByTrapModel stateByTrap;

		/// <summary>
		/// Baseline parameters; ClearUnitParam copies them back over unitParam.
		/// </summary>
		[SerializeField]
		private UnitParameter defalutUnitParam;

		public Vector3 LastPosition { get; private set; }

		[SerializeField]
		private AiMovePatternModel aiMovePattern;
		/// <summary>
		/// Stays null until SetMemoryFalsificationDetection runs; ClearUnitParam and every SetParam
		/// method call it without a null check.
		/// </summary>
		private MemoryDetection memoryDetection;


		public BattleUnitModel(
			bool myself,
			bool isEnemy,
			bool isBoss,
			BattleUserUnitDataRecord userUnit,
			List<BattleUserUnitDataRecord> userUnitList,
			UnitMstRecord unitMst,
			UnitSkillMstRecord unitSkillMst,
			List<UnitAbilitySetMstRecord> abilitySetMstList,
			AbilityMstEntity abilityMstEntity,
			BattleCpuMovePatternMstRecord aiMovePatternMst,
			List<BattleCpuMovePatternDetailMstRecord> aiMoveDetailPatternMstList
		)
		{
			// userUnit and unitMst are dereferenced at once, so neither may be null; the
			// scene-side fields stay unset until SetUnitPhotonView and SetUnitOptionParts run.
			this.myself = myself;
			this.isEnemy = isEnemy;
			this.isBoss = isBoss;
			this.userUnitDataId = userUnit.userUnitDataId;
			this.unitMst = unitMst;
			this.unitMstId = unitMst.unitMstId;
			this.unitUniqueId = unitMst.unitUniqueId;
			this.unitLevel = userUnit.unitLevel;

			// ライフ
			this.initialLifePoint = userUnit.lifePoint;
			// Both counters start from the same value, so a record with lifePoint 0 gives
			// initialLifePoint 0, which CanRevival reads as unlimited lives.
			this.nowLifePoint = userUnit.lifePoint;

			// スキル関連データ 
			this.unitSkillParam = new UnitSkillParameter(userUnit, unitSkillMst);

			// エレメント関連データ
			this.unitElement = new BattleUnitElementModel(userUnit, userUnitList);

			// 特権関連データ
			this.unitAbility = AbilityFactory.Create(userUnit, userUnitList, abilitySetMstList, abilityMstEntity);

			// ユニットのパラメータ設定
			this.defalutUnitParam = new UnitParameter(userUnit, unitAbility);
			// UnitParameter is a struct, so this assignment copies it; later writes to unitParam
			// (HP, jump, power and so on) leave defalutUnitParam unchanged, and that is what lets
			// ClearUnitParam restore the baseline.
			this.unitParam = this.defalutUnitParam;

			//AI移動パターン
			this.aiMovePattern = new AiMovePatternModel(aiMovePatternMst, aiMoveDetailPatternMstList);

			//ボイス
			voice = SingletonMonoBehaviour<SoundManager>.Instance.CreateVoice(unitMst.unitUniqueId, unitMst.rarity);
		}

		public SoundCriModel Voice { get { return voice; } }

		public bool IsEnemy { get { return this.isEnemy; } }
		public bool IsBoss { get { return this.isBoss; } }
		public UnitMstRecord UnitMst { get { return this.unitMst; } }

		public long UserUnitDataId { get { return this.userUnitDataId; } }
		public int UnitMstId { get { return this.unitMstId; } }
		public int UnitUniqueId { get { return this.unitUniqueId; } }
		public int UnitLevel { get { return this.unitLevel; } }

		/// <summary>
		/// ユニットデータ。マスタデータからユーザーデータにコピーして戦闘中に更新を行うのが主な役目
		/// </summary>
		public Unit Unit { get { return this.unit; } }
		public UnitMotion Motion { get { return this.motion; } }
		public PhotonUnit PhotonUnit { get { return this.photonUnit; } }

		/// <summary>
		/// ユニット同期のための同期情報
		/// </summary>
		public PhotonView PhotonView { get { return this.photonView; } }
		/// <summary>
		/// ユニットデータに付随するスキル同期のための同期情報
		/// </summary>
		public PhotonView PhotonSkillView { get { return this.photonSkillView; } }
		/// <summary>
		/// PhotonViewに登録するIDをラップして保持 
		/// </summary>
		public int PhotonViewId { get { return this.photonViewId; } }
		/// <summary>
		/// ゲームオブジェクトへの参照。取得後はプレハブ、同期情報取得、共通の実行処理で使用する
		/// </summary>
		public GameObject UnitObject { get { return this.unitObject; } }
		public UnitAI UnitAI { get { return this.unitAI; } }
		public BaseUnitSkill UnitSkill { get { return this.unitSkill; } }

		//HP
		public int InitialLifePoint { get { return this.initialLifePoint; } }
		public int NowLifePoint { get { return this.nowLifePoint; } }

		//ネームプレート
		public GameObject NamePlate { get { return this.namePlate; } }

		//吹き出し
		public GameObject Balloon { get { return this.balloon; } }

		//パラメータ
		public UnitParameter UnitParam { get { return this.unitParam; } }
		public UnitSkillParameter UnitSkillParam { get { return this.unitSkillParam; } }

		//エレメント
		public BattleUnitElementModel UnitElement { get { return this.unitElement; } }


		//特権
		public UnitAbilityModel UnitAbility { get { return this.unitAbility; } }

		//アイテム効果状態
		public StateByItemModel StateByItem { get { return this.stateByItem; } }

		//トラップ効果状態
		public StateByTrapModel StateByTrap { get { return this.stateByTrap; } }

		public UnitParameter DefalutUnitParam { get { return this.defalutUnitParam; } }

		public AiMovePatternModel AiMovePattern { get { return this.aiMovePattern; } }

		/// <summary>
		/// Must run before SetUnitOptionParts, Death and Revival, which all use unitObject, unit or
		/// photonView; every component is looked up on the PhotonView's own GameObject.
		/// </summary>
		public void SetUnitPhotonView(PlayerModel player, PhotonView unitPhotonView)
		{
			this.player = player;
			this.photonView = unitPhotonView;
			this.photonViewId = unitPhotonView.viewID;
			this.unitObject = unitPhotonView.gameObject;
			this.unit = unitPhotonView.GetComponent<Unit>();
			this.unit.SetPlayer(player);
			this.unitAI = unitPhotonView.GetComponent<UnitAI>();
			this.motion = unitPhotonView.GetComponent<UnitMotion>();
			this.photonUnit = unitPhotonView.GetComponent<PhotonUnit>();
			this.photonUnit.Initialize(player);
			unitPhotonView.GetComponent<UnitMotion>().Initialize(this.player);

			// The state models are created here and not in the constructor, so ClearAllState and
			// CheckStateByItem can only be used after this call.
			this.stateByItem = new StateByItemModel(player);
			this.stateByTrap = new StateByTrapModel(player);

			// The AI is reached through the player's unit model here, not through the unitAI field
			// read a few lines above.
			player.UnitModel.Unit.unitAI.Initialize();
		}


		public void SetSkillPhotonView(BaseUnitSkill unitSkill, PhotonView skillView)
		{
			// Revival calls UnitSkill.Clear, so this has to be called before any revival.
			this.unitSkill = unitSkill;
			this.photonSkillView = skillView;
		}

		public void SetUnitOptionParts(GameObject namePlate, GameObject balloon)
		{
			// Both objects must carry these prefab components, because UpdateHp, Death, Revival
			// and NoRevival go through namePlatePrefab and balloonPrefab.
			this.namePlate       = namePlate;
			this.namePlatePrefab = namePlate.GetComponent<BattleNamePlatePrefab>();
			this.balloon         = balloon;
			this.balloonPrefab   = balloon.GetComponent<BattleBalloonPrefab>();

			// 音声の配置
			voice.Instance.transform.SetParent(this.UnitObject.transform, true);

			// 座標と拡縮を整える
			voice.Instance.transform.localPosition = Vector3.zero;
			// SetParent with worldPositionStays true keeps the world transform, so local position
			// and scale are reset afterwards to place the voice at the unit's origin at unit
			// scale.
			voice.Instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			// Fills HP to MaxHp and pushes it to the gauges; this is done here because the gauge
			// prefabs only exist from this point on.
			UpdateHp(this.UnitParam.MaxHp);
		}

		public void SetMemoryFalsificationDetection(MemoryDetection memoryDetection){
			// Must be called before ClearUnitParam or any SetParam method.
			this.memoryDetection = memoryDetection;
		}

		// 溜め演出開始
		public void SkillCharge()
		{
			// 溜め音
			voice.Play(Sound.Voice.Cv_Skill);

			// 溜め音
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Unit_ChargeSkill);
		}

		/// <summary>
		/// ユニットが死亡した時の処理
		/// </summary>
		public void Death(Vector3 effAngle)
		{
			// 視覚
			this.photonView.gameObject.SetActive(false);

			// 聴覚
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Unit_Death);

			voice.Play(Sound.Voice.Cv_Death);

			//NOTE 死亡エフェクトの発火はユニットの生死を同期するイベントが行う

			PhotonSingletonMonoBehaviour<EffectController<EffectUnitDead>>.Instance.PlaySetPositionAndRotation(this.UnitObject.transform.position, effAngle, true, false);

			// 状態異常解除
			ClearAllState();

			// プレハブ非表示
			this.namePlatePrefab.gameObject.SetActive(false);
			// The balloon switches to a death state instead of being hidden; NoRevival hides it
			// when the unit won't come back, and Revival switches it back.
			this.balloonPrefab.SetActiveDeath(true);
		}


		//復活
		public IEnumerator Revival()
		{
			// 雑魚は無敵な上に余計なエフェクトがうざいので喰らってから回復
			if (!this.isBoss) {
				// Revival is an iterator, so nothing in it runs unless it is started as a
				// coroutine. Non-boss units are refilled to MaxHp here; a boss keeps its current
				// HP.
				UpdateHp(this.UnitParam.MaxHp);
			}

			// Only the local player's unit gets its input, collision block and HUD reset; other
			// units skip this.
			if ( this.myself ) {
				// 入力を有効化し、当たり判定を無効化
				this.unit.springInput.isInput = true;
				this.unit.springInput.isTouching = false;
				this.unit.colliderBlock.SetActiveCesspool(false);

				// UI
				RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetUIHpGuage(this.unitParam.MaxHp, this.unitParam.MaxHp);
				RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetEnableItemIconButton(true);
				RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetEnableSkillButton(true);
				RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetActiveUnitOrbit(false);
			}

			// The revive sound plays only for a locally owned unit that is not AI-driven.
			if ((this.unit.isMine) && (!this.unit.isAI)) {
				// 復帰音
				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Unit_Revive);
			}

			// 脱出後復活だった場合、帰還ラインにいる状態をリセットする
			RalvizoSingletonMonoBehaviour<EscapeLineController>.Instance.RemoveEnterUnit(player);

			// 今の帰還ラインのフラグを初期化
			var		unitAI = this.Unit.GetComponent<UnitAI>();
			// Re-applies the AI's current isAI flag through SetActiveAI and clears the escape line
			// side, so a unit revived after escaping does not start out marked on a line.
			bool	isAi = unitAI.isAI;
			unitAI.SetActiveAI(isAi);
			unitAI.enumEscapeLine = EscapeLine.EnumLineSide.None;

			//自身のユニットのみ物理演算を行う、他ユニットは遮断する
			if ( this.PhotonView.isMine )
			{
				this.photonView.GetComponent<Rigidbody2D>().isKinematic = false;
			}
			else
			{
				this.photonView.GetComponent<Rigidbody2D>().isKinematic = true; //各ゲームクライアントから動かされない
			}

			// 状態異常解除
			this.ClearAllState();

			// スキル状態クリア
			UnitSkill.Clear();

			// モーション
			this.unit.isInvicible = true;

			// Clears the jump and attack flags so the unit does not resume mid-jump or mid-attack,
			// and grants the double jump again.
			this.unit.isJumping = false;
			this.unit.isDownJumping = false;
			this.unit.isCanInfiniteJump = false;
			this.unit.SetIsDoubleJumping(false);
			this.unit.isCanDoubleJump  = true;
			this.unit.isAttack = false;
			this.unit.isRecieveAttack = false;

			this.unit.isUpFlyEnterPassBlock = false;

			// 復活と同時に無敵タイム開始、エフェクト発火
			GameObject effect = PhotonSingletonMonoBehaviour<EffectController<EffectTrapInvalid>>.Instance.PlaySetTansformMakeOnly(this.unit.objListEffPoint[1].transform, true);

			// 視覚
			this.photonView.gameObject.SetActive(true);

			motion.Rebind();

			//プレハブ表示再開
			this.namePlatePrefab.gameObject.SetActive(true);
			// isInvicible was set true above and stays set through the WaitForSeconds below; the
			// pooled effect is handed back only once that time has passed.
			this.balloonPrefab.SetActiveDeath(false);

			// 無敵時間分まつ
			yield return new WaitForSeconds(BattleConfig.InvincibleSec);

			// 無敵解除
			this.unit.isInvicible = false;

			// 次回再利用できるようにする
			PhotonSingletonMonoBehaviour<EffectController<EffectTrapInvalid>>.Instance.BackPositionEff(effect);
		}

		/// <summary>
		/// このユニットが復活できるかどうか
		/// </summary>
		public bool CanRevival()
		{
			// 残機無限の場合
			if (this.initialLifePoint == 0) {
				// Initial lives of 0 mean unlimited, so the unit always revives.
				return true;
			}

			// 残機が残っている場合
			if (this.nowLifePoint > 0) {
				// Example: with initial lives 3, two decrements leave 1 and this returns true; at
				// 0 the check falls through.
				return true;
			}

			// ボスでポイント0になっている場合
			if (this.isBoss && (!PhotonSingletonMonoBehaviour<BattleController>.Instance.Mission.BossHpZero.Cleared)) {
				// A boss with no lives left still revives as long as the BossHpZero mission is not
				// cleared.
				return true;
			}

			// それ以外は死亡で復活なし
			return false;
		}

		/// <summary>
		/// ユニットが復活しない場合に表示されていた吹き出しを非表示にする
		/// </summary>
		public void NoRevival()
		{
			// Hides the whole balloon object, unlike the death state that Death sets on it.
			this.balloonPrefab.gameObject.SetActive(false);
		}

		/// <summary>
		/// 残機を1つ減らす
		/// </summary>
		public void DecrementLifePoint()
		{
			// The floor at 0 keeps the counter at 0 for units with unlimited lives, so CanRevival
			// goes on treating them as unlimited.
			if (nowLifePoint > 0) {
				this.nowLifePoint--;
			}

			// 撃破数を記録
			if (this.IsEnemy) {
				// Kills and deaths are counted on every call, even when the life count is already
				// 0 and does not drop.
				PhotonSingletonMonoBehaviour<BattleController>.Instance.Mission.KillEnemy();
			}

			// 死亡数を記録
			if (this.myself) {
				PhotonSingletonMonoBehaviour<BattleController>.Instance.Mission.Dead();
			}
		}


		/// <summary>
		/// バトルが開始した際の処理
		/// </summary>
		public void BattleStart()
		{
			if(!this.myself) { return; }

			// Voice lines for the start, win and lose events play only for the local player's
			// unit.
			voice.Play(Sound.Voice.Cv_Start);
		}

		public void Win()
		{
			if(!this.myself) { return; }

			voice.Play(Sound.Voice.Cv_Win);
		}

		public void Lose()
		{
			if(!this.myself) { return; }

			voice.Play(Sound.Voice.Cv_Lose);
		}

		/// <summary>
		/// 攻撃して歩いてる際の処理
		/// </summary>
		public void Damage()
		{
			// SE
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Unit_HitEnemy_A);
		}


		/// <summary>
		/// ハートで回復
		/// </summary>
		public void Recovery(int recoveryHp ,Sound.Battle soundType)
		{
			// Example: Hp 60 with recoveryHp 70 gives 130, which UpdateHp clamps to a MaxHp of
			// 100.
			int hp = recoveryHp + this.UnitParam.Hp;
			UpdateHp(hp);

			// 音の再生
			SingletonMonoBehaviour<SoundManager>.Instance.Play(soundType);

			// どや顔してるエフェクト
 			PhotonSingletonMonoBehaviour<EffectController<EffectHeartGet>>.Instance.PlaySetTansform(this.unit.objListEffPoint[1].transform, false);
		}


		/// <summary>
		/// 魔獣に傷つけられてHPに変化
		/// </summary>
		public void UpdateHp(int updateHp)
		{
			// Clamps to the range 0 to MaxHp; with MaxHp 100, an input of 130 becomes 100 and -5
			// becomes 0.
			if (updateHp > this.unitParam.MaxHp) {
				updateHp = this.unitParam.MaxHp;
			} else if (updateHp < 0) {
				updateHp = 0;
			}
			// Writes through the unitParam field itself, so the change sticks; the same write on a
			// struct copy would be lost.
			this.unitParam.Hp = updateHp;

			// 各プレハブにHPを同期
			this.namePlatePrefab.SetUIHpGuage(updateHp, this.UnitParam.MaxHp);
			this.balloonPrefab.SetUIHpGuage(updateHp, this.UnitParam.MaxHp);

			// 自分のHPはUIに同期
			if (this.myself) {
				// The HUD gauge is updated only for the local player's unit and the boss gauge
				// only for a boss; the name plate and balloon are always updated.
				RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetUIHpGuage(updateHp, this.unitParam.MaxHp);
			}

			// ボスのHPはボス用UIに同期
			if (this.isBoss) {
				RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.UpdateBossHp(updateHp, this.unitParam.MaxHp);
			}
		}


		/// <summary>
		/// 変更オプションを元に戻しパラメータをデフォルトに戻す
		/// </summary>
		public void ClearUnitParam()
		{
			// After time-up or the end of the battle, the parameters are left as they are.
			if (!canChangeParamater()) {
				return;
			}

			// 同じHPで引き継ぎ
			int updateHp = this.unitParam.Hp;

			// デフォルトに戻す
			this.unitParam = this.defalutUnitParam;
			// Carries HP across the reset: with Hp 40 before the call, the restored baseline gets
			// Hp 40 back instead of its own starting HP.
			this.unitParam.Hp = updateHp;

			// Every successful parameter change ends by passing the whole current parameter set to
			// memoryDetection.
			memoryDetection.ChangeUnitParameter(unitParam);
		}

		/// <summary>
		/// 自分のパラメータ情報を変更する(飛距離)
		/// </summary>
		public void SetParamJump( int jump )
		{
			if (!canChangeParamater()) {
				return;
			}

			//値を反映
			this.unitParam.Jump = jump;

			memoryDetection.ChangeUnitParameter(unitParam);
		}

		/// <summary>
		/// 自分のパラメータ情報を変更する(出力率)
		/// </summary>
		public void SetParamPower( float power )
		{
			if (!canChangeParamater()) {
				return;
			}

			//値を反映
			this.unitParam.Power = power;

			memoryDetection.ChangeUnitParameter(unitParam);
		}

		/// <summary>
		/// 自分のパラメータ情報を変更する(攻撃力)
		/// </summary>
		public void SetParamAttack( float attack )
		{
			// The float argument is cast to int, which truncates toward zero: 12.9 becomes 12.
			// SetParamDefense does the same.
			if (!canChangeParamater()) {
				return;
			}

			//値を反映
			this.unitParam.Attack = (int)attack;

			memoryDetection.ChangeUnitParameter(unitParam);
		}

		/// <summary>
		/// 自分のパラメータ情報を変更する(ガード力)
		/// </summary>
		public void SetParamDefense( float defense )
		{
			if (!canChangeParamater()) {
				return;
			}

			//値を反映
			this.unitParam.Defense = (int)defense;

			memoryDetection.ChangeUnitParameter(unitParam);
		}

		/// <summary>
		/// 自分のパラメータ情報を変更する(ふっとび力)
		/// </summary>
		public void SetParamBounce( float bounce )
		{
			if (!canChangeParamater()) {
				return;
			}

			//値を反映
			this.unitParam.Bounce = bounce;
			
			memoryDetection.ChangeUnitParameter(unitParam);
		}

		/// <summary>
		/// Reads the clock and battle state from the BattleController singleton on every call.
		/// </summary>
		private bool canChangeParamater()
		{
			// 既にタイムアップしている場合
			if (PhotonSingletonMonoBehaviour<BattleController>.Instance.Clock.IsTimeUp) {
				return false;
			}

			// 既にバトル終了している場合
			if (PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded) {
				return false;
			}

			return true;
		}

		public static Vector3 GetUnitSize(float size)
		{
			// Uniform scale vector: 1.5 gives (1.5, 1.5, 1.5).
			return new Vector3(size, size, size);
		}


		/// <summary>
		/// 状態異常の確認
		/// </summary>
		public bool CheckStateByItem(BattleItemType type)
		{
			// stateByItem is created in SetUnitPhotonView, so this needs that call first.
			return this.stateByItem.Check(type);
		}


		/// <summary>
		/// すべての状態異常を解除
		/// </summary>
		public void ClearAllState()
		{
			this.stateByItem.ClearAll();
			this.stateByTrap.ClearAll();
		}


		public void SetLastPosition(Vector3 position)
		{
			this.LastPosition = position;
		}

		public void DisplayUnitOptionParts(bool isVisible)
		{
			// Toggles the GameObjects directly, unlike Death and Revival, which go through the
			// prefab components.
			this.namePlate.SetActive(isVisible);
			this.balloon.SetActive(isVisible);
		}

		/// <summary>
		/// Value type, so assigning it copies all fields. Each field holds the value after a
		/// BattleCalcLogic conversion: convertByXOR for ints and convertByByteReverse for floats.
		/// </summary>
		[System.Serializable]
		public struct UnitParameter
		{
			[SerializeField]
			private float unitSize;

			[SerializeField]
			private int element;

			[SerializeField]
			private int hp;

			[SerializeField]
			private int maxHp;

			[SerializeField]
			private float power;

			[SerializeField]
			private int attack;

			[SerializeField]
			private int defense;

			[SerializeField]
			private int breaks;

			[SerializeField]
			private int jump;

			[SerializeField]
			private float elementCorrection;

			[SerializeField]
			private float bounce;

			public UnitParameter(BattleUserUnitDataRecord record)
			{
				// hp and maxHp both come from record.hp, so the unit starts at full HP.
				this.unitSize			= BattleCalcLogic.convertByByteReverse	(record.unitSize);
				this.element			= BattleCalcLogic.convertByXOR			(record.element);
				this.hp					= BattleCalcLogic.convertByXOR			(record.hp);
				this.maxHp				= BattleCalcLogic.convertByXOR			(record.hp);
				this.power				= BattleCalcLogic.convertByByteReverse	(record.power);
				this.attack				= BattleCalcLogic.convertByXOR			(record.attack);
				this.defense			= BattleCalcLogic.convertByXOR			(record.defense);
				this.breaks				= BattleCalcLogic.convertByXOR			(record.breaks);
				this.jump				= BattleCalcLogic.convertByXOR			(record.jump);
				this.elementCorrection	= BattleCalcLogic.convertByByteReverse	(record.elementCorrection);
				this.bounce				= BattleCalcLogic.convertByByteReverse	(record.bounce);
			}

			/// <summary>
			/// Same as the other constructor, but adds ability bonuses to power, attack, defense
			/// and jump before conversion; the int bonuses are truncated, so an attack of 50 with
			/// an Atk bonus of 7.8 becomes 57.
			/// </summary>
			public UnitParameter(BattleUserUnitDataRecord record, UnitAbilityModel unitAbility)
			{
				this.unitSize = BattleCalcLogic.convertByByteReverse(record.unitSize);
				this.element = BattleCalcLogic.convertByXOR(record.element);
				this.hp = BattleCalcLogic.convertByXOR(record.hp);
				this.maxHp = BattleCalcLogic.convertByXOR(record.hp);
				this.power = BattleCalcLogic.convertByByteReverse(record.power + unitAbility.ParameterUp.GetAddValue(BattleParameterType.Pow));
				this.attack = BattleCalcLogic.convertByXOR(record.attack + (int)unitAbility.ParameterUp.GetAddValue(BattleParameterType.Atk));
				this.defense = BattleCalcLogic.convertByXOR(record.defense + (int)unitAbility.ParameterUp.GetAddValue(BattleParameterType.Def));
				this.breaks = BattleCalcLogic.convertByXOR(record.breaks);
				this.jump = BattleCalcLogic.convertByXOR(record.jump + (int)unitAbility.ParameterUp.GetAddValue(BattleParameterType.Jump));
				this.elementCorrection = BattleCalcLogic.convertByByteReverse(record.elementCorrection);
				this.bounce = BattleCalcLogic.convertByByteReverse(record.bounce);
			}

			public float UnitSize
			{
				// Each getter applies the same conversion its setter applies, and every property
				// follows this pattern; the raw fields are read only inside the struct.
				get { return BattleCalcLogic.convertByByteReverse(this.unitSize); }
				set { this.unitSize = BattleCalcLogic.convertByByteReverse(value); }
			}

			public int Element
			{
				get { return BattleCalcLogic.convertByXOR(this.element); }
				set { this.element = BattleCalcLogic.convertByXOR(value); }
			}

			public int Hp
			{
				get { return BattleCalcLogic.convertByXOR(this.hp); }
				set { this.hp = BattleCalcLogic.convertByXOR(value); }
			}

			public int MaxHp
			{
				get { return BattleCalcLogic.convertByXOR(this.maxHp); }
				set { this.maxHp = BattleCalcLogic.convertByXOR(value); }
			}

			public float Power
			{
				get { return BattleCalcLogic.convertByByteReverse(this.power); }
				set { this.power = BattleCalcLogic.convertByByteReverse(value); }
			}

			public int Attack
			{
				get { return BattleCalcLogic.convertByXOR(this.attack); }
				set { this.attack = BattleCalcLogic.convertByXOR(value); }
			}

			public int Defense
			{
				get { return BattleCalcLogic.convertByXOR(this.defense); }
				set { this.defense = BattleCalcLogic.convertByXOR(value); }
			}

			public int Breaks
			{
				get { return BattleCalcLogic.convertByXOR(this.breaks); }
				set { this.breaks = BattleCalcLogic.convertByXOR(value); }
			}

			public int Jump
			{
				get { return BattleCalcLogic.convertByXOR(this.jump); }
				set { this.jump = BattleCalcLogic.convertByXOR(value); }
			}

			public float ElementCorrection
			{
				get { return BattleCalcLogic.convertByByteReverse(this.elementCorrection); }
				set { this.elementCorrection = BattleCalcLogic.convertByByteReverse(value); }
			}

			public float Bounce
			{
				get { return BattleCalcLogic.convertByByteReverse(this.bounce); }
				set { this.bounce = BattleCalcLogic.convertByByteReverse(value); }
			}
		}

		/// <summary>
		/// Skill values taken from the user record (level, size, cool time, attack, power) and from
		/// the skill master (ids, number, effect type), stored through the same conversions as
		/// UnitParameter.
		/// </summary>
		[System.Serializable]
		public struct UnitSkillParameter
		{
			[SerializeField]
			private int id;

			[SerializeField]
			private int unitSkillMstId;

			[SerializeField]
			private int skillId;

			[SerializeField]
			private int level;

			[SerializeField]
			private float size;

			[SerializeField]
			private float coolTime;

			[SerializeField]
			private int attack;

			[SerializeField]
			private float power;

			[SerializeField]
			private int number;

			[SerializeField]
			private int addEffectType;

			public UnitSkillParameter(BattleUserUnitDataRecord userUnit, UnitSkillMstRecord skillMst)
			{
				// id and skillId are both taken from skillMst.skillId, so they start out equal.
				this.id					= BattleCalcLogic.convertByXOR			(skillMst.skillId);
				this.unitSkillMstId		= BattleCalcLogic.convertByXOR			(skillMst.unitSkillMstId);
				this.skillId			= BattleCalcLogic.convertByXOR			(skillMst.skillId);
				this.level				= BattleCalcLogic.convertByXOR			(userUnit.skillLevel);
				this.size				= BattleCalcLogic.convertByByteReverse	(userUnit.skillSize);
				this.coolTime			= BattleCalcLogic.convertByByteReverse	(userUnit.skillCoolTime);
				this.attack				= BattleCalcLogic.convertByXOR			(userUnit.skillAttack);
				this.power				= BattleCalcLogic.convertByByteReverse	(userUnit.skillPower);
				this.number				= BattleCalcLogic.convertByXOR			(skillMst.number);
				this.addEffectType		= BattleCalcLogic.convertByXOR			(skillMst.addEffectType);
			}


			public int Id
			{
				get { return BattleCalcLogic.convertByXOR(this.id); }
				set { this.id = BattleCalcLogic.convertByXOR(value); }
			}

			public int UnitSkillMstId
			{
				get { return BattleCalcLogic.convertByXOR(this.unitSkillMstId); }
				set { this.unitSkillMstId = BattleCalcLogic.convertByXOR(value); }
			}

			public int SkillId
			{
				get { return BattleCalcLogic.convertByXOR(this.skillId); }
				set { this.skillId = BattleCalcLogic.convertByXOR(value); }
			}

			public int Level
			{
				get { return BattleCalcLogic.convertByXOR(this.level); }
				set { this.level = BattleCalcLogic.convertByXOR(value); }
			}

			public float Size
			{
				get { return BattleCalcLogic.convertByByteReverse(this.size); }
				set { this.size = BattleCalcLogic.convertByByteReverse(value); }
			}

			public float CoolTime
			{
				get { return BattleCalcLogic.convertByByteReverse(this.coolTime); }
				set { this.coolTime = BattleCalcLogic.convertByByteReverse(value); }
			}

			public int Attack
			{
				get { return BattleCalcLogic.convertByXOR(this.attack); }
				set { this.attack = BattleCalcLogic.convertByXOR(value); }
			}

			public float Power
			{
				get { return BattleCalcLogic.convertByByteReverse(this.power); }
				set { this.power = BattleCalcLogic.convertByByteReverse(value); }
			}

			public int Number
			{
				get { return BattleCalcLogic.convertByXOR(this.number); }
				set { this.number = BattleCalcLogic.convertByXOR(value); }
			}

			public int AddEffectType
			{
				get { return BattleCalcLogic.convertByXOR(this.addEffectType); }
				set { this.addEffectType = BattleCalcLogic.convertByXOR(value); }
			}
		}
	}
}
