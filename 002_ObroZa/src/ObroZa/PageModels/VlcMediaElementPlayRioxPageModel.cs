/*
 * Plays a video stored inside a container through LibVLC while the page is shown. The container
 * service comes from Xamarin.Forms DependencyService and is opened in the constructor and closed
 * on each disappearance, so each appearance reopens it if it is no longer Active. Each appearance
 * reads the video.avi entry as a stream, feeds it to a hardware-decoding player through
 * StreamMediaInput and starts playback. Disappearing stops and releases the player, then LibVLC,
 * the stream input and the container, in that order.
 */
using System;
using FreshMvvm;

using LibVLCSharp.Shared;
using System.ComponentModel;
using ObroZa.Contracts;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class VlcMediaElementPlayRioxPageModel : FreshBasePageModel, INotifyPropertyChanged
    {

        private LibVLC libVlc;
        private StreamMediaInput streamMediaInput;
        private readonly IContainerService _containerService;
        public event PropertyChangedEventHandler PropertyChanged;
        public LibVLC LibVLC
        {
            get => libVlc;
            private set => SetProperty(nameof(LibVLC), ref libVlc, value);
        }

        MediaPlayer mediaPlayer;
        public MediaPlayer MediaPlayer
        {
            get => mediaPlayer;
            private set => SetProperty(nameof(MediaPlayer), ref mediaPlayer, value);
        }

        public VlcMediaElementPlayRioxPageModel()
        {
            _containerService = DependencyService.Get<IContainerService>();
            _containerService.Open(AppSettings.RioxFilePath, "", false);
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Reopens the container if an earlier disappearance closed it, before the entry is
            // read.
            if (!_containerService.Active) _containerService.Open(AppSettings.RioxFilePath, "", false);

            Core.Initialize();

            LibVLC = new LibVLC(true);

            streamMediaInput = new StreamMediaInput(_containerService.OpenFile(_containerService.filename, "video.avi",""));
            Media media = new Media(LibVLC, streamMediaInput, new string[] { });

            MediaPlayer = new MediaPlayer(media)
            {
                EnableHardwareDecoding = true
            };

            media.Dispose();

            MediaPlayer.Play();
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            // The player is stopped and freed before the stream input it reads from is disposed.
            MediaPlayer.Stop();
            MediaPlayer.Dispose();
            LibVLC.Dispose();
            streamMediaInput.Dispose();
            _containerService.Close(false);
            base.ViewIsDisappearing(sender, e);
        }

        void SetProperty<T>(string name, ref T property, T value)
        {
            if (property is null ? value != null : !property.Equals(value))
            {
                property = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
