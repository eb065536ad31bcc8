/*
 * Page model that only inherits FreshBasePageModel behaviour.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class PlatformVlcPlayRiosPageModel : FreshBasePageModel
    {
        public PlatformVlcPlayRiosPageModel()
        {
        }
    }
}
