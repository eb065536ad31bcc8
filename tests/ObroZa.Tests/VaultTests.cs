/*
 * Each test gets a new temp folder from the field initializer, since xUnit builds one instance per
 * test and calls Dispose after it. The helpers open a vault, write or read a whole file as UTF-8
 * text, and turn an expected failure into its numeric code for comparison with the library
 * constants. Most tests close one Cbvault and open a second on the same file, so what they assert
 * must survive in the file itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using callback.CBFSStorage;
using Xunit;
using static callback.CBFSStorage.Constants;

namespace ObroZa.Tests;

// The vault component's jobs, through Cbvault and the native library's stand-in, on vaults in a temporary folder.
public class VaultTests : IDisposable
{
    readonly string dir = Directory.CreateTempSubdirectory("vault").FullName;
    string VaultPath => Path.Combine(dir, "v.vlt");

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// OPEN_ALWAYS opens the file if present and creates it otherwise; the caller disposes the
    /// returned vault.
    /// </summary>
    Cbvault Open(int mode = CBFSSTORAGE_OM_OPEN_ALWAYS)
    {
        var v = new Cbvault { VaultFile = VaultPath };
        v.OpenVault(mode);
        return v;
    }

    /// <summary>
    /// CREATE_ALWAYS replaces any earlier content, and the stream is disposed before returning, so
    /// the file is closed again.
    /// </summary>
    static void Write(Cbvault v, string name, string text)
    {
        using var s = v.OpenFile(name, CBFSSTORAGE_FOM_CREATE_ALWAYS, true, true, "");
        var b = Encoding.UTF8.GetBytes(text);
        s.Write(b, 0, b.Length);
    }

    /// <summary>
    /// The fourth argument false opens for reading only, and StreamReader decodes UTF-8 by default,
    /// matching Write. An encrypted file needs its password here unless one was cached.
    /// </summary>
    static string Read(Cbvault v, string name, string password = "")
    {
        using var s = v.OpenFile(name, CBFSSTORAGE_FOM_OPEN_EXISTING, true, false, password);
        return new StreamReader(s).ReadToEnd();
    }

    /// <summary>
    /// Assert.Throws wants this exact exception type and fails the test when nothing is thrown.
    /// </summary>
    static int Code(Action a) => Assert.Throws<CBFSStorageCbvaultException>(a).Code;

    [Fact]
    public void VaultIsCreatedOpenedClosedAndMeasured()
    {
        string other = Path.Combine(dir, "other.txt");
        File.WriteAllText(other, "not a vault");
        DateTime written;
        // PageSize and Logo are set only here, then read back by a second object that never sets
        // them.
        using (var v = new Cbvault { VaultFile = VaultPath, PageSize = 8192, Logo = "ObroZa", VaultSizeMin = 65536 })
        {
            // The same object can still create the file after this failed open.
            Assert.Equal(CBFSSTORAGE_ERR_VAULT_FILE_DOES_NOT_EXIST, Code(() => v.OpenVault(CBFSSTORAGE_OM_OPEN_EXISTING)));
            v.OpenVault(CBFSSTORAGE_OM_CREATE_NEW);
            Assert.True(v.Active && v.IsCBFSStorageVault());
            // With VaultSizeMin 65536 the new vault is exactly that size, and its free space is at
            // least 1 but below it.
            Assert.Equal(65536, v.VaultSize);
            Assert.InRange(v.VaultFreeSpace, 1, 65535);
            Assert.True(v.PossibleSize >= v.VaultSize && v.PossibleFreeSpace >= v.VaultFreeSpace);
            Write(v, "f", "data");
            // Kept so the test can show that reopening read-only leaves the write time unchanged.
            written = v.LastWriteTime;
            Assert.InRange(written, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
            v.CloseVault(false);
            Assert.False(v.Active);
            // The file exists now, so CREATE_NEW is refused.
            Assert.Equal(CBFSSTORAGE_ERR_VAULT_FILE_ALREADY_EXISTS, Code(() => v.OpenVault(CBFSSTORAGE_OM_CREATE_NEW)));
        }
        using var w = new Cbvault { VaultFile = VaultPath, ReadOnly = true };
        w.OpenVault(CBFSSTORAGE_OM_OPEN_EXISTING);
        Assert.Equal((8192, "ObroZa", written), (w.PageSize, w.Logo, w.LastWriteTime));
        Assert.Equal("data", Read(w, "f"));
        // While ReadOnly is set, both making a directory and opening a file for writing fail.
        Assert.Equal(CBFSSTORAGE_ERR_VAULT_READ_ONLY, Code(() => w.CreateDirectory("d", false)));
        Assert.Equal(CBFSSTORAGE_ERR_VAULT_READ_ONLY, Code(() => Write(w, "f", "x")));
        w.CloseVault(true);
        // VaultFile can change once the vault is closed; a plain text file is not recognized, and
        // OPEN_ALWAYS fails on it instead of replacing it.
        w.VaultFile = other;
        Assert.False(w.IsCBFSStorageVault());
        Assert.Equal(CBFSSTORAGE_ERR_INVALID_VAULT_FILE, Code(() => w.OpenVault(CBFSSTORAGE_OM_OPEN_ALWAYS)));
        w.ReadOnly = false;
        w.VaultFile = VaultPath;
        // CREATE_ALWAYS over an existing vault starts an empty one, so "f" is gone.
        w.OpenVault(CBFSSTORAGE_OM_CREATE_ALWAYS);
        Assert.False(w.FileExists("f"));
    }

    [Fact]
    public void FilesAreWrittenReadSoughtResizedMovedAndDeleted()
    {
        using (var v = Open(CBFSSTORAGE_OM_CREATE_NEW))
        {
            Assert.Equal(CBFSSTORAGE_ERR_FILE_NOT_FOUND, Code(() => v.OpenFile("a", CBFSSTORAGE_FOM_OPEN_EXISTING, true, true, "")));
            using (var s = v.OpenFile("a", CBFSSTORAGE_FOM_CREATE_NEW, true, true, ""))
            {
                // Trace: five bytes leave position 5; rewriting byte 0 gives 9,2,3,4,5; seeking -3
                // from the end of length 5 lands at 2, which holds 3; SetLength(7) adds two zero
                // bytes.
                s.Write(new byte[] { 1, 2, 3, 4, 5 }, 0, 5);
                s.Position = 0;
                s.WriteByte(9);
                Assert.Equal(2, s.Seek(-3, SeekOrigin.End));
                Assert.Equal(3, s.ReadByte());
                s.SetLength(7);
                Assert.Equal(7, s.Length);
            }
            Assert.Equal(CBFSSTORAGE_ERR_FILE_ALREADY_EXISTS, Code(() => v.OpenFile("a", CBFSSTORAGE_FOM_CREATE_NEW, true, true, "")));
            using (var s = v.OpenFile("a", CBFSSTORAGE_FOM_OPEN_ALWAYS, true, false, ""))
            {
                var b = new byte[10];
                // Read returns the 7 bytes present even though 10 were asked for.
                Assert.Equal(7, s.Read(b, 0, 10));
                Assert.Equal(new byte[] { 9, 2, 3, 4, 5, 0, 0 }, b.Take(7));
                // This stream was opened without write access.
                Assert.Equal(CBFSSTORAGE_ERR_FILE_ACCESS_DENIED, Code(() => s.WriteByte(1)));
            }
            // The size is changed by name, without opening a stream, so 7 bytes become 2.
            v.SetFileSize("a", 2, "");
            Assert.Equal(2, v.GetFileSize("a"));
            using (var s = v.OpenFileEx("b", CBFSSTORAGE_FOM_OPEN_ALWAYS, true, true, false, true, 0, "", 0, 0, 0))
            {
                s.WriteByte(7);
                // While this stream is open, a second open of "b" is refused.
                Assert.Equal(CBFSSTORAGE_ERR_SHARING_VIOLATION, Code(() => v.OpenFile("b", CBFSSTORAGE_FOM_OPEN_EXISTING, true, true, "")));
            }
            // CREATE_ALWAYS cuts the existing one-byte "b" back to 0.
            using (var s = v.OpenFileEx("b", CBFSSTORAGE_FOM_CREATE_ALWAYS, true, true, false, false, 0, "", 0, 0, 0))
                Assert.Equal(0, s.Length);
            v.MoveFile("a", "c", false);
            Assert.False(v.FileExists("a"));
            // With the last argument false an existing target is refused; with true it is
            // replaced, so "c" now holds b's 0 bytes, not a's 2.
            Assert.Equal(CBFSSTORAGE_ERR_FILE_ALREADY_EXISTS, Code(() => v.MoveFile("b", "c", false)));
            v.MoveFile("b", "c", true);
            Assert.Equal(0, v.GetFileSize("c"));
            Write(v, "gone", "x");
            v.DeleteFile("gone");
            Assert.False(v.FileExists("gone"));
            // Root data is kept apart from the files and survives reopening, as the 2-byte length
            // below shows.
            using (var s = v.OpenRootData())
                s.Write(new byte[] { 4, 2 }, 0, 2);
        }
        using var w = Open(CBFSSTORAGE_OM_OPEN_EXISTING);
        Assert.True(w.FileExists("c") && !w.FileExists("b") && !w.FileExists("gone"));
        using var root = w.OpenRootData();
        Assert.Equal(2, root.Length);
    }

    [Fact]
    public void DirectoriesAndLinksAreMadeAndResolved()
    {
        using var v = Open();
        // Without its second argument true, a missing parent \a makes this fail; with it, the
        // missing parents are made.
        Assert.Equal(CBFSSTORAGE_ERR_PATH_NOT_FOUND, Code(() => v.CreateDirectory("\\a\\b", false)));
        v.CreateDirectory("\\a\\b", true);
        // Forward slashes and a missing leading separator name the same path, so "a\c" collides
        // with "/a/c".
        v.CreateDirectory("/a/c", false);
        Assert.Equal(CBFSSTORAGE_ERR_FILE_ALREADY_EXISTS, Code(() => v.CreateDirectory("a\\c", false)));
        Assert.True(v.IsDirectoryEmpty("\\a\\b"));
        Write(v, "\\a\\b\\f.txt", "target");
        Assert.False(v.IsDirectoryEmpty("\\a\\b"));
        // DeleteFile on a directory that still has content is refused.
        Assert.Equal(CBFSSTORAGE_ERR_DIRECTORY_NOT_EMPTY, Code(() => v.DeleteFile("\\a\\b")));
        v.CreateLink("\\a\\c\\ln", "..\\b\\f.txt");
        Assert.Equal("..\\b\\f.txt", v.ResolveLink("\\a\\c\\ln", false));
        Assert.Equal("\\a\\b\\f.txt", v.ResolveLink("\\a\\c\\ln", true));
        // Opening the link reads its target's content.
        Assert.Equal("target", Read(v, "\\a\\c\\ln"));
        Assert.Equal(CBFSSTORAGE_ERR_FILE_IS_NOT_SYMLINK, Code(() => v.ResolveLink("\\a\\b\\f.txt", true)));
        // Moving the folder takes its file along but leaves the link's stored path as it was, so
        // resolving the link now fails.
        v.MoveFile("\\a\\b", "\\d", false);
        Assert.Equal("target", Read(v, "\\d\\f.txt"));
        Assert.Equal(CBFSSTORAGE_ERR_SYMLINK_DESTINATION_NOT_FOUND, Code(() => v.ResolveLink("\\a\\c\\ln", true)));
    }

    [Fact]
    public void TagsAreKeptByIdAndByNameWithTheirType()
    {
        var from = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
        using (var v = Open())
        {
            Write(v, "f", "");
            // Tags addressed by number hold raw bytes, while named tags record a data type, which
            // is checked below.
            v.SetFileTag("f", 5, new byte[] { 1, 2, 3 });
            v.SetFileTagAsString("f", "title", "Película ñ");
            // The Unicode string tag keeps non-ASCII characters, while the ANSI tag is given only
            // ASCII ones.
            v.SetFileTagAsAnsiString("f", "serial", "AB-12");
            v.SetFileTagAsNumber("f", "days", -30);
            v.SetFileTagAsBoolean("f", "life", true);
            v.SetFileTagAsDateTime("f", "from", from);
        }
        using var w = Open(CBFSSTORAGE_OM_OPEN_EXISTING);
        Assert.Equal(new byte[] { 1, 2, 3 }, w.GetFileTag("f", 5));
        Assert.Equal(3, w.GetFileTagSize("f", 5));
        Assert.Equal("Película ñ", w.GetFileTagAsString("f", "title"));
        Assert.Equal("AB-12", w.GetFileTagAsAnsiString("f", "serial"));
        Assert.Equal(-30, w.GetFileTagAsNumber("f", "days"));
        Assert.True(w.GetFileTagAsBoolean("f", "life"));
        // DateTime equality compares ticks only, so Kind is not part of this check.
        Assert.Equal(from, w.GetFileTagAsDateTime("f", "from"));
        Assert.Equal(new[] { CBFSSTORAGE_TDT_STRING, CBFSSTORAGE_TDT_ANSISTRING, CBFSSTORAGE_TDT_NUMBER, CBFSSTORAGE_TDT_BOOLEAN, CBFSSTORAGE_TDT_DATETIME },
            new[] { "title", "serial", "days", "life", "from" }.Select(n => w.GetFileTagDataType("f", n)));
        // A typed getter used on a tag of another type fails instead of converting.
        Assert.Equal(CBFSSTORAGE_ERR_INVALID_TAG_DATA_TYPE, Code(() => w.GetFileTagAsNumber("f", "title")));
        // Existence and deletion use one call for both kinds of tag, picked by whether a number or
        // a name is passed.
        Assert.True(w.FileTagExists("f", 5, "") && w.FileTagExists("f", 0, "days"));
        w.DeleteFileTag("f", 5, "");
        w.DeleteFileTag("f", 0, "days");
        Assert.False(w.FileTagExists("f", 5, "") || w.FileTagExists("f", 0, "days"));
        // Once deleted, the tag can no longer be read.
        Assert.Equal(CBFSSTORAGE_ERR_TAG_NOT_FOUND, Code(() => w.GetFileTag("f", 5)));
    }

    [Fact]
    public void AttributesAndTimesAreSetAndKept()
    {
        DateTime c = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), m = c.AddDays(1), a = c.AddDays(2);
        using (var v = Open())
        {
            Write(v, "f", "x");
            v.CreateDirectory("d", false);
            // A plain file reports only FATTR_FILE and a folder only FATTR_DIRECTORY.
            Assert.Equal(CBFSSTORAGE_FATTR_FILE, v.GetFileAttributes("f"));
            Assert.Equal(CBFSSTORAGE_FATTR_DIRECTORY, v.GetFileAttributes("d"));
            // The DIRECTORY bit asked for on a file is not kept, while READONLY and HIDDEN are
            // kept and FILE stays, as the check after reopening shows.
            v.SetFileAttributes("f", CBFSSTORAGE_FATTR_READONLY | CBFSSTORAGE_FATTR_HIDDEN | CBFSSTORAGE_FATTR_DIRECTORY);
            v.SetFileCreationTime("f", c);
            v.SetFileModificationTime("f", m);
            v.SetFileLastAccessTime("f", a);
        }
        using var w = Open(CBFSSTORAGE_OM_OPEN_EXISTING);
        Assert.Equal(CBFSSTORAGE_FATTR_FILE | CBFSSTORAGE_FATTR_READONLY | CBFSSTORAGE_FATTR_HIDDEN, w.GetFileAttributes("f"));
        // All three times come back as set after reopening.
        Assert.Equal((c, m, a), (w.GetFileCreationTime("f"), w.GetFileModificationTime("f"), w.GetFileLastAccessTime("f")));
        // The READONLY attribute makes an open for writing fail.
        Assert.Equal(CBFSSTORAGE_ERR_FILE_ACCESS_DENIED, Code(() => w.OpenFile("f", CBFSSTORAGE_FOM_OPEN_EXISTING, true, true, "")));
    }

    [Fact]
    public void SearchFindsByMaskAttributesAndQuery()
    {
        var t = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);
        using var v = Open();
        v.CreateDirectory("\\docs\\sub", true);
        Write(v, "\\docs\\a.txt", "12345");
        Write(v, "\\docs\\b.TXT", "1");
        Write(v, "\\docs\\c.pdf", "");
        Write(v, "\\docs\\sub\\d.txt", "");
        v.CreateLink("\\docs\\ln", "a.txt");
        v.SetFileModificationTime("\\docs\\a.txt", t);
        v.SetFileCreationTime("\\docs\\a.txt", t.AddDays(-1));
        v.SetFileLastAccessTime("\\docs\\a.txt", t.AddDays(1));
        // FindFirst already stands on the first match, so each result is read before FindNext is
        // called. Once FindNext returns false, reading a result fails with NO_MORE_FILES. Names
        // are sorted so the enumeration order does not matter.
        List<string> All(long h, bool recursive = false)
        {
            var names = new List<string>();
            do names.Add(recursive ? v.GetSearchResultFullName(h) : v.GetSearchResultName(h)); while (v.FindNext(h));
            Assert.Equal(CBFSSTORAGE_ERR_NO_MORE_FILES, Code(() => v.GetSearchResultName(h)));
            v.FindClose(h);
            return names.OrderBy(n => n).ToList();
        }
        long h = v.FindFirst("\\docs\\a.*", CBFSSTORAGE_FATTR_FILE, 0);
        // A size of 5 is the length of "12345".
        Assert.Equal(("\\docs\\a.txt", 5L, CBFSSTORAGE_FATTR_FILE), (v.GetSearchResultFullName(h), v.GetSearchResultSize(h), v.GetSearchResultAttributes(h)));
        Assert.Equal((t.AddDays(-1), t, t.AddDays(1)), (v.GetSearchResultCreationTime(h), v.GetSearchResultModificationTime(h), v.GetSearchResultLastAccessTime(h)));
        Assert.True(v.GetSearchResultMetadataSize(h) > 0);
        v.FindClose(h);
        // A closed handle cannot be used again.
        Assert.Equal(CBFSSTORAGE_ERR_HANDLE_CLOSED, Code(() => v.FindNext(h)));
        // The mask is case-insensitive here, so b.TXT matches while c.pdf does not.
        Assert.Equal(new[] { "a.txt", "b.TXT" }, All(v.FindFirst("\\docs\\*.txt", CBFSSTORAGE_FATTR_FILE, 0)));
        // Only the folder sub passes the DIRECTORY filter, and the files and the link are left
        // out.
        Assert.Equal(new[] { "sub" }, All(v.FindFirst("\\docs\\*", CBFSSTORAGE_FATTR_DIRECTORY, 0)));
        // The recursive flag adds sub\d.txt, and full names show where each match lives.
        Assert.Equal(new[] { "\\docs\\a.txt", "\\docs\\b.TXT", "\\docs\\sub\\d.txt" },
            All(v.FindFirst("\\docs\\*.txt", CBFSSTORAGE_FATTR_ANY_FILE, CBFSSTORAGE_FF_RECURSIVE), true));
        h = v.FindFirst("\\docs\\l*", CBFSSTORAGE_FATTR_SYMLINK, 0);
        // The link's destination comes back as stored, relative to the link.
        Assert.Equal("a.txt", v.GetSearchResultLinkDestination(h));
        v.FindClose(h);
        // When nothing matches, -1 is returned instead of a handle, with no exception.
        Assert.Equal(-1, v.FindFirst("\\docs\\*.doc", CBFSSTORAGE_FATTR_ANY_FILE, 0));
        Assert.Equal(new[] { "\\docs\\sub\\d.txt" }, All(v.FindFirstByQuery("\\docs\\sub", "d*", 0), true));
        Assert.True(v.FileMatchesMask("*.TXT", "\\docs\\a.txt", false));
        // The last argument true makes the match case-sensitive, so *.TXT no longer fits a.txt; ?
        // stands for exactly one character.
        Assert.False(v.FileMatchesMask("*.TXT", "\\docs\\a.txt", true));
        Assert.True(v.FileMatchesMask("?.pdf", "c.pdf", true));
    }

    [Fact]
    public void FoldersAreCopiedToAndFromTheFileSystem()
    {
        string src = Path.Combine(dir, "src"), back = Path.Combine(dir, "back");
        Directory.CreateDirectory(Path.Combine(src, "sub", "deep"));
        File.WriteAllText(Path.Combine(src, "a.txt"), "A");
        File.WriteAllText(Path.Combine(src, "b.bin"), "B");
        File.WriteAllText(Path.Combine(src, "sub", "c.txt"), "C");
        File.WriteAllText(Path.Combine(src, "sub", "deep", "e.txt"), "E");
        using var v = Open();
        var events = new List<(int, int, int)>();
        // Each progress event is logged as operation, progress and total.
        v.OnProgress += (s, e) => events.Add((e.Operation, e.Progress, e.Total));
        // Without a subfolder flag, only top-level files matching *.txt are copied, which is just
        // a.txt, giving one event of 1 of 1.
        v.CopyToVault(src, "\\in", "*.txt", CBFSSTORAGE_CFF_OVERWRITE_NONE, 0, "", 0, 0, 0);
        Assert.True(v.FileExists("\\in\\a.txt") && !v.FileExists("\\in\\b.bin") && !v.FileExists("\\in\\sub"));
        Assert.Equal(new[] { (CBFSSTORAGE_PO_COPYING_FILES_TO_VAULT, 1, 1) }, events);
        // INCLUDE_SUBDIRS_NO_CONTENTS makes sub as an empty folder, while the * mask brings b.bin.
        v.CopyToVault(src, "\\in", "*", CBFSSTORAGE_CFF_INCLUDE_SUBDIRS_NO_CONTENTS, 0, "", 0, 0, 0);
        Assert.True(v.FileExists("\\in\\b.bin") && v.IsDirectoryEmpty("\\in\\sub"));
        File.WriteAllText(Path.Combine(src, "a.txt"), "A2");
        // OVERWRITE_NONE keeps the vault copy "A" despite the changed source.
        v.CopyToVault(src, "\\in", "*.txt", CBFSSTORAGE_CFF_OVERWRITE_NONE, 0, "", 0, 0, 0);
        Assert.Equal("A", Read(v, "\\in\\a.txt"));
        // Dating the source an hour ahead lets OVERWRITE_IF_NEWER replace it, and the subfolder
        // flag also brings deep\e.txt.
        File.SetLastWriteTimeUtc(Path.Combine(src, "a.txt"), DateTime.UtcNow.AddHours(1));
        v.CopyToVault(src, "\\in", "*.txt", CBFSSTORAGE_CFF_OVERWRITE_IF_NEWER | CBFSSTORAGE_CFF_INCLUDE_SUBDIRS_WITH_CONTENTS, 0, "", 0, 0, 0);
        Assert.Equal(("A2", "E"), (Read(v, "\\in\\a.txt"), Read(v, "\\in\\sub\\deep\\e.txt")));

        events.Clear();
        // The back folder did not exist yet. Three .txt files come out and b.bin stays behind,
        // each file counted as 1, 2 and 3 of 3.
        v.CopyFromVault("\\in", back, "*.txt", CBFSSTORAGE_CFF_INCLUDE_SUBDIRS_WITH_CONTENTS, "");
        Assert.Equal(("A2", "C", "E"), (File.ReadAllText(Path.Combine(back, "a.txt")), File.ReadAllText(Path.Combine(back, "sub", "c.txt")),
            File.ReadAllText(Path.Combine(back, "sub", "deep", "e.txt"))));
        Assert.False(File.Exists(Path.Combine(back, "b.bin")));
        Assert.Equal(Enumerable.Range(1, 3).Select(i => (CBFSSTORAGE_PO_COPYING_FILES_FROM_VAULT, i, 3)), events);
        File.WriteAllText(Path.Combine(back, "a.txt"), "local");
        // OVERWRITE_NONE leaves the local edit in place, and OVERWRITE_ALL below replaces it.
        v.CopyFromVault("\\in", back, "a.txt", CBFSSTORAGE_CFF_OVERWRITE_NONE, "");
        Assert.Equal("local", File.ReadAllText(Path.Combine(back, "a.txt")));
        v.CopyFromVault("\\in", back, "a.txt", CBFSSTORAGE_CFF_OVERWRITE_ALL, "");
        Assert.Equal("A2", File.ReadAllText(Path.Combine(back, "a.txt")));
        // A second handler is added, and setting Stop aborts the copy with INTERRUPTED_BY_USER.
        v.OnProgress += (s, e) => e.Stop = true;
        Assert.Equal(CBFSSTORAGE_ERR_INTERRUPTED_BY_USER, Code(() => v.CopyFromVault("\\in", back, "*", CBFSSTORAGE_CFF_OVERWRITE_ALL, "")));
    }

    [Fact]
    public void PasswordsAndModesAreRecordedAndChecked()
    {
        // The default file encryption, password and compression apply to files made afterwards, as
        // "f" shows.
        using (var v = new Cbvault { VaultFile = VaultPath, VaultEncryption = CBFSSTORAGE_EM_DEFAULT, VaultPassword = "vp",
            DefaultFileEncryption = CBFSSTORAGE_EM_XTS_AES256_PBKDF2_HMAC_SHA256, DefaultFilePassword = "fp", DefaultFileCompression = CBFSSTORAGE_CM_ZLIB })
        {
            v.OpenVault(CBFSSTORAGE_OM_CREATE_NEW);
            Write(v, "f", "secret");
            Assert.Equal((CBFSSTORAGE_EM_XTS_AES256_PBKDF2_HMAC_SHA256, CBFSSTORAGE_CM_ZLIB), (v.GetFileEncryption("f"), v.GetFileCompression("f")));
            Assert.True(v.CheckFilePassword("f", "fp") && !v.CheckFilePassword("f", "x"));
            // The old password fp is needed to re-encrypt, and np is the password from then on,
            // including for the compression change.
            v.SetFileEncryption("f", CBFSSTORAGE_EM_DEFAULT, "fp", "np");
            v.SetFileCompression("f", CBFSSTORAGE_CM_RLE, 1, 2, "np");
            Assert.Equal(CBFSSTORAGE_ERR_INVALID_PASSWORD, Code(() => v.UpdateVaultEncryption(CBFSSTORAGE_EM_DEFAULT, "wrong", "x")));
            // Changes the vault's encryption mode and its password from vp to vp2.
            v.UpdateVaultEncryption(CBFSSTORAGE_EM_XTS_AES256_PBKDF2_HMAC_SHA256, "vp", "vp2");
        }
        using var w = new Cbvault { VaultFile = VaultPath };
        // The password is checked while the vault is closed, and only vp2 passes.
        Assert.True(w.CheckVaultPassword("vp2") && !w.CheckVaultPassword("vp"));
        // Without VaultPassword set, the open is refused.
        Assert.Equal(CBFSSTORAGE_ERR_INVALID_PASSWORD, Code(() => w.OpenVault(CBFSSTORAGE_OM_OPEN_EXISTING)));
        w.VaultPassword = "vp2";
        w.OpenVault(CBFSSTORAGE_OM_OPEN_EXISTING);
        Assert.Equal(CBFSSTORAGE_EM_XTS_AES256_PBKDF2_HMAC_SHA256, w.VaultEncryption);
        Assert.Equal(CBFSSTORAGE_ST_ENCRYPTED | CBFSSTORAGE_ST_VALID_PASSWORD_SET, w.VaultState);
        Assert.Equal((CBFSSTORAGE_EM_DEFAULT, CBFSSTORAGE_CM_RLE), (w.GetFileEncryption("f"), w.GetFileCompression("f")));
        // fp no longer opens the file, and caching np lets Read pass no password.
        Assert.Equal(CBFSSTORAGE_ERR_INVALID_PASSWORD, Code(() => Read(w, "f", "fp")));
        w.CacheFilePassword("f", "np");
        Assert.Equal("secret", Read(w, "f"));

        // 1 << 20 is 1,048,576 bytes; compacting returns true and shrinks the vault below that.
        w.VaultSize = 1 << 20;
        Assert.True(w.CompactVault());
        Assert.True(w.VaultSize < 1 << 20);
        // CheckAndRepair needs the vault closed.
        Assert.Equal(CBFSSTORAGE_ERR_VAULT_ACTIVE, Code(() => w.CheckAndRepair(0)));
        w.CloseVault(false);
        w.CheckAndRepair(CBFSSTORAGE_CR_CHECK_ONLY);
        var bytes = File.ReadAllBytes(VaultPath);
        // XOR with 0xFF inverts every bit of one byte in the file, and IsCorrupted then reports
        // the damage on the closed vault.
        bytes[30] ^= 0xFF;
        File.WriteAllBytes(VaultPath, bytes);
        Assert.True(w.IsCorrupted);
        Assert.Equal(CBFSSTORAGE_ERR_VAULT_CORRUPTED, Code(() => w.OpenVault(CBFSSTORAGE_OM_OPEN_EXISTING)));
        // The check-only mode reports the damage by throwing; mode 0 repairs it, and "f" survives.
        Assert.Equal(CBFSSTORAGE_ERR_VAULT_CORRUPTED, Code(() => w.CheckAndRepair(CBFSSTORAGE_CR_CHECK_ONLY)));
        w.CheckAndRepair(0);
        Assert.False(w.IsCorrupted);
        w.OpenVault(CBFSSTORAGE_OM_OPEN_EXISTING);
        Assert.True(w.FileExists("f"));
    }

    [Fact]
    public void FailuresCarryTheirCodeAndText()
    {
        using var v = new Cbvault { VaultFile = VaultPath };
        // Checks the code, a non-blank message, and that Config's LastErrorCode and LastError
        // repeat them, with the code as a decimal string.
        void Fails(int code, Action a)
        {
            var e = Assert.Throws<CBFSStorageCbvaultException>(a);
            Assert.Equal(code, e.Code);
            Assert.False(string.IsNullOrWhiteSpace(e.Message));
            Assert.Equal((code.ToString(), e.Message), (v.Config("LastErrorCode"), v.Config("LastError")));
        }
        // A call made before OpenVault fails with VAULT_NOT_ACTIVE.
        Fails(CBFSSTORAGE_ERR_VAULT_NOT_ACTIVE, () => v.FileExists("f"));
        v.OpenVault(CBFSSTORAGE_OM_CREATE_NEW);
        Write(v, "f", "x");
        Fails(CBFSSTORAGE_ERR_FILE_NOT_FOUND, () => v.DeleteFile("nope"));
        // The parent folder \no does not exist.
        Fails(CBFSSTORAGE_ERR_PATH_NOT_FOUND, () => Write(v, "\\no\\f", "x"));
        // A | character is not allowed in a name.
        Fails(CBFSSTORAGE_ERR_INVALID_FILE_NAME, () => v.FileExists("a|b"));
        Fails(CBFSSTORAGE_ERR_TAG_NOT_FOUND, () => v.GetFileTagAsString("f", "none"));
        Fails(CBFSSTORAGE_ERR_FILE_IS_NOT_DIRECTORY, () => v.IsDirectoryEmpty("f"));
        // PageSize cannot change while the vault is open.
        Fails(CBFSSTORAGE_ERR_VAULT_ACTIVE, () => v.PageSize = 8192);
        // NodeID reports the machine name.
        Assert.Equal(Environment.MachineName, v.Config("NodeID"));
    }
}
