/*
 * Android counterpart of WelsatroWebModule that serves container files over EmbedIO. It reopens
 * the shared container under a lock when AppSettings.WelsatroInit is set, passing PasswordEntryID
 * as the second Open argument. The name check has no M3u8ClientId branch, so only the key id or
 * names ending in M3u8ClientSecret are accepted. File bodies are copied in 16 KB reads, and the
 * 200 status is assigned after the copy.
 */
using EmbedIO;
using ObroZa.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ObroZa.Providers
{
    public class WelsatroWebModuleForAndroid : WebModuleBase
    {
        /// <summary>
        /// Guarded by _containerLock and replaced only when the init flag is set.
        /// </summary>
        private IContainerService _container;
        private readonly object _containerLock = new object();

        private const char _otherDirectorySeparatorChar = ':';
        private static readonly bool _useCaseSensitiveFileNames;
        private static readonly bool _useUpperCaseFileNames;

        public WelsatroWebModuleForAndroid(
        string basePath = "/files/",
        string contentPath = null)
        :
        base(basePath)
        {
            ContentPath = contentPath;
            BasePath = basePath;
        }
        public string ContentPath { get; }
        public string BasePath { get; }
        public override bool IsFinalHandler => true;
        protected override Task OnRequestAsync(IHttpContext context)
        {
            byte[] buffer = null;

            // The lock keeps concurrent requests from reopening the container at the same time.
            lock (_containerLock)
            {
                if (AppSettings.WelsatroInit)
                {
                    _container?.Close(true);
                    _container = null;
                    if (_container == null)
                    {
                        _container = DependencyService.Get<IContainerService>();
                        // PasswordEntryID is read from the newly obtained service before Open is
                        // called.
                        _container.Open(AppSettings.Rios.FilePath, _container.PasswordEntryID, false);
                    }
                    // Later requests reuse this container until the flag is set again.
                    AppSettings.WelsatroInit = false;
                }
            }

            var fileName = context.Request.Url.AbsolutePath;
            // Drops the leading slash and decodes percent escapes, so "/a%20b.ts" becomes "a
            // b.ts".
            fileName = WebUtility.UrlDecode(fileName.Substring(1));

            // While KeyClientSecret is empty, the key id is accepted as it is.
            if (fileName == AppSettings.Rios.KeyClientId && AppSettings.Rios.KeyClientSecret == "")
            {
                AppSettings.Rios.KeyClientSecret = "";
            }
            else if (!fileName.EndsWith(AppSettings.Rios.M3u8ClientSecret))
            {
                throw HttpException.BadRequest();
            }


            fileName = ProcessFileName(fileName);

            // The check uses the name after ProcessFileName has normalized it.
            if (_container.FileExists(fileName))
            {
                try
                {
                    try
                    {
                        using var stream = _container.OpenFile(fileName, _container.PasswordEntryID, "");
                        context.Response.ContentType = Tools.ContentTypes.TryGetValue(System.IO.Path.GetExtension(fileName), out var contentType) ? contentType : Tools.StandardContentType;

                        context.Response.ContentLength64 = stream.Length;
                        // Chunked transfer is used only for files larger than the 16384-byte
                        // buffer.
                        context.Response.SendChunked = stream.Length > 16384;

                        buffer = new byte[16384];

                        while (true)
                        {
                            var read = stream.Read(buffer, 0, buffer.Length);
                            if (read <= 0) break;
                            context.Response.OutputStream.Write(buffer, 0, read);
                        }
                        stream.Close();
                    }
                    catch (Exception ex)
                    {
                        _ = ex.HResult;
                        throw;
                    }
                    // It is assigned after the body has been copied, inside the outer try, so a
                    // copy failure skips it and leads to a 500.
                    context.Response.StatusCode = (int)HttpStatusCode.OK;
                    context.Response.OutputStream.Flush();
                }
                catch (Exception exc)
                {
                    // Errors from opening or reading the file become a 500 carrying the exception
                    // message.
                    context.Response.StatusCode = 500;
                    context.Response.StatusDescription = exc.Message;
                }
            }
            else
            {
                context.Response.StatusCode = 404;
            }

            // The output stream is closed after the 200, 500 and 404 paths, but not after a thrown
            // 400.
            context.Response.OutputStream.Close();
            return Task.FromResult(true);
        }
        #region [Procesamiento Nombre Archivos]
        /// <summary>
        /// Processes the name of the file.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        private static string ProcessFileName(string source)
        {
            // A ':' at index 1 removes a two-character prefix, as in "D:x.ts" becoming "x.ts", and
            // a leading Tools.PathSeparatorStr is added when missing.
            var destination = source;

            if (destination.Length > 2 && destination[1] == ':')
                destination = destination.Remove(0, 2);

            if (!destination.StartsWith(Tools.PathSeparatorStr)) destination = Tools.PathSeparatorStr + destination;
            if (_useUpperCaseFileNames) destination = destination.ToUpper();
            if (_useCaseSensitiveFileNames) destination = destination.ToLower();
            return destination;
        }
        #endregion

    }
}
