/*
 * Gives each test its own program folder and a loopback HTTP server. TestFolder builds a temporary
 * copy of the program's folder layout and makes it the current directory. It also resets WinForm's
 * static setting and appInfo, so relative file access lands inside that folder. Dispose restores
 * the old directory and deletes the copy. LocalServer answers each connection from its Pages table
 * and logs every request line, so the same object can act as a site or as a proxy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RssGet.Tests
{
	/// <summary>
	/// A fresh program folder (templates, dat/, rss/, work/) that becomes the working folder, with
	/// WinForm.appInfo and its INI pointed at it, as WinForm's constructor does for the real folder.
	/// </summary>
	public class TestFolder : IDisposable
	{
		public readonly string Root;
		private readonly string strOldDir = Environment.CurrentDirectory;

		public TestFolder()
		{
			string strBase = AppDomain.CurrentDomain.BaseDirectory;
			// The N format gives a GUID without hyphens, so each instance gets its own folder
			// under the temp path.
			Root = Path.Combine(Path.GetTempPath(), "rssget-" + Guid.NewGuid().ToString("N"));
			foreach (string dir in new[] { "dat", "rss", "work", "template" }) Directory.CreateDirectory(Path.Combine(Root, dir));
			// Templates come from the test output folder, and only the top-level files of its
			// template folder are copied.
			foreach (string file in Directory.GetFiles(Path.Combine(strBase, "template"))) File.Copy(file, Path.Combine(Root, "template", Path.GetFileName(file)));
			// This is set before Setting and AppInfo are built, so relative paths such as dat/
			// resolve inside Root.
			Environment.CurrentDirectory = Root;
			WinForm.setting = new Setting();
			// The executable path lies inside Root, though the constructor copies no executable
			// there.
			WinForm.appInfo = new AppInfo(Path.Combine(Root, "RssGet.exe"));
			WinForm.appInfo.setSetting(WinForm.setting);
		}

		public string PathOf(string strName)
		{
			return Path.Combine(Root, strName);
		}

		public void Write(string strName, string strText)
		{
			File.WriteAllText(PathOf(strName), strText);
		}

		public string Read(string strName)
		{
			return File.ReadAllText(PathOf(strName));
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = strOldDir;
			// Errors from the delete are swallowed, so a leftover file cannot fail a test that has
			// already run.
			try { Directory.Delete(Root, true); } catch { }
		}
	}

	/// <summary>
	/// A small HTTP/1.0 server on 127.0.0.1: serves byte pages by path and records the request
	/// lines it saw, so it can stand as a web server or as a proxy (absolute request targets).
	/// </summary>
	public class LocalServer : IDisposable
	{
		public readonly Dictionary<string, byte[]> Pages = new Dictionary<string, byte[]>();
		public readonly List<string> Requests = new List<string>();
		/// <summary>
		/// Port 0 lets the system pick a free port, and Url and Proxy read the chosen port back
		/// from LocalEndpoint.
		/// </summary>
		private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly Thread thread;

		public LocalServer()
		{
			listener.Start();
			thread = new Thread(serve);
			// As a background thread it does not keep the test process alive.
			thread.IsBackground = true;
			thread.Start();
		}

		public string Url(string strPath)
		{
			return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + strPath;
		}

		public string Proxy
		{
			get { return "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public void Add(string strPath, string strText, Encoding encoding)
		{
			Pages[strPath] = encoding.GetBytes(strText);
		}

		private void serve()
		{
			try
			{
				while (true)
				{
					using (TcpClient client = listener.AcceptTcpClient())
					{
						NetworkStream stream = client.GetStream();
						StreamReader reader = new StreamReader(stream, Encoding.ASCII);
						string strRequest = reader.ReadLine();
						string strLine;
						// Header lines are read and dropped up to the blank line that ends them;
						// any request body is left unread.
						while (!string.IsNullOrEmpty(strLine = reader.ReadLine())) { }
						lock (Requests) Requests.Add(strRequest);
						string strPath = strRequest.Split(' ')[1];
						if (strPath.StartsWith("http://")) strPath = new Uri(strPath).PathAndQuery;
						byte[] body;
						// An unknown path gets 404 with an empty body, and the same fixed headers
						// are sent either way.
						string strHead = Pages.TryGetValue(strPath, out body) ? "200 OK" : "404 Not Found";
						if (body == null) body = new byte[0];
						byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + strHead + "\r\nContent-Length: " + body.Length
							+ "\r\nLast-Modified: Sat, 01 Aug 2026 00:00:00 GMT\r\nConnection: close\r\n\r\n");
						stream.Write(head, 0, head.Length);
						stream.Write(body, 0, body.Length);
					}
				}
			}
			catch
			{
			}
		}

		public void Dispose()
		{
			// Stopping the listener makes the pending accept throw, which ends serve through its
			// empty catch.
			listener.Stop();
		}
	}
}
