/// <summary>
/// Interface with one method, PAwake, which implementers supply.
/// </summary>
public interface PAwake {
    void PAwake();
}
