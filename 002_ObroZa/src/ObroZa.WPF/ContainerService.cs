/*
 * Reads one container, a CBFS Storage vault held in a single Cbvault. Open points that vault at a
 * file and opens it. After that, the file methods test, open, create and delete entries inside it,
 * and the metadata properties read tags off the "/metadata" entry. Every property goes through
 * Tag, which checks that the entry and the tag both exist before reading, so an absent one gives
 * the type's default instead of a read. GetProduct gathers a subset of those tags into a Product.
 * A second Open closes the vault that is already open, and Close releases it.
 */
using System;
using System.IO;
using callback.CBFSStorage;
using ObroZa.Contracts;
using ObroZa.Models;

namespace ObroZa.WPF
{
    /// <summary>
    /// A container is a CBFS Storage vault: its content is one entry, its metadata are tags
    /// named like this service's properties, kept on the metadata entry.
    /// </summary>
    public class ContainerService : IContainerService
    {
        /// <summary>
        /// Vault path of the entry whose file tags hold every metadata value that Tag reads.
        /// </summary>
        public const string MetadataEntry = "/metadata";

        /// <summary>
        /// One vault object serves the service's whole lifetime, so the service works on one
        /// container at a time.
        /// </summary>
        private readonly Cbvault _vault = new Cbvault();
        /// <summary>
        /// Starts as DbSettings.Passcode until Init replaces it; only PasswordEntryID reads it.
        /// </summary>
        private string _passwordEntryId = DbSettings.Passcode;

        #region Metadata
        /// <summary>
        /// Each property rereads its tag on every access, and nothing is cached. The property's own
        /// name is the tag name, so renaming a property changes which tag it reads.
        /// </summary>
        public Int64 contentid => Tag(nameof(contentid), _vault.GetFileTagAsNumber);
        public string contentname => Tag(nameof(contentname), _vault.GetFileTagAsString);
        public string contenttitle => Tag(nameof(contenttitle), _vault.GetFileTagAsString);
        public Int64 sortorder => Tag(nameof(sortorder), _vault.GetFileTagAsNumber);
        public Int64 contentkey => Tag(nameof(contentkey), _vault.GetFileTagAsNumber);
        public Int64 contenttype => Tag(nameof(contenttype), _vault.GetFileTagAsNumber);
        public string filename => Tag(nameof(filename), _vault.GetFileTagAsString);
        public Int64 contentsize => Tag(nameof(contentsize), _vault.GetFileTagAsNumber);
        public string extension => Tag(nameof(extension), _vault.GetFileTagAsString);
        public string imageurl => Tag(nameof(imageurl), _vault.GetFileTagAsString);
        public Int64 durationinseconds => Tag(nameof(durationinseconds), _vault.GetFileTagAsNumber);
        public string mimetype => Tag(nameof(mimetype), _vault.GetFileTagAsString);
        public string displayname => Tag(nameof(displayname), _vault.GetFileTagAsString);
        public Int64 publisherid => Tag(nameof(publisherid), _vault.GetFileTagAsNumber);
        public string publishername => Tag(nameof(publishername), _vault.GetFileTagAsString);
        public string publisheremail => Tag(nameof(publisheremail), _vault.GetFileTagAsString);
        /// <summary>
        /// An absent tag reads as false.
        /// </summary>
        public bool allowedsecondscreen => Tag(nameof(allowedsecondscreen), _vault.GetFileTagAsBoolean);
        /// <summary>
        /// An absent date tag reads as DateTime.MinValue, the default of DateTime.
        /// </summary>
        public DateTime encryptiondate => Tag(nameof(encryptiondate), _vault.GetFileTagAsDateTime);
        public Int64 contentlength => Tag(nameof(contentlength), _vault.GetFileTagAsNumber);
        public Int64 productid => Tag(nameof(productid), _vault.GetFileTagAsNumber);
        public Int64 productcode => Tag(nameof(productcode), _vault.GetFileTagAsNumber);
        public string productname => Tag(nameof(productname), _vault.GetFileTagAsString);
        public string contactname => Tag(nameof(contactname), _vault.GetFileTagAsString);
        public string contactmobile => Tag(nameof(contactmobile), _vault.GetFileTagAsString);
        public string contactemail => Tag(nameof(contactemail), _vault.GetFileTagAsString);
        public Int64 eopens => Tag(nameof(eopens), _vault.GetFileTagAsNumber);
        public Int64 ewatchtime => Tag(nameof(ewatchtime), _vault.GetFileTagAsNumber);
        public Int64 evalidity => Tag(nameof(evalidity), _vault.GetFileTagAsNumber);
        public Int64 opens => Tag(nameof(opens), _vault.GetFileTagAsNumber);
        /// <summary>
        /// This one is read as a string tag, while ewatchtime above is read as a number.
        /// </summary>
        public string watchtime => Tag(nameof(watchtime), _vault.GetFileTagAsString);
        public Int64 validity => Tag(nameof(validity), _vault.GetFileTagAsNumber);
        public Int64 validityindays => Tag(nameof(validityindays), _vault.GetFileTagAsNumber);
        public Int64 tenantid => Tag(nameof(tenantid), _vault.GetFileTagAsNumber);
        public Int64 revision => Tag(nameof(revision), _vault.GetFileTagAsNumber);
        public Int64 activationid => Tag(nameof(activationid), _vault.GetFileTagAsNumber);
        public string serialkey => Tag(nameof(serialkey), _vault.GetFileTagAsString);
        public string devicekey => Tag(nameof(devicekey), _vault.GetFileTagAsString);
        public DateTime activationstartdate => Tag(nameof(activationstartdate), _vault.GetFileTagAsDateTime);
        public Int64 validitytype => Tag(nameof(validitytype), _vault.GetFileTagAsNumber);
        public DateTime activationenddate => Tag(nameof(activationenddate), _vault.GetFileTagAsDateTime);
        public string defaultquality => Tag(nameof(defaultquality), _vault.GetFileTagAsString);
        #endregion

        public bool IsCorrupted => _vault.IsCorrupted;

        public bool Active => _vault.Active;

        public string PasswordEntryID => _passwordEntryId;

        /// <summary>
        /// Only stores the key for PasswordEntryID; it opens nothing.
        /// </summary>
        public void Init(string key) => _passwordEntryId = key;

        public bool FileExists(string fileName) => _vault.FileExists(fileName);

        public void Open(string containerFile, string key, bool readOnly = false)
        {
            // Closing the active vault first, with force set, lets the same Cbvault move on to
            // another container file.
            if (_vault.Active) _vault.CloseVault(true);
            _vault.VaultFile = containerFile;
            // The vault password is always DbSettings.Passcode.
            _vault.VaultPassword = DbSettings.Passcode;
            _vault.ReadOnly = readOnly;
            // Opens only a vault file that already exists; this service never creates one.
            _vault.OpenVault(Constants.CBFSSTORAGE_OM_OPEN_EXISTING);
        }

        /// <summary>
        /// Opens an existing entry for reading only, with the given entry password.
        /// </summary>
        public Stream OpenFile(string fileName, string key, string password = "") =>
            _vault.OpenFile(fileName, Constants.CBFSSTORAGE_FOM_OPEN_EXISTING, true, false, password);

        /// <summary>
        /// Opens an existing entry for reading only, with no encryption and no compression
        /// arguments.
        /// </summary>
        public Stream OpenFileEx(string fileName, string key) =>
            _vault.OpenFileEx(fileName, Constants.CBFSSTORAGE_FOM_OPEN_EXISTING, true, false, false, false,
                Constants.CBFSSTORAGE_EM_NONE, "", Constants.CBFSSTORAGE_CM_NONE, 0, 0);

        /// <summary>
        /// CREATE_ALWAYS opens the entry for reading and writing, replacing any entry of the same
        /// name.
        /// </summary>
        public Stream CreateFileEx(string fileName) =>
            _vault.OpenFileEx(fileName, Constants.CBFSSTORAGE_FOM_CREATE_ALWAYS, true, true, false, false,
                Constants.CBFSSTORAGE_EM_NONE, "", Constants.CBFSSTORAGE_CM_NONE, 0, 0);

        /// <summary>
        /// Every field is a fresh tag read, and the 64-bit numbers are narrowed with int casts. In
        /// the default unchecked context, a value above 2,147,483,647 wraps around; for example,
        /// 2,147,483,648 becomes -2,147,483,648. EValidityType comes from the validitytype tag and
        /// ValidTill from activationenddate. If no metadata entry exists, ValidTill is
        /// DateTime.MinValue.
        /// </summary>
        public Product GetProduct() => new Product
        {
            Id = (int)productid,
            Code = (int)productcode,
            Name = productname,
            ContactName = contactname,
            ContactMobile = contactmobile,
            ContactEmail = contactemail,
            Opens = (int)opens,
            EOpens = (int)eopens,
            EWatchTime = (int)ewatchtime,
            EValidity = (int)evalidity,
            ValidityInDays = (int)validityindays,
            EValidityType = (int)validitytype,
            TenantId = (int)tenantid,
            AllowSecondScreen = allowedsecondscreen,
            ValidTill = activationenddate,
        };

        public void DeleteFile(string fileName) => _vault.DeleteFile(fileName);

        public void Close(bool force = false)
        {
            // Does nothing when no vault is open, so repeated calls are harmless.
            if (_vault.Active) _vault.CloseVault(force);
        }

        /// <summary>
        /// Both checks must pass before read is called. For example, with no "/metadata" entry,
        /// contentid gives 0 and contentname gives null.
        /// </summary>
        private T Tag<T>(string name, Func<string, string, T> read) =>
            _vault.FileExists(MetadataEntry) && _vault.FileTagExists(MetadataEntry, 0, name) ? read(MetadataEntry, name) : default;
    }
}
