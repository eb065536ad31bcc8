/*
 * Page model that keeps no state and runs no logic.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class PlayRioxPageModel : FreshBasePageModel
    {
        public PlayRioxPageModel()
        {
        }
    }
}
