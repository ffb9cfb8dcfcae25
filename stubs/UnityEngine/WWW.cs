// Stand-in for the engine's WWW: makes its real HTTP request (GET, or POST when there is a body)
// in the background; a coroutine that yields it resumes when it is done.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : System.IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };
		readonly Task task;
		byte[] body = new byte[0];

		public string url { get; private set; }
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }

		public WWW(string iUrl) : this(iUrl, null, (Dictionary<string, string>)null)
		{
		}

		public WWW(string iUrl, byte[] postData) : this(iUrl, postData, (Dictionary<string, string>)null)
		{
		}

		public WWW(string iUrl, byte[] postData, System.Collections.Hashtable headers) : this(iUrl, postData, ToDictionary(headers))
		{
		}

		static Dictionary<string, string> ToDictionary(System.Collections.Hashtable headers)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (System.Collections.DictionaryEntry e in headers)
				d[e.Key.ToString()] = e.Value.ToString();
			return d;
		}

		WWW(string iUrl, byte[] postData, Dictionary<string, string> headers)
		{
			url = iUrl;
			responseHeaders = new Dictionary<string, string>();
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, iUrl);
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
				body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				foreach (var h in response.Headers)
					responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (System.Exception e)
			{
				error = e.Message;
			}
		}

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		public byte[] bytes
		{
			get { return body; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(body); }
		}

		public void Dispose()
		{
		}
	}
}
