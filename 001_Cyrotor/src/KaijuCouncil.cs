/// <summary>
/// The agency of a kaiju empire that keeps its kaiju.
/// </summary>
public class KaijuCouncil : Agency
{
	public KaijuCouncil(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	public Kaiju Kaiju { get; set; }

	/// <summary>
	/// After a battle, a kaiju whose active troops have no units left is lost.
	/// </summary>
	public void CleanAfterEncounter(Garrison garrison, Encounter encounter)
	{
		if (garrison.UnitsCount == 0 && this.Kaiju != null && this.Kaiju.GetActiveTroops() == garrison)
		{
			this.Kaiju = null;
		}
	}
}
