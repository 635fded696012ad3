/// <summary>
/// Interface to implement for all the game entities needing a periodic update of their behaviour.
/// </summary>
public interface ITickable
{
    /// <summary>
    /// The repository reads State to decide whether Tick is called.
    /// </summary>
    TickableState State { get; set; }

    void Tick();
}
