using System.Collections;

namespace Ralvizo
{
	/// <summary>
	/// Loads into UnitIconLoader the icons of the given user units (userUnitDataId strings) that
	/// it does not hold yet.
	/// </summary>
	public class UnitIconLoadTask : AssetBundleLoadTask
	{
		private readonly string[] userUnitDataIds;
		private UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();

		public UnitIconLoadTask(string[] userUnitDataIds)
		{
			this.userUnitDataIds = userUnitDataIds;
		}

		public override IEnumerator Execute()
		{
			UnitIconLoader unitIconLoader = RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance;
			foreach (string id in userUnitDataIds)
			{
				UserUnitDataRecord userUnit = userUnitDataAccess.GetUserUnitData(long.Parse(id));
				if (userUnit != null && unitIconLoader.GetUnitSprite(userUnit.unitMstId) == null)
				{
					yield return unitIconLoader.StartCoroutine(unitIconLoader.LoadUnitSpriteFromServer(userUnit.unitMstId));
				}
			}
		}
	}
}
