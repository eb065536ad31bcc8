/*
 * Starts the app once and checks the platform, that the navigation root shows and logs MainPage,
 * and that Host.Answers reports the key URL within the default wait. It then builds every page
 * that has a XAML resource.
 */
using System;
using System.Linq;
using ObroZa.Pages;
using ObroZa.WPF;
using Xamarin.Forms;
using Xunit;

namespace ObroZa.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsMainPageServesAndBuildsEveryPageFromItsXaml()
        {
            Screen.Clear();
            var app = Program.Start();

            Assert.Equal(Device.WPF, Device.RuntimePlatform);
            Assert.IsType<MainPage>(((NavigationPage)app.MainPage).CurrentPage);
            Assert.True(Screen.Shows("page: ObroZa.Pages.MainPage"));

            Assert.True(Screen.Until(() => Host.Answers("http://localhost:8081/api/key")));

            var assembly = typeof(App).Assembly;
            var xamlFiles = assembly.GetManifestResourceNames().Where(name => name.EndsWith(".xaml")).ToList();
            var pages = assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(ContentPage)) && xamlFiles.Any(name => name.EndsWith("." + type.Name + ".xaml"))).ToList();
            // Pages are matched by a resource name ending in "." + type name + ".xaml", and
            // exactly one XAML resource must match no page; with 5 resources, 4 pages are
            // expected.
            Assert.Equal(xamlFiles.Count - 1, pages.Count);
            foreach (var page in pages)
                Assert.NotNull(((ContentPage)Activator.CreateInstance(page)).Content);
        }
    }
}
