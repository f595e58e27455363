// 게임 내에서 고정적으로 쓰는 텍스트

public class FixMsg
{
    public const string Success = "Success";
    public const string Fail = "Fail";
	
	public const string CostGold = "gold";
	public const string CostJewl = "jewl";

	/// <summary>
	/// Format string with two placeholders, a name then a level: arguments "Laser" and 3 give
	/// "Laser Lv.3".
	/// </summary>
	public const string X_LV_X = "{0} Lv.{1}";

	public const string PLUS_X_X = "+ {0}{1}";
	public const string PERSENT = "%";
	public const string SECOND = "sec";
}
