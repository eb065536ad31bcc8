/*
 * Builds every pick on one Xamarin.Essentials FilePicker pick; multiple-file and folder picks
 * derive from that single chosen file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ObroZa.Contracts;
using ObroZa.Models;
using Xamarin.Essentials;

namespace ObroZa.WPF
{
    /// <summary>
    /// Picks files through the system's file dialog.
    /// </summary>
    public class FilePickerService : IFilePickerService
    {
        public async Task<PickedFile> GetFileAsync()
        {
            var result = await FilePicker.PickAsync();
            // A cancelled pick still gives a PickedFile, with FilePath null.
            return new PickedFile { FilePath = result?.FullPath };
        }

        public async Task<List<PickedFile>> GetFilesAsync()
        {
            var file = await GetFileAsync();
            // Holds at most one file; a cancelled pick gives an empty list.
            return file.FilePath == null ? new List<PickedFile>() : new List<PickedFile> { file };
        }

        public async Task<List<PickedFile>> GetFilesFromFolderAsync(bool Recursive = true, int MaxFiles = 100)
        {
            // The folder is the directory of one picked file.
            var folder = await GetFolderAsync();
            if (folder == null)
                return new List<PickedFile>();
            // Take stops the lazy enumeration after MaxFiles paths, which is 100 by default.
            return Directory.EnumerateFiles(folder, "*", Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Take(MaxFiles).Select(path => new PickedFile { FilePath = path }).ToList();
        }

        public async Task<string> GetFolderAsync()
        {
            var file = await GetFileAsync();
            return file.FilePath == null ? null : Path.GetDirectoryName(file.FilePath);
        }
    }
}
