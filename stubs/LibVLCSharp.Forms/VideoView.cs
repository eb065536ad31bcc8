// Stand-in for LibVLCSharp.Forms: VideoView and MediaPlayerElement hold the bound LibVLC MediaPlayer
// without rendering it (LibVLC opens its own window).
using System;
using LibVLCSharp.Shared;
using Xamarin.Forms;

namespace LibVLCSharp.Forms.Shared
{
    /// <summary>
    /// Renders nothing, unlike LibVLCSharp's VideoView, which hosts the player's video surface.
    /// </summary>
    public class VideoView : View
    {
        public static readonly BindableProperty MediaPlayerProperty =
            BindableProperty.Create(nameof(MediaPlayer), typeof(MediaPlayer), typeof(VideoView));

        MediaPlayer shown;

        public event EventHandler<MediaPlayerChangedEventArgs> MediaPlayerChanged;

        public MediaPlayer MediaPlayer
        {
            get => (MediaPlayer)GetValue(MediaPlayerProperty);
            set => SetValue(MediaPlayerProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName != nameof(MediaPlayer))
                return;
            var old = shown;
            shown = MediaPlayer;
            MediaPlayerChanged?.Invoke(this, new MediaPlayerChangedEventArgs(old, shown));
        }
    }

    /// <summary>
    /// Shows no playback controls, unlike LibVLCSharp's MediaPlayerElement.
    /// </summary>
    public class MediaPlayerElement : View
    {
        public static readonly BindableProperty MediaPlayerProperty =
            BindableProperty.Create(nameof(MediaPlayer), typeof(MediaPlayer), typeof(MediaPlayerElement));
        public static readonly BindableProperty LibVLCProperty =
            BindableProperty.Create(nameof(LibVLC), typeof(LibVLC), typeof(MediaPlayerElement));

        public MediaPlayer MediaPlayer
        {
            get => (MediaPlayer)GetValue(MediaPlayerProperty);
            set => SetValue(MediaPlayerProperty, value);
        }

        public LibVLC LibVLC
        {
            get => (LibVLC)GetValue(LibVLCProperty);
            set => SetValue(LibVLCProperty, value);
        }

        public bool EnableRendererDiscovery { get; set; }
    }
}
