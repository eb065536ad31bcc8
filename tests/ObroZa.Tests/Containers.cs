/*
 * Builds test containers on disk. Make writes each given file into a new CBFS Storage vault opened
 * with the app's passcode. It then adds an empty metadata entry whose file tags hold the licence
 * fields, taken from the properties of an anonymous object. MakeFile writes plain text, for cases
 * that must not be a container. Every file goes into one temporary folder created the first time
 * the class is used.
 */
using System;
using System.IO;
using callback.CBFSStorage;
using ObroZa.WPF;

namespace ObroZa.Tests
{
    /// <summary>
    /// Containers made as a publisher makes them: a vault holding the content, its licence data as tags.
    /// </summary>
    public static class Containers
    {
        /// <summary>
        /// Every name is joined to this one folder, so reusing a file name replaces the earlier
        /// file.
        /// </summary>
        private static readonly string Folder = Directory.CreateTempSubdirectory("obroza-containers").FullName;

        public static byte[] Data(string name) => File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", name));

        public static string Make(string fileName, object metadata, params (string Path, byte[] Data)[] files)
        {
            var path = Path.Combine(Folder, fileName);
            using (var vault = new Cbvault { VaultFile = path, VaultPassword = DbSettings.Passcode })
            {
                vault.OpenVault(Constants.CBFSSTORAGE_OM_CREATE_ALWAYS);
                foreach (var (name, data) in files)
                {
                    // Entry paths must contain a slash. For "/audio/seg0.ts" the directory is
                    // "/audio"; for "/video.mp4" it is empty, so no directory is created.
                    var directory = name.Substring(0, name.LastIndexOf('/'));
                    if (directory.Length > 0 && !vault.FileExists(directory))
                        vault.CreateDirectory(directory, true);
                    using (var stream = vault.OpenFile(name, Constants.CBFSSTORAGE_FOM_CREATE_NEW, true, true, ""))
                        stream.Write(data, 0, data.Length);
                }
                // The metadata entry is created empty and closed at once; it exists only to carry
                // the tags.
                vault.OpenFile(ContainerService.MetadataEntry, Constants.CBFSSTORAGE_FOM_CREATE_NEW, true, true, "").Close();
                foreach (var tag in metadata.GetType().GetProperties())
                {
                    // Property names become tag names exactly as written. A null value matches no
                    // case, so it adds no tag.
                    switch (tag.GetValue(metadata))
                    {
                        case string text: vault.SetFileTagAsString(ContainerService.MetadataEntry, tag.Name, text); break;
                        case bool flag: vault.SetFileTagAsBoolean(ContainerService.MetadataEntry, tag.Name, flag); break;
                        case DateTime date: vault.SetFileTagAsDateTime(ContainerService.MetadataEntry, tag.Name, date); break;
                        // Any other value, such as a long validity type or an int day count, is
                        // stored as a 64-bit number. A value that Convert cannot turn into Int64
                        // throws.
                        case object number: vault.SetFileTagAsNumber(ContainerService.MetadataEntry, tag.Name, Convert.ToInt64(number)); break;
                    }
                }
                vault.CloseVault(false);
            }
            return path;
        }

        public static string MakeFile(string fileName, string text)
        {
            var path = Path.Combine(Folder, fileName);
            File.WriteAllText(path, text);
            return path;
        }
    }
}
