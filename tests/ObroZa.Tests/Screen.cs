/*
 * Sends all console output into one in-memory buffer and points the XDG data and cache variables
 * at a fresh temp folder, both before any test runs. Tests clear the buffer and then poll it for
 * expected text. Parallel runs are turned off because every test shares this single buffer.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObroZa.Tests
{
    /// <summary>
    /// What the program writes to the screen (standard output), and a home of its own for the tests' saved state.
    /// </summary>
    public static class Screen
    {
        private static readonly StringWriter Output = new StringWriter();

        [ModuleInitializer]
        internal static void Init()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each run names a new folder.
            var home = Path.Combine(Path.GetTempPath(), "obroza-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            Environment.SetEnvironmentVariable("XDG_CACHE_HOME", home);
            Console.SetOut(TextWriter.Synchronized(Output));
        }

        public static string Text
        {
            get { lock (Output) return Output.ToString(); }
        }

        public static void Clear()
        {
            lock (Output) Output.GetStringBuilder().Clear();
        }

        /// <summary>Waits until the screen shows the text.</summary>
        public static bool Shows(string text, int timeoutMs = 10000)
        {
            return Until(() => Text.Contains(text), timeoutMs);
        }

        public static bool Until(Func<bool> condition, int timeoutMs = 10000)
        {
            // The condition is checked before any sleep, so a true result returns at once; with
            // timeoutMs 100 it is checked at 0, 50 and 100 waited ms, then false is returned.
            for (var waited = 0; !condition(); waited += 50)
            {
                if (waited >= timeoutMs) return false;
                Thread.Sleep(50);
            }
            return true;
        }
    }
}
