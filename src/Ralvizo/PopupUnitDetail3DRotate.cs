/*
 * While rotation is on and the mouse button is held, horizontal drag turns rectTarget around its y
 * axis, limited to ±90 degrees. SetActiveRotate turns this on or off, and ResetRotate restores the
 * angles saved in Start.
 */
using UnityEngine;

namespace Ralvizo
{
	public class PopupUnitDetail3DRotate : MonoBehaviour {
	
	    [SerializeField]
	    private RectTransform rectTarget;
	
	    [SerializeField, FloatLabel( "回転速度" )]
	    private float fRotateSpeed;
	    [SerializeField, FloatLabel( "縦回転最小角度" )]
	    private float fVerticalRotateMin;
	    [SerializeField, FloatLabel( "縦回転最大角度" )]
	    private float fVerticalRotateMax;
	
	    private Vector3 v3StartEuler;
	    private Vector3 v3MouseStartPos;
	    private bool isMoving;
	
	    private bool isRotate;
	
	    private void Start()
	    {
	        v3StartEuler = rectTarget.localEulerAngles;
	    }
	
	    // Update is called once per frame
	    private void Update ()
	    {
	        if (isRotate != false)
	        {
	            if (Input.GetMouseButtonDown(0))
	            {
	                v3MouseStartPos = Input.mousePosition;
	                isMoving = true;
	            }
	            if (Input.GetMouseButtonUp(0))
	            {
	                isMoving = false;
	            }
	
	            if (isMoving)
	            {
	                RotateUnit();
	            }
	        }
	    }
	
	    private void RotateUnit()
	    {
	        // ドラッグ距離
	        Vector3 v3MoveLength = Input.mousePosition - v3MouseStartPos;
	        var deltaX = v3MoveLength.x;
	
	        // 横スクリーンと縦スクリーンを合わせる
	        v3MoveLength.x = v3MoveLength.y;
	        // Example: a 10px drag to the right gives y = -10, so the yaw falls by 10 ×
	        // fRotateSpeed.
	        v3MoveLength.y = -deltaX;
	
	        var v3Euler = rectTarget.localEulerAngles;
	
	        // 横回転
	        v3Euler.y += v3MoveLength.y * fRotateSpeed;
	
	        // 縦回転
	        v3Euler.x += v3MoveLength.x * fRotateSpeed;
	
	        // Maps the 0–360 yaw to a signed angle; e.g. 350 becomes -10.
	        float fCurrentRotate = rectTarget.localEulerAngles.y > 180.0f ? rectTarget.localEulerAngles.y - 360.0f :  rectTarget.localEulerAngles.y;
	
	        float fAddRotate = Mathf.Clamp( fCurrentRotate + v3MoveLength.y * fRotateSpeed, -90.0f, 90.0f );
	
	        // Negative results are moved down by 360; e.g. -10 becomes -370.
	        fAddRotate = fAddRotate >= 0.0f ? fAddRotate : fAddRotate - 360.0f;
	
	        // Only yaw is written; pitch is forced to zero.
	        v3Euler.x = 0.0f;
	        v3Euler.y = fAddRotate;
	        rectTarget.localEulerAngles = v3Euler;
	
	        // Resetting the start point makes each frame use only that frame's drag.
	        v3MouseStartPos = Input.mousePosition;
	    }
	
	    public void SetActiveRotate( bool isActive )
	    {
	        isRotate = isActive;
	    }
	
	    public void ResetRotate ()
	    {
	        rectTarget.localEulerAngles = v3StartEuler;           
	    }
	
	}
}
