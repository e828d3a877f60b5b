// Replacement for the time server ServerTime asks (servertime.php): answers every GET with
// "DATE:MM/dd/yyyy HH:mm:ss", the real current time, on 127.0.0.1 only.
// Usage: TimeServer [PORT]   (default 8990; the game finds it through SERVER_TIME_URL=http://127.0.0.1:PORT/)
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class TimeServer
{
	public static HttpListener Start(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				byte[] body = Encoding.UTF8.GetBytes("DATE:" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
				context.Response.ContentType = "text/plain";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
		return listener;
	}

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8990;
		Start(port);
		Console.WriteLine("Time server on http://127.0.0.1:" + port + "/");
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}
}
