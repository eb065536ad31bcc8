/*
 * Exception types that carry an int Code. When built from a nsoftware.core.cbs200c, Code is copied
 * from that object's GetCode(). InnerException then becomes the first exception down its
 * InnerException chain that is not a cbs200c. Otherwise Code keeps its initial value,
 * CBFSSTORAGE_ERR_INVALID_VAULT_FILE (-1), and CBFSStorageCbvaultException only forwards to these
 * constructors.
 */
using System;

namespace callback.CBFSStorage {
public class CBFSStorageException : System.Exception {
  /// <summary>
  /// Returns null when every exception in the chain is a cbs200c.
  /// </summary>
  static private System.Exception GetOriginalException(System.Exception e) {
    while (e != null && e is nsoftware.core.cbs200c)
      e = e.InnerException;

    return e;
  }

  // The error code corresponding to this exception
  private int code = Constants.CBFSSTORAGE_ERR_INVALID_VAULT_FILE ;

  public CBFSStorageException() : base() { }

  public CBFSStorageException(string msg) : this(msg, null) {
  }

  internal CBFSStorageException(nsoftware.core.cbs200c e) : this(e.GetMessage(), e) { }


  public CBFSStorageException(string msg, System.Exception e) : base(msg, GetOriginalException(e)) {
    // if cbs200cEx wrap the exception to provide the error code
    if (e != null && e is nsoftware.core.cbs200c)
      code = ((nsoftware.core.cbs200c)e).GetCode();
  }
  
  public int Code { get { return code; } }

}

public class CBFSStorageCbvaultException : CBFSStorageException {

  public CBFSStorageCbvaultException() : base() { }

  public CBFSStorageCbvaultException(string msg) : base(msg) { }

  public CBFSStorageCbvaultException(string msg, System.Exception e) : base(msg, e) { }

  internal CBFSStorageCbvaultException(nsoftware.core.cbs200c e) : base(e) { }

}

} //namespace
