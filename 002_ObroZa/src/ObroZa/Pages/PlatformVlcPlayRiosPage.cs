using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
  public class PlatformVlcPlayRiosPage : ContentPage
  {
    public PlatformVlcPlayRiosPage() : base()
    {
    }
  }
}
