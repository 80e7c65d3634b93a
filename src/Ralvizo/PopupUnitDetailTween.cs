/*
 * Plays a staged scale-in across three tween groups with staggered delays. It can also play them
 * back in reverse order and then close popupUnitDetail. SetTweenList builds the nested list only
 * once, guarded by isInit, so TweenForward works even before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{
	public class PopupUnitDetailTween : MonoBehaviour {
	
	    [SerializeField]
	    private PopupUnitDetail popupUnitDetail;
	
	    [SerializeField ,FloatLabel( "遅延" )]
	    private float fDelay;
	
	    [SerializeField ,FloatLabel( "アニメーション時間" )]
	    private float fDuration;
	
	    [SerializeField]
	    private List<uTools.uTweenScale> objListTween1;
	
	    [SerializeField]
	    private List<uTools.uTweenScale> objListTween2;
	
	    [SerializeField]
	    private List<uTools.uTweenScale> objListTween3;
	
	    private List<List<uTools.uTweenScale>> objListTween;
	
	    private bool isInit;

	    // Use this for initialization
	    void Start () {
	        SetTweenList();
	    }

	    private void SetTweenList()
	    {
	        if (isInit == false)
	        {
	            objListTween = new List<List<uTools.uTweenScale>>();
	            objListTween.Add(objListTween1);
	            objListTween.Add(objListTween2);
	            objListTween.Add(objListTween3);
	            isInit = true;
	        }
	    }

	    public void TweenForward()
	    {
	        SetTweenList();
	        for (int i = 0, iMax = objListTween.Count; i < iMax; ++i)
	        {
	            for( int j = 0, jMax = objListTween[i].Count; j < jMax; ++j )
	            {
	                // Snapping to the from scale first makes every forward play start from the
	                // beginning.
	                objListTween[i][j].GetComponent<RectTransform>().localScale = objListTween[i][j].from;
	                objListTween[i][j].duration = fDuration;
	                // Example: with fDelay 0.1, the groups start at 0, 0.1 and 0.2 seconds.
	                objListTween[i][j].delay = fDelay * i;
	                objListTween[i][j].Play( uTools.PlayDirection.Forward );
	            }
	        }
	    }

	    public void TweenReverse()
	    {
	        float fLastTime = 0f;
	        int iLastIndex = 0;
	        // Reverse uses the list SetTweenList built; the last group gets delay 0 and the first
	        // gets 2 × fDelay.
	        for( int i = objListTween.Count - 1; i >= 0; --i )
	        {
	            for (int j = 0, jMax = objListTween[i].Count; j < jMax; ++j)
	            {
	                objListTween[i][j].delay = fDelay * iLastIndex;
	                objListTween[i][j].Play(uTools.PlayDirection.Reverse);
	            }
	            iLastIndex += 1;
	            // Adds fDelay × (i + 1) for each group; with three groups and fDelay 0.1 this
	            // comes to 0.3 + 0.2 + 0.1 = 0.6.
	            fLastTime += fDelay * (i + 1);
	            
	        }
	        fLastTime += fDuration;
	        // After the total delay plus fDuration, EndTween calls Close on popupUnitDetail.
	        StartCoroutine(EndTween(fLastTime));
	    }

	    private IEnumerator PlatTween( uTools.uTweenScale tweenScale, uTools.PlayDirection playDerection )
	    {
	        yield return null;
	        tweenScale.Play( playDerection );
	    }

	    public IEnumerator EndTween( float fTime )
	    {
	        yield return new WaitForSeconds( fTime );
	        popupUnitDetail.Close();
	    }
	}
}
