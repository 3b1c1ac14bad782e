// Stand-in for Unity's WWW (UnityEngine): a GET of a file:// URL (read at once, done at the next
// frame) or an http(s):// URL (fetched in the background through HttpClient). Yielded from a
// coroutine it waits until isDone: like Unity's CustomYieldInstruction it is an IEnumerator whose
// MoveNext() is !isDone, which the coroutine runner steps each frame as it does a nested
// IEnumerator. While an http(s) request is in flight, Engine.Frame lasts its 0.02 s of real time
// (PaceFrame), so that answers and time-outs come after as many frames as on a device.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IEnumerator, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static int inFlight;
		static long lastFrame;
		// file:// reads, done at the start of the next frame: as in Unity, no request is done in the
		// frame that started it (a coroutine's first check of progress sees 0).
		static readonly System.Collections.Generic.List<WWW> sFileReads = new System.Collections.Generic.List<WWW>();

		readonly string url;
		volatile bool done;
		string failure;
		byte[] body;
		Texture2D image;

		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "file" && uri.Scheme != "http" && uri.Scheme != "https"))
			{
				failure = "Unsupported URL: " + url;
				done = true;
			}
			else if (uri.IsFile)
			{
				try { body = File.ReadAllBytes(uri.LocalPath); }
				catch (Exception e) { failure = "Couldn't open file " + uri.LocalPath + ": " + e.Message; }
				sFileReads.Add(this);
			}
			else
			{
				Interlocked.Increment(ref inFlight);
				Task.Run(() => Fetch(uri));
			}
		}

		async Task Fetch(Uri uri)
		{
			try
			{
				using (var response = await client.GetAsync(uri))
				{
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
			Interlocked.Decrement(ref inFlight);
		}

		/// <summary>Called at the start of each frame: while a request is in flight, waits until 0.02 s
		/// of real time have passed since the previous frame began.</summary>
		internal static void PaceFrame()
		{
			foreach (var read in sFileReads)
				read.done = true;
			sFileReads.Clear();
			long due = lastFrame + System.Diagnostics.Stopwatch.Frequency / 50;
			while (Volatile.Read(ref inFlight) > 0 && System.Diagnostics.Stopwatch.GetTimestamp() < due)
				Thread.Sleep(1);
			lastFrame = System.Diagnostics.Stopwatch.GetTimestamp();
		}

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : 0f; }
		}

		/// <summary>Null on success.</summary>
		public string error
		{
			get { return done ? failure : null; }
		}

		/// <summary>The body as UTF-8; empty until done or when there is none.</summary>
		public string text
		{
			get { return done && body != null ? Encoding.UTF8.GetString(body) : ""; }
		}

		/// <summary>A blank placeholder texture named after the URL once done (Unity also hands back a
		/// stand-in texture when the body is no image); null before, and when the request failed.</summary>
		public Texture2D texture
		{
			get
			{
				if (!done || failure != null)
					return null;
				if (image == null)
				{
					image = new Texture2D(1, 1);
					image.name = url;
				}
				return image;
			}
		}

		public void Dispose()
		{
		}

		object IEnumerator.Current
		{
			get { return null; }
		}

		bool IEnumerator.MoveNext()
		{
			return !done;
		}

		void IEnumerator.Reset()
		{
		}
	}
}
