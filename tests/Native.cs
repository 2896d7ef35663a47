using System;
using System.IO;
using Microsoft.Win32;

namespace cfmain.Tests
{
    /// <summary>
    /// Points the stand-ins in stubs/ and Mono's file-backed registry at this test run's own
    /// folder, which goes when the tests end. The switch and radio state file is read by the
    /// CFWRPAR_CS stand-in on every call.
    /// </summary>
    static class Native
    {
        static readonly string Folder = Path.Combine(Path.GetTempPath(), "cfmain-tests-" + Guid.NewGuid().ToString("N"));
        static readonly string StateFile = Path.Combine(Folder, "cfwrpar-state.txt");

        static Native()
        {
            Directory.CreateDirectory(Folder);
            // Mono reads this once, at the first use of Registry.LocalMachine.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            Environment.SetEnvironmentVariable("CFWRPAR_STUB_STATE", StateFile);
            AppDomain.CurrentDomain.DomainUnload += delegate { Directory.Delete(Folder, true); };
        }

        /// <summary>Writes the simulated state (key=value lines); no lines at all leaves no state file.</summary>
        public static void State(params string[] lines)
        {
            if (lines.Length == 0)
                File.Delete(StateFile);
            else
                File.WriteAllLines(StateFile, lines);
        }

        /// <summary>HKEY_LOCAL_MACHINE, kept in this run's folder.</summary>
        public static RegistryKey Machine
        {
            get { return Registry.LocalMachine; }
        }
    }
}
