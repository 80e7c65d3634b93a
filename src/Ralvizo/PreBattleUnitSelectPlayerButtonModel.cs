/*
 * Per-area slot state on the unit-select page. Every frame Update scans the room's players for the
 * first one whose AreaNum matches this slot's serialized areaNum. That player's name and unit are
 * shown through the sibling view; if nobody matches, the slot is cleared. The controller reads
 * HasSelected to refuse a taken area.
 */
using System.Text;
using UnityEngine;

namespace Ralvizo {
	/// <summary>エリア毎のプレイヤー情報管理。</summary>
	public class PreBattleUnitSelectPlayerButtonModel : MonoBehaviour
	{
		public bool HasSelected { get; private set; }

		[SerializeField]
		private int areaNum;
		public int AreaNum { get { return areaNum; } }
        
		[SerializeField]
		private BattleTeam team;
		public BattleTeam Team { get { return team; } }

		[SerializeField]
		private BattleUnitPosition position;
		public BattleUnitPosition Position { get { return position; } }


		[SerializeField]
		private int defaultUnitMstId = 100001;
		public int DefaultUnitMstId{ get { return defaultUnitMstId; } }


		// MonoBehaviour methods

		private void Start()
		{
		}

		public void Update()
		{
			foreach (PhotonPlayer photonPlayer in PhotonNetwork.playerList) {

				var userContext = new DebugPhotonPlayerContext (photonPlayer);

				// エリア番号が空（つまり観戦者）はスキップ。
				if (!userContext.ContainsKey (DebugPhotonPlayerContext.IndexPlayer.AreaNum)) {
					continue;
				}

				// 観戦者意外で、同じエリア番号
				if (userContext.GetValue<int> (DebugPhotonPlayerContext.IndexPlayer.AreaNum) != areaNum) {
					continue;
				}

				// Stops at the first match, so if two players report the same area, only the first
				// one in playerList is shown.
				SetUser(userContext); 
				return;
			}

			// ゲームから抜けた時は初期化。
			Clear();
		}

		public void SetUser(DebugPhotonPlayerContext context)
		{
			HasSelected = true;
			var userName = context.UserName;
			if (context.HasPressedStartButton) {
				var sb = new StringBuilder ();
				// A ready player's label gets a second line, so "P1" becomes "P1", a newline, then
				// "Ready".
				sb.Append (userName).AppendLine ();
				sb.Append ("Ready");
				userName = sb.ToString ();
			}
			gameObject.GetComponent<PreBattleUnitSelectPlayerButtonView>().SetUI(userName);

			if (context.UnitMstId > 0)
			{
				// The id goes to the view as a string key into the controller's sprite dictionary;
				// zero or less sends an empty string, so the view falls back to the default unit.
				gameObject.GetComponent<PreBattleUnitSelectPlayerButtonView>().SetUIUnitIcon(context.UnitMstId.ToString());
			} else
			{
				gameObject.GetComponent<PreBattleUnitSelectPlayerButtonView>().SetUIUnitIcon(string.Empty);
			}
		}

		public void Clear()
		{
			HasSelected = false;
			gameObject.GetComponent<PreBattleUnitSelectPlayerButtonView>().Clear();
		}
		
	}
}
