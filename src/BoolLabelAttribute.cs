/*
 * Unity property attribute that stores one label string given at construction.
 */
using UnityEngine;

public class BoolLabelAttribute : PropertyAttribute
{
	public string Label;

	// 引数の一つは必ずラベルの文字
	public BoolLabelAttribute(string label)
	{
		Label = label;
	}
}
