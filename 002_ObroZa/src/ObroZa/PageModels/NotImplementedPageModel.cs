/*
 * Page model that adds nothing beyond what FreshBasePageModel supplies.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class NotImplementedPageModel : FreshBasePageModel
    {
        public NotImplementedPageModel()
        {
        }
    }
}
