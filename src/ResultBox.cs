/// <summary>
/// Carries the result of an operation: a main state that the setters put to Success or Fail, a
/// detail code, a message, an optional number and free extra fields. Because it is a struct, each
/// copy handed to a callback is independent, and a setter changes only the copy it is called on.
/// </summary>
public struct ResultBox
{
	public string msg{get{return mMsg;}}
	public int code{get{return mCode;}}
	public GameResult main{get{return mMain;}}
	public GameResult detail{get{return mDtail;}}

	public int extraInt;
	public string extraString;
	public byte[] extraBytes;

	private GameResult mMain;
	private GameResult mDtail;
	private string mMsg;
	private int mCode;

	public bool isTry { get { return mMain == GameResult.Try;} }
	public bool isFail { get { return mMain == GameResult.Fail;} }
	public bool isSuccess { get { return mMain == GameResult.Success;} }

	public void SetSuccess(GameResult detail){
		mMain = GameResult.Success;
		mDtail = detail;
	}

	public void SetSuccess(GameResult detail, string msg){
		this.SetSuccess (detail);
		mMsg = msg;
		// A null or empty message becomes "success", in the same way that failure falls back to
		// "unknown".
		if (string.IsNullOrEmpty (mMsg)) {
			mMsg = "success";
		}
	}

	public void SetSuccess(GameResult detail, string msg, int code){
		this.SetSuccess (detail, msg);
		mCode = code;
	}

	public void SetFail(GameResult detail){
		mMain = GameResult.Fail;
		mDtail = detail;
	}

	public void SetFail(GameResult detail, string msg){
		this.SetFail (detail);
		mMsg = msg;
		if (string.IsNullOrEmpty (mMsg)) {
			mMsg = "unknown";
		}
	}

	public void SetFail(GameResult detail, string msg, int code){
		this.SetFail (detail, msg);
		mCode = code;
	}
}
