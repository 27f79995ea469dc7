// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through HttpClient; when the environment variable JALLELIX_SERVER is set (e.g. http://127.0.0.1:5055) it replaces the scheme, host and port of every URL, path and query kept, nothing else rewritten.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>A request started in the constructor (GET without a body, POST with one, headers as passed); response header names come upper-cased, as Unity gives them ("X-STATUS-CODE").</summary>
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		readonly object m_Lock = new object();
		bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		AssetBundle m_AssetBundle;
		Action<byte[]> m_OnSuccess;

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Send(EngineHost.Redirect(url), postData, headers ?? new Dictionary<string, string>());
		}

		WWW(string url, byte[] cached, Action<byte[]> onSuccess)
		{
			this.url = url;
			m_OnSuccess = onSuccess;
			if (cached != null)
			{
				m_Bytes = cached;
				m_Done = true;
			}
			else
			{
				Send(EngineHost.Redirect(url), null, new Dictionary<string, string>());
			}
		}

		/// <summary>A bundle from the cache if that version is kept there, else downloaded and kept.</summary>
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
		{
			return new WWW(url, Caching.Read(url, hash), data => Caching.Store(url, hash, data));
		}

		void Send(string target, byte[] body, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, target);
			if (body != null)
			{
				request.Content = new ByteArrayContent(body);
			}
			foreach (KeyValuePair<string, string> h in headers)
			{
				if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
				{
					request.Content.Headers.Remove(h.Key);
					request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			}
			EngineHost.TransferStarted();
			Task.Run(async () =>
			{
				try
				{
					await Receive(request);
				}
				finally
				{
					EngineHost.TransferEnded();
				}
			});
		}

		async Task Receive(HttpRequestMessage request)
		{
			byte[] bytes = new byte[0];
			string error = null;
			Dictionary<string, string> headers = new Dictionary<string, string>();
			try
			{
				using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token))
				{
					bytes = await response.Content.ReadAsByteArrayAsync();
					headers["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (var h in response.Headers)
					{
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					foreach (var h in response.Content.Headers)
					{
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			finally
			{
				request.Dispose();
			}
			if (error == null && m_OnSuccess != null)
			{
				m_OnSuccess(bytes);
			}
			lock (m_Lock)
			{
				m_Bytes = bytes;
				m_Error = error;
				m_Headers = headers;
				m_Done = true;
			}
		}

		string url { get; set; }

		public bool isDone
		{
			get { lock (m_Lock) return m_Done; }
		}

		/// <summary>0 while the request runs, 1 when it is done.</summary>
		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		/// <summary>Null on a 2xx answer, else "status reason" or the message of what failed.</summary>
		public string error
		{
			get { lock (m_Lock) return m_Error; }
		}

		public byte[] bytes
		{
			get { lock (m_Lock) return m_Bytes; }
		}

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { lock (m_Lock) return m_Headers; }
		}

		/// <summary>The downloaded bytes read as an asset bundle (see AssetBundle).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && isDone && error == null)
				{
					m_AssetBundle = AssetBundle.FromBytes(bytes, url);
				}
				return m_AssetBundle;
			}
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		/// <summary>Aborts a request still running.</summary>
		public void Dispose()
		{
			if (!isDone)
			{
				m_Cancel.Cancel();
			}
		}
	}

	public sealed class WWWForm
	{
		readonly StringBuilder m_Data = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			m_Data.Append(m_Data.Length > 0 ? "&" : string.Empty).Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
		}

		/// <summary>The fields, URL-encoded.</summary>
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(m_Data.ToString()); }
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
