using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Session;
using UnityEngine;

/// <summary>
/// Base of the consoles: the lines shown, one a line of text in its colour, and the text field
/// where a line is typed, tinted by the kind of message that its first characters make it.
/// </summary>
public class ConsolePanel : GuiPanel
{
	public AgeControlScrollView LinesScrollview;

	public AgeTransform LinesContainer;

	public AgeControlTextField InputTextfield;

	public Transform ConsoleLinePrefab;

	protected ISessionService sessionService;

	/// <summary>
	/// The kinds of message that a typed line's first characters make, in the order they are
	/// tried; any other line is a global message.
	/// </summary>
	protected readonly List<KeyValuePair<string, ChatMessageType>> ColorizePolicy = new List<KeyValuePair<string, ChatMessageType>>
	{
		new KeyValuePair<string, ChatMessageType>("/w ", ChatMessageType.Player),
		new KeyValuePair<string, ChatMessageType>("/e ", ChatMessageType.Empire),
		new KeyValuePair<string, ChatMessageType>(string.Empty, ChatMessageType.Global)
	};

	public virtual Color PlayerChatColor
	{
		get
		{
			return Color.white;
		}
	}

	public virtual Color AnnouncementColor
	{
		get
		{
			return Color.white;
		}
	}

	/// <summary>
	/// Gets the label of the text field, which holds the typed line.
	/// </summary>
	protected AgePrimitiveLabel InputLabel
	{
		get
		{
			return this.InputTextfield.AgePrimitiveLabel;
		}
	}

	/// <summary>
	/// Adds a line at the end of the lines.
	/// </summary>
	protected ConsoleLine AddLine(string text, Color color)
	{
		ConsoleLine consoleLine = this.LinesContainer.InstanciateChild(this.ConsoleLinePrefab, "Line" + this.LinesContainer.GetChildren().Count).GetComponent<ConsoleLine>();
		consoleLine.Label.Text = text;
		consoleLine.Label.TintColor = color;
		return consoleLine;
	}

	protected void Clear()
	{
		this.LinesContainer.DestroyAllChildren();
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.sessionService = Services.GetService<ISessionService>();
	}

	/// <summary>
	/// The variables of the chat messages' formats, each replaced with its value.
	/// </summary>
	public static class ChatMessageVariable
	{
		public const string Time = "$Time";

		public const string EmpireColor = "$EmpireColor";

		public const string FromPlayer = "$FromPlayer";

		public const string FromEmpire = "$FromEmpire";

		public const string ToPlayer = "$ToPlayer";

		public const string ToEmpire = "$ToEmpire";

		public const string Text = "$Text";
	}
}
