/*
 * Xamarin.Forms page that only builds the controls declared in its compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VlcMediaElementPlayRioxPage : Xamarin.Forms.ContentPage
    {
        public VlcMediaElementPlayRioxPage()
        {
            InitializeComponent();
        }
    }
}
