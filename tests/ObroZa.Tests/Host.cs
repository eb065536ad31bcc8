/*
 * Starts the app for a chosen platform and waits until its local server answers. It also offers
 * helpers that read the navigation page and push or pop page models synchronously.
 */
using System;
using System.Net;
using System.Net.Http;
using FreshMvvm;
using ObroZa.WPF;
using Xamarin.Forms;

namespace ObroZa.Tests
{
    /// <summary>
    /// The program started by its own setup; another platform's head is the same App on that platform.
    /// </summary>
    public static class Host
    {
        public static readonly HttpClient Http = new HttpClient();

        public static App Start(string platform = Device.WPF)
        {
            var app = Program.Start();
            // For any platform other than WPF, Forms is initialised for that platform and a new
            // App replaces the one Program.Start made.
            if (platform != Device.WPF)
            {
                Forms.Init(platform);
                app = new App();
                Forms.LoadApplication(app);
            }
            // Each platform's local server listens at its own address. The wait below ends once
            // api/key answers with 200.
            var server = platform == Device.iOS ? AppSettings.LocalUrl : platform == Device.Android ? "http://localhost:8080/" : "http://localhost:8081/";
            Screen.Until(() => Answers(server + "api/key"));
            // Clearing the log after start leaves only output produced during the test itself.
            Screen.Clear();
            return app;
        }

        public static bool Answers(string url)
        {
            // Calling .Result wraps a failed request in an AggregateException, which counts here
            // as not answering.
            try { return Http.GetAsync(url).Result.StatusCode == HttpStatusCode.OK; }
            catch (AggregateException) { return false; }
        }

        public static NavigationPage Navigation(App app) => (NavigationPage)app.MainPage;

        public static TModel Push<TModel>(App app, object data = null) where TModel : FreshBasePageModel
        {
            ((FreshBasePageModel)Navigation(app).CurrentPage.BindingContext).CoreMethods.PushPageModel<TModel>(data).Wait();
            // The push completes before Wait returns, so the new top page's BindingContext is the
            // model that was pushed.
            return (TModel)Navigation(app).CurrentPage.BindingContext;
        }

        public static void Pop(App app) => Navigation(app).PopAsync().Wait();
    }
}
