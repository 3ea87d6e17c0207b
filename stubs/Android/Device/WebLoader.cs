// Stand-in for the device's web engine (device runtime): WebView.LoadUrl fetches pages with
// HttpClient, keeps the cookies in CookieManager, follows redirects one at a time and tells the
// view's client about each URL (OnPageStarted, then OnPageFinished or OnReceivedError), stopping
// when the client calls StopLoading. The page's HTML is kept, so the host can fill in its form
// and submit it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Webkit;

namespace Android.StandIn
{
    public sealed class WebLoader : IDisposable
    {
        private readonly HttpClient http;
        private readonly ConditionalWeakTable<WebView, Page> pages = new ConditionalWeakTable<WebView, Page>();

        public WebLoader()
        {
            http = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = false, UseCookies = false })
            {
                Timeout = TimeSpan.FromSeconds(60)
            };
        }

        /// <summary>
        /// The page a web view shows: its URL, HTML and the form values the user typed.
        /// </summary>
        public sealed class Page
        {
            public int Load;
            public string Url;
            public string Html;
            public Form Form;
        }

        public sealed class Form
        {
            public string Action;
            public string Method;
            public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
            public HashSet<string> Passwords = new HashSet<string>();
            public HashSet<string> Hidden = new HashSet<string>();
        }

        public void Install()
        {
            WebView.Loader = (view, url) => Start(view, url, HttpMethod.Get, null);
        }

        public Page GetPage(WebView view)
        {
            Page page;
            return pages.TryGetValue(view, out page) ? page : null;
        }

        /// <summary>
        /// Sets the fields of the page's form ("name", "value"); names the form lacks throw.
        /// </summary>
        public void Fill(WebView view, IEnumerable<KeyValuePair<string, string>> values)
        {
            Form form = GetPage(view)?.Form;
            if (form == null)
            {
                throw new InvalidOperationException("The web view shows no form");
            }
            foreach (var value in values)
            {
                int index = form.Fields.FindIndex(f => f.Key == value.Key);
                if (index < 0)
                {
                    throw new InvalidOperationException("The form has no field " + value.Key + " (it has " + string.Join(", ", form.Fields.Select(f => f.Key)) + ")");
                }
                form.Fields[index] = new KeyValuePair<string, string>(value.Key, value.Value);
            }
        }

        /// <summary>
        /// Submits the page's form as a browser would: form-urlencoded to its action.
        /// </summary>
        public void Submit(WebView view)
        {
            Page page = GetPage(view);
            if (page?.Form == null)
            {
                throw new InvalidOperationException("The web view shows no form");
            }
            Form form = page.Form;
            string action = new Uri(new Uri(page.Url), string.IsNullOrEmpty(form.Action) ? page.Url : form.Action).ToString();
            if (string.Equals(form.Method, "post", StringComparison.OrdinalIgnoreCase))
            {
                Start(view, action, HttpMethod.Post, form.Fields.ToList());
            }
            else
            {
                string query = string.Join("&", form.Fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")));
                Start(view, action.Split('?')[0] + "?" + query, HttpMethod.Get, null);
            }
        }

        private void Start(WebView view, string url, HttpMethod method, List<KeyValuePair<string, string>> form)
        {
            Page page = pages.GetOrCreateValue(view);
            page.Load++;
            LoadAsync(view, page, page.Load, url, method, form);
        }

        /// <summary>
        /// Runs on the UI thread (LoadUrl is called there and the awaits come back to it).
        /// </summary>
        private async void LoadAsync(WebView view, Page page, int load, string url, HttpMethod method, List<KeyValuePair<string, string>> form)
        {
            WebViewClient client = view.WebViewClient ?? new WebViewClient();
            for (int redirects = 0; ; redirects++)
            {
                view.Url = url;
                client.OnPageStarted(view, url, null);
                if (view.IsLoadingStopped || page.Load != load)
                {
                    return;
                }
                if (url == "about:blank")
                {
                    page.Url = url;
                    page.Html = "";
                    page.Form = null;
                    client.OnPageFinished(view, url);
                    return;
                }
                if (redirects > 20)
                {
                    client.OnReceivedError(view, new Request(url, method.Method), new WebResourceError(ClientError.RedirectLoop, "Too many redirects"));
                    return;
                }
                HttpResponseMessage response;
                string html;
                try
                {
                    Uri uri = new Uri(url);
                    var request = new HttpRequestMessage(method, uri);
                    string cookies = CookieManager.Instance.Cookies.GetCookieHeader(uri);
                    if (!string.IsNullOrEmpty(cookies))
                    {
                        request.Headers.Add("Cookie", cookies);
                    }
                    if (form != null)
                    {
                        request.Content = new FormUrlEncodedContent(form);
                    }
                    response = await http.SendAsync(request);
                    IEnumerable<string> setCookies;
                    if (response.Headers.TryGetValues("Set-Cookie", out setCookies))
                    {
                        foreach (string setCookie in setCookies)
                        {
                            CookieManager.Instance.Cookies.SetCookies(uri, setCookie);
                        }
                    }
                    html = await response.Content.ReadAsStringAsync();
                }
                catch (Exception ex)
                {
                    if (page.Load == load && !view.IsLoadingStopped)
                    {
                        client.OnReceivedError(view, new Request(url, method.Method), new WebResourceError(ErrorCode(ex), ex.Message));
                    }
                    return;
                }
                if (view.IsLoadingStopped || page.Load != load)
                {
                    return;
                }
                int status = (int)response.StatusCode;
                if (status >= 300 && status < 400 && response.Headers.Location != null)
                {
                    url = new Uri(new Uri(url), response.Headers.Location).ToString();
                    // Every redirect becomes a GET without a body here, whereas a browser keeps
                    // the method and body for 307 and 308 responses.
                    method = HttpMethod.Get;
                    form = null;
                    continue;
                }
                page.Url = url;
                // Only the HTML is kept and no script is run, unlike a device's engine, so a form
                // or content that a page builds in JavaScript does not appear here.
                page.Html = html;
                page.Form = ParseForm(html);
                client.OnPageFinished(view, url);
                return;
            }
        }

        private static ClientError ErrorCode(Exception ex)
        {
            var socket = ex.InnerException as SocketException ?? ex as SocketException;
            if (socket != null)
            {
                return socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.TryAgain ? ClientError.HostLookup : ClientError.Connect;
            }
            if (ex is TaskCanceledException)
            {
                return ClientError.Timeout;
            }
            if (ex is UriFormatException || ex is InvalidOperationException)
            {
                return ClientError.BadUrl;
            }
            return ClientError.Connect;
        }

        #region "HTML"
        private static readonly Regex formPattern = new Regex(@"<form\b([^>]*)>(.*?)</form>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex fieldPattern = new Regex(@"<(input|textarea|select)\b([^>]*)>", RegexOptions.IgnoreCase);
        private static readonly Regex attributePattern = new Regex(@"([\w-]+)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);

        /// <summary>
        /// The first form of the page with its fields (inputs with a name, except buttons).
        /// </summary>
        private static Form ParseForm(string html)
        {
            // Only the first form in the HTML is taken, while a page on a device can hold and
            // submit several.
            Match match = formPattern.Match(html ?? "");
            if (!match.Success)
            {
                return null;
            }
            var attributes = Attributes(match.Groups[1].Value);
            var form = new Form
            {
                Action = Get(attributes, "action"),
                Method = Get(attributes, "method") ?? "get"
            };
            foreach (Match field in fieldPattern.Matches(match.Groups[2].Value))
            {
                var fieldAttributes = Attributes(field.Groups[2].Value);
                string name = Get(fieldAttributes, "name");
                string type = (Get(fieldAttributes, "type") ?? "text").ToLowerInvariant();
                if (name == null || type == "submit" || type == "button" || type == "reset")
                {
                    continue;
                }
                // Each named field takes only its value attribute, and every one is kept, unlike a
                // browser. A browser reads a textarea's text and a select's chosen option, submits
                // checkbox and radio inputs only when checked, and leaves disabled fields out.
                form.Fields.Add(new KeyValuePair<string, string>(name, Get(fieldAttributes, "value") ?? ""));
                if (type == "password")
                {
                    form.Passwords.Add(name);
                }
                else if (type == "hidden")
                {
                    form.Hidden.Add(name);
                }
            }
            return form;
        }

        private static Dictionary<string, string> Attributes(string text)
        {
            var attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in attributePattern.Matches(text))
            {
                string value = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Success ? match.Groups[3].Value : match.Groups[4].Value;
                attributes[match.Groups[1].Value] = WebUtility.HtmlDecode(value);
            }
            return attributes;
        }

        private static string Get(Dictionary<string, string> attributes, string name)
        {
            string value;
            return attributes.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// The page's text without its tags, for the screen.
        /// </summary>
        public static string Text(string html)
        {
            string text = Regex.Replace(html ?? "", @"<(script|style|title)\b.*?</\1>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, "<[^>]*>", " ");
            return Regex.Replace(WebUtility.HtmlDecode(text), @"\s+", " ").Trim();
        }
        #endregion

        public void Dispose()
        {
            WebView.Loader = null;
            http.Dispose();
        }

        private sealed class Request : Java.Lang.Object, IWebResourceRequest
        {
            public Request(string url, string method)
            {
                Url = Android.Net.Uri.Parse(url);
                Method = method;
            }

            public Android.Net.Uri Url { get; private set; }

            public bool IsForMainFrame
            {
                get { return true; }
            }

            public string Method { get; private set; }
        }
    }
}
