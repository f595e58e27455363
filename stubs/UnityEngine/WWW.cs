// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): a real HTTP request, made at once (blocking).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's WWWForm and WWW: a form turns the request into a POST of its fields,
	/// URL-encoded.
	/// </summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		// The http_proxy variable points the game's URLs at the local server; read at each request (a test may change it).
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "";
			if (!clients.TryGetValue(proxy, out var client))
				clients[proxy] = client = new HttpClient(new HttpClientHandler { UseProxy = proxy != "", Proxy = proxy == "" ? null : new WebProxy(proxy) }) { Timeout = TimeSpan.FromSeconds(10) };
			return client;
		}

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			responseHeaders = new Dictionary<string, string>();
			try
			{
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
				using var response = Client().Send(request);
				responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
				foreach (var h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				foreach (var h in response.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				using var body = new MemoryStream();
				response.Content.ReadAsStream().CopyTo(body);
				text = System.Text.Encoding.UTF8.GetString(body.ToArray());
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
				text = "";
			}
		}

		/// <summary>
		/// Always true because the request finished in the constructor, whereas Unity's WWW runs
		/// asynchronously and is done only later.
		/// </summary>
		public bool isDone => true;
		public string error { get; }
		public string text { get; }
		public Dictionary<string, string> responseHeaders { get; }
		public override bool keepWaiting => false;
		public void Dispose() { }
	}
}
