namespace Ralvizo
{
    /// <summary>
    /// Deck status panel of the party edit page. It shows the deck as the battle entry panel does;
    /// its deck data also carries the added ability flags of UnitDeck.UnitDeckMainData.
    /// </summary>
    public class UnitDeckStatus : BattleEntryDeckStatus
    {
        public new class DeckStatus : BattleEntryDeckStatus.DeckStatus
        {
            public bool elementBonus1;
            public bool elementBonus2;
            public bool skillBonus1;
            public bool skillBonus2;
        }
    }
}
