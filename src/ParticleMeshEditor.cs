/*
 * Makes a private copy of baseMesh, narrows its UVs to one cell of a tile sheet and rotates, moves
 * and scales its vertices. It then gives the copy to this object's particle renderer or mesh
 * filter. Check sets the flags that UVChange reads, so it must run first. Awake runs both, and
 * SetData reruns them after settings change.
 */
using UnityEngine;

/// <summary>
///   パーティクルシステムまたはメッシュフィルターのメッシュを編集する処理。
/// </summary>
[AddComponentMenu("Creative-Tool/Shader/ParticleMeshEditor")]
public class ParticleMeshEditor : MonoBehaviour {
    public enum RenderMateriallType {
        Particle,
        MeshFilter,
    }

    public RenderMateriallType materialType;

    /// <summary>
    /// 頂点に加える座標
    /// </summary>
    public Vector3 position;

    /// <summary>
    /// 頂点に加える回転
    /// </summary>
    public Vector3 rotation;

    /// <summary>
    /// 頂点に掛けるスケール。
    /// </summary>
    public Vector3 scale = Vector3.one;

    /// <summary>
    /// xTile columns and yTile rows; dispIndex is the 1-based cell counted left to right from the
    /// top row. Padding is the percentage of a cell left as margin.
    /// </summary>
    public int xTile = 1;
    public int yTile = 1;
    public int dispIndex = 1;
    public int padding;
    public Mesh baseMesh;

    public bool isSet;

    private ParticleSystemRenderer particleSystemRenderer;
    private MeshFilter meshFilter;
    private Mesh mesh;
    private Vector2[] uv;
    private Vector3[] vertices;

    private bool isChangeUV;
    private bool isChangePosition;
    private bool isChangeRotation;
    private bool isChangeScale;

    private void Awake() {
        Check();
        UVChange();
    }

    public void SetData() {
        Check();
        UVChange();
    }

    /// <summary>
    ///   データのエラーチェックとフラグセットを行う
    /// </summary>
    private void Check() {
        isChangeUV = false;
        isChangePosition = false;
        isChangeRotation = false;
        isChangeScale = false;

        // The UV flag is taken before clamping, so out-of-range values still request a UV edit,
        // which then uses the clamped values.
        if (xTile != 1 || yTile != 1 || dispIndex != 1) {
            isChangeUV = true;
        }

        if (yTile < 1) {
            yTile = 1;
        }

        if (xTile < 1) {
            xTile = 1;
        }

        if (dispIndex < 2) {
            dispIndex = 1;
        }

        if (position != Vector3.zero) {
            isChangePosition = true;
        }

        if (rotation != Vector3.zero) {
            isChangeRotation = true;
        }

        if (scale != Vector3.one) {
            isChangeScale = true;
        }
    }

    /// <summary>
    ///   UV情報の変更
    /// </summary>
    private void UVChange() {
        // Drops the copy from an earlier call. Each call starts from a fresh copy, so edits never
        // stack and baseMesh stays unchanged.
        if (mesh != null) {
            Destroy(mesh);
        }

        mesh = Instantiate(baseMesh);

        if (isChangeUV) {
            // With xTile 4 and dispIndex 6, line is 5/4+1 = 2 (second row from top) and row is 6%4
            // = 2 (second column). Integer division already truncates before Floor.
            int line = (int)Mathf.Floor((dispIndex - 1) / xTile) + 1;
            int row = dispIndex % (xTile);
            // Padding 10 shrinks UVs to 90% and shifts them by 0.05 of a cell plus 0.1 per
            // preceding cell, leaving a 5% margin each side.
            float paddingScale = (100 - padding) / 100f;
            float padOffset = padding / 100f;
            uv = new Vector2[mesh.uv.Length];

            for (int i = 0; i < mesh.uv.Length; i++) {
                // Shifts each UV into the chosen cell, then divides by the tile counts. This maps
                // into the sheet only when base UVs span 0 to 1.
                uv[i] = new Vector2(mesh.uv[i].x + row - 1f, mesh.uv[i].y + (yTile - line));
                uv[i].Scale(new Vector2(1f / xTile, 1f / yTile));
                if (padding != 0) {
                    uv[i].Scale(Vector2.one * paddingScale);
                    uv[i] = new Vector2(uv[i].x + ((1f / xTile) * padOffset * 0.5f) * (1 + (row - 1) * 2), uv[i].y + ((1f / yTile) * padOffset * 0.5f) * (1 + (yTile - line) * 2));
                }
            }

            mesh.uv = uv;
        }

        // The order is rotate, move, then scale, so scale also multiplies the offset: position
        // (1,0,0) with scale 2 ends at (2,0,0).
        if (isChangePosition || isChangeRotation || isChangeScale) {
            vertices = new Vector3[mesh.vertices.Length];
            for (int i = 0; i < mesh.vertices.Length; i++) {
                vertices[i] = new Vector3(mesh.vertices[i].x, mesh.vertices[i].y, mesh.vertices[i].z);
                if (isChangeRotation) {
                    vertices[i] = Quaternion.Euler(rotation) * vertices[i];
                }

                if (isChangePosition) {
                    vertices[i] += position;
                }

                if (isChangeScale) {
                    vertices[i].Scale(scale);
                }
            }

            mesh.vertices = vertices;
        }

        // Assumes the matching component is on this object. sharedMesh assigns this copy directly.
        switch (materialType) {
        case RenderMateriallType.Particle:
            particleSystemRenderer = GetComponent<ParticleSystemRenderer>();
            particleSystemRenderer.mesh = mesh;
            break;
        case RenderMateriallType.MeshFilter:
            meshFilter = GetComponent<MeshFilter>();
            meshFilter.sharedMesh = mesh;
            break;
        default:
            break;
        }
    }

    private void OnDestroy() {
        if (mesh == null) {
            return;
        }

        mesh.Clear();
        Destroy(mesh);
    }
}
