/// <summary>
/// A pillar that an empire places on the map.
/// </summary>
public class Pillar
{
}
