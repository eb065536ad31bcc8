/*
 * Mutable state for one picked file: its path, plus flags, progress values, a message and content
 * identifiers that other code sets as work on the file goes on. Name, extension and type are
 * computed from FilePath on every read rather than stored. The other members are plain
 * field-backed accessors with no validation.
 */
using System.Collections.Generic;
using System.IO;

namespace ObroZa.Models
{
    public class PickedFile
    {
        int _id;
        string _filePath;
        bool _isRunning;
        bool _encrypted;
        bool _hasError;
        string _message;
        string _successColor;
        bool _deleted;
        bool _published;
        bool _uploaded;
        int _contentId;
        int _contentKey;
        string _contentName;
        short _revision;
        float _progress;
        string _progressText;
        /// <summary>
        /// Keys are lowercase because Extension lowercases before the lookup. Only ".mp4" is
        /// listed, so every other extension reports "file". Each instance builds its own copy of
        /// this dictionary.
        /// </summary>
        Dictionary<string, string> fileTypeDic = new Dictionary<string, string>
    {
        { ".mp4", "video" }
    };

        public int Id { get => _id; set => _id = value; }

        public string FilePath { get => _filePath; set => _filePath = value; }

        public string FileName { get => Path.GetFileName(FilePath); }

        public string FileNameWithoutExtension { get => Path.GetFileNameWithoutExtension(FilePath); }

        /// <summary>
        /// FilePath must be set before reading Extension or FileType, since ToLower runs on the
        /// GetExtension result. For example, "Clip.MP4" gives ".mp4", and a path with no extension
        /// gives an empty string.
        /// </summary>
        public string Extension { get => Path.GetExtension(FilePath).ToLower(); }

        public string FileType
        {
            get
            {
                string fileType;
                // Example: ".mp4" finds "video", while ".pdf" or an empty extension misses the
                // dictionary and falls back to "file".
                if (!fileTypeDic.TryGetValue(Extension, out fileType))
                    return "file";
                else
                    return fileType;
            }
        }

        public bool IsRunning { get => _isRunning; set => _isRunning = value; }

        public bool Encrypted { get => _encrypted; set => _encrypted = value; }

        public bool HasError { get => _hasError; set => _hasError = value; }

        public string Message { get => _message; set => _message = value; }

        public string SuccessColor { get => _successColor; set => _successColor = value; }

        public bool Deleted { get => _deleted; set => _deleted = value; }

        public bool Published { get => _published; set => _published = value; }

        public bool Uploaded { get => _uploaded; set => _uploaded = value; }

        public int ContentId { get => _contentId; set => _contentId = value; }

        public int ContentKey { get => _contentKey; set => _contentKey = value; }

        public string ContentName { get => _contentName; set => _contentName = value; }

        public short Revision { get => _revision; set => _revision = value; }

        public float Progress { get => _progress; set => _progress = value; }

        public string ProgressText { get => _progressText; set => _progressText = value; }
    }
}
