using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
  public class PlatformPlayRioxPage : ContentPage
  {
    public PlatformPlayRioxPage() : base()
    {
    }
  }
}
