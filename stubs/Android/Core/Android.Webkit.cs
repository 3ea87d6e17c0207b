// Stand-in for Android.Webkit (Android host): the web view with its settings and client, the
// resource request and error passed to the client, the cookie manager and the MIME type map.
// The device sets WebView.Loader to fetch pages; without it a page load only reports its start
// and end to the client.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public enum ClientError
    {
        UnsafeResource = -16,
        TooManyRequests = -15,
        FileNotFound = -14,
        File = -13,
        BadUrl = -12,
        FailedSslHandshake = -11,
        UnsupportedScheme = -10,
        RedirectLoop = -9,
        Timeout = -8,
        Io = -7,
        Connect = -6,
        ProxyAuthentication = -5,
        Authentication = -4,
        UnsupportedAuthScheme = -3,
        HostLookup = -2,
        Unknown = -1
    }

    public interface IWebResourceRequest : Android.Runtime.IJavaObject
    {
        Android.Net.Uri Url { get; }

        bool IsForMainFrame { get; }

        string Method { get; }
    }

    public class WebResourceError : Java.Lang.Object
    {
        public WebResourceError(ClientError errorCode, string description)
        {
            ErrorCode = errorCode;
            Description = description;
        }

        public ClientError ErrorCode { get; private set; }

        public string Description { get; private set; }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool DomStorageEnabled { get; set; }

        public bool DatabaseEnabled { get; set; }

        public bool LoadsImagesAutomatically { get; set; } = true;

        public bool UseWideViewPort { get; set; }

        public bool LoadWithOverviewMode { get; set; }

        public bool BuiltInZoomControls { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
        }
    }

    /// <summary>
    /// Shows web pages. A load runs through Loader, which reports to the client; StopLoading
    /// ends the load in progress.
    /// </summary>
    public class WebView : ViewGroup
    {
        public WebView(Context context)
            : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>
        /// Device side: loads a URL into the view (the view, the URL). The loader calls the client
        /// and checks IsLoadingStopped after each step.
        /// </summary>
        public static Action<WebView, string> Loader { get; set; }

        public WebSettings Settings { get; } = new WebSettings();

        public WebViewClient WebViewClient { get; private set; }

        public string Url { get; set; }

        /// <summary>
        /// Device side: true once StopLoading ended the current load.
        /// </summary>
        public bool IsLoadingStopped { get; private set; }

        public void SetWebViewClient(WebViewClient client)
        {
            WebViewClient = client;
        }

        public void LoadUrl(string url)
        {
            IsLoadingStopped = false;
            Url = url;
            if (Loader != null)
            {
                Loader(this, url);
                return;
            }
            var client = WebViewClient ?? new WebViewClient();
            client.OnPageStarted(this, url, null);
            if (!IsLoadingStopped)
            {
                client.OnPageFinished(this, url);
            }
        }

        public void StopLoading()
        {
            IsLoadingStopped = true;
        }

        public void ClearCache(bool includeDiskFiles)
        {
        }
    }

    /// <summary>
    /// The web views' cookies, shared by every view.
    /// </summary>
    public sealed class CookieManager : Java.Lang.Object
    {
        private static readonly CookieManager instance = new CookieManager();

        private CookieManager()
        {
        }

        public static CookieManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Device side: the cookie store the page loader uses.
        /// </summary>
        public System.Net.CookieContainer Cookies { get; private set; } = new System.Net.CookieContainer();

        public void RemoveAllCookie()
        {
            Cookies = new System.Net.CookieContainer();
        }
    }

    public sealed class MimeTypeMap : Java.Lang.Object
    {
        private static readonly MimeTypeMap singleton = new MimeTypeMap();

        private static readonly Dictionary<string, string> extensions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "application/msword", "doc" },
            { "application/pdf", "pdf" },
            { "application/vnd.ms-excel", "xls" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "xlsx" },
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "docx" },
            { "application/zip", "zip" },
            { "image/bmp", "bmp" },
            { "image/gif", "gif" },
            { "image/jpeg", "jpg" },
            { "image/png", "png" },
            { "text/html", "html" },
            { "text/plain", "txt" }
        };

        private MimeTypeMap()
        {
        }

        public static MimeTypeMap Singleton
        {
            get { return singleton; }
        }

        /// <summary>
        /// The usual extension of a MIME type, without the dot; null when unknown.
        /// </summary>
        public string GetExtensionFromMimeType(string mimeType)
        {
            string extension;
            return mimeType != null && extensions.TryGetValue(mimeType, out extension) ? extension : null;
        }
    }
}
