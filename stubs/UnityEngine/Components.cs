// Stand-in for Unity's rendering, animation, physics and camera components (no Unity here): plain
// holders of the state set on them; nothing is drawn, animated or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = new Material[1];
        public bool receiveShadows { get; set; } = true;
        public bool useLightProbes { get; set; }
        public ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        /// <summary>
        /// The getter gives the same shared material here, where Unity's material getter hands back
        /// a copy owned by this renderer.
        /// </summary>
        public Material material { get { return mats[0]; } set { mats[0] = value; } }
        public Material sharedMaterial { get { return mats[0]; } set { mats[0] = value; } }
        public Material[] materials { get { return mats; } set { mats = value; } }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class ParticleSystemRenderer : Renderer { public Mesh mesh { get; set; } }
    public class MeshFilter : Component { public Mesh sharedMesh { get; set; } }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public float startDelay { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float duration { get; set; } = 5f;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        /// <summary>
        /// Play, Rebind, SetBool and SetTrigger do nothing in this stub, where Unity drives the
        /// animation state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void Rebind() { }
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public bool Play() { return false; }
        public IEnumerator GetEnumerator() { yield break; }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        /// <summary>
        /// Only Impulse on a non-kinematic body changes velocity here, by the whole force as if the
        /// mass were 1; Force mode does nothing, where Unity applies it over physics steps.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) { if (mode == ForceMode2D.Impulse && !isKinematic) velocity += force; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        /// <summary>
        /// Always false in this stub, where Unity tests the point against the collider's shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };
        public int pathCount { get { return paths.Count; } }
        public Vector2[] GetPath(int index) { return paths[index]; }
        public void SetPath(int index, Vector2[] points)
        {
            while (paths.Count <= index) paths.Add(new Vector2[0]);
            paths[index] = points;
        }
    }

    public class Effector2D : Behaviour { }
    public class AreaEffector2D : Effector2D
    {
        public float forceAngle { get; set; }
        public float forceMagnitude { get; set; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject?.transform; } }
        public ContactPoint2D[] contacts { get; internal set; } = new ContactPoint2D[0];
    }

    public sealed class Physics
    {
        /// <summary>
        /// Fixed and read-only here, where Unity lets the gravity be set.
        /// </summary>
        public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }
    }

    // An orthographic camera: world units map to pixels by the screen height over the view height.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public static Camera main
        {
            get
            {
                var cams = Object.FindObjectsOfType<Camera>();
                // Falls back to the first camera found when none is tagged MainCamera, where Unity
                // gives null.
                return Array.Find(cams, c => c.gameObject.tag == "MainCamera") ?? (cams.Length > 0 ? cams[0] : null);
            }
        }
        float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit + p.x, (position.y - Screen.height / 2f) / PixelsPerUnit + p.y, position.z + p.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
