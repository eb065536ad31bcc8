/*
 * Code-behind for the loading page, which only loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)] 
	public partial class LoadingPage : ContentPage
	{
		public LoadingPage()
		{
			InitializeComponent ();
		}
	}
}
