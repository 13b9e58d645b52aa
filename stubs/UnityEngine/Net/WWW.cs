// Stand-in for UnityEngine.WWW, AssetBundle, Caching and the legacy Network: a local path or
// file:// URL reads the file, an http(s) URL goes through HttpClient. An asset bundle here is one
// file whose bytes are its main asset (a TextAsset).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient s_Http = new HttpClient();
		readonly Task<byte[]> m_Task;
		readonly string m_Url;
		AssetBundle m_Bundle;

		public WWW(string url)
		{
			m_Url = url;
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https")) m_Task = s_Http.GetByteArrayAsync(uri);
			else
			{
				try { m_Task = Task.FromResult(File.ReadAllBytes(uri != null && uri.IsFile ? uri.LocalPath : url)); }
				catch (Exception e) { m_Task = Task.FromException<byte[]>(e); }
			}
		}

		/// <summary>
		/// The version is ignored and nothing is cached, unlike Unity, which keeps bundles cached
		/// by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public override bool keepWaiting { get { return !m_Task.IsCompleted; } }
		public string error { get { return m_Task.IsFaulted ? m_Task.Exception.GetBaseException().Message : null; } }
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && m_Task.IsCompletedSuccessfully) m_Bundle = AssetBundle.FromBytes(m_Task.Result, Path.GetFileNameWithoutExtension(m_Url.Split('?')[0]));
				return m_Bundle;
			}
		}
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get; private set; }

		internal static AssetBundle FromBytes(byte[] bytes, string name)
		{
			return new AssetBundle { name = name, mainAsset = new TextAsset { name = name, m_Bytes = bytes } };
		}

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			// Done at once here, where Unity loads the bundle asynchronously.
			return new AssetBundleCreateRequest { m_IsDone = true, assetBundle = FromBytes(binary, "") };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) Destroy(mainAsset);
			mainAsset = null;
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public static class Caching
	{
		/// <summary>
		/// Deletes nothing and always reports success, unlike Unity, which clears cached bundles.
		/// </summary>
		public static bool CleanCache() { return true; }
	}

	public struct NetworkPlayer
	{
		public string ipAddress
		{
			get
			{
				foreach (IPAddress a in Dns.GetHostAddresses(Dns.GetHostName()))
				{
					if (a.AddressFamily == AddressFamily.InterNetwork) return a.ToString();
				}
				return "";
			}
		}
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}
}
