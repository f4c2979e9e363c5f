/// <summary>
/// Unit of work whose Run method a scheduler calls later.
/// </summary>
public interface IThreadRunnable
{
    void Run();
}
