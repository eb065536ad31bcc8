#pragma warning disable 1591

namespace ObroZa.Pages {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MainPage : global::Xamarin.Forms.ContentPage {
        
        public MainPage() {
            this.InitializeComponent();
            global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
