/// <summary>
/// The morale of a battle unit, as its effects list shows it first: the title of the
/// "BattleMorale" GUI element with the morale's value.
/// </summary>
public class GuiBattleEffect_Moral : GuiBattleEffect
{
	public GuiBattleEffect_Moral(int morale) : base("BattleMorale")
	{
		this.Morale = morale;
	}

	public int Morale { get; private set; }

	public override string Title
	{
		get
		{
			return AgeLocalizer.Instance.LocalizeString(base.Title) + " " + this.Morale;
		}
	}
}
