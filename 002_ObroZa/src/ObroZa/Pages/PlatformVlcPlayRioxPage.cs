using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
  public class PlatformVlcPlayRioxPage : ContentPage
  {
    public PlatformVlcPlayRioxPage() : base()
    {
    }
  }
}
