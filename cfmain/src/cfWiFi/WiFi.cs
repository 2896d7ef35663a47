/*
 * Wraps native Wi-Fi calls. IsWiFi decides from the registry whether a network adapter instance
 * has a key under NativeWifiP\Parameters\Adapters. GetAvailableAPs and ScanWiFi share the same
 * profile walk to find the Wi-Fi device, then read its available list. Each native read keeps one
 * order: a clear or Get call, an Init call on the same managed object, then the Mem call that
 * fills it, with the list freed afterwards. GetWorkingMode reads one device's info and turns its
 * 802.11 type code into a letter, and Dispose frees a pending list only when stDeviceID is set.
 */
using System;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows;


namespace cfWiFi
{
    public class WiFi : IDisposable
    {
        /// <summary>
        /// Device whose available list Dispose frees; null means Dispose has nothing to release.
        /// </summary>
        private string stDeviceID;

        /// <summary>
        /// Profile imports: callers treat any nonzero return as failure and pair each Get call with
        /// its Mem counterpart on the same object, with an Init call between them.
        /// </summary>
        [DllImport("CFWRP_CS.dll")]
        private static extern int CFWRP_NDS_GetProfileMemClear();
        [DllImport("CFWRP_CS.dll")]
        private static extern int CFWRP_NDS_GetCurrentProfile([In, Out]CFWRP_NDS_PF ndsPF);
        [DllImport("CFWRP_CS.dll")]
        private static extern int CFWRP_NDS_GetMemCurrentProfile([In, Out]CFWRP_NDS_PF ndsPF);
        [DllImport("CFWRP_CS.dll")]
        private static extern int CFWRP_NDS_GetCurrentProfileDevice([In]int index, [In, Out]CFWRP_NDS_PF_DEV ndsPF_DEV);
        [DllImport("CFWRP_CS.dll")]
        private static extern int CFWRP_NDS_GetMemCurrentProfileDevice([In]int index, [In, Out]CFWRP_NDS_PF_DEV ndsPF_DEV);
        [DllImport("CFWRP_CS.dll")]
        private static extern int CFWRP_NDS_GetCurrentProfileMemClear();
        /// <summary>
        /// Device-info and available-list imports keyed by device ID string; FreeAvailableList is
        /// called with the same ID after each list or device-info read.
        /// </summary>
        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_WI_GetDeviceInfo([In] string pstDeviceID, [In, Out] CFWRP_WI_DeviceInfo pWiFiDeviceInfo);
        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_WI_GetMemDeviceInfo([In] string pstDeviceID, [In, Out] CFWRP_WI_DeviceInfo pWiFiDeviceInfo);
        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_WI_GetAvailableList([In] string pstDeviceID, [In, Out] CFWRP_AR_Size pWiFiAvailableListSize);
        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_WI_GetAvailableListItem([In] int iIndex, [In] string pstDeviceID, [In, Out] CFWRP_WI_AvailableList pWiFiAvailableItem);
        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_WI_GetMemAvailableListItem([In] int iIndex, [In] string pstDeviceID, [In, Out] CFWRP_WI_AvailableList pWiFiAvailableItem);
        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_WI_FreeAvailableList([In] string pstDeviceID);

        /// <summary>
        /// Returns true only when some adapter subkey has a non-empty DriverDesc, a
        /// NetCfgInstanceId containing Id, and a matching key under NativeWifiP adapters; a null or
        /// empty Id, an unreadable class key, or no match gives false.
        /// </summary>
        public bool IsWiFi(String Id)
        {
            if (Id == null || Id == "")
            {
                return false;
            }

            String[] keyNames;
            String path = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}";

            try
            {
                //keyNames includes non-nic key
                using (Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path))
                {
                    // Subkey names are copied out so the class key can be closed before the
                    // per-adapter reads; a missing class key makes OpenSubKey return null, and the
                    // resulting exception is caught below and gives false.
                    keyNames = subKey.GetSubKeyNames();
                    subKey.Close();
                }
            }
            catch (Exception e)
            {
                return false;
            }

            foreach (String keyName in keyNames)
            {
                String subPath;
                // A fresh STATUS_INFO per subkey keeps values read from the previous adapter out
                // of this comparison.
                cfDiagEngine.STATUS_INFO statusInfo = new cfDiagEngine.STATUS_INFO();

                try
                {
                    subPath = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + keyName;
                    // Any exception while opening or reading this subkey skips it through the
                    // continue below.
                    using (Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subPath))
                    {
                        statusInfo.stNetCfgInstanceId = (string)subKey.GetValue("NetCfgInstanceId");
                        statusInfo.stDriverDescription = (string)subKey.GetValue("DriverDesc");
                        subKey.Close();
                    }
                }
                catch (System.Exception e)
                {
                    continue;
                }
                // Contains, not equality, so a partial or differently wrapped ID still matches.
                // A subkey with a description and no instance ID is skipped.
                if (statusInfo.stDriverDescription != null && statusInfo.stDriverDescription != "" && statusInfo.stNetCfgInstanceId != null && statusInfo.stNetCfgInstanceId.Contains(Id))
                {
                    try
                    {
                        // The full instance ID, not Id, forms this path, so a partial Id still
                        // resolves to the complete adapter key.
                        subPath = "SYSTEM\\CurrentControlSet\\services\\NativeWifiP\\Parameters\\Adapters\\" + statusInfo.stNetCfgInstanceId;
                        using (Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subPath))
                        {
                            // OpenSubKey returns null for an absent key, so the key's existence
                            // alone marks the adapter as Wi-Fi; otherwise the loop moves on to the
                            // next subkey.
                            if (subKey != null)
                            {
                                subKey.Close();
                                return true;
                            }
                            subKey.Close();
                        }
                    }
                    catch (System.Exception e)
                    {
                    }
                }
            }
            keyNames = null;
            return false;
        }
        public WiFi()
        {
            stDeviceID = null;
        }

        /// <summary>
        /// Clearing stDeviceID after the free makes a second Dispose do nothing.
        /// </summary>
        public void Dispose()
        {
            if (stDeviceID != null)
            {
                CFWRP_WI_FreeAvailableList(stDeviceID);
                stDeviceID = null;
            }
        }

        /// <summary>
        /// Returns the SSIDs from the available list of the Wi-Fi device found in the current
        /// profile, or null when no device has fWiFi set or the list call fails; profile read
        /// failures throw instead.
        /// </summary>
        public string[] GetAvailableAPs()
        {
            CFWRP_NDS_PF pCFWRP_NDS_PF = new CFWRP_NDS_PF();
            String stWiFiDeviceID = "";

            // The clear call runs before the profile reads, and each failing step throws an
            // Exception carrying the call's name, so profile errors never come back as null.
            if (CFWRP_NDS_GetProfileMemClear() != 0)
            {
                throw new Exception("CFWRP_NDS_GetProfileMemClear");
            }
            if (CFWRP_NDS_GetCurrentProfile(pCFWRP_NDS_PF) != 0)
            {
                throw new Exception("CFWRP_NDS_GetProfile");
            }
            // InitPF must run between GetCurrentProfile and GetMemCurrentProfile on the same
            // object, and DEV_dwDeviceSize is read only after the Mem call.
            pCFWRP_NDS_PF.InitPF(0);
            if (CFWRP_NDS_GetMemCurrentProfile(pCFWRP_NDS_PF) != 0)
            {
                throw new Exception("CFWRP_NDS_GetMemProfile");
            }

            // GET WiFi DeviceID
            for (int i = 0; i < pCFWRP_NDS_PF.DEV_dwDeviceSize; i++)
            {
                // Each Wi-Fi device overwrites the ID, so the last device with fWiFi above zero
                // wins: with devices 0 and 2 both Wi-Fi, device 2's ID is used.
                CFWRP_NDS_PF_DEV pCFWRP_NDS_PF_DEV = new CFWRP_NDS_PF_DEV();
                if (CFWRP_NDS_GetCurrentProfileDevice(i, pCFWRP_NDS_PF_DEV) != 0)
                {
                    throw new Exception("CFWRP_NDS_GetCurrentProfileDevice");
                }
                pCFWRP_NDS_PF_DEV.InitPF_DEV(0);
                if (CFWRP_NDS_GetMemCurrentProfileDevice(i, pCFWRP_NDS_PF_DEV) != 0)
                {
                    throw new Exception("CFWRP_NDS_GetMemCurrentProfileDevice"); ;
                }
                if (pCFWRP_NDS_PF_DEV.fWiFi > 0)
                {
                    stWiFiDeviceID = pCFWRP_NDS_PF_DEV.stDevID;
                }
                pCFWRP_NDS_PF_DEV = null;
            }
            pCFWRP_NDS_PF = null;

            // If a WiFi device was found
            if (stWiFiDeviceID != "")
            {
                CFWRP_AR_Size pWiFiAvailableListSize = new CFWRP_AR_Size();
                // GET WiFi Available list size
                if (CFWRP_WI_GetAvailableList(stWiFiDeviceID, pWiFiAvailableListSize) == 0)
                {
                    // One slot per reported item; if an item read fails the loop breaks and later
                    // slots stay null. With dwSize 0 an empty array is returned, unlike the null
                    // returned when there is no device.
                    String[] stSSIDList = new String[pWiFiAvailableListSize.dwSize];

                    // GET WiFi Available list item
                    for (int i = 0; i < pWiFiAvailableListSize.dwSize; i++)
                    {

                        CFWRP_WI_AvailableList pWiFiAvailableItem = new CFWRP_WI_AvailableList();
                        if (CFWRP_WI_GetAvailableListItem(i, stWiFiDeviceID, pWiFiAvailableItem) != 0)
                        {
                            pWiFiAvailableItem = null;
                            break;
                        }

                        // InitAllocData comes before the Mem read that fills stSSID; on failure
                        // Free is called on the item before the loop exits.
                        pWiFiAvailableItem.InitAllocData(0);
                        if (CFWRP_WI_GetMemAvailableListItem(i, stWiFiDeviceID, pWiFiAvailableItem) != 0)
                        {
                            pWiFiAvailableItem.Free();
                            pWiFiAvailableItem = null;
                            break;
                        }

                        stSSIDList[i] = pWiFiAvailableItem.stSSID;
                    }
                    // The list is freed after the loop, including after a break, and before the
                    // array is returned.
                    CFWRP_WI_FreeAvailableList(stWiFiDeviceID);
                    return stSSIDList;
                }
            }
            return null;
        }
        /// <summary>
        /// Finds the Wi-Fi device the same way as GetAvailableAPs but returns only the item count,
        /// freeing the list at once; 0 covers no Wi-Fi device, a failed list call and an empty
        /// list, while profile failures throw.
        /// </summary>
        public int ScanWiFi()
        {
            CFWRP_NDS_PF pCFWRP_NDS_PF = new CFWRP_NDS_PF();
            String stWiFiDeviceID = "";

            if (CFWRP_NDS_GetProfileMemClear() != 0)
            {
                throw new Exception("CFWRP_NDS_GetProfileMemClear");
            }
            if (CFWRP_NDS_GetCurrentProfile(pCFWRP_NDS_PF) != 0)
            {
                throw new Exception("CFWRP_NDS_GetProfile");
            }
            pCFWRP_NDS_PF.InitPF(0);
            if (CFWRP_NDS_GetMemCurrentProfile(pCFWRP_NDS_PF) != 0)
            {
                throw new Exception("CFWRP_NDS_GetMemProfile");
            }

            // GET WiFi DeviceID
            for (int i = 0; i < pCFWRP_NDS_PF.DEV_dwDeviceSize; i++)
            {
                CFWRP_NDS_PF_DEV pCFWRP_NDS_PF_DEV = new CFWRP_NDS_PF_DEV();
                if (CFWRP_NDS_GetCurrentProfileDevice(i, pCFWRP_NDS_PF_DEV) != 0)
                {
                    throw new Exception("CFWRP_NDS_GetCurrentProfileDevice");
                }
                pCFWRP_NDS_PF_DEV.InitPF_DEV(0);
                if (CFWRP_NDS_GetMemCurrentProfileDevice(i, pCFWRP_NDS_PF_DEV) != 0)
                {
                    throw new Exception("CFWRP_NDS_GetMemCurrentProfileDevice");
                }
                if (pCFWRP_NDS_PF_DEV.fWiFi > 0)
                {
                    stWiFiDeviceID = pCFWRP_NDS_PF_DEV.stDevID;
                }
                pCFWRP_NDS_PF_DEV = null;
            }
            pCFWRP_NDS_PF = null;

            // If a WiFi device was found
            if (stWiFiDeviceID != "")
            {
                CFWRP_AR_Size pWiFiAvailableListSize = new CFWRP_AR_Size();
                // GET WiFi Available list size
                if (CFWRP_WI_GetAvailableList(stWiFiDeviceID, pWiFiAvailableListSize) == 0)
                {
                    // dwSize is copied before the free, so the count survives the release.
                    int size = pWiFiAvailableListSize.dwSize;
                    CFWRP_WI_FreeAvailableList(stWiFiDeviceID);

                    return size;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns a letter for the device's 802.11 type code: 0 gives "?", 4 gives a, 5 gives b, 6
        /// gives g and 7 gives n. A null or empty Id, code 2 or any other code gives an empty
        /// string; the using block disposes the device info afterwards.
        /// </summary>
        public String GetWorkingMode(String Id)
        {
            if (Id == null || Id == "")
            {
                return "";
            }
            using (CFWRP_WI_DeviceInfo pWiFiDeviceInfo = new CFWRP_WI_DeviceInfo())
            {
                CFWRP_WI_GetDeviceInfo(Id, pWiFiDeviceInfo);
                pWiFiDeviceInfo.InitAllocData(0);
                CFWRP_WI_GetMemDeviceInfo(Id, pWiFiDeviceInfo);
                String mode;
                switch (pWiFiDeviceInfo.dw802_11TYPE)
                {
                    case (0):
                        mode = "?"; break;
                    case (4):
                        mode = "a"; break;
                    case (2):
                        mode = ""; break;
                    case (5):
                        mode = "b"; break;
                    case (6):
                        mode = "g"; break;
                    case (7):
                        mode = "n"; break;
                    default:
                        mode = ""; break;
                }
                // The list for Id is freed only after mode has been copied out of the device info.
                CFWRP_WI_FreeAvailableList(Id);
                return mode;
            }
        }
    }
}
