/*
 * Displays a page built from its compiled XAML, with the navigation bar hidden.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DualDisplayDetectedPage : ContentPage
    {
        public DualDisplayDetectedPage()
        {
            InitializeComponent();
            
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
