/// <summary>
/// The world cursor of an encounter that the player watches. Activated, it hands its parameters on
/// to OnCursorActivate; taken back, it calls OnCursorDeactivate.
/// </summary>
public class EncounterWorldCursor : WorldCursor
{
	protected override void OnCursorActivate(bool activate, params object[] parameters)
	{
		base.OnCursorActivate(activate, parameters);
		if (activate)
		{
			this.OnCursorActivate(parameters);
		}
		else
		{
			this.OnCursorDeactivate();
		}
	}

	protected virtual void OnCursorActivate(params object[] parameters)
	{
	}

	protected virtual void OnCursorDeactivate()
	{
	}
}
