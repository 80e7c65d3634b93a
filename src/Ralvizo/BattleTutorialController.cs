/*
 * Runs the in-battle tutorial. Initialize stores the model, registers UpdateStep and, for tutorial
 * battles only, creates the canvas and builds its popups from master records. Battle events reach
 * the model through Step, which the model answers by calling UpdateStep; UpdateStep then refreshes
 * the canvas and enables goal colliders or skill cool-time reduction for some steps. Pause just
 * forwards to BattleController.
 */
using System.Collections.Generic;
using UnityEngine;
using Lorroren.Common;
using System.Linq;

namespace Ralvizo
{
	public class BattleTutorialController : RalvizoSingletonMonoBehaviour<BattleTutorialController>
	{
		public GameObject TutorialCanvasPrefab;
		public BattleTutorialModel Tutorial { get; private set; }
		/// <summary>
		/// Assigned only by Initialize in tutorial battles, or from outside through
		/// SetBattleTutorailCanvas.
		/// </summary>
		BattleTutorailCanvas tutorailCanvas;

		public void Initialize(BattleTutorialModel tutorial, List<BattleTutorialMstRecord> allTutorialMstList, Dictionary<string, Sprite> tutorialImageDic)
		{
			Tutorial = tutorial;
			Tutorial.Register(UpdateStep);

			if (tutorial.IsTutorial)
			{
				var go = GameObject.Instantiate(TutorialCanvasPrefab);
				SetBattleTutorailCanvas(go.GetComponent<BattleTutorailCanvas>());
				setTutorialPopup(tutorial, allTutorialMstList, tutorialImageDic);
			}
		}

		public void SetBattleTutorailCanvas(BattleTutorailCanvas canvas)
		{
			tutorailCanvas = canvas;
		}

		void setTutorialPopup(BattleTutorialModel tutorial, List<BattleTutorialMstRecord> allTutorialMstList, Dictionary<string, Sprite> tutorialImageDic)
		{
			// Records are grouped by step and each group is ordered by page, so every step becomes
			// one popup whose pages follow the page field.
			List<BattleTutorialMstRecord> tutorialMstListByType = GetTutorialMstListByType(allTutorialMstList, tutorial.TutorialType);
			var tutorialMstGroup = tutorialMstListByType.GroupBy(mst => mst.step);

			foreach (var tutorialMstListByStep in tutorialMstGroup)
			{
				// チュートリアルの各ステップごとのデータを整理
				var recordList = tutorialMstListByStep.OrderBy(mst => mst.page).Select(mst => mst).ToList();
				var titleList = new List<string>();
				var bodyList = new List<string>();
				var imageList = new List<Sprite>();

				foreach (var record in recordList)
				{
					titleList.Add(record.title);
					// Body text is normalized differently when local master data is in use.
					var body = BattleCommonConst.USE_LOCAL_MST ? AppUtilty.ReplaceBackSpaceToBlank(record.body) : AppUtilty.ReplaceNewLine(record.body);
					bodyList.Add(body);
					// Images are looked up by the record's master id as a string; an id missing
					// from the dictionary throws KeyNotFoundException.
					imageList.Add(tutorialImageDic[record.battleTutorialMstId.ToString()]);
				}

				// The group key, the step number, is cast directly to the step enum.
				tutorailCanvas.AdddTutorialPopupInner((BattleTutorialStepType)tutorialMstListByStep.Key, titleList.ToArray(), bodyList.ToArray(), imageList.ToArray());
			}

		}


		/// <summary>
		/// Ignored outside tutorials and after the battle has ended. After the model handles the
		/// step, the canvas counter shows the model's current executed count.
		/// </summary>
		public void Step(BattleTutorialStepType type)
		{
			if (!Tutorial.IsTutorial) return;

			//while単位のバトル終了時じゃない場合はtutorialのロジックを実行する
			if (PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded) return;
			
			Tutorial.Step(type);
			tutorailCanvas.SetUINowCounter(Tutorial.ExecNeedCount);
		}

		public void Pause(bool enable)
		{
			PhotonSingletonMonoBehaviour<BattleController>.Instance.Pause(enable);
		}

		public void UpdateStep(BattleTutorialModel model)
		{
			if (!model.IsTutorial) return;

			// Runs whenever the model reports a change and acts on the current step, not on the
			// type just passed to Step.
			action(model.NowStep);
		}


		void action(BattleTutorialStepType type)
		{
			tutorailCanvas.SetUITutorialMode(type);
			// The counter shows executed count against the count needed for the current step.
			tutorailCanvas.SetUICounter(Tutorial.ExecNeedCount, Tutorial.GetNeedCount(Tutorial.NowStep));

			switch (type)
			{
				case BattleTutorialStepType.UseSkill:
				case BattleTutorialStepType.AimTheGoal:
				case BattleTutorialStepType.HowToUseItemStep4_2:
				case BattleTutorialStepType.Trap:
					RalvizoSingletonMonoBehaviour<BattleTutorialGoalController>.Instance.SetActiveCollider(true);
					break;
				case BattleTutorialStepType.AttackDown1:
					// Applies the stage item's skill cool-time reduction to the local unit UI.
					RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetSkillCoolTimeReduction(RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.SkillCoolTimeReduction);
					break;
			}
		}

		/// <summary>
		/// 指定チュートリアルタイプのマスターリストを取得
		/// </summary>
		public static List<BattleTutorialMstRecord> GetTutorialMstListByType(List<BattleTutorialMstRecord> mstList, int tutorialType)
		{
			// Steps are numbered tutorial type times 100 plus an offset; for example, type 3 keeps
			// steps 300 through 399.
			int targetStep = tutorialType * 100; //チュートリアル種別*100に次の種別がstep
			int nextStep = (tutorialType + 1) * 100;
			return mstList.Where(record => record.step >= targetStep && record.step < nextStep).ToList();
		}

		/// <summary>
		/// チュートリアルダイアログ表示状態を返却する
		/// </summary>
		public bool GetIsOpen()
		{
			return tutorailCanvas.GetIsOpen();
		}

		/// <summary>
		/// チュートリアルのコンテンツ表示・非表示設定
		/// </summary>
		public void SetActiveTutorialContents(bool isActive)
		{
			//チュートリアル中じゃない場合は何もしない
			if (!Tutorial.IsTutorial) return;

			tutorailCanvas.SetActiveContents(isActive);
		}
	}
}
