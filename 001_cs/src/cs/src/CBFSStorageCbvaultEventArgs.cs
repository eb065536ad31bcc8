/*
 * Event argument classes, each a plain data holder derived from EventArgs. Values come in through
 * internal fields, which only code in the same assembly can assign, and go out through public
 * getters. A few properties also have public setters: ResultCode, OutSize, Password, Stop,
 * FreeSpace, Size, ReadOnly and the open event's VaultHandle. These setters are the only way a
 * subscriber can change what an object holds once it has it. Binary data is passed as an IntPtr
 * plus a separate int length, and none of these classes allocates, copies or frees that memory.
 */
using System;
namespace callback.CBFSStorage {
	/// <summary>
	/// Input and output are separate pointer/length pairs, so unlike the encrypt and decrypt args
	/// the result does not overwrite the input. CompressionLevel is passed in and cannot be changed
	/// by a handler.
	/// </summary>
	public class CbvaultDataCompressEventArgs : EventArgs {
	
		/// <summary>
		/// Charset has no public property on this class or its siblings, so only code inside the
		/// assembly can read or set it. Every class here except CbvaultAsyncCompletedEventArgs
		/// declares one.
		/// </summary>
		internal String Charset;
	
		/// <summary>
		/// The pointer and _InSize are independent fields, and nothing in this class checks that a
		/// non-zero size comes with a non-zero pointer.
		/// </summary>
		internal IntPtr _InData = System.IntPtr.Zero;
		internal int _InSize;
	
		/// <summary>
		/// OutData has no setter, so a handler cannot substitute its own buffer. Any output has to
		/// go into the memory OutData already points at, and OutSize is then set to say how much of
		/// it holds output.
		/// </summary>
		internal IntPtr _OutData = System.IntPtr.Zero;
		internal int _OutSize;
	
		internal int _CompressionLevel;
	
		/// <summary>
		/// ResultCode is readable and writable, so a handler can record its outcome on the object.
		/// It starts at 0, the int default.
		/// </summary>
		internal int _ResultCode;

		public IntPtr InData { get { return _InData; }  }
		public int InSize { get { return _InSize; }  }
		public IntPtr OutData { get { return _OutData; }  }
		public int OutSize { get { return _OutSize; } set { _OutSize = value;} }
		public int CompressionLevel { get { return _CompressionLevel; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultDataCompressEventArgs
	


  

	/// <summary>
	/// Same shape as the compress args minus CompressionLevel: input and output are separate
	/// blocks, and OutSize is the only size a handler can change.
	/// </summary>
	public class CbvaultDataDecompressEventArgs : EventArgs {
	
		internal String Charset;
	
		internal IntPtr _InData = System.IntPtr.Zero;
		internal int _InSize;
	
		internal IntPtr _OutData = System.IntPtr.Zero;
		internal int _OutSize;
	
		internal int _ResultCode;

		public IntPtr InData { get { return _InData; }  }
		public int InSize { get { return _InSize; }  }
		public IntPtr OutData { get { return _OutData; }  }
		public int OutSize { get { return _OutSize; } set { _OutSize = value;} }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultDataDecompressEventArgs
	


  

	/// <summary>
	/// Key and two salts arrive as read-only pointer/length pairs beside the Data block. There is
	/// no output pointer and DataSize has no setter, so any result can only be written back through
	/// Data, within the existing DataSize.
	/// </summary>
	public class CbvaultDataDecryptEventArgs : EventArgs {
	
		internal String Charset;
	
		internal IntPtr _Key = System.IntPtr.Zero;
		internal int _KeyLength;
	
		internal IntPtr _Salt1 = System.IntPtr.Zero;
		internal int _Salt1Size;
	
		internal IntPtr _Salt2 = System.IntPtr.Zero;
		internal int _Salt2Size;
	
		internal IntPtr _Data = System.IntPtr.Zero;
		internal int _DataSize;
	
		internal int _ResultCode;

		public IntPtr Key { get { return _Key; }  }
		public int KeyLength { get { return _KeyLength; }  }
		public IntPtr Salt1 { get { return _Salt1; }  }
		public int Salt1Size { get { return _Salt1Size; }  }
		public IntPtr Salt2 { get { return _Salt2; }  }
		public int Salt2Size { get { return _Salt2Size; }  }
		public IntPtr Data { get { return _Data; }  }
		public int DataSize { get { return _DataSize; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultDataDecryptEventArgs
	


  

	/// <summary>
	/// Field for field the same layout as CbvaultDataDecryptEventArgs, so the same in-place rule
	/// for Data applies. The two share no base type besides EventArgs.
	/// </summary>
	public class CbvaultDataEncryptEventArgs : EventArgs {
	
		internal String Charset;
	
		internal IntPtr _Key = System.IntPtr.Zero;
		internal int _KeyLength;
	
		internal IntPtr _Salt1 = System.IntPtr.Zero;
		internal int _Salt1Size;
	
		internal IntPtr _Salt2 = System.IntPtr.Zero;
		internal int _Salt2Size;
	
		internal IntPtr _Data = System.IntPtr.Zero;
		internal int _DataSize;
	
		internal int _ResultCode;

		public IntPtr Key { get { return _Key; }  }
		public int KeyLength { get { return _KeyLength; }  }
		public IntPtr Salt1 { get { return _Salt1; }  }
		public int Salt1Size { get { return _Salt1Size; }  }
		public IntPtr Salt2 { get { return _Salt2; }  }
		public int Salt2Size { get { return _Salt2Size; }  }
		public IntPtr Data { get { return _Data; }  }
		public int DataSize { get { return _DataSize; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultDataEncryptEventArgs
	


  

	/// <summary>
	/// Purely informational: ErrorCode and Description have no setters, so a handler cannot change
	/// them through this object.
	/// </summary>
	public class CbvaultErrorEventArgs : EventArgs {
	
		internal String Charset;
	
		internal int _ErrorCode;
	
		internal String _Description;

		public int ErrorCode { get { return _ErrorCode; }  }
		public String Description { get { return _Description; }  }

	
	} // CbvaultErrorEventArgs
	


  

	/// <summary>
	/// Password is the only settable string property in these classes, while FileName is read-only.
	/// _Password starts null and stays null unless a handler assigns it.
	/// </summary>
	public class CbvaultFilePasswordNeededEventArgs : EventArgs {
	
		internal String Charset;
	
		internal String _FileName;
	
		internal String _Password;
	
		internal int _ResultCode;

		public String FileName { get { return _FileName; }  }
		public String Password { get { return _Password; } set { _Password = value;} }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultFilePasswordNeededEventArgs
	


  

	/// <summary>
	/// Password, Salt and Hash are read-only pointers with fixed sizes. HashSize has no setter, so
	/// a handler's result must fit the HashSize already given and go into the memory at Hash.
	/// </summary>
	public class CbvaultHashCalculateEventArgs : EventArgs {
	
		internal String Charset;
	
		internal IntPtr _Password = System.IntPtr.Zero;
		internal int _PasswordSize;
	
		internal IntPtr _Salt = System.IntPtr.Zero;
		internal int _SaltSize;
	
		internal IntPtr _Hash = System.IntPtr.Zero;
		internal int _HashSize;
	
		internal int _ResultCode;

		public IntPtr Password { get { return _Password; }  }
		public int PasswordSize { get { return _PasswordSize; }  }
		public IntPtr Salt { get { return _Salt; }  }
		public int SaltSize { get { return _SaltSize; }  }
		public IntPtr Hash { get { return _Hash; }  }
		public int HashSize { get { return _HashSize; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultHashCalculateEventArgs
	


  

	/// <summary>
	/// Same pattern as the hash args, with Key in place of Hash: the derived key can only be
	/// written into the Key memory, limited to KeySize.
	/// </summary>
	public class CbvaultKeyDeriveEventArgs : EventArgs {
	
		internal String Charset;
	
		internal IntPtr _Password = System.IntPtr.Zero;
		internal int _PasswordSize;
	
		internal IntPtr _Salt = System.IntPtr.Zero;
		internal int _SaltSize;
	
		internal IntPtr _Key = System.IntPtr.Zero;
		internal int _KeySize;
	
		internal int _ResultCode;

		public IntPtr Password { get { return _Password; }  }
		public int PasswordSize { get { return _PasswordSize; }  }
		public IntPtr Salt { get { return _Salt; }  }
		public int SaltSize { get { return _SaltSize; }  }
		public IntPtr Key { get { return _Key; }  }
		public int KeySize { get { return _KeySize; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultKeyDeriveEventArgs
	


  

	/// <summary>
	/// Unlike most classes here it has no ResultCode, and Stop is its one writable member. CanStop
	/// is read-only, and this class does not tie the value of Stop to CanStop.
	/// </summary>
	public class CbvaultProgressEventArgs : EventArgs {
	
		internal String Charset;
	
		internal int _Operation;
	
		internal int _Progress;
	
		internal int _Total;
	
		internal bool _CanStop;
	
		internal bool _Stop;

		public int Operation { get { return _Operation; }  }
		public int Progress { get { return _Progress; }  }
		public int Total { get { return _Total; }  }
		public bool CanStop { get { return _CanStop; }  }
		public bool Stop { get { return _Stop; } set { _Stop = value;} }

	
	} // CbvaultProgressEventArgs
	


  

	/// <summary>
	/// Identifies the vault only by a read-only long handle. CbvaultVaultOpenEventArgs is the one
	/// class where VaultHandle has a setter.
	/// </summary>
	public class CbvaultVaultCloseEventArgs : EventArgs {
	
		internal String Charset;
	
		internal long _VaultHandle;
	
		internal int _ResultCode;

		public long VaultHandle { get { return _VaultHandle; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultVaultCloseEventArgs
	


  

	/// <summary>
	/// Names the vault by the string _Vault and has no handle field at all.
	/// </summary>
	public class CbvaultVaultDeleteEventArgs : EventArgs {
	
		internal String Charset;
	
		internal String _Vault;
	
		internal int _ResultCode;

		public String Vault { get { return _Vault; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultVaultDeleteEventArgs
	


  

	/// <summary>
	/// Same two fields as the close args: a read-only handle and a writable ResultCode.
	/// </summary>
	public class CbvaultVaultFlushEventArgs : EventArgs {
	
		internal String Charset;
	
		internal long _VaultHandle;
	
		internal int _ResultCode;

		public long VaultHandle { get { return _VaultHandle; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultVaultFlushEventArgs
	


  

	/// <summary>
	/// Carries both the vault name and its handle. FreeSpace is writable and, being long, can
	/// report values above the int range.
	/// </summary>
	public class CbvaultVaultGetParentSizeEventArgs : EventArgs {
	
		internal String Charset;
	
		internal String _Vault;
	
		internal long _VaultHandle;
	
		internal long _FreeSpace;
	
		internal int _ResultCode;

		public String Vault { get { return _Vault; }  }
		public long VaultHandle { get { return _VaultHandle; }  }
		public long FreeSpace { get { return _FreeSpace; } set { _FreeSpace = value;} }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultVaultGetParentSizeEventArgs
	


  

	/// <summary>
	/// Size is writable and long. This is the reverse direction of CbvaultVaultSetSizeEventArgs,
	/// whose NewSize is read-only.
	/// </summary>
	public class CbvaultVaultGetSizeEventArgs : EventArgs {
	
		internal String Charset;
	
		internal long _VaultHandle;
	
		internal long _Size;
	
		internal int _ResultCode;

		public long VaultHandle { get { return _VaultHandle; }  }
		public long Size { get { return _Size; } set { _Size = value;} }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultVaultGetSizeEventArgs
	


  

	public class CbvaultVaultOpenEventArgs : EventArgs {
	
		internal String Charset;
	
		internal String _Vault;
	
		/// <summary>
		/// VaultHandle is writable here and read-only in every other class that has it, so this is
		/// the only object through which a handler can set a handle value.
		/// </summary>
		internal long _VaultHandle;
	
		/// <summary>
		/// OpenMode is a plain int, and nothing in the class limits it to a particular set of
		/// values.
		/// </summary>
		internal int _OpenMode;
	
		internal bool _ReadOnly;
	
		internal int _ResultCode;

		public String Vault { get { return _Vault; }  }
		public long VaultHandle { get { return _VaultHandle; } set { _VaultHandle = value;} }
		public int OpenMode { get { return _OpenMode; }  }
		public bool ReadOnly { get { return _ReadOnly; } set { _ReadOnly = value;} }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultVaultOpenEventArgs
	


  

	/// <summary>
	/// Offset is long, so positions beyond the int range fit, while Count is an int. Count has no
	/// setter, so this object cannot carry a smaller actual count back.
	/// </summary>
	public class CbvaultVaultReadEventArgs : EventArgs {
	
		internal String Charset;
	
		internal long _VaultHandle;
	
		internal long _Offset;
	
		internal IntPtr _Buffer = System.IntPtr.Zero;
		internal int _Count;
	
		internal int _ResultCode;

		public long VaultHandle { get { return _VaultHandle; }  }
		public long Offset { get { return _Offset; }  }
		public IntPtr Buffer { get { return _Buffer; }  }
		public int Count { get { return _Count; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultVaultReadEventArgs
	


  

	/// <summary>
	/// NewSize is read-only, so ResultCode is the only value a handler can write back here.
	/// </summary>
	public class CbvaultVaultSetSizeEventArgs : EventArgs {
	
		internal String Charset;
	
		internal long _VaultHandle;
	
		internal long _NewSize;
	
		internal int _ResultCode;

		public long VaultHandle { get { return _VaultHandle; }  }
		public long NewSize { get { return _NewSize; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultVaultSetSizeEventArgs
	


  

	/// <summary>
	/// Field for field the same as CbvaultVaultReadEventArgs: Offset, Buffer and Count are
	/// read-only, and only ResultCode is writable.
	/// </summary>
	public class CbvaultVaultWriteEventArgs : EventArgs {
	
		internal String Charset;
	
		internal long _VaultHandle;
	
		internal long _Offset;
	
		internal IntPtr _Buffer = System.IntPtr.Zero;
		internal int _Count;
	
		internal int _ResultCode;

		public long VaultHandle { get { return _VaultHandle; }  }
		public long Offset { get { return _Offset; }  }
		public IntPtr Buffer { get { return _Buffer; }  }
		public int Count { get { return _Count; }  }
		public int ResultCode { get { return _ResultCode; } set { _ResultCode = value;} }

	
	} // CbvaultVaultWriteEventArgs
	


  

	/// <summary>
	/// Unlike every other class here it has no Charset field and no settable member. ErrorCode and
	/// Description can only be read.
	/// </summary>
	public class CbvaultAsyncCompletedEventArgs : EventArgs {
	
		internal int _ErrorCode;
	
		internal String _Description;

		public int ErrorCode { get { return _ErrorCode; }  }
		public String Description { get { return _Description; }  }
	}
}
