// Stand-in for the browser engine behind System.Windows.Forms.WebBrowser, which Mono does not
// have. Compiled into TVKING_CS in place of Mono's WebBrowser when the build is not on Windows,
// with only what Form1 uses: Navigate fetches the address with WebClient (which follows the
// http_proxy setting) and keeps the bytes as the loaded document. It renders nothing.
using System.IO;
using System.Net;
using System.Net.Mime;

namespace System.Windows.Forms
{
    public class WebBrowser : Control
    {
        /// <summary>The loaded document's encoding, as the page's charset names it.</summary>
        public class HtmlDocument
        {
            public string Encoding;
        }

        private byte[] bytDocument = new byte[0];

        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        public HtmlDocument Document { get; private set; } = new HtmlDocument();

        public Stream DocumentStream
        {
            get { return new MemoryStream(bytDocument); }
        }

        public bool IsBusy
        {
            get { return false; }
        }

        public WebBrowserReadyState ReadyState { get; private set; } = WebBrowserReadyState.Uninitialized;

        /// <summary>
        /// Loads the address. As in a browser, a failed request still completes: the error
        /// response's body, or the error's message, becomes the document.
        /// </summary>
        public void Navigate(string urlString)
        {
            string strContentType = null;
            using (WebClient client = new WebClient())
            {
                try
                {
                    bytDocument = client.DownloadData(urlString);
                    strContentType = client.ResponseHeaders[HttpResponseHeader.ContentType];
                }
                catch (WebException ex)
                {
                    if (ex.Response != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        ex.Response.GetResponseStream().CopyTo(ms);
                        bytDocument = ms.ToArray();
                        strContentType = ex.Response.ContentType;
                    }
                    else
                    {
                        bytDocument = System.Text.Encoding.UTF8.GetBytes(ex.Message);
                    }
                }
            }
            string strCharset = string.IsNullOrEmpty(strContentType) ? null : new ContentType(strContentType).CharSet;
            Document = new HtmlDocument { Encoding = strCharset ?? "utf-8" };
            ReadyState = WebBrowserReadyState.Complete;
            DocumentCompleted?.Invoke(this, new WebBrowserDocumentCompletedEventArgs(new Uri(urlString)));
        }
    }
}
