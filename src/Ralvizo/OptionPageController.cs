using UnityEngine;
using Lorroren.Common;


namespace Ralvizo
{
    /// <summary>
    /// Page controller for the options screen.
    /// </summary>
    public class OptionPageController : PageRoot
    {
        [SerializeField]
        private GameObject popupInner;
        [SerializeField]
        private OptionPageView optionPageView;

        /// <summary>
        /// Show plays the main BGM, runs the base Show and registers popupInner with PopupManager,
        /// then fills the view with the voice unit, the saved spring input type and the current
        /// volumes.
        /// </summary>
        public override void Show(object[] parameters)
		{
            SoundManager.Instance.Play(Sound.Main.Bgm_Main);
            base.Show(parameters);
            PopupManager.Instance.SetObjInner(popupInner);
            initialize();
        }

        private void initialize()
        {
            initializeUnitVoice();
            initializeUISpringInput();
            initializeUISoundSlider();
        }

        private void initializeUnitVoice()
        {
            var unitDeckActiveTable = new UnitDeckActiveAccess();
            var unitDeckMainDataTable = new UnitDeckMainDataAccess();
            var userUnitDataTable = new UserUnitDataAccess();
            var unitMstTable = new UnitMstAccess();

            var unitDeckActiveData = unitDeckActiveTable.GetUnitDeckData();
            // Each lookup uses an id from the previous result: active deck, then deck main data,
            // then user unit, then unit master; none of the results is checked for null.
            var unitDeckMainData = unitDeckMainDataTable.GetUnitDeckMainDataByDeckNo(unitDeckActiveData.unitDeckActiveId);
            var userUnitData = userUnitDataTable.GetUserUnitData(unitDeckMainData.userUnitDataId);
            var unitMstData = unitMstTable.GetDataByUnitMstId(userUnitData.unitMstId);
            
            // The voice is chosen from the unit's unique id and its rarity.
            SoundManager.Instance.SetVoice(unitMstData.unitUniqueId, unitMstData.rarity);
        }

        private void initializeUISpringInput()
        {
            var springInputType = OptionLogic.GetSpringInputType();
            optionPageView.SetUISpringInput(springInputType);
        }

        private void initializeUISoundSlider()
        {
            // The view multiplies these values by each slider's maxValue, so they are used as 0-1
            // fractions.
            float bgmVolume = SoundManager.Instance.GetVolume(Sound.Type.Bgm);
            float seVolume = SoundManager.Instance.GetVolume(Sound.Type.Se);
            float cvVolume = SoundManager.Instance.GetVolume(Sound.Type.Cv);
            optionPageView.SetUISoundSlider(bgmVolume, seVolume, cvVolume);
        }


        private void switchPage(string sceneName, string pageName, string[] parameters)
        {
            //シーンも作る場合はシーンの名前
            if (string.IsNullOrEmpty(sceneName))//=ページだけ変更したいとき
            {
                // A null or empty sceneName switches the page inside the current scene; otherwise
                // the scene is loaded with full-screen loading.
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(pageName, parameters);
            }
            else//=シーンを変更するとき
            {
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(sceneName, pageName, parameters,LoadingWindow.LoadEffectType.FullScreenLoading);
            }
        }


        public void SetVolume(Sound.Type type, float volume)
        {
            // Called by the view whenever a slider changes, with the volume already scaled to 0-1.
            SoundManager.Instance.SetVolume(type, volume);
        }

        public override void BackPage()
        {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("戻る");
            // The decide sound plays before the switcher goes back a page.
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);
            SingletonGameObjectComponent<PageSwitcher>.Instance.BackPage();
        }

    }
}
