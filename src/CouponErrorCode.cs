// Numbered in the order the game lists the codes (UiHungyAppCoupon.ToMsg); the coupon server stand-in sends these error_code values (HungryAppCoupon casts them). NETWORK_FAIL is client-side only.
public enum CouponErrorCode {
    SUCCESS = 0,
    FAIL = 1,
    UNKONWN = 2,
    NETWORK_FAIL = 3,
    EMPTY_KEY = 4,
    EMPTY_COUPON = 5,
    EMPTY_ID = 6,
    NO_API_KEY = 7,
    NO_COUPON = 8,
    NOT_PERIOD_OF_USE = 9,
    DISABLED_COUPON = 10,
    ALREADY_USED_COUPON = 11,
    ALREADY_USED_SAME_COUPON = 12,
}
