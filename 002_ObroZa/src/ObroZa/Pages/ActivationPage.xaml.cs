/*
 * Code-behind for a page compiled from XAML; the constructor loads the markup and hides the
 * navigation bar when the page sits in a NavigationPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivationPage : ContentPage
    {
        public ActivationPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
