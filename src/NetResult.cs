/// <summary>
/// Holds a success flag, a text and an error message; the strings start null.
/// </summary>
public class NetResult {
    public bool Result;
    public string Text;
    public string ErrorMessage;
}
