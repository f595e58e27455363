/*
 * Holds the outcome of an operation (success flag, error code and message, optional extra data)
 * and a helper that passes it to a callback.
 */
using System;

public class PResult
{
    public bool Result;
    public int ErrorCode;
    public string ErrorMesage;
    public object ExtraData;

    public bool IsFail
    {
        get
        {
            return (Result == false);
        }
    }

    public bool IsSuccess
    {
        get
        {
            return Result;
        }
    }

    public void SetSuccess()
    {
        // A new PResult has Result false, so it reads as failed until SetSuccess is called.
        Result = true;
    }

    public void SetSuccess(object extraData)
    {
        Result = true;
        ExtraData = extraData;
    }

    public void SetFail(int errorCode, string errorMessage)
    {
        Result = false;
        ErrorCode = errorCode;
        ErrorMesage = errorMessage;
    }

    public static void Toss(Action<PResult> t, PResult r)
    {
        if (t != null)
            t(r);
    }
}
