using System;
using System.ComponentModel;

namespace callback.CBFSStorage
{
	// The CBFSStorage vault component.  CBVault is a component which provides access to vault files.
	public class Cbvault : System.ComponentModel.Component, nsoftware.core.ICbvaultEventSink
	{
		/// <summary>
		/// Every public member forwards to this native object. A failure it raises as cbs200c is
		/// rethrown as CBFSStorageCbvaultException, and exceptions of any other type pass through
		/// unchanged.
		/// </summary>
		private nsoftware.core.NativeCbvault obj;
		private object syncObj;
		/// <summary>
		/// This field is assigned only by the constructor that takes a context, and stays null for
		/// the other two constructors.
		/// </summary>
		private object uiContext;

		/// <summary>
		/// Uses an empty runtime license key and the same defaults as every other constructor.
		/// </summary>
		public Cbvault() : this("")
		{}

		/// <summary>
		/// This constructor chains to the license-key constructor first, so uiContext is assigned
		/// only after the native object and its defaults exist. A string argument binds to
		/// Cbvault(string) rather than this overload, because string is the more specific parameter
		/// type, and it would then be taken as the runtime license key.
		/// </summary>
		public Cbvault(object context) : this("")
		{
			uiContext = context;
		}

		private string asyncMethodName = "";

		/// <summary>
		/// All constructors end here. The native object is created, then each setting is pushed in
		/// the order listed.
		/// </summary>
		public Cbvault(string rtk)
		{
			try {
				// The lock object must exist before the next line, because the native object
				// receives it as a constructor argument.
				syncObj = new object();
				// The native object is built with this instance as its event sink. Every Fire
				// method below is reached through that sink.
				obj = new nsoftware.core.NativeCbvault(this, syncObj, rtk);
				// These values match the DefaultValue attributes on the matching properties:
				// AutoCompactAt 25, PageSize 4096, PathSeparator 92, UseSystemCache true, and
				// false, 0 or empty for the rest. Change both together. Designers skip serializing
				// a property whose value equals its DefaultValue, so a mismatch would drop or add
				// settings in generated code.
				obj.SetAutoCompactAt(25);
				// With CallbackMode false, the vault is not driven through the VaultOpen to
				// VaultWrite events, which all describe a callback mode vault.
				obj.SetCallbackMode(false);
				obj.SetCaseSensitive(false);
				obj.SetDefaultFileCompression(0);
				obj.SetDefaultFileEncryption(0);
				obj.SetDefaultFilePassword("");
				obj.SetLogo("CBFS Storage");
				obj.SetPageSize(4096);
				obj.SetPathSeparator(92);
				obj.SetReadOnly(false);
				obj.SetUseAccessTime(false);
				obj.SetUseJournaling(false);
				obj.SetUseSystemCache(true);
				obj.SetVaultEncryption(0);
				obj.SetVaultFile("");
				obj.SetVaultPassword("");
				obj.SetVaultSizeMax(0L);
				obj.SetVaultSizeMin(0L);
			}
			catch(nsoftware.core.cbs200c) {}
		}

		/// <summary>
		/// Releases the native object. It runs for both Dispose(true) and Dispose(false), and again
		/// on each repeated Dispose call.
		/// </summary>
		private void MyDispose()
		{
			obj.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// The finally block guarantees base.Dispose runs even if releasing the native
				// object throws, so Component still removes itself from its container and raises
				// Disposed.
				MyDispose();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[System.ComponentModel.Description("Runtime license key (derived automatically from the development license).")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Category("CBVault")]
		public string RuntimeLicense
		{
			// A null from the native side becomes an empty string, so callers never see null. The
			// native getter is called twice.
			get { return obj.GetRuntimeLicense() != null ? obj.GetRuntimeLicense() : ""; }
			// The value is passed as is, including null. No check happens at this level.
			set { obj.SetRuntimeLicense(value); }
		}

		[System.ComponentModel.Description("Information about the component. Click to visit the product web page.")]
		[System.ComponentModel.DefaultValue("CBFS Storage 2020 - www.vendor.example")]
		public string About
		{
			// The getter always returns this fixed build text.
			get { return "CBFS Storage 2020 [Build 7922]"; }
			// Assignments are discarded, so the getter result never changes.
			set { }
		}

		///#region Events
		[System.ComponentModel.Description("Fires to compress a block of data using a custom compression algorithm.")]
		public event OnDataCompressHandler OnDataCompress;
		
		/// <summary> This event is fired to compress a block of data using a custom compression algorithm. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireDataCompress(IntPtr inData, int inSize, IntPtr outData, int[] outSize, int compressionLevel, int[] resultCode) {
			// The native side calls this method. Each single-element array stands for a
			// by-reference value: element 0 is copied into the event args before the handler runs
			// and copied back after it. With no OnDataCompress subscriber, nothing is written, so
			// the native side keeps its own outSize and resultCode.
			if(OnDataCompress != null) {
				CbvaultDataCompressEventArgs e = new CbvaultDataCompressEventArgs();
				// Charset is read from the native object for each event, so a change made between
				// events takes effect on the next one.
				e.Charset = obj.GetCharset();
				// Pointers are passed through unchanged, with no copy. The handler reads the input
				// at inData within inSize and writes its output at outData, reporting the produced
				// length through OutSize.
				e._InData = inData;
				e._InSize = inSize;
				e._OutData = outData;
				// The handler starts from the value the native side supplied and may overwrite it.
				// Whatever OutSize holds afterwards is what the native side receives.
				e._OutSize = outSize[0];
				e._CompressionLevel = compressionLevel;
				e._ResultCode = resultCode[0];
				// A handler exception never crosses back into the native caller. It is wrapped
				// with code -1, reported through OnError, and then stored with SetEventError. The
				// same three steps appear in every Fire method except FireError.
				try { OnDataCompress(this, e); } catch(Exception idataCompress) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(idataCompress, -1, "An unhandled error occurred in the DataCompress event handler: " + idataCompress.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				// The write-back sits after the catch, so it runs whether or not the handler
				// threw. Any value the handler set before failing still reaches the native side.
				outSize[0] = e._OutSize;
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to decompress a block of data using a custom compression algorithm.")]
		public event OnDataDecompressHandler OnDataDecompress;
		
		/// <summary> This event is fired to decompress a block of data using a custom compression algorithm. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireDataDecompress(IntPtr inData, int inSize, IntPtr outData, int[] outSize, int[] resultCode) {
			// Same round-trip as DataCompress, minus the compression level. OutSize carries the
			// decompressed length back through outSize[0].
			if(OnDataDecompress != null) {
				CbvaultDataDecompressEventArgs e = new CbvaultDataDecompressEventArgs();
				e.Charset = obj.GetCharset();
				e._InData = inData;
				e._InSize = inSize;
				e._OutData = outData;
				e._OutSize = outSize[0];
				e._ResultCode = resultCode[0];
				try { OnDataDecompress(this, e); } catch(Exception idataDecompress) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(idataDecompress, -1, "An unhandled error occurred in the DataDecompress event handler: " + idataDecompress.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				outSize[0] = e._OutSize;
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to decrypt a block of data using a custom encryption implementation.")]
		public event OnDataDecryptHandler OnDataDecrypt;
		
		/// <summary> This event is fired to decrypt a block of data using a custom encryption implementation. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireDataDecrypt(IntPtr key, int keyLength, IntPtr salt1, int salt1Size, IntPtr salt2, int salt2Size, IntPtr data, int dataSize, int[] resultCode) {
			// Only resultCode is copied back. The decrypted block has to be written in place
			// through the data pointer and must stay within dataSize, because no output length is
			// returned.
			if(OnDataDecrypt != null) {
				CbvaultDataDecryptEventArgs e = new CbvaultDataDecryptEventArgs();
				e.Charset = obj.GetCharset();
				e._Key = key;
				e._KeyLength = keyLength;
				e._Salt1 = salt1;
				e._Salt1Size = salt1Size;
				e._Salt2 = salt2;
				e._Salt2Size = salt2Size;
				e._Data = data;
				e._DataSize = dataSize;
				e._ResultCode = resultCode[0];
				try { OnDataDecrypt(this, e); } catch(Exception idataDecrypt) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(idataDecrypt, -1, "An unhandled error occurred in the DataDecrypt event handler: " + idataDecrypt.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to encrypt a block of data using a custom encryption implementation.")]
		public event OnDataEncryptHandler OnDataEncrypt;
		
		/// <summary> This event is fired to encrypt a block of data using a custom encryption implementation. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireDataEncrypt(IntPtr key, int keyLength, IntPtr salt1, int salt1Size, IntPtr salt2, int salt2Size, IntPtr data, int dataSize, int[] resultCode) {
			// As with decryption, the result goes back in place through the data pointer within
			// dataSize. Only resultCode returns through an array.
			if(OnDataEncrypt != null) {
				CbvaultDataEncryptEventArgs e = new CbvaultDataEncryptEventArgs();
				e.Charset = obj.GetCharset();
				e._Key = key;
				e._KeyLength = keyLength;
				e._Salt1 = salt1;
				e._Salt1Size = salt1Size;
				e._Salt2 = salt2;
				e._Salt2Size = salt2Size;
				e._Data = data;
				e._DataSize = dataSize;
				e._ResultCode = resultCode[0];
				try { OnDataEncrypt(this, e); } catch(Exception idataEncrypt) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(idataEncrypt, -1, "An unhandled error occurred in the DataEncrypt event handler: " + idataEncrypt.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires if an unhandled error occurs during an event.")]
		public event OnErrorHandler OnError;
		
		/// <summary> Fires if an unhandled error occurs during an event. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireError(int errorCode, String description) {
			if(OnError != null) {
				CbvaultErrorEventArgs e = new CbvaultErrorEventArgs();
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;
				// This catch only records the failure with SetEventError and does not call
				// ReportEventError. A throwing OnError handler is therefore not raised again for
				// its own failure, which would otherwise recurse.
				try { OnError(this, e); } catch(Exception ierror) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ierror, -1, "An unhandled error occurred in the Error event handler: " + ierror.Message);
					obj.SetEventError(ce);
				}
				
			}
		}
		[System.ComponentModel.Description("Fires if a password is needed to open an encrypted file.")]
		public event OnFilePasswordNeededHandler OnFilePasswordNeeded;
		
		/// <summary> This event is fired if a password is needed to open an encrypted file. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireFilePasswordNeeded(String fileName, String[] password, int[] resultCode) {
			// The handler supplies the password by setting Password. The value is copied back even
			// when the handler leaves it untouched, so the native side then receives its own
			// incoming value.
			if(OnFilePasswordNeeded != null) {
				CbvaultFilePasswordNeededEventArgs e = new CbvaultFilePasswordNeededEventArgs();
				e.Charset = obj.GetCharset();
				e._FileName = fileName;
				e._Password = password[0];
				e._ResultCode = resultCode[0];
				try { OnFilePasswordNeeded(this, e); } catch(Exception ifilePasswordNeeded) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ifilePasswordNeeded, -1, "An unhandled error occurred in the FilePasswordNeeded event handler: " + ifilePasswordNeeded.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				password[0] = e._Password;
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to calculate a password hash using a custom hashing implementation.")]
		public event OnHashCalculateHandler OnHashCalculate;
		
		/// <summary> This event is fired to calculate a password hash using a custom hashing implementation. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireHashCalculate(IntPtr password, int passwordSize, IntPtr salt, int saltSize, IntPtr hash, int hashSize, int[] resultCode) {
			// The hash is returned only by writing into the native buffer at hash, up to hashSize.
			// resultCode is the only value copied back.
			if(OnHashCalculate != null) {
				CbvaultHashCalculateEventArgs e = new CbvaultHashCalculateEventArgs();
				e.Charset = obj.GetCharset();
				e._Password = password;
				e._PasswordSize = passwordSize;
				e._Salt = salt;
				e._SaltSize = saltSize;
				e._Hash = hash;
				e._HashSize = hashSize;
				e._ResultCode = resultCode[0];
				try { OnHashCalculate(this, e); } catch(Exception ihashCalculate) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ihashCalculate, -1, "An unhandled error occurred in the HashCalculate event handler: " + ihashCalculate.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to derive an encryption key using a custom key derivation implementation.")]
		public event OnKeyDeriveHandler OnKeyDerive;
		
		/// <summary> This event is fired to derive an encryption key using a custom key derivation implementation. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireKeyDerive(IntPtr password, int passwordSize, IntPtr salt, int saltSize, IntPtr key, int keySize, int[] resultCode) {
			// The derived key is returned only by writing into the native buffer at key, up to
			// keySize. resultCode is the only value copied back.
			if(OnKeyDerive != null) {
				CbvaultKeyDeriveEventArgs e = new CbvaultKeyDeriveEventArgs();
				e.Charset = obj.GetCharset();
				e._Password = password;
				e._PasswordSize = passwordSize;
				e._Salt = salt;
				e._SaltSize = saltSize;
				e._Key = key;
				e._KeySize = keySize;
				e._ResultCode = resultCode[0];
				try { OnKeyDerive(this, e); } catch(Exception ikeyDerive) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ikeyDerive, -1, "An unhandled error occurred in the KeyDerive event handler: " + ikeyDerive.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to indicate the progress of long-running vault operations.")]
		public event OnProgressHandler OnProgress;
		
		/// <summary> This event is fired to indicate the progress of long-running vault operations. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireProgress(int operation, int progress, int total, bool canStop, bool[] stop) {
			// The handler asks to stop by setting Stop, and the flag is copied back unchanged.
			// This class does not compare it with canStop, so honouring the request is left to the
			// native side.
			if(OnProgress != null) {
				CbvaultProgressEventArgs e = new CbvaultProgressEventArgs();
				e.Charset = obj.GetCharset();
				e._Operation = operation;
				e._Progress = progress;
				e._Total = total;
				e._CanStop = canStop;
				e._Stop = stop[0];
				try { OnProgress(this, e); } catch(Exception iprogress) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(iprogress, -1, "An unhandled error occurred in the Progress event handler: " + iprogress.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				stop[0] = e._Stop;
			}
		}
		[System.ComponentModel.Description("Fires to close a callback mode vault.")]
		public event OnVaultCloseHandler OnVaultClose;
		
		/// <summary> This event is fired to close a callback mode vault. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireVaultClose(long vaultHandle, int[] resultCode) {
			// Only resultCode is copied back. vaultHandle is the value the handler returned from
			// VaultOpen.
			if(OnVaultClose != null) {
				CbvaultVaultCloseEventArgs e = new CbvaultVaultCloseEventArgs();
				e.Charset = obj.GetCharset();
				e._VaultHandle = vaultHandle;
				e._ResultCode = resultCode[0];
				try { OnVaultClose(this, e); } catch(Exception ivaultClose) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ivaultClose, -1, "An unhandled error occurred in the VaultClose event handler: " + ivaultClose.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to delete a callback mode vault.")]
		public event OnVaultDeleteHandler OnVaultDelete;
		
		/// <summary> This event is fired to delete a callback mode vault. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireVaultDelete(String vault, int[] resultCode) {
			// The vault is identified here by its name, not by a handle. Only resultCode is copied
			// back.
			if(OnVaultDelete != null) {
				CbvaultVaultDeleteEventArgs e = new CbvaultVaultDeleteEventArgs();
				e.Charset = obj.GetCharset();
				e._Vault = vault;
				e._ResultCode = resultCode[0];
				try { OnVaultDelete(this, e); } catch(Exception ivaultDelete) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ivaultDelete, -1, "An unhandled error occurred in the VaultDelete event handler: " + ivaultDelete.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to flush a callback mode vault's data out to storage.")]
		public event OnVaultFlushHandler OnVaultFlush;
		
		/// <summary> This event is fired to flush a callback mode vault's data out to storage. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireVaultFlush(long vaultHandle, int[] resultCode) {
			// Only resultCode is copied back. A handler that does not set ResultCode returns the
			// incoming value.
			if(OnVaultFlush != null) {
				CbvaultVaultFlushEventArgs e = new CbvaultVaultFlushEventArgs();
				e.Charset = obj.GetCharset();
				e._VaultHandle = vaultHandle;
				e._ResultCode = resultCode[0];
				try { OnVaultFlush(this, e); } catch(Exception ivaultFlush) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ivaultFlush, -1, "An unhandled error occurred in the VaultFlush event handler: " + ivaultFlush.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to determine how much free space is available for growing a callback mode vault.")]
		public event OnVaultGetParentSizeHandler OnVaultGetParentSize;
		
		/// <summary> This event is fired to determine how much free space is available for growing a callback mode vault. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireVaultGetParentSize(String vault, long vaultHandle, long[] freeSpace, int[] resultCode) {
			// freeSpace is in/out. The handler's value, or the untouched incoming one, is returned
			// together with resultCode.
			if(OnVaultGetParentSize != null) {
				CbvaultVaultGetParentSizeEventArgs e = new CbvaultVaultGetParentSizeEventArgs();
				e.Charset = obj.GetCharset();
				e._Vault = vault;
				e._VaultHandle = vaultHandle;
				e._FreeSpace = freeSpace[0];
				e._ResultCode = resultCode[0];
				try { OnVaultGetParentSize(this, e); } catch(Exception ivaultGetParentSize) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ivaultGetParentSize, -1, "An unhandled error occurred in the VaultGetParentSize event handler: " + ivaultGetParentSize.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				freeSpace[0] = e._FreeSpace;
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to determine the size of a callback mode vault.")]
		public event OnVaultGetSizeHandler OnVaultGetSize;
		
		/// <summary> This event is fired to determine the size of a callback mode vault. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireVaultGetSize(long vaultHandle, long[] size, int[] resultCode) {
			// size is in/out like freeSpace. If the handler does not set Size, the incoming value
			// goes back.
			if(OnVaultGetSize != null) {
				CbvaultVaultGetSizeEventArgs e = new CbvaultVaultGetSizeEventArgs();
				e.Charset = obj.GetCharset();
				e._VaultHandle = vaultHandle;
				e._Size = size[0];
				e._ResultCode = resultCode[0];
				try { OnVaultGetSize(this, e); } catch(Exception ivaultGetSize) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ivaultGetSize, -1, "An unhandled error occurred in the VaultGetSize event handler: " + ivaultGetSize.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				size[0] = e._Size;
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to open a new or existing callback mode vault.")]
		public event OnVaultOpenHandler OnVaultOpen;
		
		/// <summary> This event is fired to open a new or existing callback mode vault. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireVaultOpen(String vault, long[] vaultHandle, int openMode, bool[] readOnly, int[] resultCode) {
			// vaultHandle, readOnly and resultCode are all in/out. The handler sets the handle
			// value that is copied back to the native side, along with the read-only flag it
			// chose.
			if(OnVaultOpen != null) {
				CbvaultVaultOpenEventArgs e = new CbvaultVaultOpenEventArgs();
				e.Charset = obj.GetCharset();
				e._Vault = vault;
				e._VaultHandle = vaultHandle[0];
				e._OpenMode = openMode;
				e._ReadOnly = readOnly[0];
				e._ResultCode = resultCode[0];
				try { OnVaultOpen(this, e); } catch(Exception ivaultOpen) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ivaultOpen, -1, "An unhandled error occurred in the VaultOpen event handler: " + ivaultOpen.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				vaultHandle[0] = e._VaultHandle;
				readOnly[0] = e._ReadOnly;
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to read data from a callback mode vault.")]
		public event OnVaultReadHandler OnVaultRead;
		
		/// <summary> This event is fired to read data from a callback mode vault. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireVaultRead(long vaultHandle, long offset, IntPtr buffer, int count, int[] resultCode) {
			// The handler fills buffer with count bytes read from offset in the vault it
			// identified by vaultHandle. No bytes-read count is returned, so only resultCode
			// signals a short or failed read.
			if(OnVaultRead != null) {
				CbvaultVaultReadEventArgs e = new CbvaultVaultReadEventArgs();
				e.Charset = obj.GetCharset();
				e._VaultHandle = vaultHandle;
				e._Offset = offset;
				e._Buffer = buffer;
				e._Count = count;
				e._ResultCode = resultCode[0];
				try { OnVaultRead(this, e); } catch(Exception ivaultRead) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ivaultRead, -1, "An unhandled error occurred in the VaultRead event handler: " + ivaultRead.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to resize a callback mode vault.")]
		public event OnVaultSetSizeHandler OnVaultSetSize;
		
		/// <summary> This event is fired to resize a callback mode vault. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireVaultSetSize(long vaultHandle, long newSize, int[] resultCode) {
			// newSize is input only. Whether the resize succeeded is reported solely through
			// resultCode.
			if(OnVaultSetSize != null) {
				CbvaultVaultSetSizeEventArgs e = new CbvaultVaultSetSizeEventArgs();
				e.Charset = obj.GetCharset();
				e._VaultHandle = vaultHandle;
				e._NewSize = newSize;
				e._ResultCode = resultCode[0];
				try { OnVaultSetSize(this, e); } catch(Exception ivaultSetSize) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ivaultSetSize, -1, "An unhandled error occurred in the VaultSetSize event handler: " + ivaultSetSize.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				resultCode[0] = e._ResultCode;
			}
		}
		[System.ComponentModel.Description("Fires to write data to a callback mode vault.")]
		public event OnVaultWriteHandler OnVaultWrite;
		
		/// <summary> This event is fired to write data to a callback mode vault. </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireVaultWrite(long vaultHandle, long offset, IntPtr buffer, int count, int[] resultCode) {
			// buffer holds count bytes to store at offset in the vault identified by vaultHandle.
			// Only resultCode is copied back.
			if(OnVaultWrite != null) {
				CbvaultVaultWriteEventArgs e = new CbvaultVaultWriteEventArgs();
				e.Charset = obj.GetCharset();
				e._VaultHandle = vaultHandle;
				e._Offset = offset;
				e._Buffer = buffer;
				e._Count = count;
				e._ResultCode = resultCode[0];
				try { OnVaultWrite(this, e); } catch(Exception ivaultWrite) {
					nsoftware.core.cbs200c ce = new nsoftware.core.cbs200c(ivaultWrite, -1, "An unhandled error occurred in the VaultWrite event handler: " + ivaultWrite.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}
				resultCode[0] = e._ResultCode;
			}
		}

		/// <summary>
		/// Raises OnError with the wrapped error's code, which is -1 from every Fire method, and
		/// its message. Without an OnError subscriber the failure is only stored by the caller's
		/// SetEventError.
		/// </summary>
		private void ReportEventError(nsoftware.core.cbs200c ce) {
			if(OnError != null) {
				CbvaultErrorEventArgs e = new CbvaultErrorEventArgs();
				e._ErrorCode = ce.GetCode();
				e._Description = ce.GetMessage();
				OnError(this, e);
			}
		}
		///#endregion

		///#region Methods

		/// <summary>
		///  Caches a password for decrypting a file.		
		///</summary>
		public void CacheFilePassword(string fileName, string password)
		{
			try {
				obj.CacheFilePassword(fileName, password);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Checks and repairs a closed vault.		
		///</summary>
		public void CheckAndRepair(int flags)
		{
			try {
				// The summary says the vault must be closed. This layer does not check that.
				obj.CheckAndRepair(flags);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Checks the specified password for an item in the open vault.		
		///</summary>
		public Boolean CheckFilePassword(string fileName, string password)
		{
			try {
				return obj.CheckFilePassword(fileName, password);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Checks the whole-vault password for the specified vault.		
		///</summary>
		public Boolean CheckVaultPassword(string password)
		{
			try {
				return obj.CheckVaultPassword(password);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Closes an open vault.		
		///</summary>
		public void CloseVault(Boolean force)
		{
			try {
				// force is passed straight through. This layer adds no check on whether a vault is
				// open.
				obj.CloseVault(force);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Compacts an open vault.		
		///</summary>
		public Boolean CompactVault()
		{
			try {
				// The Boolean result comes straight from the native compaction call.
				return obj.CompactVault();
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Set or retrieves a configuration setting.		
		///</summary>
		public String Config(String configurationString)
		{
			// "NodeID" is answered locally by an exact, case-sensitive match and never reaches the
			// native Config. Any other spelling, such as "nodeid", goes to the native object. This
			// branch lies outside the try block, so its exceptions are not converted to
			// CBFSStorageCbvaultException.
			if (configurationString == "NodeID") {
				return nsoftware.core.NodeId.Get();
			}
			try {
				return obj.Config(configurationString);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Copies files from the open vault to the file system.		
		///</summary>
		public void CopyFromVault(string vaultPath, string systemPath, String mask, int flags, String password)
		{
			try {
				// mask and flags select which items are copied. password is used for encrypted
				// items.
				obj.CopyFromVault(vaultPath, systemPath, mask, flags, password);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Copies files from the file system to the open vault.		
		///</summary>
		public void CopyToVault(string systemPath, string vaultPath, String mask, int flags, int encryption, String password, int compression, int compressionLevel, int pagesPerBlock)
		{
			try {
				// Encryption, password, compression and pages-per-block apply to every file this
				// call copies in.
				obj.CopyToVault(systemPath, vaultPath, mask, flags, encryption, password, compression, compressionLevel, pagesPerBlock);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Creates a new directory in the open vault.		
		///</summary>
		public void CreateDirectory(string directory, Boolean createParents)
		{
			try {
				// With createParents false, missing parent directories are left to the native call
				// to reject.
				obj.CreateDirectory(directory, createParents);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Creates a new link in the open vault.		
		///</summary>
		public void CreateLink(string linkName, string destinationName)
		{
			try {
				obj.CreateLink(linkName, destinationName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Closes and deletes a file in the open vault.		
		///</summary>
		public void DeleteFile(string fileName)
		{
			try {
				obj.DeleteFile(fileName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Deletes a tag from an item in the open vault.		
		///	  		
		///  Call this method to delete a tag from a file or alternate stream in an open encrypted vault.		
		///</summary>
		public void DeleteFileTag(string fileName, int tagId, String tagName)
		{
			try {
				// Either tagId or tagName identifies the tag. Both are forwarded, and the native
				// side decides which one applies.
				obj.DeleteFileTag(fileName, tagId, tagName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Checks whether an item exists in the open vault.		
		///</summary>
		public Boolean FileExists(string fileName)
		{
			try {
				return obj.FileExists(fileName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Checks whether an item in the open vault matches the specified mask.		
		///</summary>
		public Boolean FileMatchesMask(String mask, String fileName, Boolean caseSensitive)
		{
			try {
				return obj.FileMatchesMask(mask, fileName, caseSensitive);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Checks whether an item in the open vault has a tag with the specified ID or name.		
		///	  		
		///  Call this method to check whether a file or alternate stream in an open encrypted vault has a tag with the specified ID or name.		
		///</summary>
		public Boolean FileTagExists(string fileName, int tagId, String tagName)
		{
			try {
				// Takes the same ID-or-name pair as DeleteFileTag.
				return obj.FileTagExists(fileName, tagId, tagName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Closes a search handle.		
		///</summary>
		public void FindClose(long searchHandle)
		{
			try {
				// Releases the handle from FindFirst or FindFirstByQuery.
				obj.FindClose(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Begins a recursive file search in the open vault.		
		///</summary>
		public long FindFirst(String fileMask, int attributes, int flags)
		{
			try {
				// The returned handle is the input for FindNext, every GetSearchResult* method and
				// FindClose.
				return obj.FindFirst(fileMask, attributes, flags);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Begins a recursive file search in the open vault using query.		
		///</summary>
		public long FindFirstByQuery(string directory, String query, int flags)
		{
			try {
				return obj.FindFirstByQuery(directory, query, flags);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Continues a file search in the open vault.		
		///</summary>
		public Boolean FindNext(long searchHandle)
		{
			try {
				// A false result ends the enumeration. The handle is still passed to FindClose
				// afterwards.
				return obj.FindNext(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the specified file's attributes in the open vault.		
		///</summary>
		public int GetFileAttributes(string fileName)
		{
			try {
				return obj.GetFileAttributes(fileName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the compression mode of the specified file in the open vault.		
		///</summary>
		public int GetFileCompression(string fileName)
		{
			try {
				return obj.GetFileCompression(fileName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the creation time of the specified file in the open vault.		
		///</summary>
		public System.DateTime GetFileCreationTime(string fileName)
		{
			try {
				return obj.GetFileCreationTime(fileName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the encryption mode of the specified file in the open vault.		
		///</summary>
		public int GetFileEncryption(string fileName)
		{
			try {
				return obj.GetFileEncryption(fileName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the last access time of the specified file in the open vault.		
		///</summary>
		public System.DateTime GetFileLastAccessTime(string fileName)
		{
			try {
				return obj.GetFileLastAccessTime(fileName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the metadata size of the specified file in the open vault.		
		///</summary>
		public long GetFileMetadataSize(string fileName)
		{
			try {
				return obj.GetFileMetadataSize(fileName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the last modification time of the specified file in the open vault.		
		///</summary>
		public System.DateTime GetFileModificationTime(string fileName)
		{
			try {
				return obj.GetFileModificationTime(fileName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the size of the specified file in the open vault.		
		///</summary>
		public long GetFileSize(string fileName)
		{
			try {
				return obj.GetFileSize(fileName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Retrieves the specified tag from an item in the open vault.		
		///	  		
		///  Call this method to retrieve a tag from a file or alternate stream in an open encrypted vault.		
		///</summary>
		public byte[] GetFileTag(string fileName, int tagId)
		{
			try {
				// Tags are addressed by numeric ID here. The typed getters below address them by
				// name instead.
				return obj.GetFileTag(fileName, tagId);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Retrieves the specified tag as an ANSI string from an item in the open vault.		
		///	  		
		///  Call this method to retrieve a tag from a file or alternate stream in an open encrypted vault.		
		///</summary>
		public String GetFileTagAsAnsiString(string fileName, String tagName)
		{
			try {
				return obj.GetFileTagAsAnsiString(fileName, tagName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Retrieves the specified tag as a boolean from an item in the open vault.		
		///	  		
		///  Call this method to retrieve a tag from a file or alternate stream in an open encrypted vault.		
		///</summary>
		public Boolean GetFileTagAsBoolean(string fileName, String tagName)
		{
			try {
				return obj.GetFileTagAsBoolean(fileName, tagName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Retrieves the specified tag as a DateTime from an item in the open vault.		
		///	  		
		///  Call this method to retrieve a tag from a file or alternate stream in an open encrypted vault.		
		///</summary>
		public System.DateTime GetFileTagAsDateTime(string fileName, String tagName)
		{
			try {
				return obj.GetFileTagAsDateTime(fileName, tagName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Retrieves the specified tag as a number from an item in the open vault.		
		///	  		
		///  Call this method to retrieve a tag from a file or alternate stream in an open encrypted vault.		
		///</summary>
		public long GetFileTagAsNumber(string fileName, String tagName)
		{
			try {
				return obj.GetFileTagAsNumber(fileName, tagName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Retrieves the specified tag as a string from an item in the open vault.		
		///	  		
		///  Call this method to retrieve a tag from a file or alternate stream in an open encrypted vault.		
		///</summary>
		public String GetFileTagAsString(string fileName, String tagName)
		{
			try {
				return obj.GetFileTagAsString(fileName, tagName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Determines the data type of a named tag on an item in the open vault.		
		///	  		
		///  Call this method to retrieve the data type of a named tag from a file or alternate stream in an open encrypted vault.		
		///</summary>
		public int GetFileTagDataType(string fileName, String tagName)
		{
			try {
				// Returns the stored type of a named tag, which helps pick the matching
				// GetFileTagAs* method.
				return obj.GetFileTagDataType(fileName, tagName);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Retrieves the size of the specified tag on an item in the open vault.		
		///	  		
		///  Call this method to retrieve the size of a tag in a file or alternate stream in an open encrypted vault.		
		///</summary>
		public int GetFileTagSize(string fileName, int tagId)
		{
			try {
				return obj.GetFileTagSize(fileName, tagId);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the process ID of the originator of the current operation.		
		///	  		
		///  Call this method in the vault open and file event handlers to obtain information about the process for which the operation is being performed.		
		///</summary>
		public int GetOriginatorProcessId()
		{
			try {
				// The Originator methods are meant for use inside the vault open and file event
				// handlers, where a current operation exists.
				return obj.GetOriginatorProcessId();
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the process name of the originator of the current operation.		
		///	  		
		///  Call this method in the vault open and file event handlers to obtain information about the process for which the operation is being performed.		
		///</summary>
		public String GetOriginatorProcessName()
		{
			try {
				return obj.GetOriginatorProcessName();
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the thread ID of the originator of the current operation.		
		///	  		
		///  Call this method in the vault open and file event handlers to obtain information about the process for which the operation is being performed.		
		///</summary>
		public int GetOriginatorThreadId()
		{
			try {
				return obj.GetOriginatorThreadId();
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the client-defined token of the originator of the current operation.		
		///	  		
		///  Call this method in the vault open and file event handlers to obtain information about the process for which the operation is being performed.		
		///</summary>
		public long GetOriginatorToken()
		{
			try {
				return obj.GetOriginatorToken();
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the attributes of the current search result.		
		///	  		
		///  Call this method to determine the attributes of the current search result.		
		///</summary>
		public int GetSearchResultAttributes(long searchHandle)
		{
			try {
				// Every GetSearchResult* method reads the entry the handle currently points to.
				// After FindNext moves the handle, the earlier values are no longer what these
				// methods return.
				return obj.GetSearchResultAttributes(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the creation time of the current search result.		
		///	  		
		///  Call this method to determine the creation time of the current search result.		
		///</summary>
		public System.DateTime GetSearchResultCreationTime(long searchHandle)
		{
			try {
				return obj.GetSearchResultCreationTime(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the full name of the current search result.		
		///</summary>
		public String GetSearchResultFullName(long searchHandle)
		{
			try {
				return obj.GetSearchResultFullName(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the last access time of the current search result.		
		///	  		
		///  Call this method to determine the last access time of the current search result.		
		///</summary>
		public System.DateTime GetSearchResultLastAccessTime(long searchHandle)
		{
			try {
				return obj.GetSearchResultLastAccessTime(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Determines the destination of a link in the open vault.		
		///</summary>
		public String GetSearchResultLinkDestination(long searchHandle)
		{
			try {
				return obj.GetSearchResultLinkDestination(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the metadata size of the current search result.		
		///	  		
		///  Call this method to determine the metadata size of the current search result.		
		///</summary>
		public long GetSearchResultMetadataSize(long searchHandle)
		{
			try {
				return obj.GetSearchResultMetadataSize(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the modification time of the current search result.		
		///	  		
		///  Call this method to determine the modification time of the current search result.		
		///</summary>
		public System.DateTime GetSearchResultModificationTime(long searchHandle)
		{
			try {
				return obj.GetSearchResultModificationTime(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the name of the current search result.		
		///	  		
		///  Call this method to determine the name of the current search result.		
		///</summary>
		public String GetSearchResultName(long searchHandle)
		{
			try {
				return obj.GetSearchResultName(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Gets the size of the current search result.		
		///	  		
		///  Call this method to determine the size of the current search result.		
		///</summary>
		public long GetSearchResultSize(long searchHandle)
		{
			try {
				return obj.GetSearchResultSize(searchHandle);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Checks whether an open vault is a CBFSStorage-format vault.		
		///</summary>
		public Boolean IsCBFSStorageVault()
		{
			try {
				return obj.IsCBFSStorageVault();
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Checks whether a vault directory is empty.		
		///</summary>
		public Boolean IsDirectoryEmpty(string directory)
		{
			try {
				return obj.IsDirectoryEmpty(directory);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Moves a file to a new location in the open vault.		
		///</summary>
		public void MoveFile(string oldFileName, string newFileName, Boolean overwrite)
		{
			try {
				// With overwrite false, an existing target is left to the native call to reject.
				obj.MoveFile(oldFileName, newFileName, overwrite);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Opens a file in the open vault using default method.		
		///</summary>
		public CBFSStorageStream OpenFile(string fileName, int openMode, Boolean readEnabled, Boolean writeEnabled, String password)
		{
			try {
				// The native result is wrapped in a new CBFSStorageStream that the caller owns. If
				// the native call throws, no stream is created.
				return new CBFSStorageStream(obj.OpenFile(fileName, openMode, readEnabled, writeEnabled, password));
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Opens a file in the open vault with extended options.		
		///</summary>
		public CBFSStorageStream OpenFileEx(string fileName, int openMode, Boolean readEnabled, Boolean writeEnabled, Boolean shareDenyRead, Boolean shareDenyWrite, int encryption, String password, int compression, int compressionLevel, int pagesPerBlock)
		{
			try {
				// Unlike OpenFile, this overload passes sharing, encryption, compression and
				// pages-per-block per call instead of relying on the Default* properties. The
				// caller owns the returned stream.
				return new CBFSStorageStream(obj.OpenFileEx(fileName, openMode, readEnabled, writeEnabled, shareDenyRead, shareDenyWrite, encryption, password, compression, compressionLevel, pagesPerBlock));
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Opens a data stream for the open vault.		
		///</summary>
		public CBFSStorageStream OpenRootData()
		{
			try {
				// The caller owns the returned stream, exactly as with OpenFile.
				return new CBFSStorageStream(obj.OpenRootData());
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Opens the vault.		
		///</summary>
		public void OpenVault(int openMode)
		{
			try {
				// Settings such as CaseSensitive, ReadOnly, UseJournaling, VaultPassword and
				// PageSize are meant to be set before this call. Their descriptions refer to how a
				// vault is opened or created.
				obj.OpenVault(openMode);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Determines the destination of a link in the vault.		
		///</summary>
		public String ResolveLink(string linkName, Boolean normalize)
		{
			try {
				// normalize is forwarded unchanged. The destination comes back as a path string.
				return obj.ResolveLink(linkName, normalize);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the specified file's attributes in the open vault.		
		///</summary>
		public void SetFileAttributes(string fileName, int attributes)
		{
			try {
				obj.SetFileAttributes(fileName, attributes);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the compression mode of the specified file in the open vault.		
		///</summary>
		public void SetFileCompression(string fileName, int compression, int compressionLevel, int pagesPerBlock, String password)
		{
			try {
				// Changing compression requires the file's password, because the file is rewritten
				// through the native call.
				obj.SetFileCompression(fileName, compression, compressionLevel, pagesPerBlock, password);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the creation time of the specified file in the open vault.		
		///</summary>
		public void SetFileCreationTime(string fileName, System.DateTime creationTime)
		{
			try {
				obj.SetFileCreationTime(fileName, creationTime);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the encryption mode of the specified file in the open vault.		
		///</summary>
		public void SetFileEncryption(string fileName, int encryption, String oldPassword, String newPassword)
		{
			try {
				// Changing a file's encryption takes its current password and the new one in a
				// single call.
				obj.SetFileEncryption(fileName, encryption, oldPassword, newPassword);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the last access time of the specified file in the open vault.		
		///</summary>
		public void SetFileLastAccessTime(string fileName, System.DateTime lastAccessTime)
		{
			try {
				obj.SetFileLastAccessTime(fileName, lastAccessTime);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the last modification time of the specified file in the open vault.		
		///</summary>
		public void SetFileModificationTime(string fileName, System.DateTime modificationTime)
		{
			try {
				obj.SetFileModificationTime(fileName, modificationTime);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Resizes the specified file in the open vault.		
		///</summary>
		public void SetFileSize(string fileName, long size, String password)
		{
			try {
				// password is needed when the file is encrypted. It is forwarded unchanged.
				obj.SetFileSize(fileName, size, password);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the specified tag on an item in the open vault.		
		///	  		
		///  Call this method to save a tag for a file or alternate stream in an open encrypted vault.		
		///</summary>
		public void SetFileTag(string fileName, int tagId, byte[] data)
		{
			try {
				// data is forwarded as is. Use GetFileTagSize to learn the stored length before
				// reading it back with GetFileTag.
				obj.SetFileTag(fileName, tagId, data);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the specified tag as an ANSI string on an item in the open vault.		
		///	  		
		///  Call this method to save a tag for a file or alternate stream in an open encrypted vault.		
		///</summary>
		public void SetFileTagAsAnsiString(string fileName, String tagName, String value)
		{
			try {
				obj.SetFileTagAsAnsiString(fileName, tagName, value);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the specified tag as a boolean on an item in the open vault.		
		///	  		
		///  Call this method to save a tag for a file or alternate stream in an open encrypted vault.		
		///</summary>
		public void SetFileTagAsBoolean(string fileName, String tagName, Boolean value)
		{
			try {
				obj.SetFileTagAsBoolean(fileName, tagName, value);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the specified tag as a DateTime on an item in the open vault.		
		///	  		
		///  Call this method to save a tag for a file or alternate stream in an open encrypted vault.		
		///</summary>
		public void SetFileTagAsDateTime(string fileName, String tagName, System.DateTime value)
		{
			try {
				obj.SetFileTagAsDateTime(fileName, tagName, value);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the specified tag as a number on an item in the open vault.		
		///	  		
		///  Call this method to save a tag for a file or alternate stream in an open encrypted vault.		
		///</summary>
		public void SetFileTagAsNumber(string fileName, String tagName, long value)
		{
			try {
				obj.SetFileTagAsNumber(fileName, tagName, value);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Sets the specified tag as a string on an item in the open vault.		
		///	  		
		///  Call this method to save a tag for a file or alternate stream in an open encrypted vault.		
		///</summary>
		public void SetFileTagAsString(string fileName, String tagName, String value)
		{
			try {
				obj.SetFileTagAsString(fileName, tagName, value);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		/// <summary>
		///  Updates the whole-vault encryption of an open vault.		
		///</summary>
		public void UpdateVaultEncryption(int encryption, String oldPassword, String newPassword)
		{
			try {
				// Both passwords are passed as given. Any check of oldPassword happens in the
				// native call, and a failure surfaces as CBFSStorageCbvaultException.
				obj.UpdateVaultEncryption(encryption, oldPassword, newPassword);
			}
			catch(nsoftware.core.cbs200c ce) {
				throw new CBFSStorageCbvaultException(ce);
			}
		}

		///#endregion

		///#region Properties

		/// <summary> Whether a vault has been opened. </summary>
		[System.ComponentModel.Description("Whether a vault has been opened.")]
		[System.ComponentModel.Category("CBVault")]
		[System.ComponentModel.DefaultValueAttribute(false)]
		public Boolean Active
		{
			get {
				try {
					// Read-only. No setter exists because opening and closing go through OpenVault
					// and CloseVault.
					return obj.GetActive();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The free space percentage threshold a vault must reach to be eligible for automatic compaction. </summary>
		[System.ComponentModel.Description("The free space percentage threshold a vault must reach to be eligible for automatic compaction.")]
		[System.ComponentModel.DefaultValueAttribute(25)]
		[System.ComponentModel.Category("CBVault")]
		public int AutoCompactAt
		{
			get {
				try {
					return obj.GetAutoCompactAt();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					// No range check happens here. A rejected value can only come from the native
					// setter.
					obj.SetAutoCompactAt(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> Whether the component should operate in callback mode. </summary>
		[System.ComponentModel.Description("Whether the component should operate in callback mode.")]
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.ComponentModel.Category("CBVault")]
		public Boolean CallbackMode
		{
			get {
				try {
					return obj.GetCallbackMode();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetCallbackMode(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> Whether the component should open a vault in case-sensitive mode. </summary>
		[System.ComponentModel.Description("Whether the component should open a vault in case-sensitive mode.")]
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.ComponentModel.Category("CBVault")]
		public Boolean CaseSensitive
		{
			get {
				try {
					return obj.GetCaseSensitive();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetCaseSensitive(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The default compression mode to use when creating files and alternate streams. </summary>
		[System.ComponentModel.Description("The default compression mode to use when creating files and alternate streams.")]
		[System.ComponentModel.DefaultValueAttribute(0)]
		[System.ComponentModel.Category("CBVault")]
		public int DefaultFileCompression
		{
			get {
				try {
					return obj.GetDefaultFileCompression();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetDefaultFileCompression(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The default encryption mode to use when creating files and alternate streams. </summary>
		[System.ComponentModel.Description("The default encryption mode to use when creating files and alternate streams.")]
		[System.ComponentModel.DefaultValueAttribute(0)]
		[System.ComponentModel.Category("CBVault")]
		public int DefaultFileEncryption
		{
			get {
				try {
					return obj.GetDefaultFileEncryption();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetDefaultFileEncryption(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The default encryption password to use when creating or opening files and alternate streams. </summary>
		[System.ComponentModel.Description("The default encryption password to use when creating or opening files and alternate streams.")]
		[System.ComponentModel.DefaultValueAttribute("")]
		[System.ComponentModel.Category("CBVault")]
		public String DefaultFilePassword
		{
			get {
				try {
					// The native value is returned as is. Unlike RuntimeLicense, null is not
					// mapped to an empty string.
					return obj.GetDefaultFilePassword();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetDefaultFilePassword(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> Whether the vault is corrupted. </summary>
		[System.ComponentModel.Description("Whether the vault is corrupted.")]
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.ComponentModel.Category("CBVault")]
		public Boolean IsCorrupted
		{
			get {
				try {
					// Read-only. The DefaultValue attribute only affects designer display.
					return obj.GetIsCorrupted();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The last modification time of the vault. </summary>
		[System.ComponentModel.Description("The last modification time of the vault.")]
		[System.ComponentModel.Category("CBVault")]
		public System.DateTime LastWriteTime
		{
			get {
				try {
					return obj.GetLastWriteTime();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> An application-defined text-based logo stored in the second page of a vault. </summary>
		[System.ComponentModel.Description("An application-defined text-based logo stored in the second page of a vault.")]
		[System.ComponentModel.DefaultValueAttribute("CBFS Storage")]
		[System.ComponentModel.Category("CBVault")]
		public String Logo
		{
			get {
				try {
					return obj.GetLogo();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetLogo(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The vault's page size. </summary>
		[System.ComponentModel.Description("The vault's page size.")]
		[System.ComponentModel.DefaultValueAttribute(4096)]
		[System.ComponentModel.Category("CBVault")]
		public int PageSize
		{
			get {
				try {
					return obj.GetPageSize();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					// No validation happens here. A rejected size surfaces from the native setter
					// as CBFSStorageCbvaultException.
					obj.SetPageSize(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The path separator character to use when returning vault paths. </summary>
		[System.ComponentModel.Description("The path separator character to use when returning vault paths.")]
		[System.ComponentModel.DefaultValueAttribute(92)]
		[System.ComponentModel.Category("CBVault")]
		public int PathSeparator
		{
			get {
				try {
					return obj.GetPathSeparator();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					// The value is a character code held as an int, passed through unchanged.
					obj.SetPathSeparator(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The maximum amount of free space the vault could possibly have available. </summary>
		[System.ComponentModel.Description("The maximum amount of free space the vault could possibly have available.")]
		[System.ComponentModel.DefaultValueAttribute(0L)]
		[System.ComponentModel.Category("CBVault")]
		public long PossibleFreeSpace
		{
			get {
				try {
					return obj.GetPossibleFreeSpace();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The maximum size the vault could possibly be. </summary>
		[System.ComponentModel.Description("The maximum size the vault could possibly be.")]
		[System.ComponentModel.DefaultValueAttribute(0L)]
		[System.ComponentModel.Category("CBVault")]
		public long PossibleSize
		{
			get {
				try {
					return obj.GetPossibleSize();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> Whether the component should open a vault in read-only mode. </summary>
		[System.ComponentModel.Description("Whether the component should open a vault in read-only mode.")]
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.ComponentModel.Category("CBVault")]
		public Boolean ReadOnly
		{
			get {
				try {
					return obj.GetReadOnly();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetReadOnly(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> Stores application-defined data specific to this instance of the component. </summary>
		[System.ComponentModel.Description("Stores application-defined data specific to this instance of the component.")]
		[System.ComponentModel.DefaultValueAttribute(0L)]
		[System.ComponentModel.Category("CBVault")]
		public long Tag
		{
			get {
				try {
					// The value is stored in the native object, not in this wrapper, and has no
					// meaning to the component itself.
					return obj.GetTag();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetTag(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> Whether the component should keep track of last access times for vault items. </summary>
		[System.ComponentModel.Description("Whether the component should keep track of last access times for vault items.")]
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.ComponentModel.Category("CBVault")]
		public Boolean UseAccessTime
		{
			get {
				try {
					return obj.GetUseAccessTime();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetUseAccessTime(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> Whether the component should open a vault in journaling mode. </summary>
		[System.ComponentModel.Description("Whether the component should open a vault in journaling mode.")]
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.ComponentModel.Category("CBVault")]
		public Boolean UseJournaling
		{
			get {
				try {
					return obj.GetUseJournaling();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetUseJournaling(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> Whether the operating system's cache is used. </summary>
		[System.ComponentModel.Description("Whether the operating system's cache is used.")]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.ComponentModel.Category("CBVault")]
		public Boolean UseSystemCache
		{
			get {
				try {
					return obj.GetUseSystemCache();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetUseSystemCache(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The whole-vault encryption mode. </summary>
		[System.ComponentModel.Description("The whole-vault encryption mode.")]
		[System.ComponentModel.DefaultValueAttribute(0)]
		[System.ComponentModel.Category("CBVault")]
		public int VaultEncryption
		{
			get {
				try {
					return obj.GetVaultEncryption();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					obj.SetVaultEncryption(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The vault to create and/or open. </summary>
		[System.ComponentModel.Description("The vault to create and/or open.")]
		[System.ComponentModel.DefaultValueAttribute("")]
		[System.ComponentModel.Category("CBVault")]
		public String VaultFile
		{
			get {
				try {
					return obj.GetVaultFile();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					// The value is forwarded unchecked. An empty string is also the constructor
					// default.
					obj.SetVaultFile(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The actual amount of free space the vault has available. </summary>
		[System.ComponentModel.Description("The actual amount of free space the vault has available.")]
		[System.ComponentModel.DefaultValueAttribute(0L)]
		[System.ComponentModel.Category("CBVault")]
		public long VaultFreeSpace
		{
			get {
				try {
					return obj.GetVaultFreeSpace();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The whole-vault encryption password. </summary>
		[System.ComponentModel.Description("The whole-vault encryption password.")]
		[System.ComponentModel.DefaultValueAttribute("")]
		[System.ComponentModel.Category("CBVault")]
		public String VaultPassword
		{
			get {
				try {
					return obj.GetVaultPassword();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					// The password is held by the native object, and the getter returns it back as
					// is.
					obj.SetVaultPassword(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The actual size of the vault. </summary>
		[System.ComponentModel.Description("The actual size of the vault.")]
		[System.ComponentModel.DefaultValueAttribute(0L)]
		[System.ComponentModel.Category("CBVault")]
		public long VaultSize
		{
			get {
				try {
					return obj.GetVaultSize();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					// Unlike PossibleSize and VaultFreeSpace, this size has a setter. It is
					// forwarded without checking it against VaultSizeMin or VaultSizeMax.
					obj.SetVaultSize(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The maximum size a vault can be. </summary>
		[System.ComponentModel.Description("The maximum size a vault can be.")]
		[System.ComponentModel.DefaultValueAttribute(0L)]
		[System.ComponentModel.Category("CBVault")]
		public long VaultSizeMax
		{
			get {
				try {
					return obj.GetVaultSizeMax();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					// This layer does not check the value against VaultSizeMin.
					obj.SetVaultSizeMax(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> The minimum size a vault can be. </summary>
		[System.ComponentModel.Description("The minimum size a vault can be.")]
		[System.ComponentModel.DefaultValueAttribute(0L)]
		[System.ComponentModel.Category("CBVault")]
		public long VaultSizeMin
		{
			get {
				try {
					return obj.GetVaultSizeMin();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
			set {
				try {
					// This layer does not check the value against VaultSizeMax.
					obj.SetVaultSizeMin(value);
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}


		/// <summary> Information about the state of the vault. </summary>
		[System.ComponentModel.Description("Information about the state of the vault.")]
		[System.ComponentModel.DefaultValueAttribute(0)]
		[System.ComponentModel.Category("CBVault")]
		public int VaultState
		{
			get {
				try {
					// Read-only. The int is returned exactly as the native object reports it.
					return obj.GetVaultState();
				}
				catch(nsoftware.core.cbs200c ce) {
					throw new CBFSStorageCbvaultException(ce);
				}
			}
		}

		///#endregion

		public delegate void OnDataCompressHandler(object sender, CbvaultDataCompressEventArgs e);
		/// <summary>
		/// The Fire methods always pass this component as sender, so a handler can cast sender back
		/// to Cbvault to call its methods.
		/// </summary>
		public delegate void OnDataDecompressHandler(object sender, CbvaultDataDecompressEventArgs e);
		public delegate void OnDataDecryptHandler(object sender, CbvaultDataDecryptEventArgs e);
		public delegate void OnDataEncryptHandler(object sender, CbvaultDataEncryptEventArgs e);
		public delegate void OnErrorHandler(object sender, CbvaultErrorEventArgs e);
		public delegate void OnFilePasswordNeededHandler(object sender, CbvaultFilePasswordNeededEventArgs e);
		public delegate void OnHashCalculateHandler(object sender, CbvaultHashCalculateEventArgs e);
		public delegate void OnKeyDeriveHandler(object sender, CbvaultKeyDeriveEventArgs e);
		public delegate void OnProgressHandler(object sender, CbvaultProgressEventArgs e);
		public delegate void OnVaultCloseHandler(object sender, CbvaultVaultCloseEventArgs e);
		public delegate void OnVaultDeleteHandler(object sender, CbvaultVaultDeleteEventArgs e);
		public delegate void OnVaultFlushHandler(object sender, CbvaultVaultFlushEventArgs e);
		public delegate void OnVaultGetParentSizeHandler(object sender, CbvaultVaultGetParentSizeEventArgs e);
		public delegate void OnVaultGetSizeHandler(object sender, CbvaultVaultGetSizeEventArgs e);
		public delegate void OnVaultOpenHandler(object sender, CbvaultVaultOpenEventArgs e);
		public delegate void OnVaultReadHandler(object sender, CbvaultVaultReadEventArgs e);
		public delegate void OnVaultSetSizeHandler(object sender, CbvaultVaultSetSizeEventArgs e);
		public delegate void OnVaultWriteHandler(object sender, CbvaultVaultWriteEventArgs e);
	}
}
