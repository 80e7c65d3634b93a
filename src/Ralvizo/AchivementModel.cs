/*
 * Builds a fixed in-memory table of achievement definitions, each pairing an achievement id with a
 * type, a condition and a point value. The constructor fills the list in a set order through
 * setAchievementEntityList, and AchievementEntityList exposes that list for AchievementLogic to
 * filter by type. The meaning of condition depends on the type: a solo battle master id for
 * Tutorial and the Solo types, a minimum rank for Rank, and a minimum play count for FreeBattle
 * and ColosseumBattle. Every instance builds its own copy of the table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// アチーブメント条件モデル
    /// </summary>
    public class AchievementModel
    {
        /// <summary>
        /// アチーブメント条件リスト
        /// </summary>
        List<AchievementEntity> achievementEntityList;

        /// <summary>
        /// アチーブメント条件リストのプロパティ
        /// </summary>
        public List<AchievementEntity> AchievementEntityList {
            // This returns the list object itself rather than a copy, so a caller that adds or
            // removes entries changes this instance's table.
            get {
                return achievementEntityList;
            }
        }

        /// <summary>
        /// 各種アチーブメント条件のListにアチーブメント条件をセットする
        /// </summary>
        public AchievementModel()
        {
            // The list must be created before the calls below, because setAchievementEntityList
            // adds to it directly.
            achievementEntityList = new List<AchievementEntity>();

            // チュートリアル
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_TUTORIAL", AchievementType.Tutorial, 800209, 1); 

            // 火，水，風の冒険
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_SOLO_FIRE", AchievementType.SoloFire, 100202, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_SOLO_WATER", AchievementType.SoloWater, 200202, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_SOLO_WIND", AchievementType.SoloWind, 300202, 1);

            // ランク
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_RANK_10", AchievementType.Rank, 10, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_RANK_20", AchievementType.Rank, 20, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_RANK_30", AchievementType.Rank, 30, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_RANK_40", AchievementType.Rank, 40, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_RANK_50", AchievementType.Rank, 50, 1);

            // フリーバトル
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_FREE_BATTLE_5", AchievementType.FreeBattle, 5, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_FREE_BATTLE_25", AchievementType.FreeBattle, 25, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_FREE_BATTLE_50", AchievementType.FreeBattle, 50, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_FREE_BATTLE_100", AchievementType.FreeBattle, 100, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_FREE_BATTLE_150", AchievementType.FreeBattle, 150, 1);

            // コロシアムバトル
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_COLOSSEUM_5", AchievementType.ColosseumBattle, 5, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_COLOSSEUM_25", AchievementType.ColosseumBattle, 25, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_COLOSSEUM_50", AchievementType.ColosseumBattle, 50, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_COLOSSEUM_100", AchievementType.ColosseumBattle, 100, 1);
            setAchievementEntityList("YOUR_ACHIEVEMENT_ID_COLOSSEUM_150", AchievementType.ColosseumBattle, 150, 1);
        }

        /// <summary>
        /// Listに、アチーブメント条件をセットする
        /// </summary>
        private void setAchievementEntityList(string achivementId, AchievementType achivementType, int condition, int point)
        {
            // AchievementEntity is a struct, so the list holds its own copy of each entry's
            // values.
            var entity = new AchievementEntity (achivementId, achivementType, condition, point);
            // Entries are appended without any duplicate check, and they keep the order in which
            // the constructor adds them. LINQ filters in AchievementLogic preserve that order.
            achievementEntityList.Add(entity);
        }
    }

    /// <summary>
    /// アチーブメント条件エンティティ
    /// </summary>
    public struct AchievementEntity
    {
        /// <summary>
        /// アチーブメント条件：AchievementID
        /// </summary>
        public string achivementId;

        /// <summary>
        /// アチーブメント条件：アチーブメント条件種別
        /// </summary>
        public AchievementType achivementType;

        /// <summary>
        /// アチーブメント条件：条件
        /// </summary>
        public int condition;

        /// <summary>
        /// アチーブメント条件：ポイント
        /// </summary>
        public int point;

        /// <summary>
        /// アチーブメント条件エンティティをセットする
        /// </summary>
        public AchievementEntity(string achivementId, AchievementType achivementType, int condition, int point)
        {
            // All four fields are assigned because a C# struct constructor must assign every field
            // before it returns.
            this.achivementId = achivementId;
            this.achivementType = achivementType;
            this.condition = condition;
            this.point = point;
        }
    }
}
