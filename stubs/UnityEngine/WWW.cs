// Stands in for the Unity engine: UnityEngine.WWW, fetching an http(s) or file:// address. The fetch finishes
// before the constructor returns, so what the game reads never depends on how fast the frames run.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		string _text;
		string _error;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(() => Fetch(url)).Wait();
		}

		public string url { get; private set; }
		public string text { get { return done ? _text ?? "" : ""; } }
		/// <summary>Null when the fetch succeeded.</summary>
		public string error { get { return done ? _error : null; } }
		public override bool keepWaiting { get { return !done; } }

		async Task Fetch(string address)
		{
			try
			{
				var uri = new Uri(address);
				if (uri.IsFile)
					_text = await File.ReadAllTextAsync(uri.LocalPath);
				else
				{
					using (HttpResponseMessage response = await client.GetAsync(uri))
					{
						_text = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
							_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
			done = true;
		}

		public void Dispose()
		{
		}
	}
}
