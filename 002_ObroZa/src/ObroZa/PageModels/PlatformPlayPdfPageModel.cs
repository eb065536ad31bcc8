/*
 * Opens a container whose source string arrives as init data, through the IContainerService
 * dependency service, then reads one file from it as a stream and publishes that stream on
 * AppSettings.DocumentStream. ViewIsDisappearing closes both stream references and the container,
 * releasing what Init opened.
 */
using System;
using System.IO;
using FreshMvvm;
using ObroZa.Contracts;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class PlatformPlayPdfPageModel : FreshBasePageModel
    {
        private Stream _documentStream;
        private IContainerService _iContainerService;

        public Stream DocumentStream
        {
            get { return _documentStream; }
            set { _documentStream = value; }
        }


        public override void Init(object initData)
        {
            base.Init(initData);

            // Without init data no container is opened, and DocumentStream stays null.
            if (initData == null)
            {
                return;
            }

            var source = (string )initData;

            _iContainerService = DependencyService.Get<IContainerService>();

            _iContainerService.Open(source, DbSettings.Passcode, false);

            DocumentStream = _iContainerService.OpenFile(_iContainerService.filename,
                DbSettings.Passcode, "");

            AppSettings.DocumentStream = DocumentStream;
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            AppSettings.DocumentStream?.Close();
            DocumentStream?.Close();
            _iContainerService?.Close(false);
        }
    }
}
