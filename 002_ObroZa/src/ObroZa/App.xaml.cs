/*
 * Builds the application at startup: it registers navigation, settings and cache services with the
 * FreshMvvm container, then starts a local EmbedIO web server chosen by platform, and finally
 * shows the main page inside a navigation stack. Each server exposes PlayController under /api and
 * an audio module under /audio. The server runs on a background task that the constructor does not
 * await, so the page appears without waiting for the server.
 */
using System;
using System.Threading.Tasks;
using EmbedIO;
using EmbedIO.WebApi;
using ObroZa.Contracts;
using ObroZa.Controllers;
using ObroZa.Helpers.Navigation;
using ObroZa.PageModels;
using ObroZa.Providers;
using ObroZa.Services.Cache;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using FreshMvvm;
using Xamarin.Forms;

namespace ObroZa
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // The navigation service is registered as one existing instance, while settings and
            // cache are registered by type for the container to create.
            FreshIOC.Container.Register<INavigationService>(NavigationHelper.Instance);
            FreshIOC.Container.Register<ISettingsService, SettingsService>();
            FreshIOC.Container.Register<ICacheService, CacheService>();

            string platform = Device.RuntimePlatform;
            switch(platform)
            {
                case Device.iOS:
                    // iOS asks the platform service for a free TCP port and stores it, so the URL
                    // built here is the one the server listens on.
                    int port = DependencyService.Get<IDeviceService>(DependencyFetchTarget.GlobalInstance).FreeTcpPort();
                    AppSettings.LocalPort = port;
                    AppSettings.LocalUrl = $"http://127.0.0.1:{port}/";
                    Task.Factory.StartNew(async () =>
                    {
                        using (var webServer = new WebServer(HttpListenerMode.EmbedIO, AppSettings.LocalUrl))
                        {
                            _ = webServer.WithWebApi("/api", m => m.WithController(() => new PlayController()));
                            _ = webServer.WithModule(new WelsatroWebModule("/audio", null));
                            await webServer.RunAsync();
                        }
                    });
                    break;

                case Device.Android:
                    // Android binds a fixed localhost port 8080 and uses a separate audio module.
                    Task.Factory.StartNew(async () =>
                    {
                        using (var webServer = new WebServer(HttpListenerMode.EmbedIO, "http://localhost:8080/"))
                        {
                            _ = webServer.WithWebApi("/api", m => m.WithController(() => new PlayController()));
                            _ = webServer.WithModule(new WelsatroWebModuleForAndroid("/audio", null));
                            await webServer.RunAsync();
                        }
                    });
                    break;

                // Other platforms use AppSettings.LocalUrl as it stands, since this branch does
                // not assign it.
                default:
                    Task.Factory.StartNew(async () =>
                    {
                        using (var webServer = new WebServer(HttpListenerMode.EmbedIO, AppSettings.LocalUrl))
                        {
                            _ = webServer.WithWebApi("/api", m => m.WithController(() => new PlayController()));
                            _ = webServer.WithModule(new WelsatroWebModule("/audio", null));
                            await webServer.RunAsync();
                        }
                    });
                    break;

            }

            // The page model is resolved only after the services above are registered.
            var page = FreshPageModelResolver.ResolvePageModel<MainPageModel>();
            var navigationContainer = new FreshNavigationContainer(page);
            MainPage = navigationContainer;
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
