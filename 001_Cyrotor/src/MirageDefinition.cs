/// <summary>
/// The definition of a mirage: an army that is only an illusion.
/// </summary>
public class MirageDefinition
{
}
