/*
 * Starts network troubleshooting: a non-blank device ID is passed to the native
 * CFWRP_DR_ExecNetworkTroubleshooter, otherwise ShellExecute opens the networking diagnostic
 * package found under the windir folder.
 */
using System;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows;


namespace cfTroubleShooter
{
    public class TroubleShooter
    {
        [DllImport("shell32.dll")]
        private static extern IntPtr ShellExecute(IntPtr hWnd, String lpOperation, String lpFile, String lpParameters, String lpDirectory, Int32 nShowCmd);

        [DllImport("CFWRPDR_CS.dll")]
        public static extern int CFWRP_DR_ExecNetworkTroubleshooter([In] String pszDeviceID);

        public TroubleShooter()
        {
        }

        public void TroubleShoot(String DeviceID)
        {
            // Trim sends whitespace-only IDs to the fallback branch, and the results of both calls
            // are discarded.
            if (DeviceID != null && DeviceID.Trim() != "")
            {
                CFWRP_DR_ExecNetworkTroubleshooter(DeviceID);
            }
            else
            {
                ShellExecute(IntPtr.Zero, "open", System.Environment.GetEnvironmentVariable("windir") + "\\diagnostics\\system\\Networking\\DiagPackage.diagpkg", "", "", 1);
            }
        }
    }
}
