/*
 * Returns scene info strings for a TutorialConfig.Step.
 */
namespace Ralvizo {
    public interface ITutorialConfig {
        string[] GetSceneInfo(TutorialConfig.Step tutorialStep);
    }
}
