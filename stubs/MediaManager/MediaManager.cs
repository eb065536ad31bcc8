// Stand-in for MediaManager (Plugin.MediaManager, + .Forms): CrossMediaManager.Current plays for real
// through LibVLCSharp (one LibVLC, one MediaPlayer, exposed for tests); the Forms VideoView plays its Source.
using System;
using System.Threading.Tasks;
using LibVLCSharp.Shared;
using MediaManager.Library;
using Xamarin.Forms;

namespace MediaManager
{
    public interface IMediaManager
    {
        /// <summary>The LibVLC player behind the manager; null until something was played.</summary>
        MediaPlayer MediaPlayer { get; }

        Task Play(IMediaItem mediaItem);

        /// <summary>
        /// This stub's Play(string) returns a plain Task that is already complete, whereas the
        /// library's Play(string) returns Task&lt;IMediaItem&gt;.
        /// </summary>
        Task Play(string uri);

        Task Stop();
    }

    public static class CrossMediaManager
    {
        static readonly Lazy<IMediaManager> current = new Lazy<IMediaManager>(() => new VlcMediaManager());

        public static IMediaManager Current => current.Value;
    }

    public static class MediaManagerExtensions
    {
        public static bool IsPlaying(this IMediaManager mediaManager) =>
            mediaManager.MediaPlayer?.State is VLCState.Opening or VLCState.Buffering or VLCState.Playing;
    }

    sealed class VlcMediaManager : IMediaManager
    {
        readonly object gate = new object();
        LibVLC libVlc;

        public MediaPlayer MediaPlayer { get; private set; }

        public Task Play(IMediaItem mediaItem) => Play(mediaItem.MediaUri);

        public Task Play(string uri)
        {
            lock (gate)
            {
                if (MediaPlayer == null)
                {
                    Core.Initialize();
                    libVlc = new LibVLC();
                    MediaPlayer = new MediaPlayer(libVlc);
                }
                using var media = Uri.TryCreate(uri, UriKind.Absolute, out var address)
                    ? new Media(libVlc, address)
                    : new Media(libVlc, uri, FromType.FromPath);
                MediaPlayer.Play(media);
            }
            return Task.CompletedTask;
        }

        public Task Stop()
        {
            lock (gate)
                MediaPlayer?.Stop();
            return Task.CompletedTask;
        }
    }
}

namespace MediaManager.Library
{
    public enum MediaType
    {
        Default,
        Video,
        Hls,
        Dash
    }

    public interface IMediaItem
    {
        string MediaUri { get; set; }

        MediaType MediaType { get; set; }
    }

    public class MediaItem : IMediaItem
    {
        public MediaItem(string uri)
        {
            MediaUri = uri;
        }

        public string MediaUri { get; set; }

        public MediaType MediaType { get; set; }
    }
}

namespace MediaManager.Forms
{
    /// <summary>Plays its Source (a url or an IMediaItem) through CrossMediaManager.Current when it is set.</summary>
    public class VideoView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(object), typeof(VideoView));

        public object Source
        {
            get => GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName != nameof(Source))
                return;
            if (Source is IMediaItem item)
                CrossMediaManager.Current.Play(item);
            else if (Source is string uri && !string.IsNullOrWhiteSpace(uri))
                CrossMediaManager.Current.Play(uri);
        }
    }
}
