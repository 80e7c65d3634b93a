/*
 * Chat statuses: Invited is 0 and Accepted is 1.
 */
namespace Ralvizo {
    public enum ChatStatusType : int {
        Invited = 0,
        Accepted = 1,
    }
}
