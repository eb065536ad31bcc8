/*
 * Code-behind for a XAML page; the constructor just builds its declared controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductExpiredPage : ContentPage
    {
        public ProductExpiredPage()
        {
            InitializeComponent();
        }
    }
}
