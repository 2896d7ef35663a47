/*
 * Diagnoses every network interface when the window loads and shows the result for one adapter at
 * a time. The constructor attaches the window's handlers and localizes its controls. On load,
 * ndsDiagnosePC reads each device's type from the native profile through ndsGetDeviceTypes and
 * fills one STATUS_INFO per interface from NetworkInterface, the WiFi registry check, Tcpip and
 * Diagnose, then sorts the array. The list box is filled from that sorted array, so list index and
 * array index match, and the selection, troubleshoot and log handlers rely on this. Caught errors
 * go to ndsDBGError, whose body is empty, so a failed step leaves default values and the window
 * carries on.
 */
using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using cfDiagEngine;
namespace cfmain
{
    /// <summary>
    /// The diagnosis window: on load it diagnoses every network interface into a DIAG_PC, lists
    /// the adapters, and shows for the selected one its status and either "no problem" or the
    /// texts of its cause.
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// Same calls, in the same order, as AerialStar.getDeviceInfoMyPC: each read is a pair,
        /// the first call sizing the data and the Mem call copying it after InitPF allocates.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetCurrentProfile")]
        private extern static int
            CFWRP_NDS_GetCurrentProfile([In, Out] CFWRP_NDS_PF ndsPF);

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetMemCurrentProfile")]
        private extern static int
            CFWRP_NDS_GetMemCurrentProfile([In, Out] CFWRP_NDS_PF ndsPF);

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetCurrentProfileDevice")]
        private extern static int
            CFWRP_NDS_GetCurrentProfileDevice(
            [In] int index,
            [In, Out] CFWRP_NDS_PF_DEV ndsPF_DEV);

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetMemCurrentProfileDevice")]
        private extern static int
            CFWRP_NDS_GetMemCurrentProfileDevice(
            [In] int index,
            [In, Out] CFWRP_NDS_PF_DEV ndsPF_DEV);

        /// <summary>
        /// Called only after every profile read in ndsGetDeviceTypes has succeeded.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetCurrentProfileMemClear")]
        private extern static int
            CFWRP_NDS_GetCurrentProfileMemClear();

        /// <summary>
        /// Set once the window has rendered; the radar polls it before closing itself.
        /// </summary>
        public bool IsTransformedAD;
        /// <summary>
        /// The diagnosis of this PC, built on load; its adapters are in the list's order.
        /// </summary>
        private DIAG_PC dp = new DIAG_PC();

        public Window1()
        {
            // Must come before ndsInitNLS, because it creates the buttons that ndsInitNLS writes
            // text into.
            InitializeComponent();
            Loaded += new RoutedEventHandler(Window1_Loaded);
            ContentRendered += new EventHandler(Window1_ContentRendered);
            KeyDown += new KeyEventHandler(Window1_KeyDown);
            Closing += new System.ComponentModel.CancelEventHandler(Window1_Closing);
            ndsInitNLS();
        }
        /// <summary>
        /// OpenCommand is reset to 0 in the current user's hive, as the radar and the profile
        /// window do, so no radar opened later acts on a stale command.
        /// </summary>
        private void Window1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                string stRegKey = "SOFTWARE\\SOLVIMEX\\ConfigFree";
                // CreateSubKey opens the key or creates it when absent, so the reset also works on
                // a first run; e.Cancel is never set, so the window closes even if this fails.
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(stRegKey))
                {
                    rk.SetValue("OpenCommand", 0);
                }
            }
            catch (Exception err)
            {
                ndsDBGError(1, 0, "Window1_Closing", err.Message);
            }
        }
        private void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            // The whole diagnosis runs synchronously on the UI thread, so the wait cursor covers
            // the time the window cannot respond.
            this.Cursor = Cursors.Wait;
            ndsDiagnosePC();
            // Items are added after the sort, so list item i always describes
            // dp.siNetworkDevice[i].
            foreach (STATUS_INFO si in dp.siNetworkDevice)
            {
                ListBoxAdapter.Items.Add(si.stDriverDescription);
            }
            if (ListBoxAdapter.Items.Count > 0)
            {
                // Setting the index raises SelectionChanged, which fills the texts for the first
                // adapter; with no adapters the fields stay empty.
                ListBoxAdapter.SelectedIndex = 0;
            }
            this.Cursor = Cursors.Arrow;
        }
        private void Window1_ContentRendered(object sender, EventArgs e)
        {
            IsTransformedAD = true;
        }
        /// <summary>
        /// One STATUS_INFO per network interface, completed from the registry and the TCP/IP
        /// details, diagnosed, and sorted by STATUS_INFO.CompareTo; then the switch and Fn+F8 state.
        /// </summary>
        private void ndsDiagnosePC()
        {
            Hashtable deviceTypes = ndsGetDeviceTypes();
            // The array gets one slot per reported interface, and the loop assigns every slot.
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            dp.siNetworkDevice = new STATUS_INFO[nics.Length];
            // One Diagnose and one WiFi object serve the whole loop and are disposed after the
            // last adapter.
            using (Diagnose diag = new Diagnose())
            using (cfWiFi.WiFi wifi = new cfWiFi.WiFi())
            {
                for (int i = 0; i < nics.Length; i++)
                {
                    STATUS_INFO si = new STATUS_INFO();
                    si.NIC = nics[i];
                    si.stName = nics[i].Name;
                    si.stDriverDescription = nics[i].Description;
                    si.stNetCfgInstanceId = nics[i].Id;
                    si.stOperationalStatus = nics[i].OperationalStatus.ToString();
                    // IsEnabled is true for every state except NotPresent, so an adapter that is
                    // Down counts as enabled but not up.
                    si.IsUp = (nics[i].OperationalStatus == OperationalStatus.Up);
                    si.IsEnabled = (nics[i].OperationalStatus != OperationalStatus.NotPresent);
                    si.IsWiFi = wifi.IsWiFi(nics[i].Id);
                    // Adapters the current profile does not hold keep type 0 (Ethernet).
                    object dwType = deviceTypes[nics[i].Id.ToUpperInvariant()];
                    if (dwType != null)
                    {
                        si.dwType = (int)dwType;
                    }
                    // The returned STATUS_INFO replaces si, and all later fields are written to
                    // it.
                    si = si.GetDeviceInstance(si);
                    // A fresh Tcpip per adapter, disposed once its four values have been copied
                    // into si.
                    using (cfTcpip.Tcpip tcpip = new cfTcpip.Tcpip())
                    {
                        tcpip.GetNicInfo(nics[i].Id);
                        si.stInfo = tcpip.stInfo;
                        si.stLine1 = tcpip.stLine1;
                        si.stMac = tcpip.stMac;
                        si.IsConnected = tcpip.IsIpConnected;
                    }
                    try
                    {
                        // Diag runs last because it reads the fields filled above.
                        si.dwErrorCode = diag.Diag(si);
                    }
                    catch (Exception err)
                    {
                        // Reported like Diag's own unexpected errors.
                        ndsDBGError(1, 99, "Diagnose.Diag", err.Message);
                        si.dwErrorCode = 99;
                    }
                    dp.siNetworkDevice[i] = si;
                }
            }
            // Uses STATUS_INFO's own comparison, so the final order differs from the order in
            // nics.
            Array.Sort(dp.siNetworkDevice);
            try
            {
                // If this fails, dwSwitchStatus and dwFnF8Status keep their defaults while the
                // adapter results already stored are kept.
                using (cfKillSW.KillSW ks = new cfKillSW.KillSW())
                {
                    dp.dwSwitchStatus = ks.GetWirelessSWStatus();
                    dp.dwFnF8Status = ks.GetFnF8Status();
                }
            }
            catch (Exception err)
            {
                ndsDBGError(1, -1, "KillSW", err.Message);
            }
        }
        /// <summary>
        /// The dwType of each device of the current profile, keyed by its device id in upper case.
        /// </summary>
        private Hashtable ndsGetDeviceTypes()
        {
            Hashtable deviceTypes = new Hashtable();
            try
            {
                CFWRP_NDS_PF pInfo = new CFWRP_NDS_PF();
                // Each later call runs only while rc is still 0, so the first nonzero code stops
                // the chain and is the one reported.
                int rc = CFWRP_NDS_GetCurrentProfile(pInfo);
                if (rc == 0)
                {
                    pInfo.InitPF(0);
                    rc = CFWRP_NDS_GetMemCurrentProfile(pInfo);
                }
                // A failure on device i ends the loop there and keeps the types found so far: with
                // three devices and device 1 failing, only device 0 is in the table.
                for (int i = 0; rc == 0 && i < pInfo.DEV_dwDeviceSize; i++)
                {
                    CFWRP_NDS_PF_DEV info = new CFWRP_NDS_PF_DEV();
                    rc = CFWRP_NDS_GetCurrentProfileDevice(i, info);
                    if (rc == 0)
                    {
                        info.InitPF_DEV(0);
                        rc = CFWRP_NDS_GetMemCurrentProfileDevice(i, info);
                    }
                    // A null device id is skipped because ToUpperInvariant cannot be called on it.
                    if (rc == 0 && info.stDevID != null)
                    {
                        // The indexer is used rather than Add, so a repeated device id keeps the
                        // later type instead of throwing.
                        deviceTypes[info.stDevID.ToUpperInvariant()] = info.dwType;
                    }
                }
                // rc is nonzero here only when some read failed, so the clear call and the error
                // report never both run.
                if (rc == 0)
                {
                    CFWRP_NDS_GetCurrentProfileMemClear();
                }
                else
                {
                    ndsDBGError(1, rc, "ndsGetDeviceTypes", "CFWRP_NDS_GetCurrentProfile");
                }
            }
            catch (Exception err)
            {
                ndsDBGError(1, -1, "ndsGetDeviceTypes", err.Message);
            }
            // Returned even after an exception, possibly partial or empty; lookups that miss
            // return null and the adapter keeps its default type.
            return deviceTypes;
        }
        private void ListBoxAdapter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when the selection is cleared, which would otherwise index
            // outside the array.
            if (ListBoxAdapter.SelectedIndex < 0)
            {
                return;
            }
            STATUS_INFO si = dp.siNetworkDevice[ListBoxAdapter.SelectedIndex];
            TextLine1.Text = si.stLine1;
            TextInfo.Text = si.stInfo;
            // An adapter whose Diag threw carries code 99 and is shown through Problem like any
            // other code.
            if (si.dwErrorCode == (int)Diagnose.Kind.NONE)
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    TextTitle.Text = ms.LoadString("IDS_DOCTOR_NOPROBLEM");
                }
                // Clears texts left by a previously selected adapter that had a problem.
                TextDescription.Text = null;
                TextKeyword.Text = null;
                TextErrorCode.Text = null;
            }
            else
            {
                // The four strings are copied out before the Problem object is disposed.
                using (Problem pr = new Problem(si.dwErrorCode))
                {
                    TextTitle.Text = pr.stTitle;
                    TextDescription.Text = pr.stDescription;
                    TextKeyword.Text = pr.stKeyword;
                    TextErrorCode.Text = pr.stErrorCode;
                }
            }
        }
        /// <summary>
        /// With no adapter selected the general network troubleshooter opens.
        /// </summary>
        private void ButtonTroubleShoot_Click(object sender, RoutedEventArgs e)
        {
            string stDeviceInstanceID = null;
            if (ListBoxAdapter.SelectedIndex >= 0)
            {
                // A selected adapter whose stDeviceInstanceID is null or blank also gets the
                // general package, because TroubleShoot checks for both.
                stDeviceInstanceID = dp.siNetworkDevice[ListBoxAdapter.SelectedIndex].stDeviceInstanceID;
            }
            try
            {
                // A native library or entry point that cannot be loaded surfaces as an exception
                // here and is passed on to ndsDBGError.
                new cfTroubleShooter.TroubleShooter().TroubleShoot(stDeviceInstanceID);
            }
            catch (Exception err)
            {
                ndsDBGError(1, -1, "ButtonTroubleShoot_Click", err.Message);
            }
        }
        private void ButtonLog_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            try
            {
                // Logs dp as built on load: sorted adapters plus the switch and Fn+F8 values.
                new cfLog.Log().TextLog(dp);
            }
            catch (Exception err)
            {
                ndsDBGError(1, -1, "ButtonLog_Click", err.Message);
            }
            // Reached even when logging fails, because the catch does not rethrow.
            this.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// The radar opens in its return-from-diagnosis form and closes this window once loaded.
        /// </summary>
        private void ButtonRadar_Click(object sender, RoutedEventArgs e)
        {
            Window2 w2 = new Window2();
            w2.IsReformed = true;
            // The reference lets the radar see IsTransformedAD and close this window.
            w2.w1 = this;
            w2.Show();
        }
        /// <summary>
        /// The profile window's Doctor button then only closes it, returning here.
        /// </summary>
        private void ButtonProfile_Click(object sender, RoutedEventArgs e)
        {
            Window3 w3 = new Window3();
            w3.IsFromDoctor = true;
            // Show is non-modal, so this window stays open underneath.
            w3.Show();
        }
        private void HelpProc(Object sender, RoutedEventArgs e)
        {
            cfMuiString.Help cfh = new cfMuiString.Help();
            // Each click opens a new Help window; none is reused.
            cfh.Show();
        }
        private void Window1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                cfMuiString.Help cfh = new cfMuiString.Help();
                cfh.Show();
            }
        }
        private void CloseWindow(Object sender, RoutedEventArgs e)
        {
            // Close raises Closing, so the OpenCommand reset also runs for this button.
            Close();
        }
        private void ndsDBGError(int i, int err, string function, string error)
        {
        }
        /// <summary>
        /// Localizes every control by key, as Window3 does.
        /// </summary>
        private void ndsInitNLS()
        {
            Hashtable NLSList = new Hashtable();
            NLSList.Add("IDS_TIPS_DIAGNOSE", ButtonTroubleShoot);
            NLSList.Add("IDS_LOG_DIAG", ButtonLog);
            NLSList.Add("IDS_BACK", ButtonRadar);
            NLSList.Add("IDS_CFMAIN_PAGE_PROFILE_TITLE", ButtonProfile);
            NLSList.Add("IDS_TIPS_HELP", ButtonHelp);
            NLSList.Add("IDS_CLOSE", ButtonClose);
            NLSList.Add("IDS_TRAY_DOCTOR", this);
            using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
            {
                foreach (DictionaryEntry DE in NLSList)
                {
                    // Matches the exact runtime type name, so a control whose type is neither
                    // string keeps its XAML text.
                    switch (DE.Value.GetType().ToString())
                    {
                        case "System.Windows.Controls.Button":
                            Button bf = (Button)DE.Value;
                            bf.Content = ms.LoadString((string)DE.Key);
                            break;
                        case "cfmain.Window1":
                            Title = ms.LoadString((string)DE.Key);
                            break;
                    }
                }
                // The table is local, so clearing it only drops its references to the controls
                // early.
                NLSList.Clear();
            }
        }
    }
}
