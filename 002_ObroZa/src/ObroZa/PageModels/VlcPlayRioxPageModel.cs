using System.ComponentModel;
using FreshMvvm;
using LibVLCSharp.Shared;
using MonkeyCache;
using MonkeyCache.LiteDB;
using ObroZa.Contracts;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class VlcPlayRioxPageModel : FreshBasePageModel, INotifyPropertyChanged
    {
        private readonly IContainerService containerService;

        public event PropertyChangedEventHandler PropertyChanged;

        public VlcPlayRioxPageModel()
        {
            containerService = DependencyService.Get<IContainerService>();
            
            // This must run before PlayerInitialization, which reads containerService.filename.
            containerService.Open(AppSettings.RioxFilePath, "content/index.html",false);

            PlayerInitialization();
        }

        #region Private Variables And Properties

        private LibVLC _libVLC;

        private StreamMediaInput _streamMediaInput;

        /// <summary>
        /// Obtains or sets the MediaPlayer actually in use
        /// </summary>
        public MediaPlayer MediaPlayer
        {
            get => _mediaPlayer;
            private set => SetProperty(nameof(MediaPlayer), ref _mediaPlayer, value);
        }

        private MediaPlayer _mediaPlayer;

        /// <summary>
        /// Flag indicating that the view is appearing
        /// </summary>
        private bool _hasFiredAppearingMessage;

        /// <summary>
        /// Flag indicating that the VLCVideoView has been initialized
        /// </summary>
        private bool _isVideoViewInitialized;

        #endregion

        #region Messenger Subscribers

        /// <summary>
        /// Assigns the value to the backing field and raises <see cref="PropertyChanged"/> when it changes
        /// </summary>
        /// <typeparam name="T">Generic type parameters</typeparam>
        /// <param name="propertyName">Name of the property that has changed</param>
        /// <param name="backingField">Hods the property value set by the caller</param>
        /// <param name="value">Value to be assigned to the property</param>
        private void SetProperty<T>(string propertyName, ref T backingField, T value)

        {
            // Nothing is raised when both values are null or Equals reports them equal.
            if (backingField != null && value != null && backingField.Equals(value) || backingField == null && value == null)
                return;

            backingField = value;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            _hasFiredAppearingMessage = true;

            // A zero native handle means ViewIsDisappearing already disposed the player.
            // Reinitializing reopens the container file and builds a new stream input.
            if (MediaPlayer.NativeReference == System.IntPtr.Zero) PlayerInitialization();

            InitializeVLCView();
        }

        /// <summary>
        /// Releases the player when the view is removed
        /// </summary>
        protected override void ViewIsDisappearing(object sender, System.EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);

            // The player goes first, then LibVLC, then the stream input it was reading from.
            MediaPlayer.Dispose();
            _libVLC.Dispose();
            _streamMediaInput.Dispose();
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
        /// Creates the LibVLC instance and the media player
        /// </summary>
        private void PlayerInitialization()
        {

            // Must run before the first LibVLC is constructed.
            Core.Initialize();

            _libVLC = new LibVLC(true);

            // The stream input wraps the file read from the container and lives in a field until
            // ViewIsDisappearing disposes it.
            _streamMediaInput = new StreamMediaInput(containerService.OpenFile(containerService.filename, "recursos/index.html", ""));

            // The player keeps its own reference once Media is set, so this local is disposed when
            // the method returns.
            using var media = new Media(_libVLC, _streamMediaInput);

            MediaPlayer = new MediaPlayer(_libVLC) { Media = media };
        }

        /// <summary>
        /// Starts playback once the view is appearing and the video view is initialized
        /// </summary>
        private void InitializeVLCView()
        {
            // Appearing and video view initialization can arrive in either order. Whichever comes
            // second starts playback.
            if (_hasFiredAppearingMessage && _isVideoViewInitialized)
            {
                System.Threading.Tasks.Task.Delay(100);

                MediaPlayer.Play();
            }
        }
    }
}
