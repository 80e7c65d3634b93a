/*
 * Snaps a ScrollRect's content so that one active child lines up with this object's position. A
 * drag start stops inertia and any running snap. A drag end makes the next Update call Recenter,
 * which reads the horizontal velocity and picks either a neighbour of the current target or the
 * nearest child. CenterOn records start and end content positions and sets isCenter. Update then
 * calls ToCenter every frame until the target reaches this object and onFinished fires. Next and
 * Back step the current target through the list of active children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class CenterOnChild:MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    /// <summary>
    /// Callback type for onFinished, called with no arguments when a snap settles or after a
    /// CenterOnNoAnim jump.
    /// </summary>
    public delegate void OnFinished ();
    /// <summary>
    /// fCenterDuration is the snap time in seconds of Time.timeSinceLevelLoad; fCenterStrength is
    /// the horizontal velocity at or beyond which Recenter steps to a neighbour instead of the
    /// nearest child.
    /// </summary>
    public float fCenterDuration = 0.12f, fCenterStrength = 300;    // 汎用性は無視
    /// <summary>
    /// Centres of the two debug crosses drawn by ViewDebugLine; each cross line spans 2 *
    /// fDebugLine.
    /// </summary>
    Vector2 v2DebugCollisionBed0 = new Vector2 (0.0f, 0.0f),
            v2DebugCollisionBed1 = new Vector2 (0.0f, 0.0f);
    private float fDebugLine = 50.0f;
    /// <summary>
    /// Optional camera whose orthographicSize sets the world-to-content scale; when left empty,
    /// Init uses 284, equal to fScreenHeight, so the scale is 1.
    /// </summary>
    [SerializeField]
    private Camera cameraThis;
    public ScrollRect scrollRect;                               // 汎用性は無視
    /// <summary>
    /// isCenter marks a snap in progress; isCheckVelocity asks the next Update to run Recenter.
    /// </summary>
    private bool isCenter = false,
                 isCheckVelocity = false;
    /// <summary>
    /// Child being centred, and the reference point for Next, Back and the velocity-based neighbour
    /// choice.
    /// </summary>
    public Transform targetObjTrans = null;
    /// <summary>
    /// Offset from the target to this object, refreshed each ToCenter frame; its squared length
    /// decides when the snap ends.
    /// </summary>
    public Vector3 targetPosDis;
    private Transform contentTrans;
    private int iContentChildCount;
    private Transform myTrnas;
    /// <summary>
    /// Used with fScreenHeight to turn world offsets into content local units; stays 0 until Init
    /// finds a camera.
    /// </summary>
    private float orthographicSize = 0.0f;
    public OnFinished onFinished;

    private float fScreenHeight;
    bool isInit = false;

    #region stru
    /// <summary>
    /// Snap endpoints and start time written by CenterOn and read by ToCenter.
    /// </summary>
    Vector3 v3StartPos, v3EndPos;
    Vector2 v2StartPos;
    Vector3 v2EndPos;
    float fStartTime;
    #endregion
    #region View
    void Start () {
        Init ();
    }

    /// <summary>
    /// Caches transforms and the scale once; if neither cameraThis nor Camera.main exists it
    /// returns before setting isInit, so later calls retry.
    /// </summary>
    void Init () {
        if( isInit == false ) {
            myTrnas = this.transform;
            contentTrans = scrollRect.content.transform;
            iContentChildCount = contentTrans.childCount;
            fScreenHeight = 284;
            if( Camera.main == null && cameraThis == null ) {
                return;
            }
            if( cameraThis == null ) {
                orthographicSize = 284;
            } else {
                orthographicSize = cameraThis.orthographicSize;
            }

            isInit = true;
        }
    }

    // 開始
    public void OnBeginDrag (PointerEventData ped) {
        mouseDownStart ();
    }

    // draggingの時
    public void OnDrag (PointerEventData ped) {
    }

    // 終りの時
    public void OnEndDrag (PointerEventData ped) {
        mouseDownEnd ();
    }
    /// <summary>
    /// Draws a red cross at v2DebugCollisionBed0 and a yellow one at v2DebugCollisionBed1 in the
    /// scene view.
    /// </summary>
    void ViewDebugLine () {
        // 十字型表示
        Vector2 one = new Vector2 (v2DebugCollisionBed0.x - fDebugLine, v2DebugCollisionBed0.y),
                two = new Vector2 (v2DebugCollisionBed0.x + fDebugLine, v2DebugCollisionBed0.y),
                three = new Vector2 (v2DebugCollisionBed0.x, v2DebugCollisionBed0.y - fDebugLine),
                four = new Vector2 (v2DebugCollisionBed0.x, v2DebugCollisionBed0.y + fDebugLine);
        Debug.DrawLine (one, two, Color.red);
        Debug.DrawLine (three, four, Color.red);

        one = new Vector2 (v2DebugCollisionBed1.x - fDebugLine, v2DebugCollisionBed1.y);
        two = new Vector2 (v2DebugCollisionBed1.x + fDebugLine, v2DebugCollisionBed1.y);
        three = new Vector2 (v2DebugCollisionBed1.x, v2DebugCollisionBed1.y - fDebugLine);
        four = new Vector2 (v2DebugCollisionBed1.x, v2DebugCollisionBed1.y + fDebugLine);
        Debug.DrawLine (one, two, Color.yellow);
        Debug.DrawLine (three, four, Color.yellow);
    }

    #endregion
    // 更新
    void Update () {
        // Recenter runs before ToCenter, so a snap it starts begins moving in the same frame.
        if( isCheckVelocity == true ) {
            Recenter ();
        }

        if( isCenter == true ) {
            ToCenter ();
        }
    }

    // チェックタイプはマウスで掴んだ時に
    public void mouseDownStart () {
        // A target is chosen only when none is set, so an earlier snap target stays the reference
        // for the velocity check at drag end.
        if( targetObjTrans == null ) {
            targetObjTrans = getNearCenterObj ();
        }
        // Clearing velocity and isCenter stops both inertia and a running snap while the user
        // drags.
        scrollRect.velocity = Vector2.zero;
        isCenter = false;
    }

    // チェックタイプはマウスを離した時
    public void mouseDownEnd () {
        // Deferred to the next Update, where Recenter reads the ScrollRect's velocity.
        isCheckVelocity = true;
    }

    // 中に移動
    void ToCenter () {
        Transform content = scrollRect.content.transform;
        // Vector3.Lerp clamps the fraction to 0..1, so content rests at v3EndPos after
        // fCenterDuration; with 0.12 s, 0.06 s elapsed puts it halfway.
        float timePassed = Time.timeSinceLevelLoad - fStartTime;
        float lerpValue = timePassed / fCenterDuration;
        content.localPosition = Vector3.Lerp (v3StartPos, v3EndPos, lerpValue);
        targetPosDis = myTrnas.position - targetObjTrans.position;
        // Threshold is a squared world distance of 0.1 * orthographicSize / fScreenHeight; with
        // both at 284 that is 0.1, about 0.32 units. Until it is met, isCenter stays set and
        // content keeps being placed at the lerp position.
        bool isEqual = targetPosDis.sqrMagnitude < 0.1f * orthographicSize / fScreenHeight;
        if( isEqual ) {
            scrollRect.velocity = Vector2.zero;
            isCenter = false;
            if( onFinished != null ) {
                onFinished ();
            }

        }
    }

    // velocityの値チェックで、停止ならセンターに寄せたいので移動命令する
    public void Recenter () {
        // 子の数が0なら抜ける
        iContentChildCount = contentTrans.childCount;
        // With no children the flag stays set, so Update calls Recenter again every frame until a
        // child exists.
        if( iContentChildCount == 0 ) {
            return;
        }

        isCheckVelocity = false;
        if( scrollRect == null ) {
            scrollRect = GetComponent<ScrollRect> ();
            if( scrollRect == null ) {
                Debug.Log ("ERROR: null ScrollRect");
                return;
            }
        }


        // Nearest active child, used for weak flings and for the end-of-list check below.
        Transform centerObject = getNearCenterObj ();

        float x = scrollRect.velocity.x;
        bool isPatturn3 = false;

        // 子を把握しておいて、const fCenterStrengthより大きかったらnextやbackボタンに任せる(前か後ろの子を処理)
        transListActiveChild = new List<Transform> ();              // 子供を取得するのに再構成
        // Rebuilt on each call so children activated or deactivated since the last call are
        // counted.
        for( int i = 0; i < iContentChildCount; i++ ) {
            if( contentTrans.GetChild (i).gameObject.activeInHierarchy == true ) {
                transListActiveChild.Add (contentTrans.GetChild (i));
            }
        }

        // A velocity strictly between -fCenterStrength and fCenterStrength snaps back to the
        // nearest child; stronger flings step one child from targetObjTrans.
        if( scrollRect.horizontal == true ) {
            // 横モード
            if( x >= fCenterStrength ) {
                for( int i = 0; i < transListActiveChild.Count; i++ ) {
                    if( transListActiveChild[i] == targetObjTrans ) {
                        // targetObjTransが先頭じゃない時
                        if( i != 0 ) {
                            CenterOn (transListActiveChild[i - 1]);
                            isPatturn3 = true;
                            break;
                        }
                    }
                }
            } else if( x < -fCenterStrength ) {
                // A velocity below -fCenterStrength centres the child after the target, unless the
                // target is last.
                for( int i = 0; i < transListActiveChild.Count; i++ ) {
                    if( transListActiveChild[i] == targetObjTrans ) {
                        if( i != transListActiveChild.Count - 1 ) 	// もし最後じゃなかったら
                        {
                            CenterOn (transListActiveChild[i + 1]);
                            isPatturn3 = true;
                            break;
                        }
                    }
                }

            } else {
                // 強さは弱い
                CenterOn (centerObject);
            }
        } else if( scrollRect.vertical == true ) {
            // 縦モード

        }

        // velocity反映してないっぽいから0代入
        scrollRect.velocity = Vector2.zero;

        // When no neighbour step happened, a nearest child at either end of the active list is
        // centred, which covers strong flings at the first or last child.
        if( isPatturn3 == false ) {
            // 最初に取得したcenterObjectが最初か最後だったらcenterOnする
            if( centerObject == transListActiveChild[0] || centerObject == transListActiveChild[transListActiveChild.Count - 1] ) {
                CenterOn (centerObject);
            }
        }

    }

    /// <summary>
    /// Scans active children for the one closest to this object in x and y only, as the difference
    /// becomes a Vector2, and returns null if none is active. It loops over the cached
    /// iContentChildCount from the last Init, Recenter or ReIncertActiveList. A squared distance of
    /// 1e9 or more (about 31623 units) is never picked.
    /// </summary>
    Transform getNearCenterObj () {
        float near = 1000000000.0f;
        Transform centerObject = null;
        for( int i = 0; i < iContentChildCount; i++ ) {
            // 現在アクティブなもののみ処理する
            {
                Transform trans = contentTrans.GetChild (i);
                if( trans.gameObject.activeInHierarchy == false ) continue;
                float sqrMagnitude = Vector2.SqrMagnitude (trans.position - myTrnas.position);
                // 一番近い
                if( sqrMagnitude < near ) {
                    near = sqrMagnitude;
                    centerObject = trans;
                }
            }
        }
        return centerObject;
    }


    /// <summary>
    /// 自分から渡されたオブジェクトを中に持ってくる
    /// </summary>
    public void CenterOn (Transform target) {

        // Calling Init here lets callers use CenterOn before Start has run.
        Init ();
        if( target != null && scrollRect != null ) {
            targetObjTrans = target;
            RectTransform content = scrollRect.content.GetComponent<RectTransform> ();
            fStartTime = Time.timeSinceLevelLoad;
            v3StartPos = content.localPosition;
            // The offset from target to this object is scaled by fScreenHeight / orthographicSize
            // into content units; a camera size of 5 gives 284 / 5 = 56.8, so a 1-unit offset
            // moves content 56.8 units.
            v3EndPos = v3StartPos + (myTrnas.position - targetObjTrans.position) * fScreenHeight / orthographicSize;
            isCenter = true;
        }
    }

    // アクションなし
    /// <summary>
    /// 自分から渡されたオブジェクトを中に持ってくる
    /// </summary>
    public void CenterOnNoAnim (Transform target, bool isAction = true) {
        Init ();
        if( target != null && scrollRect != null ) {
            RectTransform content = scrollRect.content.GetComponent<RectTransform> ();
            targetObjTrans = target;
            // Same offset as CenterOn, applied at once; velocity and isCenter are cleared so
            // neither inertia nor an earlier snap moves content afterwards.
            Vector3 v3 = content.localPosition + (myTrnas.position - targetObjTrans.position) * fScreenHeight / orthographicSize;
            content.localPosition = v3;
            scrollRect.velocity = Vector2.zero;
            isCenter = false;

            // Passing isAction false repositions without firing onFinished.
            if( isAction == true ) {            // アクション
                if( onFinished != null ) {
                    onFinished ();
                }
            }
        }
    }

    /// <summary>
    ///  右に1つずらす
    /// </summary>
    public void Next () {
        ReIncertActiveList ();      // 再構成
        for( int i = 0, count = transListActiveChild.Count; i < count; i++ ) {
            // Nothing happens when targetObjTrans is last or not among the active children.
            if( i != count - 1 && transListActiveChild[i] == targetObjTrans ) {
                CenterOn (transListActiveChild[i + 1]);
                break;
            }
        }
    }

    /// <summary>
    ///  左に1つずらす
    /// </summary>
    public void Back () {
        ReIncertActiveList ();      // 再構成
        for( int i = 0, count = transListActiveChild.Count; i < count; i++ ) {
            // Nothing happens when targetObjTrans is first or not among the active children.
            if( i != 0 && transListActiveChild[i] == targetObjTrans ) {
                CenterOn (transListActiveChild[i - 1]);
                break;
            }
        }

    }
    // アクティブのリストを再構成
    void ReIncertActiveList () {
        transListActiveChild = new List<Transform> ();              // 子供を取得するのに再構成
        // Also refreshes the cached child count that getNearCenterObj loops over.
        iContentChildCount = contentTrans.childCount;
        // 子オブジェクトの数
        for( int i = 0; i < iContentChildCount; i++ ) {
            if( contentTrans.GetChild (i).gameObject.activeInHierarchy == true ) {
                transListActiveChild.Add (contentTrans.GetChild (i));
            }
        }
    }

    #region private
    /// <summary>
    /// Active children of the content in hierarchy order, filled by Recenter and
    /// ReIncertActiveList.
    /// </summary>
    List<Transform> transListActiveChild;
    #endregion
}
