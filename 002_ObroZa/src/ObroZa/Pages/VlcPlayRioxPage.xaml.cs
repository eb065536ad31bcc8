/*
 * Page whose VLC video view, when its media player changes, tells the bound page model that the
 * view is initialized.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LibVLCSharp.Shared;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VlcPlayRioxPage : ContentPage
	{
		public VlcPlayRioxPage ()
		{
			InitializeComponent();
		}

        /// <summary>
        /// BindingContext must already be that page model; otherwise the as-cast yields null and
        /// the call throws.
        /// </summary>
        void VideoView_MediaPlayerChanged(object sender, MediaPlayerChangedEventArgs e)
        {
            (this.BindingContext as PageModels.VlcPlayRioxPageModel).OnVideoViewInitialized();
        }
    }
}
