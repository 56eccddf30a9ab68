/*
 * Serializable pairing of a UIPanelID with the UIPanel it names.
 */
using System;

[Serializable]
public class UIPanelEntry {

	public UIPanelID ID;
	public UIPanel panel;
}
