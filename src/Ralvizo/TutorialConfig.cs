/*
 * Maps each tutorial step to a two-element array of scene path and page name, which names the
 * screen for that step.
 */
using UnityEngine;

namespace Ralvizo
{
    public class TutorialConfig : ITutorialConfig
    {

        public enum Step
        {
            Start,
            RegistName,
            ResourceDL,
            Battle,
            BattleResult,
            Finish
        }

        public string[] GetSceneInfo(TutorialConfig.Step tutorialStep)
        {
            switch(tutorialStep)
            {    
                // Start, RegistName and ResourceDL fall through to share the top scene and page.
                case Step.Start: //稀にパスの組み立て方が違う
                case Step.RegistName:
                case Step.ResourceDL:
                    return new string[]{ "TopScene" , "TopPage"}; 
                case Step.Battle:
                    return new string[]{ BattleEntryTutorial.SCENE , BattleEntryTutorial.TOP_PAGE};
                case Step.BattleResult:
                    return new string[]{ BattleResult.SCENE , BattleResult.TOP_PAGE};
                case Step.Finish:
                    // Finish builds its scene path from the general page path prefix.
                    return new string[]{ CommonConst.GENERAL_PAGE_PATH + "MyPageScene", "MyPage" };
                default:
                    break;
            }
            // Any value outside the listed steps returns an empty array, not null.
            return new string[] { };
        }
    }
}
