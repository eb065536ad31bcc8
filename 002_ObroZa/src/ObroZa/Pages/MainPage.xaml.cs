/*
 * Xamarin.Forms page whose constructor loads its compiled XAML, then hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
            // Takes effect only when a NavigationPage hosts this page.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
