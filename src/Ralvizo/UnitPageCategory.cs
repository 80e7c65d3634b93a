/*
 * Unit page categories numbered 0 to 6, TopPage at 0.
 */
namespace Ralvizo {
    public enum UnitPageCategory : int {
        TopPage = 0,
        PartyEditPage = 1,
        MergePage = 2,
        EvolutionPage = 3,
        SellPage = 4,
        ListPage = 5,
        UnitBox = 6,
    }
}
