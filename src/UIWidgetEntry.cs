/*
 * Serializable pairing of a UIWidgetID with the UIWidget it names.
 */
using System;

[Serializable]
public class UIWidgetEntry {

	public UIWidgetID ID;
	public UIWidget widget;
}
