/*
 * Acts as the base class for tutorial guides that lay a cover RectTransform over a target UI
 * element. Its public methods forward to virtual hooks, which subclasses override to decide per
 * tutorial step what to highlight. SetCoverTarget copies the target's size, position and pivot
 * onto the cover and shows it. After that, while following is on, Update copies position and size
 * again every frame. Padding is passed to the TutorialLeadCover component found on the cover
 * object.
 */
using UnityEngine;

namespace Ralvizo
{
    public class TutorialLeadBase : MonoBehaviour 
    {
        /// <summary>
        /// The cover object must carry a TutorialLeadCover component, because SetCoverPadding
        /// fetches it from here and calls it without a null check.
        /// </summary>
        [SerializeField]
        public RectTransform rectCover;         //光の粒子エフェクトの親要素
                                                //光の粒子エフェクトの広さを調整するため

        public bool isFollowTarget;             //光の粒子エフェクトの要素がターゲットの位置・広さを追随するか

        private RectTransform transTarget;      //ターゲットの要素の情報 
        private Rect rectPadding;               //光の粒子エフェクトの広さ変更の時の一時一時具箱
        private TutorialLeadCover leadCover;    

        private bool isTargetSet;               //ターゲットが設定されたか(covertargetのフォローフラグでもある

        protected virtual void actionStart(int StepId)
        {

        }

        protected virtual void actionEnd(int StepId)
        {

        }

        protected virtual void actionEndAll()
        {

        }

        protected virtual void setTarget(GameObject obj,int iStepId,int iMiniStepId)
        {

        }

        // Update is called once per frame
        void Update() 
        {
            // Called every frame, so a followed target that moves or resizes is tracked with no
            // further calls.
            FollowTarget();
        }

        //
        //ターゲットが設定済みだったら、毎フレームターゲット追従
        //
        public void FollowTarget()
        {
            if (isFollowTarget)
            {
                if (isTargetSet)
                {
                    // Only position and size are refreshed each frame; the pivot is copied once,
                    // in SetTargetData.
                    rectCover.position = transTarget.position;
                    rectCover.sizeDelta = transTarget.rect.size;                
                }
                else if(transTarget != null)
                {
                    SetFollowTarget(transTarget);
                }
            }
        }

        //
        //ターゲット追従設定
        //
        public void SetFollowTarget(RectTransform transTarget)
        {
            this.transTarget = transTarget;
        }

        //
        //チュートリアルステップごとのスタート処理
        //
        public void PlayTutorialLead(int StepId)
        {
            actionStart(StepId);
        }

        //
        //チュートリアルステップごとのエンド処理
        //
        public void EndTutorialLead(int StepId)
        {
            actionEnd(StepId);
        }

        //
        //チュートリアル終了時
        //
        public void EndAll()
        {
            actionEndAll();
        }

        //
        //チュートリアルの誘導要素にターゲットGameObjectを設定する
        //
        public void SetTargetObj(GameObject obj, int iStepId, int iMiniStepId)
        {
            setTarget(obj, iStepId, iMiniStepId);
        }

        //
        //フォロー設定して、ターゲットを設定する
        //
        public void SetCoverTarget(RectTransform target, bool isFollowTarget = true)
        {
            // Cleared first so that Update does not copy geometry while the target is being
            // changed. SetTargetData sets it back to true.
            isTargetSet = false;


            if (isFollowTarget)
            {
                // SetTargetData reads transTarget, so the new target is stored before that call
                // when following is requested.
                SetFollowTarget(target);
            }
            

            // A null target hides the cover and leaves isTargetSet false, so Update does not move
            // it.
            if(target != null)
            {
                SetTargetData();
            }else
            {
                rectCover.gameObject.SetActive(false);
            }

            this.isFollowTarget = isFollowTarget;

            // Every call resets the padding to zero, so any custom padding has to be applied after
            // SetCoverTarget.
            SetCoverPadding(0f,0f,0f,0f);

        }

        //
        //エフェクト粒子部分の余白設定
        //
        public void SetCoverPadding(float fTop,float fBottom,float fLeft,float fRight)
        {
            // The TutorialLeadCover component is looked up once, on the first call, and cached for
            // later calls.
            if(leadCover!=null)
            {
                this.leadCover.SetPosition(fTop,fBottom,fLeft,fRight);
            }
            else
            {
                this.leadCover = rectCover.GetComponent<TutorialLeadCover>();
                this.leadCover.SetPosition(fTop,fBottom,fLeft,fRight);
            }
        }
       

        private void SetTargetData()
        {
            rectCover.sizeDelta = transTarget.rect.size;
            rectCover.position = transTarget.position;
            // The pivot is copied as well, so the same reference point is used when the position
            // is copied and the cover lines up with the target.
            rectCover.pivot = transTarget.pivot;
            rectCover.gameObject.SetActive(true);

            // From here on, Update keeps copying the target's position and size while
            // isFollowTarget is true.
            isTargetSet = true;
        }

        //
        //エフェクト粒子部分の表示切り替え
        //
        public void SetActiveCover(bool isActive)
        {
            rectCover.gameObject.SetActive(isActive);
        }


        //
        //追従状態のターゲット要素の取得
        //
        public RectTransform GetTarget()
        {
            return this.transTarget;
        }
    }

}
