// Stand-in for the game's online high-score server (the one HiscoreTable posts to and reads from), on loopback.
// POST form: cc_playername, cc_score, cc_gamename, cc_hash = md5(secret + cc_playername + cc_score), cc_prot_ver;
// answers "1" when kept, "-1" for bad data. GET ?offset=O&limit=N: {"scores":[{"playername":"..","score":"123"}, ..]}, best first.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class HiscoreServer
{
	// the key HiscoreTable hashes with
	const string Secret = "YOUR_SECRET_KEY";

	// Listens on http://127.0.0.1:port/ (any path) on a background thread; Close() the listener to stop.
	public static HttpListener Start(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture) + "/");
		listener.Start();

		// Scores as received: names stay URL-escaped, as the client sent and hashed them.
		List<(string Name, int Score)> scores = new List<(string Name, int Score)>();

		Thread thread = new Thread(delegate()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;	// stopped
				}

				try
				{
					Answer(context, scores);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("HiscoreServer: " + e.Message);
					context.Response.Abort();
				}
			}
		});
		thread.IsBackground = true;
		thread.Start();

		return listener;
	}

	static void Answer(HttpListenerContext context, List<(string Name, int Score)> scores)
	{
		HttpListenerRequest request = context.Request;
		string answer;

		if (request.HttpMethod == "POST")
		{
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			answer = Submit(HttpUtility.ParseQueryString(body, Encoding.UTF8), scores) ? "1" : "-1";
		}
		else
		{
			answer = Table(request.QueryString, scores);
		}

		byte[] data = Encoding.UTF8.GetBytes(answer);
		context.Response.ContentType = request.HttpMethod == "POST" ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
		context.Response.ContentLength64 = data.Length;
		context.Response.OutputStream.Write(data, 0, data.Length);
		context.Response.Close();
	}

	static bool Submit(NameValueCollection form, List<(string Name, int Score)> scores)
	{
		string name = form["cc_playername"];
		string scoreText = form["cc_score"];
		string hash = form["cc_hash"];
		int score;

		if (name == null || scoreText == null || hash == null)
			return false;
		if (!int.TryParse(scoreText, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out score))
			return false;
		if (hash != Md5Hex(Secret + name + scoreText))
			return false;

		lock (scores)
		{
			scores.Add((name, score));
		}
		return true;
	}

	static string Table(NameValueCollection query, List<(string Name, int Score)> scores)
	{
		int offset;
		int limit;
		if (!int.TryParse(query["offset"], NumberStyles.None, CultureInfo.InvariantCulture, out offset))
			offset = 0;
		if (!int.TryParse(query["limit"], NumberStyles.None, CultureInfo.InvariantCulture, out limit))
			limit = int.MaxValue;

		object[] items;
		lock (scores)
		{
			items = scores
				.OrderByDescending(s => s.Score)
				.Skip(offset)
				.Take(limit)
				.Select(s => (object)new { playername = s.Name, score = s.Score.ToString(CultureInfo.InvariantCulture) })
				.ToArray();
		}
		// Names stay as sent (URL-escaped): no \uXXXX for '+' and the like; quotes and controls are still escaped.
		JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		return JsonSerializer.Serialize(new { scores = items }, options);
	}

	static string Md5Hex(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		int port;
		if (args.Length != 1 || !int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out port) || port < 1 || port > 65535)
		{
			Console.Error.WriteLine("usage: HiscoreServer PORT");
			return 2;
		}
		HttpListener listener = HiscoreServer.Start(port);
		Console.WriteLine("HiscoreServer listening on http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture) + "/");

		ManualResetEvent stop = new ManualResetEvent(false);
		Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
		{
			e.Cancel = true;
			stop.Set();
		};
		stop.WaitOne();
		listener.Close();
		return 0;
	}
}
