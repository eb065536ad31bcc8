using System;
using System.Threading;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.PageModels;
using Xamarin.Forms;

namespace ObroZa.WPF
{
    /// <summary>
    /// The desktop head: starts the platform, registers its services and shows the shared App.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = Start();
            if (args.Length > 0)
                OpenFile(app, args[0]).Wait();
            Forms.Run(Console.In);
            Thread.Sleep(Timeout.Infinite);
        }

        public static App Start()
        {
            Forms.Init(Device.WPF);
            DependencyService.Register<IDeviceService, DeviceService>();
            DependencyService.Register<IContainerService, ContainerService>();
            DependencyService.Register<IFilePickerService, FilePickerService>();

            var app = new App();
            Forms.LoadApplication(app);
            return app;
        }

        /// <summary>
        /// Opens a file the way a file association does: the loading page with the file's path.
        /// </summary>
        public static Task OpenFile(App app, string filePath)
        {
            var pageModel = (FreshBasePageModel)((NavigationPage)app.MainPage).CurrentPage.BindingContext;
            return pageModel.CoreMethods.PushPageModel<LoadingPageModel>(filePath);
        }
    }
}
