/*
 * Adapts a native vault stream to System.IO.Stream: each member forwards to the wrapped
 * NativeStream and rethrows its cbs200c errors as CBFSStorageCbvaultException. Position has no
 * state of its own and is worked out through Seek.
 */
using System;
using System.IO;

namespace callback.CBFSStorage {
// A stream over a file or alternate stream opened in a vault.
public class CBFSStorageStream : Stream {
  private nsoftware.core.NativeStream stream;

  internal CBFSStorageStream(nsoftware.core.NativeStream stream) {
    this.stream = stream;
  }

  public override bool CanRead { get { return stream != null; } }
  public override bool CanSeek { get { return stream != null; } }
  public override bool CanWrite { get { return stream != null; } }

  public override long Length {
    get {
      try { return stream.GetLength(); }
      catch (nsoftware.core.cbs200c ce) { throw new CBFSStorageCbvaultException(ce); }
    }
  }

  public override long Position {
    // Seeking zero bytes from the current offset reports the position without moving it. Setting
    // the position is an absolute seek from the start.
    get { return Seek(0, SeekOrigin.Current); }
    set { Seek(value, SeekOrigin.Begin); }
  }

  public override int Read(byte[] buffer, int offset, int count) {
    try { return stream.Read(buffer, offset, count); }
    catch (nsoftware.core.cbs200c ce) { throw new CBFSStorageCbvaultException(ce); }
  }

  public override void Write(byte[] buffer, int offset, int count) {
    try { stream.Write(buffer, offset, count); }
    catch (nsoftware.core.cbs200c ce) { throw new CBFSStorageCbvaultException(ce); }
  }

  public override long Seek(long offset, SeekOrigin origin) {
    // SeekOrigin's numeric value (Begin 0, Current 1, End 2) is passed straight to the native
    // call.
    try { return stream.Seek(offset, (int)origin); }
    catch (nsoftware.core.cbs200c ce) { throw new CBFSStorageCbvaultException(ce); }
  }

  public override void SetLength(long value) {
    try { stream.SetLength(value); }
    catch (nsoftware.core.cbs200c ce) { throw new CBFSStorageCbvaultException(ce); }
  }

  public override void Flush() {
    try { stream.Flush(); }
    catch (nsoftware.core.cbs200c ce) { throw new CBFSStorageCbvaultException(ce); }
  }

  protected override void Dispose(bool disposing) {
    try {
      // Nulling the field makes a second Dispose skip the close and makes the Can* properties
      // report false. The base Dispose runs even when closing throws.
      if (stream != null) stream.Close();
      stream = null;
    }
    catch (nsoftware.core.cbs200c ce) { throw new CBFSStorageCbvaultException(ce); }
    finally { base.Dispose(disposing); }
  }
}
} //namespace
