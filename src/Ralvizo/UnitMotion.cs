/*
 * Turns motion states into Animator bool parameters named after each MotionType value and adds
 * side effects for some states: the jump aura, jump and land sounds for the local player, and a
 * land counter. Initialize and SetAnimator both have to run before any state change, since
 * setState reads the player, the model object and the animator. Each change clears every bool and
 * then sets the one for the new state.
 */
using Ralvizo;
using Lorroren.Common;
using System;
using UnityEngine;

namespace Ralvizo
{
	public class UnitMotion : MonoBehaviour
	{
		private PlayerModel player;
		private bool myself;

		private SoundCriModel voice;
		private SoundManager sound;

		private Unit unit;

		private Animator animator;
		private GameObject modelObject;

		private MotionType state;

		/// <summary>
		/// ジャンプ回数.
		/// </summary>
		public int LandCount { get; private set; }

		/// <summary>
		/// 状態.
		/// </summary>
		public MotionType State
		{
			get
			{
				return state;
			}
			// Assigning Roll through State is ignored, while Roll() still sets it directly.
			set
			{
				// Rollは単体でセットしない.
				if (MotionType.Roll == value)
				{
					return;
				}
				setState(value);
			}
		}

		public void Initialize(PlayerModel player)
		{
			this.player = player;
			myself = player.Myself;

			voice = player.UnitModel.Voice;
			sound = SoundManager.Instance;

			unit = player.UnitModel.Unit;

			modelObject = player.UnitModel.Unit.transModelBlock.gameObject;
		}

		public void SetAnimator(Animator animator)
		{
			this.animator = animator;
			Rebind();
		}

		/// <summary>
		/// リバインド.
		/// </summary>
		public void Rebind()
		{
			animator.Rebind();
		}

		public void None() { setState(MotionType.None); }

		public void Wait() { setState(MotionType.Wait); }

		public void Ready() { setState(MotionType.Ready); }

		public void Attack() { setState(MotionType.Attack); }

		public void Jump() { setState(MotionType.Jump); }

		public void Hover() { setState(MotionType.Hover); }

		public void Roll() { setState(MotionType.Roll); }

		public void Land() { setState(MotionType.Land); }

		public void Bounce() { setState(MotionType.Bounce); }

		public void Blast_B() { setState(MotionType.Blast_B); }

		public void Blast_S() { setState(MotionType.Blast_S); }

		public void Damaged_B() { setState(MotionType.Damaged_B); }

		public void Damaged_S() { setState(MotionType.Damaged_S); }

		private void setState(MotionType state)
		{
			// State changes are dropped before battle startup finishes, for a dead player, or when
			// the state is unchanged. The last rule also stops LandCount and the sounds from
			// repeating for the same state.
			if (!BattleBootstrap.Initialized)
			{
				return;
			}

			if (!player.IsAlive)
			{
				return;
			}

			if (this.state == state)
			{
				return;
			}

			this.state = state;

			// リスポーン後はAnimator起動
			if (!modelObject.activeSelf)
			{
				// The animator is rebound after the model is turned back on, so its bindings are
				// rebuilt for the reactivated model.
				modelObject.SetActive(true);
				animator.Rebind();
			}

			action(state);
		}

		private void action(MotionType motionType)
		{
			// Every enum name must exist as an Animator bool; clearing all of them first leaves
			// only the new state's bool set.
			foreach (MotionType mt in Enum.GetValues(typeof(MotionType)))
			{
				animator.SetBool(mt.ToString(), false);
			}

			switch (motionType)
			{
				case MotionType.None:
					none(); break;

				case MotionType.Wait:
					wait(); break;

				case MotionType.Ready:
					ready(); break;

				case MotionType.Attack:
					attack(); break;

				case MotionType.Jump:
					jump(); break;

				case MotionType.Hover:
					hover(); break;

				case MotionType.Roll:
					roll(); break;

				case MotionType.Land:
					land(); break;

				case MotionType.Bounce:
					bounce(); break;

				case MotionType.Damaged_B:
					damaged_B(); break;

				case MotionType.Damaged_S:
					damaged_S(); break;

				case MotionType.Blast_B:
					blast_B(); break;

				case MotionType.Blast_S:
					blast_S(); break;
			}
		}

		private void none()
		{
			animator.SetBool(MotionType.None.ToString(), true);
		}

		private void wait()
		{
			animator.SetBool(MotionType.Wait.ToString(), true);
		}

		private void ready()
		{
			animator.SetBool(MotionType.Ready.ToString(), true);
		}

		private void attack()
		{
			animator.SetBool(MotionType.Attack.ToString(), true);
		}

		private void jump()
		{
			animator.SetBool(MotionType.Jump.ToString(), true);

			// The jump aura turns on here and turns off again on Roll or Land.
			unit.SetActiveJumpAura(true);

			// Only the local player hears the jump sound; the animation and the aura run for every
			// unit.
			if (!myself)
			{
				return;
			}

			sound.Play(Sound.Battle.Se_Unit_Jump);
		}

		private void hover()
		{
			animator.SetBool(MotionType.Hover.ToString(), true);
		}

		private void roll()
		{
			animator.SetBool(MotionType.Roll.ToString(), true);

			unit.SetActiveJumpAura(false);
		}

		private void land()
		{
			animator.SetBool(MotionType.Land.ToString(), true);

			// Counts entries into Land; a repeat Land while already landed is dropped by setState.
			LandCount++;

			unit.SetActiveJumpAura(false);

			if (!myself)
			{
				return;
			}

			sound.Play(Sound.Battle.Se_Unit_Land);
		}

		private void bounce()
		{
			animator.SetBool(MotionType.Bounce.ToString(), true);
		}

		private void damaged_B()
		{
			animator.SetBool(MotionType.Damaged_B.ToString(), true);
		}

		private void damaged_S()
		{
			animator.SetBool(MotionType.Damaged_S.ToString(), true);
		}

		private void blast_B()
		{
			animator.SetBool(MotionType.Blast_B.ToString(), true);
		}

		private void blast_S()
		{
			animator.SetBool(MotionType.Blast_S.ToString(), true);
		}

		public void DebugAction()
		{
			// Logs the player name and plays a fixed voice line.
			ValbeTec.StaticUnityLoggerT<Debug>.Log("Name: " + player.UserName);

			voice.Play(Sound.Voice.Cv_Daldatra);
		}
	}
}
