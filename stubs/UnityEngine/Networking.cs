// Stand-in for the Unity engine (UnityEngine.Networking): UnityWebRequest and WWWForm. Nothing goes to the
// network: a request to one of the in-process server stand-ins (the studio web API,
// StandIn.StudioApi at https://api.studio.example) is answered by it; any other host fails as a
// network error. The answer arrives on the next engine frame, as a real request completes later.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public byte[] data { get; internal set; } = new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(data);
	}

	public class UnityWebRequestAsyncOperation : CustomYieldInstruction
	{
		public UnityWebRequest webRequest { get; }

		internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

		public override bool keepWaiting => !webRequest.isDone;
	}

	public class UnityWebRequest : IDisposable
	{
		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError => responseCode >= 400;

		internal byte[] m_Body;
		readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		bool m_Sent;

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

		// A form POST: the body is the form's url-encoded fields.
		public static UnityWebRequest Post(string uri, WWWForm form)
		{
			var request = new UnityWebRequest(uri, "POST") { m_Body = form.data };
			request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
			return request;
		}

		public void SetRequestHeader(string name, string value) => m_RequestHeaders[name] = value;

		public string GetResponseHeader(string name) => m_ResponseHeaders.TryGetValue(name, out string v) ? v : null;

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (m_Sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be changed");
			m_Sent = true;
			Engine.NextFrame(Complete);
			return new UnityWebRequestAsyncOperation(this);
		}

		void Complete()
		{
			WebAnswer answer = null;
			if (url != null && url.StartsWith(StudioApi.Host + "/", StringComparison.OrdinalIgnoreCase))
			{
				try { answer = StudioApi.Handle(method, url.Substring(StudioApi.Host.Length), m_RequestHeaders, m_Body); }
				catch (Exception e) { answer = new WebAnswer(500, "{\"error\":\"" + e.GetType().Name + "\"}"); }
			}
			if (answer == null)
			{
				isNetworkError = true;
				error = "Cannot resolve destination host";
			}
			else
			{
				responseCode = answer.Code;
				m_ResponseHeaders = new Dictionary<string, string>(answer.Headers, StringComparer.OrdinalIgnoreCase);
				downloadHandler.data = System.Text.Encoding.UTF8.GetBytes(answer.Body ?? "");
				if (isHttpError) error = "HTTP/1.1 " + responseCode;
			}
			isDone = true;
		}

		public void Dispose() { }
	}
}

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<string> m_Fields = new List<string>();

		public void AddField(string fieldName, string value) =>
			m_Fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));

		public byte[] data => System.Text.Encoding.UTF8.GetBytes(string.Join("&", m_Fields));
	}
}

namespace StandIn
{
	// One answer of an in-process server: status code, headers and body text.
	public sealed class WebAnswer
	{
		public long Code;
		public string Body;
		public Dictionary<string, string> Headers = new Dictionary<string, string>();

		public WebAnswer(long code, string body) { Code = code; Body = body; }
	}
}
