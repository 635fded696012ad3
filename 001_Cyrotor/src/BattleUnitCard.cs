using System.Collections;

/// <summary>
/// The battle screen's card of a selected unit: its health and the effects on it, refreshed after
/// each round. There is one for a unit of the player's side, and one, on the right side of the
/// screen, for the other side.
/// </summary>
public class BattleUnitCard : GuiPanel
{
	public AgePrimitiveLabel HealthLabel;

	public BattleEffectsEnumerator BattleEffectsEnumerator;

	public WorldBattleUnit WorldBattleUnit { get; private set; }

	public bool IsRightSide { get; private set; }

	/// <summary>
	/// The card follows its unit: it refreshes once each round is played.
	/// </summary>
	public void Bind(WorldBattleUnit worldBattleUnit)
	{
		this.Unbind();
		this.WorldBattleUnit = worldBattleUnit;
		this.WorldBattleUnit.WorldEncounter.Encounter.ContenderStateChange += this.Encounter_ContenderStateChange;
	}

	public void Unbind()
	{
		if (this.WorldBattleUnit != null && this.WorldBattleUnit.WorldEncounter.Encounter != null)
		{
			this.WorldBattleUnit.WorldEncounter.Encounter.ContenderStateChange -= this.Encounter_ContenderStateChange;
		}
		this.WorldBattleUnit = null;
	}

	public void SetRightSide()
	{
		this.IsRightSide = true;
	}

	/// <summary>
	/// Hides the card once it is shown; nothing is animated here, so at once.
	/// </summary>
	public void HideWhenFinishedShowing(bool instant)
	{
		base.Hide(instant);
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		base.UseRefreshLoop = true;
	}

	private void Encounter_ContenderStateChange(object sender, ContenderStateChangeEventArgs e)
	{
		if (e.ContenderState == ContenderState.ReadyForNextRound)
		{
			base.NeedRefresh = true;
		}
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.WorldBattleUnit != null)
		{
			this.HealthLabel.Text = GuiFormater.FormatGui(this.WorldBattleUnit.HealthCurrent, false, true, false, 1) + "/" + GuiFormater.FormatGui(this.WorldBattleUnit.EncounterUnit.GetPropertyValue(SimulationProperties.MaximumHealth), false, true, false, 1);
			this.BattleEffectsEnumerator.RefreshContent(this.WorldBattleUnit);
		}
	}
}
