/*
 * Drives the started app through its page models the way a user would. Each test starts the
 * program, takes the current page from the NavigationPage that is the app's MainPage, executes a
 * command on that page's BindingContext and polls Screen.Until for the navigation that follows.
 * The settings test saves a value, then calls Program.Start again and reads the value back, so it
 * depends on the settings service keeping the value across starts. The cache and enum helpers are
 * checked directly, through the container and through the static helpers.
 */
using System;
using System.Linq;
using FreshMvvm;
using ObroZa.Enums;
using ObroZa.Helpers;
using ObroZa.PageModels;
using ObroZa.Pages;
using ObroZa.Services.Cache;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using ObroZa.WPF;
using Xamarin.Forms;
using Xunit;
using static ObroZa.Tests.Host;

namespace ObroZa.Tests
{
    public class AppJobsTests
    {
        [Fact]
        public void MainPageButtonsOpenLoadingAndSettings()
        {
            var app = Program.Start();
            // The app's MainPage is a NavigationPage (see Host.Navigation). At start its top page
            // is MainPage, and that page's BindingContext is the page model FreshMvvm bound to it.
            var main = (MainPage)Navigation(app).CurrentPage;
            var model = (MainPageModel)main.BindingContext;

            model.ButtonCommand.Execute(null);
            // The command can return before the push has finished, so the test polls Screen.Until
            // instead of reading CurrentPage once.
            Assert.True(Screen.Until(() => Navigation(app).CurrentPage is LoadingPage));
            ((LoadingPageModel)Navigation(app).CurrentPage.BindingContext).BackCommand.Execute(null);
            // The reference comparison checks that BackCommand pops back to the same MainPage
            // instance and does not create a new one.
            Assert.True(Screen.Until(() => Navigation(app).CurrentPage == main));

            model.PauseButtonCommand.Execute(null);
            Assert.True(Screen.Until(() => Navigation(app).CurrentPage is SettingsPage));
        }

        [Fact]
        public void SettingsAreListedSavedKeptAfterRestartAndLeft()
        {
            var app = Program.Start();
            // Setting the player before settings open decides which entry SelectedPlayerType must
            // show. PrimaryPlayer maps to the entry named Primary Player.
            FreshIOC.Container.Resolve<ISettingsService>().CurrentPlayer = (int)EPlayerType.PrimaryPlayer;
            ((MainPageModel)Navigation(app).CurrentPage.BindingContext).PauseButtonCommand.Execute(null);
            Assert.True(Screen.Until(() => Navigation(app).CurrentPage is SettingsPage));
            var settings = (SettingsPageModel)Navigation(app).CurrentPage.BindingContext;
            Assert.Equal(new[] { "Primary Player", "Secondary Player" }, settings.EPlayerTypes.Select(a => a.Name));
            Assert.Equal("Primary Player", settings.SelectedPlayerType.Name);

            // The screen log is cleared first, so the Shows check below can only match an alert
            // raised by this save.
            Screen.Clear();
            settings.SelectedPlayerType = settings.EPlayerTypes[1];
            settings.SaveSettingsCommand.Execute(null);
            // Page.DisplayAlert writes the title, message and cancel text to standard output
            // joined by bars. Matching the title and message is enough here.
            Assert.True(Screen.Shows($"alert: {AppResources.Hint} | {AppResources.SettingsSaved}"));

            // A second start reads the saved value back, which shows that the choice outlives the
            // first app.
            app = Program.Start();
            Assert.Equal((int)EPlayerType.SecondaryPlayer, FreshIOC.Container.Resolve<ISettingsService>().CurrentPlayer);
            ((MainPageModel)Navigation(app).CurrentPage.BindingContext).PauseButtonCommand.Execute(null);
            Assert.True(Screen.Until(() => Navigation(app).CurrentPage is SettingsPage));
            settings = (SettingsPageModel)Navigation(app).CurrentPage.BindingContext;
            Assert.Equal("Secondary Player", settings.SelectedPlayerType.Name);

            settings.BackCommand.Execute(null);
            Assert.True(Screen.Until(() => Navigation(app).CurrentPage is MainPage));
        }

        [Fact]
        public void SwitchNavigationMakesANewStackTheMainPage()
        {
            var app = Program.Start();
            var navigation = FreshIOC.Container.Resolve<INavigationService>();
            var caller = (FreshBasePageModel)Navigation(app).CurrentPage.BindingContext;

            // Each switch replaces the app's main navigation stack. CurrentPage is the root of the
            // new stack as soon as the call returns, so no polling is needed.
            navigation.SwitchNavigation(ENavigationStacks.DeviceRunningOnVm, caller);
            Assert.IsType<RunningOnVmPage>(Navigation(app).CurrentPage);
            navigation.SwitchNavigation(ENavigationStacks.DualDisplayDetected, caller);
            Assert.IsType<DualDisplayDetectedPage>(Navigation(app).CurrentPage);
            navigation.SwitchNavigation(ENavigationStacks.ProductExpired, caller);
            Assert.IsType<ProductExpiredPage>(Navigation(app).CurrentPage);
            navigation.SwitchNavigation(ENavigationStacks.Main, caller);
            Assert.IsType<MainPage>(Navigation(app).CurrentPage);
            // After switching back to Main, the stack holds only one page; the earlier stacks are
            // not kept beneath it.
            Assert.Single(Navigation(app).NavigationStack);
            // Nothing clears the screen log between the switches, so it still holds the entry for
            // the page shown earlier.
            Assert.True(Screen.Shows("page: ObroZa.Pages.ProductExpiredPage"));
        }

        [Fact]
        public void CacheKeepsTheIdAndEachContentsLastAccess()
        {
            Program.Start();
            var cache = FreshIOC.Container.Resolve<ICacheService>();
            cache.Init();

            // Without the flag the stored id is kept, so two reads match. Passing true makes a new
            // id, and later reads return that new id.
            var id = cache.GetIdAsync().Result;
            Assert.Equal(id, cache.GetIdAsync().Result);
            var newId = cache.GetIdAsync(true).Result;
            Assert.NotEqual(id, newId);
            Assert.Equal(newId, cache.GetIdAsync().Result);

            var first = cache.GetLastAccessUtcAsync(1, 2).Result;
            Assert.Equal(first, cache.GetLastAccessUtcAsync(1, 2).Result);
            // Without the flag, key (1, 2) returns its stored time unchanged. Passing true
            // refreshes the time, which can only stay the same or move forward from the first
            // read.
            Assert.True(cache.GetLastAccessUtcAsync(1, 3, true).Result >= first);
            Assert.True(cache.GetLastAccessUtcAsync(1, 2, true).Result >= first);
        }

        [Fact]
        public void EnumHelpersGiveTheAttributes()
        {
            Assert.Equal(new short[] { 0, 1 }, EnumExtensions.ConvertEnumToList<EPlayerType>().Select(a => a.Index));
            Assert.Equal("Secondary Player", EnumExtensions.GetEnumAttribute(EPlayerType.SecondaryPlayer).Name);
            Assert.Equal("Primary Player", EnumExtensions.GetEnumByType<EPlayerType>("0").Name);
            // An index with no matching member gives null instead of throwing.
            Assert.Null(EnumExtensions.GetEnumByType<EPlayerType>("7"));
        }
    }
}
