/*
 * Page model without any state or behaviour of its own.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class PlayPageModel : FreshBasePageModel
    {
        public PlayPageModel()
        {
        }
    }
}
