/*
 * Time modes: none, fixed and travel.
 */
namespace Ralvizo {
    public enum TimeCopType : int {
        None = 0,
        Fixed = 1,
        Travel = 2,
    }
}
