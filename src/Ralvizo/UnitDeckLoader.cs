/*
 * On Start, clears the shared user unit data cache and then initializes the held battle deck
 * through InitializeBattleTop.
 */
namespace Ralvizo
{
	using UnityEngine;

	public class UnitDeckLoader : RalvizoSingletonMonoBehaviour<UnitDeckLoader>
	{
		/// <summary>
		/// 作成した戦闘開始用のデッキ情報。
		/// </summary>
		public UnitDeck unitDeck = new UnitDeck();

		void Start()
		{
            UnitDataCacheEntity.userUnitDataDic.Clear();
            unitDeck.InitializeBattleTop();
		}
	}
}
