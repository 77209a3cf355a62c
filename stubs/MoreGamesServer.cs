// Plain stand-in for the more-games web server: it serves kept pages over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Answers GET requests, origin-form ("/fg/fg_2.html") or proxy-form
/// ("http://www.moregames.example/fg/fg_2.html"), with the body kept for the path, else 404.
/// </summary>
public sealed class MoreGamesServer : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

	/// <summary>Body by path, such as "/fg/fg_2.html".</summary>
	public readonly Dictionary<string, string> pages;
	/// <summary>The paths asked for, in order.</summary>
	public readonly List<string> requested = new List<string>();
	public readonly int port;

	public string proxy => "http://127.0.0.1:" + port;

	public MoreGamesServer(IDictionary<string, string> pages)
	{
		this.pages = new Dictionary<string, string>(pages ?? new Dictionary<string, string>());
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		_ = Accept();
	}

	async Task Accept()
	{
		while (true)
		{
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Answer(client));
		}
	}

	void Answer(TcpClient client)
	{
		using (client)
		{
			try
			{
				client.ReceiveTimeout = 5000;
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string[] line = (reader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }

				string status = "404 Not Found", body = "Not Found";
				if (line.Length < 3 || line[0] != "GET")
				{
					status = "405 Method Not Allowed";
					body = "Method Not Allowed";
				}
				else
				{
					string path = PathOf(line[1]);
					string page;
					lock (requested) requested.Add(path);
					lock (pages)
						if (pages.TryGetValue(path, out page)) { status = "200 OK"; body = page ?? ""; }
				}

				byte[] content = Encoding.UTF8.GetBytes(body);
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/html; charset=utf-8\r\n"
					+ "Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(content, 0, content.Length);
			}
			catch (Exception) { }
		}
	}

	static string PathOf(string target)
	{
		Uri uri;
		if (!target.StartsWith("/") && Uri.TryCreate(target, UriKind.Absolute, out uri))
			return uri.AbsolutePath;
		int query = target.IndexOf('?');
		return query < 0 ? target : target.Substring(0, query);
	}

	public void Dispose()
	{
		listener.Stop();
	}
}
