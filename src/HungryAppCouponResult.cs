/*
 * Coupon outcome: success flag, benefit text, item list, CouponErrorCode and error message.
 */
using System.Collections.Generic;

public class HungryAppCouponResult {
    public bool Result;
    public string Benefit;
    public List<HungryAppCouponItem> Items;
    public CouponErrorCode ErrorCode;
    public string ErrorMessage;
}
