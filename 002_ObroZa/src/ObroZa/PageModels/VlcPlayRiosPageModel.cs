using System.ComponentModel;
using FreshMvvm;
using LibVLCSharp.Shared;
using LibVLCSharp.Shared.Structures;
using ObroZa.PageModels;
using Xamarin.Essentials;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace ObroZa.PageModels
{
    /// <summary>
    /// Page model representing a VLC player for RIOs
    /// </summary>
    public class VlcPlayRiosPageModel : FreshBasePageModel, INotifyPropertyChanged
    {
        public string SourceUrl { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public VlcPlayRiosPageModel()
        {
            SourceUrl = $"http://127.0.0.1:{AppSettings.LocalPort}{AppSettings.RiosMontadosFilePath}";

            PlayerInitialization();
        }


        #region Private Variables And Properties


        LibVLC _libVLC;

        /// <summary>
        /// Obtains or sets the MediaPlayer actually in use
        /// </summary>
        public MediaPlayer MediaPlayer
        {
            get => _mediaPlayer;
            private set => SetProperty(nameof(MediaPlayer), ref _mediaPlayer, value);
        }

        MediaPlayer _mediaPlayer;

        /// <summary>
        /// Flag indicating that the view is appearing
        /// </summary>
        bool _hasFiredAppearingMessage;

        /// <summary>
        /// Flag indicating that the VLCVideoView has been initialized
        /// </summary>
        bool _isVideoViewInitialized;

        #endregion

        #region Messenger Subscribers

        /// <summary>
        /// Assigns the value to the backing field and raises <see cref="PropertyChanged"/> when it changes
        /// </summary>
        /// <typeparam name="T">Generic type parameters</typeparam>
        /// <param name="propertyName">Name of the property that has changed</param>
        /// <param name="backingField">Hods the property value set by the caller</param>
        /// <param name="value">Value to be assigned to the property</param>
        void SetProperty<T>(string propertyName, ref T backingField, T value)

        {
            // Nothing is raised when both values are null or Equals reports them equal. Assigning
            // an equal player object therefore sends no notification.
            if (backingField != null && value != null && backingField.Equals(value) || backingField == null && value == null)
                return;

            backingField = value;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Called when the view is displayed
        /// </summary>
        protected override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            _hasFiredAppearingMessage = true;

            // ViewIsDisappearing disposes the player, so a zero native handle means the page is
            // showing again and needs a new LibVLC and player before Play.
            if (MediaPlayer.NativeReference == System.IntPtr.Zero) PlayerInitialization();

            InitializeVLCView();
        }

        /// <summary>
        /// Releases the player when the view is removed
        /// </summary>
        protected override void ViewIsDisappearing(object sender, System.EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);

            // The player is released before the LibVLC instance that created it.
            MediaPlayer.Dispose();

            _libVLC.Dispose();
        }

        #endregion        

        /// <summary>
        /// Called when the VideView is initialized by the view layer
        /// </summary>
        public void OnVideoViewInitialized()
        {
            _isVideoViewInitialized = true;

            InitializeVLCView();

        }

        /// <summary>
        /// Starts playback once the view is appearing and the video view is initialized
        /// </summary>
        void InitializeVLCView()
        {
            // Appearing and video view initialization can arrive in either order. Whichever comes
            // second starts playback.
            if (_hasFiredAppearingMessage && _isVideoViewInitialized) MediaPlayer.Play();
        }

        /// <summary>
        /// Creates the LibVLC instance and the media player
        /// </summary>

        void PlayerInitialization()
        {
            // Must run before the first LibVLC is constructed.
            Core.Initialize();

            _libVLC = new LibVLC(true);

            // The player keeps its own reference once Media is set, so this local is disposed when
            // the method returns.
            using var media = new Media(_libVLC, new System.Uri(SourceUrl));

            MediaPlayer = new MediaPlayer(_libVLC) { Media = media };
        }

    }
}
