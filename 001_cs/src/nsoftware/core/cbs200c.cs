    using System;

    namespace nsoftware.core
    {

    // The error of a vault call: the library's code and its text.
    internal class cbs200c : Exception {

    private int code;

    public cbs200c(int code, String msg) : base(msg) {
      this.code = code;
    }

    /// <summary>
    /// Keeps the wrapped exception as InnerException so its stack trace survives.
    /// </summary>
    public cbs200c(Exception inner, int code, String msg) : base(msg, inner) {
      this.code = code;
    }

    public int GetCode() {
      return code;
    }

    /// <summary>
    /// Same text as Message, which the base constructor received.
    /// </summary>
    public String GetMessage() {
      return Message;
    }
    }
    }
