/*
 * Holds inspector-set tuning values, shared prefabs and per-stage block sets, and returns the
 * block set for a stage element. It is a singleton component: GetStageBlockClass reads every list
 * through Instance, so the result comes from the singleton's lists whichever reference it is
 * called on. BreakWall asks it for the set that matches its own element. It then takes the block
 * prefab, the materials and the break effect colors from that set when placing blocks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
	/*	 ブロック情報	 */
	public class BlockEntity : RalvizoSingletonMonoBehaviour <BlockEntity>
	{
		/// <summary>
		/// Each stage element maps to an entry in one of the lists below through
		/// GetStageBlockClass.
		/// </summary>
		[ FloatLabel ( "消える床　復活するまでの時間" ) ] 	public float	fDisappearFloorViewingTime;   
		[ FloatLabel ( "消える床　消えるまでの時間" ) ] 	public float	fDisappearFloorDisViewingTime;   
		[ FloatLabel ( "消える床　消える前の点滅時間" ) ] 	public float	fDisappearFloorBlinkTime;
        [ FloatLabel ( "上下床　移動速度" ) ]			    public float	fMoveFloorMoveSpeed;   
		/// <summary>
		/// Some elements share one list at different indexes, so the order of entries in those
		/// lists matters.
		/// </summary>
		public enum EnumElement
		{
			/// <summary>
			/// Values count up from 0 in declaration order, and Unity saves enum fields as these
			/// numbers. Inserting a member shifts the meaning of every later value already saved in
			/// scenes or prefabs.
			/// </summary>
			[ EnumLabel ( "火山1" ) ] iVolcano,
			[ EnumLabel ( "町1" ) ]	iTown,
            [ EnumLabel ( "町2" ) ]	iTown2,
			[ EnumLabel ( "砂漠1" ) ] iDesert,
			[ EnumLabel ( "城" ) ] iCatsle,
            [ EnumLabel ( "城2" ) ] iCatsle2,
			[ EnumLabel ( "ボクシング" ) ] iBoxing,
			[ EnumLabel ( "洞窟" ) ] iCave,
			[ EnumLabel ( "ラボ1" ) ] iLabo1,
			[ EnumLabel ( "ラボ2" ) ] iLabo2,
			[ EnumLabel ( "宇宙" ) ] iSpace,
			[ EnumLabel ( "氷河" ) ] iGlacier,
			[ EnumLabel ( "塔" ) ] iTower ,
            [ EnumLabel ( "塔1" ) ] iTower2,
            [ EnumLabel ( "塔2" ) ] iTower3,
            [ EnumLabel ( "カジノ" ) ] iCasino,
            [ EnumLabel ( "森" ) ] iForest,
            [ EnumLabel ( "コロシアム" ) ] iColosseum,
            /// <summary>
            /// None has no branch in GetStageBlockClass, so asking for it returns null.
            /// </summary>
            None = -1

        }

		/// <summary>
		/// BreakWall instantiates this once per block per damage stage and sets a material on its
		/// MeshRenderer, so the prefab needs a MeshRenderer.
		/// </summary>
		public GameObject	objBreakBlockModel;						//ブロックモデル
		public GameObject	objBreakWallModel;						//壁モデル
		public GameObject	objDisappearFloor;						//消える床モデル
		public GameObject	objSlipFloor;							//滑る床モデル
		public GameObject	objJumpStand;							//ジャンプ台


		/// <summary>
		/// Serializable so that lists of this class can be edited and saved in the inspector.
		/// </summary>
		[ System.Serializable ]
		public class StageBlockClass
		{
			/// <summary>
			/// BreakWall copies the first two colors into its break effect color list, so keep at
			/// least two.
			/// </summary>
			public List < Color32 >		colorListBreakEff;			//ブロック破壊エフェクトの色
			/// <summary>
			/// BreakWall gives damage stage i the material at index i, so this needs at least as
			/// many entries as the wall has damage stages.
			/// </summary>
			public List < Material >	materialListBreakBlock;		//ブロック設置で使用するマテリアル

			public GameObject			objModelPassFloor;			//通過できる床
            public GameObject			objModelNoneBreak;			//破壊できないオブジェクト
			public GameObject			objModelNoneBreakInner;     //破壊できないオブジェクトの内部のモデル
		}

		[SerializeField]
		public List < StageBlockClass >	stageBlockVolcano;
		/// <summary>
		/// iTown reads index 0 and iTown2 reads index 1.
		/// </summary>
		public List < StageBlockClass >	stageBlockTown;
		public List < StageBlockClass >	stageBlockDesert;
		/// <summary>
		/// iCatsle reads index 0 and iCatsle2 reads index 1.
		/// </summary>
		public List < StageBlockClass >	stageBlockCatsle;
		public List < StageBlockClass >	stageBlockBoxing;
		public List < StageBlockClass >	stageBlockCave;
		/// <summary>
		/// iLabo1 reads index 0 and iLabo2 reads index 1.
		/// </summary>
		public List < StageBlockClass >	stageBlockLabo;
		public List < StageBlockClass >	stageBlockSpace;
		public List < StageBlockClass >	stageBlockGlacier;
		/// <summary>
		/// iTower, iTower2 and iTower3 read indexes 0, 1 and 2.
		/// </summary>
		public List < StageBlockClass >	stageBlockTower;
        public List<StageBlockClass> stageBlockCasino;
        public List<StageBlockClass> stageBlockForest;
        public List<StageBlockClass> stageBlockColosseum;


        /// <summary>
        /// Returns the block set for a stage element. Town, Castle, Labo and Tower variants read
        /// index 0, 1 or 2 of a shared list, so each list must hold that many entries or indexing
        /// throws. An element with no branch returns null.
        /// </summary>
        public StageBlockClass GetStageBlockClass ( EnumElement element )
		{
			// Stays null when no branch matches, as for None or for any integer cast to the enum
			// outside its members.
			StageBlockClass stageBlock = null;
			if ( element == EnumElement.iVolcano )
			{
				// Only the first entry of the single-variant lists is ever read.
				stageBlock = Instance.stageBlockVolcano[ 0 ];
			}
			else if ( element == EnumElement.iTown || element == EnumElement.iTown2 )
			{
				if ( element == EnumElement.iTown )
				{
					stageBlock = Instance.stageBlockTown[ 0 ];
				}
				else if ( element == EnumElement.iTown2 )
				{
					stageBlock = Instance.stageBlockTown[ 1 ];
				}
			}
			else if ( element == EnumElement.iDesert )
			{
				stageBlock = Instance.stageBlockDesert[ 0 ];
			}
			else if ( element == EnumElement.iCatsle || element == EnumElement.iCatsle2 )
			{
				if ( element == EnumElement.iCatsle )
				{
					stageBlock = Instance.stageBlockCatsle[ 0 ];
				}
				else if ( element == EnumElement.iCatsle2 )
				{
					stageBlock = Instance.stageBlockCatsle[ 1 ];
				}
			}
			else if ( element == EnumElement.iBoxing )
			{
				stageBlock = Instance.stageBlockBoxing[ 0 ];
			}
			else if ( element == EnumElement.iCave )
			{
				stageBlock = Instance.stageBlockCave[ 0 ];
			}
			else if ( element == EnumElement.iLabo1 || element == EnumElement.iLabo2 )
			{
				if ( element == EnumElement.iLabo1 )
				{
					stageBlock = Instance.stageBlockLabo[ 0 ];
				}
				else if ( element == EnumElement.iLabo2 )
				{
					stageBlock = Instance.stageBlockLabo[ 1 ];
				}
			}
			else if ( element == EnumElement.iSpace )
			{
				stageBlock = Instance.stageBlockSpace[ 0 ];
			}
			else if ( element == EnumElement.iGlacier )
			{
				stageBlock = Instance.stageBlockGlacier[ 0 ];
			}
			else if ( element == EnumElement.iTower || element == EnumElement.iTower2 || element == EnumElement.iTower3 )
			{
				if ( element == EnumElement.iTower )
				{
					stageBlock = Instance.stageBlockTower[ 0 ];
				}
				else if ( element == EnumElement.iTower2 )
				{
					stageBlock = Instance.stageBlockTower[ 1 ];
				}
				else if ( element == EnumElement.iTower3 )
				{
					stageBlock = Instance.stageBlockTower[ 2 ];
				}
			}
            else if (element == EnumElement.iCasino)
            {
                stageBlock = Instance.stageBlockCasino[0];
            }
            else if (element == EnumElement.iForest)
            {
                stageBlock = Instance.stageBlockForest[0];
            }
            else if (element == EnumElement.iColosseum)
            {
                stageBlock = Instance.stageBlockColosseum[0];
            }
            // StageBlockClass is a class, so the caller gets the list's own entry, and changes to
            // it show in every later lookup.
            return stageBlock;
		}
	}
}
