// Stand-in for Xamarin.Forms (host): the platform start (Forms, Device), the Application with its
// persisted Properties, "the screen", which writes each page shown and what can be used on it to standard output,
// and the host's loop (Forms.Run), which takes the user's clicks as lines typed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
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

        /// <summary>The host's loop: each line of input is an action on the page on screen (see Screen.Use), until the end of input.</summary>
        public static void Run(TextReader input)
        {
            for (var line = input.ReadLine(); line != null; line = input.ReadLine())
                Screen.Use(line);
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
            List(to);
        }

        /// <summary>The buttons and pickers of the page, numbered from 1 in the XAML's order.</summary>
        static List<View> Controls(BindableObject element) =>
            element.LogicalChildren.SelectMany(child => child is Button || child is Picker ? new List<View> { (View)child } : Controls(child)).ToList();

        static void List(Page page)
        {
            var controls = Controls(page);
            for (var i = 0; i < controls.Count; i++)
            {
                if (controls[i] is Button button)
                    Console.WriteLine($"[screen]   {i + 1}: button {button.Text}");
                else if (controls[i] is Picker picker)
                    Console.WriteLine($"[screen]   {i + 1}: picker " + string.Join(", ", (picker.ItemsSource ?? new object[0]).Cast<object>().Select((item, j) =>
                        $"{j + 1} {picker.DisplayOf(item)}" + (Equals(item, picker.SelectedItem) ? " (selected)" : ""))));
            }
        }

        /// <summary>
        /// A line typed: "N" presses button N, "N M" selects item M of picker N, "back" is the navigation bar's back button;
        /// anything else writes the page's list again. A press waits for the async work its command starts.
        /// </summary>
        public static void Use(string line)
        {
            var page = Visible(Application.Current?.MainPage);
            if (page == null)
                return;
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var controls = Controls(page);
            var control = words.Length > 0 && int.TryParse(words[0], out var n) && n >= 1 && n <= controls.Count ? controls[n - 1] : null;
            if (words.Length == 1 && words[0] == "back" && page.Holder?.NavigationStack.Count > 1)
                page.Holder.PopAsync();
            else if (words.Length == 1 && control is Button button)
                Actions.Run(button.SendClicked);
            else if (words.Length == 2 && control is Picker { ItemsSource: { } items } picker && int.TryParse(words[1], out var m) && m >= 1 && m <= items.Count)
            {
                picker.SelectedItem = items[m - 1];
                List(page);
            }
            else
                List(page);
        }

        /// <summary>Counts the async void methods (commands) started under it, as a host's dispatcher context sees them, and waits for them.</summary>
        sealed class Actions : SynchronizationContext
        {
            int running;

            public static void Run(Action action)
            {
                var actions = new Actions();
                var previous = Current;
                SetSynchronizationContext(actions);
                actions.OperationStarted();
                try
                {
                    action();
                }
                finally
                {
                    SetSynchronizationContext(previous);
                    actions.OperationCompleted();
                }
                lock (actions)
                    while (actions.running > 0)
                        Monitor.Wait(actions);
            }

            public override void OperationStarted()
            {
                lock (this)
                    running++;
            }

            public override void OperationCompleted()
            {
                lock (this)
                    if (--running == 0)
                        Monitor.PulseAll(this);
            }
        }
    }
}
