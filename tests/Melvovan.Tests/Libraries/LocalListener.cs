/*
 * Serves HTTP on loopback for tests. The constructor picks a free port, starts an HttpListener on
 * that origin, and runs a background loop that hands each request to the handler on its own task.
 * RespondAsync and ReadBody are helpers for handlers to write an answer and read a request body.
 * Dispose closes the listener, which ends the loop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Melvovan.Tests.Libraries
{
    /// <summary>
    /// A small HTTP listener on 127.0.0.1 and a free port; every request is passed to the handler,
    /// which writes the answer.
    /// </summary>
    internal sealed class LocalListener : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<HttpListenerContext, Task> handler;

        public LocalListener(Func<HttpListenerContext, Task> handler)
        {
            this.handler = handler;
            // The origin ends in "/" because HttpListener prefixes must end with a slash; tests
            // add their paths straight after it.
            Origin = "http://127.0.0.1:" + GetFreePort() + "/";
            listener.Prefixes.Add(Origin);
            listener.Start();
            // The loop is started and not awaited; it runs until the listener is closed.
            _ = Task.Run(AcceptLoop);
        }

        public string Origin { get; }

        /// <summary>
        /// A port that nothing listens on once this returns.
        /// </summary>
        public static int GetFreePort()
        {
            // Port 0 lets the system choose a free port, and stopping the probe releases that port
            // again.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public static async Task RespondAsync(HttpListenerContext context, int statusCode, string body, string contentType = "application/json")
        {
            context.Response.StatusCode = statusCode;
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
            // A null body is treated as empty, and the content type is set only when there are
            // bytes, so an empty answer carries no content type.
            if (bytes.Length > 0)
            {
                context.Response.ContentType = contentType;
            }
            // The length is set before the body is written, and Close completes the response.
            context.Response.ContentLength64 = bytes.Length;
            await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public static string ReadBody(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private async Task AcceptLoop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContextAsync throws once the listener is closed, and the catch turns that
                    // into the end of the loop.
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }
                // Each request runs on its own task, so a handler that waits, as in the timeout
                // test, does not hold up the next accept.
                _ = Task.Run(() => handler(context));
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
