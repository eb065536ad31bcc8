// Stand-in for Xamarin.Forms (pages): Element with InitializeComponent (the XAML loader), Page with
// appearing/disappearing and alerts (written to standard output), ContentPage, NavigationPage with its stack.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public class Element : BindableObject
    {
        /// <summary>What Xamarin's build generates from the .xaml: builds this object from its embedded XAML.</summary>
        protected void InitializeComponent() => XamlLoader.Load(this);
    }

    public class Page : Element
    {
        TaskCompletionSource<NavigationPage> held = new TaskCompletionSource<NavigationPage>();

        public event EventHandler Appearing;

        public event EventHandler Disappearing;

        /// <summary>The navigation page whose stack holds this page.</summary>
        internal NavigationPage Holder { get; private set; }

        public INavigation Navigation => this as NavigationPage ?? (INavigation)Holder;

        public Task DisplayAlert(string title, string message, string cancel)
        {
            Console.WriteLine($"[screen] alert: {title} | {message} | {cancel}");
            return Task.CompletedTask;
        }

        protected virtual void OnAppearing() { }

        protected virtual void OnDisappearing() { }

        internal void SendAppearing()
        {
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        internal void SendDisappearing()
        {
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        internal void HeldBy(NavigationPage navigation)
        {
            Holder = navigation;
            if (navigation == null && held.Task.IsCompleted)
                held = new TaskCompletionSource<NavigationPage>();
        }

        /// <summary>Completes the waits of WhenHeld once the page's push is over.</summary>
        internal void Pushed() => held.TrySetResult(Holder);

        /// <summary>The navigation page holding this page, as soon as one does (a page model's pushes wait for it).</summary>
        internal Task<NavigationPage> WhenHeld() => Holder != null ? Task.FromResult(Holder) : held.Task;
    }

    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get => content;
            set
            {
                content = value;
                value?.InheritContext(BindingContext);
            }
        }

        internal override IEnumerable<BindableObject> LogicalChildren =>
            content == null ? Enumerable.Empty<BindableObject>() : new[] { content };
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }

        Task PushAsync(Page page);

        Task<Page> PopAsync();
    }

    public class NavigationPage : Page, INavigation
    {
        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            stack.Add(root);
            root.HeldBy(this);
            root.Pushed();
        }

        public IReadOnlyList<Page> NavigationStack => stack.AsReadOnly();

        public Page CurrentPage => stack.LastOrDefault();

        public static void SetHasNavigationBar(BindableObject page, bool value) { }

        public Task PushAsync(Page page)
        {
            var covered = CurrentPage;
            stack.Add(page);
            page.HeldBy(this);
            if (Screen.Shows(this))
                Screen.Change(covered, page);
            page.Pushed();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            if (stack.Count < 2)
                return Task.FromResult<Page>(null);
            var top = CurrentPage;
            stack.RemoveAt(stack.Count - 1);
            if (Screen.Shows(this))
                Screen.Change(top, CurrentPage);
            top.HeldBy(null);
            return Task.FromResult(top);
        }
    }
}
