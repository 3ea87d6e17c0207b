// Stand-in for the app's web API, its sign-in server and its licence endpoint (stubs/Server):
// the start and the pieces every endpoint shares. One process serves both origins the app uses,
// http://localhost:5000 (sign-in, /connect/*) and http://localhost:5001 (API); the paths tell
// them apart. Answers are the app's own model classes written with Newtonsoft.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Melvovan.Shared;

namespace Melvovan.Server
{
    public class Program
    {
        public const string DefaultUrls = "http://localhost:5000;http://localhost:5001";

        /// <summary>
        /// `dotnet run --project stubs/Server [-- --urls "http://localhost:5000;http://localhost:5001"] [--data file.json]`
        /// </summary>
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Builds the server without starting it; tests call StartAsync on it. The urls come
        /// from --urls (default DefaultUrls), the data set from dataFile, else --data, else the
        /// data.json beside the program. The server's state is the ServerState service:
        /// app.Services.GetRequiredService&lt;ServerState&gt;().
        /// </summary>
        public static WebApplication Build(string[] args, string dataFile = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions() { Args = args ?? new string[0], ContentRootPath = AppContext.BaseDirectory });
            if (string.IsNullOrWhiteSpace(builder.Configuration["urls"]))
                builder.WebHost.UseUrls(DefaultUrls);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);

            dataFile = dataFile ?? builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json");
            builder.Services.AddSingleton(new ServerState(ServerData.Load(dataFile)));

            var app = builder.Build();
            app.Use(HandleErrors);
            app.Use(Authenticate);
            SignInEndpoints.Map(app);
            ApiEndpoints.Map(app);
            WorkflowEndpoints.Map(app);
            app.MapFallback(() => Http.Error(404, "There is no such endpoint."));
            return app;
        }

        #region Middleware

        private static async Task HandleErrors(HttpContext context, Func<Task> next)
        {
            try
            {
                await next();
            }
            catch (Exception ex) when (!context.Response.HasStarted)
            {
                context.Response.Clear();
                await Http.Error(500, ex.Message).ExecuteAsync(context);
            }
        }

        /// <summary>
        /// The API takes only the access tokens the sign-in part issued. Ping and the images are
        /// open: the app loads them before anyone signs in.
        /// </summary>
        private static async Task Authenticate(HttpContext context, Func<Task> next)
        {
            var path = context.Request.Path.Value ?? "";
            if (!Http.IsOpenPath(path))
            {
                var state = context.RequestServices.GetRequiredService<ServerState>();
                // In gateway (MCS) mode the token travels under the gateway's own header.
                var authorization = context.Request.Headers["oracle-mobile-external-Authorization"].ToString();
                if (string.IsNullOrWhiteSpace(authorization))
                    authorization = context.Request.Headers.Authorization.ToString();

                var caller = state.Authenticate(Http.BearerToken(authorization));
                if (caller == null)
                {
                    context.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
                    await Http.Error(401, "The access token is missing, unknown or expired. Sign in again.").ExecuteAsync(context);
                    return;
                }
                context.Items[Http.CallerKey] = caller;
            }
            await next();
        }

        #endregion
    }

    /// <summary>
    /// What the endpoints share: JSON answers and errors as the client reads them, the caller,
    /// the language, and parameters that come as query or header.
    /// </summary>
    public static class Http
    {
        public const string CallerKey = "Melvovan.Caller";

        /// <summary>
        /// A blank 1x1 PNG: the logo, the abstract image, the client logo and every avatar.
        /// </summary>
        public static readonly byte[] PlaceholderPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgqMwGAAFhAOVYwXYfAAAAAElFTkSuQmCC");

        private static readonly Regex avatarPath = new Regex("^/Employee/[^/]+/Avatar/?$", RegexOptions.IgnoreCase);

        public static bool IsOpenPath(string path)
        {
            return path.StartsWith("/connect/", StringComparison.OrdinalIgnoreCase) || path.StartsWith("/.well-known/", StringComparison.OrdinalIgnoreCase) ||
                path.StartsWith("/img/", StringComparison.OrdinalIgnoreCase) || avatarPath.IsMatch(path) ||
                string.Equals(path.TrimEnd('/'), "/Ping", StringComparison.OrdinalIgnoreCase) || string.Equals(path.TrimEnd('/'), "/Ping/CustomHijriDatesTable", StringComparison.OrdinalIgnoreCase);
        }

        public static string BearerToken(string authorization)
        {
            return authorization != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7).Trim() : null;
        }

        public static EmployeeRecord Caller(HttpContext context)
        {
            return (EmployeeRecord)context.Items[CallerKey];
        }

        public static bool IsArabic(HttpRequest request)
        {
            return request.Headers.AcceptLanguage.ToString().StartsWith("ar", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A parameter from the query, or else from a header of that name (the old client sends
        /// its "query" parameters as headers).
        /// </summary>
        public static string Param(HttpRequest request, string name)
        {
            if (request.Query.ContainsKey(name))
                return request.Query[name].ToString();
            return request.Headers.ContainsKey(name) ? request.Headers[name].ToString() : null;
        }

        public static int IntParam(HttpRequest request, string name, int defaultValue)
        {
            int value;
            return int.TryParse(Param(request, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static async Task<T> ReadBody<T>(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body))
            {
                var body = await reader.ReadToEndAsync();
                return JsonConvert.DeserializeObject<T>(body);
            }
        }

        public static IResult Json(object value, int statusCode = 200)
        {
            FillHijriDates(value);
            return Results.Content(JsonConvert.SerializeObject(value), "application/json", System.Text.Encoding.UTF8, statusCode);
        }

        /// <summary>
        /// An error as BaseHttpService reads it: the status, and JSON with ErrorMessage.
        /// </summary>
        public static IResult Error(int statusCode, string message)
        {
            return Results.Content(JsonConvert.SerializeObject(new { StatusCode = statusCode, ErrorCode = statusCode, ErrorMessage = message }), "application/json", System.Text.Encoding.UTF8, statusCode);
        }

        /// <summary>
        /// Fills every empty XHijri text of the models beside their date X, so data.json holds
        /// Gregorian dates only.
        /// </summary>
        public static void FillHijriDates(object value)
        {
            if (value == null || value is string)
                return;
            if (value is IEnumerable items)
            {
                foreach (var item in items)
                    FillHijriDates(item);
                return;
            }

            var type = value.GetType();
            if (type.Assembly != typeof(Melvovan.Models.HumanResources.Employee).Assembly)
                return;
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
            {
                if (property.PropertyType == typeof(string) && property.Name.EndsWith("Hijri", StringComparison.Ordinal) && property.CanWrite)
                {
                    var dateProperty = type.GetProperty(property.Name.Substring(0, property.Name.Length - 5));
                    var date = dateProperty?.GetValue(value) as DateTime?;
                    if (date.HasValue && date.Value != default(DateTime) && string.IsNullOrEmpty((string)property.GetValue(value)))
                        property.SetValue(value, date.Value.GetDateString("dd/MM/yyyy", true));
                }
                else if (!property.PropertyType.IsValueType && property.PropertyType != typeof(string) && property.CanRead)
                    FillHijriDates(property.GetValue(value));
            }
        }
    }
}
