/*
 * Exposes AppSettings.WelsatroServer as SourceUrl, captured once when the page model is
 * constructed.
 */
using FreshMvvm;
using ObroZa.Helpers;

namespace ObroZa.PageModels
{
    public class PlayRiosPageModel : FreshBasePageModel
    {
        private string _sourceUrl;

        public string SourceUrl
        {
            get
            {
                return _sourceUrl;
            }
            set
            {
                _sourceUrl = value;
            }
        }

        public PlayRiosPageModel()
        {
            // Later changes to the setting do not reach this instance.
            SourceUrl = AppSettings.WelsatroServer;
        }
    }
}
