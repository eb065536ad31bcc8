    /*
     * Declares the calls through which the native vault library hands work to managed code:
     * compressing, encrypting and hashing raw buffers, asking for a file password, reporting
     * progress and errors, and the vault storage operations of open, read, write, size, flush,
     * close and delete. Inputs come as pointers with byte counts. Values that go back, such as
     * resultCode, outSize, vaultHandle, readOnly, freeSpace or stop, are array parameters, so an
     * implementation can set them in place for the caller to read.
     */
    using System;
    
    namespace nsoftware.core
    {

    // The sink that receives the native library's events.
    internal interface ICbvaultEventSink {
      /// <summary>
      /// outData is a raw pointer, so the number of bytes written there can only be reported
      /// through outSize.
      /// </summary>
      void FireDataCompress(IntPtr inData, int inSize, IntPtr outData, int[] outSize, int compressionLevel, int[] resultCode);
      void FireDataDecompress(IntPtr inData, int inSize, IntPtr outData, int[] outSize, int[] resultCode);
      void FireDataDecrypt(IntPtr key, int keyLength, IntPtr salt1, int salt1Size, IntPtr salt2, int salt2Size, IntPtr data, int dataSize, int[] resultCode);
      void FireDataEncrypt(IntPtr key, int keyLength, IntPtr salt1, int salt1Size, IntPtr salt2, int salt2Size, IntPtr data, int dataSize, int[] resultCode);
      void FireError(int errorCode, String description);
      void FireFilePasswordNeeded(String fileName, String[] password, int[] resultCode);
      void FireHashCalculate(IntPtr password, int passwordSize, IntPtr salt, int saltSize, IntPtr hash, int hashSize, int[] resultCode);
      void FireKeyDerive(IntPtr password, int passwordSize, IntPtr salt, int saltSize, IntPtr key, int keySize, int[] resultCode);
      /// <summary>
      /// stop is set through its array to ask for the operation to end; canStop says whether that
      /// request can be honoured.
      /// </summary>
      void FireProgress(int operation, int progress, int total, bool canStop, bool[] stop);
      void FireVaultClose(long vaultHandle, int[] resultCode);
      void FireVaultDelete(String vault, int[] resultCode);
      void FireVaultFlush(long vaultHandle, int[] resultCode);
      void FireVaultGetParentSize(String vault, long vaultHandle, long[] freeSpace, int[] resultCode);
      void FireVaultGetSize(long vaultHandle, long[] size, int[] resultCode);
      void FireVaultOpen(String vault, long[] vaultHandle, int openMode, bool[] readOnly, int[] resultCode);
      /// <summary>
      /// Read and write name the vault by its long handle and move count bytes between buffer and
      /// the given byte offset.
      /// </summary>
      void FireVaultRead(long vaultHandle, long offset, IntPtr buffer, int count, int[] resultCode);
      void FireVaultSetSize(long vaultHandle, long newSize, int[] resultCode);
      void FireVaultWrite(long vaultHandle, long offset, IntPtr buffer, int count, int[] resultCode);
    }
    }
