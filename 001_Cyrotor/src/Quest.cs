/// <summary>
/// A quest that an empire takes on.
/// </summary>
public class Quest
{
	/// <summary>
	/// Gets or sets the bits of the empires that take the quest on.
	/// </summary>
	public int EmpireBits { get; set; }
}
