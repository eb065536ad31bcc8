/*
 * Starts each player page model the way LoadingPageModel would, after filling AppSettings with a
 * container's path and stream settings, and checks the players and the local servers they read
 * from. Plays polls a LibVLC or MediaManager player until it reports Playing, passing 20000 as the
 * wait. Cover pushes and pops another page, so the player page disappears and appears again. The
 * stream tests fetch a container's playlist, key and segment from the local server at port 8081
 * for WPF or 8080 for Android, and read that server's request log from the screen output.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using FreshMvvm;
using LibVLCSharp.Shared;
using MediaManager;
using ObroZa.Contracts;
using ObroZa.CustomRenderers;
using ObroZa.Models;
using ObroZa.PageModels;
using ObroZa.Pages;
using ObroZa.WPF;
using Xamarin.Forms;
using Xunit;
using static ObroZa.Tests.Host;

namespace ObroZa.Tests
{
    /// <summary>
    /// The players, behind the machine and licence checks: each is started as LoadingPageModel starts it.
    /// </summary>
    public class PlayersTests
    {
        /// <summary>
        /// The cast through object lets the page's View be cast to any type parameter T.
        /// </summary>
        private static T Content<T>(App app) => (T)(object)((ContentPage)Navigation(app).CurrentPage).Content;

        /// <summary>
        /// The player is read through a delegate on every poll because a page model can replace its
        /// MediaPlayer, as it does after Cover.
        /// </summary>
        private static bool Plays(Func<MediaPlayer> player) => Screen.Until(() => player()?.State == VLCState.Playing, 20000);

        private static HttpResponseMessage Get(string url) => Host.Http.GetAsync(url).Result;

        /// <summary>Another page is pushed on top of the player's page, then the user goes back to it.</summary>
        private static void Cover(App app)
        {
            Push<NotImplementedPageModel>(app);
            Pop(app);
        }

        /// <summary>
        /// The assignment sets AppSettings.RioxFilePath as a side effect and also returns the path.
        /// </summary>
        private static string Video() =>
            AppSettings.RioxFilePath = Containers.Make("video" + AppSettings.MediaExtension, new { extension = ".mp4", filename = "/video.mp4" }, ("/video.mp4", Containers.Data("video.mp4")));

        /// <summary>A stream container, opened the way LoadingPageModel opens one.</summary>
        private static void Stream()
        {
            var playlist = Containers.Data("index.m3u8");
            // The hd-720 playlist and the audio playlist share the same bytes, except that the
            // audio one has a trailing comment line.
            var path = Containers.Make("stream" + AppSettings.StreamExtension, new { defaultquality = "720" },
                ("/hd-720/index.m3u8", playlist), ("/audio/stream.m3u8", playlist.Concat(Encoding.ASCII.GetBytes("# by path\n")).ToArray()),
                ("/audio/seg0.ts", Containers.Data("seg0.ts")), ("/audio/stream.key", Containers.Data("stream.key")));
            AppSettings.RiosFilePath = path;
            // The client ids and secrets are copied from AppSettings. The server tests later
            // change M3u8ClientSecret to check the refusals.
            AppSettings.Rios = new RiosInit { FilePath = path, M3u8ClientId = AppSettings.ClientIdM3u8, M3u8ClientSecret = AppSettings.ClientSecretM3u8, KeyClientId = AppSettings.ClientIdKey, KeyClientSecret = AppSettings.ClientSecretKey };
            AppSettings.WelsatroInit = true;
        }

        /// <summary>
        /// The server logs each request as method, path and status, and all three audio files must
        /// have been fetched with 200.
        /// </summary>
        private static bool ServedToThePlayer() =>
            Screen.Shows("GET /audio/stream.m3u8 200") && Screen.Shows("GET /audio/stream.key 200") && Screen.Shows("GET /audio/seg0.ts 200");

        [Fact]
        public void MediaElementPlayerPlaysTheContainersVideoAndClosesIt()
        {
            var app = Start(Device.WPF);
            Video();
            var model = Push<VlcMediaElementPlayRioxPageModel>(app);
            // The page's MediaPlayerElement shows the same player object that the page model
            // holds.
            Assert.Same(model.MediaPlayer, Content<LibVLCSharp.Forms.Shared.MediaPlayerElement>(app).MediaPlayer);
            Assert.True(Plays(() => model.MediaPlayer));

            var first = model.MediaPlayer;
            Cover(app);
            // Covering the page releases the first player, so its NativeReference becomes zero. A
            // new player then plays once the page reappears.
            Assert.Equal(IntPtr.Zero, first.NativeReference);
            Assert.True(Plays(() => model.MediaPlayer));

            Pop(app);
            Assert.False(DependencyService.Get<IContainerService>().Active);
        }

        [Fact]
        public void VideoViewPlayerPlaysOnceTheViewHasItsPlayerAndThePageAppeared()
        {
            var app = Start(Device.WPF);
            Video();
            var model = Push<VlcPlayRioxPageModel>(app);
            Assert.True(Plays(() => model.MediaPlayer));
            Cover(app);
            Assert.True(Plays(() => model.MediaPlayer));

            var player = model.MediaPlayer;
            Pop(app);
            // After the pop, the player's NativeReference is zero.
            Assert.Equal(IntPtr.Zero, player.NativeReference);
        }

        [Fact]
        public void StreamServerServesThePlaylistSegmentsAndKeyByItsRules()
        {
            Start(Device.WPF);
            Stream();
            var playlist = Get("http://localhost:8081/audio/stream.m3u8");
            Assert.Equal(HttpStatusCode.OK, playlist.StatusCode);
            // The ContentType must be the media type that Tools maps to .m3u8.
            Assert.Equal(Tools.ContentTypes[".m3u8"], playlist.Content.Headers.ContentType.MediaType);
            Assert.Equal(Containers.Data("index.m3u8"), playlist.Content.ReadAsByteArrayAsync().Result);
            Assert.Equal(Containers.Data("seg0.ts"), Get("http://localhost:8081/audio/seg0.ts").Content.ReadAsByteArrayAsync().Result);
            Assert.Equal(Containers.Data("stream.key"), Get("http://localhost:8081/audio/stream.key").Content.ReadAsByteArrayAsync().Result);
            // A missing entry gives 404, while a folder instead of a file gives 500.
            Assert.Equal(HttpStatusCode.NotFound, Get("http://localhost:8081/audio/seg9.ts").StatusCode);
            Assert.Equal(HttpStatusCode.InternalServerError, Get("http://localhost:8081/audio").StatusCode);

            // Once the secret is changed, a plain segment path is refused with 400, and the path
            // with the secret appended gives 404. The key is still served.
            AppSettings.Rios.M3u8ClientSecret = "-secret";
            Assert.Equal(HttpStatusCode.BadRequest, Get("http://localhost:8081/audio/seg0.ts").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Get("http://localhost:8081/audio/seg0.ts-secret").StatusCode);
            Assert.Equal(HttpStatusCode.OK, Get("http://localhost:8081/audio/stream.key").StatusCode);
        }

        [Fact]
        public void AndroidStreamServerServesTheContainersFilesByPath()
        {
            Start(Device.Android);
            Stream();
            Assert.True(Get("http://localhost:8080/audio/stream.m3u8").IsSuccessStatusCode);
            Assert.Equal(Containers.Data("seg0.ts"), Get("http://localhost:8080/audio/seg0.ts").Content.ReadAsByteArrayAsync().Result);
            // A missing file under hd-720 gives 404 here as well.
            Assert.Equal(HttpStatusCode.NotFound, Get("http://localhost:8080/hd-720/seg9.ts").StatusCode);
            Assert.Equal(HttpStatusCode.InternalServerError, Get("http://localhost:8080/audio").StatusCode);

            AppSettings.Rios.M3u8ClientSecret = "-secret";
            Assert.Equal(HttpStatusCode.BadRequest, Get("http://localhost:8080/audio/seg0.ts").StatusCode);
            Assert.Equal(HttpStatusCode.OK, Get("http://localhost:8080/audio/stream.key").StatusCode);
        }

        [Fact]
        public void PlayRiosPagePlaysTheLocalStream()
        {
            var app = Start(Device.WPF);
            Stream();
            var model = Push<PlayRiosPageModel>(app);
            // The page model's source is the WelsatroServer address.
            Assert.Equal(AppSettings.WelsatroServer, model.SourceUrl);
            Assert.True(Plays(() => CrossMediaManager.Current.MediaPlayer));
            Assert.True(ServedToThePlayer());
            Pop(app);
            // After the pop, the MediaManager player is no longer playing.
            Assert.False(CrossMediaManager.Current.IsPlaying());
        }

        [Fact]
        public void AndroidPlayerPlaysTheLocalStream()
        {
            var app = Start(Device.Android);
            Stream();
            var model = Push<PlayRiosForAndroidPageModel>(app);
            Assert.True(Plays(() => CrossMediaManager.Current.MediaPlayer));
            // On Android the source is AppSettings.Play.
            Assert.Equal(AppSettings.Play, model.SourceUrl);
            Assert.True(ServedToThePlayer());
            Pop(app);

            Push<PlayRiosForAndroidPageModel>(app);
            Pop(app);
            // The sleep allows two seconds for playback from the quick second push to stop before
            // the check.
            Thread.Sleep(2000);
            Assert.False(CrossMediaManager.Current.IsPlaying());
        }

        [Fact]
        public void VlcStreamPlayersPlayTheirLocalUrls()
        {
            var app = Start(Device.WPF);
            Stream();
            var mediaElement = Push<VlcMediaElementPlayRiosPageModel>(app);
            Assert.True(Plays(() => mediaElement.MediaPlayer));
            Assert.True(ServedToThePlayer());
            Pop(app);

            app = Start(Device.iOS);
            Stream();
            var videoView = Push<VlcPlayRiosPageModel>(app);
            // On iOS the source is the loopback address at LocalPort, with the m3u8 client id as
            // the path.
            Assert.Equal($"http://127.0.0.1:{AppSettings.LocalPort}/{AppSettings.ClientIdM3u8}", videoView.SourceUrl);
            Assert.True(Plays(() => videoView.MediaPlayer));
            Assert.True(ServedToThePlayer());
            Cover(app);
            Assert.True(Plays(() => videoView.MediaPlayer));
            Pop(app);
        }

        [Fact]
        public void PlayControllerServesThePlaylistOnceAndTheKey()
        {
            Start(Device.WPF);
            AppSettings.M3u8File = "#EXTM3U";
            AppSettings.M3u8Key = "key";
            AppSettings.M3u8ClientSecret = AppSettings.M3u8ClientId;
            var playlist = Get("http://localhost:8081/api/file.m3u8");
            Assert.Equal("#EXTM3U", playlist.Content.ReadAsStringAsync().Result);
            Assert.Equal("application/vnd.apple.mpegurl", playlist.Content.Headers.ContentType.MediaType);
            // The playlist is served only once, so a second request gets 404, while the key can
            // still be fetched.
            Assert.Equal(HttpStatusCode.NotFound, Get("http://localhost:8081/api/file.m3u8").StatusCode);
            Assert.Equal("key", Get("http://localhost:8081/api/key").Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void IndexPageReachesTheIndexContainersFiles()
        {
            var app = Start(Device.WPF);
            var path = Containers.Make("index" + AppSettings.MediaExtension, new { extension = AppSettings.IndexExtension, filename = "/index.html" },
                ("/index.html", Containers.Data("index.m3u8")), ("/hd-720/seg0.ts", Containers.Data("seg0.ts")));
            var model = Push<IndexPageModel>(app, path);
            // The WebView on the page is given the model's SourceUrl as its Source.
            Assert.Equal(model.SourceUrl, Content<WebView>(app).Source);

            // The test waits until the index address answers before reading from it.
            Assert.True(Screen.Until(() => Host.Answers(model.SourceUrl)));
            var index = Get(model.SourceUrl);
            Assert.Equal("text/html", index.Content.Headers.ContentType.MediaType);
            Assert.Equal(Containers.Data("index.m3u8"), index.Content.ReadAsByteArrayAsync().Result);
            Assert.Equal(Containers.Data("seg0.ts"), Get(model.SourceUrl + "/hd-720/seg0.ts").Content.ReadAsByteArrayAsync().Result);
            Assert.Equal(HttpStatusCode.NotFound, Get(model.SourceUrl + "/missing.html").StatusCode);

            Pop(app);
            var other = Containers.Make("other" + AppSettings.MediaExtension, new { extension = AppSettings.IndexExtension, filename = "/index.html" },
                ("/index.html", Containers.Data("stream.key")));
            model = Push<IndexPageModel>(app, other);
            // The test polls until the address serves the second container's index.html.
            Assert.True(Screen.Until(() => Host.Answers(model.SourceUrl) && Get(model.SourceUrl).Content.ReadAsByteArrayAsync().Result.SequenceEqual(Containers.Data("stream.key"))));

            // On UWP the first address answers, but after a pop and a new push it no longer does,
            // while the new address answers.
            app = Start(Device.UWP);
            var closed = Push<IndexPageModel>(app, path).SourceUrl;
            Assert.True(Screen.Until(() => Host.Answers(closed)));
            Pop(app);
            model = Push<IndexPageModel>(app, other);
            Assert.True(Screen.Until(() => Host.Answers(model.SourceUrl)));
            Assert.False(Host.Answers(closed));
        }

        [Fact]
        public void M3u8OpensTheBrowserPageAndAChosenFileOpensLoading()
        {
            var app = Start(Device.WPF);
            var path = Containers.MakeFile("list.m3u8", "#EXTM3U");
            Program.OpenFile(app, path).Wait();
            // Opening a .m3u8 file shows BrowserPage, with the file path as both its SourceUrl and
            // the HybridWebView's Uri.
            Assert.True(Screen.Until(() => Navigation(app).CurrentPage is BrowserPage));
            var browser = (BrowserPage)Navigation(app).CurrentPage;
            Assert.Equal(path, ((BrowserPageModel)browser.BindingContext).SourceUrl);
            var view = Content<HybridWebView>(app);
            Assert.Equal(path, view.Uri);

            // A name chosen in the web view is joined to a Welsatro.index folder beside the
            // playlist, and LoadingPage opens with that path.
            view.InvokeAction("chosen.riox");
            Assert.True(Screen.Until(() => Navigation(app).CurrentPage is LoadingPage));
            var expected = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), "Welsatro.index", "chosen.riox");
            Assert.Equal(expected, ((LoadingPageModel)Navigation(app).CurrentPage.BindingContext).WelsatroFilePath);
        }
    }
}
