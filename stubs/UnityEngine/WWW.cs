// Stand-in for the engine's WWW: makes its real HTTP request (GET, or POST when there is a body)
// in the background; a coroutine that yields it resumes when it is done.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : System.IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };
		readonly Task task;
		byte[] body = new byte[0];

		public string error { get; private set; }

		public WWW(string iUrl, byte[] postData, System.Collections.Hashtable headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, iUrl);
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (System.Collections.DictionaryEntry h in headers)
					if (!request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString()) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
				body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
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

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(body); }
		}

		public void Dispose()
		{
		}
	}
}
