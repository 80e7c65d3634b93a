namespace Ralvizo
{
    /// <summary>
    /// The multiple result page passes TicketGacha as the screen number of its ticket popups, so it
    /// is GachaCode.MultiController.
    /// </summary>
    public enum GachaButtonType
    {
        TicketGacha = GachaCode.MultiController,
    }
}
