/// <summary>
/// An item of the heroes' auction: a hero of the empire to a garrison of the empire, scored by
/// how much fitter the hero is for it than for the garrison it is in.
/// </summary>
public class HeroAssignation : IAuctionItem
{
	public HeroAssignation(AIData_Unit hero, AssignationData assignationData, float score)
	{
		this.Hero = hero;
		this.AssignationData = assignationData;
		this.Score = score;
	}

	public AIData_Unit Hero { get; private set; }

	public AssignationData AssignationData { get; private set; }

	/// <summary>
	/// Gets whether the item leaves the auction once offered: always, a hero is offered to a
	/// garrison once.
	/// </summary>
	public bool NeedToBeRemoved
	{
		get
		{
			return true;
		}
	}

	public float Score { get; private set; }

	public int CompareTo(IAuctionItem item)
	{
		return this.Score.CompareTo(item.Score);
	}
}
