using UnityEngine;

namespace Ralvizo 
{
	/// <summary>
	/// ユニットステータスに表示する用のデータ
	/// </summary>
	public class UnitStatusData
	{
		// ユーザユニットID
		public long userUnitDataId;

		// レアの星の表示数(現在)
		public int starNum;

		// レアの星の表示数(最大値)
		public int starMaxNum;

		// レアリティ
		public int rarity;

		// 属性
		public int element;

		// ユニット名
		public string unitName;

		// ユニットのレベル
		public int level;

		// ユニットのレベル(最大値)
		public int levelMax;

		// ユニットのレベルの現在経験値
		public int levelExp;

		// ユニットのタイプ
		public string type;

		// ユニットのジャンプ力
		public int jump;

		// ユニット能力1
		public string abilityName1;

        // ユニット能力1詳細
        public string abilityInfo1;

		// ユニット能力2
		public string abilityName2;

        // ユニット能力2詳細
        public string abilityInfo2;

		// スキルID
		public int skillId;

		// スキル名
		public string skillName;

        // スキル詳細
        public string skillInfo;

		// スキルのレベル
		public int skillLevel;

		// スキルのレベル(最大値)
		public int skillLevelMax;

		// スキルレベルの現在の経験値
		public int skillExp;

		// スキルの攻撃力
		public int skillAtk;

		// スキルの力
		public int skillPow;

		// スキルのクールタイム
		public float skillCoolTime;

		// スキルの攻撃力(最大値)
		public int skillAtkMax;

		// スキルの力(最大値)
		public int skillPowMax;

		// スキルのクールタイム(最大値)
		public float skillCoolTimeMax;

        // お気に入り
        public bool favorite;

        // 編成中かどうか
        public bool selection;

		// ユニット詳細
		public string flaver;

		// ユニット紹介
		public string comment;

		// CV声優
		public string cv;

		// 攻撃力
		public int attack;

		// 攻撃力最小値
		public int attackMin;

		// 攻撃力最大値
		public int attackMax;

		// 攻撃力タス
		public int attackTas;

		// 攻撃力タス最小値
		public int attackTasMin;

		// 攻撃力タス最大値
		public int attackTasMax;

		// 防御力
		public int defense;

		// 防御力最小値
		public int defenseMin;

		// 防御力最大値
		public int defenseMax;

		// 防御力タス
		public int defenseTas;

		// 防御力タス最小値
		public int defenseTasMin;

		// 防御力タス最大値
		public int defenseTasMax;

		// 力
		public float power;

		// 力最小値
		public float powerMin;

		// 力最大値
		public float powerMax;

		// 力タス
		public float powerTas;

		// 力タス最小値
		public float powerTasMin;

		// 力タス最大値
		public float powerTasMax;

		#region 属性マークなどのスプライトの取得
		/// <summary>
		/// 属性マークの取得
		/// </summary>
		public Sprite elementIconImage;

		/// <summary>
		/// レアリティ枠画像の取得
		/// </summary>
		public Sprite rareFrameImage;

		/// <summary>
		/// ユニット経験値画像の取得
		/// </summary>
		public Sprite unitExpImage;

		/// <summary>
		/// スキル経験値画像の取得
		/// </summary>
		public Sprite skillExpImage;

		#endregion
	}
}
