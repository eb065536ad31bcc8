    /*
     * Wraps a stream handle from the native cbfsstorage library. Each method passes the handle to
     * one exported function and turns a negative return code into a cbs200c that carries the
     * library's last-error text for that handle. Read and Write pin the managed array and pass a
     * pointer to its element at offset. Seek and GetLength get their result through a pointer to a
     * local, so the return code only signals errors. Close clears the handle, and later Close
     * calls then do nothing.
     */
    using System;
    using System.Runtime.InteropServices;

    namespace nsoftware.core
    {

    // Handle of a stream opened inside a vault by the native library.
    internal class NativeStream {

        /// <summary>
        /// Zero means closed: Close sets it and returns at once when it is already zero.
        /// </summary>
        private IntPtr Id = IntPtr.Zero;

    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_Stream_Read", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    unsafe static extern int CBFSStorage_Stream_Read(IntPtr lpStream, byte* lpBuffer, int count);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_Stream_Write", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    unsafe static extern int CBFSStorage_Stream_Write(IntPtr lpStream, byte* lpBuffer, int count);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_Stream_Seek", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    unsafe static extern int CBFSStorage_Stream_Seek(IntPtr lpStream, long offset, int origin, [Out] long* lpdwResult);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_Stream_GetLength", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    unsafe static extern int CBFSStorage_Stream_GetLength(IntPtr lpStream, [Out] long* lpdwResult);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_Stream_SetLength", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_Stream_SetLength(IntPtr lpStream, long length);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_Stream_Flush", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_Stream_Flush(IntPtr lpStream);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_Stream_Close", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_Stream_Close(IntPtr lpStream);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_Stream_GetLastError", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern IntPtr CBFSStorage_Stream_GetLastError(IntPtr lpStream);

    public NativeStream(IntPtr id){
      Id = id;
    }

    /// <summary>
    /// Only negative codes are errors. Zero and positive codes pass, because Read returns its byte
    /// count through the same value.
    /// </summary>
    private void check(int ret_code) {
      if (ret_code < 0)
        throw new cbs200c(ret_code, Marshal.PtrToStringAnsi(CBFSStorage_Stream_GetLastError(Id)));
    }

    public unsafe int Read(byte[] buffer, int offset, int count) {
      // Returning before pinning means buffer[offset] is never indexed for an empty request, which
      // would throw when offset equals the array length, for example on an empty array.
      if (count == 0) return 0;
      // fixed stops the garbage collector from moving the array during the native call. The native
      // side works on count bytes starting at element offset.
      fixed (byte* p = &buffer[offset]) {
        int ret_code = CBFSStorage_Stream_Read(Id, p, count);
        check(ret_code);
        // When it is not negative, the code is the number of bytes read.
        return ret_code;
      }
    }

    public unsafe void Write(byte[] buffer, int offset, int count) {
      if (count == 0) return;
      fixed (byte* p = &buffer[offset]) check(CBFSStorage_Stream_Write(Id, p, count));
    }

    public unsafe long Seek(long offset, int origin) {
      long nPosition = 0;
      // The new absolute position comes back through nPosition.
      check(CBFSStorage_Stream_Seek(Id, offset, origin, &nPosition));
      return nPosition;
    }

    public unsafe long GetLength() {
      long nLength = 0;
      check(CBFSStorage_Stream_GetLength(Id, &nLength));
      return nLength;
    }

    public void SetLength(long length) {
      check(CBFSStorage_Stream_SetLength(Id, length));
    }

    public void Flush() {
      check(CBFSStorage_Stream_Flush(Id));
    }

    public void Close() {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_Stream_Close(Id);
      // The handle is cleared before the error check, so a failed close is not retried. The
      // message is fixed text rather than GetLastError's, whose handle is already gone.
      Id = IntPtr.Zero;
      if (ret_code < 0) throw new cbs200c(ret_code, "Cannot close the stream.");
    }
    }
    }
