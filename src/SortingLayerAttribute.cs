using UnityEngine;
 
/// <summary>
/// ソーティングレイヤー選択用の属性
/// </summary>
internal class SortingLayerAttribute : PropertyAttribute { }
