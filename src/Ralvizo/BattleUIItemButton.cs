/*
 * Drives the battle item button. After StartRandomAnim, the icon cycles through random item
 * sprites, then settles on the real item, blinks, and only then becomes pressable. Update runs
 * this as a two-phase timer: iRandCounter counts random swaps in the first phase and is reset to
 * count blinks in the second. Clicks are ignored while either phase runs and are otherwise
 * forwarded to BattleUIMyUnit.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;
using System;

namespace Ralvizo
{
	public class BattleUIItemButton : MonoBehaviour
	{
		#region inspector
		[SerializeField] Button buttonThis;
		[SerializeField] Image imageIcon;
		[SerializeField] Image imageFrame;
		[SerializeField] System.Collections.Generic.List<Sprite> spriteListItemIcon;
		[SerializeField] Sprite spriteFrameSkill;
		[SerializeField] Sprite spriteFrameNormal;
		[SerializeField] uTweenScale tweenScale;
		[SerializeField] GameObject objEffCover;
		[SerializeField] GameObject objEffPrefab;
		[SerializeField] GameObject objEffCover2;
		[SerializeField] GameObject objEffPrefab2;
		#endregion
		private int iItemId;
		private bool isRandomAnim = false;
		private bool isBlinkAnim = false;
		private bool isBlinkActive = false;
		private float fTimeCounter;
		private int iRandCounter;

		void Awake()
		{
			MakeEff(objEffPrefab, objEffCover.transform);
			MakeEff(objEffPrefab2, objEffCover2.transform);
		}

		/// <summary>
		/// Spawns one effect under its cover and hides the cover, so the effects appear only when
		/// SetEnableButtonItem(true) finds a held item.
		/// </summary>
		private void MakeEff(GameObject objPrefab, Transform transParent)
		{
			GameObject objMake = Instantiate(objPrefab);
			Transform transMake = objMake.transform;

			transMake.SetParent(transParent);
			transMake.localPosition = Vector3.zero;
			transMake.localScale = Vector3.one;
			transParent.gameObject.SetActive(false);
		}

		void Start()
		{
			SetActiveButton(false);
			SetEnableButtonItem(false);
		}

		void Update()
		{
			if (isRandomAnim)
			{
				fTimeCounter -= Time.deltaTime;
				if (fTimeCounter < 0)
				{
					// Integer Random.Range excludes its upper bound, so this picks indices 1
					// through Count - 2.
					int iRandNo = UnityEngine.Random.Range(1, (spriteListItemIcon.Count - 1));
					imageIcon.sprite = spriteListItemIcon[iRandNo];
					SetSkillFrame(iRandNo);
					iRandCounter += 1;
					if (iRandCounter < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iItemRandCount)
					{
						fTimeCounter = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fItemRandAnimSpeed;
					}
					else
					{
						// Zeroed so the same counter can count blinks; the real item's sprite and
						// frame are set before blinking starts.
						iRandCounter = 0;
						isRandomAnim = false;
						isBlinkAnim = true;
						isBlinkActive = true;
						fTimeCounter = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fItemBlinkSpeed;
						imageIcon.sprite = spriteListItemIcon[iItemId];
						SetSkillFrame(iItemId);
					}
				}
			}
			else if (isBlinkAnim)
			{
				fTimeCounter -= Time.deltaTime;
				if (fTimeCounter < 0)
				{
					isBlinkActive = !isBlinkActive;
					imageIcon.gameObject.SetActive(isBlinkActive);
					fTimeCounter = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fItemBlinkSpeed;
					// A blink counts each time the icon turns back on, so the icon is visible when
					// blinking stops.
					if(isBlinkActive)
					{
						iRandCounter += 1;
						if (iRandCounter >= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iItemBlinkNum)
						{
							// Cleared before the call because SetEnableButtonItem returns early
							// while isBlinkAnim is true.
							isBlinkAnim = false;
							SetEnableButtonItem(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Call before StartRandomAnim, since the random phase ends on the sprite at iItemId.
		/// </summary>
		public void SetUIIcon(int ItemId)
		{
			imageIcon.sprite = spriteListItemIcon[ItemId];
			iItemId = ItemId;
		}

		public void SetSkillIcon(Sprite spriteSkill)
		{
			// Replaces the shared Skill slot sprite, so both the random cycle and later SetUIIcon
			// calls with the Skill id show it.
			spriteListItemIcon[(int)BattleItemType.Skill] = spriteSkill;
		}

		public void SetSkillFrame(int iItemId)
		{
			if (iItemId == (int)BattleItemType.Skill)
			{
				imageFrame.sprite = spriteFrameSkill;
			}
			else
			{
				imageFrame.sprite = spriteFrameNormal;
			}
		}

		public void OnClick()
		{
			if (isBlinkAnim || isRandomAnim)
			{
				return;
			}
			BattleUIMyUnit.Instance.OnClickItem();
		}

		public void SetActiveButton(bool isActive)
		{
			imageIcon.gameObject.SetActive(isActive);
		}

		public void SetEnableButtonItem(bool isActive)
		{
			if (isBlinkAnim)
			{
				return;
			}
			if (isActive)
			{
				tweenScale.Play(PlayDirection.Forward);
				PlayerModel player = PlayerController.Instance.MyPlayer;
				// The effects and interactivity turn on only when the player holds an item; the
				// scale tween plays either way.
				if (player.Item.HeldItem != BattleItemType.None)
				{
					objEffCover.SetActive(isActive);
					objEffCover2.SetActive(isActive);
					buttonThis.interactable = isActive;
				}
			}
			else
			{
				objEffCover.SetActive(isActive);
				objEffCover2.SetActive(isActive);
				buttonThis.interactable = isActive;
				// Stops the tween and snaps the scale back to its start value, so a later Play
				// begins from rest.
				tweenScale.enabled = false;
				tweenScale.transform.localScale = tweenScale.from;
			}
		}

		public void StartRandomAnim()
		{
			SetEnableButtonItem(false);
			iRandCounter = 0;
			isRandomAnim = true;
			isBlinkAnim = false;
			fTimeCounter = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fItemRandAnimSpeed;
		}
		
	}
}
