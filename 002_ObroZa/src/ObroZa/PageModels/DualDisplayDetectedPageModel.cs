/*
 * Page model that adds no state or logic to its FreshMvvm base.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class DualDisplayDetectedPageModel : FreshBasePageModel
    {
        public DualDisplayDetectedPageModel()
        {

        }
    }
}
