    using System;

    namespace nsoftware.core
    {

    // The identity of this machine, answered for Config("NodeID").
    internal static class cbs200d {

    public static String a() {
      return Environment.MachineName;
    }
    }
    }
