/*
 * Hosts a hybrid web view whose script side reports a chosen file name. The page joins that name
 * to the configured index folder and pushes the loading page model with the full path. The
 * callback is registered each time the page appears.
 */
using Newtonsoft.Json;
using ObroZa.CustomRenderers;
using ObroZa.PageModels;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrowserPage : ContentPage
    {
        HybridWebView hybridWebView;

        public BrowserPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            hybridWebView.RegisterAction(OnFileSelected);
        }

        private async void OnFileSelected(string data)
        {
            string fileName;
            // On UWP the payload arrives JSON-encoded, so it is deserialized to a plain string;
            // other platforms pass the name unchanged.
            if (Device.RuntimePlatform == Device.UWP)
                fileName = JsonConvert.DeserializeObject<string>(data);
            else
                fileName = data;

            var pageModel = (BrowserPageModel)BindingContext;
            string path = Path.Combine(AppSettings.WelsatroIndexFilePath, fileName);
            await pageModel.CoreMethods.PushPageModel<LoadingPageModel>(path, false, true);
        }
  }
}
