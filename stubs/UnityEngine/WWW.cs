// Stand-in for Unity's WWW and WWWForm: GET, or POST of a form, done at once. When the setting
// WWW_SERVER (a base URL) is set, each request goes there with its path and query.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private byte[] bytes = new byte[0];

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            if (!string.IsNullOrEmpty(server))
            {
                url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
            }
            try
            {
                HttpResponseMessage response = form == null
                    ? client.GetAsync(url).GetAwaiter().GetResult()
                    : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string error { get; private set; }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>The PNG's width and height, or 8x8 when the body is no PNG.</summary>
        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
            }
        }

        /// <summary>Replaces the texture's image with the downloaded one, its size included.</summary>
        public void LoadImageIntoTexture(Texture2D tex)
        {
            Texture2D image = texture;
            tex.width = image.width;
            tex.height = image.height;
        }

        private int BigEndian(int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }
}
