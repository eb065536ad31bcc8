/*
 * Code-behind for a XAML page that loads its markup and hides the navigation bar.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RunningOnVmPage : ContentPage
    {
        public RunningOnVmPage()
        {
            InitializeComponent();
            // Takes effect only when a NavigationPage hosts this page; it then shows no bar or
            // back button.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
