/*
 * A Button whose raycast filter always reports a miss, so pointer raycasts never select it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    public class IgnoreTouch : Button, ICanvasRaycastFilter {
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
            return false;
        }
    }
}
