    using System;
    using System.Runtime.InteropServices;

    namespace nsoftware.core
    {

    // The native library's event callback.
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal unsafe delegate int CbvaultEventCallback(IntPtr pObj, int eventId, int cparam, IntPtr * param, int* cbParam);
    }
