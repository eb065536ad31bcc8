/*
 * Xamarin.Forms video page that tells its page model when the video view's media player changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LibVLCSharp.Shared;
using ObroZa.PageModels;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class VlcPlayRiosPage : ContentPage
	{
        public VlcPlayRiosPage ()
		{
			InitializeComponent ();
		}

    
    
        /// <summary>
        /// BindingContext must already be a VlcPlayRiosPageModel when this event fires, or the cast
        /// or call throws.
        /// </summary>
        private void VideoView_MediaPlayerChanged(object sender, MediaPlayerChangedEventArgs e)
        {
            ((VlcPlayRiosPageModel)BindingContext).OnVideoViewInitialized();
        }
	}
}
