/*
 * About one second after the view appears, takes the URL in AppSettings.Play and, when running on
 * Android, plays it as a Dash media item through CrossMediaManager.
 */
using System;
using System.Threading.Tasks;
using FreshMvvm;
using MediaManager;
using MediaManager.Library;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class PlayRiosForAndroidPageModel : FreshBasePageModel
    {
        private string _sourceUrl;
        private bool _isAppearing;

        public string SourceUrl
        {
            get
            {
                return _sourceUrl;
            }
            set
            {
                _sourceUrl = value;
            }
        }
        public PlayRiosForAndroidPageModel()
        {
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // The flag is set here and cleared in ViewIsDisappearing, so playback is skipped if
            // the page was left during the one-second wait, and starts again on every
            // reappearance.
            _isAppearing = true;
            await Task.Delay(1000);
            if (!_isAppearing)
                return;

            SourceUrl = AppSettings.Play;

            if (Device.RuntimePlatform == Device.Android)
            {
                var item = new MediaItem(SourceUrl);

                item.MediaType = MediaType.Dash;

                await CrossMediaManager.Current.Play(item);
            }
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            _isAppearing = false;
        }
    }
}
