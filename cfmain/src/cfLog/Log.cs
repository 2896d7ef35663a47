/*
 * Builds a plain-text troubleshooting report in the TEMP folder, opens it in Notepad, and declares
 * the sequential-layout classes that carry adapter data as paired strings and sizes. Log.TextLog
 * writes every section through one StreamWriter in a fixed order: WMI hardware and OS facts,
 * captured console output, registry protocol bindings, device details and diagnoses taken from the
 * DIAG_PC argument, switch and hotkey state from KillSW, and a version string. All labels come
 * from one MuiString, and the last segment of a native MUI path decides whether console output is
 * re-encoded. The adapter classes pair each string with an int size, and InitAllocData grows each
 * string to at least that size so it can serve as a buffer.
 */
using System;
using System.IO;
using System.Windows;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Management;
using cfKillSW;
using cfMuiString;
using cfDiagEngine;
using Microsoft.Win32;
using System.ServiceProcess;

// log define
namespace cfLog
{
    /// <summary>
    /// Holds no fields, so each TextLog call builds the report from nothing, and the StreamWriter
    /// replaces any earlier cf_log.txt because it does not append.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Used only at the end of TextLog to open the report with Notepad, and its return value is
        /// ignored.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern IntPtr ShellExecute(IntPtr hWnd, String lpOperation, 
                                                String lpFile, String lpParameters, String lpDirectory, int nShowCmd);

        /// <summary>
        /// Fills wrpnls.stBuff with a path whose last backslash-separated segment TextLog treats as
        /// the OS language name; the bool result is not checked.
        /// </summary>
        [DllImport("NDSMUI.dll")]
        private static extern bool CFWRP_NdsGetMUIPath([In, Out] CFWRP_NLS pndsNLS);

        /// <summary>
        /// Reads dp.siNetworkDevice twice, first for the details section and then for the diagnosis
        /// section. Failures outside the local try blocks propagate to the caller and leave a
        /// partly written report.
        /// </summary>
        public void TextLog(DIAG_PC dp)
        {
            // Both cf_log.txt and the scratch file cf_log.tmp sit in this folder.
            string TempFolder = Environment.GetEnvironmentVariable("TEMP");
            using (StreamWriter sw = new StreamWriter(TempFolder + "\\cf_log.txt")) {
                string[] separator = { "\\" };
                using (MuiString mui = new MuiString()) {
                    using (CFWRP_NLS wrpnls = new CFWRP_NLS()) {
                        CFWRP_NdsGetMUIPath(wrpnls);
                        // Splitting on the backslash and taking the last element turns a path
                        // ending in \el-GR into el-GR, which is lowercased later to el-gr. A
                        // trailing backslash leaves an empty last element, and that value falls to
                        // the default branch of the re-encoding switch.
                        string[] strOSLanguage = wrpnls.stBuff.Split(separator, StringSplitOptions.None);
                        string oslang = strOSLanguage[strOSLanguage.Length - 1].ToString();

                        // The timestamp uses the current culture's default DateTime format.
                        sw.WriteLine((DateTime.Now).ToString() + "\r\n");
                        sw.WriteLine(mui.LoadString("IDS_LOG_CONFIGFREE") + "\r\n");

                        //-----------------------------------------------------------------------
                        // Hardware Infomation
                        //-----------------------------------------------------------------------
                        ManagementScope scope = new ManagementScope(@"root\cimv2");
                        // Connects once up front, and both queries below reuse this scope.
                        scope.Connect();

                        // Only the three properties written below are selected, so each returned
                        // object carries just those values.
                        ObjectQuery query = new ObjectQuery("select Manufacturer,Model,TotalPhysicalMemory from Win32_ComputerSystem");
                        ManagementObjectSearcher searcher  = new ManagementObjectSearcher(scope, query);
                        ManagementObjectCollection collection = searcher.Get();

                        // If a property is null, its ToString throws. The catch then skips that
                        // instance's remaining lines, and the lines already written stay in the
                        // file.
                        foreach( ManagementObject tmp in collection ) {
                            try {
                                sw.WriteLine(mui.LoadString("IDS_LOG_VENDOR") + ": \t\t" + tmp.GetPropertyValue("Manufacturer").ToString());
                                sw.WriteLine(mui.LoadString("IDS_LOG_MACHINE") + ": \t\t" + tmp.GetPropertyValue("Model").ToString());
                                sw.WriteLine(mui.LoadString("IDS_LOG_TOTALRAM") +": \t\t" + tmp.GetPropertyValue("TotalPhysicalMemory").ToString());
                            } catch {
                                continue;
                            }
                        }

                        // Follows the same per-instance pattern, writing one block for each
                        // processor. MaxClockSpeed and ExtClock are written as the raw numbers WMI
                        // returns.
                        query = new ObjectQuery("Select * from Win32_Processor");
                        searcher = new ManagementObjectSearcher(scope, query);
                        collection = searcher.Get();

                        foreach( ManagementObject tmp in collection ) {
                            try {
                                sw.WriteLine(mui.LoadString("IDS_LOG_CPUVENDOR") + ": \t\t" + tmp.GetPropertyValue("Manufacturer").ToString());
                                sw.WriteLine(mui.LoadString("IDS_LOG_CPUNAME") + ": \t\t" + tmp.GetPropertyValue("Description").ToString());
                                sw.WriteLine(mui.LoadString("IDS_LOG_CPUCLOCK") + ": \t\t" + tmp.GetPropertyValue("MaxClockSpeed").ToString());
                                sw.WriteLine(mui.LoadString("IDS_LOG_CPUBASECLOCK") + ": \t" + tmp.GetPropertyValue("ExtClock").ToString());
                            } catch {
                                continue;
                            }
                        }

                        // Uses ManagementClass with its default path, not the scope above. Values
                        // go through {0} format items, so a null property prints as empty and does
                        // not throw.
                        ManagementClass oSystem = new ManagementClass("Win32_OperatingSystem");
                        ManagementObjectCollection cc = oSystem.GetInstances();
                        foreach (ManagementObject o in cc)
                        {
                            sw.WriteLine(mui.LoadString("IDS_LOG_OSNAME") + ": \t\t{0}", o["Caption"]);
                            sw.WriteLine(mui.LoadString("IDS_LOG_OSVERSION") + ": \t\t{0}", o["Version"]);
                            sw.WriteLine(mui.LoadString("IDS_LOG_OSSERVICEPACK") + ": \t{0}", o["ServicePackMajorVersion"]);
                            sw.WriteLine(mui.LoadString("IDS_LOG_OSBUILD") + ": \t{0}", o["BuildNumber"]);
                            sw.WriteLine(mui.LoadString("IDS_LOG_OSVENDOR") + ": \t{0}", o["Manufacturer"]);
                        }
                        sw.WriteLine();

                        // The same start info serves both commands, and only Arguments changes
                        // before the second Process.Start.
                        ProcessStartInfo _psi = new ProcessStartInfo();
                        _psi.FileName = Environment.GetEnvironmentVariable("ComSpec");//cmd.exeのパス
                        _psi.RedirectStandardInput = false;//は標準入力のリダイレクトはしない
                        _psi.RedirectStandardOutput = true;//は結果をProcessクラスを使って読み込む
                        _psi.UseShellExecute = false;//はシェル機能を使わずに、cmd.exeを直接起動する
                        _psi.CreateNoWindow = true;//は真っ黒窓が開かないようにする
                        _psi.Arguments = "/c ipconfig /all";//はコマンドライン引数
                        Process _p = Process.Start(_psi);//指定したで起動
                        // All output is read before WaitForExit, because waiting first could block
                        // once the child fills the redirected pipe.
                        String _results = _p.StandardOutput.ReadToEnd();//の結果を文字列で取得
                        _p.WaitForExit();// 終了するまで待つ
                        _p.Close();
                        sw.WriteLine("ipconfig /all");
                        int encode_to, encode_from;
                        // The lowercased language segment chooses between three paths: recode
                        // through code pages 1251 and 866, recode through 1253 and 737, or write
                        // the text unchanged.
                        string language = oslang.ToLower().ToString();
                        try {
                            // For the two recoding cases, the text is encoded with encode_to into
                            // the scratch file and read back with encode_from. Each character's
                            // byte in the first code page is therefore reinterpreted as a
                            // character of the second. Every other language string writes _results
                            // as captured.
                            switch(language) {
                             case "ru-ru" :
                             case "ru" :
                                encode_to = 1251;
                                encode_from = 866;
                                // Writing with append false means the scratch file holds only this
                                // command's output, and the second command overwrites it later.
                                using (StreamWriter writer = new StreamWriter(TempFolder + "\\cf_log.tmp", false, Encoding.GetEncoding(encode_to))) {
                                     writer.WriteLine(_results);
                                     writer.Close();
                                }
                                // Passing false for byte-order-mark detection makes the reader
                                // decode the bytes strictly with encode_from.
                                using (StreamReader reader = new StreamReader(TempFolder + "\\cf_log.tmp", Encoding.GetEncoding(encode_from), false)) {
                                     sw.WriteLine(reader.ReadToEnd());
                                     reader.Close();
                                }
                                break;

                             case "el-gr" :
                             case "el" :
                                encode_to = 1253;
                                encode_from = 737;
                                using (StreamWriter writer = new StreamWriter(TempFolder + "\\cf_log.tmp", false, Encoding.GetEncoding(encode_to))) {
                                     writer.WriteLine(_results);
                                     writer.Close();
                                }
                                using (StreamReader reader = new StreamReader(TempFolder + "\\cf_log.tmp", Encoding.GetEncoding(encode_from), false)) {
                                     sw.WriteLine(reader.ReadToEnd());
                                     reader.Close();
                                }
                                break;

                             default :
                                sw.WriteLine(_results);
                                break;
                            }
                        } catch (Exception ex) {
                            // Any failure here, such as a code page that cannot be loaded or a
                            // scratch-file I/O error, puts the exception message in the report in
                            // place of the command output.
                            sw.WriteLine(ex.Message);
                        }

                        // Reruns cmd with the same redirection settings and then repeats the
                        // identical language switch on the new output.
                        _psi.Arguments = "/c route print";
                        _p = Process.Start(_psi);
                        _results = _p.StandardOutput.ReadToEnd();
                        _p.WaitForExit();
                        _p.Close();
                        sw.WriteLine("route print\r\n");
                        try {
                            switch(language) {
                             case "ru-ru" :
                             case "ru" :
                                encode_to = 1251;
                                encode_from = 866;
                                using (StreamWriter writer = new StreamWriter(TempFolder + "\\cf_log.tmp", false, Encoding.GetEncoding(encode_to))) {
                                     writer.WriteLine(_results);
                                     writer.Close();
                                }
                                using (StreamReader reader = new StreamReader(TempFolder + "\\cf_log.tmp", Encoding.GetEncoding(encode_from), false)) {
                                     sw.WriteLine(reader.ReadToEnd());
                                     reader.Close();
                                }
                                break;

                             case "el-gr" :
                             case "el" :
                                encode_to = 1253;
                                encode_from = 737;
                                using (StreamWriter writer = new StreamWriter(TempFolder + "\\cf_log.tmp", false, Encoding.GetEncoding(encode_to))) {
                                     writer.WriteLine(_results);
                                     writer.Close();
                                }
                                using (StreamReader reader = new StreamReader(TempFolder + "\\cf_log.tmp", Encoding.GetEncoding(encode_from), false)) {
                                     sw.WriteLine(reader.ReadToEnd());
                                     reader.Close();
                                }
                                break;

                             default :
                                sw.WriteLine(_results);
                                break;
                            }
                        } catch (Exception ex) {
                            sw.WriteLine(ex.Message);
                        }

                        //-----------------------------------------------------------------------
                        // Communication Hardware Information
                        //-----------------------------------------------------------------------
                        sw.WriteLine(mui.LoadString("IDS_LOG_PROTOCOL") + "\r\n");
                        // Each subkey under this class key is read as one device entry that
                        // carries a DriverDesc value and may also carry a Linkage subkey. Opening
                        // this key is not inside any try, so if it is absent the
                        // NullReferenceException leaves TextLog.
                        string KeyName = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}";
                        string[] subKeyNames;
                        using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey(KeyName)) {
                            subKeyNames = rkey.GetSubKeyNames();
                        }

                        // When a subkey cannot be opened, GetValue on the null key throws. The
                        // outer catch then continues, so even the blank separator line is skipped.
                        // A missing DriverDesc only yields null, which writes an empty line.
                        foreach(string subKeyName in subKeyNames) {
                            try {
                                STATUS_INFO statInfo = new STATUS_INFO();
                                string SubKeyName = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + subKeyName;
                                using (RegistryKey subkey = Registry.LocalMachine.OpenSubKey(SubKeyName)) {
                                    statInfo.stDriverDescription = (string)subkey.GetValue("DriverDesc");
                                }
                                sw.WriteLine(statInfo.stDriverDescription);

                                // UpperBind under Linkage is read as a string array of service
                                // names. Each name is looked up under services to find a readable
                                // label.
                                string LinkKeyName = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + subKeyName + "\\Linkage";
                                // A missing Linkage key, UpperBind value or service key throws
                                // inside this block. The catch swallows it, so the device keeps
                                // its description with a partial or empty binding list and still
                                // gets its blank line.
                                try {
                                    using (RegistryKey linkkey = Registry.LocalMachine.OpenSubKey(LinkKeyName)) {
                                        string[] protocol = (string[])linkkey.GetValue("UpperBind");
                                        foreach (string proto in protocol) {
                                            string KeyName2 = "SYSTEM\\CurrentControlSet\\services\\" + proto;
                                            using (RegistryKey subkey = Registry.LocalMachine.OpenSubKey(KeyName2)) {
                                                string Txt = (string)subkey.GetValue("DisplayName");
                                                // The service key name is shown in place of
                                                // DisplayName when DisplayName is absent or begins
                                                // with "@". Otherwise the DisplayName text is
                                                // printed.
                                                if (Txt == null) {
                                                    sw.WriteLine("    +- " + proto);
                                                } else if (Txt.StartsWith("@")) {
                                                    sw.WriteLine("    +- " + proto);
                                                } else {
                                                    sw.WriteLine("    +- " + Txt);
                                                }
                                            }
                                            KeyName2 = null;
                                        }
                                    }
                                } catch (Exception) {
                                }
                            } catch {
                                continue;
                            }
                            sw.WriteLine("");
                        }

                        //-----------------------------------------------------------------------
                        // Network Device Information
                        //-----------------------------------------------------------------------

                        sw.WriteLine(mui.LoadString("IDS_LOG_NETWORK") + "\r\n");
                        // Skips devices whose description is null or exactly "Bluetooth". The
                        // comparison is case-sensitive, so "bluetooth" is still listed.
                        foreach (STATUS_INFO t in dp.siNetworkDevice) {
                            if (t.stDriverDescription != null && t.stDriverDescription != "Bluetooth") {
                                sw.WriteLine(t.stDriverDescription);

                                // Falls back to stMatchingDeviceId only when the instance ID is
                                // null.
                                if (t.stDeviceInstanceID != null) {
                                    sw.WriteLine("    " + mui.LoadString("IDS_BROWSER_RNAME_DeviceID") + "\t\t" + t.stDeviceInstanceID);
                                } else {
                                    sw.WriteLine("    " + mui.LoadString("IDS_BROWSER_RNAME_DeviceID") + "\t\t" + t.stMatchingDeviceId);
                                }

                                if (t.IsEnabled) {
                                    sw.WriteLine("    " + mui.LoadString("IDS_BROWSER_RNAME_Status") + "\t\t" + mui.LoadString("IDS_ENABLE"));
                                } else {
                                    sw.WriteLine("    " + mui.LoadString("IDS_BROWSER_RNAME_Status") + "\t\t" + mui.LoadString("IDS_DISABLE"));
                                }

                                // Provider, version and date are written as stored, and a null
                                // value leaves the label with nothing after the tab.
                                sw.WriteLine("    " + mui.LoadString("IDS_DOCTOR_DRIVER_VENDER")   + "\t" + t.stProviderName);
                                sw.WriteLine("    " + mui.LoadString("IDS_DOCTOR_DRIVER_VERSION")    + "\t" + t.stDriverVersion);
                                sw.WriteLine("    " + mui.LoadString("IDS_DOCTOR_DRIVER_DATE")      + "\t" + t.stDriverDate);
                                sw.WriteLine("");
                            }
                        }

                        //-----------------------------------------------------------------------
                        // Get KillSwitch Information
                        //-----------------------------------------------------------------------
                        using (KillSW ks = new KillSW()) {
                            // Both statuses are read before anything is written for this section.
                            int WSSts = ks.GetWirelessSWStatus();
                            int hotkeySts = ks.GetFnF8Status();

                            // A value that matches none of the three wireless_statInfo members
                            // writes nothing, not even the section title.
                            switch (WSSts)
                            {
                                case (int)wireless_statInfo.UNAVAILABLE:
                                    sw.WriteLine(mui.LoadString("IDS_DOCTOR_KILLSWITCH_TITLE") + "\r\n    " + mui.LoadString("IDS_UNAVAILABLE") + "\r\n");
                                    break;
                                case (int)wireless_statInfo.ON:
                                    sw.WriteLine(mui.LoadString("IDS_DOCTOR_KILLSWITCH_TITLE") + "\r\n    " + mui.LoadString("IDS_ON") + "\r\n");
                                    break;
                                case (int)wireless_statInfo.OFF:
                                    sw.WriteLine(mui.LoadString("IDS_DOCTOR_KILLSWITCH_TITLE") + "\r\n    " + mui.LoadString("IDS_OFF") + "\r\n");
                                    break;
                            }

                            sw.WriteLine(mui.LoadString("IDS_LOG_HOTKEY"));
                            // In the four known cases, 2 means WiFi on and 8 means Bluetooth on,
                            // and 10 = 2 + 8 turns both on. Any other value, for example 4 or 3,
                            // is written as the raw number.
                            switch(hotkeySts)
                            {
                                case 0:
                                    sw.WriteLine("    WiFi: Off");
                                    sw.WriteLine("    Bluetooth: Off");
                                    break;
                                case 2:
                                    sw.WriteLine("    WiFi: On");
                                    sw.WriteLine("    Bluetooth: Off");
                                    break;
                                case 8:
                                    sw.WriteLine("    WiFi: Off");
                                    sw.WriteLine("    Bluetooth: On");
                                    break;
                                case 10:
                                    sw.WriteLine("    WiFi: On");
                                    sw.WriteLine("    Bluetooth: On");
                                    break;
                                default:
                                    sw.WriteLine(hotkeySts);
                                    break;
                            }
                            sw.WriteLine("");
                        }

                        //-----------------------------------------------------------------------
                        // ConfigFree Version Information
                        //-----------------------------------------------------------------------
                        sw.WriteLine(mui.LoadString("IDS_LOG_CF_VERSION"));
                        // Only NullReferenceException is caught. A missing key makes key null,
                        // GetValue throws, and the message replaces the version line. Any other
                        // exception type leaves TextLog.
                        try {
                            KeyName = "SOFTWARE\\SOLVIMEX\\ConfigFree\\";
                            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyName)) {
                                // A missing CurrentVersion value is null, and concatenating null
                                // adds nothing, so the line prints the product text with no
                                // version.
                                string buildVersion = (string)key.GetValue("CurrentVersion");
                                sw.WriteLine("    ConfigFree(TM) " + buildVersion + "\r\n");
                            }
                        } catch (NullReferenceException nrex) {
                            sw.WriteLine(nrex.Message);
                        }
                        // This heading is the last text written with the first MuiString, which is
                        // disposed when its using block ends just below.
                        sw.WriteLine(mui.LoadString("IDS_LOG_DIAG") + "\r\n");
                    }
                }
                // Unlike the details section, this loop skips only null descriptions, so a device
                // described as "Bluetooth" still gets a diagnosis row. After the loop, Notepad is
                // opened on the report path with show command 1.
                using (Diagnose diag = new Diagnose()) {
                    foreach (STATUS_INFO t in dp.siNetworkDevice) {
                        if (t.stDriverDescription != null) {
                            // Diag's result is compared as an int with Diagnose.Kind.NONE. Any
                            // other value goes to Problem, whose stTitle becomes the diagnosis
                            // text.
                            int problem = diag.Diag(t);

                            sw.WriteLine(t.stDriverDescription);
                            if (problem == (int)Diagnose.Kind.NONE) {
                                // A fresh MuiString is created for each healthy device because the
                                // earlier instance is already disposed at this point.
                                using (MuiString mui = new MuiString()) {
                                    sw.WriteLine("    " + mui.LoadString("IDS_DOCTOR_NOPROBLEM"));
                                }
                            } else {
                                using (Problem pr = new Problem(problem)) {
                                    sw.WriteLine("    " + pr.stTitle);
                                }
                            }
                            // The blank line separates each device's diagnosis from the next one.
                            sw.WriteLine("");
                        }
                    }

                    //Notepad display
                    ShellExecute(IntPtr.Zero, "open", "notepad.exe", TempFolder + "\\cf_log.txt", "", 1);
                }
            }
        }
    }
}

//structure
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_DR_Status
{
    /// <summary>
    /// Holds the class's only field, which the constructor sets to 0. Sequential layout keeps
    /// fields in declaration order when marshaled.
    /// </summary>
    public int iStatus;

    public CFWRP_DR_Status() {
        iStatus = 0;
    }
}

/// <summary>
/// Holds a single int size that starts at 0. As a class with sequential layout, its fields marshal
/// in declaration order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_DR_Size
{
    public int dwSize;

    public CFWRP_DR_Size() {
        dwSize = 0;
    }
}

/// <summary>
/// Nine numeric device fields come first, followed by string/size pairs. Sequential layout makes
/// this declaration order the marshaled layout, so inserting or reordering fields changes what the
/// native side sees.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_DR_AdapterList
{
    public int dwDeviceType;     //Target device type
    public int dwAdapterType;    //Adapter type
    public int dwDevStatus;      //Device status
    public int dwDevConnect;     //Device connecting
    public int dwLinkSpeed;      //link speed(Unit: BPS)
    public int dwInternal;       //It is internal device or not.(IDEL:0 True:1 False:2)
    public int dwFirewall;       //Firewall setting(IDEL:0 OFF:1 ON:2)
    public int dwArrayNumber;    //Array number
    public int dwDispNumber;     //Display number

    /// <summary>
    /// Each dw field after a string holds that string's allocated size, which InitAllocData uses to
    /// choose the string's length.
    /// </summary>
    public string stDeviceID;    //Device instance ID
    public int dwDeviceID;       //Device instance ID Allocated size

    public string stDesc;        //Device description
    public int dwDesc;           //Device description Allocated size

    public string stDevDesc;     //Driver description
    public int dwDevDesc;        //Driver description Allocated size

    public string stMacAddress;  //MAC Address
    public int dwMacAddress;     //MAC Address Allocated size

    public string stIPAddress;   //IP Address
    public int dwIPAddress;      //IP Address Allocated size

    public string stSubnetMask;  //Subnet mask
    public int dwSubnetMask;     //Subnet mask Allocated size

    public string stGateway;     //Gateway
    public int dwGateway;        //Gateway Allocated size

    public string stDNS;         //DNS
    public int dwDNS;            //DNS Allocated size

    public string stWINS;        //WINS
    public int dwWINS;           //WINS Allocated size

    public string stProxy;       //Proxy setting
    public int dwProxy;          //Proxy setting Allocated size

    public string stReserved1;   //Reserved buffer 1
    public int dwReserved1;      //Reserved buffer 1 Allocated size

    public string stReserved2;   //Reserved buffer 2
    public int dwReserved2;      //Reserved buffer 2 Allocated size

    /// <summary>
    /// Every string starts null and every size starts at 0, so calling InitAllocData right after
    /// construction gives each string a single NUL character.
    /// </summary>
    public CFWRP_DR_AdapterList() {
        dwDeviceType = 0;
        dwAdapterType = 0;
        dwDevStatus = 0;
        dwDevConnect = 0;
        dwLinkSpeed = 0;
        dwInternal = 0;
        dwFirewall = 0;
        dwArrayNumber = 0;
        dwDispNumber = 0;
        stDeviceID = null;
        dwDeviceID = 0;
        stDesc = null;
        dwDesc = 0;
        stDevDesc = null;
        dwDevDesc = 0;
        stMacAddress = null;
        dwMacAddress = 0;
        stIPAddress = null;
        dwIPAddress = 0;
        stSubnetMask = null;
        dwSubnetMask = 0;
        stGateway = null;
        dwGateway = 0;
        stDNS = null;
        dwDNS = 0;
        stWINS = null;
        dwWINS = 0;
        stProxy = null;
        dwProxy = 0;
        stReserved1 = null;
        dwReserved1 = 0;
        stReserved2 = null;
        dwReserved2 = 0;
    }

    /// <summary>
    /// Every string/size pair follows the same rule, and the sizes should be set before the call
    /// because they fix the lengths. A null string, or one shorter than its size, is replaced by
    /// size + 1 NUL characters: dwMacAddress 17 with stMacAddress null gives 18 NULs. A string at
    /// least as long as its size is kept with its contents untouched. A size of -1 gives an empty
    /// string, and -2 or below makes the string constructor throw ArgumentOutOfRangeException.
    /// </summary>
    public void InitAllocData(int type) {
        if ((stDeviceID == null) || (stDeviceID.Length < dwDeviceID)) {
            stDeviceID = new string('\0', dwDeviceID + 1);
        }
        if ((stDesc == null) || (stDesc.Length < dwDesc)) {
            stDesc = new string('\0', dwDesc + 1);
        }
        if ((stDevDesc == null) || (stDevDesc.Length < dwDevDesc)) {
            stDevDesc = new string('\0', dwDevDesc + 1);
        }
        if ((stMacAddress == null) || (stMacAddress.Length < dwMacAddress)) {
            stMacAddress = new string('\0', dwMacAddress + 1);
        }
        if ((stIPAddress == null) || (stIPAddress.Length < dwIPAddress)) {
            stIPAddress = new string('\0', dwIPAddress + 1);
        }
        if ((stSubnetMask == null) || (stSubnetMask.Length < dwSubnetMask)) {
            stSubnetMask = new string('\0', dwSubnetMask + 1);
        }
        if ((stGateway == null) || (stGateway.Length < dwGateway)) {
            stGateway = new string('\0', dwGateway + 1);
        }
        if ((stDNS == null) || (stDNS.Length < dwDNS)) {
            stDNS = new string('\0', dwDNS + 1);
        }
        if ((stWINS == null) || (stWINS.Length < dwWINS)) {
            stWINS = new string('\0', dwWINS + 1);
        }
        if ((stProxy == null) || (stProxy.Length < dwProxy)) {
            stProxy = new string('\0', dwProxy + 1);
        }
        if ((stReserved1 == null) || (stReserved1.Length < dwReserved1)) {
            stReserved1 = new string('\0', dwReserved1 + 1);
        }
        if ((stReserved2 == null) || (stReserved2.Length < dwReserved2)) {
            stReserved2 = new string('\0', dwReserved2 + 1);
        }
    }
}

/// <summary>
/// Holds only string/size pairs, eighteen in all, with the same sequential-layout ordering rule and
/// the same null-or-short reallocation in InitAllocData.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_DR_AdapterInfo
{
    public string stDeviceID;    //Device instance ID
    public int dwDeviceID;       //Device instance ID Allocated size

    public string stTitle;       //Device title
    public int dwTitle;          //Device title Allocated size

    public string stDesc;        //Device description
    public int dwDesc;           //Device description Allocated size

    public string stDevStatus;   //Device status
    public int dwDevStatus;      //Device status Allocated size

    public string stMacAddress;  //MAC Address
    public int dwMacAddress;     //MAC Address Allocated size

    public string stAdapterType; //Adapter type
    public int dwAdapterType;    //Adapter type Allocated size

    public string stEncryption;  //Encryption
    public int dwEncryption;     //Encryption Allocated size

    public string stAuthentication;      //Authentication
    public int dwAuthentication;        //Authentication Allocated size

    public string stNetworkType; //Wireless network type
    public int dwNetworkType;    //Wireless network type Allocated size

    public string stIPAddress1;  //IP Address1
    public int dwIPAddress1;     //IP Address1 Allocated size

    public string stIPAddress2;  //IP Address2
    public int dwIPAddress2;     //IP Address2 Allocated size

    public string stSubnetMask;  //Subnet mask
    public int dwSubnetMask;     //Subnet mask Allocated size

    public string stGateway;     //Gateway
    public int dwGateway;        //Gateway Allocated size

    public string stDNS;         //DNS
    public int dwDNS;            //DNS Allocated size

    public string stWINS;        //WINS
    public int dwWINS;           //WINS Allocated size

    public string stAdvanced;    //Advanced
    public int dwAdvanced;       //Advanced Allocated size

    public string stReserved1;   //Reserved buffer 1
    public int dwReserved1;      //Reserved buffer 1 Allocated size

    public string stReserved2;   //Reserved buffer 2
    public int dwReserved2;      //Reserved buffer 2 Allocated size

    /// <summary>
    /// Everything starts null or 0, so an InitAllocData call with untouched sizes leaves one NUL in
    /// each string.
    /// </summary>
    public CFWRP_DR_AdapterInfo()
    {
        stDeviceID = null;
        dwDeviceID = 0;
        stTitle = null;
        dwTitle = 0;
        stDesc = null;
        dwDesc = 0;
        stDevStatus = null;
        dwDevStatus = 0;
        stMacAddress = null;
        dwMacAddress = 0;
        stAdapterType = null;
        dwAdapterType = 0;
        stEncryption = null;
        dwEncryption = 0;
        stAuthentication = null;
        dwAuthentication = 0;
        stNetworkType = null;
        dwNetworkType = 0;
        stIPAddress1 = null;
        dwIPAddress1 = 0;
        stIPAddress2 = null;
        dwIPAddress2 = 0;
        stSubnetMask = null;
        dwSubnetMask = 0;
        stGateway = null;
        dwGateway = 0;
        stDNS = null;
        dwDNS = 0;
        stWINS = null;
        dwWINS = 0;
        stAdvanced = null;
        dwAdvanced = 0;
        stReserved1 = null;
        dwReserved1 = 0;
        stReserved2 = null;
        dwReserved2 = 0;
    }

    /// <summary>
    /// Applies the same rule to all eighteen pairs. dwTitle 0 with stTitle null gives one NUL,
    /// while stTitle of length 5 with dwTitle 5 is kept because it is not shorter than its size.
    /// </summary>
    public void InitAllocData(int type)
    {
        if ((stDeviceID == null) || (stDeviceID.Length < dwDeviceID))
        {
            stDeviceID = new string('\0', dwDeviceID + 1);
        }
        if ((stTitle == null) || (stTitle.Length < dwTitle))
        {
            stTitle = new string('\0', dwTitle + 1);
        }
        if ((stDesc == null) || (stDesc.Length < dwDesc))
        {
            stDesc = new string('\0', dwDesc + 1);
        }
        if ((stDevStatus == null) || (stDevStatus.Length < dwDevStatus))
        {
            stDevStatus = new string('\0', dwDevStatus + 1);
        }
        if ((stMacAddress == null) || (stMacAddress.Length < dwMacAddress))
        {
            stMacAddress = new string('\0', dwMacAddress + 1);
        }
        if ((stAdapterType == null) || (stAdapterType.Length < dwAdapterType))
        {
            stAdapterType = new string('\0', dwAdapterType + 1);
        }
        if ((stEncryption == null) || (stEncryption.Length < dwEncryption))
        {
            stEncryption = new string('\0', dwEncryption + 1);
        }
        if ((stAuthentication == null) || (stAuthentication.Length < dwAuthentication))
        {
            stAuthentication = new string('\0', dwAuthentication + 1);
        }
        if ((stNetworkType == null) || (stNetworkType.Length < dwNetworkType))
        {
            stNetworkType = new string('\0', dwNetworkType + 1);
        }
        if ((stIPAddress1 == null) || (stIPAddress1.Length < dwIPAddress1))
        {
            stIPAddress1 = new string('\0', dwIPAddress1 + 1);
        }
        if ((stIPAddress2 == null) || (stIPAddress2.Length < dwIPAddress2))
        {
            stIPAddress2 = new string('\0', dwIPAddress2 + 1);
        }
        if ((stSubnetMask == null) || (stSubnetMask.Length < dwSubnetMask))
        {
            stSubnetMask = new string('\0', dwSubnetMask + 1);
        }
        if ((stGateway == null) || (stGateway.Length < dwGateway))
        {
            stGateway = new string('\0', dwGateway + 1);
        }
        if ((stDNS == null) || (stDNS.Length < dwDNS))
        {
            stDNS = new string('\0', dwDNS + 1);
        }
        if ((stWINS == null) || (stWINS.Length < dwWINS))
        {
            stWINS = new string('\0', dwWINS + 1);
        }
        if ((stAdvanced == null) || (stAdvanced.Length < dwAdvanced))
        {
            stAdvanced = new string('\0', dwAdvanced + 1);
        }
        if ((stReserved1 == null) || (stReserved1.Length < dwReserved1))
        {
            stReserved1 = new string('\0', dwReserved1 + 1);
        }
        if ((stReserved2 == null) || (stReserved2.Length < dwReserved2))
        {
            stReserved2 = new string('\0', dwReserved2 + 1);
        }
    }
}

/// <summary>
/// Seven string/size pairs, where link speed is text, unlike the int dwLinkSpeed in
/// CFWRP_DR_AdapterList; field order is the marshaled layout.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_DR_LineInfo
{
    public string stDeviceID;    //Device instance ID
    public int dwDeviceID;       //Device instance ID Allocated size

    public string stTitle;       //Device title
    public int dwTitle;          //Device title Allocated size

    public string stStatus;      //Device status
    public int dwStatus;         //Device status Allocated size

    public string stAdapterType; //Adapter type
    public int dwAdapterType;    //Adapter type Allocated size

    public string stLinkSpeed;   //Link speed
    public int dwLinkSpeed;      //Link speed Allocated size

    public string stReserved1;   //Reserved buffer 1
    public int dwReserved1;      //Reserved buffer 1 Allocated size

    public string stReserved2;   //Reserved buffer 2
    public int dwReserved2;      //Reserved buffer 2 Allocated size

    /// <summary>
    /// Starts every pair at null and 0, matching the other adapter classes.
    /// </summary>
    public CFWRP_DR_LineInfo()
    {
        stDeviceID = null;
        dwDeviceID = 0;
        stTitle = null;
        dwTitle = 0;
        stStatus = null;
        dwStatus = 0;
        stAdapterType = null;
        dwAdapterType = 0;
        stLinkSpeed = null;
        dwLinkSpeed = 0;
        stReserved1 = null;
        dwReserved1 = 0;
        stReserved2 = null;
        dwReserved2 = 0;
    }

    /// <summary>
    /// Same rule as the other InitAllocData methods: null or short strings become size + 1 NUL
    /// characters, and long enough strings are kept unchanged.
    /// </summary>
    public void InitAllocData(int type)
    {
        if ((stDeviceID == null) || (stDeviceID.Length < dwDeviceID))
        {
            stDeviceID = new string('\0', dwDeviceID + 1);
        }
        if ((stTitle == null) || (stTitle.Length < dwTitle))
        {
            stTitle = new string('\0', dwTitle + 1);
        }
        if ((stStatus == null) || (stStatus.Length < dwStatus))
        {
            stStatus = new string('\0', dwStatus + 1);
        }
        if ((stAdapterType == null) || (stAdapterType.Length < dwAdapterType))
        {
            stAdapterType = new string('\0', dwAdapterType + 1);
        }
        if ((stLinkSpeed == null) || (stLinkSpeed.Length < dwLinkSpeed))
        {
            stLinkSpeed = new string('\0', dwLinkSpeed + 1);
        }
        if ((stReserved1 == null) || (stReserved1.Length < dwReserved1))
        {
            stReserved1 = new string('\0', dwReserved1 + 1);
        }
        if ((stReserved2 == null) || (stReserved2.Length < dwReserved2))
        {
            stReserved2 = new string('\0', dwReserved2 + 1);
        }
    }

}
