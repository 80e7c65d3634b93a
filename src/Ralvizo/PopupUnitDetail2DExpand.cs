/*
 * Lets the player pinch-zoom and drag-pan a 2D unit image, and leave that view with a quick tap.
 * Update does nothing until SetActiveExpand(true) sets isExpand. Pressing arms a click timer and
 * starts panning; the timer counts down while the press is held. Releasing before the timer runs
 * out restores the image, hides it and shows the scroll view again.
 */
using UnityEngine;

namespace Ralvizo
{
	public class PopupUnitDetail2DExpand : MonoBehaviour
	{
	    [SerializeField]
	    private RectTransform rectTarget;
	
	    [SerializeField]
	    private GameObject unit2DScroll;
	
	    [SerializeField]
	    private GameObject[] objArrayActiveView;
	
	    [SerializeField, FloatLabel( "クリック判定時間" )]
	    private float fClickTime;
	
	    [SerializeField, FloatLabel( "拡大最小値" )]
	    private float fScaelMin;
	
	    [SerializeField, FloatLabel( "拡大最大値" )]
	    private float fScaelMax;
	
	    [SerializeField]
	    private float fZoomSpeed;
	
	    /// <summary>
	    /// Current zoom factor; Pinch reloads it from the target's x scale each time a finger
	    /// touches down.
	    /// </summary>
	    private float fScale = 1.0f;
	    private bool isExpand;
	    private bool isTouching;
	    private Vector2 v2UnitStandStartPos;
	    private float fTouchStartTime;
	    private float fTimeCounterClick;
	    /// <summary>
	    /// Cached in Start; Move divides drag distances by it.
	    /// </summary>
	    private int iScreenHeight;
	    /// <summary>
	    /// Finger distance from the previous pinch frame, so each frame adds only the change since
	    /// then.
	    /// </summary>
	    private float fInterval;
	    private Vector3 v3MouseStart;
	
	    private void Start()
	    {
	        v2UnitStandStartPos = rectTarget.anchoredPosition;
	        iScreenHeight = Screen.height;
	    }
	
	    private void Update()
	    {
	        ExpandCalc();
	    }
	
	    private void ExpandCalc()
	    {
	        if (isExpand != false)
	        {
	            if (Input.touchCount == 2)
	            {
	                Pinch();	            
	            }
	
	            if (Input.GetMouseButtonDown(0) != false)
	            {
	                touchDown();
	            }
	            else if (Input.GetMouseButtonUp(0) != false)
	            {
	                isTouching = false;
	                CheckClick();
	            }
	
	            if (isTouching != false)
	            {
	                Move();
	                // Counts down only while held, so the time left on release shows how long the
	                // press lasted.
	                fTimeCounterClick -= Time.deltaTime;
	            }
	
	        }
	    }
	
	    private void CheckClick()
	    {
	        // Example: with fClickTime 0.2, a release after 0.15 seconds leaves 0.05, which counts
	        // as a click and closes the view.
	        if (fTimeCounterClick > 0.0f)
	        {
	            ResetExpand();
	            SetActiveExpand(false);
	            isTouching = false;
	            fTimeCounterClick = 0.0f;
	
	            rectTarget.gameObject.SetActive(false);
	            unit2DScroll.SetActive(true);
	        }
	    }
	
	    private void Pinch()
	    {
	        var v2Touch1 = Input.touches[0].position;
	        var v2Touch2 = Input.touches[1].position;
	
	        // Resetting the baseline when either finger begins makes the first frame add zero, so
	        // the image does not jump.
	        if (Input.touches[0].phase == TouchPhase.Began ||  Input.touches[1].phase == TouchPhase.Began)
	        {
	            fInterval = Vector2.Distance(v2Touch1, v2Touch2);
	            fScale = rectTarget.localScale.x;
	        }
	
	        var mag = Vector2.Distance(v2Touch1, v2Touch2);
	
	        // Zoom grows linearly with the pixel change; e.g. fZoomSpeed 0.01 and fingers moving
	        // 20px apart add 0.2.
	        fScale += (mag - fInterval) * fZoomSpeed;
	
	        if (fScaelMin > fScale)
	        {
	            fScale = fScaelMin;
	        }
	
	        if (fScaelMax < fScale)
	        {
	            fScale = fScaelMax;
	        }
	
	        rectTarget.localScale = new Vector3(fScale, fScale, 1.0f);
	
	        fInterval = mag;
	    }
	
	    private void touchDown()
	    {
	        v3MouseStart = Input.mousePosition;
	        isTouching = true;
	        fTimeCounterClick = fClickTime;
	    }
	
	    private void Move()
	    {
	        Vector2 v2Move;
	        if (Input.touchCount > 0)
	        {
	            // Touch uses Unity's per-frame delta; mouse uses the difference from the last
	            // frame, and the stored position is then updated.
	            v2Move = Input.touches[0].deltaPosition;
	        }
	        else
	        {
	            v2Move = Input.mousePosition - v3MouseStart;
	            v3MouseStart = Input.mousePosition;
	        }
	        // Scales drag to a 568-high reference; e.g. on a 1136px-high screen a 10px drag moves
	        // the image 5 units.
	        rectTarget.anchoredPosition += v2Move / (iScreenHeight / 568.0f);
	    }
	
	    public void SetActiveExpand(bool isActive)
	    {
	        isExpand = isActive;
	
	        for( int i = 0, iMax = objArrayActiveView.Length; i < iMax; ++i )
	        {
	            // The listed objects are hidden while expanded and shown again when it ends.
	            objArrayActiveView[i].SetActive(!isActive);
	        }
	    }
	
	    public void StartExpand()
	    {
	        rectTarget.localScale = new Vector3( 0.7f, 0.7f, 1.0f );
	        rectTarget.anchoredPosition = Vector3.zero;
	    }
	
	    public void ResetExpand()
	    {
	        rectTarget.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	        rectTarget.anchoredPosition = v2UnitStandStartPos;
	    }
	}
}
