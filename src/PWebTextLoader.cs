/*
 * Downloads text from a URL on a throwaway GameObject that runs one coroutine, passes a
 * PWebTextLoaderReault to the callback and then destroys itself. Progress is polled every 0.2 s
 * against a deadline in real time.
 */
using UnityEngine;
using System.Collections;
using System;

public class PWebTextLoaderReault
{
	public PWebTextLoaderState State;
	public string Msg = string.Empty;
}

public class PWebTextLoader : MonoBehaviour {

	public static void Download (Action<PWebTextLoaderReault> onLoadText, string url, float timeOut)
	{
		GameObject goLoader = new GameObject ("PWebTextLoader");
		var loader = goLoader.AddComponent<PWebTextLoader> ();
		loader.DownloadStart (onLoadText, url,timeOut);
	}

	Action<PWebTextLoaderReault> _onLoadText;
	string _url;

	void DownloadStart (Action<PWebTextLoaderReault> onLoadText, string url,float timeOut)
	{
		_onLoadText = onLoadText;
		_url = url;

		StartCoroutine (HandleDownload (timeOut));
	}

	IEnumerator HandleDownload(float timeOut)
	{
		PWebTextLoaderReault result = new PWebTextLoaderReault();

		// A null or empty url fails at once with FailBadUrl, before any request is made.
		if (string.IsNullOrEmpty (_url)) {
			result.State = PWebTextLoaderState.FailBadUrl;
			ReturnResult(result);
			Destroy (this.gameObject);
			yield break;
		}

		var www = new WWW (_url);

		var realTimeForTimeOut = Time.realtimeSinceStartup + timeOut;

		// Polling stops on completion, on the deadline or on any reported error.
		while (!www.isDone && Time.realtimeSinceStartup < realTimeForTimeOut && string.IsNullOrEmpty(www.error)) {
			yield return new WaitForSeconds (0.2f);
		}

		if (www.isDone && string.IsNullOrEmpty (www.error)) {
			result.State = PWebTextLoaderState.Success;
			result.Msg = www.text;
		} else {
			// A network error and an expired deadline both land here, and Msg stays empty.
			result.State = PWebTextLoaderState.FailTimeOut;
		}

		ReturnResult (result);

		www.Dispose ();

		// The object is destroyed after the callback, so the callback sees the result before the
		// loader goes away.
		Destroy (this.gameObject);
	}

	void ReturnResult (PWebTextLoaderReault result)
	{
		if (_onLoadText != null) {
			_onLoadText (result);
		}
	}
}
