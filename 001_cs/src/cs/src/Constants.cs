/*
 * Public integer constants in a single class, grouped under the comment headers below. Many groups
 * are bit flags, one power of two per name, to be combined with | and tested with &. Others, such
 * as the error codes, open modes and compression and encryption modes, are plain values compared
 * with ==. The constants are plain ints, so a value from one group can be passed where another
 * group is expected without a compiler error.
 */
namespace callback.CBFSStorage {
  public class Constants {

    // Error codes.
    public const int CBFSSTORAGE_ERR_INVALID_VAULT_FILE = -1;
    public const int CBFSSTORAGE_ERR_INVALID_PAGE_SIZE = -2;
    public const int CBFSSTORAGE_ERR_VAULT_CORRUPTED = -3;
    public const int CBFSSTORAGE_ERR_TOO_MANY_TRANSACTIONS = -4;
    public const int CBFSSTORAGE_ERR_FILE_ALREADY_EXISTS = -5;
    public const int CBFSSTORAGE_ERR_TRANSACTIONS_STILL_ACTIVE = -6;
    public const int CBFSSTORAGE_ERR_TAG_ALREADY_EXISTS = -7;
    public const int CBFSSTORAGE_ERR_FILE_NOT_FOUND = -8;
    public const int CBFSSTORAGE_ERR_PATH_NOT_FOUND = -9;
    public const int CBFSSTORAGE_ERR_SHARING_VIOLATION = -10;
    public const int CBFSSTORAGE_ERR_SEEK_BEYOND_EOF = -11;
    public const int CBFSSTORAGE_ERR_NO_MORE_FILES = -12;
    public const int CBFSSTORAGE_ERR_INVALID_FILE_NAME = -13;
    public const int CBFSSTORAGE_ERR_VAULT_ACTIVE = -14;
    public const int CBFSSTORAGE_ERR_VAULT_NOT_ACTIVE = -15;
    public const int CBFSSTORAGE_ERR_INVALID_PASSWORD = -16;
    public const int CBFSSTORAGE_ERR_VAULT_READ_ONLY = -17;
    public const int CBFSSTORAGE_ERR_NO_ENCRYPTION_HANDLERS = -18;
    public const int CBFSSTORAGE_ERR_OUT_OF_MEMORY = -19;
    public const int CBFSSTORAGE_ERR_SYMLINK_DESTINATION_NOT_FOUND = -20;
    public const int CBFSSTORAGE_ERR_FILE_IS_NOT_SYMLINK = -21;
    public const int CBFSSTORAGE_ERR_BUFFER_TOO_SMALL = -22;
    public const int CBFSSTORAGE_ERR_BAD_COMPRESSED_DATA = -23;
    public const int CBFSSTORAGE_ERR_INVALID_PARAMETER = -24;
    public const int CBFSSTORAGE_ERR_VAULT_FULL = -25;
    public const int CBFSSTORAGE_ERR_INTERRUPTED_BY_USER = -26;
    public const int CBFSSTORAGE_ERR_TAG_NOT_FOUND = -27;
    public const int CBFSSTORAGE_ERR_DIRECTORY_NOT_EMPTY = -28;
    public const int CBFSSTORAGE_ERR_HANDLE_CLOSED = -29;
    public const int CBFSSTORAGE_ERR_INVALID_STREAM_HANDLE = -30;
    public const int CBFSSTORAGE_ERR_FILE_ACCESS_DENIED = -31;
    public const int CBFSSTORAGE_ERR_NO_COMPRESSION_HANDLERS = -32;
    public const int CBFSSTORAGE_ERR_NOT_IMPLEMENTED = -33;
    public const int CBFSSTORAGE_ERR_DRIVER_NOT_INSTALLED = -35;
    public const int CBFSSTORAGE_ERR_NEW_VAULT_VERSION = -37;
    public const int CBFSSTORAGE_ERR_FILE_IS_NOT_DIRECTORY = -38;
    public const int CBFSSTORAGE_ERR_INVALID_TAG_DATA_TYPE = -39;
    public const int CBFSSTORAGE_ERR_VAULT_FILE_DOES_NOT_EXIST = -40;
    public const int CBFSSTORAGE_ERR_VAULT_FILE_ALREADY_EXISTS = -41;
    public const int CBFSSTORAGE_ERR_CALLBACK_MODE_FAILURE = -42;
    public const int CBFSSTORAGE_ERR_EXTERNAL_ERROR = -43;
    // File attributes.
    public const int CBFSSTORAGE_FATTR_FILE = 0x00000001;
    public const int CBFSSTORAGE_FATTR_DIRECTORY = 0x00000002;
    public const int CBFSSTORAGE_FATTR_DATA_STREAM = 0x00000004;
    public const int CBFSSTORAGE_FATTR_COMPRESSED = 0x00000008;
    public const int CBFSSTORAGE_FATTR_ENCRYPTED = 0x00000010;
    public const int CBFSSTORAGE_FATTR_SYMLINK = 0x00000020;
    public const int CBFSSTORAGE_FATTR_READONLY = 0x00000040;
    public const int CBFSSTORAGE_FATTR_ARCHIVE = 0x00000080;
    public const int CBFSSTORAGE_FATTR_HIDDEN = 0x00000100;
    public const int CBFSSTORAGE_FATTR_SYSTEM = 0x00000200;
    public const int CBFSSTORAGE_FATTR_TEMPORARY = 0x00000400;
    public const int CBFSSTORAGE_FATTR_DELETE_ON_CLOSE = 0x00000800;
    public const int CBFSSTORAGE_FATTR_RESERVED_0 = 0x00001000;
    public const int CBFSSTORAGE_FATTR_RESERVED_1 = 0x00002000;
    public const int CBFSSTORAGE_FATTR_RESERVED_2 = 0x00004000;
    public const int CBFSSTORAGE_FATTR_RESERVED_3 = 0x00008000;
    /// <summary>
    /// A mask of ten named bits: FILE through SYMLINK make 0x3F (0x01+0x02+0x04+0x08+0x10+0x20),
    /// and RESERVED_0 through RESERVED_3 make 0xF000, giving 0xF03F.
    /// </summary>
    public const int CBFSSTORAGE_FATTR_NO_USER_CHANGE = 0x0000F03F;
    /// <summary>
    /// 0x7FF00000 sets bits 20 through 30, eleven bits above every named attribute. Bits 16 to 19
    /// belong to no name in this group.
    /// </summary>
    public const int CBFSSTORAGE_FATTR_USER_DEFINED = 0x7FF00000;
    /// <summary>
    /// 0x7FFFFFFF sets every bit except the sign bit, so it covers all the masks above and still
    /// fits in a positive int.
    /// </summary>
    public const int CBFSSTORAGE_FATTR_ANY_FILE = 0x7FFFFFFF;
    // Available flags for the Check method's Flags parameter
    public const int CBFSSTORAGE_CR_CHECK_ONLY = 1;
    public const int CBFSSTORAGE_CR_CHECK_ALL_PAGES = 2;
    // Available flags for the Format method's Flags parameter
    public const int CBFSSTORAGE_FMF_FAST_FORMAT = 1;
    // Flags for the Find method's Flags parameter
    public const int CBFSSTORAGE_FF_NEED_NAME = 1;
    public const int CBFSSTORAGE_FF_NEED_FULL_NAME = 2;
    public const int CBFSSTORAGE_FF_NEED_ATTRIBUTES = 4;
    public const int CBFSSTORAGE_FF_NEED_SIZE = 8;
    public const int CBFSSTORAGE_FF_NEED_METADATA_SIZE = 16;
    public const int CBFSSTORAGE_FF_NEED_TIMES = 32;
    public const int CBFSSTORAGE_FF_NEED_LINK_DEST = 64;
    /// <summary>
    /// The option flags start at 4096 (0x1000), well clear of the request bits 1 to 64, so both
    /// kinds can share one Flags value.
    /// </summary>
    public const int CBFSSTORAGE_FF_EMULATE_FAT = 4096;
    public const int CBFSSTORAGE_FF_RECURSIVE = 8192;
    public const int CBFSSTORAGE_FF_CASE_INSENSITIVE = 16384;
    // Open modes.
    public const int CBFSSTORAGE_OM_CREATE_NEW = 0;
    public const int CBFSSTORAGE_OM_CREATE_ALWAYS = 1;
    public const int CBFSSTORAGE_OM_OPEN_EXISTING = 2;
    public const int CBFSSTORAGE_OM_OPEN_ALWAYS = 3;
    // Vault state flags.
    public const int CBFSSTORAGE_ST_FIXED_SIZE = 0x00000001;
    public const int CBFSSTORAGE_ST_READ_ONLY = 0x00000002;
    public const int CBFSSTORAGE_ST_CORRUPTED = 0x00000004;
    public const int CBFSSTORAGE_ST_TRANSACTIONS_USED = 0x00000008;
    public const int CBFSSTORAGE_ST_ACCESS_TIME_USED = 0x00000010;
    public const int CBFSSTORAGE_ST_ENCRYPTED = 0x00000020;
    public const int CBFSSTORAGE_ST_VALID_PASSWORD_SET = 0x00000040;
    public const int CBFSSTORAGE_ST_PHYSICAL_VOLUME = 0x00000080;
    public const int CBFSSTORAGE_ST_PARTED = 0x00000100;
    // Possible tag data types.
    public const int CBFSSTORAGE_TDT_RAWDATA = 0;
    public const int CBFSSTORAGE_TDT_BOOLEAN = 1;
    public const int CBFSSTORAGE_TDT_STRING = 2;
    public const int CBFSSTORAGE_TDT_DATETIME = 3;
    public const int CBFSSTORAGE_TDT_NUMBER = 4;
    public const int CBFSSTORAGE_TDT_ANSISTRING = 5;
    // Path separators
    public const int CBFSSTORAGE_PSC_BACKSLASH = 0x5C;
    public const int CBFSSTORAGE_PSC_SLASH = 0x2F;
    // Compression modes.
    public const int CBFSSTORAGE_CM_NONE = 0;
    public const int CBFSSTORAGE_CM_DEFAULT = 1;
    public const int CBFSSTORAGE_CM_CUSTOM = 2;
    public const int CBFSSTORAGE_CM_ZLIB = 3;
    public const int CBFSSTORAGE_CM_RLE = 4;
    // Encryption modes.
    public const int CBFSSTORAGE_EM_NONE = 0;
    public const int CBFSSTORAGE_EM_DEFAULT = 1;
    public const int CBFSSTORAGE_EM_XTS_AES256_PBKDF2_HMAC_SHA256 = 2;
    public const int CBFSSTORAGE_EM_CUSTOM256_PBKDF2_HMAC_SHA256 = 3;
    public const int CBFSSTORAGE_EM_CUSTOM512_PBKDF2_HMAC_SHA256 = 4;
    public const int CBFSSTORAGE_EM_CUSTOM1024_PBKDF2_HMAC_SHA256 = 5;
    public const int CBFSSTORAGE_EM_CUSTOM256_CUSTOM_KEY_DERIVE = 0x23;
    public const int CBFSSTORAGE_EM_CUSTOM512_CUSTOM_KEY_DERIVE = 0x24;
    public const int CBFSSTORAGE_EM_CUSTOM1024_CUSTOM_KEY_DERIVE = 0x25;
    public const int CBFSSTORAGE_EM_CUSTOM256_DIRECT_KEY = 0x43;
    public const int CBFSSTORAGE_EM_CUSTOM512_DIRECT_KEY = 0x44;
    public const int CBFSSTORAGE_EM_CUSTOM1024_DIRECT_KEY = 0x45;
    /// <summary>
    /// 0xFF is 255, above every other mode value in this group.
    /// </summary>
    public const int CBFSSTORAGE_EM_UNKNOWN = 0xFF;
    // Open modes.
    public const int CBFSSTORAGE_FOM_CREATE_NEW = 0;
    public const int CBFSSTORAGE_FOM_CREATE_ALWAYS = 1;
    public const int CBFSSTORAGE_FOM_OPEN_EXISTING = 2;
    public const int CBFSSTORAGE_FOM_OPEN_ALWAYS = 3;
    // Format operation types.
    public const int CBFSSTORAGE_PO_FORMATTING = 0;
    public const int CBFSSTORAGE_PO_CHECKING_1 = 1;
    public const int CBFSSTORAGE_PO_CHECKING_2 = 2;
    public const int CBFSSTORAGE_PO_CHECKING_3 = 3;
    public const int CBFSSTORAGE_PO_CHECKING_4 = 4;
    public const int CBFSSTORAGE_PO_CHECKING_5 = 5;
    public const int CBFSSTORAGE_PO_PAGE_CORRUPTED = 8;
    public const int CBFSSTORAGE_PO_PAGE_ORPHANED = 9;
    public const int CBFSSTORAGE_PO_COMPRESSING = 10;
    public const int CBFSSTORAGE_PO_DECOMPRESSING = 11;
    public const int CBFSSTORAGE_PO_ENCRYPTING = 12;
    public const int CBFSSTORAGE_PO_DECRYPTING = 13;
    public const int CBFSSTORAGE_PO_COMPACTING = 14;
    public const int CBFSSTORAGE_PO_RESIZING = 15;
    public const int CBFSSTORAGE_PO_CALCULATING_SIZE = 16;
    public const int CBFSSTORAGE_PO_COPYING_FILES_TO_VAULT = 17;
    public const int CBFSSTORAGE_PO_COPYING_FILES_FROM_VAULT = 18;
    // Copy files and folders overwrite flags
    public const int CBFSSTORAGE_CFF_OVERWRITE_NONE = 0;
    public const int CBFSSTORAGE_CFF_OVERWRITE_IF_NEWER = 1;
    public const int CBFSSTORAGE_CFF_OVERWRITE_ALL = 2;
    public const int CBFSSTORAGE_CFF_INCLUDE_SUBDIRS_WITH_CONTENTS = 0x00010000;
    public const int CBFSSTORAGE_CFF_INCLUDE_SUBDIRS_NO_CONTENTS = 0x00020000;
    // Installation flags
    public const int MODULE_DRIVER_PNP_BUS = 0x00000001;
    public const int MODULE_DRIVER_BLOCK = 0x00000002;
    public const int MODULE_DRIVER_FS = 0x00000004;
    public const int MODULE_HELPER_DLL = 0x00010000;
    // Desired access flags for the AddStorageMedium function
    public const int STG_DACCESS_READ = 0x00000001;
    public const int STG_DACCESS_WRITE = 0x00000002;
    /// <summary>
    /// READWRITE is READ | WRITE = 1 | 2 = 3.
    /// </summary>
    public const int STG_DACCESS_READWRITE = 0x00000003;
    // Installation flags for the Install method
    public const int INSTALL_REMOVE_OLD_VERSIONS = 0x00000001;
    public const int INSTALL_KEEP_START_TYPE = 0x00000002;
    public const int INSTALL_OVERWRITE_SAME_VERSION = 0x00000004;
    // Version specifications for Uninstall method
    public const int UNINSTALL_VERSION_PREVIOUS = 0x00000001;
    public const int UNINSTALL_VERSION_CURRENT = 0x00000002;
    /// <summary>
    /// ALL is PREVIOUS | CURRENT = 1 | 2 = 3.
    /// </summary>
    public const int UNINSTALL_VERSION_ALL = 0x00000003;
    // Module status codes
    public const int MODULE_STATUS_NOT_PRESENT = 0x00000000;
    public const int MODULE_STATUS_STOPPED = 0x00000001;
    public const int MODULE_STATUS_RUNNING = 0x00000004;
    // Storage media types
    public const int STGMP_SIMPLE = 0x00010000;
    public const int STGMP_MOUNT_MANAGER = 0x00020000;
    public const int STGMP_NETWORK = 0x00040000;
    public const int STGMP_LOCAL = 0x10000000;
    // Media flags for the the StorageMedia.Add method
    public const int STGMP_NETWORK_ALLOW_MAP_AS_DRIVE = 0x00000001;
    public const int STGMP_NETWORK_HIDDEN_SHARE = 0x00000002;
    public const int STGMP_NETWORK_READ_ACCESS = 0x00000004;
    public const int STGMP_NETWORK_WRITE_ACCESS = 0x00000008;
    public const int STGMP_NETWORK_CLAIM_SERVER_NAME = 0x00000010;
    public const int STGMP_DRIVE_LETTER_NOTIFY_ASYNC = 0x20000000;
    public const int STGMP_AUTOCREATE_DRIVE_LETTER = 0x40000000;
    // Storage device types
    public const int STGT_DISK = 0x00000000;
    public const int STGT_CDROM = 0x00000001;
    public const int STGT_DISK_PNP = 0x00000003;
    // Storage device characteristics
    public const int STGC_FLOPPY_DISKETTE = 0x00000001;
    public const int STGC_READONLY_DEVICE = 0x00000002;
    public const int STGC_WRITE_ONCE_MEDIA = 0x00000008;
    public const int STGC_REMOVABLE_MEDIA = 0x00000010;
    /// <summary>
    /// 0x2000 here differs from STGMP_AUTOCREATE_DRIVE_LETTER (0x40000000) despite the similar
    /// name, so the two cannot be used in place of each other.
    /// </summary>
    public const int STGC_AUTOCREATE_DRIVE_LETTER = 0x00002000;
    public const int STGC_SHOW_IN_EJECTION_TRAY = 0x00004000;
    public const int STGC_ALLOW_EJECTION = 0x00008000;


  }

}
