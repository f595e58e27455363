using UnityEngine;

/// <summary>
/// Plain error value pairing a message with a numeric code.
/// </summary>
public struct PError
{
    /// <summary>
    /// 에러 메시지
    /// </summary>
    public string Message;

    /// <summary>
    /// 에러 코드
    /// </summary>
    public int Code;

    public PError(string errorMessage, int errorCode)
    {
        Message = errorMessage;
        Code = errorCode;
    }
}
