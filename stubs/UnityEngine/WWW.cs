// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.WWW, AssetBundle and Caching.
// No network: a URL is served from the local folder WWW.ServerFolder (its last path segment; file:// URLs from the file itself).
// A download takes at least 0.5 s of Time.realtimeSinceStartup and 5 frames; a missing file is a "404 Not Found" error at once.
// An asset bundle is a text file naming, one a line, the scenes and assets it holds; Caching keeps (url, version) pairs in
// memory and in cache.txt under Engine.DataFolder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        public static string ServerFolder = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_DIR")) ? "./server" : Environment.GetEnvironmentVariable("GAME_SERVER_DIR");

        readonly string m_strPath;
        readonly float m_fStart = Time.realtimeSinceStartup;
        readonly int m_nStartFrame = Time.frameCount, m_nCacheVersion = -1;
        byte[] m_tBytes;
        AssetBundle m_Bundle;

        public string url { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            m_strPath = url.StartsWith("file://") ? url.Substring(7) : Path.Combine(ServerFolder, url.Substring(url.LastIndexOf('/') + 1));
            if (!File.Exists(m_strPath)) error = "404 Not Found";
        }

        WWW(string url, int version) : this(url) { m_nCacheVersion = version; }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }

        public float progress
        {
            get { return error != null ? 1f : Mathf.Clamp01(Math.Min((Time.realtimeSinceStartup - m_fStart) / 0.5f, (Time.frameCount - m_nStartFrame) / 5f)); }
        }

        public bool isDone
        {
            get
            {
                if (error != null || progress < 1f) return error != null;
                if (m_tBytes == null)
                {
                    m_tBytes = File.ReadAllBytes(m_strPath);
                    if (m_nCacheVersion >= 0) Caching.MarkCached(url, m_nCacheVersion);
                }
                return true;
            }
        }

        public byte[] bytes { get { return isDone && error == null ? m_tBytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return m_Bundle ?? (isDone && error == null ? m_Bundle = new AssetBundle(text) : null); } }

        public void Dispose() { }   // nothing is held open
    }

    public class AssetBundle : Object
    {
        readonly List<string> m_Names = new List<string>();

        internal AssetBundle(string text)
        {
            foreach (string l in text.Split('\n')) if (l.Trim().Length > 0) m_Names.Add(l.Trim());
        }

        public bool Contains(string name) { return m_Names.Contains(name); }
        // The asset is a plain named object; the bundle holds nothing more than the names.
        public Object Load(string name) { return Contains(name) ? new Object { name = name } : null; }
        public Object Load(string name, Type type) { Object o = Load(name); return o != null && type.IsInstanceOfType(o) ? o : null; }
        public Object mainAsset { get { return m_Names.Count > 0 ? Load(m_Names[0]) : null; } }
        public void Unload(bool unloadAllLoadedObjects) { m_Names.Clear(); }
    }

    public static class Caching
    {
        static HashSet<string> s_Cached;
        static string s_strFolder;

        static string CacheFile { get { return Path.Combine(Engine.DataFolder, "cache.txt"); } }

        // Read from the data folder when first used (again if the folder changed).
        static HashSet<string> Cached()
        {
            if (s_Cached == null || s_strFolder != Engine.DataFolder)
            {
                s_strFolder = Engine.DataFolder;
                s_Cached = File.Exists(CacheFile) ? new HashSet<string>(File.ReadAllLines(CacheFile)) : new HashSet<string>();
            }
            return s_Cached;
        }

        static void Save() { Directory.CreateDirectory(s_strFolder); File.WriteAllLines(CacheFile, Cached()); }

        public static bool IsVersionCached(string url, int version) { return Cached().Contains(url + "\t" + version); }
        internal static void MarkCached(string url, int version) { if (Cached().Add(url + "\t" + version)) Save(); }
        public static bool CleanCache() { Cached().Clear(); Save(); return true; }
    }
}
