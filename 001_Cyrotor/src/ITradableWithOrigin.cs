/// <summary>
/// Declares a tradable's last known TradableOrigin as a read-only property.
/// </summary>
public interface ITradableWithOrigin
{
    TradableOrigin LastKnownOrigin { get; }
}
