/*
 * Read-only battle settings. Four switches turn on asset bundles, a self-hosted Photon server,
 * stage prefabs and local master data. The limits allow six players and a 120-second time limit,
 * with a two-entry stage prefab cache and a minimum team size of two.
 */
namespace Ralvizo {
/// <summary>
/// The fields are static readonly, not const, so other assemblies read their values at run time
/// instead of copying them in at build time.
/// </summary>
public class BattleCommonConst
{
    // アセットバンドルを使用するか
    public static readonly bool USE_ASSET_BUNDLE = true;
    // 自前のPhotonサーバ一を使用するか
    public static readonly bool USE_MY_PHOTON_SERVER = true;

    // StagePrefabを使用するか
    public static readonly bool USE_STAGE_PREFAB = true;

    // ローカルのmstを利用するかどうか
    public static readonly bool USE_LOCAL_MST = true;

    // StagePrefabキャッシュ数
    public static readonly int STAGE_PREFAB_LRU_CACHE_NUM = 2;

    // プレイヤーの最大人数
    public static readonly int MAX_PLAYERS = 6;

    // バトルチュートリアルのデッキナンバー
    public static readonly int BATTLE_TUTORIAL_DECKNO = 1;

    // バトル制限時間(秒)
    public static readonly int DEFAULT_LIMIT_TIME = 120;

    // SolverImage拡張子
    public static readonly string IMAGE_EXTENSION = ".png";

    // ランダムステージID
    public static readonly int RANDOM_STAGE_ID = 999999;

    // チームバトル最小人数
    public static readonly int MINIMUM_PARTY_PLAYERS = 2;

    // チュートリアルバトルマスタデータ
    public static readonly int GUIDE_BATTLE_MST_ID;
}
}
