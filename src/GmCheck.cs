/*
 * Read-only checks against PlayerInfo and Monster for owned skills, troopers, ships and spinners,
 * inbound readiness and whether the player can afford a payment. None of them change state.
 */
using System;
using UnityEngine;

public class GmCheck {
    public static bool HasSkill(int index) {
        if (PlayerInfo.Ins.skillLevel.ContainsKey(index)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True once the furthest stage reached is at or past the stage from GmCalc.nextInboundStage.
    /// </summary>
    public static bool canInbound {
        get {
            int nextInboundStage = GmCalc.nextInboundStage;
            return Monster.ins.lastestIndex >= nextInboundStage;
        }
    }

    public static bool HasTrooper(int index) {
        return PlayerInfo.Ins.HasTrooper(index);
    }
    public static bool HasShip(int index) {
        return PlayerInfo.Ins.hasShipIndex.Contains(index);
    }
    //잠금 상태인가?
    public static bool ShipUpgrade_IsLock(int index){
        return !PlayerInfo.Ins.hasShipIndex.Contains(index);
    }
    public static bool HasSpinner(int index){
        return PlayerInfo.Ins.hasSpinnerIndex.Contains(index);
    }
    //잠금 상태인가?
    public static bool SpinnerUpgrade_IsLock(int index){
        return !PlayerInfo.Ins.hasSpinnerIndex.Contains(index);
    }

    /// <summary>
    /// 지급할 재화가 충분한지 확인한다
    /// </summary>
    public static ResultBox CheckPaymentInfo(PaymentInfo pay) {
        // The box starts as a success. The currencies are checked in order (gem, star, gold,
        // piece), and the first one that falls short returns its own failure message. Amounts of
        // zero or less are skipped, and so are null gold or piece values.
        ResultBox rbox = new ResultBox();
        rbox.SetSuccess(GameResult.Success);

        if (pay.gem > 0 && (int)PlayerInfo.Ins.Jewel < pay.gem) {
            rbox.SetFail(GameResult.Fail, Msg.Error_LackJewel);
            return rbox;
        }
        if (pay.star > 0 && (int)PlayerInfo.Ins.Star < pay.star) {
            rbox.SetFail(GameResult.Fail, Msg.Error_LackStar);
            return rbox;
        }
        if (pay.gold != null && pay.gold > 0 && PlayerInfo.Ins.Gold < pay.gold) {
            rbox.SetFail(GameResult.Fail, Msg.Error_LackGold);
            return rbox;
        }
        if (pay.piece != null && pay.piece > 0 && PlayerInfo.Ins.piece < pay.piece) {
            rbox.SetFail(GameResult.Fail, Msg.Error_LackPiece);
            return rbox;
        }
        return rbox;
    }
}
