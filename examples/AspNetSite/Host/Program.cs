// The example site's host: serves the folder above bin/ on 127.0.0.1:<port> by handing each request
// to ASP.NET in this process (ApplicationHost + HttpRuntime.ProcessRequest), with a worker request
// that carries the method, headers (cookies among them) and body, so sessions and postbacks work.
// Usage: mono bin/AspNetSiteHost.exe <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace AspNetSite.Host
{
	public static class Program
	{
		private static string siteDir;
		private static SiteHost host;

		public static void Main(string[] args)
		{
			int port = int.Parse(args[0]);
			// ASP.NET loads SiteHost from the site's bin/, where this program is built.
			siteDir = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(typeof(Program).Assembly.Location)));
			host = StartSite();

			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("Serving " + siteDir + " on http://127.0.0.1:" + port + "/");
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(Serve).Start(client);
			}
		}

		private static SiteHost StartSite()
		{
			return (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", siteDir);
		}

		private static void Serve(object state)
		{
			using (TcpClient client = (TcpClient)state)
			{
				NetworkStream stream = client.GetStream();
				string[] requestLine = ReadLine(stream).Split(' ');
				if (requestLine.Length < 3)
				{
					return; // a connection closed before its request (a browser's spare one)
				}
				List<string> headers = new List<string>();
				int length = 0;
				bool expectContinue = false;
				for (string line = ReadLine(stream); line.Length != 0; line = ReadLine(stream))
				{
					headers.Add(line);
					if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
					{
						length = int.Parse(line.Substring(15).Trim());
					}
					expectContinue |= line.StartsWith("Expect: 100-continue", StringComparison.OrdinalIgnoreCase);
				}
				if (expectContinue)
				{
					byte[] go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
					stream.Write(go, 0, go.Length);
				}
				byte[] body = new byte[length];
				for (int read = 0; read < length; )
				{
					read += stream.Read(body, read, length - read);
				}
				byte[] response;
				try
				{
					response = host.Process(requestLine[0], requestLine[1], headers.ToArray(), body);
				}
				catch (AppDomainUnloadedException)
				{
					// ASP.NET unloads the site when its Web.config or bin/ changes: start it anew.
					host = StartSite();
					response = host.Process(requestLine[0], requestLine[1], headers.ToArray(), body);
				}
				stream.Write(response, 0, response.Length);
			}
		}

		private static string ReadLine(Stream stream)
		{
			StringBuilder line = new StringBuilder();
			for (int b = stream.ReadByte(); b != -1 && b != '\n'; b = stream.ReadByte())
			{
				if (b != '\r')
				{
					line.Append((char)b);
				}
			}
			return line.ToString();
		}
	}

	/// <summary>
	/// Lives in the site's application domain and runs one request there.
	/// </summary>
	public class SiteHost : MarshalByRefObject
	{
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public byte[] Process(string verb, string url, string[] headers, byte[] body)
		{
			int q = url.IndexOf('?');
			string page = Uri.UnescapeDataString(q < 0 ? url : url.Substring(0, q)).TrimStart('/');
			WorkerRequest request = new WorkerRequest(page, q < 0 ? "" : url.Substring(q + 1), verb, headers, body);
			HttpRuntime.ProcessRequest(request);
			return request.WaitForResponse();
		}
	}

	/// <summary>
	/// A SimpleWorkerRequest that also carries the request's method, headers and body, and keeps the
	/// response's status and headers.
	/// </summary>
	public class WorkerRequest : SimpleWorkerRequest
	{
		private readonly string page;
		private readonly string verb;
		private readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly byte[] body;
		private string status = "200 OK";
		private readonly StringBuilder responseHeaders = new StringBuilder();
		private readonly MemoryStream responseBody = new MemoryStream();
		private readonly ManualResetEvent ended = new ManualResetEvent(false);

		public WorkerRequest(string page, string query, string verb, string[] headerLines, byte[] body)
			: base(page, query, TextWriter.Null)
		{
			this.page = page;
			this.verb = verb;
			this.body = body;
			foreach (string line in headerLines)
			{
				int colon = line.IndexOf(':');
				string name = line.Substring(0, colon);
				string value = line.Substring(colon + 1).Trim();
				headers[name] = headers.ContainsKey(name) ? headers[name] + "; " + value : value;
			}
		}

		// The whole path names the file (SimpleWorkerRequest would take what follows its first folder as path info).
		public override string GetUriPath() { return "/" + page; }
		public override string GetFilePath() { return "/" + page; }
		public override string GetPathInfo() { return ""; }
		public override string GetFilePathTranslated() { return Path.Combine(HttpRuntime.AppDomainAppPath, page); }
		public override string GetHttpVerbName() { return verb; }
		public override byte[] GetPreloadedEntityBody() { return body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }

		public override string GetKnownRequestHeader(int index)
		{
			return GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
		}

		public override string GetUnknownRequestHeader(string name)
		{
			string value;
			return headers.TryGetValue(name, out value) ? value : null;
		}

		public override string[][] GetUnknownRequestHeaders()
		{
			List<string[]> unknown = new List<string[]>();
			foreach (KeyValuePair<string, string> header in headers)
			{
				if (GetKnownRequestHeaderIndex(header.Key) < 0)
				{
					unknown.Add(new string[] { header.Key, header.Value });
				}
			}
			return unknown.ToArray();
		}

		public override void SendStatus(int statusCode, string statusDescription)
		{
			status = statusCode + " " + statusDescription;
		}

		public override void SendKnownResponseHeader(int index, string value)
		{
			SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
		}

		public override void SendUnknownResponseHeader(string name, string value)
		{
			// The host writes its own length and closes each connection.
			if (name != "Content-Length" && name != "Connection" && name != "Transfer-Encoding")
			{
				responseHeaders.Append(name + ": " + value + "\r\n");
			}
		}

		public override void SendResponseFromMemory(byte[] data, int length)
		{
			responseBody.Write(data, 0, length);
		}

		public override void SendResponseFromFile(string filename, long offset, long length)
		{
			using (FileStream file = File.OpenRead(filename))
			{
				file.Seek(offset, SeekOrigin.Begin);
				byte[] data = new byte[length < 0 ? file.Length - offset : length];
				file.Read(data, 0, data.Length);
				responseBody.Write(data, 0, data.Length);
			}
		}

		public override void EndOfRequest()
		{
			ended.Set();
		}

		public byte[] WaitForResponse()
		{
			ended.WaitOne();
			byte[] head = Encoding.UTF8.GetBytes("HTTP/1.1 " + status + "\r\n" + responseHeaders
				+ "Content-Length: " + responseBody.Length + "\r\nConnection: close\r\n\r\n");
			MemoryStream response = new MemoryStream();
			response.Write(head, 0, head.Length);
			responseBody.WriteTo(response);
			return response.ToArray();
		}
	}
}
