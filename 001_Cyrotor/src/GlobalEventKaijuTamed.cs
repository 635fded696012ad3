using Cyrotor.Unity.Event;

/// <summary>
/// Told to every player when an empire tames a kaiju.
/// </summary>
public class GlobalEventKaijuTamed : Event
{
	public static readonly Cyrotor.StaticString Name = "GlobalEventKaijuTamed";

	public GlobalEventKaijuTamed(Kaiju kaiju) : base(Name)
	{
		this.Kaiju = kaiju;
	}

	public Kaiju Kaiju { get; private set; }
}
