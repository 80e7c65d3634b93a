/*
 * Holds a CPU unit's movement settings: jump timing values and, per situation, a list of seven
 * action weights. Construction copies the jump values from a pattern record, or fixed defaults
 * when that record is null. It then rebuilds the weight entries from the detail records, always
 * preceded by a built-in entry for situation 0. GetProbabilityList maps the unit's escape-line
 * side to a situation and returns its weights, falling back to the built-in entry. In debug mode,
 * DebugChangeMovePattern reloads both parts from the shared battle master lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// AIの動き方モデル
	/// </summary>
	[Serializable]
	public class AiMovePatternModel
	{
		/// <summary>
		/// One situation's action weights; the same values are kept both as named fields and, in a
		/// fixed order, in ProbabilityList.
		/// </summary>
		[Serializable]
		public struct ActionProbabilityEntity
		{
			public int movePatternId;
			public int situationId;
			public int stageCenterAimPer;
			public int crisisUserAimPer;
			public int nearUserAimPer;
			public int nearUserFootAimPer;
			public int aboveAimPer;
			public int useItemPer;
			public int nearItemBoxAimPer;

			/// <summary>
			/// Order is stage center, crisis user, near user, near user foot, above, use item, near
			/// item box, matching the Add calls in both constructors.
			/// </summary>
			public List<float> ProbabilityList;

			/// <summary>
			/// Built-in weights used when no detail record applies: 0, 10, 30, 20, 0, 30, 10, which
			/// add up to 100. movePatternId stays 0, which getActionProbability reads as no match
			/// found.
			/// </summary>
			public ActionProbabilityEntity( SituationType type )
			{
				movePatternId = 0;
				situationId = (int)type;
				stageCenterAimPer = 0;
				crisisUserAimPer = 10;
				nearUserAimPer = 30;
				nearUserFootAimPer = 20;
				aboveAimPer = 0;
				useItemPer = 30;
				nearItemBoxAimPer = 10;

				var list = new List<float>();
				list.Add( stageCenterAimPer );
				list.Add( crisisUserAimPer );
				list.Add( nearUserAimPer );
				list.Add( nearUserFootAimPer );
				list.Add( aboveAimPer );
				list.Add( useItemPer );
				list.Add( nearItemBoxAimPer );
				ProbabilityList = list;

			}

			/// <summary>
			/// Copies a detail record's pattern, situation and weights; the list holds the same
			/// seven values converted to float.
			/// </summary>
			public ActionProbabilityEntity( BattleCpuMovePatternDetailMstRecord record )
			{
				movePatternId = record.movePatternId;
				situationId = record.situationId;
				stageCenterAimPer = record.stageCenterAimPer;
				crisisUserAimPer = record.crisisUserAimPer;
				nearUserAimPer = record.nearUserAimPer;
				nearUserFootAimPer = record.nearUserFootAimPer;
				aboveAimPer = record.aboveAimPer;
				useItemPer = record.useItemPer;
				nearItemBoxAimPer = record.nearItemBoxAimPer;

				var list = new List<float>();
				list.Add( stageCenterAimPer );
				list.Add( crisisUserAimPer );
				list.Add( nearUserAimPer );
				list.Add( nearUserFootAimPer );
				list.Add( aboveAimPer );
				list.Add( useItemPer );
				list.Add( nearItemBoxAimPer );
				ProbabilityList = list;

			}

		}


		/// <summary>
		/// 行動の状況タイプ
		/// </summary>
		public enum SituationType
		{
			//初期状態
			None,
			//ノーマル状態
			Normal,
			//脱出ライン接触状態
			EscapeLine,
		}


		//移動パターンID
		[SerializeField]
		int movePatternId;
		/// <summary>
		/// 移動パターンIDの取得
		/// </summary>
		/// <value>The move pattern identifier.</value>
		public int MovePatternId{ get{ return movePatternId;} }

		//ジャンプ動作に対する感度
		[SerializeField]
		float jumpAccuracy;
		/// <summary>
		/// ジャンプ精度の取得
		/// </summary>
		/// <value>The jump accuracy.</value>
		public float JumpAccuracy{ get{ return jumpAccuracy;} }

		//ジャンプ間隔秒数下限
		[SerializeField]
		float jumpWaitMinSec;
		/// <summary>
		/// ジャンプ間隔秒数下限の取得
		/// </summary>
		/// <value>The jump wait minimum sec.</value>
		public float JumpWaitMinSec{ get{ return jumpWaitMinSec;} }

		//ジャンプ間隔秒数上限
		[SerializeField]
		float jumpWaitMaxSec;
		/// <summary>
		/// ジャンプ間隔秒数上限の取得
		/// </summary>
		/// <value>The jump wait max sec.</value>
		public float JumpWaitMaxSec{ get{ return jumpWaitMaxSec;} }

		//ジャンプ秒数下限
		[SerializeField]
		float jumpMin;
		/// <summary>
		/// ジャンプ秒数下限
		/// </summary>
		/// <value>The jump minimum.</value>
		public float JumpMin{ get{ return jumpMin;} }

		//ジャンプ秒数上限
		[SerializeField]
		float jumpMax;
		/// <summary>
		/// ジャンプ秒数上限
		/// </summary>
		/// <value>The jump max.</value>
		public float JumpMax{ get{ return jumpMax;} }

		/// <summary>
		/// After setActionProbabilityList runs, entry 0 is always the built-in one; detail records
		/// follow in the order given.
		/// </summary>
		[SerializeField]
		List<ActionProbabilityEntity> actionProbabilityList = new List<ActionProbabilityEntity>();



		/// <summary>
		/// Initializes a new instance of the <see cref="AiMovePatternModel"/> class.
		/// </summary>
		/// <param name="movePatternMst">Move pattern mst.</param>
		/// <param name="movePatternDetailMstList">Move pattern detail mst list.</param>
		public AiMovePatternModel( BattleCpuMovePatternMstRecord movePatternMst, List<BattleCpuMovePatternDetailMstRecord> movePatternDetailMstList )
		{
			setMovePattern( movePatternMst );
			setActionProbabilityList( movePatternDetailMstList );
		}


		/// <summary>
		/// 移動設定をセットする
		/// </summary>
		/// <param name="movePatternMst">Move pattern mst.</param>
		private void setMovePattern( BattleCpuMovePatternMstRecord movePatternMst )
		{
			//データがある場合はそのまま反映
			if( movePatternMst != null )
			{
				movePatternId = movePatternMst.movePatternId;
				jumpAccuracy = movePatternMst.jumpAccuracy;
				jumpWaitMinSec = movePatternMst.jumpWaitMinSec;
				jumpWaitMaxSec = movePatternMst.jumpWaitMaxSec;
				jumpMin = movePatternMst.jumpMin;
				jumpMax = movePatternMst.jumpMax;
			}
			//データが無い場合は初期値を設定
			else
			{
				// Fallback when no pattern record exists: pattern ID 0, no minimum wait, a 1.2
				// second maximum wait and jump hold times from 0.6 to 1.0 seconds.
				movePatternId = 0;
				//ジャンプ 動作に対する感度
				jumpAccuracy = 0;
				//ジャンプ設定 ジャンプしてから次に何秒後にジャンプするか下限
				jumpWaitMinSec = 0;
				//ジャンプ設定 ジャンプしてから次に何秒後にジャンプするか上限
				//基本待たないようにジャンプするユニットは1.2秒以上
				jumpWaitMaxSec = 1.2f;
				//ジャンプ設定 ジャンプを何秒押すか
				jumpMin = 0.6f;
				jumpMax = 1.0f;
			}

		}

		/// <summary>
		/// 行動確率リストをセットする
		/// </summary>
		/// <param name="movePatternDetailMstList">Move pattern detail mst list.</param>
		private void setActionProbabilityList( List<BattleCpuMovePatternDetailMstRecord> movePatternDetailMstList )
		{
			// Clearing first lets DebugChangeMovePattern rebuild the list without piling up old
			// entries.
			actionProbabilityList.Clear();
			//何も指定しなかった場合の初期化データをセット
			actionProbabilityList.Add( new ActionProbabilityEntity( SituationType.None ) );

			// With no detail records only the built-in entry remains, so every lookup falls back
			// to it.
			if( movePatternDetailMstList.Count <= 0 )
			{
				return;
			}


			foreach( var record in movePatternDetailMstList )
			{
				var entity = new ActionProbabilityEntity( record );
				
				actionProbabilityList.Add( entity );
			}

		}

		/// <summary>
		/// 現在の状況に合わせて行動確率リストを取得する
		/// </summary>
		/// <returns>The stage point probability.</returns>
		/// <param name="escapeLine">Escape line.</param>
		public List<float> GetProbabilityList( EscapeLine.EnumLineSide enumEscapeLine )
		{
			// None means the unit is not on an escape line and gets the Normal weights; any of the
			// four sides gets the EscapeLine weights.
			switch( enumEscapeLine )
			{
				//脱出ラインにいない場合
				case EscapeLine.EnumLineSide.None:
					return getActionProbability( SituationType.Normal );


				//脱出ラインにいる場合
				case EscapeLine.EnumLineSide.Top:
				case EscapeLine.EnumLineSide.Bottom:
				case EscapeLine.EnumLineSide.Left:
				case EscapeLine.EnumLineSide.Right:
					return getActionProbability( SituationType.EscapeLine );

			}

			return getActionProbability( SituationType.Normal );

		}


		/// <summary>
		/// 行動確率リストから状況に合わせて対象を取り出す
		/// </summary>
		/// <returns>The action probability.</returns>
		/// <param name="type">Type.</param>
		private List<float> getActionProbability( SituationType type )
		{
			// ActionProbabilityEntity is a struct, so with no match FirstOrDefault returns a
			// default value whose movePatternId is 0 and whose list is null.
			var entity = actionProbabilityList
				.Where( (item) => item.situationId == (int)type )
				.FirstOrDefault();
				
			//設定が見つかった場合
			if( entity.movePatternId > 0 )
			{
				// Only entries with a positive pattern ID count as found; a detail record with ID
				// 0 or less is passed over.
				return entity.ProbabilityList;
			}

			//設定が見つからなかった場合の対応
			entity = actionProbabilityList
				.Where( (item) => item.situationId == 0 )
				.FirstOrDefault();
			
			// The situation-0 lookup hits the built-in entry that setActionProbabilityList adds
			// first, so its weights 0, 10, 30, 20, 0, 30, 10 are returned.
			return entity.ProbabilityList;

		}

		/// <summary>
		/// デバッグ用にNPCの動き方を変える
		/// </summary>
		/// <param name="movePatternId">Move pattern identifier.</param>
		public void DebugChangeMovePattern( int movePatternId )
		{
			if( !BattleConfig.IsDebug )
			{
				return;
			}

			// If no pattern record has this ID the result is null, and setMovePattern applies its
			// defaults.
			var movePatternMst = BattleDataEntity.BattleCpuMovePatternMstList
																					 .Where( (record) => record.movePatternId == movePatternId )
																					 .FirstOrDefault();

			// An ID with no detail records leaves just the built-in weights entry.
			var movePatternDetailMstList = BattleDataEntity.BattleCpuMovePatternDetailMstList
																										.Where( (record) => record.movePatternId == movePatternId )
																										.ToList();


			setMovePattern( movePatternMst );
			setActionProbabilityList( movePatternDetailMstList );


		}
	}


}
