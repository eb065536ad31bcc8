/*
 * Shared constants for serving container files over HTTP: the path separator put in front of file
 * names, and a table from file extension to MIME type, with application/octet-stream as the
 * fallback type.
 */
using System.Collections.Generic;

namespace ObroZa
{
    public static class Tools
    {
        public const string PathSeparatorStr = "/";
        public const string StandardContentType = "application/octet-stream";

        /// <summary>
        /// The default comparer matches keys case-sensitively, so ".PDF" is not found.
        /// </summary>
        public static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>
        {
            { ".m3u8", "application/vnd.apple.mpegurl" },
            { ".ts", "video/mp2t" },
            { ".mp4", "video/mp4" },
            { ".m4v", "video/mp4" },
            { ".pdf", "application/pdf" },
            { ".html", "text/html" },
            { ".css", "text/css" },
            { ".js", "application/javascript" },
            { ".png", "image/png" },
            { ".jpg", "image/jpeg" },
        };
    }
}
