/*
 * Declares async picking of one file, several files, the files of a folder, or a folder path.
 */
using ObroZa.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObroZa.Contracts
{
    public interface IFilePickerService
    {
        Task<PickedFile> GetFileAsync();
        Task<List<PickedFile>> GetFilesAsync();
        /// <summary>
        /// Callers that omit arguments pass Recursive true and MaxFiles 100.
        /// </summary>
        Task<List<PickedFile>> GetFilesFromFolderAsync(bool Recursive = true, int MaxFiles = 100);
        Task<string> GetFolderAsync();

    }
}
