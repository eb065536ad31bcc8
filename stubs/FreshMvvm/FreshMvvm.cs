// Stand-in for FreshMvvm: the IOC container (instances, types with one shared instance, constructor
// injection), the page model resolver (XPageModel -> XPage), FreshBasePageModel with its CoreMethods,
// and FreshNavigationContainer.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshIOC
    {
        public static FreshIOCContainer Container { get; } = new FreshIOCContainer();
    }

    public sealed class FreshIOCContainer
    {
        readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        readonly Dictionary<Type, Type> types = new Dictionary<Type, Type>();

        public void Register<T>(T instance) where T : class
        {
            lock (instances)
            {
                types.Remove(typeof(T));
                instances[typeof(T)] = instance;
            }
        }

        /// <summary>TImplementation, made once on first use, answers for TInterface.</summary>
        public void Register<TInterface, TImplementation>()
            where TInterface : class
            where TImplementation : class, TInterface
        {
            lock (instances)
            {
                instances.Remove(typeof(TInterface));
                types[typeof(TInterface)] = typeof(TImplementation);
            }
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        /// <summary>A registered instance or type, else a new instance of a concrete class, its constructor's parameters resolved.</summary>
        public object Resolve(Type type)
        {
            lock (instances)
            {
                if (instances.TryGetValue(type, out var instance))
                    return instance;
                if (types.TryGetValue(type, out var implementation))
                    return instances[type] = Construct(implementation);
            }
            if (!IsConcrete(type))
                throw new InvalidOperationException($"FreshIOC: {type.FullName} is not registered.");
            return Construct(type);
        }

        object Construct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)))
                ?? throw new InvalidOperationException($"FreshIOC: no constructor of {type.FullName} can be satisfied.");
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        bool CanResolve(Type type)
        {
            lock (instances)
                return instances.ContainsKey(type) || types.ContainsKey(type) || IsConcrete(type);
        }

        static bool IsConcrete(Type type) => type.IsClass && !type.IsAbstract && type != typeof(string);
    }

    public static class FreshPageModelResolver
    {
        public static Page ResolvePageModel<T>(object initData = null) where T : FreshBasePageModel =>
            ResolvePageModel(typeof(T), initData);

        public static Page ResolvePageModel(Type type, object initData)
        {
            var pageModel = (FreshBasePageModel)FreshIOC.Container.Resolve(type);
            var pageName = type.FullName.Replace("PageModel", "Page");
            var pageType = type.Assembly.GetType(pageName)
                ?? throw new InvalidOperationException($"FreshPageModelResolver: no page {pageName} for {type.FullName}.");
            var page = (Page)FreshIOC.Container.Resolve(pageType);
            pageModel.WireEvents(page);
            pageModel.CurrentPage = page;
            pageModel.CoreMethods = new PageModelCoreMethods(page, pageModel);
            pageModel.Init(initData);
            page.BindingContext = pageModel;
            return page;
        }
    }

    public abstract class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public IPageModelCoreMethods CoreMethods { get; set; }

        public Page CurrentPage { get; set; }

        public FreshBasePageModel PreviousPageModel { get; set; }

        public virtual void Init(object initData) { }

        protected virtual void ViewIsAppearing(object sender, EventArgs e) { }

        protected virtual void ViewIsDisappearing(object sender, EventArgs e) { }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        internal void WireEvents(Page page)
        {
            page.Appearing += ViewIsAppearing;
            page.Disappearing += ViewIsDisappearing;
        }
    }

    public interface IPageModelCoreMethods
    {
        Task PushPageModel<T>(object data = null, bool modal = false, bool animate = true) where T : FreshBasePageModel;

        Task PopPageModel(bool modal = false, bool animate = true);

        Task DisplayAlert(string title, string message, string cancel);
    }

    /// <summary>
    /// Pushes and pops through the navigation page that holds the page model's page (modal pages share its stack).
    /// A push asked for before the page itself is pushed (from Init) waits until it is, and then runs at once.
    /// </summary>
    public class PageModelCoreMethods : IPageModelCoreMethods
    {
        readonly Page currentPage;
        readonly FreshBasePageModel currentPageModel;

        public PageModelCoreMethods(Page currentPage, FreshBasePageModel pageModel)
        {
            this.currentPage = currentPage;
            currentPageModel = pageModel;
        }

        /// <summary>
        /// The modal and animate arguments are ignored, and the page is always pushed non-modally.
        /// FreshMvvm pushes modally when modal is true.
        /// </summary>
        public Task PushPageModel<T>(object data = null, bool modal = false, bool animate = true) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>(data);
            ((FreshBasePageModel)page.BindingContext).PreviousPageModel = currentPageModel;
            return WithNavigation(navigation => navigation.PushAsync(page));
        }

        /// <summary>
        /// The modal argument is ignored and the top non-modal page is always popped, unlike
        /// FreshMvvm, which pops the modal page when asked.
        /// </summary>
        public Task PopPageModel(bool modal = false, bool animate = true) =>
            WithNavigation(navigation => navigation.PopAsync());

        public Task DisplayAlert(string title, string message, string cancel) =>
            currentPage.DisplayAlert(title, message, cancel);

        Task WithNavigation(Func<NavigationPage, Task> action) =>
            currentPage.WhenHeld().ContinueWith(held => action(held.Result),
                CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default).Unwrap();
    }

    public class FreshNavigationContainer : NavigationPage
    {
        public FreshNavigationContainer(Page page) : base(page) { }
    }
}
