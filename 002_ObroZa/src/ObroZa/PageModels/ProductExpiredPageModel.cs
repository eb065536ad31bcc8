/*
 * Page model whose only member is an empty constructor.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class ProductExpiredPageModel : FreshBasePageModel
    {
        public ProductExpiredPageModel()
        {
        }
    }
}
