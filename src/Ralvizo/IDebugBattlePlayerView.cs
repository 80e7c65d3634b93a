/*
 * Takes a PlayerModel to show and offers a call that refreshes the view.
 */
namespace Ralvizo {
    public interface IDebugBattlePlayerView {
        void SetPlayer(PlayerModel player);
        void RefreshView();
    }
}
