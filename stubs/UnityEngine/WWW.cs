// Stand-in for the Unity engine's WWW and Ping: real HTTP, always to STUBS_HOST with the url's path and query.
using System;
using System.Collections;
using System.Diagnostics;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		internal static readonly HttpClient Client = new HttpClient();

		string _url;
		string _error;
		byte[] _bytes = new byte[0];

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			_url = url;
			string host = Environment.GetEnvironmentVariable("STUBS_HOST");
			if (string.IsNullOrEmpty(host))
			{
				_error = "offline";
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Redirect(host, url));
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (headers != null)
			{
				foreach (DictionaryEntry header in headers)
				{
					string name = header.Key.ToString();
					string value = header.Value.ToString();
					if (request.Content != null && name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
						request.Content.Headers.TryAddWithoutValidation(name, value);
					else
						request.Headers.TryAddWithoutValidation(name, value);
				}
			}
			// Unity's WWW downloads in the background and isDone starts false; here the request
			// blocks in the constructor, so the answer is ready once the constructor returns.
			try
			{
				using (HttpResponseMessage response = Client.Send(request))
				{
					_bytes = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode)
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_error = e.GetBaseException().Message;
			}
		}

		internal static string Redirect(string host, string url)
		{
			Uri uri;
			string pathAndQuery = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.PathAndQuery : url;
			return host.TrimEnd('/') + pathAndQuery;
		}

		public string url
		{
			get { return _url; }
		}

		public bool isDone
		{
			get { return true; }
		}

		public override bool keepWaiting
		{
			get { return false; }
		}

		public string error
		{
			get { return _error; }
		}

		public byte[] bytes
		{
			get { return _bytes; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(_bytes); }
		}

		// A new texture on each call, as in Unity; null when the answer is not a PNG.
		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D(0, 0);
				return texture.LoadImage(_bytes) ? texture : null;
			}
		}

		public void Dispose()
		{
		}
	}

	public sealed class Ping
	{
		public readonly string ip;
		public readonly bool isDone;
		public readonly int time = -1;

		// The address is not contacted: any answer from STUBS_HOST counts.
		public Ping(string address)
		{
			ip = address;
			string host = Environment.GetEnvironmentVariable("STUBS_HOST");
			if (string.IsNullOrEmpty(host))
				return;
			// Unity's Ping runs in the background with isDone false at first; here the check
			// blocks the constructor, and time holds an HTTP round trip.
			Stopwatch watch = Stopwatch.StartNew();
			try
			{
				using (HttpResponseMessage response = WWW.Client.Send(new HttpRequestMessage(HttpMethod.Get, WWW.Redirect(host, "/"))))
				{
				}
				isDone = true;
				time = (int)watch.ElapsedMilliseconds;
			}
			catch (Exception)
			{
			}
		}
	}
}
