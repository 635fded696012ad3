/*
 * On every GUI pass, draws a fixed label across the top of the screen on a translucent black strip
 * made by tinting the white texture.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using UnityEngine;

public class EnableModdingToolsReminder : MonoBehaviour
{
	private GUIStyle style;

	private Color backgroundColor = new Color(0f, 0f, 0f, 0.4f);

	protected virtual void OnGUI()
	{
		// The style is built lazily because GUI.skin may only be read inside OnGUI.
		if (this.style == null)
		{
			this.style = new GUIStyle(GUI.skin.label);
			this.style.normal.background = Texture2D.whiteTexture;
			this.style.fontSize = 14;
			this.style.fontStyle = FontStyle.BoldAndItalic;
			this.style.alignment = TextAnchor.MiddleRight;
			this.style.padding = new RectOffset(8, 8, 0, 0);
		}
		GUI.backgroundColor = this.backgroundColor;
		Rect rect = new Rect(0f, 4f, (float)Screen.width, 22f);
		GUI.Label(rect, "--enablemoddingtools", this.style);
	}
}
