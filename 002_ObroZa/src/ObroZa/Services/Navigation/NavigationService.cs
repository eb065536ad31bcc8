/*
 * Replaces the app's whole navigation stack with a new FreshMvvm container whose root is the page
 * model chosen by the enum value. Any pages pushed before are dropped.
 */
using FreshMvvm;
using ObroZa.Enums;
using ObroZa.PageModels;
using Xamarin.Forms;

namespace ObroZa.Services.Navigation
{
    public class NavigationService : INavigationService
    {
        public void SwitchNavigation(ENavigationStacks eNavigationStacks, FreshBasePageModel page)
        {
            Page root;
            switch (eNavigationStacks)
            {
                case ENavigationStacks.DeviceRunningOnVm:
                    root = FreshPageModelResolver.ResolvePageModel<RunningOnVmPageModel>();
                    break;
                case ENavigationStacks.DualDisplayDetected:
                    root = FreshPageModelResolver.ResolvePageModel<DualDisplayDetectedPageModel>();
                    break;
                case ENavigationStacks.ProductExpired:
                    root = FreshPageModelResolver.ResolvePageModel<ProductExpiredPageModel>();
                    break;
                // Any value other than the three listed, including enum members added later, roots
                // the stack at the main page.
                default:
                    root = FreshPageModelResolver.ResolvePageModel<MainPageModel>();
                    break;
            }

            // Setting MainPage swaps the root, so back navigation cannot reach the pages shown
            // before.
            Application.Current.MainPage = new FreshNavigationContainer(root);
        }
    }
}
