/// <summary>
/// Tracks the player's level and experience as BigInt values, with double copies for the progress
/// ratio. Init loads level and exp from a PSaveKit with defaults 1 and "0", and SetLevel pulls the
/// next-level threshold from DicLevel. Plus adds exp and, on reaching the threshold, subtracts it
/// and moves up one level.
/// </summary>
public class UserLevel : UnityEngine.MonoBehaviour
{
    public static UserLevel ins { get; private set; }
    private void Awake()
    {
        ins = this;
    }
    private void OnDestroy()
    {
        ins = null;
    }

    public int level = 1;
    public BigInt mExp = new BigInt(0);
    public BigInt mExpForNextLevel = new BigInt(0);

    public double exp_d;
    public double expForNextLevel_d;
    public float expPersent
    {
        // For example, 30 of 100 gives 0.3; a zero threshold yields Infinity or NaN.
        get { return (float)(exp_d / expForNextLevel_d); }
    }

    private void SetExp(BigInt exp)
    {
        mExp = exp;
        exp_d = double.Parse(mExp.ToString());
    }

    public InfoLevel infoLevel;

    public void Init(PSaveKit kit)
    {
        level = kit.GetInt(DataKey.Level, 1);
        this.SetExp(new BigInt(kit.GetString(DataKey.Exp, "0")));

        SetLevel(level);
    }

    public static int GetLevel(PSaveKit kit)
    {
        int level = kit.GetInt(DataKey.Level, 1);
        return level;
    }

    public void Save(PSaveKit kit, bool inbound)
    {
        // Inbound saves zero the exp in memory as well as in the kit.
        if (inbound)
            SetExp(new BigInt(0));

        kit.SetInt(DataKey.Level, level);
        kit.SetString(DataKey.Exp, mExp.ToString() );
    }

    public void SetLevel(int level)
    {
        this.level = level;
        infoLevel = DicLevel.Data(this.level);

        mExpForNextLevel = infoLevel.expForNextLevel;

        expForNextLevel_d = double.Parse(mExpForNextLevel.ToString());
    }

    public void Plus(BigInt exp)
    {
        SetExp(mExp + exp);

        // At most one level per call: 80 + 250 with threshold 100 gives 230 exp at level + 1, even
        // if that still exceeds the new threshold.
        if (mExp >= mExpForNextLevel)
        {
            SetExp(mExp - mExpForNextLevel);

            SetLevel(level + 1);
        }
    }

}
