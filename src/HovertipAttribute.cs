using System;

//[Hovertip("...")] on an inspector field: the text shown when the mouse hovers over the field in the inspector.
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class HovertipAttribute : Attribute {
	public readonly string text;

	public HovertipAttribute(string text) {
		this.text = text;
	}
}
