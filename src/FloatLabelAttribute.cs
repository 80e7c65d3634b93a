/*
 * Unity property attribute that holds one label string set through its constructor.
 */
using UnityEngine;

public class FloatLabelAttribute : PropertyAttribute
{
	public string Label;

	// 引数の一つは必ずラベルの文字
	public FloatLabelAttribute(string label)
	{
		Label = label;
	}
}
