/*
 * Code-behind for a XAML page whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MediaManager;
using MediaManager.Forms;
using Xamarin.Essentials;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayRioxPage : ContentPage
    {
        public PlayRioxPage()
        {
            // Builds the controls declared in the page's XAML; named elements stay null until it
            // runs.
            InitializeComponent();
        }
    }
}
