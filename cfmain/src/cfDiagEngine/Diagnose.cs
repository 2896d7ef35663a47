/*
 * Works out why a network connection fails and returns a numeric cause code, and separately
 * reports a Wi-Fi Protected Setup support code for the wireless adapter. Diag takes a STATUS_INFO
 * and first checks the radio switch and RF status values from cfKillSW.KillSW for certain adapter
 * types. It then hands off to Diag_Linkup when the operational status is "Up" but the adapter is
 * not connected, or to Diag_Linkdown otherwise. Each diagnostic runs its checks in a fixed order
 * and returns on the first one that fails, with 99 for most unexpected exceptions. No state is
 * shared between calls.
 */
using System;
using System.Diagnostics; 
using System.ComponentModel; 
using System.Collections.Generic;
using System.Collections;
using Microsoft.Win32;
using System.Management; 
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.ServiceProcess;
using System.Runtime.InteropServices;

namespace cfDiagEngine
{
    /// <summary>
    /// Has no fields. Every method builds its own WMI scope, service controllers and helper objects
    /// on each call, so calls are independent and can happen in any order.
    /// </summary>
    public class Diagnose : IDisposable
    {
        /// <summary>
        /// Cause codes that Diag returns.
        /// </summary>
        public enum Kind
        {
            NONE = 0,
        }

        /// <summary>
        /// The [In, Out] attributes mark parameters whose contents are marshalled both into the
        /// native call and back out of it. Each entry point returns an int status.
        /// </summary>
        [DllImport("CFWRPAR_CS.dll")]
        static extern int CFWRP_AR_GetWirelessCommunicationSwitchStatus([In, Out] CFWRP_AR_Status pStatus);
        [DllImport("CFWRPAR_CS.dll")]
        static extern int CFWRP_AR_GetFnF8Status([In, Out] CFWRP_AR_Status pStatus);
        [DllImport("CFWRPAR_CS.dll")]
        static extern int CFWRP_AR_GetRfStatus([In, Out] CFWRP_AR_Status pStatus);
        [DllImport("CFWRP_CS.dll")]
        static extern int CFWRP_NDS_GetProfileMemClear();
        [DllImport("CFWRP_CS.dll")]
        static extern int CFWRP_NDS_GetCurrentProfile([In, Out] CFWRP_NDS_PF ndsPF);
        [DllImport("CFWRP_CS.dll")]
        static extern int CFWRP_NDS_GetMemCurrentProfile([In, Out] CFWRP_NDS_PF ndsPF);
        [DllImport("CFWRP_CS.dll")]
        static extern int CFWRP_NDS_GetCurrentProfileDevice([In] int index, [In, Out] CFWRP_NDS_PF_DEV ndsPF_DEV);
        [DllImport("CFWRP_CS.dll")]
        static extern int CFWRP_NDS_GetMemCurrentProfileDevice([In] int index, [In, Out] CFWRP_NDS_PF_DEV ndsPF_DEV);
        [DllImport("CFWRP_CS.dll")]
        static extern int CFWRP_NDS_GetCurrentProfileMemClear();

        /// <summary>
        /// Both are empty because the class holds nothing to release. The helper objects created
        /// inside the methods are disposed in their own using blocks.
        /// </summary>
        ~Diagnose() { }
        public void Dispose() { }

        /// <summary>
        /// Returns 0 when no fault is found. Otherwise it returns the cause code from the first
        /// failing check here, or the code from Diag_Linkup or Diag_Linkdown. si must not be null,
        /// because its fields are read without a check.
        /// </summary>
        public int Diag(STATUS_INFO si)
        {
               // These two types return 0 at once, before any switch or RF status is queried.
               if(si.dwType == 1 || si.dwType == 2) 
                    return 0;
                int wss = 0;
                int rfs = 0;
                // The helper is created, read once for both values and disposed. The later checks
                // all use these two snapshots.
                using (cfKillSW.KillSW ks = new cfKillSW.KillSW())
                {
                    wss = ks.GetWirelessSWStatus();
                    rfs = ks.GetRFStatus();           
                }
                // Example: with wss 2 and rfs 3, 3 & 2 is 2, so the switch ends with break and
                // control moves on to the link checks below. With rfs 1 the method returns 1. A
                // wss value other than 1 or 2 always falls through.
                if (si.dwType == 0 && si.IsWiFi)
                {
                    switch (wss)
                    {
                        case 1: return 1;
                        case 2:
                        {
                            if ((rfs & 2) != 2) 
                               return 1;
                            break;
                        }
                    }
                }
               
                // For type 5 the answer is final when wss is 2. For example, rfs 10 gives 10 & 8 =
                // 8, so the method returns 0 without any link check, while rfs 2 returns 1.
                if (si.dwType == 5)
                {
                    switch (wss)
                    {
                        case 1: return 1;
                        case 2:
                        {
                            if ((rfs & 8) == 8) 
                                return 0;          
                            else 
                               return 1;
                        }              
                    }
                }
                // Types 8 and 6 follow the same pattern with bit 128. For example, rfs 130 returns
                // 0 and rfs 2 returns 1.
                if (si.dwType == 8 || si.dwType == 6)
                {
                    switch (wss)
                    {
                        case 1: return 1;
                        case 2:
                        {
                            if ((rfs & 128) == 128) 
                                return 0;          
                            else 
                               return 1;
                        }              
                    }
                }
                
                // This is an exact, case-sensitive string comparison. Any other status text,
                // including an empty one, goes to Diag_Linkdown.
                if (si.stOperationalStatus == "Up")
                {
                    if (si.IsConnected)
                        return 0;
                    else
                       return Diag_Linkup(si);
                }
                else            
                   return Diag_Linkdown(si);
        }
        

        /// <summary>
        /// Codes: 2 means disabled, 3 means the Wlansvc service is missing, not running or could
        /// not be queried, 17 means it does not start automatically, and 1 means the switch is off.
        /// 5 means no access points were found, 4 means a listed wireless utility is installed, 18
        /// means a non-Wi-Fi type other than 7, and 99 means an error.
        /// </summary>
        int Diag_Linkdown(STATUS_INFO si)
        {
                        Hashtable wlanHt = new Hashtable(); //存放WLAN介面卡訊息
                        Hashtable lanHt = new Hashtable();  //存放LAN介面卡訊息
                        Hashtable allHt = new Hashtable();  //存放LAN和WLAN介面卡訊息
                        // Returned only when every check below passes. No branch assigns it a
                        // different value.
                        int CauseID = 6;
                        // A disabled adapter is reported before any WMI or service work is done.
                        if (!si.IsEnabled)
                            return 2;         
                        // Connect sits outside any try block, so a WMI connection failure
                        // propagates to whoever called Diag.
                        ManagementScope scope = new ManagementScope("root\\cimv2");
                        scope.Connect();
                        #region 取得所有介面卡
                        try
                        {
                            // An enumeration failure is reported as 99 before any cause-specific
                            // check runs.
                            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

                            foreach (NetworkInterface intf in networkInterfaces)
                            {
                                if (intf.NetworkInterfaceType == NetworkInterfaceType.Ethernet || intf.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)
                                {
                                    lanHt.Add((lanHt.Count + 1).ToString(), intf);     //取得LAN
                                    allHt.Add((allHt.Count + 1).ToString(), intf);
                                }
                                if (intf.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                                {
                                    wlanHt.Add((wlanHt.Count + 1).ToString(), intf);    //取得WLAN
                                    allHt.Add((allHt.Count + 1).ToString(), intf);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            return 99;
                        }
                        #endregion
                        #region WLAN
                        // Wi-Fi checks run in this order: WLAN service, switch state, access-point
                        // scan, then installed utilities. The first failure decides the code.
                        if (si.IsWiFi)
                    {
                        #region  Check Wlansvc
                        // Reading Status on a service that does not exist throws. The catch below
                        // turns that into 3.
                        ServiceController sc = new ServiceController("Wlansvc");

                        try
                        {
                            if (sc.Status == ServiceControllerStatus.Running)
                            {
                                ObjectQuery query = new ObjectQuery("select * from Win32_Service WHERE Name='Wlansvc'");
                                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
                                using (ManagementObjectCollection collection = searcher.Get())
                                {
                                    // Even when the service control manager reports the service
                                    // running, an empty WMI result is still reported as 3.
                                    if (collection.Count < 1)
                                        return 3;

                                    foreach (ManagementObject queryObj in collection)
                                    {
                                        // StartMode holds values such as "Auto", "Manual" or
                                        // "Disabled". Anything other than "Auto" returns 17.
                                        if (queryObj["StartMode"].ToString() != "Auto")
                                            return 17;
                                    }
                                }
                            }
                            else
                                return 3;
                        }
                        catch
                        {
                            return 3;
                        }
                        finally
                        {
                            sc.Dispose();
                        }
                        #endregion
                        #region Check HW and SW Switch
                        int wss = 0;
                        int rfs = 0;
                        using (cfKillSW.KillSW ks = new cfKillSW.KillSW())
                        {
                            wss = ks.GetWirelessSWStatus();
                            rfs = ks.GetRFStatus();
                        }
                        // This is the same rule Diag applies to type 0 Wi-Fi: wss 1 returns 1, and
                        // wss 2 with bit 2 of rfs clear returns 1.
                        switch (wss)
                        {
                            case 1: return 1;
                            case 2:
                                {
                                    if ((rfs & 2) != 2)
                                        return 1;
                                    break;
                                }
                        }
                        #endregion
                        #region Check SSID
                        if (si.IsWiFi)
                        {
                            using (cfWiFi.WiFi wf = new cfWiFi.WiFi())
                            {
                                string[] strs;
                                // A null or empty result means no access point is visible, so the
                                // method returns 5.
                                strs = wf.GetAvailableAPs();
                                if (strs == null || strs.Length <= 0)
                                {
                                    return 5;                                                            
                                }
                            }
                         
                        }
                        #endregion
                        #region Third-party WLAN Utility List
                        // Each name is matched as a case-insensitive substring of an installed
                        // program's display name.
                        string[] jwlist = new string[3];
                        jwlist.SetValue("PROSet", 0);
                        jwlist.SetValue("Buffalo", 1);
                        jwlist.SetValue("Linksys", 2);
                        try
                        {
                            string keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
                            // Each subkey of this key describes one installed program and may
                            // carry a DisplayName value.
                            using (RegistryKey mainKey = Registry.LocalMachine.OpenSubKey(keyName, false))
                            {
                                string[] arrKeyName;
                                arrKeyName = mainKey.GetSubKeyNames();
                                foreach (string eachKeyName in arrKeyName)
                                {
                                    try
                                    {
                                        keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + eachKeyName;
                                        // If a subkey fails to open, subKey is null and GetValue
                                        // throws. The inner catch skips that entry and scanning
                                        // continues.
                                        using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(keyName, false))
                                        {
                                            string DisplayName = (string)subKey.GetValue("DisplayName");
                                            foreach (string jwString in jwlist)
                                            {
                                                // A display name containing any list entry in any
                                                // letter case returns 4 at once. Null or empty names
                                                // are skipped.
                                                if (DisplayName != null && DisplayName != "" && DisplayName.ToLower().Contains(jwString.ToLower()))
                                                {
                                                    return 4;
                                                }
                                            }

                                            subKey.Close();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        continue;
                                    }
                                }
                                mainKey.Close();
                            }
                            keyName = null;
                        }
                        catch (Exception ex)
                        {
                            // This is reached when, for example, the Uninstall key cannot be
                            // opened: mainKey is null, GetSubKeyNames throws, and the method
                            // returns 99.
                            return 99;
                        }
                        #endregion
                    }
                    else
                    {
                        // For adapters that are not Wi-Fi, only type 7 goes on to the switch
                        // check. Every other type returns 18.
                        if (si.dwType != 7)
                            return 18;
                        int wss = 0;
                        int rfs = 0;
                        using (cfKillSW.KillSW ks = new cfKillSW.KillSW())
                        {
                            wss = ks.GetWirelessSWStatus();
                            rfs = ks.GetRFStatus();
                        }
                        // wss 1 returns 1. wss 2 returns 0 when bit 32 of rfs is set and 1
                        // otherwise. Any other wss falls through to CauseID.
                        switch (wss)
                        {
                            case 1: return 1;
                            case 2:
                                {
                                    if ((rfs & 32) == 32)
                                        return 0;
                                    else
                                        return 1;
                                }
                        }
                    }
		            #endregion
                        return CauseID;
        }
        /// <summary>
        /// Accepts a window handle and does nothing with it.
        /// </summary>
        public void rspHttp(IntPtr pWnd) { }
        /// <summary>
        /// Codes: 7 means there is no IP-enabled adapter or the address is static, 8 means an
        /// automatic-private or 0.0 address, and 9 means a manual name server. 10 means no DNS
        /// servers, 11 means a blank gateway, 12 means MAC or sharing is present, 15 means a proxy
        /// is enabled, 14 means nothing was found, and 99 means an error.
        /// </summary>
        public int Diag_Linkup(STATUS_INFO si)
        {

            Hashtable wlanHt = new Hashtable(); //Wireless
            Hashtable lanHt = new Hashtable(); //LAN
            Hashtable allHt = new Hashtable(); 
            // When either flag is set, address failures are reported as 12 instead of 7 or 8, and
            // a run that passes every other check also ends with 12.
            bool hasMAC = false;
            bool hasICS = false;

            ManagementScope scope = new ManagementScope("root\\cimv2");

            scope.Connect();

            #region Find All Eth Network Card DHCP and StaticIP
            try
            {
                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();               
                //get Valid Intf
                foreach (NetworkInterface intf in networkInterfaces)
                {
                    if (intf.NetworkInterfaceType == NetworkInterfaceType.Ethernet || intf.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)
                    {
                        // The match is a case-sensitive substring test on the Ethernet adapter's
                        // description.
                        if (intf.Description.Contains("MAC")) hasMAC = true;
                        lanHt.Add((lanHt.Count + 1).ToString(), intf);     //get lan
                        allHt.Add((allHt.Count + 1).ToString(), intf);
                    }

                    if (intf.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        wlanHt.Add((wlanHt.Count + 1).ToString(), intf);    //get wifi  
                        allHt.Add((allHt.Count + 1).ToString(), intf);
                    }
                }
            }
            catch (Exception e)
            {
                return 99;
            }
            #endregion

            #region Check if Internet Sharing is enabled
            ServiceController sc = new ServiceController("SharedAccess");

            try
            {
                // Reading Status on a SharedAccess service that is not installed throws, which is
                // reported as 99.
                if (sc.Status == ServiceControllerStatus.Running)
                    hasICS = true;
            }
            catch (Exception e)
            {
                return 99;
            }
            finally
            {
                sc.Dispose();
            }
            #endregion

            #region Find All Eth Network Card
            // Only configurations with IP enabled are returned. When there are none, the method
            // returns 7.
            ObjectQuery query = new ObjectQuery("select * from Win32_NetworkAdapterConfiguration WHERE IPEnabled=TRUE");  //Get ONLY Enable Card
               
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);

            ManagementObjectCollection collection = searcher.Get();

            if (collection.Count < 1)
                return 7;
            #region Diag LAN and WLAN
            // Configurations are checked in WMI enumeration order, and the first one that fails
            // any check decides the code.
            foreach (ManagementObject queryObj in collection)
            {
                // WMI reports DHCPEnabled as a Boolean, whose string form is "True". Any other
                // value is treated as a static address.
                if (queryObj["DHCPEnabled"].ToString() != "True" )
                {
                    if(hasMAC || hasICS)                
                        return 12;
                    else               
                        return 7;
                }

                if ((((string[])queryObj.Properties["IPAddress"].Value)[0].ToString()) == "0.0.0.0" || (((string[])queryObj.Properties["IPAddress"].Value)[0].ToString()).StartsWith("169.254.") )
                {
                    if (hasMAC || hasICS)
                        return 12;
                    else
                        return 8;
                }

                foreach (DictionaryEntry de in allHt)
                {                   
                     NetworkInterface intf = (NetworkInterface)de.Value;
                     // A WMI configuration is paired with a NetworkInterface by its trimmed
                     // description. Configurations with no Ethernet or wireless match skip the DNS
                     // and gateway checks.
                     if (queryObj.Properties["Description"].Value.ToString().Trim() == intf.Description.ToString().Trim())
                        {
                            string keyName = "SYSTEM\\CurrentControlSet\\Services\\Tcpip\\Parameters\\Interfaces\\";

                            try
                            {
                                // SettingID is the interface identifier, and it names the TCP/IP
                                // registry subkey for this adapter.
                                keyName += queryObj.Properties["SettingID"].Value.ToString();
                            }
                            catch (Exception e)
                            {
                                return 99;
                            }
                            string nameServer = null;
                            try
                            {
                                using (RegistryKey myKey = Registry.LocalMachine.OpenSubKey(keyName))
                                {
                                    // NameServer holds manually entered DNS servers. If the value
                                    // is missing, GetValue returns null and ToString throws, which
                                    // gives 99.
                                    nameServer = myKey.GetValue("NameServer").ToString();
                                    myKey.Close();
                                }
                            }
                            catch (Exception e)
                            {
                                return 99;
                            }
                            
                            // Any non-blank manual entry is reported as 9, before the
                            // DHCP-supplied DNS list is examined.
                            if (nameServer.Trim() != "")
                            {
                                return 9;
                            }

                            try{
                                string[] dnsServerSearchOrder = (string[])queryObj.Properties["DNSServerSearchOrder"].Value;

                                // Both of the first two entries must be blank to return 10. A null
                                // array, or one with a single entry, throws on indexing and is
                                // also reported as 10.
                                if ( (dnsServerSearchOrder[0] == null || dnsServerSearchOrder[0] == "") && (dnsServerSearchOrder[1] == null || dnsServerSearchOrder[1] == "") ) 
                                    return 10;
                            }
                            catch (Exception e) {return 10;}

                            try
                            {
                                string[] gw = (string[])queryObj["DefaultIPGateway"];

                                // A null gateway array throws in foreach and gives 11. So does any
                                // blank entry, even when other entries are filled.
                                foreach (string gwStr in gw)
                                {
                                    if (gwStr == null || gwStr == "")
                                        return 11;
                                }
                            }
                            catch (Exception e) { return 11; }
                        }
                }

            }
            #endregion
            #endregion

            #region Softwares related to this Capability

            // Reached only when every adapter passed its checks. The presence of MAC or sharing is
            // then reported as the likely cause.
            if (hasMAC || hasICS)
            {
                return 12;                
            }
            #endregion

            #region Proxy
            string keyName2 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings";
            try
            {
                // This opens the current user's Internet Settings. A missing ProxyEnable value
                // unboxes null to int and throws, which gives 99. Values other than 1 fall
                // through.
                using (RegistryKey mainKey = Registry.CurrentUser.OpenSubKey(keyName2))
                {
                    int proxy = (int)mainKey.GetValue("ProxyEnable");
                    mainKey.Close();
                    if (proxy == 1)
                    {
                        return 15;
                    }
                }
            }
            catch (Exception ex)
            {
                return 99;
            }
            #endregion
            
            // Returned when no check has found a cause.
            return 14;
        }
       
        /// <summary>
        /// Returns 0, 1, 3 or 4 and never throws, because both stages swallow their own exceptions
        /// and the outer catch takes anything left.
        /// </summary>
        public int GetWPSCapability()
        {
            int rev = 0;
            bool isWvista = false;
            // && binds tighter than ||. For example, version 6.0 gives false, while 6.1 and 10.0
            // give true.
            if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor >= 1
                || Environment.OSVersion.Version.Major > 6)
                isWvista = true;

            try
            {
                Hashtable WANetwork = new Hashtable();
                
                // Any exception in this block ends the gathering early, for example a duplicate
                // PNPDeviceID key, a null ProductName, or an ID shorter than twelve characters.
                // Entries added before the exception are kept for stage b.
                try
                {
                    ManagementScope scope = new ManagementScope("root\\cimv2");
                    scope.Connect();
                    // The query is run before any interface is checked, and it also runs on
                    // systems that return 4 below.
                    ObjectQuery query = new ObjectQuery("select ProductName,PNPDeviceID from Win32_NetworkAdapter");
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                    ManagementObjectCollection collection = searcher.Get();
                    //a.取出WIFI卡VEN指數                
                    NetworkInterface[] allIntf = NetworkInterface.GetAllNetworkInterfaces();
                    foreach (NetworkInterface intf in allIntf)
                    {
                        if (intf.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                        {
                             // Windows 7 or later
                             if (isWvista) return 4;
                             
                            foreach (ManagementObject queryObj in collection)
                            {
                                // An adapter matches when the interface description contains its
                                // WMI ProductName as a substring.
                                if (intf.Description.ToString().Contains(queryObj.GetPropertyValue("ProductName").ToString()))
                                {
                                    if (queryObj.GetPropertyValue("PNPDeviceID") != null)
                                    {
                                        // The key is the full PNPDeviceID. The value is the 8
                                        // characters starting at index 4, so
                                        // "PCI\VEN_168C&DEV_..." gives "VEN_168C".
                                        WANetwork.Add(queryObj.GetPropertyValue("PNPDeviceID").ToString(), queryObj.GetPropertyValue("PNPDeviceID").ToString().Substring(4, 8));
                                    }
                                    else
                                    {
                                        // When there is no PNPDeviceID, a fixed key and vendor
                                        // value are chosen by a substring of the product name.
                                        // Names that match neither add nothing.
                                        if (queryObj.GetPropertyValue("ProductName").ToString().Contains("Atheros"))
                                            WANetwork.Add("PCI\\VEN_168C\\NULL", "VEN_168C");

                                        if (queryObj.GetPropertyValue("ProductName").ToString().Contains("Realtek"))
                                            WANetwork.Add("PCI\\VEN_10EC\\NULL", "VEN_10EC");
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                { }

                try
                {
                    
                    //b.依照不同BRAND回傳是否WPS能力
                    foreach (DictionaryEntry hde in WANetwork)
                    {
                      
                         // String.CompareTo(null) is positive for any non-null string, so this
                         // test passes for every entry. Hashtable enumeration order is
                         // unspecified, so when there are several adapters it is not fixed which
                         // one is examined first.
                         if (hde.Value.ToString().CompareTo(null) != 0)
                         {
                            switch (hde.Value.ToString())

                            {
                                // Sets 0 and moves on to the next entry instead of ending the
                                // search.
                                case "VEN_8086":
                                    {
                                        rev = 0; //NONE
                                        continue;
                                    }
                                // These seven states cover every ServiceControllerStatus value, so
                                // rev is 1 whenever jswpsapi is installed. A missing service makes
                                // Status throw, which gives 0.
                                case "VEN_168C":
                                    {
                                        ServiceController sc = new ServiceController("jswpsapi");

                                        try
                                        {
                                            if (sc.Status == ServiceControllerStatus.ContinuePending || sc.Status == ServiceControllerStatus.Paused
                                                || sc.Status == ServiceControllerStatus.PausePending || sc.Status == ServiceControllerStatus.Running
                                                || sc.Status == ServiceControllerStatus.StartPending || sc.Status == ServiceControllerStatus.Stopped
                                                || sc.Status == ServiceControllerStatus.StopPending)
                                            {
                                                rev = 1; //JuMicro 
                                            }
                                            else
                                            {
                                                rev = 0; //NONE
                                            }
                                        }
                                        catch
                                        {
                                            rev = 0; //NONE
                                        }
                                        // This break leaves only the switch. The break at 561 then
                                        // ends the foreach, so this entry decides the result.
                                        break;
                                    }
                                // Both identifiers give 3, and that entry decides the result
                                // through the break at 561.
                                case "VID_0BDA":
                                case "VEN_10EC":
                                    {
                                        rev = 3;  //REALTEK
                                        break;
                                    }
                                // Unrecognised values set 0 and the search continues with the next
                                // entry.
                                default:
                                    {
                                        rev = 0; //NONE
                                        continue;
                                    }
       
                            }
                            // Reached only after the VEN_168C, VID_0BDA or VEN_10EC cases, and it
                            // stops at the first adapter that gets one of those results.
                            break;
                        }
                    }
                }
                catch
                { }

            }
            catch
            {
            }

            // Stays 0 when nothing was gathered, or when no entry matched a case that ends the
            // search.
            return rev;
        }
    }
}
