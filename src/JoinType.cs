/// <summary>
/// Internal join modes with implicit values 0 to 3 in declaration order, so reordering the members
/// changes their numbers.
/// </summary>
internal enum JoinType {
    CreateGame,
    JoinGame,
    JoinRandomGame,
    JoinOrCreateOnDemand
}
