/*
 * Fills one row of the battle result new-face list: the player name, the reward count and sprite,
 * a unit icon built once under transCover, and an enemy background for players outside the ally
 * team. SetUI can be called again, and the icon is reused.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleResultNewFaceListPrefab : MonoBehaviour
	{
		[SerializeField]
		private GameObject objUnitIconPrefab;

		[SerializeField]
		private Transform transCover;

		[SerializeField]
		private Text textPlayerName;

		[SerializeField]
		private Text textRewardNum;

		[SerializeField]
		private Image imageReward;

		[SerializeField]
		private Image imageBg;

		[SerializeField]
		private Sprite spriteAlly;

		[SerializeField]
		private Sprite SpriteEnemy;

		private UnitIcon unitIcon;

		private void MakeUnit()
		{
			if (unitIcon == null)
			{
				var obj = Instantiate(objUnitIconPrefab);
				var trans = obj.transform;
				trans.SetParent(transCover);
				trans.localPosition = Vector3.zero;
				trans.localScale = Vector3.one;
				unitIcon = obj.GetComponent<UnitIcon>();
			}
		}

		public void SetUI(string strPlayerName, string strRewardNum, Sprite spriteReward, UnitIcon.UnitIconData unitIconData, bool isAllyTeam)
		{
			textRewardNum.text = strRewardNum;
			textPlayerName.text = strPlayerName;
			// A null sprite keeps whatever reward sprite the image already has.
			if (spriteReward != null)
			{
				imageReward.sprite = spriteReward;
			}
			MakeUnit();
			unitIcon.SetUI(unitIconData);
			unitIcon.SetActiveAll(false);
			// Ally rows keep the background set on the prefab.
			if (!isAllyTeam)
			{
				imageBg.sprite = SpriteEnemy;
			}
		}
	}
}
