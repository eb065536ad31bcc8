/*
 * Xamarin.Forms page whose controls are built from XAML compiled ahead of time; its handler for
 * media player changes on the video view has an empty body.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LibVLCSharp.Shared;
using ObroZa.PageModels;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class VlcMediaElementPlayRiosPage : ContentPage
	{
        public VlcMediaElementPlayRiosPage ()
		{
			InitializeComponent ();
		}

    
    
        private void VideoView_MediaPlayerChanged(object sender, MediaPlayerChangedEventArgs e)
        {
        }
	}
}
