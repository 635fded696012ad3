/// <summary>
/// A job that the AI runs synchronously; named only in the job repository's contract.
/// </summary>
public class SynchronousJob
{
}
