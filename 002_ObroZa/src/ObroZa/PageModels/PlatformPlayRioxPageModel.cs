/*
 * Page model with no state or behaviour of its own.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class PlatformPlayRioxPageModel : FreshBasePageModel
    {
        public PlatformPlayRioxPageModel()
        {
        }
    }
}
