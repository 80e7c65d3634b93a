/*
 * Holds the weight tables for random item lots and lets other code switch between three preset
 * sets. Each preset rebuilds fListTeamPointTable as ten rows of five integers and resets
 * iListTeamPointDistance to four values. setItemTeamPointTable then rebuilds
 * enumListTeamPointTable as six rows of five EnumTeamPointTable letters. Start loads the default
 * preset, and SetItemProbabilityAllSkill or SetItemProbabilityAllEqual replace it later. Each
 * public setter runs the two steps in the same order, so both tables change together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Ralvizo;


namespace Ralvizo
{
	public class StageItemRandomLot : Ralvizo.PhotonSingletonMonoBehaviour<StageItemRandomLot>
	{
		/// <summary>
		/// Five letters used as the entries of enumListTeamPointTable.
		/// </summary>
		public enum EnumTeamPointTable {
			A,
			B,
			C,
			D,
			E
		}

		/// <summary>
		/// Five ordered values from Win2 to Lose2; the member count matches the five entries in
		/// every table row.
		/// </summary>
		public enum EnumTeamPointDistence
		{
			Win2,
			win1,
			draw,
			Lose1,
			Lose2
		}

		/// <summary>
		/// ランダムロットボックスの基本の設定
		/// </summary>
		[SerializeField]
		public List<List<int>> fListTeamPointTable = new List<List<int>>();

		/// <summary>
		/// アイテムの差分の設定
		/// </summary>
		[SerializeField]
		public List<List<EnumTeamPointTable>> enumListTeamPointTable = new List<List<EnumTeamPointTable>>();

		/// <summary>
		/// 距離の設定
		/// </summary>
		public List<int> iListTeamPointDistance;

		/// <summary>
		/// 距離の名称
		/// </summary>
		public List<string> strListPointDistance;

		/// <summary>
		/// アイテム類設定
		/// </summary>
		public List<string> strListItemProperty;

		public bool isStart = false;

		/// <summary>
		/// ゲーム開始時のデフォルトのアイテム設定
		/// </summary>
		public void SetDefeaultData()
		{
			// Weights are set first, then the letter table; the letter table is the same under
			// every preset.
			setDefaultProbability();

			setItemTeamPointTable();

		}

		/// <summary>
		/// Switches to the preset that puts all weight on row 5, then rebuilds the letter table.
		/// </summary>
		public void SetItemProbabilityAllSkill()
		{
			setItemProbabilityAllSkill();

			setItemTeamPointTable();
		}


		/// <summary>
		/// Switches to the flat preset, then rebuilds the letter table.
		/// </summary>
		public void SetItemProbabilityAllEqual()
		{
			setItemProbabilityAllEqual();

			setItemTeamPointTable();
		}

		private void Start()
		{
			// The default preset is in place only from Start onward.
			SetDefeaultData();


		}

		/// <summary>
		/// ゲーム開始時のデフォルトのアイテム設定をセットする
		/// </summary>
		private void setDefaultProbability()
		{

			// Replaced with a new list through Instance, while iListTeamPointDistance below is set
			// on this object.
			Instance.fListTeamPointTable = new List<List<int>>();

			iListTeamPointDistance = new List<int>();
			// Four values, identical in all three presets: 10000, 20000, 10000, 20000.
			iListTeamPointDistance.Add(10000);
			iListTeamPointDistance.Add(20000);
			iListTeamPointDistance.Add(10000);
			iListTeamPointDistance.Add(20000);

			List<int> listInt = new List<int>();
			// Row 0 falls from 32 to 0 across the five columns. In this preset every column sums
			// to 100 over the ten rows; for column 0 that is 32+0+0+10+4+16+24+0+6+8 = 100.
			listInt.Add(32);
			listInt.Add(26);
			listInt.Add(16);
			listInt.Add(6);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			// Row 1 is zero in every column, and it stays zero under all three presets.
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			// Rows 2, 4, 5, 7 and 9 grow from left to right, rows 0, 3 and 6 shrink, and row 8
			// peaks in the middle column.
			listInt.Add(0);
			listInt.Add(2);
			listInt.Add(6);
			listInt.Add(10);
			listInt.Add(12);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(10);
			listInt.Add(8);
			listInt.Add(6);
			listInt.Add(4);
			listInt.Add(2);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(4);
			listInt.Add(8);
			listInt.Add(12);
			listInt.Add(16);
			listInt.Add(20);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(16);
			listInt.Add(18);
			listInt.Add(20);
			listInt.Add(22);
			listInt.Add(24);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(24);
			listInt.Add(20);
			listInt.Add(16);
			listInt.Add(12);
			listInt.Add(8);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(2);
			listInt.Add(8);
			listInt.Add(16);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(6);
			listInt.Add(10);
			listInt.Add(12);
			listInt.Add(10);
			listInt.Add(6);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(8);
			listInt.Add(8);
			listInt.Add(10);
			listInt.Add(12);
			listInt.Add(12);
			Instance.fListTeamPointTable.Add(listInt);
		}


		/// <summary>
		/// 全アイテムの確率を均等に配分する
		/// </summary>
		private void setItemProbabilityAllEqual()
		{

			// Starts from an empty weight table each time, so switching presets never leaves rows
			// of the previous one behind.
			Instance.fListTeamPointTable = new List<List<int>>();

			iListTeamPointDistance = new List<int>();
			iListTeamPointDistance.Add(10000);
			iListTeamPointDistance.Add(20000);
			iListTeamPointDistance.Add(10000);
			iListTeamPointDistance.Add(20000);

			List<int> listInt = new List<int>();
			// Each row holds one value across all five columns: 12 for most rows, 0 for row 1 and
			// 16 for row 5, so the column index makes no difference under this preset.
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(16);
			listInt.Add(16);
			listInt.Add(16);
			listInt.Add(16);
			listInt.Add(16);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			listInt.Add(12);
			Instance.fListTeamPointTable.Add(listInt);
		}


		/// <summary>
		/// アイテムすべてを設定する
		/// </summary>
		private void setItemProbabilityAllSkill()
		{

			Instance.fListTeamPointTable = new List<List<int>>();

			// Same four values as the other presets.
			iListTeamPointDistance = new List<int>();
			iListTeamPointDistance.Add(10000);
			iListTeamPointDistance.Add(20000);
			iListTeamPointDistance.Add(10000);
			iListTeamPointDistance.Add(20000);

			List<int> listInt = new List<int>();
			// All weight goes to row 5, which holds 100 in every column; every other row holds 0.
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(100);
			listInt.Add(100);
			listInt.Add(100);
			listInt.Add(100);
			listInt.Add(100);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);

			listInt = new List<int>();
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			listInt.Add(0);
			Instance.fListTeamPointTable.Add(listInt);
		}



		/// <summary>
		/// Clears the shared list in place and appends six new rows, so repeated preset changes
		/// never stack rows.
		/// </summary>
		private void setItemTeamPointTable()
		{
			List<EnumTeamPointTable> listEnum = new List<EnumTeamPointTable>();

			Instance.enumListTeamPointTable.Clear();

			// Rows 0 and 1 start with A, A; rows 2 and 3 run A to E in order; rows 4 and 5 start
			// with B, B and end with E, E.
			listEnum.Add(EnumTeamPointTable.A);
			listEnum.Add(EnumTeamPointTable.A);
			listEnum.Add(EnumTeamPointTable.B);
			listEnum.Add(EnumTeamPointTable.D);
			listEnum.Add(EnumTeamPointTable.D);
			Instance.enumListTeamPointTable.Add(listEnum);

			listEnum = new List<EnumTeamPointTable>();
			listEnum.Add(EnumTeamPointTable.A);
			listEnum.Add(EnumTeamPointTable.A);
			listEnum.Add(EnumTeamPointTable.C);
			listEnum.Add(EnumTeamPointTable.D);
			listEnum.Add(EnumTeamPointTable.E);
			Instance.enumListTeamPointTable.Add(listEnum);

			listEnum = new List<EnumTeamPointTable>();
			listEnum.Add(EnumTeamPointTable.A);
			listEnum.Add(EnumTeamPointTable.B);
			listEnum.Add(EnumTeamPointTable.C);
			listEnum.Add(EnumTeamPointTable.D);
			listEnum.Add(EnumTeamPointTable.E);
			Instance.enumListTeamPointTable.Add(listEnum);

			listEnum = new List<EnumTeamPointTable>();
			listEnum.Add(EnumTeamPointTable.A);
			listEnum.Add(EnumTeamPointTable.B);
			listEnum.Add(EnumTeamPointTable.C);
			listEnum.Add(EnumTeamPointTable.D);
			listEnum.Add(EnumTeamPointTable.E);
			Instance.enumListTeamPointTable.Add(listEnum);

			listEnum = new List<EnumTeamPointTable>();
			listEnum.Add(EnumTeamPointTable.B);
			listEnum.Add(EnumTeamPointTable.B);
			listEnum.Add(EnumTeamPointTable.C);
			listEnum.Add(EnumTeamPointTable.E);
			listEnum.Add(EnumTeamPointTable.E);
			Instance.enumListTeamPointTable.Add(listEnum);

			listEnum = new List<EnumTeamPointTable>();
			listEnum.Add(EnumTeamPointTable.B);
			listEnum.Add(EnumTeamPointTable.B);
			listEnum.Add(EnumTeamPointTable.D);
			listEnum.Add(EnumTeamPointTable.E);
			listEnum.Add(EnumTeamPointTable.E);
			Instance.enumListTeamPointTable.Add(listEnum);

		}
	}
}
