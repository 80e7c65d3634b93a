/*
 * Attribute that carries a label string for a serialized field, set once by its constructor.
 */
using UnityEngine;

/// <summary>
/// 文字列のラベルを表示する属性
/// </summary>
public class StringLabelAttribute : PropertyAttribute {
	public string Label;

	public StringLabelAttribute(string label)
	{
		Label = label;
	}
}
