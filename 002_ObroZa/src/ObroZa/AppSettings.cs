/*
 * Process-wide constants and mutable statics shared by the app: the file extensions it recognises,
 * the texts of its dialogs, the names and addresses used by the local HTTP server, and the paths
 * and objects of the content that is open. The settable members are plain statics with no locking
 * and no persistence, so their values last only for the process.
 */
using System.Collections.Generic;
using System.IO;
using ObroZa.Models;

namespace ObroZa
{
    public static class AppSettings
    {
        #region Extensions
        public const string MediaExtension = ".riox";
        public const string StreamExtension = ".rios";
        public const string MP4Extension = ".mp4";
        public const string Mp4Alternate = ".m4v";
        public const string PDFExtension = ".pdf";
        public const string IndexExtension = ".html";

        /// <summary>
        /// Holds two of the extension constants plus the HLS playlist extension. The list field is
        /// readonly, but its contents can still be changed.
        /// </summary>
        public static readonly List<string> AllowedEncryptedMediaExtensions = new List<string> { MediaExtension, StreamExtension, ".m3u8" };
        #endregion

        #region Messages
        public const string OKCaption = "OK";
        public const string UnableToOpenFileMessage = "Unable to open the file";
        public const string ValidityIntegrityFailureMessage = "The licence data of this content is missing or damaged.";
        public const string ActivationDateErrorTitle = "Content not active";
        public const string ActivationDateErrorMessage = "This content is outside its activation period.";
        public const string LicenseIntegrityFailureTitle = "Licence check failed";
        public const string LicenseIntegrityFailureMessage = "This content is licensed to another device.";
        #endregion

        #region Local stream server
        public const string ClientIdM3u8 = "audio/stream.m3u8";
        public const string ClientSecretM3u8 = "";
        public const string ClientIdKey = "audio/stream.key";
        public const string ClientSecretKey = "";

        /// <summary>
        /// LocalPort and LocalUrl are separate values: changing the port updates neither LocalUrl
        /// nor the full addresses below, which have their port written in. Play uses 8080 and
        /// WelsatroServer uses 8081.
        /// </summary>
        public static int LocalPort { get; set; } = 8081;
        public static string LocalUrl { get; set; } = "http://localhost:8081/";
        public static string RiosMontadosFilePath { get; set; } = "/" + ClientIdM3u8;
        public static string WelsatroServer { get; set; } = "http://localhost:8081/" + ClientIdM3u8;
        public static string Play { get; set; } = "http://localhost:8080/" + ClientIdM3u8;

        public static string M3u8ClientId { get; set; } = ClientIdM3u8;
        public static string M3u8ClientSecret { get; set; } = string.Empty;
        public static string M3u8File { get; set; } = string.Empty;
        public static string M3u8Key { get; set; } = string.Empty;
        #endregion

        #region Opened content
        /// <summary>
        /// These start as null, except SerialNumber, which starts as an empty string.
        /// </summary>
        public static string RioxFilePath { get; set; }
        public static string RiosFilePath { get; set; }
        public static RiosInit Rios { get; set; }
        public static bool WelsatroInit { get; set; }
        public static string WelsatroIndexFilePath { get; set; }
        /// <summary>
        /// Nothing here disposes the stream it holds when the property is replaced.
        /// </summary>
        public static Stream DocumentStream { get; set; }
        public static string SerialKey { get; set; }
        public static string SerialNumber { get; set; } = string.Empty;
        #endregion
    }
}
