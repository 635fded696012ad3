/// <summary>
/// Interface to implement for IProperty view concerned features 
/// </summary>
public interface ITag
{
    /// <summary>
    /// Tag used by IProperty views.
    /// </summary>
    Tag Tag { get; set; }
}
