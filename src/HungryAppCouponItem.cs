/// <summary>
/// One coupon item: its code string starts null and its count zero.
/// </summary>
public class HungryAppCouponItem {
    public string ItemCode;
    public int ItemCount;
}
