/*
 * Page model with no members beyond an empty constructor.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class PlatformVlcPlayRioxPageModel : FreshBasePageModel
    {
        public PlatformVlcPlayRioxPageModel()
        {
        }
    }
}
