/// <summary>
/// Where orbs appear, as the AI sees it; named only in the orb helper's contract.
/// </summary>
public class OrbSpawnInfo
{
}
