// Stand-in for the Unity 4 engine (UnityEngine.dll): WWW, a real HTTP GET that reaches this machine only.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool done;
		public string error { get; private set; }
		public string text { get; private set; }
		public bool isDone { get { return done; } }

		public WWW(string url)
		{
			Uri uri;
			IPAddress ip;
			// Unlike Unity, only loopback hosts are fetched, and any other URL fails at once with
			// an error.
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)
				|| !(uri.IsLoopback || (IPAddress.TryParse(uri.Host, out ip) && IPAddress.IsLoopback(ip))))
			{
				error = "Couldn't resolve host: only this machine is reachable";
				done = true;
				return;
			}
			Task.Run(async () =>
			{
				try { text = await client.GetStringAsync(uri); }
				catch (Exception e) { error = e.Message; }
				done = true;
			});
		}
	}
}
