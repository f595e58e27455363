/// <summary>
/// Interface with one method, PStart, which implementers supply.
/// </summary>
public interface PStart {
    void PStart();
}
