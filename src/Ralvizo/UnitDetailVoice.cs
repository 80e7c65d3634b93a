using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// Voice of the unit shown in the detail popup. Initialize registers the voices of the player's
	/// unit; it fails for a unit the player does not own.
	/// </summary>
	public class UnitDetailVoice : MonoBehaviour
	{
		private SoundCriModel voice;
		private UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
		private UnitMstAccess unitMstAccess = new UnitMstAccess();

		public bool Initialize(long userUnitDataId)
		{
			StopAllVoice();
			UserUnitDataRecord userUnit = userUnitDataAccess.GetUserUnitData(userUnitDataId);
			if (userUnit == null)
			{
				return false;
			}
			UnitMstRecord unitMst = unitMstAccess.GetDataByUnitMstId(userUnit.unitMstId);
			if (unitMst == null)
			{
				return false;
			}
			if (voice != null)
			{
				Destroy(voice.Instance);
			}
			voice = SingletonMonoBehaviour<SoundManager>.Instance.CreateVoice(unitMst.unitUniqueId, unitMst.rarity);
			voice.SetParent(transform);
			return true;
		}

		public void StopAllVoice()
		{
			if (voice != null)
			{
				voice.Stop();
			}
		}
	}
}
