// Stand-in for the game engine's web request (UnityEngine.WWW): an HTTP GET through HttpClient, so
// the http_proxy setting applies.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		readonly Task request;
		public string error;
		public byte[] bytes;

		public WWW(string url) => request = Get(url);

		public bool isDone => request.IsCompleted;

		async Task Get(string url)
		{
			try {
				using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
				using HttpResponseMessage response = await client.GetAsync(url);
				if (response.IsSuccessStatusCode) bytes = await response.Content.ReadAsByteArrayAsync();
				else error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message;
			}
		}

		// Stand-in: the frame loop waits here until the request is done.
		internal void Wait() { if (!isDone) request.Wait(); }
	}
}
