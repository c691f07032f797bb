// Stand-in for Unity's WWW and WWWForm: real HTTP (System.Net.Http) on a background task, file:// reads; only this machine is reachable:
// another host's address goes to the base in GAME_WEB with the same path and query (fails without it).
// A frame does not start while a request is in flight (up to the 10 s timeout), so game time never outruns the network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		class Field { public string name, fileName, mime; public byte[] data; }
		readonly List<Field> fields = new List<Field>();
		bool multipart;
		readonly string boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { fields.Add(new Field { name = fieldName, data = e.GetBytes(value ?? "") }); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			multipart = true;
			fields.Add(new Field { name = fieldName, data = contents ?? new byte[0], fileName = fileName ?? fieldName + ".dat", mime = mimeType ?? "application/octet-stream" });
		}
		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string> { { "Content-Type", multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded" } };
			}
		}
		public byte[] data
		{
			get
			{
				var ms = new MemoryStream();
				if (!multipart)
				{
					var sb = new StringBuilder();
					foreach (var f in fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(WebUtility.UrlEncode(f.name)).Append('=').Append(WebUtility.UrlEncode(Encoding.UTF8.GetString(f.data)));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				foreach (var f in fields)
				{
					W("--" + boundary + "\r\n");
					if (f.mime == null) W("Content-Disposition: form-data; name=\"" + f.name + "\"\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n");
					else W("Content-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n");
					ms.Write(f.data, 0, f.data.Length);
					W("\r\n");
				}
				W("--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = true }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
		readonly string address;
		volatile bool done;
		byte[] body = new byte[0];
		string err;
		Dictionary<string, string> headersIn = new Dictionary<string, string>();
		Texture2D tex;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			address = url;
			lock (gate) { inFlight++; lastStart = DateTime.UtcNow; }
			Task.Run(() => Fetch(url, postData, headers));
		}

		static readonly object gate = new object();
		static int inFlight;
		static DateTime lastStart;
		// Waits while a request is in flight, up to maxMs after the newest one started.
		internal static void Settle(int maxMs)
		{
			lock (gate)
				while (inFlight > 0)
				{
					int left = (int)(lastStart.AddMilliseconds(maxMs) - DateTime.UtcNow).TotalMilliseconds;
					if (left <= 0) break;
					Monitor.Wait(gate, left);
				}
		}

		public string url { get { return address; } }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress here is only 0 before the response and 1 after it; Unity reports fractions
		/// between the two while data arrives.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? body : new byte[0]; } }
		public string text
		{
			get
			{
				if (!done) return "";
				int skip = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(body, skip, body.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get { return done ? headersIn : new Dictionary<string, string>(); } }
		public Texture2D texture
		{
			get
			{
				// This stub keeps the first texture it makes, so a read before the download ends
				// keeps giving the blank 2x2 texture; in Unity, each read of texture allocates a
				// new Texture2D.
				if (tex == null) { tex = new Texture2D(2, 2); tex.name = address; if (done) tex.LoadImage(body); }
				return tex;
			}
		}
		/// <summary>
		/// Dispose does nothing in this stub, so the request runs to its end; in Unity, Dispose
		/// aborts a download that is still in progress.
		/// </summary>
		public void Dispose() { }

		static bool Local(Uri u)
		{
			if (u.IsLoopback) return true;
			return IPAddress.TryParse(u.Host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip);
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri u;
				if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out u)) { err = "<url> malformed"; return; }
				if (u.IsFile)
				{
					if (File.Exists(u.LocalPath)) body = File.ReadAllBytes(u.LocalPath);
					else err = "Couldn't open file " + u.LocalPath;
					return;
				}
				if (u.Scheme != "http" && u.Scheme != "https") { err = "Unsupported URL"; return; }
				if (!Local(u))
				{
					string web = Environment.GetEnvironmentVariable("GAME_WEB");
					if (string.IsNullOrEmpty(web)) { err = "Cannot resolve destination host"; return; }
					u = new Uri(web.TrimEnd('/') + u.PathAndQuery);
				}
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, u);
				string contentType = "application/x-www-form-urlencoded";
				if (headers != null)
					foreach (var kv in headers)
					{
						if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = kv.Value;
						else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
					}
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				using (var resp = await client.SendAsync(req).ConfigureAwait(false))
				{
					body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					var h = new Dictionary<string, string>();
					foreach (var kv in resp.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					foreach (var kv in resp.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					h["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					headersIn = h;
					if ((int)resp.StatusCode >= 400) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (HttpRequestException e) { err = e.InnerException != null ? e.InnerException.Message : e.Message; }
			catch (Exception e) { err = e.Message; }
			finally
			{
				done = true;
				lock (gate) { inFlight--; Monitor.PulseAll(gate); }
			}
		}
	}
}
