/*
 * Serves the content named by the navigation data through an embedded EmbedIO web server on
 * localhost, and exposes that server's address as SourceUrl. The server is kept in a static field
 * shared by all instances, so each Init disposes the previous server before starting another on a
 * background task. UWP asks the device service for a free port, while other platforms use a fixed
 * one.
 */
using EmbedIO;
using FreshMvvm;
using ObroZa.Providers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class IndexPageModel : FreshBasePageModel
    {
        private static WebServer _indexServer;

        private string _sourceUrl;

        public string SourceUrl
        {
            get { return _sourceUrl; }
            set { _sourceUrl = value; }
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if(initData is null)
            {
                return;
            }
         

            var strUrl = Convert.ToString(initData);


            if(Device.RuntimePlatform == Device.UWP)
            {
                var serverPort = DependencyService.Get<Contracts.IDeviceService>().FreeTcpPort();
                _indexServer?.Dispose();

                // The server runs until it is disposed, and the using block also disposes it when
                // RunAsync ends.
                Task.Factory.StartNew(async () =>
                {
                    using (var server = _indexServer = new WebServer(HttpListenerMode.EmbedIO, $"http://localhost:{serverPort}"))
                    {
                        server.WithModule(new WelsatroIndexModule("/", strUrl));

                        await server.RunAsync();
                    }
                });

                // Set without waiting for the server task to start listening.
                SourceUrl = $"http://localhost:{serverPort}";
            }
            else
            {
                _indexServer?.Dispose();

                Task.Factory.StartNew(async () =>
                {
                    using (var server = _indexServer = new WebServer(HttpListenerMode.EmbedIO, "http://localhost:2341"))
                    {
                        server.WithModule(new WelsatroIndexModule("/", strUrl));

                        await server.RunAsync();
                    }
                });

                SourceUrl = "http://localhost:2341";
            }
        }
    }
}
