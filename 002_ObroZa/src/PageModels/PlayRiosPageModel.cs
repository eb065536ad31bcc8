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
            SourceUrl = "https://media.example/video/upload/q_10/v1553360761/AAA/bbb.mp4";
        }
    }
}
