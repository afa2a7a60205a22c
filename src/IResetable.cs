/// <summary>
/// Something a pool can put back to its first state before it is used again.
/// </summary>
public interface IResetable
{
    void Reset();
}
