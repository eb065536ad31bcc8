using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MediaManager;

namespace ObroZa.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)] 

  public partial class PlayRiosForAndroidPage : ContentPage
	{
		public PlayRiosForAndroidPage()
		{
			InitializeComponent ();
      NavigationPage.SetHasNavigationBar(this, false);
		}

    protected override void OnDisappearing()
    {
      if (CrossMediaManager.Current.IsPlaying())
      {
        CrossMediaManager.Current.Stop();
      }
      base.OnDisappearing();
    }
  }
}
