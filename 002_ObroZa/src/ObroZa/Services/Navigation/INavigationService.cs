/*
 * Declares one method that switches to a given navigation stack and page model.
 */
using FreshMvvm;
using ObroZa.Enums;

namespace ObroZa.Services.Navigation
{
    public interface INavigationService
    {
        void SwitchNavigation(ENavigationStacks eNavigationStacks, FreshBasePageModel page);
    }
}
