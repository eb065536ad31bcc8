/*
 * Page model for the main page: its two commands push the loading and settings pages. Each
 * property read builds a new Command.
 */
using FreshMvvm;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class MainPageModel : FreshBasePageModel
    {
        public Command ButtonCommand =>
            new Command(async () =>
            {
                await CoreMethods.PushPageModel<LoadingPageModel>();
            });

        public Command PauseButtonCommand =>
            new Command(async () =>
            {
                await CoreMethods.PushPageModel<SettingsPageModel>();
            });
    }
}
