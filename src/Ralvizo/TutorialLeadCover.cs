/*
 * Places the four edge pieces (top, bottom, left, right) of the particle cover around a target,
 * pushed outward by the given padding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.NativeInterfaces;


namespace Ralvizo
{
    public class TutorialLeadCover : MonoBehaviour
    {

        [SerializeField]
        private RectTransform rectTop;

        [SerializeField]
        private RectTransform rectBottom;

        [SerializeField]
        private RectTransform rectLeft;

        [SerializeField]
        private RectTransform rectRight;


        //
        //光の粒子エフェクトの部分の要素の位置を引数を渡して変更する
        //
        //引数はターゲットから見ての、表示部分の余白の大きさ
        //
        public void SetPosition(float fTop,float fBottom,float fLeft,float fRight)
        {
            //上下左右の座標
            Vector2 tPos = new Vector2(0,fTop);
            // A positive fTop moves the top piece up and a positive fBottom moves the bottom piece
            // down from their anchors.
            this.rectTop.anchoredPosition = tPos;

            tPos = new Vector2(0,-fBottom);
            this.rectBottom.anchoredPosition = tPos;

            tPos = new Vector2(-fLeft,0);
            // A positive fLeft moves the left piece left; only its x offset comes from this
            // vector.
            this.rectLeft.anchoredPosition = tPos;

            //左要素のサイズ
            tPos = this.rectLeft.offsetMin;
            // The left piece is stretched vertically from -fBottom to fTop so it reaches the moved
            // top and bottom pieces: for example, fTop=10 and fBottom=5 give offsetMin.y=-5 and
            // offsetMax.y=10, while the x offsets stay as they were.
            tPos.y =-fBottom;
            this.rectLeft.offsetMin = tPos;

            tPos = this.rectLeft.offsetMax;
            tPos.y  = fTop; 
            this.rectLeft.offsetMax = tPos;

            //右座標
            tPos = new Vector2(fRight,0);
            // A positive fRight moves the right piece right, and it is then stretched vertically
            // in the same way as the left piece. With SetCoverTarget's call of (0,0,0,0), every
            // piece sits at its anchor.
            this.rectRight.anchoredPosition = tPos;

            //右要素のサイズ
            tPos = this.rectRight.offsetMin;
            tPos.y =-fBottom;
            this.rectRight.offsetMin = tPos;

            tPos = this.rectRight.offsetMax;
            tPos.y  = fTop; 
            this.rectRight.offsetMax = tPos;

            
        }


    }

}
