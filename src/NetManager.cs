/*
 * Runs one web request per instance: Get creates a new GameObject carrying a NetManager, Send
 * starts the request and a coroutine, and Handle polls the request every 0.2 seconds until it is
 * done. SendResult then passes the reply text or the error to the callback, disposes the request
 * and destroys the GameObject, so each instance serves one Send.
 */
using UnityEngine;
using System.Collections;
using System;

public class NetManager : MonoBehaviour {

const float WWW_CHECK_INTERVAL_TIME = 0.2f;
const float DATA_CHECK_INTERVAL = 0.2f;

Action<NetResult> mOnFinish;

public static NetManager Get()
{
	GameObject go =  new GameObject("NetManager");
	NetManager netManager = go.AddComponent<NetManager>();
	
	return netManager;
}

public void Send(string url, WWWForm form, Action<NetResult> onFinish)
{
	mOnFinish = onFinish;
	WWW www = null;
	if( form == null )
	{
		www =  new WWW(url);
	}
	else
	{
		www = new WWW(url, form);
	}
	
	StartCoroutine(Handle(www));	
}

void SendResult( NetResult netResult, WWW www )
{
	if( mOnFinish != null ) mOnFinish(netResult);

	www.Dispose();    
	Destroy(gameObject);
}

public IEnumerator Handle(WWW www)
{
	NetResult netResult = new NetResult();
	while( true )
	{
		if (www.isDone)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				netResult.Result = true;
				netResult.Text = www.text;
				netResult.ErrorMessage = string.Empty;
				
				SendResult( netResult, www );
			}
			else
			{
				netResult.Result = false;
				netResult.Text = string.Empty;
				netResult.ErrorMessage = www.error;
					
				SendResult( netResult, www );
			}

			break;
		}
		
		yield return new WaitForSeconds(WWW_CHECK_INTERVAL_TIME);
	}
}

}
