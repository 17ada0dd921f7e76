// Stand-in for the Unity engine: WWW, a real HTTP request (GET, or POST with a body) run in the background.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();

		readonly string address;
		readonly int startFrame = Time.frameCount;	// as in Unity, no answer comes within the frame that asked
		volatile bool done;
		byte[] body = new byte[0];
		string failure;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			address = url;
			Task.Run(() => Fetch(url, postData));
		}

		async Task Fetch(string url, byte[] postData)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			done = true;
		}

		public string url { get { return address; } }
		public bool isDone { get { return done && Time.frameCount > startFrame; } }
		public override bool keepWaiting { get { return !isDone; } }
		// null while running and on success.
		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(body) : ""; } }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
