using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
    /// <summary>
    /// A CenterOnChild selector holds one child for Normal and one for Reverse spring input. The
    /// arrow buttons save the new type to PlayerPrefs first and then move the selector; once
    /// centering finishes, only the arrow pointing away from the centered child stays interactable.
    /// Sliders convert between 0-1 volumes and their own range, and pass changes to the page
    /// controller through the base class's controller property.
    /// </summary>
    public class OptionPageView : BaseOptionView
    {
        [SerializeField]
        private CenterOnChild centerSpringInput;

        [SerializeField]
        private GameObject objSpringNormal;
        [SerializeField]
        private GameObject objSpringReverse;

        [SerializeField]
        private Button buttonLeft;
        [SerializeField]
        private Button buttonRight;

        [SerializeField]
        private Slider sliderBgm;
        [SerializeField]
        private Slider sliderSe;
        [SerializeField]
        private Slider sliderVoice;

        /// <summary>
        /// Set in Start; the SE and voice handlers play a sample only after this, so slider changes
        /// made before Start play none.
        /// </summary>
        bool isInit;
        void Start()
        {
            initData();
        }

        private void initData()
        {
            if (!isInit)
            {
                // The callback is registered once, guarded by isInit.
                this.centerSpringInput.onFinished = OnFinishedSpring;
                isInit = true;
            }
        }


        public void OnFinishedSpring()
        {
            // targetObjTrans is the child that was just centered; only that child's identity is
            // used, for logging and for the button state.
            GameObject obj = this.centerSpringInput.targetObjTrans.gameObject;
            if (objSpringNormal == obj)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("ひっぱり　通常");
            }
            else if (objSpringReverse == obj)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("ひっぱり　反転");
            }
            SetUISpringButton();
        }

        public void OnClickSpringRight()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            // The type is saved at once; the arrow state updates later, when centering finishes.
            OptionLogic.SetSpringInputType(Option.SpringInputType.Reverse);
            this.centerSpringInput.Next();
        }
        public void OnClickSpringLeft()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            OptionLogic.SetSpringInputType(Option.SpringInputType.Normal);
            this.centerSpringInput.Back();
        }

        private void SetUISpringButton()
        {
            // If neither child is centered, the buttons keep their current state.
            if (this.centerSpringInput.targetObjTrans == this.objSpringNormal.transform)
            {
                this.buttonLeft.interactable = false;
                this.buttonRight.interactable = true;
            }
            else if (this.centerSpringInput.targetObjTrans == this.objSpringReverse.transform)
            {
                this.buttonLeft.interactable = true;
                this.buttonRight.interactable = false;
            }
        }

        public void SetUISpringInput(Option.SpringInputType enumSpringInput)
        {
            switch (enumSpringInput)
            {
                case Option.SpringInputType.Normal:
                    this.centerSpringInput.CenterOn(this.objSpringNormal.transform);
                    break;
                case Option.SpringInputType.Reverse:
                    this.centerSpringInput.CenterOn(this.objSpringReverse.transform);
                    break;
                // Any other value leaves the selector where it is.
                default:
                    break;
            }
        }

        public void SetUISoundSlider(float bgmVolume, float seVolume, float cvVolume)
        {
            // Example: a BGM volume of 0.5 on a slider with max 10 sets the value to 5.
            this.sliderBgm.value = bgmVolume * this.sliderBgm.maxValue;
            this.sliderSe.value = seVolume * this.sliderSe.maxValue;
            this.sliderVoice.value = cvVolume * this.sliderVoice.maxValue;
        }

        public void OnChangeBgm()
        {
            // Reverses the scaling: 5 / 10 gives 0.5.
            float volume = this.sliderBgm.value / this.sliderBgm.maxValue;
            controller.SetVolume(Sound.Type.Bgm, volume);
        }
        public void OnChangeSE()
        {
            float volume = this.sliderSe.value / this.sliderSe.maxValue;
            controller.SetVolume(Sound.Type.Se, volume);
            if (isInit)
            {//Init时禁止
                // Stopping first makes the sample start again from the beginning on each change.
                SoundManager.Instance.Stop(Sound.Main.Se_Ui_Select);
                SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            }

        }
        public void OnChangeVoice()
        {
            float volume = this.sliderVoice.value / this.sliderVoice.maxValue;
            controller.SetVolume(Sound.Type.Cv, volume);
            if (isInit)
            {//Init时禁止
                // The voice preview uses the skill voice for whatever voice SetVoice chose.
                SoundManager.Instance.Stop(Sound.Voice.Cv_Skill);
                SoundManager.Instance.Play(Sound.Voice.Cv_Skill);
            }
        }
    }
}
