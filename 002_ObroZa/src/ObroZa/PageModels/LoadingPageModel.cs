/*
 * Opens a content file, either handed in as navigation data or picked by the user, checks the
 * device and the file's licence data, and then pushes the page model that shows that content. Init
 * stores the incoming path and runs OpenContentCommand. That command first rejects virtual
 * machines and setups with more than one screen. It then gets a path from the property or from a
 * platform-specific picker and branches on the file extension. A .m3u8 file goes straight to
 * BrowserPageModel. Other allowed extensions are opened as a container whose serial, device key
 * and validity window must pass before anything launches. Paths, the serial key and a RiosInit
 * object are written to static AppSettings fields before each push.
 */
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Enums;
using ObroZa.Models;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using System;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    /// <summary>
    /// Page model behind the loading screen; navigation and settings arrive through the
    /// constructor, while the device service is fetched separately.
    /// </summary>
    public class LoadingPageModel : FreshBasePageModel
    {
        private readonly INavigationService _navigationService;
        private readonly ISettingsService _settingsService;
        readonly IDeviceService _deviceService;
        /// <summary>
        /// Path supplied through Init; when it is empty, OpenContentCommand asks the user to pick a
        /// file instead.
        /// </summary>
        public string WelsatroFilePath { get; set; }
        public LoadingPageModel(INavigationService navigationService, ISettingsService settingsService)
        {
            _navigationService = navigationService;
            // Resolved from the Xamarin.Forms DependencyService, unlike the two services injected
            // through the constructor.
            _deviceService = DependencyService.Get<IDeviceService>();
            _settingsService = settingsService;
        }
        public override void Init(object initData)
        {
            base.Init(initData);
            // Without init data nothing is opened automatically; the command must then be run from
            // the page.
            if (initData == null)
                return;
            // Convert.ToString accepts any object, so a non-string argument becomes its string
            // form.
            WelsatroFilePath = Convert.ToString(initData);
            // The path is passed as the command parameter, but the command body reads
            // WelsatroFilePath itself, so assigning the property first is what makes this path the
            // one used.
            OpenContentCommand.Execute(WelsatroFilePath);
        }

        /// <summary>
        /// Pops the current page model off the FreshMvvm navigation stack.
        /// </summary>
        public Command BackCommand =>
            new Command(async () =>
            {
                await CoreMethods.PopPageModel();
            });

        /// <summary>
        /// Each access builds a new Command around an async lambda, so Execute returns before the
        /// picking and navigation inside have finished.
        /// </summary>
        public Command OpenContentCommand =>
            new Command(async () =>
            {
                // The environment checks run before any file work and sit outside the try block
                // below, so an exception thrown by them is not caught by its alert.
                if(_deviceService.IsDeviceRunningOnVm())
                {
                    _navigationService.SwitchNavigation(ENavigationStacks.DeviceRunningOnVm, this);
                    return;
                }
                 
                // Two or more active screens count as a dual display and switch to that navigation
                // stack.
                if(_deviceService.ActiveScreens() > 1)
                {
                    _navigationService.SwitchNavigation(ENavigationStacks.DualDisplayDetected, this);
                    return;
                }

                try
                {
                    var strFilePath = string.Empty;
                    // With no path supplied, each platform picks a file its own way; a platform
                    // not listed here leaves the path empty.
                    if (string.IsNullOrEmpty(WelsatroFilePath))
                    {
                        switch (Xamarin.Forms.Device.RuntimePlatform)
                        {
                            case Xamarin.Forms.Device.iOS:
                            case Xamarin.Forms.Device.macOS:
                                // iOS and macOS use the platform IFilePickerService and take its
                                // FilePath as is.
                                var pickedFile = await DependencyService.Get<IFilePickerService>().GetFileAsync();
                                strFilePath = pickedFile.FilePath;
                                break;
                            case Xamarin.Forms.Device.Android:
                                // Android calls DrivesId with an empty string before showing the
                                // Xamarin.Essentials picker; a cancelled pick returns null and
                                // leaves the path empty.
                                _deviceService.DrivesId("");
                                var result = await FilePicker.PickAsync();
                                if (result != null)
                                {
                                    strFilePath = result.FullPath;
                                }
                                break;
                            case Xamarin.Forms.Device.UWP:
                            case Xamarin.Forms.Device.WPF:
                                // UWP and WPF copy the picked file into an ObroZa folder under the
                                // cache directory and use the copy, so picking a.bin gives
                                // cache/ObroZa/a.bin; File.Create overwrites an earlier copy with
                                // the same name.
                                var filePick = await FilePicker.PickAsync();
                                if (filePick != null)
                                {
                                    var path = FileSystem.CacheDirectory;
                                    if (!Directory.Exists(Path.Combine(path, "ObroZa")))
                                    {
                                        Directory.CreateDirectory(Path.Combine(path, "ObroZa"));
                                    }
                                    using (var fileST = File.Create(Path.Combine(path, "ObroZa", filePick.FileName)))
                                    using (var pickedST = await filePick.OpenReadAsync())
                                        await pickedST.CopyToAsync(fileST);
                                    strFilePath = Path.Combine(path, "ObroZa", filePick.FileName);
                                }
                                break;
                        }
                    }
                    else
                        strFilePath = WelsatroFilePath;

                    // An empty path, from a cancelled pick or an unlisted platform, ends the
                    // command without any message.
                    if (string.IsNullOrEmpty(strFilePath))
                        return;
                    #region MP4-HLS

                    // GetExtension keeps the leading dot, and the match against
                    // AllowedEncryptedMediaExtensions is exact and case-sensitive; a file whose
                    // extension is not in that list is ignored silently.
                    var strExtn = Path.GetExtension(strFilePath);
                    if (AppSettings.AllowedEncryptedMediaExtensions.Any(a => a == strExtn))
                    {
                        // A playlist skips the container checks; the index path becomes
                        // Welsatro.index in the playlist's folder, so /m/show/list.m3u8 gives
                        // /m/show/Welsatro.index.
                        if (Path.GetExtension(strFilePath).Equals(".m3u8"))
                        {
                            AppSettings.WelsatroIndexFilePath = Path.GetDirectoryName(strFilePath);
                            AppSettings.WelsatroIndexFilePath = Path.GetFullPath(Path.Combine(AppSettings.WelsatroIndexFilePath, "Welsatro.index"));
                            await CoreMethods.PushPageModel<BrowserPageModel>(strFilePath, true);
                        }
                        else
                        {
                            // Any other allowed file is opened as a container with the DbSettings
                            // passcode; its metadata is copied into locals so the container can be
                            // closed before the checks run.
                            var container = DependencyService.Get<IContainerService>();
                            container.Open(strFilePath, DbSettings.Passcode, false);

                            #region Read Container for the actual Extension
                            var extension = container.@extension;
                            var serial = container.serialkey;
                            // SerialKey is stored globally before validation, so it is set even
                            // when the checks below reject the file.
                            AppSettings.SerialKey = serial;
                            var device = container.devicekey;
                            var validitytype = (EValidityTypes)container.validitytype;
                            var starttime = container.activationstartdate;
                            var endtime = container.activationenddate;
                            var validity = container.validityindays;

                            #endregion

                            #region Close Container
                            container.Close();
                            #endregion

                            // A missing serial or device key means the file fails integrity and is
                            // not opened.
                            if (string.IsNullOrEmpty(serial) || string.IsNullOrEmpty(device))
                            {
                                await CoreMethods.DisplayAlert(AppSettings.UnableToOpenFileMessage, AppSettings.ValidityIntegrityFailureMessage, AppSettings.OKCaption);
                                return;
                            }
                            else
                            {
                                // AccessForLife skips the date checks. FixedDate accepts the
                                // current UTC time when it lies between start and end, both
                                // inclusive.
                                if (validitytype != EValidityTypes.AccessForLife)
                                {
                                    if (validitytype == EValidityTypes.FixedDate)
                                    {
                                        if (!(DateTime.UtcNow >= starttime && DateTime.UtcNow <= endtime))
                                        {
                                            await CoreMethods.DisplayAlert(AppSettings.ActivationDateErrorTitle, AppSettings.ActivationDateErrorMessage, AppSettings.OKCaption);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // Other validity types count validityindays from the
                                        // start, so a start on day 0 with 30 days allows use up to
                                        // the same time of day on day 30.
                                        var endday = starttime.AddDays(validity);
                                        if (!(DateTime.UtcNow >= starttime && DateTime.UtcNow <= endday))
                                        {
                                            await CoreMethods.DisplayAlert(AppSettings.ActivationDateErrorTitle, AppSettings.ActivationDateErrorMessage, AppSettings.OKCaption);
                                            return;
                                        }
                                    }
                                }


                                // Device binding: on Android the container's device key only has
                                // to occur somewhere inside AppSettings.SerialNumber, while every
                                // other platform requires DriveId of the file's path to equal the
                                // key exactly.
                                switch (Device.RuntimePlatform)
                                {
                                    case Device.Android:
                                        if (AppSettings.SerialNumber.Contains(device))
                                        {
                                            // CANPlay owned by license user
                                        }
                                        else
                                        {
                                            await CoreMethods.DisplayAlert(AppSettings.LicenseIntegrityFailureTitle, AppSettings.LicenseIntegrityFailureMessage, AppSettings.OKCaption);
                                            return;
                                        }
                                        break;
                                    default:
                                        if (_deviceService.DriveId(strFilePath) != device)
                                        {
                                            await CoreMethods.DisplayAlert(AppSettings.LicenseIntegrityFailureTitle, AppSettings.LicenseIntegrityFailureMessage, AppSettings.OKCaption);
                                            return;
                                        }
                                        break;
                                }


                                #region Launch Content
                                // The outer extension, lower-cased here, picks the branch; for the
                                // media container, the extension stored inside it then picks what
                                // to launch, and any unmatched combination does nothing.
                                switch (strExtn.ToLower())
                                {
                                    case AppSettings.MediaExtension:
                                        switch (extension.ToLower())
                                        {
                                            case AppSettings.MP4Extension:
                                            case AppSettings.Mp4Alternate:
                                                // RioxFilePath is set before the platform switch, so
                                                // every player branch below sees it.
                                                AppSettings.RioxFilePath = strFilePath;
                                                switch (Xamarin.Forms.Device.RuntimePlatform)
                                                {
                                                    case Xamarin.Forms.Device.iOS:
                                                        // iOS chooses between two player page models by the
                                                        // CurrentPlayer setting; a value matching neither
                                                        // enum member pushes nothing.
                                                        switch ((EPlayerType)_settingsService.CurrentPlayer)
                                                        {
                                                            case EPlayerType.PrimaryPlayer:
                                                                await CoreMethods.PushPageModel<PlatformPlayRioxPageModel>(strFilePath, true, false);
                                                                break;
                                                            case EPlayerType.SecondaryPlayer:
                                                                await CoreMethods.PushPageModel<PlatformVlcPlayRioxPageModel>(strFilePath, true, false);
                                                                break;
                                                        }
                                                        break;
                                                    case Xamarin.Forms.Device.Android:
                                                    case Xamarin.Forms.Device.WPF:
                                                        // Android and WPF push the VLC page model without
                                                        // the path as init data; the path was stored in
                                                        // AppSettings.RioxFilePath just above.
                                                        await CoreMethods.PushPageModel<VlcMediaElementPlayRioxPageModel>();
                                                        break;
                                                    case Xamarin.Forms.Device.UWP:
                                                        await CoreMethods.PushPageModel<PlatformPlayRioxPageModel>(strFilePath, true, false);
                                                        break;
                                                    case Xamarin.Forms.Device.macOS:
                                                        await CoreMethods.PushPageModel<PlayRioxPageModel>(strFilePath, true, false);
                                                        break;
                                                }
                                                break;
                                            // Only iOS has a PDF viewer; Android, UWP and WPF get
                                            // NotImplementedPageModel, and macOS pushes nothing.
                                            case AppSettings.PDFExtension:
                                                switch (Xamarin.Forms.Device.RuntimePlatform)
                                                {
                                                    case Xamarin.Forms.Device.iOS:
                                                        await CoreMethods.PushPageModel<PlatformPlayPdfPageModel>(strFilePath, true, false);
                                                        break;
                                                    case Xamarin.Forms.Device.Android:
                                                    case Xamarin.Forms.Device.UWP:
                                                    case Xamarin.Forms.Device.WPF:
                                                        await CoreMethods.PushPageModel<NotImplementedPageModel>();
                                                        break;
                                                }
                                                break;
                                            case AppSettings.IndexExtension:
                                                // Here WelsatroIndexFilePath holds the folder
                                                // itself, whereas the .m3u8 branch stores a file
                                                // path inside that folder.
                                                AppSettings.WelsatroIndexFilePath = Path.GetDirectoryName(strFilePath);
                                                await CoreMethods.PushPageModel<IndexPageModel>(strFilePath, true);
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case AppSettings.StreamExtension:
                                        // A fresh RiosInit is built with the file path and the
                                        // M3u8 and Key client id and secret pairs from
                                        // AppSettings, and WelsatroInit is set, all before the
                                        // player is pushed.
                                        AppSettings.RiosFilePath = strFilePath;
                                        AppSettings.Rios = new RiosInit();
                                        AppSettings.WelsatroInit = true;
                                        AppSettings.Rios.FilePath = strFilePath;
                                        AppSettings.Rios.M3u8ClientId = AppSettings.ClientIdM3u8;
                                        AppSettings.Rios.M3u8ClientSecret = AppSettings.ClientSecretM3u8;
                                        AppSettings.Rios.KeyClientId = AppSettings.ClientIdKey;
                                        AppSettings.Rios.KeyClientSecret = AppSettings.ClientSecretKey;

                                        // UWP, WPF and macOS share one page model and Android has
                                        // its own; none of them gets the path as init data, and
                                        // iOS passes null explicitly.
                                        switch (Xamarin.Forms.Device.RuntimePlatform)
                                        {
                                            case Xamarin.Forms.Device.UWP:
                                            case Xamarin.Forms.Device.WPF:
                                            case Xamarin.Forms.Device.macOS:
                                                await CoreMethods.PushPageModel<PlayRiosPageModel>();
                                                break;
                                            case Xamarin.Forms.Device.Android:
                                                await CoreMethods.PushPageModel<PlayRiosForAndroidPageModel>();
                                                break;
                                            case Xamarin.Forms.Device.iOS:
                                                await CoreMethods.PushPageModel<PlatformVlcPlayRiosPageModel>(null, true);
                                                break;
                                        }

                                        break;
                                    default:
                                        break;
                                }
                                #endregion
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception e)
                {
                    // Any exception from the pickers, file copy, container or navigation is shown
                    // in an alert with its full ToString text rather than escaping the command.
                    await CoreMethods.DisplayAlert("ObroZa", $"Something went wrong {e.ToString()}", AppSettings.OKCaption);
                }
            });
    }
}
