/*
 * Code-behind for the index page, which hides its navigation bar after loading its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)] 
	public partial class IndexPage : ContentPage
	{
		public IndexPage()
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);
		}
	}
}
