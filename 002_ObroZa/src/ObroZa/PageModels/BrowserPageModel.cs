/*
 * Holds the address a page shows, set from the navigation data given to Init.
 */
using System;
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class BrowserPageModel : FreshBasePageModel
    {
        private string _sourceUrl;
        
        public string SourceUrl
        {
            get { return _sourceUrl; }
            set { _sourceUrl = value; }
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // Without navigation data, SourceUrl keeps whatever value it had.
            if(initData is null)
            {
                return;
            }

            SourceUrl = Convert.ToString(initData);
        }
    }
}
