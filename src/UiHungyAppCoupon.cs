/*
 * Redeems a coupon code typed into an NGUI input. It sends the code with the player id to the
 * coupon service, and a saving overlay is shown until the result callback. On success, each
 * returned item is credited through GameCore and one summary message lists them. On failure, a
 * message is chosen from the error code, except for network failures, which show the message
 * carried in the result.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UiHungyAppCoupon : MonoBehaviour
{
    // 라벨 텍스트
    public UILabel m_lbSendCoupon;
    public UIInput m_uiInput;

    void Start()
    {
        // The placeholder and button label are localized at Start.
        m_uiInput.defaultText = Msg.INPUT_COUPON_NUMBER;
        m_lbSendCoupon.text = Msg.INPUT_COUPON;
    }

    public void BtnSendCoupon()
    {
        PUi.ins.PlayAudioClick();
        // Input text 값을 가져와서 서버로 전송
        if (m_uiInput.value == string.Empty)
        {
            UiMsg.ins.BringIn(Msg.NEED_COUPON, null, EMessageType.JustYes);
            return;
        }

        UiSaving.ins.BringIn(Msg.USING_COUPON);

        // OnResultCoupon must dismiss the UiSaving overlay opened just above.
        HungryAppCoupon.Ins.SendCoupon(m_uiInput.value, GmSocial.PlayerId, OnResultCoupon);
    }

    // 결과 리스트 처리 아이템 지급 하고
    // 지급한 아이템 Gain 메시지로 내용 보여주기
    private void OnResultCoupon(HungryAppCouponResult couponResult)
    {
        UiSaving.ins.DissMiss();
        if (couponResult.Result)
        {
            foreach (var item in couponResult.Items)
            {
                GiveItem(item);
            }

            GainMessage(couponResult.Items);
        }
        else
        {
            // For network failures, the result's own ErrorMessage is shown instead of the ToMsg
            // text.
            if (couponResult.ErrorCode == CouponErrorCode.NETWORK_FAIL)
            {                
                UiMsg.ins.BringIn(couponResult.ErrorMessage, null, EMessageType.JustYes);
                return;
            }
            
            string message = ToMsg(couponResult.ErrorCode);

            UiMsg.ins.BringIn(message, null, EMessageType.JustYes);
        }
    }

    private void GiveItem(HungryAppCouponItem item)
    {
        // Item codes other than the four handled are not credited and produce no error.
        switch(item.ItemCode)
        {
            case "STAR":
                GameCore.ins.PlusStar(item.ItemCount);
                break;

            case "GEM":
                GameCore.ins.PlusJewel(item.ItemCount);
                break;

            case "PARTS":
                GameCore.ins.PlusPiece(item.ItemCount);
                break;
            
            case "GOLD":
                GameCore.ins.PlusGold(item.ItemCount);
                break;

        }
    }

    /// <summary>
    /// Lists one line per item and ends with Msg.GAIN. An item with an unrecognized code adds an
    /// empty line, because GainItemMessage returns an empty string for it.
    /// </summary>
    private void GainMessage(List<HungryAppCouponItem> items)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var item in items)
        {
            string message = GainItemMessage(item);
            sb.AppendLine(message);
        }

        sb.Append(Msg.GAIN);

        UiMsg.ins.BringIn(sb.ToString(), null, EMessageType.JustYes);
    }

    private string GainItemMessage(HungryAppCouponItem item)
    {
        switch (item.ItemCode)
        {
            case "STAR":
                return string.Format(Msg.STAR_X, item.ItemCount);


            case "GEM":
                return string.Format(Msg.GEM_X, item.ItemCount);                

            case "PARTS":
                return string.Format(Msg.PIECE_X, item.ItemCount);
                        

            case "GOLD":
                return string.Format(Msg.GOLD_X, item.ItemCount);
                        
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps error codes to localized Msg strings. SUCCESS and FAIL return fixed English words, and
    /// any code not listed falls back to Error_Unknown.
    /// </summary>
    private string ToMsg(CouponErrorCode errorCode)
    {
        switch(errorCode)
        {
            case CouponErrorCode.SUCCESS:
                return "Success";

            case CouponErrorCode.FAIL:
                return "Fail";

            case CouponErrorCode.UNKONWN:
                return Msg.Error_Unknown;

            case CouponErrorCode.NETWORK_FAIL:
                return Msg.NET_FAIL;

            case CouponErrorCode.EMPTY_KEY:
                return Msg.EMPTY_KEY;

            case CouponErrorCode.EMPTY_COUPON:
                return Msg.EMPTY_COUPON;

            case CouponErrorCode.EMPTY_ID:
                return Msg.EMPTY_ID;

            case CouponErrorCode.NO_API_KEY:
                return Msg.NO_API_KEY;

            case CouponErrorCode.NO_COUPON:                
                return Msg.NO_COUPON;

            case CouponErrorCode.NOT_PERIOD_OF_USE:
                return Msg.NOT_PERIOD_OF_USE;

            case CouponErrorCode.DISABLED_COUPON:
                return Msg.DISABLED_COUPON;

            case CouponErrorCode.ALREADY_USED_COUPON:
                return Msg.ALREADY_USED_COUPON;

            case CouponErrorCode.ALREADY_USED_SAME_COUPON:
                return Msg.ALREADY_USED_SAME_COUPON;

            default:
                return Msg.Error_Unknown;

        }
    }
}
