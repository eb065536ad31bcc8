/*
 * Page model relying entirely on FreshBasePageModel behaviour.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class RunningOnVmPageModel : FreshBasePageModel
    {
        public RunningOnVmPageModel()
        {
        }
    }
}
