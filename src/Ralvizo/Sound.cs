/*
 * Defines the identifiers that SoundManager uses to pick and classify sounds: the four PlayerPrefs
 * volume keys, two numeric range starts, and enums for sound type, category, main-scene sounds,
 * battle sounds and unit voices. The Main and Battle enums put background tracks at small values
 * and effects from 10001 upward, and Voice starts at 20001. SoundManager.Play and Stop only
 * inspect the integer value against SE_START_NUM, so the range a member falls in decides how it is
 * handled. Dummy.Init supplies the "no BGM playing" value.
 */
namespace Ralvizo
{
    /// <summary>
    /// Holds only constants and nested enums and no instance state. Sound.Type is walked with
    /// Enum.GetValues by SoundManager.initializeVolume, so every member added there gets its volume
    /// restored at startup. getVolumeKey also needs a matching case, or the new member falls back
    /// to the BGM key. Sound.Category.Voice is appended to an instance name by
    /// SoundManager.CreateVoice.
    /// </summary>
    public class Sound
    {
        /// <summary>
        /// These four strings are the PlayerPrefs keys chosen in SoundManager.getVolumeKey, one per
        /// Sound.Type member. Renaming one orphans the volume players saved under the old key, and
        /// that category then falls back to the model's own category volume.
        /// </summary>
        public const string KeySoundVolumeBgm = "KeySoundVolumeBgm";
        public const string KeySoundVolumeSe = "KeySoundVolumeSe";
        public const string KeySoundVolumeCv = "KeySoundVolumeCv";
        public const string KeySoundVolumeMe = "KeySoundVolumeMe";

        /// <summary>
        /// This is the boundary SoundManager uses to tell background music from everything else. A
        /// value below it takes the BGM path in Play, which records it as the current BGM and skips
        /// a replay of the same one. For example, Sound.Main.Bgm_Home (5) is below 10001 and is
        /// tracked. Sound.Main.Se_Ui_Select (10001) is not tracked. Me_GameStart (3) also falls on
        /// the BGM side. The field is a mutable static, and both Play and Stop read it at call
        /// time.
        /// </summary>
        public static int SE_START_NUM = 10001;
        /// <summary>
        /// This equals the value of Voice.Cv_Appeal. Because 20001 is above SE_START_NUM, every
        /// voice value takes the non-BGM path in Play and Stop, the same as a sound effect.
        /// </summary>
        public static int VOICE_START_NUM = 20001;

        /// <summary>タイプ</summary>
        public enum Type
        {
            /// <summary>BGM</summary>
            Bgm = 0,
            /// <summary>SE</summary>
            Se,
            /// <summary>Voice</summary>
            Cv,
            /// <summary>Me</summary>
            Me,
        }

        /// <summary>メインカテゴリ</summary>
        public enum Category
        {
            /// <summary>なし</summary>
            None,
            /// <summary>メイン</summary>
            Main,
            /// <summary>バトル</summary>
            Battle,
            /// <summary>ボイス</summary>
            Voice,
        }

        /// <summary>ダミー</summary>
        public enum Dummy
        {
            /// <summary>
            /// SoundManager stores this value in nowBgmSoundType to mean no BGM is tracked. Its
            /// enum type differs from Main and Battle, so checkSameBgm never reports it as the same
            /// track. The first BGM played after startup, StopAll or a BGM Stop therefore always
            /// starts.
            /// </summary>
            Init = -1,
        }

        /// <summary>メインサウンド</summary>   
        public enum Main
        {
            /// <summary>なし</summary>
            None = 0,

            // Bgm
            /// <summary>0.スタート画面BGM</summary>
            Bgm_GameStart = 1,
            /// <summary>クレジット画面BGM</summary>
            Bgm_Credit = 2,

            // Me
            /// <summary>0.スタート画面音見え</summary>
            Me_GameStart = 3,

            // Bgm TOPシーン
            /// <summary>通常</summary>
            Bgm_Main = 4,
            /// <summary>お家</summary>
            Bgm_Home = 5,

            // Bgm バトルシーン
            /// <summary>バトルロビー</summary>
            Bgm_Battle_Before = 6,
            /// <summary>リザルト</summary>
            Bgm_Battle_Result = 7,

            // Se
            /// <summary>0.UI_選択音</summary>
            Se_Ui_Select = 10001,
            /// <summary>0.UI_決定音</summary>
            Se_Ui_Decide,
            /// <summary>0.UI_ウィンドウオープン音</summary>
            Se_Ui_Open,
            /// <summary>0.UI_ウィンドウクローズ音</summary>
            Se_Ui_Close,

            /// <summary>0.カウントアップ音</summary>
            Se_Eff_CountUp,

            /// <summary>0.ランクアップ音</summary>
            Se_Eff_RankUp,

            /// <summary>0.ユニットレベルアップ音</summary>
            Se_Eff_UnitLevelUp,

            /// <summary>0.スキルレベルアップ音</summary>
            Se_Eff_SkillLevelUp,

            /// <summary>0.クラスアップ音</summary>
            Se_Eff_ClassUp,

            /// <summary>0.クラスダウン音</summary>
            Se_Eff_ClassDown,

            /// <summary>0.リワード音</summary>
            Se_Eff_Reward,

            /// <summary>0.覚醒成功音</summary>
            Se_Eff_Merge_Success_A,

            /// <summary>0.覚醒成功音(虹)</summary>
            Se_Eff_Merge_Success_B,

            /// <summary>0.覚醒ゲージ</summary>
            Se_Eff_Merge_Gauge,

            /// <summary>0.覚醒ルーレット演出</summary>
            Se_Eff_Merge_Roll,

            /// <summary>0.進化音</summary>
            Se_Eff_Evolution,

            /// <summary>0.ゴールド獲得音</summary>
            Se_Eff_Gold,

            /// <summary>0.ガチャ中央射出</summary>
            Se_Eff_Gacha_Pull,

            /// <summary>0.ガチャ解放ロック</summary>
            Se_Eff_Gacha_Release,

            /// <summary>0.ガチャ飛来</summary>
            Se_Eff_Gacha_Fly,

            /// <summary>0.ガチャ着弾</summary>
            Se_Eff_Gacha_Impact,

            /// <summary>0.ガチャUFO</summary>
            Se_Eff_Gacha_Ufo,

            /// <summary>0.ガチャ切り替え</summary>
            Se_Eff_Gacha_Change,

            /// <summary>0.ガチャ確定（★3）</summary>
            Se_Eff_GetUnit_Appear3,

            /// <summary>0.ガチャ確定（★4）</summary>
            Se_Eff_GetUnit_Appear4,

            /// <summary>0.ガチャ確定（★5）</summary>
            Se_Eff_GetUnit_Appear5,

            /// <summary>0.ガチャ確定（★6）</summary>
            Se_Eff_GetUnit_Appear6,

            /// <summary>0.ガチャ（★3テキスト）</summary>
            Se_Eff_GetUnit_Text3,

            /// <summary>0.ガチャ（★4テキスト）</summary>
            Se_Eff_GetUnit_Text4,

            /// <summary>0.ガチャ（★5テキスト）</summary>
            Se_Eff_GetUnit_Text5,

            /// <summary>0.ガチャ（★6テキスト）</summary>
            Se_Eff_GetUnit_Text6,

            /// <summary>0.ガチャ当選音(★3確定)</summary>
            Se_Eff_GetUnit_Star3,

            /// <summary>0.ガチャ当選音(★4確定)</summary>
            Se_Eff_GetUnit_Star4,

            /// <summary>0.ガチャ当選音(★5確定)</summary>
            Se_Eff_GetUnit_Star5,

            /// <summary>0.ガチャ当選音(★6確定)</summary>
            Se_Eff_GetUnit_Star6,

            /// <summary>0.ガチャ演出開始音</summary>
            Se_Eff_GetUnit_Before,

            /// <summary>0.ガチャ演出開始音（ガラスの音）</summary>
            Se_Eff_GetUnit_Ripple,

            /// <summary>0.ガチャ演出開始音（問答無用で★3以上確定）</summary>
            Se_Eff_GetUnit_FirstRipple3,

            /// <summary>0.ガチャ演出開始音（問答無用で★4以上確定）</summary>
            Se_Eff_GetUnit_FirstRipple4,

            /// <summary>0.ガチャ演出開始音（問答無用で★5以上確定）</summary>
            Se_Eff_GetUnit_FirstRipple5,

            /// <summary>0.ガチャ演出開始音（問答無用で★6確定）</summary>
            Se_Eff_GetUnit_FirstRipple6,

            /// <summary>0.ガチャ演出開始:NEW</summary>
            Se_Eff_GetUnit_New,

            /// <summary>0.拠点作成Get音</summary>
            Se_Eff_ColosseumUp,

            /// <summary>0.拠点作成Lost音</summary>
            Se_Eff_ColosseumDown,

            /// <summary>0.パワーアップ音</summary>
            Se_Eff_PowerUp_A,

            /// <summary>0.アイテム使用音 wobble</summary>
            Se_Eff_PowerUp_B,

            /// <summary>
            /// Members from here on carry no summary and continue the implicit numbering, so
            /// Se_Eff_Sell is 10047. Inserting a member anywhere in this list shifts the numeric
            /// value of every member after it.
            /// </summary>
            Se_Eff_Sell,

            Se_Eff_GachaAct,

            Se_Eff_GetUnit_3,

            Se_Eff_GetUnit_4,

            Se_Eff_GetUnit_5,

            /// <summary>
            /// This is the last member of the list, at 10052. Appending after it leaves the
            /// existing values unchanged.
            /// </summary>
            Se_Eff_Buy,
        }

        /// <summary>バトルサウンド</summary>   
        public enum Battle
        {
            /// <summary>なし</summary>
            None = 0,

            // Bgm
            /// <summary>バトルBGM</summary>
            Bgm_Battle = 1,

            // SE
            /// <summary>0.アイテム取得SE</summary>
            Se_Unit_GetItem = 10001,

            /// <summary>0.ジャンプ音</summary>
            Se_Unit_Jump,

            /// <summary>0.着地音</summary>
            Se_Unit_Land,

            /// <summary>0.スキル溜め音</summary>
            Se_Unit_ChargeSkill,

            /// <summary>0.弩死んだ音</summary>
            Se_Unit_Death,

            /// <summary>0.弩復活音</summary>
            Se_Unit_Revive,

            /// <summary>0.敵を叩いた音A</summary>
            Se_Unit_HitEnemy_A,

            /// <summary>0.敵を叩いた音B</summary>
            Se_Unit_HitEnemy_B,

            /// <summary>0.落雷音</summary>
            Se_Item_Thunder,

            /// <summary>無敵音</summary>
            Se_Item_Invincible,

            /// <summary>発射音</summary>
            Se_Skill_Crow_Launch,

            /// <summary>ブロック叩く音</summary>
            Se_Unit_HitBlock,

            /// <summary>ブロック壊す音</summary>
            Se_Unit_BreakBlock,

            /// <summary>支配の目</summary>
            Se_Trap_Burn,

            /// <summary>闇色の泉</summary>
            Se_Trap_Dark,

            /// <summary>火山特大</summary>
            Se_Skill_Explode,

            /// <summary>ユーベル奥義</summary>
            Se_Skill_Sonic,

            /// <summary>罠ガード音</summary>
            Se_Unit_TrapShield,

            /// <summary>透明化中の音</summary>
            Se_Item_Hide,

            /// <summary>火山燃え音</summary>
            Se_Skill_Flame,

            /// <summary>アイテム巨大化音（魔法生成終了・芋虫変化）</summary>
            Se_Item_Giant,

            /// <summary>ロータス大技落下音</summary>
            Se_Skill_Meteor_Fall,

            /// <summary>ロータス大技地面バキバキ音</summary>
            Se_Skill_Meteor_Hit,

            /// <summary>オルレア奥義</summary>
            Se_Skill_Laser,

            /// <summary>オーラ奥義</summary>
            Se_Skill_Aura,

            /// <summary>ミルヒオーレ奥義</summary>
            Se_Skill_Homing,

            /// <summary>罠発動音</summary>
            Se_Trap_Tornado,

            /// <summary>竜巻散る音</summary>
            Se_Trap_Tornado_Blast,

            /// <summary>コバルト爆弾</summary>
            Se_Trap_Bomb,

            /// <summary>魔法アイテム恩恵</summary>
            Se_Item_Heal,

            /// <summary>戦闘開始</summary>
            Se_Battle_Start,

            /// <summary>バトル終了</summary>
            Se_Battle_End,

            /// <summary>氷冷の祝福</summary>
            Se_Trap_Ice,

            /// <summary>緩急の刻印</summary>
            Se_Trap_Slow,

            /// <summary>バトル_50%拍手</summary>
            Se_Battle_Applause_05,

            /// <summary>バトル_100%拍手</summary>
            Se_Battle_Applause_10,

            /// <summary>タイム少ない</summary>
            Se_Battle_Danger,

            /// <summary>バフかバッド罠に混乱した時</summary>
            Se_Unit_Confuse,

            /// <summary>弩相手打たれた時にちょっと痛いげな声</summary>
            Se_Unit_HitSkill,

            /// <summary>無数の棘音</summary>
            Se_Trap_Needle,

            /// <summary>跳躍強化の印</summary>
            Se_Item_JumpUp,

            /// <summary>転送・賢し</summary>
            Se_Item_Warp,

            /// <summary>疾風の刻印</summary>
            Se_Trap_Gust,

            /// <summary>闇色の泉（奥義版）・跳躍作法（足場になる）</summary>
            Se_Trap_JumpStand,

            /// <summary>貯めスキル音・武器セット音</summary>
            Se_Unit_Skill_Ready,

            /// <summary>ウィン</summary>
            Se_Battle_Win,

            /// <summary>ルーズ</summary>
            Se_Battle_Lose,
        }

        /// <summary>サウンド</summary>   
        public enum Voice
        {
            /// <summary>なし</summary>
            None = 0,

            // Cv
            /// <summary>アピール</summary>
            Cv_Appeal = 20001,

            /// <summary>スタート</summary>
            Cv_Start,

            /// <summary>スキル発動</summary>
            Cv_Skill,

            /// <summary>回復</summary>
            Cv_Heal,

            /// <summary>バトル勝利</summary>
            Cv_Win,

            /// <summary>バトル敗北</summary>
            Cv_Lose,

            /// <summary>ジャンプ操作</summary>
            Cv_Jump,

            /// <summary>被ダメージ</summary>
            Cv_Damage,

            /// <summary>戦闘不能</summary>
            Cv_Death,

            /// <summary>表情変化 喜</summary>
            Cv_Joy,

            /// <summary>表情変化 怒</summary>
            Cv_Anger,

            /// <summary>表情変化 哀</summary>
            Cv_Sadness,

            /// <summary>表情変化 楽</summary>
            Cv_Happiness,

            /// <summary>図鑑開き</summary>
            Cv_Title,

            /// <summary>
            /// Cv_Daldatra continues the implicit numbering at 20015, one past Cv_Title.
            /// </summary>
            Cv_Daldatra,
        }
    }
}
