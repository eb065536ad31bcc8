/*
 * Plays the media at a configured URI through LibVLC while the page is shown. Each appearance
 * initializes LibVLC, builds a media item for the URI, wraps it in a hardware-decoding player and
 * starts playback. Each disappearance disposes the player and the LibVLC instance. Both are
 * exposed as properties that raise PropertyChanged, so a bound view sees each new player, and
 * disappearing depends on an earlier appearance having set them.
 */
using System;
using FreshMvvm;

using LibVLCSharp.Shared;
using System.ComponentModel;
using ObroZa.Contracts;

namespace ObroZa.PageModels
{
    public class VlcMediaElementPlayRiosPageModel : FreshBasePageModel, INotifyPropertyChanged
    {

        private LibVLC libVlc;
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

        public VlcMediaElementPlayRiosPageModel()
        {
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            
            // Loads the native LibVLC libraries, which has to happen before the LibVLC constructor
            // below.
            Core.Initialize();

            LibVLC = new LibVLC(true);

            Media media = new Media(LibVLC, new Uri(AppSettings.WelsatroServer), new string[] { });

            MediaPlayer = new MediaPlayer(media)
            {
                EnableHardwareDecoding = true
            };

            media.Dispose();

            MediaPlayer.Play();
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            MediaPlayer.Dispose();
            LibVLC.Dispose();
            base.ViewIsDisappearing(sender, e);
        }

        void SetProperty<T>(string name, ref T property, T value)
        {
            // Notifies only on a real change, so null replaced by null or a value that Equals the
            // current one leaves the field and listeners untouched.
            if (property is null ? value != null : !property.Equals(value))
            {
                property = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
