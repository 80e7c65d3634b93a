/*
 * Motions numbered 0 to 12 with no gaps; Damaged and Blast each come as a _B and _S pair at 9 to
 * 12.
 */
namespace Ralvizo {
    public enum MotionType : int {
        None = 0,
        Wait = 1,
        Ready = 2,
        Attack = 3,
        Jump = 4,
        Hover = 5,
        Roll = 6,
        Land = 7,
        Bounce = 8,
        Damaged_B = 9,
        Damaged_S = 10,
        Blast_B = 11,
        Blast_S = 12,
    }
}
