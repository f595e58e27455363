/*
 * Redeems a coupon for a user: SendCoupon posts the key, coupon and user id through a new
 * NetManager, and OnReciveCoupon parses the JSON reply into a HungryAppCouponResult for the stored
 * callback. Awake publishes the instance in Ins, and OnDestroy clears Ins only if this instance is
 * still the one registered.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HungryAppCoupon : MonoBehaviour
{
	private const string COUPON_URL = "http://couponsystems.kr/api/UseCoupon.php";
	private const string HUNGRYAPP_COUPON_KEY = "YOUR_COUPON_KEY";

	public	Action<HungryAppCouponResult>	m_onFinish;

	public static HungryAppCoupon	Ins
	{
		get;private set;
	}

	void Awake()
	{
		Ins = this;
	}

	void OnDestroy ()
	{
		if( Ins == this )
		{
			Ins = null;
		}
	}


	public void SendCoupon( string coupon, string userId, Action<HungryAppCouponResult> onFinish  )
	{
		// The callback is held on the instance, so a later call replaces it before an earlier
		// reply arrives.
		m_onFinish = onFinish;
		
		WWWForm form = new WWWForm();
		form.AddField("key",HUNGRYAPP_COUPON_KEY);
		form.AddField("coupon",coupon);
		form.AddField("id",userId);
		
		NetManager.Get().Send(COUPON_URL, form, OnReciveCoupon);
	}

	void OnReciveCoupon(NetResult netResult)
	{
		HungryAppCouponResult result = new HungryAppCouponResult();
		
		if (netResult.Result == true)
		{
			Dictionary<string, object> data = MiniJson.Deserialize(netResult.Text) as Dictionary<string, object>;
			if (data == null)
			{
				// A reply that is not a JSON object is an unknown failure.
				result.Result = false;
				result.ErrorCode = CouponErrorCode.UNKONWN;
				Toss(result);
				return;
			}

			// A result code of 1 means success; any other value takes the error path, which reads
			// error_code and error_msg.
			int code = int.Parse(data["result"].ToString());
			if (code == 1)
			{
				result.Result = true;
				result.Benefit = data["benefit"].ToString();

				result.Items = new List<HungryAppCouponItem>();

				List<object> itemDictList = data["items"] as List<object>;
				foreach( object itemDictObj in itemDictList )
				{ 	
					var itemDict = itemDictObj as Dictionary<string,object>;

					HungryAppCouponItem item = new HungryAppCouponItem();
					item.ItemCode = itemDict["item_code"].ToString();
					item.ItemCount = int.Parse(itemDict["item_count"].ToString());

					result.Items.Add( item );
				}

				Toss(result);

			}
			else
			{

				result.Result = false;
				int iErrCode = int.Parse(data["error_code"].ToString());
				result.ErrorCode = (CouponErrorCode)iErrCode;
				result.ErrorMessage = data["error_msg"].ToString();
				
				Toss(result);
			}
		}
		else
		{
			// A transport failure is reported as NETWORK_FAIL with the network error text.
			result.Result = false;
			result.ErrorCode = CouponErrorCode.NETWORK_FAIL;
			result.ErrorMessage = netResult.ErrorMessage;
			
			Toss(result);
		}
	}
	/// <summary>
	/// Delivers the result to the callback if one was set; with none the result is dropped.
	/// </summary>
	void Toss(HungryAppCouponResult couponResult)
	{
		if( m_onFinish != null )
		{
			m_onFinish(couponResult);
		}
	}

}
