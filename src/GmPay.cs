/*
 * Subtracts each positive currency amount in a PaymentInfo from the player without checking
 * balances. GmCheck.CheckPaymentInfo tests the same fields with the same conditions.
 */
using UnityEngine;


public class GmPay {
    /// <summary>
    /// 재화를 지불한다
    /// </summary>
    public static void Pay(PaymentInfo pay) {
        if (pay.gem > 0) {
            PlayerInfo.Ins.Jewel -= pay.gem;
        }
        if (pay.star > 0) {
            PlayerInfo.Ins.Star -= pay.star;
        }
        if (pay.gold != null && pay.gold > 0) {
            PlayerInfo.Ins.PlusGold(-pay.gold);
        }
        if (pay.piece != null && pay.piece > 0) {
            PlayerInfo.Ins.PlusPiece(-pay.piece);
        }
    }
}
