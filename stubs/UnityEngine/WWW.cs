// Stand-in for UnityEngine.WWW: done at once; file:// URLs are read from disk, anything else fails (no network here).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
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

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone => true;
        public float progress => 1f;
        public override bool keepWaiting => false;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);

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

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (bytes != null && tex is object)
            {
                tex.LoadImage(bytes);
            }
        }

        public void Dispose()
        {
        }
    }
}
