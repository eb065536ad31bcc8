/*
 * Opens containers the way the program opens a file and checks which refusal the user sees. The
 * containers carry another machine's device key, so once the machine checks pass, the licence
 * check fails. Which page or alert appears therefore depends on whether the machine is virtual or
 * has more than one screen. Other tests cover picking a file through standard input when no path
 * is given, refusals for missing or expired licence data, and the stream handed on by the PDF page
 * model.
 */
using System;
using System.IO;
using System.Linq;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Enums;
using ObroZa.PageModels;
using ObroZa.Pages;
using ObroZa.WPF;
using Xamarin.Forms;
using Xunit;

namespace ObroZa.Tests
{
    public class OpeningTests
    {
        /// <summary>
        /// This is stored as the device key and differs from this machine's drive id, so a licence
        /// that is otherwise valid still fails the integrity check.
        /// </summary>
        private const string OtherDevice = "volume-of-another-machine";

        private static App Open(string filePath)
        {
            var app = Host.Start();
            Program.OpenFile(app, filePath).Wait();
            return app;
        }

        /// <summary>
        /// Each call uses a new GUID for the name, which keeps containers apart in the shared
        /// folder.
        /// </summary>
        private static string Video(object licence) =>
            Containers.Make(Guid.NewGuid() + AppSettings.MediaExtension, licence, ("/video.mp4", Containers.Data("video.mp4")));

        [Fact]
        public void TheMachineIsCheckedFirst()
        {
            var device = new DeviceService();
            var path = Video(new { serialkey = "S-1", devicekey = OtherDevice, validitytype = (long)EValidityTypes.AccessForLife, extension = ".mp4", filename = "/video.mp4" });
            // The container's drive must be among the drives the device lists. A file and its
            // folder must also give the same drive id.
            Assert.Contains(device.DriveId(path), device.DrivesId());
            Assert.Equal(device.DriveId(path), device.DriveId(Path.GetDirectoryName(path)));

            var app = Open(path);
            var page = ((NavigationPage)app.MainPage).CurrentPage;
            // The machine checks come before the licence check. A virtual machine or a second
            // screen stops the open before the licence failure can appear.
            if (device.IsDeviceRunningOnVm())
                Assert.IsType<RunningOnVmPage>(page);
            else if (device.ActiveScreens() > 1)
                Assert.IsType<DualDisplayDetectedPage>(page);
            else
                Assert.True(Screen.Shows(AppSettings.LicenseIntegrityFailureMessage), Screen.Text);
        }

        [Fact]
        public void WithoutAPathTheFileIsPicked()
        {
            var licence = new { serialkey = "S-1", devicekey = OtherDevice, validitytype = (long)EValidityTypes.AccessForLife };
            var picked = Video(licence);
            var app = Host.Start();
            // With no path given, the file name is read from standard input, so the picked file is
            // supplied as console input.
            Console.SetIn(new StringReader(picked));
            Host.Push<LoadingPageModel>(app).OpenContentCommand.Execute(null);
            Assert.True(Screen.Shows(AppSettings.LicenseIntegrityFailureMessage));
            // The picked file is copied byte for byte into the cache folder. The check on this
            // process's open descriptors confirms that none still points at the picked file.
            Assert.Equal(File.ReadAllBytes(picked), File.ReadAllBytes(Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, "ObroZa", Path.GetFileName(picked))));
            Assert.DoesNotContain(picked, Directory.GetFiles("/proc/self/fd").Select(fd => new FileInfo(fd).LinkTarget));

            app = Host.Start(Device.iOS);
            Console.SetIn(new StringReader(Video(licence)));
            Host.Push<LoadingPageModel>(app).OpenContentCommand.Execute(null);
            Assert.True(Screen.Shows(AppSettings.LicenseIntegrityFailureMessage));
            Screen.Clear();
            // Empty input on iOS shows the picker, and no alert appears during the wait that
            // follows.
            Console.SetIn(new StringReader(""));
            Host.Push<LoadingPageModel>(app).OpenContentCommand.Execute(null);
            Assert.True(Screen.Shows("file picker"));
            Assert.False(Screen.Shows("alert:", 500));
        }

        [Fact]
        public void LicenceAndValidityRefusalsAreShown()
        {
            var now = DateTime.UtcNow;
            // Without a serial key, the validity check fails whatever the validity type.
            Open(Video(new { devicekey = OtherDevice, validitytype = (long)EValidityTypes.AccessForLife }));
            Assert.True(Screen.Shows($"alert: {AppSettings.UnableToOpenFileMessage} | {AppSettings.ValidityIntegrityFailureMessage}"));

            // A fixed-date licence whose end date was a day ago is refused with the activation
            // date error.
            Open(Video(new { serialkey = "S-1", devicekey = OtherDevice, validitytype = (long)EValidityTypes.FixedDate, activationstartdate = now.AddDays(-9), activationenddate = now.AddDays(-1) }));
            Assert.True(Screen.Shows($"alert: {AppSettings.ActivationDateErrorTitle} | {AppSettings.ActivationDateErrorMessage}"));

            // Validity in days counts from the start date. A licence started 9 days ago with 8
            // days ended a day ago, so it is refused the same way.
            Open(Video(new { serialkey = "S-1", devicekey = OtherDevice, validitytype = (long)EValidityTypes.ValidityInDays, activationstartdate = now.AddDays(-9), validityindays = 8 }));
            Assert.True(Screen.Shows($"alert: {AppSettings.ActivationDateErrorTitle} | {AppSettings.ActivationDateErrorMessage}"));

            // Access for life passes despite the past dates and reaches the device check, which
            // fails on the other machine's key.
            Open(Video(new { serialkey = "S-1", devicekey = OtherDevice, validitytype = (long)EValidityTypes.AccessForLife, activationstartdate = now.AddDays(-9), activationenddate = now.AddDays(-1) }));
            Assert.True(Screen.Shows($"alert: {AppSettings.LicenseIntegrityFailureTitle} | {AppSettings.LicenseIntegrityFailureMessage}"));

            // A licence started a day ago with 8 days passes the date check and then fails the
            // device check. By that point the serial key has already been stored.
            Open(Video(new { serialkey = "S-1", devicekey = OtherDevice, validitytype = (long)EValidityTypes.ValidityInDays, activationstartdate = now.AddDays(-1), validityindays = 8 }));
            Assert.True(Screen.Shows($"alert: {AppSettings.LicenseIntegrityFailureTitle} | {AppSettings.LicenseIntegrityFailureMessage}"));
            Assert.Equal("S-1", AppSettings.SerialKey);

            // A file with the media extension that is not a vault produces the generic error
            // alert.
            Open(Containers.MakeFile(Guid.NewGuid() + AppSettings.MediaExtension, "not a container"));
            Assert.True(Screen.Shows("alert: ObroZa | Something went wrong"));

            // Without the media extension, nothing is opened and no alert appears.
            Open(Containers.MakeFile(Guid.NewGuid().ToString(), "not a container"));
            Assert.False(Screen.Shows("alert:", 500));
        }

        [Fact]
        public void ThePdfPageModelHandsOnTheDocumentStream()
        {
            var document = Containers.Data("index.m3u8");
            // The bytes of index.m3u8 serve only as document content; the check is that the page
            // model hands them on unchanged.
            var path = Containers.Make("document" + AppSettings.MediaExtension, new { extension = ".pdf", filename = "/document.pdf" }, ("/document.pdf", document));
            var app = Host.Start(Device.iOS);
            var model = Host.Push<PlatformPlayPdfPageModel>(app, path);
            var read = new MemoryStream();
            model.DocumentStream.CopyTo(read);
            Assert.Equal(document, read.ToArray());
            // The same stream object is also set on AppSettings.
            Assert.Same(model.DocumentStream, AppSettings.DocumentStream);

            Host.Pop(app);
            // Popping the page leaves the container service inactive.
            Assert.False(DependencyService.Get<IContainerService>().Active);

            // Pushing with no path and popping again must not throw.
            Host.Push<PlatformPlayPdfPageModel>(app);
            Host.Pop(app);
        }
    }
}
