/*
 * Reward kinds numbered 0 to 12 with no gaps; None at 0 is the value of an unset field.
 */
namespace Ralvizo {
    public enum BatleResultRewardType : int {
        None = 0,
        Join = 1,
        Win = 2,
        Luck = 3,
        Grade = 4,
        Ranking = 5,
        Experience = 6,
        Gold = 7,
        Medal = 8,
        ColosseumPoint = 9,
        FirstRelation = 10,
        Coin = 11,
        SoloItem = 12,
    }
}
