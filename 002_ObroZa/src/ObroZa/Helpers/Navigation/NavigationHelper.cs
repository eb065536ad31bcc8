/*
 * Holds one shared INavigationService and creates a NavigationService on first read if none was
 * assigned.
 */
using ObroZa.Services.Navigation;

namespace ObroZa.Helpers.Navigation
{
    public static class NavigationHelper
    {
        static INavigationService _instance;

        public static INavigationService Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new NavigationService();
                return _instance;
            }
            // Assigning null makes the next read create a fresh NavigationService.
            set => _instance = value;
        }
    }
}
