using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
  public class PlatformPlayPdfPage : ContentPage
  {
    public PlatformPlayPdfPage() : base()
    {
    }
  }
}
