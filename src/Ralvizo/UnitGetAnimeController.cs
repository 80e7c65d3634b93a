/*
 * Receives the response for a gacha pull or a unit evolution in Show and stores it in the matching
 * field. It then starts the manager's load, and the manager reads the stored response back through
 * its MyController reference.
 */
using UnityEngine;

namespace Ralvizo
{
	public class UnitGetAnimeController : PageRoot
	{
		public UnitGetManager unitGetManager;
	
		public GachaExecRes gachaExecRes;
		public UnitEvolutionRes unitEvolutionRes;
	
		#region implemented abstract members of Page

		public override void Show (object[] parameters = null)
		{
			base.Show ();
			if (parameters == null) {
				return;
			}
			//パラメータ判定
			if (parameters [0] is GachaExecRes) {
				//ガチャ
				ValbeTec.StaticUnityLoggerT<Debug>.Log ("ガチャ");
				// The gacha branch leaves isAnimeTypeGacha as it is and relies on the manager's
				// default of true.
				gachaExecRes = (GachaExecRes)parameters [0];
	
				//ガチャアニメ初期化開始
				unitGetManager.AnimationInitStart ();
			} else if (parameters [0] is UnitEvolutionRes) {
				//進化
				ValbeTec.StaticUnityLoggerT<Debug>.Log ("進化");
				unitEvolutionRes = (UnitEvolutionRes)parameters [0];
	
				//アニメタイプ
				unitGetManager.isAnimeTypeGacha = false;
				//ガチャアニメ初期化開始
				unitGetManager.AnimationInitStart ();
	
			}
	
		}

		public override void BackPage ()
		{
		}

		#endregion
	}
}
