// Stand-in for Xamarin.Essentials: FilePicker (the OS dialog's stand-in asks for a path on standard input;
// empty input or end of input is a cancel), FileSystem.CacheDirectory, MainThread.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FilePicker
    {
        public static Task<FileResult> PickAsync()
        {
            Console.WriteLine("[screen] file picker: path of the file to open (empty to cancel):");
            var line = Console.ReadLine()?.Trim();
            return Task.FromResult(string.IsNullOrEmpty(line) ? null : new FileResult(Path.GetFullPath(line)));
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class FileSystem
    {
        /// <summary>The app's cache folder: LocalApplicationData/&lt;entry assembly&gt;/cache, made when asked for.</summary>
        public static string CacheDirectory
        {
            get
            {
                var app = Assembly.GetEntryAssembly()?.GetName().Name ?? "app";
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), app, "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>The main thread is the one that started the platform (Forms.Init); there is no loop, so work sent to it runs at once, one at a time.</summary>
    public static class MainThread
    {
        static readonly object gate = new object();
        static int mainThreadId = -1;

        public static bool IsMainThread => Environment.CurrentManagedThreadId == mainThreadId;

        public static void BeginInvokeOnMainThread(Action action)
        {
            lock (gate)
                action();
        }

        internal static void Claim() => mainThreadId = Environment.CurrentManagedThreadId;
    }
}
