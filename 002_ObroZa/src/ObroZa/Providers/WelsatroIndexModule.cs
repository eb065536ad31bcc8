using System.IO;
using System.Net;
using System.Threading.Tasks;
using EmbedIO;
using ObroZa.Contracts;
using Xamarin.Forms;

namespace ObroZa.Providers
{
    /// <summary>
    /// Serves files from an index container, opened on the first request and kept for the module's
    /// lifetime.
    /// </summary>
    public class WelsatroIndexModule : WebModuleBase
    {
        private IContainerService _container;
        private readonly object _containerLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="WelsatroIndexModule"/> class.
        /// </summary>
        /// <param name="basePath">The base URL path for the module.</param>
        /// <param name="contentPath">The index container's path.</param>
        public WelsatroIndexModule(string basePath, string contentPath)
            :
            base(basePath)
        {
            ContentPath = contentPath;
        }

        /// <summary>
        /// Gets the index container's path.
        /// </summary>
        public string ContentPath { get; }

        public override bool IsFinalHandler => true;

        /// <summary>
        /// Serves the container's file named by the request path; the root serves the index file.
        /// </summary>
        protected override Task OnRequestAsync(IHttpContext context)
        {
            // The lock makes concurrent first requests open only one container.
            lock (_containerLock)
            {
                if (_container == null)
                {
                    // NewInstance keeps this container apart from the global service the players
                    // use.
                    _container = DependencyService.Get<IContainerService>(DependencyFetchTarget.NewInstance);
                    _container.Open(ContentPath, _container.PasswordEntryID, true);
                }
            }

            // Drops the leading slash and URL-decodes; "/a%20b.html" becomes "a b.html".
            var fileName = WebUtility.UrlDecode(context.Request.Url.AbsolutePath.Substring(1));
            if (fileName.Length == 0)
                fileName = _container.filename;
            // Container names start with the separator, which is prepended when absent.
            if (!fileName.StartsWith(Tools.PathSeparatorStr)) fileName = Tools.PathSeparatorStr + fileName;

            if (_container.FileExists(fileName))
            {
                using (var stream = _container.OpenFile(fileName, _container.PasswordEntryID, ""))
                {
                    context.Response.ContentType = Tools.ContentTypes.TryGetValue(Path.GetExtension(fileName), out var contentType) ? contentType : Tools.StandardContentType;
                    context.Response.ContentLength64 = stream.Length;
                    context.Response.StatusCode = (int)HttpStatusCode.OK;
                    stream.CopyTo(context.Response.OutputStream);
                }
            }
            else
            {
                context.Response.StatusCode = 404;
            }

            // Closing the output ends the response for both the file case and the 404 case.
            context.Response.OutputStream.Close();
            return Task.FromResult(true);
        }
    }
}
