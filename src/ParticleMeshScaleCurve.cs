/*
 * Scales the mesh that a particle system renderer draws, using three curves for x, y and z. The
 * curves are sampled at the time since this component was enabled, counted from the system's start
 * delay and divided by the start lifetime. Start swaps a private copy of the renderer's mesh into
 * the renderer and caches its vertices. Update rebuilds the copy's vertices from that cache
 * whenever the sampled scale changes, and OnDestroy destroys the copy. Because one mesh is shared,
 * every particle drawn from it scales together.
 */
using UnityEngine;

[AddComponentMenu ("Creative-Tool/Shader/ParticleMeshScaleCurve")]
public class ParticleMeshScaleCurve : MonoBehaviour {
    
    Mesh mesh;
    Vector3[] vertices;
    Vector3[] originalVertices;
    ParticleSystemRenderer particleSystemRenderer;
    ParticleSystem particleSystemThis;
    float startTime=0;
    Vector3 scale=Vector3.one;
    /// <summary>
    /// Holds the last scale written to the mesh. Its starting value of one matches the default
    /// curves, so nothing is rewritten until a curve moves away from 1.
    /// </summary>
    Vector3 preScale=Vector3.one;

    public AnimationCurve scaleX = new AnimationCurve (new Keyframe (0, 1), new Keyframe (1, 1));
    public AnimationCurve scaleY = new AnimationCurve (new Keyframe (0, 1), new Keyframe (1, 1));
    public AnimationCurve scaleZ = new AnimationCurve (new Keyframe (0, 1), new Keyframe (1, 1));


    void Awake () {
        particleSystemThis = GetComponent<ParticleSystem> ();
        particleSystemRenderer = GetComponent<ParticleSystemRenderer> ();
    }

    // Use this for initialization
    void Start () {
        // Instantiate makes a copy, so the vertex writes below change only this renderer's mesh
        // and not the asset it came from.
        mesh = Instantiate (particleSystemRenderer.mesh);
        particleSystemRenderer.mesh=mesh;

        originalVertices = new Vector3[mesh.vertices.Length];
        vertices = new Vector3[mesh.vertices.Length];

        for (int i = 0, len = mesh.vertices.Length; i < len; i++) {
            originalVertices [i] = new Vector3 (mesh.vertices [i].x, mesh.vertices [i].y, mesh.vertices [i].z);
        }
    }

    void OnEnable () {
        // Pushes curve time 0 past the start delay. For example, with a 0.5 s delay, enabling at
        // time 10 sets startTime to 10.5.
        startTime = Time.time + particleSystemThis.startDelay;
    }

    // Update is called once per frame
    void Update () {
        // Normalized curve time. With a startLifetime of 2 and 1 s elapsed since startTime, this
        // gives 0.5; before the delay ends it is negative.
        float totalTime = (Time.time - startTime) / particleSystemThis.startLifetime;

        scale = new Vector3 (scaleX.Evaluate (totalTime), scaleY.Evaluate (totalTime), scaleZ.Evaluate (totalTime));

        // When the curves give the same scale as last frame, the mesh is left untouched.
        if (scale == preScale) {
            return;
        }

        for (int i = 0, len = originalVertices.Length; i < len; i++) {

            // Each vertex is rebuilt from the cached original rather than the current one, so
            // scales never compound from frame to frame.
            vertices [i] = new Vector3 (originalVertices [i].x, originalVertices [i].y, originalVertices [i].z);
            vertices [i].Scale (scale);

            mesh.vertices = vertices;
        }

        preScale = scale;
    }

    // Clean up
    void OnDestroy () {
        // Start may not have run, for example when the object was never enabled, and then there is
        // no mesh copy to destroy.
        if (mesh == null) {
            return;
        }

        mesh.Clear ();
        Destroy (mesh);
    }
}
