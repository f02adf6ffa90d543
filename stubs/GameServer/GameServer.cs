// Stands in for the game's online server: GET /serverinfo and /sectordata answer from the JSON files
// beside the program; POST /devicetoken records the posted token (in memory, and printed).
// Usage: dotnet run --project stubs/GameServer -- PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class GameServer
{
	public static readonly List<string> DeviceTokens = new List<string>();

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		Start(port);
		Console.WriteLine("Game server on http://127.0.0.1:" + port + "/");
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}

	public static HttpListener Start(int port)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); } catch { break; }
				Handle(ctx);
			}
		});
		return listener;
	}

	static void Handle(HttpListenerContext ctx)
	{
		string path = ctx.Request.Url.AbsolutePath.Trim('/');
		int status = 200;
		string body;
		if (ctx.Request.HttpMethod == "GET" && (path == "serverinfo" || path == "sectordata"))
		{
			body = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, path + ".json"));
		}
		else if (ctx.Request.HttpMethod == "POST" && path == "devicetoken")
		{
			string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			string token = System.Web.HttpUtility.ParseQueryString(form)["token"];
			lock (DeviceTokens) DeviceTokens.Add(token);
			Console.WriteLine("Device token: " + token);
			body = "OK";
		}
		else
		{
			status = 404;
			body = "Not found";
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		ctx.Response.StatusCode = status;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}
}
