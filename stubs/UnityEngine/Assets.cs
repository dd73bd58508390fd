// Stand-in for UnityEngine's Resources, TextAsset, Texture/Texture2D and WWW (real HTTP and file:// on a worker thread).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// A TextAsset read from resourcesPath/path + ".xml", ".txt" or the bare name; null when absent.
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Only TextAssets can load here; Unity's Resources.Load also finds textures, prefabs
			// and other asset types.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (var ext in new[] { ".xml", ".txt", "" })
			{
				var file = Path.Combine(EngineHost.resourcesPath, path + ext);
				if (File.Exists(file)) return new TextAsset { objName = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return WWW.Decode(bytes); } }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		byte[] data;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>
		/// The bytes are kept, not decoded, so width and height stay as constructed and EncodeToPNG
		/// returns the same bytes. Unity decodes PNG or JPG data, resizes the texture to the image
		/// and fails on bytes it can't decode.
		/// </summary>
		public bool LoadImage(byte[] data) { this.data = data; return data != null && data.Length > 0; }

		public byte[] EncodeToPNG() { return data; }
	}

	public class WWW : IDisposable
	{
		readonly string url;
		volatile bool done;
		byte[] data;
		string err;
		HttpWebRequest request;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			new Thread(() => Fetch(postData)) { IsBackground = true }.Start();
		}

		void Fetch(byte[] post)
		{
			try
			{
				if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				{
					var path = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
					data = File.ReadAllBytes(path.Length > 1 && path[1] == ':' ? path : "/" + path);
				}
				else
				{
					request = (HttpWebRequest)WebRequest.Create(url);
					if (post != null)
					{
						request.Method = "POST";
						request.ContentType = "application/x-www-form-urlencoded";
						using (var s = request.GetRequestStream()) s.Write(post, 0, post.Length);
					}
					HttpWebResponse response;
					try { response = (HttpWebResponse)request.GetResponse(); }
					catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
					using (response)
					using (var body = new MemoryStream())
					{
						response.GetResponseStream().CopyTo(body);
						data = body.ToArray();
						int code = (int)response.StatusCode;
						if (code < 200 || code > 299) err = code + " " + response.StatusDescription;
					}
				}
			}
			catch (Exception e) { err = e.Message; }
			done = true;
		}

		internal static string Decode(byte[] b) { return b == null ? "" : new UTF8Encoding(false).GetString(b).TrimStart('\uFEFF'); }

		public bool isDone { get { return done; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return Decode(bytes); } }
		public int size { get { return bytes.Length; } }

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose()
		{
			var r = request;
			if (r != null) r.Abort();
		}
	}
}
