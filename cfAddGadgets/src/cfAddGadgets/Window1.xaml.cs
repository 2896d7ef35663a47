/*
 * A small WPF window that adds gadgets to one or both of two installed sidebar programs. On load
 * it exits for Guest users, or when another instance already holds the global named mutex. It then
 * loads localized captions through the native string loader and disables the check box of each
 * sidebar whose executable is missing under Program Files. The two check boxes drive ButtonAdd's
 * enabled state. A click on Add reads the install folder from the registry and launches helper
 * programs for each box that is both enabled and checked.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;

namespace cfAddGadgets
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>

    public partial class Window1 : Window
    {

        /// <summary>
        /// The result is an HINSTANCE-style value that the code reads as a number, where results
        /// below 32 mean the launch failed.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern IntPtr ShellExecute(IntPtr hWnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);


        /// <summary>
        /// The caller sets stID before the call and reads the localized text from stBuff after it.
        /// ndsInitNLS checks the bool result, while Window1_Loaded ignores it.
        /// </summary>
        [DllImport("NDSMUI.dll")]
        private static extern bool CFWRP_NdsLoadString([In, Out] CFWRP_NLS pndsNLS);

        /// <summary>
        /// The field is static so the mutex stays referenced for the life of the process. The
        /// instance that acquires it holds ownership until exit, which is what makes a second
        /// instance exit.
        /// </summary>
        private static Mutex _mutex;
        /// <summary>
        /// Each sidebar path below starts with a backslash and is appended to this folder to test
        /// for that sidebar's executable.
        /// </summary>
        private string stPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
        private string stWinSidebar = "\\Windows Sidebar\\sidebar.exe";
        private string stGglSidebar = "\\Google\\Google Desktop Search\\GoogleDesktop.exe";

        public Window1()
        {
            this.InitializeComponent();
            // The handlers are attached after InitializeComponent, so IsChecked values set in XAML
            // raise no CheckBox_Checked, and ButtonAdd keeps its XAML state until a box changes.
            this.Loaded += new RoutedEventHandler(Window1_Loaded);
            CheckBox1.Checked += new RoutedEventHandler(CheckBox_Checked);
            CheckBox1.Unchecked += new RoutedEventHandler(CheckBox_Checked);
            CheckBox2.Checked += new RoutedEventHandler(CheckBox_Checked);
            CheckBox2.Unchecked += new RoutedEventHandler(CheckBox_Checked);

        }

        /// <summary>
        /// Both events of both boxes share this handler. It recomputes the button state from both
        /// boxes rather than from the sender. IsChecked is a nullable bool, so an indeterminate box
        /// counts as unchecked.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckBox1.IsChecked == true || CheckBox2.IsChecked == true)
            {
                ButtonAdd.IsEnabled = true;
            }
            else
            {
                ButtonAdd.IsEnabled = false;
            }
        }

        private void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            // This must run before Thread.CurrentPrincipal is read, so that the cast below gets
            // the Windows identity of the process.
            AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
            WindowsPrincipal wp = (WindowsPrincipal)Thread.CurrentPrincipal;
            // Only membership in the Guest role stops the program; other users go on.
            if (wp.IsInRole(WindowsBuiltInRole.Guest))
            {
                CFWRP_NLS nls = new CFWRP_NLS();
                nls.stID = "IDS_WARNING_ADMIN";
                CFWRP_NdsLoadString(nls);
                MessageBox.Show(nls.stBuff);
                ndsDBGError(1, -1, "WindowRoot_Loaded", "Guest user runs ConfigFree.");
                Environment.Exit(0);
                return;
            }

            try
            {
                // The Global\ prefix makes the name visible across all sessions, so one instance
                // can run per machine. If creating or opening the mutex throws, a localized
                // warning is shown and the process exits.
                _mutex = new Mutex(false, "Global\\" + "cfAddGadgets");
            }
            catch (Exception ex)
            {
                CFWRP_NLS nls = new CFWRP_NLS();
                nls.stID = "IDS_WARNING_FUS";
                CFWRP_NdsLoadString(nls);
                MessageBox.Show(nls.stBuff);
                ndsDBGError(1, -1, "WindowRoot_Loaded", ex.Message);
                Environment.Exit(0);
                return;
            }

            // A zero timeout tests without waiting. When another process owns the mutex, this one
            // exits without any message.
            if (!_mutex.WaitOne(0, false))
            {
                Environment.Exit(0);
                return;
            }

            // Captions are loaded only after the single-instance check has passed.
            ndsInitNLS(); 

            // A box whose executable is missing is cleared and disabled. ButtonAdd_Click skips
            // disabled boxes even when they are checked.
            if (!File.Exists(stPath + stWinSidebar))
            {
                CheckBox1.IsChecked = false;
                CheckBox1.IsEnabled = false;
                
            }
            if (!File.Exists(stPath + stGglSidebar))
            {
                CheckBox2.IsChecked = false;
                CheckBox2.IsEnabled = false;
                
            }

        }


        void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            

            // InstPath is joined directly to file names, so it must end with a backslash. For
            // example, "C:\Tools\" gives "C:\Tools\addgadget.exe".
            string stBaseKey = @"SOFTWARE\SOLVIMEX\ConfigFree\";
            string stcfg_path = null;
            long stResult;
            // OpenSubKey returns null when the key is absent. GetValue then throws, as does
            // ToString on a missing value, and the catch ends the click with nothing launched. The
            // finally block closes the key whenever it was opened.
            RegistryKey rKey = Registry.LocalMachine.OpenSubKey(stBaseKey);
            try
            {
                stcfg_path = rKey.GetValue("InstPath").ToString();
            }
            catch
            {
                ndsDBGError(0, 0, "rKey.GetValue catchs exception", "cfAddGadgets.exe");
                return;
            }
            finally
            {
                if (rKey != null)
                {
                    rKey.Close();
                }
            }

            if (CheckBox1.IsEnabled == true)
            {
                if (CheckBox1.IsChecked == true)
                {
                    try
                    {
                        // Every process named sidebar is ended before addgadget runs. Any failure
                        // to list or end them is ignored, and the launch still goes ahead.
                        System.Diagnostics.Process[] process = System.Diagnostics.Process.GetProcessesByName("sidebar");
                        foreach (System.Diagnostics.Process p in process)
                        {
                            p.Kill();
                        }
                    }
                    catch
                    {
                    }
                    // This passes -add with the quoted ini path from the install folder, which is
                    // also the working directory. nShowCmd 0 hides the window, and ShellExecute
                    // returns without waiting for the program to finish.
                    stResult = ShellExecute(IntPtr.Zero, "open", stcfg_path + "addgadget.exe", " -add \"" + stcfg_path + "SrcSetting.ini\"", stcfg_path, 0).ToInt64();
                    // Results below 32 go to ndsDBGError, and RunSidebar.exe is started either
                    // way.
                    if (stResult < 32)
                    {
                        ndsDBGError(0, 0, "ShellExecute failed (" + stResult + ")", "cfAddGadgets.exe");
                    }
                    try
                    {
                        // Errors starting this program are shown to the user in a message box.
                        System.Diagnostics.Process.Start(stcfg_path + "RunSidebar.exe", "/win");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }

            if (CheckBox2.IsEnabled == true)
            {
                if (CheckBox2.IsChecked == true)
                {
                    // The .gg file is opened with whatever program the shell associates with that
                    // extension.
                    stResult = ShellExecute(IntPtr.Zero, "open", stcfg_path + "ConfigFree.gg", "", stcfg_path, 0).ToInt64();
                    if (stResult < 32)
                    {
                        ndsDBGError(0, 0, "ShellExecute failed (" + stResult + ")", "cfAddGadgets.exe");
                    }
                }
            }

        }

        private void ndsInitNLS()
        {
            // The table maps each string ID to the element whose caption it supplies; the window's
            // entry sets its title.
            Hashtable hash = new Hashtable();
            hash.Add("IDS_CFMAIN_BUTTON_CLOSE", ButtonClose);
            hash.Add("IDS_TRAY_ADDPF", ButtonAdd);
            hash.Add("IDS_ADD_WIN_GADGET", CheckBox1);
            hash.Add("IDS_ADD_GGL_GADGET", CheckBox2);
            hash.Add("IDS_ADD_GADGETS", this);
            

            
            // Hashtable order is unspecified, but each entry is handled on its own, so the order
            // has no effect.
            foreach (DictionaryEntry de in hash)
            {
                CFWRP_NLS nls = new CFWRP_NLS();
                nls.stID = de.Key.ToString();
                // A fresh CFWRP_NLS is used for each ID. When loading fails, the element keeps its
                // XAML caption.
                if (CFWRP_NdsLoadString(nls) == true)
                {
                    // Dispatch uses the full name of the runtime type, so a subclass of one of
                    // these controls falls to the default branch.
                    switch (de.Value.GetType().ToString())
                    {
                        case "System.Windows.Controls.Label":
                            Label lb = (Label)de.Value;
                            lb.Content = nls.stBuff;
                            break;
                        case "System.Windows.Controls.Button":
                            Button bt = (Button)de.Value;
                            bt.Content = nls.stBuff;
                            break;
                        case "System.Windows.Controls.CheckBox":
                            CheckBox cb = (CheckBox)de.Value;
                            cb.Content = nls.stBuff;
                            break;
                        case "cfAddGadgets.Window1":
                            this.Title = nls.stBuff;
                            break;
                        default:
                            ndsDBGError(1, 0, "ndsInitNLS", "Non-supported object. " + de.Value.ToString());
                            break;
                    }

                }
                else
                {
                    ndsDBGError(1, 0, "ndsInitNLS", "CFWRP_NdsLoadString was failed.");
                }
            }

        }
        
        /// <summary>
        /// The method returns at once without using its arguments, so calls to it have no visible
        /// effect.
        /// </summary>
        private void ndsDBGError(int i, int err, string function, string error)
        {
            return;
        }
    }
}
