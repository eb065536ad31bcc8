// Stand-in for EmbedIO (web server): a WebServer over System.Net.HttpListener that hands each
// request to the first module whose base route holds its path; web api modules call the
// controller method whose [Route] matches; an HttpException answers with its status. Each request
// is logged to standard output with its status, as EmbedIO's console logger does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EmbedIO.Routing;
using EmbedIO.WebApi;

namespace EmbedIO
{
    public enum HttpListenerMode { EmbedIO, Microsoft }

    public enum HttpVerbs { Any, Delete, Get, Head, Options, Patch, Post, Put }

    public interface IHttpContext
    {
        HttpListenerRequest Request { get; }
        HttpListenerResponse Response { get; }
    }

    public interface IWebModule
    {
        string BaseRoute { get; }
        Task HandleRequestAsync(IHttpContext context);
    }

    public class HttpException : Exception
    {
        public HttpException(int statusCode) : base($"HTTP {statusCode}") => StatusCode = statusCode;

        public int StatusCode { get; }

        public static HttpException BadRequest() => new HttpException(400);

        public static HttpException NotFound() => new HttpException(404);
    }

    public abstract class WebModuleBase : IWebModule
    {
        protected WebModuleBase(string baseRoute) => BaseRoute = baseRoute;

        public string BaseRoute { get; }

        public abstract bool IsFinalHandler { get; }

        public Task HandleRequestAsync(IHttpContext context) => OnRequestAsync(context);

        protected abstract Task OnRequestAsync(IHttpContext context);
    }

    public class WebServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<IWebModule> _modules = new List<IWebModule>();

        /// <summary>
        /// The mode argument is ignored, and this stub always runs on System.Net.HttpListener,
        /// whereas EmbedIO's HttpListenerMode.EmbedIO selects EmbedIO's own listener.
        /// </summary>
        public WebServer(HttpListenerMode mode, string urlPrefix)
        {
            _listener.Prefixes.Add(urlPrefix.EndsWith("/") ? urlPrefix : urlPrefix + "/");
        }

        public WebServer WithModule(IWebModule module)
        {
            _modules.Add(module);
            return this;
        }

        public async Task RunAsync(CancellationToken cancellationToken = default)
        {
            _listener.Start();
            using (cancellationToken.Register(_listener.Stop))
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); }
                    catch (Exception) when (!_listener.IsListening) { return; }
                    _ = Task.Run(() => HandleAsync(new HttpContext(context)));
                }
            }
        }

        private async Task HandleAsync(HttpContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var module = _modules.FirstOrDefault(m => IsUnder(path, m.BaseRoute));
            try
            {
                if (module == null) throw HttpException.NotFound();
                await module.HandleRequestAsync(context);
            }
            catch (HttpException e)
            {
                TrySetStatus(context, e.StatusCode);
            }
            catch (Exception)
            {
                TrySetStatus(context, 500);
            }
            Console.WriteLine($"[server] {context.Request.HttpMethod} {path} {context.Response.StatusCode}");
            try { context.Response.Close(); } catch (Exception) { }
        }

        private static void TrySetStatus(HttpContext context, int statusCode)
        {
            try { context.Response.StatusCode = statusCode; } catch (Exception) { }
        }

        internal static bool IsUnder(string path, string baseRoute)
        {
            var route = baseRoute.TrimEnd('/');
            return route.Length == 0 || path == route || path.StartsWith(route + "/");
        }

        public void Dispose() => _listener.Close();

        private class HttpContext : IHttpContext
        {
            public HttpContext(HttpListenerContext context)
            {
                Request = context.Request;
                Response = context.Response;
            }

            public HttpListenerRequest Request { get; }

            public HttpListenerResponse Response { get; }
        }
    }

    public static class WebServerExtensions
    {
        public static WebServer WithWebApi(this WebServer server, string baseRoute, Action<WebApiModule> configure)
        {
            var module = new WebApiModule(baseRoute);
            configure(module);
            return server.WithModule(module);
        }

        public static TextWriter OpenResponseText(this IHttpContext context) =>
            new StreamWriter(context.Response.OutputStream, new UTF8Encoding(false));
    }
}

namespace EmbedIO.Routing
{
    [AttributeUsage(AttributeTargets.Method)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(HttpVerbs verb, string route)
        {
            Verb = verb;
            Route = route;
        }

        public HttpVerbs Verb { get; }

        public string Route { get; }
    }
}

namespace EmbedIO.WebApi
{
    public abstract class WebApiController
    {
        public IHttpContext HttpContext { get; internal set; }

        public HttpListenerRequest Request => HttpContext.Request;

        public HttpListenerResponse Response => HttpContext.Response;
    }

    public class WebApiModule : WebModuleBase
    {
        private readonly List<Func<WebApiController>> _factories = new List<Func<WebApiController>>();

        public WebApiModule(string baseRoute) : base(baseRoute)
        {
        }

        public override bool IsFinalHandler => true;

        public WebApiModule WithController<TController>(Func<TController> factory)
            where TController : WebApiController
        {
            _factories.Add(factory);
            return this;
        }

        protected override async Task OnRequestAsync(IHttpContext context)
        {
            var path = context.Request.Url.AbsolutePath.Substring(BaseRoute.TrimEnd('/').Length);
            foreach (var factory in _factories)
            {
                var controller = factory();
                // Only a whole literal path matches, and the method is invoked with no arguments.
                // EmbedIO also matches parameterized routes such as "/{id}" and passes their
                // values to the method.
                var method = controller.GetType().GetMethods().FirstOrDefault(m =>
                    m.GetCustomAttribute<RouteAttribute>() is RouteAttribute route && route.Route == path &&
                    (route.Verb == HttpVerbs.Any || route.Verb.ToString().ToUpperInvariant() == context.Request.HttpMethod));
                if (method == null) continue;
                controller.HttpContext = context;
                await (Task)method.Invoke(controller, null);
                return;
            }
            throw HttpException.NotFound();
        }
    }
}
