    using System;

    namespace nsoftware.core
    {

    // The identity of this machine, answered for Config("NodeID").
    internal static class NodeId {

    /// <summary>
    /// Returns the machine name, so the value follows any host rename.
    /// </summary>
    public static String Get() {
      return Environment.MachineName;
    }
    }
    }
