/*
 * Unity property attribute that only stores the label string given to its constructor.
 */
using UnityEngine;

public class IntLabelAttribute : PropertyAttribute {
	public string Label;

	public IntLabelAttribute(string label) {
		this.Label = label;
	}
}
