    /*
     * Wraps one native vault object from the cbfsstorage library behind managed getters, setters
     * and method calls, and routes the library's callbacks back to a managed event sink. The
     * constructor creates the native object and passes a GCHandle to this instance as the callback
     * context. _eventCallback uses that handle to find the instance again, hands each numbered
     * event to the ICbvaultEventSink, and copies in/out values back into the native parameter
     * array. Property accessors go through the Get/Set imports with a numeric property id.
     * Operations go through CBFSStorage_CBVault_Do with a method id and a stack array of
     * pointer-sized argument slots. Every member shares the native handle Id; after dispose clears
     * it, getters return defaults, setters do nothing and operations skip the native call.
     */
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    namespace nsoftware.core
    {

    /// <summary>
    /// Owns one native vault handle and the GCHandle that lets native callbacks reach this
    /// instance, so Dispose (or the finalizer) must run to release both. Text goes to the library
    /// as ANSI when isAndroid() is true and as UTF-16 otherwise. On the UTF-16 path, string
    /// property ids and most method ids are the base id plus 10000.
    /// </summary>
    internal class NativeCbvault : IDisposable{
    
        /// <summary>
        /// Handle to this instance, allocated in the constructor and passed to the native Create
        /// call as lpContext. _eventCallback turns the context pointer back into this object
        /// through it. It is freed in dispose, after which a late callback could no longer find the
        /// instance.
        /// </summary>
        private GCHandle objectHandle;
        /// <summary>
        /// Receiver of every forwarded event. It is set once from the constructor's sink argument,
        /// and the callback ignores events while it is null.
        /// </summary>
        private ICbvaultEventSink eventSink;
        /// <summary>
        /// Guards dispose so the native object is destroyed and the GCHandle freed at most once,
        /// even if both Dispose and the finalizer run.
        /// </summary>
        private bool disposed = false;

        // imports


    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Create", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern IntPtr CBFSStorage_CBVault_Create(CbvaultEventCallback hEventsProc, IntPtr lpContext, String lpcKeyB, int opts);
    /// <summary>
    /// Releases the native object created by CBFSStorage_CBVault_Create; dispose calls it only
    /// while Id is nonzero.
    /// </summary>
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Destroy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_CBVault_Destroy(IntPtr lpObj);

    /// <summary>
    /// Five imports bind to the same native Get entry point with different return types, so one
    /// export serves int, long, bool, ANSI and UTF-16 properties. The long-typed getters pass the
    /// address of a local in lpdwResult and ignore the returned IntPtr. The others read the return
    /// value and pass null.
    /// </summary>
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    unsafe static extern int CBFSStorage_CBVault_GetInt(IntPtr lpObj, int propid, int arridx, int cbParam, [Out] long* lpdwResult);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    unsafe static extern IntPtr CBFSStorage_CBVault_GetLong(IntPtr lpObj, int propid, int arridx, int cbParam, [Out] long* lpdwResult);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    unsafe static extern bool CBFSStorage_CBVault_GetBool(IntPtr lpObj, int propid, int arridx, int cbParam, [Out] long* lpdwResult);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    unsafe static extern IntPtr CBFSStorage_CBVault_GetStr(IntPtr lpObj, int propid, int arridx, int cbParam, [Out] long* lpdwResult);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Get", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    unsafe static extern IntPtr CBFSStorage_CBVault_GetStrW(IntPtr lpObj, int propid, int arridx, int cbParam, [Out] long* lpdwResult);

    /// <summary>
    /// Set overloads, all bound to the single native Set entry point. Ints and bools go by value,
    /// 64-bit values go by reference, and strings are marshalled as ANSI (SetStr) or UTF-16
    /// (SetStrW). A nonzero return is an error code that the callers turn into a cbs200c.
    /// </summary>
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_CBVault_Set(IntPtr lpObj, int propid, int arridx, int lpValue, int cbParam);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_CBVault_Set(IntPtr lpObj, int propid, int arridx, ref long lpValue, int cbParam);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_CBVault_Set(IntPtr lpObj, int propid, int arridx, bool lpValue, int cbParam);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_CBVault_SetStr(IntPtr lpObj, int propid, int arridx, string lpValue, int cbParam);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Set", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_CBVault_SetStrW(IntPtr lpObj, int propid, int arridx, string lpValue, int cbParam);

    /// <summary>
    /// Generic method dispatcher. methid selects the operation, cparam counts the input slots in
    /// lpWParam, lpLParam carries per-slot byte counts, and lpdwResult receives a 64-bit result
    /// when the caller supplies one. Outputs come back in lpWParam slots at or after index cparam.
    /// </summary>
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_Do", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    unsafe static extern int CBFSStorage_CBVault_Do(IntPtr lpObj, int methid, int cparam, IntPtr * lpWParam, int* lpLParam, [Out] long* lpdwResult);

    /// <summary>
    /// Error details for the last failed call on a handle. The message is returned as a native ANSI
    /// string pointer.
    /// </summary>
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_GetLastErrorCode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_CBVault_GetLastErrorCode(IntPtr lpObj);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_GetLastError", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern IntPtr CBFSStorage_CBVault_GetLastError(IntPtr lpObj);

    /// <summary>
    /// Error code and message recorded for the current event. _eventCallback returns the code to
    /// the library, and SetEventError records it from a handler.
    /// </summary>
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_GetEventErrorCode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_CBVault_GetEventErrorCode(IntPtr lpObj);
    [DllImport("cbfsstorage", EntryPoint = "CBFSStorage_CBVault_SetEventErrorAndCode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int CBFSStorage_CBVault_SetEventErrorAndCode(IntPtr lpObj, int errorcode, string description);

    /// <summary>
    /// Imports from the crypto, ssl and libz libraries, used only by Init on Mono under Unix or
    /// macOS.
    /// </summary>
    [DllImport("crypto", EntryPoint = "X509_TRUST_cleanup")]
    protected static extern void X509_TRUST_cleanup();

    [DllImport("ssl", EntryPoint = "SSL_load_error_strings")]
    protected static extern void SSL_load_error_strings();
    
    [DllImport("libz", EntryPoint = "inflateEnd")]
    protected static extern int inflateEnd(IntPtr ptr);

    /// <summary>
    /// Writes a string into a native buffer of destLength units supplied by the library and returns
    /// the length written. With isAndroid() true it writes UTF-8 and returns a byte count.
    /// Otherwise it writes UTF-16 and returns a character count. Example on the UTF-16 path: "abc"
    /// into a 10-unit buffer writes 6 bytes and returns 3.
    /// </summary>
    static unsafe int SetStringb(String s, IntPtr pput, int destLength){
      // An empty or null string, or a null destination, writes nothing and reports length 0.
      if (String.IsNullOrEmpty(s) || pput == IntPtr.Zero) return 0; //nothing to do

      // Pins the string so its characters can be read through a raw pointer for the Encoding call.
      fixed (char* sPtr = s) {
        // Here destLength is treated as a byte budget. The return value is the number of UTF-8
        // bytes produced, which can exceed s.Length for non-ASCII text.
        if (isAndroid()) return System.Text.Encoding.UTF8.GetBytes(sPtr, s.Length, (byte*)(void*)pput, destLength);
        else{
          // The UTF-16 path needs one 2-byte unit per char, so a string longer than the buffer's
          // unit count is rejected before any bytes are written.
          if (s.Length > destLength) throw new ArgumentException("Cannot marshal string, too large for destination buffer.");
          // The byte budget is destLength * 2. For example, destLength 8 allows 16 bytes, which
          // holds up to 8 chars.
          System.Text.Encoding.Unicode.GetBytes(sPtr, s.Length, (byte*)(void*)pput, destLength * 2);
          return s.Length; // not including the null terminator
          }
        }

    }

    /// <summary>
    /// Converts a DateTime to the 64-bit file-time count the library expects, or to 0 for dates
    /// that file time cannot represent. DateTime.ToFileTimeUtc throws for dates before 1601, so
    /// this check comes first.
    /// </summary>
    static long toLong(DateTime t){
      // A non-local value before 1601, such as a Utc value in year 1600, returns 0. A local value
      // returns 0 only if its UTC conversion falls before 1601, so a local time just after
      // midnight on 1 January 1601 in a zone ahead of UTC also yields 0.
      if (t.Kind == DateTimeKind.Local || t.Year < 1601) {
        if (t.Kind != DateTimeKind.Local || t.ToUniversalTime().Year < 1601) return 0;
      }
      // Reached for any value whose year (after conversion to UTC, for local values) is 1601 or
      // later.
      return t.ToFileTimeUtc();
    }

    /// <summary>
    /// Copies the native ANSI error text into a managed string. Every throwing path uses it to
    /// build the cbs200c message right after the failing call, before another call can replace the
    /// text.
    /// </summary>
    private String _lastError(IntPtr id) {
      return String.Copy(Marshal.PtrToStringAnsi(CBFSStorage_CBVault_GetLastError(id)));
    }

    private int _lastErrorCode(IntPtr id) {
      return CBFSStorage_CBVault_GetLastErrorCode(id);
    }

    /// <summary>
    /// Read by _eventCallback as its return value, so an error a handler records with SetEventError
    /// is what the library sees for that event.
    /// </summary>
    private int _eventErrorCode(IntPtr id) {
      return CBFSStorage_CBVault_GetEventErrorCode(id);
    }

    /// <summary>
    /// Lets an event handler report a failure back to the library while the event is being
    /// processed. Passing null records code 0 with no message. Otherwise the exception's code and
    /// message are stored, and _eventCallback returns that code when the event finishes.
    /// </summary>
    public void SetEventError(cbs200c error) {
      if (error == null) {
        CBFSStorage_CBVault_SetEventErrorAndCode(Id, 0, null);
        return;
      }
      CBFSStorage_CBVault_SetEventErrorAndCode(Id, error.GetCode(), error.GetMessage());
    }

    /// <summary>
    /// Native object handle. It is set once by the constructor and reset to zero by dispose. Nearly
    /// every member checks it for zero first.
    /// </summary>
    private IntPtr Id = IntPtr.Zero;
    /// <summary>
    /// The delegate passed to the native Create call. Keeping it in an instance field keeps it
    /// reachable for as long as this object is, which a callback pointer held by native code needs.
    /// </summary>
    private unsafe CbvaultEventCallback eventsProc = new CbvaultEventCallback(NativeCbvault._eventCallback);
    /// <summary>
    /// Stream table keyed by stream id. _getStreamById looks streams up here for the stream events
    /// 500 to 506.
    /// </summary>
    private Dictionary<int, System.IO.Stream> streams = new Dictionary<int, System.IO.Stream>();
    
    /// <summary>
    /// Stores the sink, pins a GCHandle to this instance, creates the native object with
    /// _eventCallback and that handle as context, and then stores key as string property 249. The
    /// GCHandle must exist before Create, because native code may call back with the context from
    /// then on. The assembly argument is not read here.
    /// </summary>
    public NativeCbvault(Object sink, Object assembly, String key){
      eventSink = (ICbvaultEventSink)sink;
      // A normal (not pinned) handle is enough: native code treats it only as an opaque context
      // value, and the callback casts it back to GCHandle.
      objectHandle = GCHandle.Alloc(this);

      unsafe
      {
      // The last argument is 0 when isAndroid() is true and 1 otherwise, matching the ANSI versus
      // UTF-16 split used everywhere else in the class. No key is passed at creation; the key is
      // applied afterwards through property 249.
      Id = CBFSStorage_CBVault_Create(eventsProc, (IntPtr)objectHandle, null, isAndroid() ? 0 : 1);
      }
      // A zero handle means creation failed. The constructor throws here, and since Id stays zero
      // the finalizer's dispose skips the Destroy call.
      if (Id == IntPtr.Zero)
        throw new cbs200c(-1, "Fatal error: cannot create internal object.");

      // Applied with the ANSI setter on both paths. The return code is not checked.
      CBFSStorage_CBVault_SetStr(Id, 249, 0, key, 0);
    }

    /// <summary>
    /// Finalizer fallback for callers that never call Dispose. It runs the same cleanup with
    /// disposing set to false.
    /// </summary>
    ~NativeCbvault(){
        dispose(false);
    }

    /// <summary>
    /// Runs Init once per process before first use. Any exception, such as one of the libraries
    /// failing to load, is swallowed so that type initialization still succeeds.
    /// </summary>
    static NativeCbvault(){
        try  {
          Init();
        }
        catch {
        }
    }

    /// <summary>
    /// Only when the Mono runtime type is present and the platform is MacOSX or Unix, this makes
    /// one call each into libz, crypto and ssl. Failures reach the static constructor's catch.
    /// </summary>
    static void Init(){
    if(System.Type.GetType("Mono.Runtime") != null 
      && (System.Environment.OSVersion.Platform == PlatformID.MacOSX
      || System.Environment.OSVersion.Platform == PlatformID.Unix)) {
        inflateEnd(IntPtr.Zero);
        X509_TRUST_cleanup();
        SSL_load_error_strings();
    }
    }
 
    /// <summary>
    /// Caches the platform test so the reflection lookup in isAndroid() runs only on the first
    /// call.
    /// </summary>
    static bool? isAndroidMemo; // memoize

    /// <summary>
    /// True when Type.GetType finds Mono.Runtime and the OS platform is MacOSX or Unix, the same
    /// test Init uses. The result picks ANSI or UTF-16 marshalling and the id set for every string
    /// property and most methods.
    /// </summary>
    static bool isAndroid() {
      if (!isAndroidMemo.HasValue) isAndroidMemo = Type.GetType("Mono.Runtime") != null 
               && (Environment.OSVersion.Platform == PlatformID.MacOSX
               || Environment.OSVersion.Platform == PlatformID.Unix);
      return isAndroidMemo.Value;
    }

    /// <summary>
    /// Public cleanup. It destroys the native object and frees the handle, then suppresses the
    /// finalizer, which has nothing left to do.
    /// </summary>
    public void Dispose()    {
        dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Shared cleanup for Dispose and the finalizer. The disposed flag makes repeat calls do
    /// nothing.
    /// </summary>
    public void dispose(bool disposing){
      if (!disposed) {
        // Locks on this instance so two concurrent callers cannot both destroy the native object
        // or free the GCHandle twice.
        lock(this) {
          // Destroy is called only for a handle that was actually created. Zeroing Id afterwards
          // makes every getter, setter and operation fall back to its no-handle path.
          if (Id != IntPtr.Zero) CBFSStorage_CBVault_Destroy(Id);
          Id = IntPtr.Zero;
          // Releasing the GCHandle lets the instance be collected. A callback arriving after this
          // would find no valid context.
          objectHandle.Free();
        }
    }
    // Set outside the check so the flag is true after the first call whatever branch ran.
    disposed = true;
    }

    /*
     * Stream callbacks
     */
    internal System.IO.Stream _getStream(IntPtr pStruct){
      //first field of the struct must be streamId!!!
      return _getStreamById(Marshal.ReadInt32(pStruct));
    }

    /// <summary>
    /// Returns the stream registered under streamId, or null when none is registered, because
    /// TryGetValue leaves obj null on a miss.
    /// </summary>
    internal System.IO.Stream _getStreamById(Int32 streamId){
      System.IO.Stream obj = null;
      streams.TryGetValue(streamId, out obj);
      return obj;
    }

    /// <summary>
    /// Entry point the native library calls for every event. pObj is the GCHandle context from the
    /// constructor, eventId selects the case, param holds pointer-sized argument slots and cbParam
    /// their sizes. Each case reads its inputs from param, calls the matching Fire method on the
    /// sink, and writes in/out values back to param (or through the addresses it holds). The return
    /// value is the event error code, 0 unless a handler set one.
    /// </summary>
    internal static unsafe int _eventCallback(IntPtr pObj, int eventId, int cparam, IntPtr * param, int* cbParam)
    {
      // Turns the context pointer back into this instance through the GCHandle created in the
      // constructor.
      NativeCbvault target = (NativeCbvault)((GCHandle)pObj).Target;
      // Without an instance or a sink there is nothing to dispatch to, so the event succeeds with
      // code 0.
      if ((target == null) || (target.eventSink == null))
        return 0; // cannot do much without target

      // Asks the runtime to keep the managed work on the current OS thread while the handler runs.
      // It is paired with EndThreadAffinity after the switch.
      System.Threading.Thread.BeginThreadAffinity();
      switch (eventId)
      {
        // Stream events carry a pointer to a structure in param[0] whose first 32-bit field is the
        // stream id, which _getStream reads to find the managed stream.
        case 500:   // stream read
          System.IO.Stream streamread = target._getStream(*param);
          // cbParam[1] holds the number of bytes the library asks for, and param[1] points at the
          // native buffer that receives them.
          byte[] bytesread = new byte[ cbParam[ 1 ] ];
          // The actual count read replaces the requested size, so a read near the end of the
          // stream reports fewer bytes, and 0 at end of stream.
          cbParam[1] = streamread.Read(bytesread, 0, bytesread.Length);
          Marshal.Copy(bytesread, 0, param[ 1 ], bytesread.Length);
          break;

        // Copies cbParam[1] bytes from the native buffer at param[1] into a managed array, writes
        // them all to the stream, and reports the full length back as the count written.
        case 501:   // stream write
          System.IO.Stream streamwrite = target._getStream(*param);
          byte[] byteswrite = new byte[ cbParam[ 1 ] ];
          Marshal.Copy(param[ 1 ], byteswrite, 0, cbParam[ 1 ]);
          streamwrite.Write(byteswrite, 0, byteswrite.Length);
          cbParam[ 1 ] = byteswrite.Length;
          break;

        // param[1] points at a 64-bit offset and param[2] at a 32-bit origin cast to SeekOrigin.
        // The new position is written back through param[1] as a pointer-sized value. For example,
        // offset 10 with origin Begin leaves 10 there.
        case 502:   // stream seek
          System.IO.Stream streamseek = target._getStream(*param);
          // The offset is read through the address, not taken from the slot itself, so 64-bit
          // offsets pass intact whatever the pointer size.
          long Seek_offset = Marshal.ReadInt64(param[ 1 ]);
          System.IO.SeekOrigin Seek_origin = (System.IO.SeekOrigin)Marshal.ReadInt32(param[ 2 ]);
          Marshal.WriteIntPtr(param[ 1 ], (IntPtr)streamseek.Seek(Seek_offset, Seek_origin));
          break;

        case 503:   // stream flush
          System.IO.Stream streamflush = target._getStream(*param);
          streamflush.Flush();
          break;

        // Close is skipped when no stream is registered under the id. The entry stays in the
        // streams table either way.
        case 504:   // stream close
          System.IO.Stream streamclose = target._getStream(*param);
          if (streamclose != null) streamclose.Close();
          break;

        // The stream length is written through param[1] as a pointer-sized value.
        case 506:   // stream length
          System.IO.Stream streamlength = target._getStream(*param);
          Marshal.WriteIntPtr(param[ 1 ], (IntPtr)streamlength.Length);
          break;

        // Zero-valued pointer slots become IntPtr.Zero and others are rebuilt from their 64-bit
        // value. Sizes are read straight from the slots. outputSize and consumed go into
        // one-element arrays so the sink can change them, and both are written back to param[3]
        // and param[5] after the call. done is input only.
        case 1: //DataCompress
          IntPtr DataCompress_input = ((long)param[0] == 0) ? IntPtr.Zero : new IntPtr((long)param[0]);
          int DataCompress_inputSize = (int)param[1];
          IntPtr DataCompress_output = ((long)param[2] == 0) ? IntPtr.Zero : new IntPtr((long)param[2]);
          int[] DataCompress_outputSize = new int[]{ (int)param[3] };
          int DataCompress_done = (int)param[4];
          int[] DataCompress_consumed = new int[]{ (int)param[5] };
          target.eventSink.FireDataCompress(DataCompress_input, DataCompress_inputSize, DataCompress_output, DataCompress_outputSize, DataCompress_done, DataCompress_consumed);
          // These write-backs are how the sink tells the library how many bytes it produced and
          // consumed. Without them the library would see the original slot values.
          param[ 3 ] = (IntPtr)DataCompress_outputSize[0];
          param[ 5 ] = (IntPtr)DataCompress_consumed[0];
          break;

        // Same layout as DataCompress but without a done flag, so outputSize and consumed sit in
        // slots 3 and 4 and are written back there.
        case 2: //DataDecompress
          IntPtr DataDecompress_input = ((long)param[0] == 0) ? IntPtr.Zero : new IntPtr((long)param[0]);
          int DataDecompress_inputSize = (int)param[1];
          IntPtr DataDecompress_output = ((long)param[2] == 0) ? IntPtr.Zero : new IntPtr((long)param[2]);
          int[] DataDecompress_outputSize = new int[]{ (int)param[3] };
          int[] DataDecompress_consumed = new int[]{ (int)param[4] };
          target.eventSink.FireDataDecompress(DataDecompress_input, DataDecompress_inputSize, DataDecompress_output, DataDecompress_outputSize, DataDecompress_consumed);
          param[ 3 ] = (IntPtr)DataDecompress_outputSize[0];
          param[ 4 ] = (IntPtr)DataDecompress_consumed[0];
          break;

        // Buffers, key and iv arrive as pointer and size pairs in slots 0 to 7. Only consumed in
        // slot 8 is in/out. The output size is passed to the sink by value, so a handler cannot
        // change it through this path.
        case 3: //DataDecrypt
          IntPtr DataDecrypt_input = ((long)param[0] == 0) ? IntPtr.Zero : new IntPtr((long)param[0]);
          int DataDecrypt_inputSize = (int)param[1];
          IntPtr DataDecrypt_output = ((long)param[2] == 0) ? IntPtr.Zero : new IntPtr((long)param[2]);
          int DataDecrypt_outputSize = (int)param[3];
          IntPtr DataDecrypt_key = ((long)param[4] == 0) ? IntPtr.Zero : new IntPtr((long)param[4]);
          int DataDecrypt_keySize = (int)param[5];
          IntPtr DataDecrypt_iv = ((long)param[6] == 0) ? IntPtr.Zero : new IntPtr((long)param[6]);
          int DataDecrypt_ivSize = (int)param[7];
          int[] DataDecrypt_consumed = new int[]{ (int)param[8] };
          target.eventSink.FireDataDecrypt(DataDecrypt_input, DataDecrypt_inputSize, DataDecrypt_output, DataDecrypt_outputSize, DataDecrypt_key, DataDecrypt_keySize, DataDecrypt_iv, DataDecrypt_ivSize, DataDecrypt_consumed);
          param[ 8 ] = (IntPtr)DataDecrypt_consumed[0];
          break;

        // Same slot layout as DataDecrypt. Only consumed in slot 8 is written back after the sink
        // returns.
        case 4: //DataEncrypt
          IntPtr DataEncrypt_input = ((long)param[0] == 0) ? IntPtr.Zero : new IntPtr((long)param[0]);
          int DataEncrypt_inputSize = (int)param[1];
          IntPtr DataEncrypt_output = ((long)param[2] == 0) ? IntPtr.Zero : new IntPtr((long)param[2]);
          int DataEncrypt_outputSize = (int)param[3];
          IntPtr DataEncrypt_key = ((long)param[4] == 0) ? IntPtr.Zero : new IntPtr((long)param[4]);
          int DataEncrypt_keySize = (int)param[5];
          IntPtr DataEncrypt_iv = ((long)param[6] == 0) ? IntPtr.Zero : new IntPtr((long)param[6]);
          int DataEncrypt_ivSize = (int)param[7];
          int[] DataEncrypt_consumed = new int[]{ (int)param[8] };
          target.eventSink.FireDataEncrypt(DataEncrypt_input, DataEncrypt_inputSize, DataEncrypt_output, DataEncrypt_outputSize, DataEncrypt_key, DataEncrypt_keySize, DataEncrypt_iv, DataEncrypt_ivSize, DataEncrypt_consumed);
          param[ 8 ] = (IntPtr)DataEncrypt_consumed[0];
          break;

        // The error code arrives directly in slot 0 and the description as a native string in slot
        // 1, decoded as ANSI or UTF-16 to match the current marshalling path.
        case 5: //Error
          int Error_errorCode = (int)param[0];
          string Error_description = isAndroid() ? Marshal.PtrToStringAnsi(param[1]) : Marshal.PtrToStringUni(param[1]);
          target.eventSink.FireError(Error_errorCode, Error_description);
          break;

        // File name and current password arrive as native strings in slots 0 and 1. The password
        // and its cache time-to-live are in/out.
        case 6: //FilePasswordNeeded
          string FilePasswordNeeded_fileName = isAndroid() ? Marshal.PtrToStringAnsi(param[0]) : Marshal.PtrToStringUni(param[0]);
          // The password is wrapped in a one-element array so the handler can replace it. The
          // native buffer at param[1] is reused as the destination for the new value.
          string[] FilePasswordNeeded_password = new string[]{ isAndroid() ? Marshal.PtrToStringAnsi(param[1]) : Marshal.PtrToStringUni(param[1]) };
          int[] FilePasswordNeeded_ttlInCache = new int[]{ (int)param[2] };
          target.eventSink.FireFilePasswordNeeded(FilePasswordNeeded_fileName, FilePasswordNeeded_password, FilePasswordNeeded_ttlInCache);
          // SetStringb writes the handler's password into the buffer at param[1], whose capacity
          // is cbParam[1]. The length written (bytes on the ANSI path, chars on the UTF-16 path)
          // replaces cbParam[1]. A password longer than the buffer throws on the UTF-16 path.
          cbParam[1] = SetStringb(FilePasswordNeeded_password[0], param[1], cbParam[1]);
          // The time-to-live goes back to the library by value in the same slot it came from.
          param[2] = (IntPtr)FilePasswordNeeded_ttlInCache[0];
          break;

        // Input, salt and output arrive as pointer and size pairs in slots 0 to 5. Only the result
        // code in slot 6 is written back. The sink writes hash bytes through the output pointer
        // itself.
        case 7: //HashCalculate
          IntPtr HashCalculate_input = ((long)param[0] == 0) ? IntPtr.Zero : new IntPtr((long)param[0]);
          int HashCalculate_inputSize = (int)param[1];
          IntPtr HashCalculate_salt = ((long)param[2] == 0) ? IntPtr.Zero : new IntPtr((long)param[2]);
          int HashCalculate_saltSize = (int)param[3];
          IntPtr HashCalculate_output = ((long)param[4] == 0) ? IntPtr.Zero : new IntPtr((long)param[4]);
          int HashCalculate_outputSize = (int)param[5];
          int[] HashCalculate_resultCode = new int[]{ (int)param[6] };
          target.eventSink.FireHashCalculate(HashCalculate_input, HashCalculate_inputSize, HashCalculate_salt, HashCalculate_saltSize, HashCalculate_output, HashCalculate_outputSize, HashCalculate_resultCode);
          param[ 6 ] = (IntPtr)HashCalculate_resultCode[0];
          break;

        // Password, salt and key buffers arrive as pointer and size pairs. The sink fills the key
        // buffer directly, and only the result code in slot 6 is copied back.
        case 8: //KeyDerive
          IntPtr KeyDerive_password = ((long)param[0] == 0) ? IntPtr.Zero : new IntPtr((long)param[0]);
          int KeyDerive_passwordSize = (int)param[1];
          IntPtr KeyDerive_salt = ((long)param[2] == 0) ? IntPtr.Zero : new IntPtr((long)param[2]);
          int KeyDerive_saltSize = (int)param[3];
          IntPtr KeyDerive_key = ((long)param[4] == 0) ? IntPtr.Zero : new IntPtr((long)param[4]);
          int KeyDerive_keySize = (int)param[5];
          int[] KeyDerive_resultCode = new int[]{ (int)param[6] };
          target.eventSink.FireKeyDerive(KeyDerive_password, KeyDerive_passwordSize, KeyDerive_salt, KeyDerive_saltSize, KeyDerive_key, KeyDerive_keySize, KeyDerive_resultCode);
          param[ 6 ] = (IntPtr)KeyDerive_resultCode[0];
          break;

        // Slots 3 and 4 are booleans, where any nonzero value means true. Operation, current and
        // total are truncated to int from the slot values.
        case 9: //Progress
          int Progress_operation = (int)param[0];
          int Progress_current = (int)param[1];
          int Progress_total = (int)param[2];
          // canStop is input only. stop is in/out, so a handler can ask the library to stop the
          // operation.
          bool Progress_canStop = (param[3] != IntPtr.Zero);
          bool[] Progress_stop = new bool[]{ param[4] != IntPtr.Zero };
          target.eventSink.FireProgress(Progress_operation, Progress_current, Progress_total, Progress_canStop, Progress_stop);
          // The handler's decision is normalised to 1 or 0. For example, setting stop[0] to true
          // leaves param[4] equal to 1.
          param[ 4 ] = (Progress_stop[0]) ? (IntPtr)1 : IntPtr.Zero;
          break;

        // The vault handle is 64 bits, so param[0] holds its address rather than the value. The
        // result code in slot 1 is in/out.
        case 10: //VaultClose
          // Reading through the address keeps the full 64-bit handle even where IntPtr is 32 bits.
          long VaultClose_vaultHandle = Marshal.ReadInt64(param[0]);
          int[] VaultClose_resultCode = new int[]{ (int)param[1] };
          target.eventSink.FireVaultClose(VaultClose_vaultHandle, VaultClose_resultCode);
          param[ 1 ] = (IntPtr)VaultClose_resultCode[0];
          break;

        // The vault name arrives as a native string in slot 0. The handler reports success or
        // failure through the result code, which is copied back into slot 1.
        case 11: //VaultDelete
          string VaultDelete_vault = isAndroid() ? Marshal.PtrToStringAnsi(param[0]) : Marshal.PtrToStringUni(param[0]);
          int[] VaultDelete_resultCode = new int[]{ (int)param[1] };
          target.eventSink.FireVaultDelete(VaultDelete_vault, VaultDelete_resultCode);
          param[ 1 ] = (IntPtr)VaultDelete_resultCode[0];
          break;

        // Same layout as VaultClose: the handle is read through the address in slot 0, and the
        // result code in slot 1 is copied back.
        case 12: //VaultFlush
          long VaultFlush_vaultHandle = Marshal.ReadInt64(param[0]);
          int[] VaultFlush_resultCode = new int[]{ (int)param[1] };
          target.eventSink.FireVaultFlush(VaultFlush_vaultHandle, VaultFlush_resultCode);
          param[ 1 ] = (IntPtr)VaultFlush_resultCode[0];
          break;

        // Receives the vault name, a 64-bit handle read through slot 1, and the free-space value
        // read through slot 2. Both free space and the result code are in/out.
        case 13: //VaultGetParentSize
          string VaultGetParentSize_vault = isAndroid() ? Marshal.PtrToStringAnsi(param[0]) : Marshal.PtrToStringUni(param[0]);
          long VaultGetParentSize_vaultHandle = Marshal.ReadInt64(param[1]);
          // freeSpace is read through the address in slot 2 so the handler sees the current value,
          // and it is written back through the same address after the call.
          long[] VaultGetParentSize_freeSpace = new long[]{ Marshal.ReadInt64(param[2]) };
          int[] VaultGetParentSize_resultCode = new int[]{ (int)param[3] };
          target.eventSink.FireVaultGetParentSize(VaultGetParentSize_vault, VaultGetParentSize_vaultHandle, VaultGetParentSize_freeSpace, VaultGetParentSize_resultCode);
          // Written through the address instead of replacing the slot, so a 64-bit count keeps
          // full range and the slot pointer stays valid for the library.
          Marshal.WriteInt64(param[ 2 ], VaultGetParentSize_freeSpace[0]);
          param[ 3 ] = (IntPtr)VaultGetParentSize_resultCode[0];
          break;

        // The handle is read through slot 0. The size is read and written back through the address
        // in slot 1, and the result code goes back into slot 2.
        case 14: //VaultGetSize
          long VaultGetSize_vaultHandle = Marshal.ReadInt64(param[0]);
          long[] VaultGetSize_size = new long[]{ Marshal.ReadInt64(param[1]) };
          int[] VaultGetSize_resultCode = new int[]{ (int)param[2] };
          target.eventSink.FireVaultGetSize(VaultGetSize_vaultHandle, VaultGetSize_size, VaultGetSize_resultCode);
          Marshal.WriteInt64(param[ 1 ], VaultGetSize_size[0]);
          param[ 2 ] = (IntPtr)VaultGetSize_resultCode[0];
          break;

        // Slot 1 points at the 64-bit handle, which the handler may set, for example to identify a
        // vault it opened. openMode is input only, and readOnly and the result code are in/out.
        case 15: //VaultOpen
          string VaultOpen_vault = isAndroid() ? Marshal.PtrToStringAnsi(param[0]) : Marshal.PtrToStringUni(param[0]);
          long[] VaultOpen_vaultHandle = new long[]{ Marshal.ReadInt64(param[1]) };
          int VaultOpen_openMode = (int)param[2];
          // A nonzero slot means read-only. The handler's value is written back as 1 or 0.
          bool[] VaultOpen_readOnly = new bool[]{ param[3] != IntPtr.Zero };
          int[] VaultOpen_resultCode = new int[]{ (int)param[4] };
          target.eventSink.FireVaultOpen(VaultOpen_vault, VaultOpen_vaultHandle, VaultOpen_openMode, VaultOpen_readOnly, VaultOpen_resultCode);
          Marshal.WriteInt64(param[ 1 ], VaultOpen_vaultHandle[0]);
          param[ 3 ] = (VaultOpen_readOnly[0]) ? (IntPtr)1 : IntPtr.Zero;
          param[ 4 ] = (IntPtr)VaultOpen_resultCode[0];
          break;

        // The handle and the 64-bit offset are each read through addresses in slots 0 and 1. The
        // buffer pointer and byte count are passed as is, so the handler fills the native buffer
        // directly. Only the result code comes back through slot 4.
        case 16: //VaultRead
          long VaultRead_vaultHandle = Marshal.ReadInt64(param[0]);
          long VaultRead_offset = Marshal.ReadInt64(param[1]);
          // A zero slot maps to IntPtr.Zero, so a handler can tell that no buffer was supplied.
          IntPtr VaultRead_buffer = ((long)param[2] == 0) ? IntPtr.Zero : new IntPtr((long)param[2]);
          int VaultRead_count = (int)param[3];
          int[] VaultRead_resultCode = new int[]{ (int)param[4] };
          target.eventSink.FireVaultRead(VaultRead_vaultHandle, VaultRead_offset, VaultRead_buffer, VaultRead_count, VaultRead_resultCode);
          param[ 4 ] = (IntPtr)VaultRead_resultCode[0];
          break;

        // The handle and the new 64-bit size are both read through addresses in slots 0 and 1.
        // Only the result code in slot 2 is copied back.
        case 17: //VaultSetSize
          long VaultSetSize_vaultHandle = Marshal.ReadInt64(param[0]);
          long VaultSetSize_newSize = Marshal.ReadInt64(param[1]);
          int[] VaultSetSize_resultCode = new int[]{ (int)param[2] };
          target.eventSink.FireVaultSetSize(VaultSetSize_vaultHandle, VaultSetSize_newSize, VaultSetSize_resultCode);
          param[ 2 ] = (IntPtr)VaultSetSize_resultCode[0];
          break;

        // Mirrors VaultRead: the handler reads count bytes from the native buffer and reports
        // success through the result code in slot 4.
        case 18: //VaultWrite
          long VaultWrite_vaultHandle = Marshal.ReadInt64(param[0]);
          long VaultWrite_offset = Marshal.ReadInt64(param[1]);
          IntPtr VaultWrite_buffer = ((long)param[2] == 0) ? IntPtr.Zero : new IntPtr((long)param[2]);
          int VaultWrite_count = (int)param[3];
          int[] VaultWrite_resultCode = new int[]{ (int)param[4] };
          target.eventSink.FireVaultWrite(VaultWrite_vaultHandle, VaultWrite_offset, VaultWrite_buffer, VaultWrite_count, VaultWrite_resultCode);
          param[ 4 ] = (IntPtr)VaultWrite_resultCode[0];
          break;

        // Event 505 takes no action here and simply reaches the shared return. Ids that match no
        // case also do nothing and return the event error code.
        case 505:
          break;
      } // switch
      // Ends the thread affinity begun before the switch.
      System.Threading.Thread.EndThreadAffinity();

      // Returns the code recorded by SetEventError during this event. It is 0 unless a handler
      // reported a failure, so a failure reaches the library as this return value.
      return target._eventErrorCode(target.Id);
    }

    /// <summary>
    /// Reads the code page from property 2010 and returns the matching .NET encoding's BodyName. It
    /// returns null when there is no handle or when any step throws, for example an unknown code
    /// page.
    /// </summary>
    internal unsafe String  GetCharset() {
      if (Id == IntPtr.Zero) return null;
      try {
        int cp = CBFSStorage_CBVault_GetInt(Id, 2010, 0, 0, null);
        // A code page of 0 is replaced with 28591 only when isAndroid() is true. On the other
        // path, 0 is passed to GetEncoding as is.
        if (cp == 0 && isAndroid()) cp = 28591;
        return System.Text.Encoding.GetEncoding(cp).BodyName;
      } catch{ return null;}
    }

    /// <summary>
    /// Reads property 2011 as ANSI. With no handle it returns null rather than an empty string.
    /// </summary>
    internal unsafe String  GetRuntimeLicense() {
      if (Id == IntPtr.Zero) return null;
      return Marshal.PtrToStringAnsi(CBFSStorage_CBVault_GetStr(Id, 2011, 0, 0, null));
    }
    /// <summary>
    /// Stores property 2011 as ANSI. A nonzero native result throws cbs200c carrying the library's
    /// last error text.
    /// </summary>
    internal void  SetRuntimeLicense(String runtimeLicense) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_SetStr(Id, 2011, 0, runtimeLicense, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Each property below follows one pattern. With no native handle, the getter returns false, 0,
    /// an empty string or file time 0, and the setter returns without doing anything. Otherwise the
    /// value is read or written under its numeric property id.
    /// </summary>
    internal unsafe bool  GetActive() {
      if (Id == IntPtr.Zero) return false;
      return CBFSStorage_CBVault_GetBool(Id, 1, 0, 0, null);
    }
    internal unsafe int  GetAutoCompactAt() {
      if (Id == IntPtr.Zero) return 0;
      return CBFSStorage_CBVault_GetInt(Id, 2, 0, 0, null);
    }
    /// <summary>
    /// The setters turn a nonzero native return into a cbs200c carrying that code and the message
    /// fetched from the library, so the caller sees why the value was rejected.
    /// </summary>
    internal void  SetAutoCompactAt(int autoCompactAt) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 2, 0, autoCompactAt, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Read and written as a boolean through property 3, following the same no-handle and error
    /// rules as the other properties.
    /// </summary>
    internal unsafe bool  GetCallbackMode() {
      if (Id == IntPtr.Zero) return false;
      return CBFSStorage_CBVault_GetBool(Id, 3, 0, 0, null);
    }
    internal void  SetCallbackMode(bool callbackMode) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 3, 0, callbackMode, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Boolean property 4.
    /// </summary>
    internal unsafe bool  GetCaseSensitive() {
      if (Id == IntPtr.Zero) return false;
      return CBFSStorage_CBVault_GetBool(Id, 4, 0, 0, null);
    }
    internal void  SetCaseSensitive(bool caseSensitive) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 4, 0, caseSensitive, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Integer property 5. The value is passed to the library unchanged, so any range rules are
    /// enforced natively and show up as a thrown cbs200c from the setter.
    /// </summary>
    internal unsafe int  GetDefaultFileCompression() {
      if (Id == IntPtr.Zero) return 0;
      return CBFSStorage_CBVault_GetInt(Id, 5, 0, 0, null);
    }
    internal void  SetDefaultFileCompression(int defaultFileCompression) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 5, 0, defaultFileCompression, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Integer property 6, with the same setter error handling as property 5.
    /// </summary>
    internal unsafe int  GetDefaultFileEncryption() {
      if (Id == IntPtr.Zero) return 0;
      return CBFSStorage_CBVault_GetInt(Id, 6, 0, 0, null);
    }
    internal void  SetDefaultFileEncryption(int defaultFileEncryption) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 6, 0, defaultFileEncryption, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// String properties use two ids. The UTF-16 path reads id 10007 through GetStrW, and the
    /// isAndroid() path reads id 7 through the ANSI getter. Both results are copied into a new
    /// managed string.
    /// </summary>
    internal unsafe String  GetDefaultFilePassword() {
      if (Id == IntPtr.Zero) return "";
      unsafe
      {
        if (!isAndroid()) return Marshal.PtrToStringUni(CBFSStorage_CBVault_GetStrW(Id, 10007, 0, 0, null));
        else return Marshal.PtrToStringAnsi(CBFSStorage_CBVault_GetStr(Id, 7, 0, 0, null));
      }
    }
    /// <summary>
    /// Chooses the ANSI setter with id 7 or the UTF-16 setter with id 10007, so the encoding always
    /// matches the getter's.
    /// </summary>
    internal void  SetDefaultFilePassword(String defaultFilePassword) {
      if (Id == IntPtr.Zero) return;
      int ret_code = isAndroid() ? CBFSStorage_CBVault_SetStr(Id, 7, 0, defaultFilePassword, 0) : CBFSStorage_CBVault_SetStrW(Id, 10007, 0, defaultFilePassword, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Read-only boolean property 8; there is no setter.
    /// </summary>
    internal unsafe bool  GetIsCorrupted() {
      if (Id == IntPtr.Zero) return false;
      return CBFSStorage_CBVault_GetBool(Id, 8, 0, 0, null);
    }

    /// <summary>
    /// Property 9 is read as a 64-bit file-time count through a pointer to a local and converted
    /// with FromFileTimeUtc. With no handle it returns the file-time origin, which is also what a
    /// count of 0 gives.
    /// </summary>
    internal unsafe DateTime  GetLastWriteTime() {
      if (Id == IntPtr.Zero) return System.DateTime.FromFileTimeUtc(0);
      long nLastWriteTime = 0;
      unsafe { CBFSStorage_CBVault_GetLong(Id, 9, 0, 0, &nLastWriteTime); }
      return System.DateTime.FromFileTimeUtc(nLastWriteTime);
    }

    /// <summary>
    /// String property with ids 10 (ANSI) and 10010 (UTF-16).
    /// </summary>
    internal unsafe String  GetLogo() {
      if (Id == IntPtr.Zero) return "";
      unsafe
      {
        if (!isAndroid()) return Marshal.PtrToStringUni(CBFSStorage_CBVault_GetStrW(Id, 10010, 0, 0, null));
        else return Marshal.PtrToStringAnsi(CBFSStorage_CBVault_GetStr(Id, 10, 0, 0, null));
      }
    }
    internal void  SetLogo(String logo) {
      if (Id == IntPtr.Zero) return;
      int ret_code = isAndroid() ? CBFSStorage_CBVault_SetStr(Id, 10, 0, logo, 0) : CBFSStorage_CBVault_SetStrW(Id, 10010, 0, logo, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Integer property 11.
    /// </summary>
    internal unsafe int  GetPageSize() {
      if (Id == IntPtr.Zero) return 0;
      return CBFSStorage_CBVault_GetInt(Id, 11, 0, 0, null);
    }
    internal void  SetPageSize(int pageSize) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 11, 0, pageSize, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Integer property 12, handled as a plain int in both directions.
    /// </summary>
    internal unsafe int  GetPathSeparator() {
      if (Id == IntPtr.Zero) return 0;
      return CBFSStorage_CBVault_GetInt(Id, 12, 0, 0, null);
    }
    internal void  SetPathSeparator(int pathSeparator) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 12, 0, pathSeparator, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Read-only 64-bit property 13. The native call writes the value into the local through its
    /// address, and the local stays 0 if nothing is written.
    /// </summary>
    internal unsafe long  GetPossibleFreeSpace() {
      if (Id == IntPtr.Zero) return 0;
      long nPossibleFreeSpace = 0;
      unsafe { CBFSStorage_CBVault_GetLong(Id, 13, 0, 0, &nPossibleFreeSpace); }
      return nPossibleFreeSpace;
    }

    /// <summary>
    /// Read-only 64-bit property 14, read the same way as property 13.
    /// </summary>
    internal unsafe long  GetPossibleSize() {
      if (Id == IntPtr.Zero) return 0;
      long nPossibleSize = 0;
      unsafe { CBFSStorage_CBVault_GetLong(Id, 14, 0, 0, &nPossibleSize); }
      return nPossibleSize;
    }

    /// <summary>
    /// Boolean property 15.
    /// </summary>
    internal unsafe bool  GetReadOnly() {
      if (Id == IntPtr.Zero) return false;
      return CBFSStorage_CBVault_GetBool(Id, 15, 0, 0, null);
    }
    internal void  SetReadOnly(bool readOnly) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 15, 0, readOnly, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// 64-bit property 16. The getter passes the address of a local, and the setter passes the
    /// value by reference through the ref long Set overload.
    /// </summary>
    internal unsafe long  GetTag() {
      if (Id == IntPtr.Zero) return 0;
      long nTag = 0;
      unsafe { CBFSStorage_CBVault_GetLong(Id, 16, 0, 0, &nTag); }
      return nTag;
    }
    internal void  SetTag(long tag) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 16, 0, ref tag, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Boolean property 17.
    /// </summary>
    internal unsafe bool  GetUseAccessTime() {
      if (Id == IntPtr.Zero) return false;
      return CBFSStorage_CBVault_GetBool(Id, 17, 0, 0, null);
    }
    internal void  SetUseAccessTime(bool useAccessTime) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 17, 0, useAccessTime, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Boolean property 18.
    /// </summary>
    internal unsafe bool  GetUseJournaling() {
      if (Id == IntPtr.Zero) return false;
      return CBFSStorage_CBVault_GetBool(Id, 18, 0, 0, null);
    }
    internal void  SetUseJournaling(bool useJournaling) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 18, 0, useJournaling, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Boolean property 19.
    /// </summary>
    internal unsafe bool  GetUseSystemCache() {
      if (Id == IntPtr.Zero) return false;
      return CBFSStorage_CBVault_GetBool(Id, 19, 0, 0, null);
    }
    internal void  SetUseSystemCache(bool useSystemCache) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 19, 0, useSystemCache, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Integer property 20.
    /// </summary>
    internal unsafe int  GetVaultEncryption() {
      if (Id == IntPtr.Zero) return 0;
      return CBFSStorage_CBVault_GetInt(Id, 20, 0, 0, null);
    }
    internal void  SetVaultEncryption(int vaultEncryption) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 20, 0, vaultEncryption, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// String property with ids 21 (ANSI) and 10021 (UTF-16), using the same path switch as the
    /// other string properties.
    /// </summary>
    internal unsafe String  GetVaultFile() {
      if (Id == IntPtr.Zero) return "";
      unsafe
      {
        if (!isAndroid()) return Marshal.PtrToStringUni(CBFSStorage_CBVault_GetStrW(Id, 10021, 0, 0, null));
        else return Marshal.PtrToStringAnsi(CBFSStorage_CBVault_GetStr(Id, 21, 0, 0, null));
      }
    }
    internal void  SetVaultFile(String vaultFile) {
      if (Id == IntPtr.Zero) return;
      int ret_code = isAndroid() ? CBFSStorage_CBVault_SetStr(Id, 21, 0, vaultFile, 0) : CBFSStorage_CBVault_SetStrW(Id, 10021, 0, vaultFile, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Read-only 64-bit property 22.
    /// </summary>
    internal unsafe long  GetVaultFreeSpace() {
      if (Id == IntPtr.Zero) return 0;
      long nVaultFreeSpace = 0;
      unsafe { CBFSStorage_CBVault_GetLong(Id, 22, 0, 0, &nVaultFreeSpace); }
      return nVaultFreeSpace;
    }

    /// <summary>
    /// String property with ids 23 and 10023. The value is copied into a managed string and stays
    /// in memory until collected.
    /// </summary>
    internal unsafe String  GetVaultPassword() {
      if (Id == IntPtr.Zero) return "";
      unsafe
      {
        if (!isAndroid()) return Marshal.PtrToStringUni(CBFSStorage_CBVault_GetStrW(Id, 10023, 0, 0, null));
        else return Marshal.PtrToStringAnsi(CBFSStorage_CBVault_GetStr(Id, 23, 0, 0, null));
      }
    }
    internal void  SetVaultPassword(String vaultPassword) {
      if (Id == IntPtr.Zero) return;
      int ret_code = isAndroid() ? CBFSStorage_CBVault_SetStr(Id, 23, 0, vaultPassword, 0) : CBFSStorage_CBVault_SetStrW(Id, 10023, 0, vaultPassword, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// 64-bit property 24 with both a getter and a ref-based setter.
    /// </summary>
    internal unsafe long  GetVaultSize() {
      if (Id == IntPtr.Zero) return 0;
      long nVaultSize = 0;
      unsafe { CBFSStorage_CBVault_GetLong(Id, 24, 0, 0, &nVaultSize); }
      return nVaultSize;
    }
    internal void  SetVaultSize(long vaultSize) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 24, 0, ref vaultSize, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// 64-bit property 25.
    /// </summary>
    internal unsafe long  GetVaultSizeMax() {
      if (Id == IntPtr.Zero) return 0;
      long nVaultSizeMax = 0;
      unsafe { CBFSStorage_CBVault_GetLong(Id, 25, 0, 0, &nVaultSizeMax); }
      return nVaultSizeMax;
    }
    internal void  SetVaultSizeMax(long vaultSizeMax) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 25, 0, ref vaultSizeMax, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// 64-bit property 26.
    /// </summary>
    internal unsafe long  GetVaultSizeMin() {
      if (Id == IntPtr.Zero) return 0;
      long nVaultSizeMin = 0;
      unsafe { CBFSStorage_CBVault_GetLong(Id, 26, 0, 0, &nVaultSizeMin); }
      return nVaultSizeMin;
    }
    internal void  SetVaultSizeMin(long vaultSizeMin) {
      if (Id == IntPtr.Zero) return;
      int ret_code = CBFSStorage_CBVault_Set(Id, 26, 0, ref vaultSizeMin, 0);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Read-only integer property 27.
    /// </summary>
    internal unsafe int  GetVaultState() {
      if (Id == IntPtr.Zero) return 0;
      return CBFSStorage_CBVault_GetInt(Id, 27, 0, 0, null);
    }

    /// <summary>
    /// Every Do-based operation follows this shape. It reserves stack arrays for argument slots and
    /// sizes, puts strings in unmanaged memory, calls CBFSStorage_CBVault_Do, frees the strings,
    /// and throws cbs200c on a nonzero code. Here slots 0 and 1 carry the file name and password,
    /// and the method id is 2 or 10002.
    /// </summary>
    public unsafe void  CacheFilePassword(String fileName, String password){
      // stackalloc memory is released when the method returns. Results the library writes into
      // these slots must therefore be read before returning, as the value-returning methods below
      // do.
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      // The size array is cleared so the library sees 0 for every slot that is not a sized buffer.
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      // An explicit NUL is appended before copying into unmanaged memory, and the same rule
      // applies to every string argument below. Strings use ANSI when isAndroid() is true and
      // UTF-16 otherwise.
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(password + "\0") : Marshal.StringToHGlobalUni(password + "\0");
      // With no native handle the call is skipped and the code becomes 0, so the method returns
      // without throwing or doing anything.
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 2 : 10002, 2, ptrs, cbs, null) : 0;
      // The unmanaged copies are freed before the error check, so a failing call does not leak
      // them. The last error text is fetched afterwards.
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Passes the flags value directly in slot 0 and calls method 3 or 10003. There is no string to
    /// free.
    /// </summary>
    public unsafe void  CheckAndRepair(int flags){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      // Integer arguments are stored as pointer-sized values in the slot itself rather than
      // through an address.
      ptrs[0] = (IntPtr)flags;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 3 : 10003, 1, ptrs, cbs, null) : 0;
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Sends the file name and password in slots 0 and 1 with method 4 or 10004. The answer comes
    /// back in slot 2, where any nonzero value means true.
    /// </summary>
    public unsafe bool  CheckFilePassword(String fileName, String password){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(password + "\0") : Marshal.StringToHGlobalUni(password + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 4 : 10004, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      // The result slot is read after the native call returns and before the stack memory goes
      // away.
      return ptrs[2] != IntPtr.Zero;
    }

    /// <summary>
    /// Sends one password string with method 5 or 10005 and returns true when the library leaves a
    /// nonzero value in slot 1.
    /// </summary>
    public unsafe bool  CheckVaultPassword(String password){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(password + "\0") : Marshal.StringToHGlobalUni(password + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 5 : 10005, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[1] != IntPtr.Zero;
    }

    /// <summary>
    /// The force flag becomes 1 or 0 in slot 0 for method 6 or 10006.
    /// </summary>
    public unsafe void  CloseVault(bool force){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = (IntPtr)(force ? 1 : 0);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 6 : 10006, 1, ptrs, cbs, null) : 0;
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Takes no inputs (cparam 0), so slot 0 is used only for the boolean result of method 7 or
    /// 10007. Method ids and property ids are separate spaces, so 10007 here is unrelated to the
    /// password property id 10007.
    /// </summary>
    public unsafe bool  CompactVault(){
      IntPtr  * ptrs = stackalloc IntPtr  [1];
      int  * cbs = stackalloc int  [1];
      for (int i = 0; i <= 0; i++){
        cbs[i] = 0;
      }
      // Even with no arguments, a one-slot array is passed so the library has somewhere to write
      // the result.
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 7 : 10007, 0, ptrs, cbs, null) : 0;
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[0] != IntPtr.Zero;
    }

    /// <summary>
    /// Handles two names locally and passes any other configuration string to method 8 as ANSI on
    /// both paths, then returns the ANSI string the library leaves in slot 1. Example:
    /// "LastErrorCode" returns the current last error code as decimal text without any Do call.
    /// </summary>
    public unsafe String  Config(String configurationString){
      // These two names are answered from the library's error getters without a Do call, so
      // reading the last error does not replace it.
      if (configurationString == "LastError")
        return _lastError(Id);
      if (configurationString == "LastErrorCode")
        return _lastErrorCode(Id).ToString() ?? "";

      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      // Unlike the other operations, this one always marshals as ANSI and does not switch to a
      // 10000-based id.
      ptrs[0] = Marshal.StringToHGlobalAnsi(configurationString + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, 8, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      // The reply in slot 1 is copied into a managed string.
      return Marshal.PtrToStringAnsi(ptrs[1]);
    }

    /// <summary>
    /// Copies from the vault to the system: vault path, system path and mask go in slots 0 to 2,
    /// flags in slot 3 and password in slot 4, with method 9 or 10009.
    /// </summary>
    public unsafe void  CopyFromVault(String vaultPath, String systemPath, String mask, int flags, String password){
      IntPtr  * ptrs = stackalloc IntPtr  [6];
      int  * cbs = stackalloc int  [6];
      for (int i = 0; i <= 5; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(vaultPath + "\0") : Marshal.StringToHGlobalUni(vaultPath + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(systemPath + "\0") : Marshal.StringToHGlobalUni(systemPath + "\0");
      ptrs[2] = isAndroid() ? Marshal.StringToHGlobalAnsi(mask + "\0") : Marshal.StringToHGlobalUni(mask + "\0");
      // Slot 3 holds an integer, so it is skipped when freeing. Only the string slots 0, 1, 2 and
      // 4 own unmanaged memory.
      ptrs[3] = (IntPtr)flags;
      ptrs[4] = isAndroid() ? Marshal.StringToHGlobalAnsi(password + "\0") : Marshal.StringToHGlobalUni(password + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 9 : 10009, 5, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ptrs[4] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[4]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Copies from the system into the vault. Strings go in slots 0, 1, 2 and 5, and integer
    /// options in slots 3, 4, 6, 7 and 8, for nine inputs with method 10 or 10010. Only the four
    /// string slots are freed afterwards.
    /// </summary>
    public unsafe void  CopyToVault(String systemPath, String vaultPath, String mask, int flags, int encryption, String password, int compression, int compressionLevel, int pagesPerBlock){
      IntPtr  * ptrs = stackalloc IntPtr  [10];
      int  * cbs = stackalloc int  [10];
      for (int i = 0; i <= 9; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(systemPath + "\0") : Marshal.StringToHGlobalUni(systemPath + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(vaultPath + "\0") : Marshal.StringToHGlobalUni(vaultPath + "\0");
      ptrs[2] = isAndroid() ? Marshal.StringToHGlobalAnsi(mask + "\0") : Marshal.StringToHGlobalUni(mask + "\0");
      ptrs[3] = (IntPtr)flags;
      ptrs[4] = (IntPtr)encryption;
      ptrs[5] = isAndroid() ? Marshal.StringToHGlobalAnsi(password + "\0") : Marshal.StringToHGlobalUni(password + "\0");
      ptrs[6] = (IntPtr)compression;
      ptrs[7] = (IntPtr)compressionLevel;
      ptrs[8] = (IntPtr)pagesPerBlock;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 10 : 10010, 9, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ptrs[5] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[5]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// The directory string goes in slot 0 and createParents becomes 1 or 0 in slot 1 for method 11
    /// or 10011.
    /// </summary>
    public unsafe void  CreateDirectory(String directory, bool createParents){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(directory + "\0") : Marshal.StringToHGlobalUni(directory + "\0");
      ptrs[1] = (IntPtr)(createParents ? 1 : 0);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 11 : 10011, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Link name and destination go in slots 0 and 1 for method 12 or 10012; both strings are freed
    /// after the call.
    /// </summary>
    public unsafe void  CreateLink(String linkName, String destinationName){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(linkName + "\0") : Marshal.StringToHGlobalUni(linkName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(destinationName + "\0") : Marshal.StringToHGlobalUni(destinationName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 12 : 10012, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// One file name in slot 0 with method 13 or 10013. Failures surface only as a thrown cbs200c.
    /// </summary>
    public unsafe void  DeleteFile(String fileName){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 13 : 10013, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// The tag is addressed by file name, numeric tagId and tagName in slots 0 to 2, with method 14
    /// or 10014. Slot 1 is an integer and is not freed.
    /// </summary>
    public unsafe void  DeleteFileTag(String fileName, int tagId, String tagName){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = (IntPtr)tagId;
      ptrs[2] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 14 : 10014, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Returns the nonzero-as-true result that method 15 or 10015 leaves in slot 1 for the given
    /// file name.
    /// </summary>
    public unsafe bool  FileExists(String fileName){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 15 : 10015, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[1] != IntPtr.Zero;
    }

    /// <summary>
    /// Mask, file name and a 1/0 case flag fill slots 0 to 2. The match result comes back in slot
    /// 3.
    /// </summary>
    public unsafe bool  FileMatchesMask(String mask, String fileName, bool caseSensitive){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(mask + "\0") : Marshal.StringToHGlobalUni(mask + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[2] = (IntPtr)(caseSensitive ? 1 : 0);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 16 : 10016, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[3] != IntPtr.Zero;
    }

    /// <summary>
    /// Same inputs as DeleteFileTag (file name, tag id, tag name) but with method 17 or 10017. The
    /// existence result is read from slot 3.
    /// </summary>
    public unsafe bool  FileTagExists(String fileName, int tagId, String tagName){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = (IntPtr)tagId;
      ptrs[2] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 17 : 10017, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[3] != IntPtr.Zero;
    }

    /// <summary>
    /// The 64-bit search handle is passed by address: it is written into 8 bytes of unmanaged
    /// memory that slot 0 points to, and that memory is freed after the call. The search-handle
    /// methods below pass their handle the same way.
    /// </summary>
    public unsafe void  FindClose(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 18 : 10018, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Mask, attributes and flags fill slots 0 to 2. The 64-bit search handle comes back through
    /// lpdwResult into a local, so the full value is preserved. That handle is what FindNext,
    /// FindClose and the GetSearchResult methods take.
    /// </summary>
    public unsafe long  FindFirst(String fileMask, int attributes, int flags){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileMask + "\0") : Marshal.StringToHGlobalUni(fileMask + "\0");
      ptrs[1] = (IntPtr)attributes;
      ptrs[2] = (IntPtr)flags;
      long nSearchHandle = 0;
      // Passing the address of nSearchHandle is how this call gets a 64-bit result. Calls without
      // such a result pass null instead.
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 19 : 10019, 3, ptrs, cbs, &nSearchHandle) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return nSearchHandle;
    }

    /// <summary>
    /// Starts a search under a directory with a query string and flags (slots 0 to 2). Like
    /// FindFirst, it returns the 64-bit handle written through lpdwResult.
    /// </summary>
    public unsafe long  FindFirstByQuery(String directory, String query, int flags){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(directory + "\0") : Marshal.StringToHGlobalUni(directory + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(query + "\0") : Marshal.StringToHGlobalUni(query + "\0");
      ptrs[2] = (IntPtr)flags;
      long nSearchHandle = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 20 : 10020, 3, ptrs, cbs, &nSearchHandle) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return nSearchHandle;
    }

    /// <summary>
    /// Moves a search forward. The result in slot 1 is true while the library reports another
    /// entry, so callers loop until it becomes false.
    /// </summary>
    public unsafe bool  FindNext(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 21 : 10021, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[1] != IntPtr.Zero;
    }

    /// <summary>
    /// Returns the attribute value left in slot 1 by method 22 or 10022, truncated to int with
    /// ToInt32.
    /// </summary>
    public unsafe int  GetFileAttributes(String fileName){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 22 : 10022, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[1].ToInt32();
    }

    /// <summary>
    /// Reads the compression setting of one file as an int from slot 1.
    /// </summary>
    public unsafe int  GetFileCompression(String fileName){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 23 : 10023, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[1].ToInt32();
    }

    /// <summary>
    /// The time comes back as a 64-bit file-time count through lpdwResult and is converted with
    /// FromFileTimeUtc, so the DateTime has Kind Utc.
    /// </summary>
    public unsafe System.DateTime  GetFileCreationTime(String fileName){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      long nCreationTime = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 24 : 10024, 1, ptrs, cbs, &nCreationTime) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return System.DateTime.FromFileTimeUtc(nCreationTime);
    }

    /// <summary>
    /// Reads the file's encryption setting from slot 1 as an int.
    /// </summary>
    public unsafe int  GetFileEncryption(String fileName){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 25 : 10025, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[1].ToInt32();
    }

    /// <summary>
    /// Last access time arrives as a file-time count through lpdwResult and is converted as UTC.
    /// </summary>
    public unsafe System.DateTime  GetFileLastAccessTime(String fileName){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      long nLastAccessTime = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 26 : 10026, 1, ptrs, cbs, &nLastAccessTime) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return System.DateTime.FromFileTimeUtc(nLastAccessTime);
    }

    /// <summary>
    /// Returns the 64-bit metadata size that method 27 or 10027 writes through lpdwResult.
    /// </summary>
    public unsafe long  GetFileMetadataSize(String fileName){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      long nMetadataSize = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 27 : 10027, 1, ptrs, cbs, &nMetadataSize) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return nMetadataSize;
    }

    /// <summary>
    /// Modification time arrives through lpdwResult as file time and is converted as UTC.
    /// </summary>
    public unsafe System.DateTime  GetFileModificationTime(String fileName){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      long nModificationTime = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 28 : 10028, 1, ptrs, cbs, &nModificationTime) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return System.DateTime.FromFileTimeUtc(nModificationTime);
    }

    /// <summary>
    /// The 64-bit file size comes back through lpdwResult, so sizes beyond the int range are not
    /// truncated.
    /// </summary>
    public unsafe long  GetFileSize(String fileName){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      long nSize = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 29 : 10029, 1, ptrs, cbs, &nSize) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return nSize;
    }

    /// <summary>
    /// Reads a tag by numeric id. The library returns the data pointer in slot 2 and its byte
    /// length in cbs[2], and the bytes are copied into a new managed array. For example, a 4-byte
    /// tag yields a 4-element array.
    /// </summary>
    public unsafe byte[]  GetFileTag(String fileName, int tagId){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = (IntPtr)tagId;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 30 : 10030, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      // The array is sized from the byte count the library wrote into cbs[2], which is why that
      // array was cleared beforehand.
      byte[] tagData = new byte[cbs[2]];
      Marshal.Copy(ptrs[2], tagData, 0, cbs[2]);
      return tagData;
    }

    /// <summary>
    /// Reads a named tag's text from slot 2. It decodes UTF-16 on the non-isAndroid() path and ANSI
    /// otherwise, following the same split as the arguments.
    /// </summary>
    public unsafe String  GetFileTagAsAnsiString(String fileName, String tagName){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 31 : 10031, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      unsafe
      {
         if (!isAndroid()) return Marshal.PtrToStringUni(ptrs[2]);
         else return Marshal.PtrToStringAnsi(ptrs[2]);
      }
    }

    /// <summary>
    /// Reads a named boolean tag; a nonzero value in slot 2 gives true.
    /// </summary>
    public unsafe bool  GetFileTagAsBoolean(String fileName, String tagName){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 32 : 10032, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[2] != IntPtr.Zero;
    }

    /// <summary>
    /// The tag value arrives as a 64-bit file-time count through lpdwResult and is converted as
    /// UTC.
    /// </summary>
    public unsafe System.DateTime  GetFileTagAsDateTime(String fileName, String tagName){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      long nValue = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 33 : 10033, 2, ptrs, cbs, &nValue) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return System.DateTime.FromFileTimeUtc(nValue);
    }

    /// <summary>
    /// The 64-bit tag value is written through lpdwResult and returned unchanged.
    /// </summary>
    public unsafe long  GetFileTagAsNumber(String fileName, String tagName){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      long nValue = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 34 : 10034, 2, ptrs, cbs, &nValue) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return nValue;
    }

    /// <summary>
    /// Returns the named tag's string from slot 2, decoded according to the current marshalling
    /// path.
    /// </summary>
    public unsafe String  GetFileTagAsString(String fileName, String tagName){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 35 : 10035, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      unsafe
      {
         if (!isAndroid()) return Marshal.PtrToStringUni(ptrs[2]);
         else return Marshal.PtrToStringAnsi(ptrs[2]);
      }
    }

    /// <summary>
    /// Returns the type code the library reports in slot 2 for the named tag.
    /// </summary>
    public unsafe int  GetFileTagDataType(String fileName, String tagName){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 36 : 10036, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[2].ToInt32();
    }

    /// <summary>
    /// Takes a numeric tag id rather than a name and returns the size the library leaves in slot 2.
    /// </summary>
    public unsafe int  GetFileTagSize(String fileName, int tagId){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = (IntPtr)tagId;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 37 : 10037, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[2].ToInt32();
    }

    /// <summary>
    /// No inputs. The id is read from slot 0 and truncated to int.
    /// </summary>
    public unsafe int  GetOriginatorProcessId(){
      IntPtr  * ptrs = stackalloc IntPtr  [1];
      int  * cbs = stackalloc int  [1];
      for (int i = 0; i <= 0; i++){
        cbs[i] = 0;
      }
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 38 : 10038, 0, ptrs, cbs, null) : 0;
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[0].ToInt32();
    }

    /// <summary>
    /// No inputs. The name comes back as a native string in slot 0, decoded as UTF-16 or ANSI.
    /// </summary>
    public unsafe String  GetOriginatorProcessName(){
      IntPtr  * ptrs = stackalloc IntPtr  [1];
      int  * cbs = stackalloc int  [1];
      for (int i = 0; i <= 0; i++){
        cbs[i] = 0;
      }
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 39 : 10039, 0, ptrs, cbs, null) : 0;
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      unsafe
      {
         if (!isAndroid()) return Marshal.PtrToStringUni(ptrs[0]);
         else return Marshal.PtrToStringAnsi(ptrs[0]);
      }
    }

    /// <summary>
    /// Same shape as GetOriginatorProcessId, with method 40 or 10040.
    /// </summary>
    public unsafe int  GetOriginatorThreadId(){
      IntPtr  * ptrs = stackalloc IntPtr  [1];
      int  * cbs = stackalloc int  [1];
      for (int i = 0; i <= 0; i++){
        cbs[i] = 0;
      }
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 40 : 10040, 0, ptrs, cbs, null) : 0;
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[0].ToInt32();
    }

    /// <summary>
    /// The 64-bit value comes back through lpdwResult instead of a slot, so it is not cut to
    /// pointer size.
    /// </summary>
    public unsafe long  GetOriginatorToken(){
      IntPtr  * ptrs = stackalloc IntPtr  [1];
      int  * cbs = stackalloc int  [1];
      for (int i = 0; i <= 0; i++){
        cbs[i] = 0;
      }
      long nOriginatorToken = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 41 : 10041, 0, ptrs, cbs, &nOriginatorToken) : 0;
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return nOriginatorToken;
    }

    /// <summary>
    /// Takes the search handle by address and returns the attributes of the current entry from slot
    /// 1.
    /// </summary>
    public unsafe int  GetSearchResultAttributes(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 42 : 10042, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[1].ToInt32();
    }

    /// <summary>
    /// Creation time of the current search entry, returned as a UTC DateTime from the file-time
    /// count.
    /// </summary>
    public unsafe System.DateTime  GetSearchResultCreationTime(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      long nCreationTime = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 43 : 10043, 1, ptrs, cbs, &nCreationTime) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return System.DateTime.FromFileTimeUtc(nCreationTime);
    }

    /// <summary>
    /// Full name of the current search entry, decoded from slot 1 according to the marshalling
    /// path.
    /// </summary>
    public unsafe String  GetSearchResultFullName(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 44 : 10044, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      unsafe
      {
         if (!isAndroid()) return Marshal.PtrToStringUni(ptrs[1]);
         else return Marshal.PtrToStringAnsi(ptrs[1]);
      }
    }

    /// <summary>
    /// Last access time of the current search entry, converted from file time as UTC.
    /// </summary>
    public unsafe System.DateTime  GetSearchResultLastAccessTime(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      long nLastAccessTime = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 45 : 10045, 1, ptrs, cbs, &nLastAccessTime) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return System.DateTime.FromFileTimeUtc(nLastAccessTime);
    }

    /// <summary>
    /// Link target of the current search entry, read from slot 1 as a native string.
    /// </summary>
    public unsafe String  GetSearchResultLinkDestination(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 46 : 10046, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      unsafe
      {
         if (!isAndroid()) return Marshal.PtrToStringUni(ptrs[1]);
         else return Marshal.PtrToStringAnsi(ptrs[1]);
      }
    }

    /// <summary>
    /// 64-bit metadata size of the current search entry, returned through lpdwResult.
    /// </summary>
    public unsafe long  GetSearchResultMetadataSize(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      long nMetadataSize = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 47 : 10047, 1, ptrs, cbs, &nMetadataSize) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return nMetadataSize;
    }

    /// <summary>
    /// Modification time of the current search entry, converted from file time as UTC.
    /// </summary>
    public unsafe System.DateTime  GetSearchResultModificationTime(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      long nModificationTime = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 48 : 10048, 1, ptrs, cbs, &nModificationTime) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return System.DateTime.FromFileTimeUtc(nModificationTime);
    }

    /// <summary>
    /// Short name of the current search entry, decoded from slot 1.
    /// </summary>
    public unsafe String  GetSearchResultName(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 49 : 10049, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      unsafe
      {
         if (!isAndroid()) return Marshal.PtrToStringUni(ptrs[1]);
         else return Marshal.PtrToStringAnsi(ptrs[1]);
      }
    }

    /// <summary>
    /// 64-bit size of the current search entry, returned through lpdwResult.
    /// </summary>
    public unsafe long  GetSearchResultSize(long searchHandle){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[0], searchHandle);
      long nSize = 0;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 50 : 10050, 1, ptrs, cbs, &nSize) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return nSize;
    }

    /// <summary>
    /// No inputs. It returns true when method 51 or 10051 leaves a nonzero value in slot 0.
    /// </summary>
    public unsafe bool  IsCBFSStorageVault(){
      IntPtr  * ptrs = stackalloc IntPtr  [1];
      int  * cbs = stackalloc int  [1];
      for (int i = 0; i <= 0; i++){
        cbs[i] = 0;
      }
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 51 : 10051, 0, ptrs, cbs, null) : 0;
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[0] != IntPtr.Zero;
    }

    /// <summary>
    /// Returns true when the library leaves a nonzero value in slot 1 for the given directory.
    /// </summary>
    public unsafe bool  IsDirectoryEmpty(String directory){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(directory + "\0") : Marshal.StringToHGlobalUni(directory + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 52 : 10052, 1, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return ptrs[1] != IntPtr.Zero;
    }

    /// <summary>
    /// Old and new names go in slots 0 and 1 and overwrite becomes 1 or 0 in slot 2. Only the two
    /// string slots are freed.
    /// </summary>
    public unsafe void  MoveFile(String oldFileName, String newFileName, bool overwrite){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(oldFileName + "\0") : Marshal.StringToHGlobalUni(oldFileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(newFileName + "\0") : Marshal.StringToHGlobalUni(newFileName + "\0");
      ptrs[2] = (IntPtr)(overwrite ? 1 : 0);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 53 : 10053, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// File name, open mode, read/write flags and password fill slots 0 to 4. The library returns a
    /// native stream handle in slot 5, which is wrapped in a NativeStream, or null when the slot is
    /// zero.
    /// </summary>
    public unsafe NativeStream  OpenFile(String fileName, int openMode, bool readEnabled, bool writeEnabled, String password){
      IntPtr  * ptrs = stackalloc IntPtr  [6];
      int  * cbs = stackalloc int  [6];
      for (int i = 0; i <= 5; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = (IntPtr)openMode;
      ptrs[2] = (IntPtr)(readEnabled ? 1 : 0);
      ptrs[3] = (IntPtr)(writeEnabled ? 1 : 0);
      ptrs[4] = isAndroid() ? Marshal.StringToHGlobalAnsi(password + "\0") : Marshal.StringToHGlobalUni(password + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 54 : 10054, 5, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[4] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[4]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      // A zero handle gives null rather than a wrapper around an invalid pointer, so callers must
      // check for null.
      return (ptrs[5] == IntPtr.Zero) ? null : new NativeStream(ptrs[5]);
    }

    /// <summary>
    /// Extends OpenFile with share-deny flags, encryption, compression and block settings, for
    /// eleven inputs in slots 0 to 10. Only the string slots 0 and 7 are freed. The stream handle
    /// comes back in slot 11.
    /// </summary>
    public unsafe NativeStream  OpenFileEx(String fileName, int openMode, bool readEnabled, bool writeEnabled, bool shareDenyRead, bool shareDenyWrite, int encryption, String password, int compression, int compressionLevel, int pagesPerBlock){
      IntPtr  * ptrs = stackalloc IntPtr  [12];
      int  * cbs = stackalloc int  [12];
      for (int i = 0; i <= 11; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = (IntPtr)openMode;
      ptrs[2] = (IntPtr)(readEnabled ? 1 : 0);
      ptrs[3] = (IntPtr)(writeEnabled ? 1 : 0);
      ptrs[4] = (IntPtr)(shareDenyRead ? 1 : 0);
      ptrs[5] = (IntPtr)(shareDenyWrite ? 1 : 0);
      ptrs[6] = (IntPtr)encryption;
      ptrs[7] = isAndroid() ? Marshal.StringToHGlobalAnsi(password + "\0") : Marshal.StringToHGlobalUni(password + "\0");
      ptrs[8] = (IntPtr)compression;
      ptrs[9] = (IntPtr)compressionLevel;
      ptrs[10] = (IntPtr)pagesPerBlock;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 55 : 10055, 11, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[7] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[7]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return (ptrs[11] == IntPtr.Zero) ? null : new NativeStream(ptrs[11]);
    }

    /// <summary>
    /// No inputs. The handle left in slot 0 is wrapped in a NativeStream, or null when it is zero.
    /// </summary>
    public unsafe NativeStream  OpenRootData(){
      IntPtr  * ptrs = stackalloc IntPtr  [1];
      int  * cbs = stackalloc int  [1];
      for (int i = 0; i <= 0; i++){
        cbs[i] = 0;
      }
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 56 : 10056, 0, ptrs, cbs, null) : 0;
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      return (ptrs[0] == IntPtr.Zero) ? null : new NativeStream(ptrs[0]);
    }

    /// <summary>
    /// The open mode goes in slot 0 for method 57 or 10057. Like the other operations, this call
    /// does nothing when there is no native handle.
    /// </summary>
    public unsafe void  OpenVault(int openMode){
      IntPtr  * ptrs = stackalloc IntPtr  [2];
      int  * cbs = stackalloc int  [2];
      for (int i = 0; i <= 1; i++){
        cbs[i] = 0;
      }
      ptrs[0] = (IntPtr)openMode;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 57 : 10057, 1, ptrs, cbs, null) : 0;
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Link name and a 1/0 normalize flag go in slots 0 and 1. The resolved target comes back as a
    /// native string in slot 2.
    /// </summary>
    public unsafe String  ResolveLink(String linkName, bool normalize){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(linkName + "\0") : Marshal.StringToHGlobalUni(linkName + "\0");
      ptrs[1] = (IntPtr)(normalize ? 1 : 0);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 58 : 10058, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
      unsafe
      {
         if (!isAndroid()) return Marshal.PtrToStringUni(ptrs[2]);
         else return Marshal.PtrToStringAnsi(ptrs[2]);
      }
    }

    /// <summary>
    /// File name in slot 0 and the attribute value directly in slot 1.
    /// </summary>
    public unsafe void  SetFileAttributes(String fileName, int attributes){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = (IntPtr)attributes;
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 59 : 10059, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// File name, three integer compression settings and a password fill slots 0 to 4. Only the
    /// file name and password copies are freed.
    /// </summary>
    public unsafe void  SetFileCompression(String fileName, int compression, int compressionLevel, int pagesPerBlock, String password){
      IntPtr  * ptrs = stackalloc IntPtr  [6];
      int  * cbs = stackalloc int  [6];
      for (int i = 0; i <= 5; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = (IntPtr)compression;
      ptrs[2] = (IntPtr)compressionLevel;
      ptrs[3] = (IntPtr)pagesPerBlock;
      ptrs[4] = isAndroid() ? Marshal.StringToHGlobalAnsi(password + "\0") : Marshal.StringToHGlobalUni(password + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 60 : 10060, 5, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[4] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[4]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// toLong turns the DateTime into a file-time count, or 0 for dates before 1601. The count is
    /// written into 8 bytes of unmanaged memory referenced by slot 1, so the full 64 bits reach the
    /// library.
    /// </summary>
    public unsafe void  SetFileCreationTime(String fileName, System.DateTime creationTime){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[1], NativeCbvault.toLong(creationTime));
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 61 : 10061, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// File name, encryption value and old and new passwords fill slots 0 to 3. The three string
    /// slots are freed and the integer slot 1 is left alone.
    /// </summary>
    public unsafe void  SetFileEncryption(String fileName, int encryption, String oldPassword, String newPassword){
      IntPtr  * ptrs = stackalloc IntPtr  [5];
      int  * cbs = stackalloc int  [5];
      for (int i = 0; i <= 4; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = (IntPtr)encryption;
      ptrs[2] = isAndroid() ? Marshal.StringToHGlobalAnsi(oldPassword + "\0") : Marshal.StringToHGlobalUni(oldPassword + "\0");
      ptrs[3] = isAndroid() ? Marshal.StringToHGlobalAnsi(newPassword + "\0") : Marshal.StringToHGlobalUni(newPassword + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 62 : 10062, 4, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ptrs[3] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[3]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Passes the last access time by address after converting it with toLong.
    /// </summary>
    public unsafe void  SetFileLastAccessTime(String fileName, System.DateTime lastAccessTime){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[1], NativeCbvault.toLong(lastAccessTime));
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 63 : 10063, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Passes the modification time by address after converting it with toLong.
    /// </summary>
    public unsafe void  SetFileModificationTime(String fileName, System.DateTime modificationTime){
      IntPtr  * ptrs = stackalloc IntPtr  [3];
      int  * cbs = stackalloc int  [3];
      for (int i = 0; i <= 2; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[1], NativeCbvault.toLong(modificationTime));
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 64 : 10064, 2, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// The 64-bit size is stored in unmanaged memory that slot 1 points to, so it is passed by
    /// address like the times. Slots 0, 1 and 2 all own unmanaged memory and are all freed.
    /// </summary>
    public unsafe void  SetFileSize(String fileName, long size, String password){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[1], size);
      ptrs[2] = isAndroid() ? Marshal.StringToHGlobalAnsi(password + "\0") : Marshal.StringToHGlobalUni(password + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 65 : 10065, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Tag bytes are copied into unmanaged memory at slot 2, and their length goes in cbs[2] so the
    /// library knows how many bytes to read. A null array passes a zero pointer with length 0.
    /// </summary>
    public unsafe void  SetFileTag(String fileName, int tagId, byte[] data){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = (IntPtr)tagId;
      // The null case leaves both the pointer and the size at zero, and the later free is skipped
      // because the pointer is zero.
      if (data == null) {
        ptrs[2] = IntPtr.Zero;
      } else {
        ptrs[2] = Marshal.AllocHGlobal(data.Length);
        Marshal.Copy(data, 0, ptrs[2], data.Length);
        cbs[2] = data.Length;
      }
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 66 : 10066, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// File name, tag name and value are all marshalled as strings in slots 0 to 2 and all three
    /// are freed after the call.
    /// </summary>
    public unsafe void  SetFileTagAsAnsiString(String fileName, String tagName, String value){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      ptrs[2] = isAndroid() ? Marshal.StringToHGlobalAnsi(value + "\0") : Marshal.StringToHGlobalUni(value + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 67 : 10067, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// The boolean value is stored as 1 or 0 directly in slot 2, so only slots 0 and 1 are freed.
    /// </summary>
    public unsafe void  SetFileTagAsBoolean(String fileName, String tagName, bool value){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      ptrs[2] = (IntPtr)(value ? 1 : 0);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 68 : 10068, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// The value is converted with toLong and passed by address in slot 2, so dates before 1601 are
    /// stored as 0.
    /// </summary>
    public unsafe void  SetFileTagAsDateTime(String fileName, String tagName, System.DateTime value){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      ptrs[2] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[2], NativeCbvault.toLong(value));
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 69 : 10069, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// The 64-bit number is written into unmanaged memory referenced by slot 2 and freed after the
    /// call.
    /// </summary>
    public unsafe void  SetFileTagAsNumber(String fileName, String tagName, long value){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      ptrs[2] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(ptrs[2], value);
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 70 : 10070, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// Same layout as SetFileTagAsAnsiString but with method 71 or 10071.
    /// </summary>
    public unsafe void  SetFileTagAsString(String fileName, String tagName, String value){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = isAndroid() ? Marshal.StringToHGlobalAnsi(fileName + "\0") : Marshal.StringToHGlobalUni(fileName + "\0");
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(tagName + "\0") : Marshal.StringToHGlobalUni(tagName + "\0");
      ptrs[2] = isAndroid() ? Marshal.StringToHGlobalAnsi(value + "\0") : Marshal.StringToHGlobalUni(value + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 71 : 10071, 3, ptrs, cbs, null) : 0;
      if (ptrs[0] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[0]);
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    /// <summary>
    /// The encryption value goes directly in slot 0, and old and new passwords in slots 1 and 2,
    /// for method 72 or 10072. Only the two password copies are freed.
    /// </summary>
    public unsafe void  UpdateVaultEncryption(int encryption, String oldPassword, String newPassword){
      IntPtr  * ptrs = stackalloc IntPtr  [4];
      int  * cbs = stackalloc int  [4];
      for (int i = 0; i <= 3; i++){
        cbs[i] = 0;
      }
      ptrs[0] = (IntPtr)encryption;
      ptrs[1] = isAndroid() ? Marshal.StringToHGlobalAnsi(oldPassword + "\0") : Marshal.StringToHGlobalUni(oldPassword + "\0");
      ptrs[2] = isAndroid() ? Marshal.StringToHGlobalAnsi(newPassword + "\0") : Marshal.StringToHGlobalUni(newPassword + "\0");
      int ret_code = (Id != IntPtr.Zero) ? CBFSStorage_CBVault_Do(Id, isAndroid() ? 72 : 10072, 3, ptrs, cbs, null) : 0;
      if (ptrs[1] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[1]);
      if (ptrs[2] != IntPtr.Zero) Marshal.FreeHGlobal(ptrs[2]);
      if (ret_code != 0)
        throw new cbs200c(ret_code, _lastError(Id));
    }

    }
    }
