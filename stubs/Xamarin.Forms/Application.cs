// Stand-in for Xamarin.Forms (host): the platform start (Forms, Device), the Application with its
// persisted Properties, and "the screen", which writes each page shown to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(string runtimePlatform)
        {
            Device.RuntimePlatform = runtimePlatform;
            Xamarin.Essentials.MainThread.Claim();
        }

        public static void LoadApplication(Application application)
        {
            application.Loaded = true;
            Screen.Change(null, application.MainPage);
            application.SendStart();
        }
    }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string WPF = "WPF";
        public const string macOS = "macOS";

        public static string RuntimePlatform { get; internal set; }
    }

    public class Application : Element
    {
        Page mainPage;
        Dictionary<string, object> properties;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        internal bool Loaded { get; set; }

        internal bool IsOnScreen => Loaded && ReferenceEquals(Current, this);

        public Page MainPage
        {
            get => mainPage;
            set
            {
                var old = mainPage;
                mainPage = value;
                if (IsOnScreen)
                    Screen.Change(old, value);
            }
        }

        public IDictionary<string, object> Properties => properties ??= LoadProperties();

        string PropertiesFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            GetType().Assembly.GetName().Name, "Properties.json");

        public Task SavePropertiesAsync()
        {
            var saved = Properties.Where(p => p.Value != null).ToDictionary(p => p.Key,
                p => new SavedProperty(p.Value.GetType().FullName, JsonSerializer.Serialize(p.Value, p.Value.GetType())));
            Directory.CreateDirectory(Path.GetDirectoryName(PropertiesFile));
            File.WriteAllText(PropertiesFile, JsonSerializer.Serialize(saved));
            return Task.CompletedTask;
        }

        Dictionary<string, object> LoadProperties()
        {
            var result = new Dictionary<string, object>();
            if (!File.Exists(PropertiesFile))
                return result;
            var saved = JsonSerializer.Deserialize<Dictionary<string, SavedProperty>>(File.ReadAllText(PropertiesFile));
            foreach (var (key, property) in saved)
            {
                var type = Type.GetType(property.Type);
                if (type != null)
                    result[key] = JsonSerializer.Deserialize(property.Json, type);
            }
            return result;
        }

        internal void SendStart() => OnStart();

        protected virtual void OnStart() { }

        protected virtual void OnSleep() { }

        protected virtual void OnResume() { }

        record SavedProperty(string Type, string Json);
    }

    /// <summary>The screen: the visible page is the top of the navigation page that the loaded app shows.</summary>
    static class Screen
    {
        static Page Visible(Page page) => page is NavigationPage navigation ? Visible(navigation.CurrentPage) : page;

        public static bool Shows(Page page) => Application.Current is { IsOnScreen: true } app && ReferenceEquals(app.MainPage, page);

        public static void Change(Page from, Page to)
        {
            from = Visible(from);
            to = Visible(to);
            if (ReferenceEquals(from, to))
                return;
            from?.SendDisappearing();
            if (to == null)
                return;
            Console.WriteLine($"[screen] page: {to.GetType().FullName}");
            to.SendAppearing();
        }
    }
}
