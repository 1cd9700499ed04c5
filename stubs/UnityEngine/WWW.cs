// Stand-in for UnityEngine.WWW: done at once; file:// URLs are read from disk, anything else fails (no network here).
using System;
using System.Collections;
using System.IO;

namespace UnityEngine
{
    // Yielded from a coroutine it runs as a nested IEnumerator that is already finished, so the coroutine goes on at once.
    public class WWW : IEnumerator
    {
        public WWW(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
            {
                string path = uri.LocalPath;
                if (File.Exists(path))
                {
                    bytes = File.ReadAllBytes(path);
                }
                else
                {
                    error = "Couldn't open file " + path;
                }
            }
            else
            {
                error = "no network here";
            }
        }

        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public object Current => null;

        // A new texture each time, sized from the PNG header.
        public Texture2D texture
        {
            get
            {
                if (bytes == null)
                {
                    return null;
                }
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public bool MoveNext() => false;

        public void Reset()
        {
        }
    }
}
