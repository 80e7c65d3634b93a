/*
 * Applies a sorting layer name and order to every Renderer on its GameObject, in edit mode as well
 * as in play mode. Awake and OnValidate push the serialized fields through the LayerName and
 * OrderInLayer setters, so inspector edits take effect at once. Each setter stores the value and
 * then loops over GetComponents<Renderer>().
 */
using UnityEngine;
 
/// <summary>
/// Rendererのソーティングレイヤーと表示順を設定します
/// </summary>
[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour
{
    /// <summary>
    /// ソーティングレイヤー名
    /// </summary>
    [SerializeField]
    [SortingLayerAttribute]
    private string layerName = "Default";
 
    /// <summary>
    /// レイヤー内の表示順
    /// </summary>
    [SerializeField]
    private int orderInLayer;
 
    /// <summary>
    /// Rendererコンポーネント
    /// </summary>
    private Renderer _renderer;
 
    void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }
 
 
    /// <summary>
    /// Runs in the editor when values are changed or loaded, so the Renderers follow the inspector
    /// without entering play mode.
    /// </summary>
    void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }
 
 
    /// <summary>
    /// LayerNameを設定し、全てのRendererに反映します
    /// </summary>
    public string LayerName
    {
        set
        {
            layerName = value;
            // Covers every Renderer on this object, not just the first.
            foreach (Renderer _renderer in GetComponents<Renderer>())
            {
                _renderer.sortingLayerName = layerName;
            }
        }
        get { return layerName; }
    }
 
 
    /// <summary>
    /// OrderInLayerを設定し、全てのRendererに反映します
    /// </summary>
    public int OrderInLayer
    {
        set
        {
            orderInLayer = value;
            foreach (Renderer _renderer in GetComponents<Renderer>())
            {
                _renderer.sortingOrder = orderInLayer;
            }
        }
        get { return orderInLayer; }
    }
}
