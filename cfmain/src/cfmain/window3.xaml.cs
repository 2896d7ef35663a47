/*
 * Manages stored network profiles in a WPF window. It lists profile names from a native wrapper
 * DLL and shows the devices and settings of the chosen profile, or of the live settings. It also
 * adds, deletes, edits, switches, imports and exports profiles. The static cfEvent object links
 * the parts: SettingChange rebuilds the list, Paint restarts a 500 ms timer that recomputes button
 * states, and a switch ends when window message 9024 reaches the static WndProc. Other timers
 * delay property loads, switching and dialog focus by 1 s, and refresh the marking of the selected
 * profile every 5 s. Each profile read clears the buffer, reads, calls InitPF and reads from
 * memory, in that order.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Collections;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
namespace cfmain
{
    /// <summary>
    /// Window3.xaml の相互作用ロジック
    /// </summary>
    public partial class Window3 : Window
    {
        /// <summary>
        /// Profile names are read one index at a time through this call. ndsShowProfiles first
        /// passes index 0 to learn the total from dwNumber, then passes each index from 0 up to
        /// that total to collect stPFname.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetEnumPFnameEx")]
        private extern static int
            CFWRP_NDS_GetEnumPFnameEx([In, Out] CFWRP_NDS_PF_NAME pndsPF_NAME);

        /// <summary>
        /// Reads a named profile into the structure. In this file every call is preceded by
        /// CFWRP_NDS_GetProfileMemClear and followed by InitPF(1) and CFWRP_NDS_GetMemProfile on
        /// the same object, and the controls are filled from the fields after that second read.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetProfile")]
        private extern static int
            CFWRP_NDS_GetProfile([In, Out] CFWRP_NDS_PF ndsPF);

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetMemProfile")]
        private extern static int
            CFWRP_NDS_GetMemProfile([In, Out] CFWRP_NDS_PF ndsPF);

        /// <summary>
        /// Called first in every profile-reading sequence in this file; a nonzero result ends the
        /// sequence before the profile itself is read.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetProfileMemClear")]
        private extern static int
            CFWRP_NDS_GetProfileMemClear();

        /// <summary>
        /// Fills stPFname with the name the native side reports as the selected profile.
        /// ndsShowSelectedProfile marks the matching list item, and ndsApplyOK uses it to decide
        /// whether an edited profile is switched to again.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetSelectedProfileSZ")]
        private extern static int
            CFWRP_NDS_GetSelectedProfileSZ([In, Out] CFWRP_NDS_PF_SELECTED pndsPF_SELECTED);

        /// <summary>
        /// Current-profile counterparts of the named reads, taking no name. ndsShowPropaties uses
        /// them when given a null or blank name, to show the live settings rather than a stored
        /// profile; InitPF(0) goes between the two calls.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetCurrentProfile")]
        private extern static int
            CFWRP_NDS_GetCurrentProfile([In, Out] CFWRP_NDS_PF ndsPF);

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetMemCurrentProfile")]
        private extern static int
            CFWRP_NDS_GetMemCurrentProfile([In, Out] CFWRP_NDS_PF ndsPF);

        /// <summary>
        /// Removes a stored profile by name. ndsDeleteOKThread calls ExpImpAPI_BackUp right before
        /// it and treats a nonzero result as failure.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_DeleteProfile")]
        private extern static int
            CFWRP_NDS_DeleteProfile([In] string stPFname);

        /// <summary>
        /// Starts switching to the named profile; the second argument is this window's handle as a
        /// decimal string (stWndHandle). The end of a switch is handled separately: WndProc raises
        /// ProfileChangeFinish on message 9024, and that handler hides the switch dialog.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_SwitchProfile")]
        private extern static int
            CFWRP_NDS_SwitchProfile([In] string stPFname, [In] string stWndHandle);

        /// <summary>
        /// Reads one device of a named profile, with indices from 0 to the profile's
        /// DEV_dwDeviceSize minus 1. As with the profile reads, ndsShowPropaties follows it with
        /// InitPF_DEV(1) and the Mem variant on the same object.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetProfileDevice")]
        private extern static int
            CFWRP_NDS_GetProfileDevice(
            [In] string stPFname,
            [In] int index,
            [In, Out] CFWRP_NDS_PF_DEV ndsPF_DEV);

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetMemProfileDevice")]
        private extern static int
            CFWRP_NDS_GetMemProfileDevice(
            [In] string stPFname,
            [In] int index,
            [In, Out] CFWRP_NDS_PF_DEV ndsPF_DEV);

        /// <summary>
        /// Device reads for the live settings, with InitPF_DEV(0) called between them. A failure of
        /// either is passed to ndsDBGError, and the loop still classifies the structure.
        /// </summary>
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

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_GetCurrentProfileMemClear")]
        private extern static int
            CFWRP_NDS_GetCurrentProfileMemClear();

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_AddProfileMemMake")]
        private extern static int
            CFWRP_NDS_AddProfileMemMake(
            [In] string stPFname,
            [In] CFWRP_NDS_PF ndsPF);

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_AddProfileDeviceMemMake")]
        private extern static int
            CFWRP_NDS_AddProfileDeviceMemMake(
            [In] string stPFname,
            [In] int index,
            [In, Out] CFWRP_NDS_PF_DEV pndsPF_DEV);

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_AddProfile")]
        private extern static int
            CFWRP_NDS_AddProfile(
            [In] string stPFname,
            [In] CFWRP_NDS_PF ndsPF);

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_AddProfileMemClear")]
        private extern static int
            CFWRP_NDS_AddProfileMemClear();

        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_ModifyProfile")]
        private extern static int
            CFWRP_NDS_ModifyProfile(
            [In] string stPFname,
            [In] CFWRP_NDS_PF ndsPF);

        /// <summary>
        /// Writes the dial-up, VPN and PPPoE entry counts into three caller-allocated 32-bit
        /// blocks. ndsGetConnEntry allocates and frees those blocks.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_GetConnEntryNumber")]
        private extern static int
            CFWRP_GetConnEntryNumber(
            [In, Out] IntPtr DialupNumber,
            [In, Out] IntPtr VpnNumber,
            [In, Out] IntPtr PppoeNumber);

        /// <summary>
        /// Copies the name of entry Index of type ConnType into a caller buffer of EntryNameSize
        /// bytes. ndsGetConnEntry passes type 0 and a fresh 1024-byte buffer each time, then reads
        /// the buffer as an ANSI string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_GetConnEntryAt")]
        private extern static int
            CFWRP_GetConnEntryAt(
            [In] int Index,
            [In] int ConnType,
            [Out] IntPtr stConnectionEntryName,
            [In] int EntryNameSize);

        /// <summary>
        /// Creates a profile with the given name. ndsAddOKThread calls it and then reads the new
        /// profile back to write its autoswitch flags.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CFWRP_CS.dll", EntryPoint = "CFWRP_NDS_AddProfile2")]
        private extern static int
            CFWRP_NDS_AddProfile2([In] string stPFname);

        /// <summary>
        /// Export, import and backup take no arguments. The click handlers treat a nonzero export
        /// or import result as an error; backup runs before each delete and its result is not
        /// checked.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ExpImp.dll", EntryPoint = "ExpImpAPI_Export")]
        private extern static int ExpImpAPI_Export();

        [System.Runtime.InteropServices.DllImport("ExpImp.dll", EntryPoint = "ExpImpAPI_Import")]
        private extern static int ExpImpAPI_Import();

        [System.Runtime.InteropServices.DllImport("ExpImp.dll", EntryPoint = "ExpImpAPI_BackUp")]
        private extern static int ExpImpAPI_BackUp();

        /// <summary>
        /// Shared event hub for the window. It is static so that the static WndProc can raise
        /// events on it. ContentRendered replaces this first instance with the one its handlers are
        /// attached to, and Window3_Closing sets it to null.
        /// </summary>
        private static cfEvents.cfEvent cf = new cfEvents.cfEvent();
        /// <summary>
        /// Window handle as a decimal string. ContentRendered sets it once the HwndSource exists,
        /// and every profile switch passes it to the native call.
        /// </summary>
        private static volatile string stWndHandle;
        // TicTimer Header
        private static System.Windows.Threading.DispatcherTimer dt_pool1;
        /// <summary>
        /// Repeating 5 s timer, started in ContentRendered, that calls ndsShowSelectedProfile so
        /// the bold marking and reselection are refreshed without user action.
        /// </summary>
        private static System.Windows.Threading.DispatcherTimer dt_pool2;
        /// <summary>
        /// One-shot 1 s delay between a selection change and loading that profile's properties.
        /// Each selection change restarts it, so quick arrow-key moves load only the last item.
        /// </summary>
        private static System.Windows.Threading.DispatcherTimer dt_pool3;
        /// <summary>
        /// One-shot 1 s delay before ProfileChangeStart is raised. A double-click, the switch
        /// button, or an apply to the selected profile starts it.
        /// </summary>
        private static System.Windows.Threading.DispatcherTimer dt_pool4;
        /// <summary>
        /// One-shot 1 s delay after Apply is clicked. When it ends, the Cancel button of the
        /// visible delete or update dialog gets focus.
        /// </summary>
        private static System.Windows.Threading.DispatcherTimer dt_pool5;

        /// <summary>
        /// True when the registry reports .NET Framework 3.5 as installed. drawBgEffect and
        /// clearBgEffect use it to choose between the Effect-based blur and the BitmapEffect-based
        /// blur.
        /// </summary>
        private bool IsDotNet35;
        /// <summary>
        /// Guest mode: every paint tick disables all command buttons, and list items get no
        /// Delete-key handler. It is set from the EnableGuest registry value and forced on when
        /// that read fails.
        /// </summary>
        private bool IsGuest;
        /// <summary>
        /// Name of the list item to reselect after the list is rebuilt. Selection changes, a
        /// successful add and a delete set it, and ndsShowSelectedProfile applies it.
        /// </summary>
        private string SelectedProfile;
        /// <summary>
        /// Set by whoever creates this window. When it is true, GoDoctor only closes this window
        /// instead of opening Window1 first.
        /// </summary>
        public bool IsFromDoctor;
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The glass frame is requested only when the OS major version is above 5, that is
            // version 6 and later, with a margin of -1 on every side.
            base.OnSourceInitialized(e);
            if (Environment.OSVersion.Version.Major > 5)
            {
                cfGlassHelper.GlassHelper.ExtendGlassFrame(this, new Thickness(-1));
            }
        }
        private void cf_SettingChange(object sender, cfEvents.cfEventArgs e)
        {
            // The list is rebuilt first and the marking comes second, because the marking loops
            // over the items that ndsShowProfiles has just created.
            ndsShowProfiles();
            ndsShowSelectedProfile();
        }
        private void cf_ProfileChangeStart(object sender, cfEvents.cfEventArgs e)
        {
            // Buttons are disabled even when nothing is selected and no switch gets queued; they
            // come back only on the next Paint tick.
            EnableButtons(false);
            ListBoxItem lbi = (ListBoxItem)ListBox.SelectedItem;
            if (lbi == null)
            {
                return;
            }
            // The switch is queued as a dispatcher call with the item's name captured now, so a
            // later selection change does not alter which profile is switched to.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            new ndsSwitchProfileThreadDelegate(ndsSwitchProfileThread), (string)lbi.Content);
        }
        private void cf_ProfileChangeFinish(object sender, cfEvents.cfEventArgs e)
        {
            // Ends the switch begun by cf_ProfileChangeStart. The blur from drawBgEffect is
            // removed, the switch dialog is hidden, and a paint is requested so that dt_Tick1
            // re-enables the buttons.
            clearBgEffect();
            // Close Switch target
            Storyboard sb = (Storyboard)this.FindResource("MySwDialogHide");
            sb.Begin(this);
            cf.OnPaint(null);
        }
        private void cf_Paint(object sender, cfEvents.cfEventArgs e)
        {
            // Stop then Start restarts the 500 ms countdown, so several paint requests within half
            // a second collapse into one dt_Tick1 run, and that run stops the timer again.
            // dt_pool1 must exist before the first paint event, which is why ContentRendered
            // creates the timers before calling OnPaint.
            dt_pool1.Stop();
            dt_pool1.Start();
        }
        private void cf_DisplayChange(object sender, cfEvents.cfEventArgs e)
        {
            // The width is the primary screen's working area in device pixels. Above 768 the
            // normal 720-wide layout is used. At 768 or less, the fixed 580 layout is chosen only
            // when the device transform scales, for example M11 = 1.25 at 120 DPI; a scale of
            // exactly 1 falls back to the normal layout.
            this.UpdateLayout();
            // Change the Window size
            if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width > 768)
            {
                // Normal display
                this.Width = this.MinWidth = 720;
                this.MaxWidth = 1920;
                ButtonFooter.Width = ButtonFooter.MinWidth = 705;
                ButtonFooter.MaxWidth = 1920;
            }
            else
            {
                // M11 is the horizontal scale from WPF units to device pixels; 1 means 96 DPI.
                Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
                if (m.M11 != 1)
                {
                    // For EEE-PC
                    this.Width = this.MinWidth = this.MaxWidth = 580;
                    ButtonFooter.Width = ButtonFooter.MinWidth = ButtonFooter.MaxWidth = 566;
                    Left = 16;
                }
                else
                {
                    // Normal display
                    this.Width = this.MinWidth = 720;
                    this.MaxWidth = 1920;
                    ButtonFooter.Width = ButtonFooter.MinWidth = 705;
                    ButtonFooter.MaxWidth = 1920;
                }
            }
            // Restarting the paint timer makes dt_Tick1 recompute button states for the new size,
            // and the second UpdateLayout runs a layout pass with the new widths.
            cf_Paint(sender, e);
            this.UpdateLayout();
        }
        /// <summary>
        /// Upper limit on stored profiles: dt_Tick1 disables Add and Import once the list holds
        /// this many. The value 30 is kept when the registry value cannot be read.
        /// </summary>
        private int MaxPfNumber = 30;
        public Window3()
        {
            // The rest of the setup happens in ContentRendered, because it needs the window handle
            // and the PresentationSource, which the constructor does not have yet.
            InitializeComponent();
            ContentRendered += new EventHandler(Window3_ContentRendered);
            SizeChanged += new SizeChangedEventHandler(Window3_SizeChanged);
            // Getting Max profile number
            string stRegKey = "SOFTWARE\\SOLVIMEX\\ConfigFree\\";
            // MaxPFNumber is read first. If it is missing, unboxing null throws, MaxPfNumber stays
            // 30 and IsGuest becomes true. If MaxPFNumber reads but EnableGuest does not, the new
            // limit is kept and guest mode still applies. A missing key gives a null rk and the
            // same guest fallback.
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(stRegKey))
                {
                    MaxPfNumber = (int)rk.GetValue("MaxPFNumber");
                    int iGuest = (int)rk.GetValue("EnableGuest");
                    // Any nonzero EnableGuest value turns guest mode on, not only 1.
                    IsGuest = (iGuest == 0) ? false : true;
                    rk.Close();
                }
            }
            catch
            {
                IsGuest = true;
            }
            stRegKey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v3.5";
            // A missing v3.5 key makes rk null; the NullReferenceException is caught and
            // IsDotNet35 stays false. An Install value other than 1, or no value (default 0), also
            // leaves it false.
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(stRegKey))
                {
                    int install = (int)rk.GetValue("Install", 0);
                    if (install == 1)
                    {
                        IsDotNet35 = true;
                    }
                    rk.Close();
                }
            }
            catch (NullReferenceException err)
            {
                ndsDBGError(1, 0, "Registry.LocalMachine.OpenSubKey()", err.Message);
            }
            // Localized texts are loaded after InitializeComponent, since ndsInitNLS refers to the
            // named controls.
            ndsInitNLS();
        }
        private void Window3_ContentRendered(object sender, EventArgs e)
        {
            // The compact layout is applied here only on first render. Later display changes go
            // through cf_DisplayChange, which sets the window and footer widths but not these
            // heights, margins and footer style.
            if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width <= 768)
            {
                Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
                if (m.M11 != 1)
                {
                    // For EEE-PC
                    this.Width = this.MinWidth = this.MaxWidth = 580;
                    CheckBox_ASwitch1.Width = 300;
                    CheckBox_ASwitch1.Height = 80;
                    GridFooter.Height = new GridLength(61);
                    ButtonFooter.Height = 61;
                    ButtonFooter.Width = ButtonFooter.MinWidth = ButtonFooter.MaxWidth = 566;
                    ButtonFooter.Style = (Style)FindResource("tosFooter2");
                    ButtonFooterLeft.Margin = new Thickness(0, -18, 0, 0);
                    ButtonFooterRight.Height = 19;
                    ButtonFooterRight.Margin = new Thickness(0, 0, 0, 1);
                    ButtonFooterRight.HorizontalAlignment = HorizontalAlignment.Left;
                    ButtonFooterRight.VerticalAlignment = VerticalAlignment.Bottom;
                    ButtonClose.Margin = new Thickness(0, 0, 0, 0);
                    ButtonApply.Margin = new Thickness(0, 0, 0, 0);
                    ButtonDoctor.Margin = new Thickness(0, 0, 0, 0);
                    // Window Move
                    Left = 16;
                }
            }
            // Start timers for polling profiles
            dt_pool1 = new DispatcherTimer();
            // dt_pool1 is created but not started; only cf_Paint starts it. dt_pool2 is the only
            // timer started here.
            dt_pool1.Tick += new EventHandler(dt_Tick1);
            dt_pool1.Interval = TimeSpan.FromMilliseconds(500);
            dt_pool2 = new DispatcherTimer();
            dt_pool2.Tick += new EventHandler(dt_Tick2);
            dt_pool2.Interval = TimeSpan.FromSeconds(5);
            dt_pool2.Start();
            dt_pool3 = new DispatcherTimer();
            dt_pool3.Tick += new EventHandler(dt_Tick3);
            dt_pool3.Interval = TimeSpan.FromSeconds(1);
            dt_pool4 = new DispatcherTimer();
            dt_pool4.Tick += new EventHandler(dt_Tick4);
            dt_pool4.Interval = TimeSpan.FromSeconds(1);
            dt_pool5 = new DispatcherTimer();
            dt_pool5.Tick += new EventHandler(dt_Tick5);
            dt_pool5.Interval = TimeSpan.FromSeconds(1);
            this.Cursor = Cursors.Wait;
            // Replaces the instance from the field initializer. The handlers are attached to this
            // new object, and WndProc reads the static field, so events raised from the hook reach
            // these handlers.
            cf = new cfEvents.cfEvent();
            cf.ProfileChangeStart += new EventHandler<cfEvents.cfEventArgs>(cf_ProfileChangeStart);
            cf.ProfileChangeFinish += new EventHandler<cfEvents.cfEventArgs>(cf_ProfileChangeFinish);
            cf.SettingChange += new EventHandler<cfEvents.cfEventArgs>(cf_SettingChange);
            cf.Paint += new EventHandler<cfEvents.cfEventArgs>(cf_Paint);
            cf.DisplayChange += new EventHandler<cfEvents.cfEventArgs>(cf_DisplayChange);
            // The first SettingChange makes cf_SettingChange fill the list, and the first Paint
            // starts dt_pool1. Both depend on the timers created above.
            cf.OnSettingChange(null);
            cf.OnPaint(null);
            PRO_TextboxFillName.IsVisibleChanged += new DependencyPropertyChangedEventHandler(PRO_TextboxFillName_IsVisibleChanged);
            PRO_TextboxFillName.TextChanged += new TextChangedEventHandler(PRO_TextboxFillName_TextChanged);
            PRO_TextBoxName.TextChanged += new TextChangedEventHandler(PRO_TextBoxName_TextChanged);
            PRO_TextExec.TextChanged += new TextChangedEventHandler(PRO_TextExec_TextChanged);
            ListBox.SelectionChanged += new SelectionChangedEventHandler(ListBox_SelectionChanged);
            PRO_CheckBoxSharing.Click += new RoutedEventHandler(PRO_CheckBoxSharing_Click);
            PRO_EnterName.KeyUp += new KeyEventHandler(PRO_EnterName_KeyUp);
            CheckBox_ASwitch1.Click += new RoutedEventHandler(CheckBox_ASwitch1_Click);
            CheckBox_ASwitch2.Click += new RoutedEventHandler(CheckBox_ASwitch2_Click);
            Expander0.Collapsed += new RoutedEventHandler(Expander0_Collapsed);
            Expander0.Expanded += new RoutedEventHandler(Expander0_Expanded);
            Closing += new System.ComponentModel.CancelEventHandler(Window3_Closing);
            KeyDown += new KeyEventHandler(Window3_KeyDown);

            Storyboard sb = (Storyboard)this.FindResource("MyLoaded");
            sb.Begin(this);

            // The hook is added to this window's HwndSource so WndProc sees WM_DISPLAYCHANGE and
            // message 9024. The same handle, as a decimal string, is what CFWRP_NDS_SwitchProfile
            // receives.
            HwndSource hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            hwndSource.AddHook(WndProc);
            IntPtr hWnd = hwndSource.Handle;
            stWndHandle = hWnd.ToString();
            // Selecting the first item in sort order runs ListBox_SelectionChanged, which
            // schedules the 1 s delayed property load.
            if (ListBox.Items.Count > 0)
            {
                ((ListBoxItem)ListBox.Items.GetItemAt(0)).IsSelected = true;
            }
            this.Cursor = Cursors.Arrow;
            ButtonAdd.Focus();
        }
        private void Window3_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // PRO_EnterName is sized to cover myMain entirely. Example: a 720-wide window gives
            // myProfileSw 705, and a myMain width of 700 gives LAN 516, LAN_LabelName 348, PROFILE
            // 500 and PRO_TextBoxName 476.
            myProfileSw.Width = this.ActualWidth - 15;
            myProfileSw.Height = this.ActualHeight - 177;
            // Change the Window size
            PRO_EnterName.Height = myMain.ActualHeight;
            PRO_EnterName.Width = myMain.ActualWidth;
            double vw = myMain.ActualWidth;
            LAN.Width = vw - 184;
            LAN_LabelName.Width = vw - 352;
            PROFILE.Width = vw - 200;
            PRO_TextBoxName.Width = vw - 224;
        }
        private void Window3_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // finalize
            dt_pool1.Stop();
            // Each -= removes the handler added earlier, because a new delegate for the same
            // method and target compares equal to it. Every timer is stopped before its static
            // field is set to null.
            dt_pool1.Tick -= new EventHandler(dt_Tick1);
            dt_pool1 = null;
            dt_pool2.Stop();
            dt_pool2.Tick -= new EventHandler(dt_Tick2);
            dt_pool2 = null;
            dt_pool3.Stop();
            dt_pool3.Tick -= new EventHandler(dt_Tick3);
            dt_pool3 = null;
            dt_pool4.Stop();
            dt_pool4.Tick -= new EventHandler(dt_Tick4);
            dt_pool4 = null;
            dt_pool5.Stop();
            dt_pool5.Tick -= new EventHandler(dt_Tick5);
            dt_pool5 = null;
            PRO_TextboxFillName.TextChanged -= new TextChangedEventHandler(PRO_TextboxFillName_TextChanged);
            PRO_TextExec.TextChanged -= new TextChangedEventHandler(PRO_TextExec_TextChanged);
            ListBox.SelectionChanged -= new SelectionChangedEventHandler(ListBox_SelectionChanged);
            CheckBox_ASwitch1.Click -= new RoutedEventHandler(CheckBox_ASwitch1_Click);
            CheckBox_ASwitch2.Click -= new RoutedEventHandler(CheckBox_ASwitch2_Click);
            Expander0.Expanded -= new RoutedEventHandler(Expander0_Expanded);
            Expander0.Collapsed -= new RoutedEventHandler(Expander0_Collapsed);
            PRO_EnterName.KeyUp -= new KeyEventHandler(PRO_EnterName_KeyUp);
            SizeChanged -= new SizeChangedEventHandler(Window3_SizeChanged);
            Closing -= new System.ComponentModel.CancelEventHandler(Window3_Closing);
            KeyDown -= new KeyEventHandler(Window3_KeyDown);
            cf = null;
            try
            {
                // OpenCommand is set to 0 under the current user's key on every close;
                // CreateSubKey creates the key if it does not exist.
                string stRegKey = "SOFTWARE\\SOLVIMEX\\ConfigFree";
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(stRegKey))
                {
                    rk.SetValue("OpenCommand", 0);
                    rk.Close();
                }
                stRegKey = null;
            }
            catch (NullReferenceException err)
            {
                ndsDBGError(1, 0, "Window3_Closing", err.Message);
            }
        }
        /// <summary>
        /// A program path containing % is rejected and Apply stays disabled until it is removed;
        /// a name error keeps Apply disabled too.
        /// </summary>
        private void PRO_TextExec_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (PRO_TextExec.Text.Contains("%"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelExec2.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "%");
                }
                ButtonApply.IsEnabled = false;
            }
            else
            {
                PRO_LabelExec2.Content = null;
                // Example: while a name error is shown, removing the % here clears this label but
                // Apply stays disabled until the name is corrected.
                ButtonApply.IsEnabled = (PRO_LabelNameError.Content == null);
            }
        }
        /// <summary>
        /// Rejects the ASCII characters % \ " &amp; ' and their full-width forms ％ ￥ ＆. Only the
        /// first character found is reported, checked in this order. A program path error keeps
        /// Apply disabled.
        /// </summary>
        private void PRO_TextBoxName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each change rechecks the whole text. Example: for the name a%b&c the % branch wins
            // and only % is reported; deleting the % makes the next change report &.
            if (PRO_TextBoxName.Text.Contains("%"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelNameError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "%");
                }
                ButtonApply.IsEnabled = false;
            }
            else if (PRO_TextBoxName.Text.Contains(@"\"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelNameError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), @"\");
                }
                ButtonApply.IsEnabled = false;
            }
            else if (PRO_TextBoxName.Text.Contains(@""""))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelNameError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), @"""");
                }
                ButtonApply.IsEnabled = false;
            }
            else if (PRO_TextBoxName.Text.Contains(@"&"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelNameError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), @"&");
                }
                ButtonApply.IsEnabled = false;
            }
            else if (PRO_TextBoxName.Text.Contains("'"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelNameError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "'");
                }
                ButtonApply.IsEnabled = false;
            }
            else if (PRO_TextBoxName.Text.Contains("％"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelNameError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "％");
                }
                ButtonApply.IsEnabled = false;
            }
            else if (PRO_TextBoxName.Text.Contains("￥"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelNameError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "￥");
                }
                ButtonApply.IsEnabled = false;
            }
            else if (PRO_TextBoxName.Text.Contains("＆"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelNameError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "＆");
                }
                ButtonApply.IsEnabled = false;
            }
            else
            {
                PRO_LabelNameError.Content = null;
                ButtonApply.IsEnabled = (PRO_LabelExec2.Content == null);
            }
        }
        /// <summary>
        /// Checks the name typed into the add dialog against the same characters, in the same
        /// order, as PRO_TextBoxName_TextChanged. It reports into PRO_LabelError and controls
        /// PRO_ButtonOK, with no second field involved. An empty name also enables OK;
        /// ndsAddOKThread rejects it when OK is pressed.
        /// </summary>
        private void PRO_TextboxFillName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (PRO_TextboxFillName.Text.Contains("%"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "%");
                }
                PRO_ButtonOK.IsEnabled = false;
            }
            else if (PRO_TextboxFillName.Text.Contains(@"\"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), @"\");
                }
                PRO_ButtonOK.IsEnabled = false;
            }
            else if (PRO_TextboxFillName.Text.Contains(@""""))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), @"""");
                }
                PRO_ButtonOK.IsEnabled = false;
            }
            else if (PRO_TextboxFillName.Text.Contains(@"&"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), @"&");
                }
                PRO_ButtonOK.IsEnabled = false;
            }
            else if (PRO_TextboxFillName.Text.Contains("'"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "'");
                }
                PRO_ButtonOK.IsEnabled = false;
            }
            else if (PRO_TextboxFillName.Text.Contains("％"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "％");
                }
                PRO_ButtonOK.IsEnabled = false;
            }
            else if (PRO_TextboxFillName.Text.Contains("￥"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "￥");
                }
                PRO_ButtonOK.IsEnabled = false;
            }
            else if (PRO_TextboxFillName.Text.Contains("＆"))
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    PRO_LabelError.Content = String.Format(ms.LoadString("IDS_ERROR_INVALID_CHAR"), "＆");
                }
                PRO_ButtonOK.IsEnabled = false;
            }
            else
            {
                PRO_LabelError.Content = null;
                PRO_ButtonOK.IsEnabled = true;
            }
        }
        /// <summary>
        /// Each time the add dialog's name box becomes visible it takes focus, so typing goes
        /// straight into it.
        /// </summary>
        private void PRO_TextboxFillName_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // Set cursor position to PRO_TextboxFillName
            if (PRO_TextboxFillName.IsVisible)
            {
                PRO_TextboxFillName.Focus();
            }
        }
        private void PRO_EnterName_KeyUp(Object sender, KeyEventArgs e)
        {
            // Enter does not submit the dialog. It only moves focus to OK when the name has
            // non-blank text, or to Cancel otherwise.
            if (e.Key == Key.Enter)
            {
                if ((PRO_TextboxFillName.Text != null) && (PRO_TextboxFillName.Text.Trim() != ""))
                {
                    PRO_ButtonOK.Focus();
                }
                else
                {
                    PRO_ButtonCancel.Focus();
                }
            }
        }
        private void PRO_CheckBoxSharing_Click(object sender, RoutedEventArgs e)
        {
            // Turning sharing off also ticks the firewall box; turning sharing on leaves the
            // firewall box unchanged.
            if ((PRO_CheckBoxSharing.IsChecked == false) && (PRO_CheckBoxSharing.IsChecked != null))
            {
                PRO_CheckBoxFirewall.IsChecked = true;
            }
        }
        private void Expander0_Expanded(object sender, RoutedEventArgs e)
        {
            // The expander's label alternates between the back text while expanded and the detail
            // text while collapsed; ndsInitNLS sets the detail text at start.
            using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
            {
                PRO_Label2.Content = ms.LoadString("IDS_BACK");
            }
        }
        private void Expander0_Collapsed(object sender, RoutedEventArgs e)
        {
            using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
            {
                PRO_Label2.Content = ms.LoadString("IDS_MAIN_BT_DETAIL");
            }
        }
        private void CheckBox_ASwitch1_Click(object sender, RoutedEventArgs e)
        {
            // The arrow image follows its checkbox. ndsShowPropaties sets both from the autoswitch
            // flag when a profile loads.
            AS_ImageArrow1.IsEnabled = (bool)CheckBox_ASwitch1.IsChecked;
        }
        private void CheckBox_ASwitch2_Click(object sender, RoutedEventArgs e)
        {
            AS_ImageArrow2.IsEnabled = (bool)CheckBox_ASwitch2.IsChecked;

        }
        /// <summary>
        /// Enables or disables the six command buttons together. Callers then adjust single
        /// buttons, as dt_Tick1 does for Add and Import.
        /// </summary>
        private void EnableButtons(bool IsEnabled)
        {
            if (IsEnabled == true)
            {
                ButtonAdd.IsEnabled = true;
                ButtonDelete.IsEnabled = true;
                ButtonSwitch.IsEnabled = true;
                ButtonApply.IsEnabled = true;
                ButtonImport.IsEnabled = true;
                ButtonExport.IsEnabled = true;
            }
            else
            {
                ButtonAdd.IsEnabled = false;
                ButtonDelete.IsEnabled = false;
                ButtonSwitch.IsEnabled = false;
                ButtonApply.IsEnabled = false;
                ButtonImport.IsEnabled = false;
                ButtonExport.IsEnabled = false;
            }
        }
        private void dt_Tick1(object sender, EventArgs e)
        {
            // Runs once per cf_Paint restart. The checks form a priority order: guest mode first,
            // then any open profile dialog, then the number of profiles.
            dt_pool1.Stop();
            // Check Visiblity
            if (IsGuest)
            {
                // For Guest
                EnableButtons(false);
                this.UpdateLayout();
                return;
            }
            // While the delete, name-entry or update overlay is visible, all commands stay
            // disabled, so no other operation can start from the main buttons.
            if (PRO_Delete.Visibility == Visibility.Visible ||
                PRO_EnterName.Visibility == Visibility.Visible ||
                PRO_Update.Visibility == Visibility.Visible)
            {
                // One of profile dialogs is shown.
                EnableButtons(false);
            }
            else if (ListBox.Items.Count > 0)
            {
                EnableButtons(true);
                // Example: with MaxPfNumber 30, a list of 30 profiles keeps Delete, Switch, Apply
                // and Export enabled but disables Add and Import.
                if (ListBox.Items.Count >= MaxPfNumber)
                {
                    ButtonAdd.IsEnabled = false;
                    ButtonImport.IsEnabled = false;
                }
                PROFILE.IsEnabled = true;
                Expander0.IsEnabled = true;
            }
            else
            {
                // With no profiles, only Add and Import stay usable. The property area and the
                // expander are disabled, and the expander is collapsed, since there is no stored
                // profile to edit.
                EnableButtons(false);
                ButtonAdd.IsEnabled = true;
                ButtonImport.IsEnabled = true;
                PROFILE.IsEnabled = false;
                Expander0.IsEnabled = false;
                Expander0.IsExpanded = false;
            }
            this.UpdateLayout();
        }
        private void dt_Tick2(object sender, EventArgs e)
        {
            // Every 5 s the marking and reselection in ndsShowSelectedProfile run again.
            ndsShowSelectedProfile();
        }
        /// <summary>
        /// Gives the list item whose name equals the native selected profile FontWeights.Bold and
        /// all others FontWeights.Heavy, and re-selects the item named SelectedProfile.
        /// </summary>
        private void ndsShowSelectedProfile()
        {
            // Check Selected Profile
            string stProfileSelected = null;
            // With profiles present, the native selected name is fetched; an exception from that
            // call returns before any marking. With an empty list, the live settings are shown
            // instead and stProfileSelected stays null.
            if (ListBox.Items.Count > 0)
            {
                CFWRP_NDS_PF_SELECTED PF_SELECTED = new CFWRP_NDS_PF_SELECTED();
                int rc = -1;
                try
                {
                    rc = CFWRP_NDS_GetSelectedProfileSZ(PF_SELECTED);
                }
                catch (Exception err1)
                {
                    ndsDBGError(0, rc, "ndsShowSelectedProfile", err1.Message);
                    return;
                }
                stProfileSelected = PF_SELECTED.stPFname;
            }
            else
            {
                // Reading the live settings throws on failure; this runs on the 5 s timer, so the
                // failure is logged here instead of ending the program.
                try
                {
                    ndsShowPropaties(null);
                }
                catch (Exception err2)
                {
                    ndsDBGError(0, -1, "ndsShowSelectedProfile", err2.Message);
                }
            }
            foreach (ListBoxItem lbi in ListBox.Items)
            {
                if ((string)lbi.Content == stProfileSelected)
                {
                    lbi.FontWeight = FontWeights.Bold;
                }
                else
                {
                    lbi.FontWeight = FontWeights.Heavy;
                }
                // Set SelectedProfile as default selection item
                if ((string)lbi.Content == SelectedProfile)
                {
                    // Re-selecting SelectedProfile restores the user's choice after
                    // ndsShowProfiles has cleared and refilled the list. The resulting selection
                    // change schedules the property load through dt_pool3.
                    lbi.IsSelected = true;
                }
            }
        }
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection keeps the previous SelectedProfile, so a later rebuild can still
            // re-select it.
            if (ListBox.SelectedItem != null)
            {
                SelectedProfile
                     = (string)((ListBoxItem)ListBox.SelectedItem).Content;
            }
            // The AppStarting cursor stays until dt_Tick3 runs. Restarting dt_pool3 means only the
            // last of several quick changes loads, 1 s after it.
            this.Cursor = Cursors.AppStarting;
            dt_pool3.Stop();
            dt_pool3.Start();
        }
        private void dt_Tick3(object sender, EventArgs e)
        {
            // Loads the profile chosen by the last selection change. Empty or blank item text
            // returns before any native call. A failure in the clear, the read or the memory read
            // returns without touching the controls, so the previous profile's values stay on
            // screen.
            this.Cursor = Cursors.Arrow;
            dt_pool3.Stop();
            CFWRP_NDS_PF tmpNds_Pf = new CFWRP_NDS_PF();
            ListBoxItem lbi = (ListBoxItem)ListBox.SelectedItem;
            if ((lbi == null) || (lbi.Content == null) ||
             (lbi.Content.ToString().Trim() == "")
            )
            {
                return;
            }
            tmpNds_Pf.stPFname = (String)lbi.Content;
            int rc = CFWRP_NDS_GetProfileMemClear();
            if (rc != 0)
            {
                ndsDBGError(0, rc, "dt_Tick3", "CFWRP_NDS_GetProfileMemClear");
                return;
            }
            rc = CFWRP_NDS_GetProfile(tmpNds_Pf);
            if (rc != 0)
            {
                ndsDBGError(0, rc, "dt_Tick3", "CFWRP_NDS_GetProfile");
                return;
            }
            // In this file InitPF(1) is used for named profiles and InitPF(0) for the current one,
            // always between the first read and the memory read of the same structure.
            tmpNds_Pf.InitPF(1);
            rc = CFWRP_NDS_GetMemProfile(tmpNds_Pf);
            if (rc != 0)
            {
                ndsDBGError(0, rc, "dt_Tick3", "CFWRP_NDS_GetMemProfile");
                return;
            }
            // ndsShowPropaties then loads the profile again by name with the same read sequence
            // and fills the controls.
            ndsShowPropaties(tmpNds_Pf.stPFname);
        }
        private void dt_Tick5(object sender, EventArgs e)
        {
            // After the 1 s delay, the Cancel button of whichever confirmation overlay is visible
            // gets focus; if neither overlay is visible, nothing happens.
            dt_pool5.Stop();
            if (PRO_Delete.Visibility == Visibility.Visible)
            {
                PRO_Del_ButtonCancel.Focus();
            }
            if (PRO_Update.Visibility == Visibility.Visible)
            {
                PRO_Up_ButtonCancel.Focus();
            }
        }
        private void ndsFileBrowser(object sender, RoutedEventArgs e)
        {
            // The dialog checks neither existence nor names, so any typed path comes back. The
            // path is used only if it exists as a file, either as returned or with the
            // ProgramFiles(x86) folder replaced by the ProgramW6432 folder, with the replacement
            // matched case-sensitively. If neither exists, PRO_TextExec is left unchanged.
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.RestoreDirectory = true;
            ofd.CheckFileExists = false;
            ofd.CheckPathExists = false;
            ofd.ValidateNames = false;
            ofd.Filter = "All Types (*.*)|*.*";
            ofd.InitialDirectory = Environment.GetEnvironmentVariable("Desktop");
            if (ofd.ShowDialog() == true)
            {
                string stPath = ofd.FileName;
                {
                    if (File.Exists(stPath) == true)
                    {
                        PRO_TextExec.Text = ofd.FileName;
                        return;
                    }
                    else
                    {
                        string stProgramFilesX86 = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
                        if (!String.IsNullOrEmpty(stProgramFilesX86))
                        {
                            stPath = stPath.Replace(
                                stProgramFilesX86,
                                Environment.GetEnvironmentVariable("ProgramW6432")
                                    );
                            if (File.Exists(stPath) == true)
                            {
                                PRO_TextExec.Text = stPath;
                                return;
                            }
                        }
                    }
                }
            }
        }
        private void ndsFileBrowser2(object sender, RoutedEventArgs e)
        {
            // Same choice and fallback as ndsFileBrowser, but the result goes to DialupTextBox,
            // which ApplyProfile stores as DUINFO_stRunApp.
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.RestoreDirectory = true;
            ofd.CheckFileExists = false;
            ofd.CheckPathExists = false;
            ofd.ValidateNames = false;
            ofd.Filter = "All Types (*.*)|*.*";
            ofd.InitialDirectory = Environment.GetEnvironmentVariable("Desktop");
            if (ofd.ShowDialog() == true)
            {
                string stPath = ofd.FileName;
                {
                    if (File.Exists(stPath) == true)
                    {
                        DialupTextBox.Text = ofd.FileName;
                        return;
                    }
                    else
                    {
                        string stProgramFilesX86 = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
                        if (!String.IsNullOrEmpty(stProgramFilesX86))
                        {
                            stPath = stPath.Replace(
                                stProgramFilesX86,
                                Environment.GetEnvironmentVariable("ProgramW6432")
                                    );
                            if (File.Exists(stPath) == true)
                            {
                                DialupTextBox.Text = stPath;
                                return;
                            }
                        }
                    }
                }
            }
        }
        private void GoDoctor(Object sender, RoutedEventArgs e)
        {
            // Window1 takes this window's size, position and state and is shown before this window
            // closes. This window is disabled first, so it takes no input while closing. When
            // IsFromDoctor is true, this window just closes.
            if (IsFromDoctor == false)
            {
                Window1 w1 = new Window1();
                w1.Height = this.Height;
                w1.Width = this.Width;
                w1.Top = this.Top;
                w1.Left = this.Left;
                w1.WindowState = this.WindowState;
                w1.Show();
                w1.Focus();
                this.IsEnabled = false;
            }
            Close();
        }
        private void HelpProc(Object sender, RoutedEventArgs e)
        {
            // The help button and F1 each create and show a new help window every time.
            cfMuiString.Help cfh = new cfMuiString.Help();
            cfh.Show();
        }
        private void Window3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                cfMuiString.Help cfh = new cfMuiString.Help();
                cfh.Show();
            }
        }
        private void ButtonExport_Click(Object sender, RoutedEventArgs e)
        {
            // Export runs synchronously inside the click, with the buttons and the whole window
            // disabled for its duration; afterwards SettingChange rebuilds the list and Paint
            // recomputes button states. A nonzero result only goes to ndsDBGError. An exception,
            // such as the DLL failing to load, ends the process with exit code 0.
            EnableButtons(false);
            try
            {
                this.IsEnabled = false;
                int rc = ExpImpAPI_Export();
                if (rc != 0)
                {
                    ndsDBGError(1, rc, "ButtonExport_Click", "Error No" + rc.ToString());
                }
                this.IsEnabled = true;
                cf.OnSettingChange(null);
                cf.OnPaint(null);
            }
            catch (Exception err)
            {
                ndsDBGError(0, -1, "ButtonExport_Click", err.Message);
                Environment.Exit(0);
            }
        }
        private void ButtonImport_Click(Object sender, RoutedEventArgs e)
        {
            // Import follows the same sequence as export, so the list rebuilt afterwards reflects
            // the imported profiles.
            EnableButtons(false);
            try
            {
                this.IsEnabled = false;
                int rc = ExpImpAPI_Import();
                if (rc != 0)
                {
                    ndsDBGError(1, rc, "ButtonImport_Click", "Error No" + rc.ToString());
                }
                this.IsEnabled = true;
                cf.OnSettingChange(null);
                cf.OnPaint(null);
            }
            catch (Exception err)
            {
                ndsDBGError(0, -1, "ButtonImport_Click", err.Message);
                Environment.Exit(0);
            }
        }
        private void CloseWindow(Object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Restores the main area after an overlay: re-enables myMain, removes the blur, requests a
        /// button refresh and focuses Add.
        /// </summary>
        private void ButtonOnPaint(Object sender, RoutedEventArgs e)
        {
            myMain.IsEnabled = true;
            clearBgEffect();
            cf.OnPaint(null);
            ButtonAdd.Focus();
        }
        /// <summary>
        /// drawBgEffect and clearBgEffect must take the same branch, because each clears only the
        /// property it sets. IsDotNet35 is set only in the constructor, which keeps the two paired.
        /// Both forms use a blur radius of 4.
        /// </summary>
        private void drawBgEffect()
        {
            if (IsDotNet35)
            {
                // .NET Framework >= 3.5
                BlurEffect blureffect = new BlurEffect();
                blureffect.Radius = 4;
                myMain.Effect = blureffect;
            }
            else
            {
                // .NET Framework < 3.5
                BlurBitmapEffect bbe = new BlurBitmapEffect();
                bbe.Radius = 4;
                myMain.BitmapEffect = bbe;
            }
        }
        private void clearBgEffect()
        {
            if (IsDotNet35)
            {
                // .NET Framework >= 3.5
                myMain.Effect = null;
            }
            else
            {
                // .NET Framework < 3.5
                myMain.BitmapEffect = null;
            }
        }
        /// <summary>
        /// The selection handler is detached during the rebuild so Clear and Add do not trigger
        /// profile loads. It is re-attached at the end, and before the early return on failure.
        /// </summary>
        private void ndsShowProfiles()
        {
            ListBox.SelectionChanged -= new SelectionChangedEventHandler(ListBox_SelectionChanged);
            ListBox.Items.Clear();
            CFWRP_NDS_PF_NAME PF_NAME = new CFWRP_NDS_PF_NAME();
            // The first call, at index 0, is used for dwNumber, the total number of profiles. If
            // it fails, the list stays empty.
            PF_NAME.index = 0;
            int rc = CFWRP_NDS_GetEnumPFnameEx(PF_NAME);
            if (rc != 0)
            {
                ndsDBGError(1, rc, "ndsShowProfiles", "CFWRP_NDS_GetEnumPFnameEx");
                ListBox.SelectionChanged += new SelectionChangedEventHandler(ListBox_SelectionChanged);
                return;
            }
            int dwNumber = PF_NAME.dwNumber;
            List<string> ls = new List<string>();
            // Each name is fetched by index. A failure stops the loop but keeps the names already
            // read, so the list can be shorter than dwNumber.
            for (int j = 0; j < dwNumber; j++)
            {
                CFWRP_NDS_PF_NAME Nds_PF_NAME = new CFWRP_NDS_PF_NAME();
                Nds_PF_NAME.index = j;
                rc = CFWRP_NDS_GetEnumPFnameEx(Nds_PF_NAME);
                if (rc != 0)
                {
                    ndsDBGError(0, rc, "ndsShowProfiles", "CFWRP_NDS_GetEnumPFnameEx");
                    break;
                }
                ls.Add(Nds_PF_NAME.stPFname);
            }
            // Create Profile List
            Style SelectStyle = this.FindResource("tosListBoxItem") as Style;
            // Names are sorted with the default string comparer before display, so list order does
            // not follow native index order.
            ls.Sort();
            foreach (string st in ls)
            {
                ListBoxItem lbi = new ListBoxItem();
                lbi.Content = st;
                lbi.Style = SelectStyle;
                // When double-clicked, switch profile
                lbi.MouseDoubleClick += new MouseButtonEventHandler(lbi_MouseDoubleClick);
                // When "Del" is pressed, delete the item
                if (!IsGuest)
                {
                    // The Delete key handler is attached only for non-guest users; the
                    // double-click handler for switching is attached for everyone.
                    lbi.KeyDown += new KeyEventHandler(lbi_KeyDown);
                }
                ListBox.Items.Add(lbi);
                // UpdateLayout applies the item's template, which must exist before FindName can
                // return the ContentPresenterAlt text block.
                this.UpdateLayout();
                // Names longer than 9 characters get font size 10. Names longer than 22 characters
                // are cut to 22 plus "..." in the alternate text block. Example: a 25-character
                // name shows its first 22 characters and "...", while a 12-character name is shown
                // whole at size 10. Content keeps the full name, which comparisons and native
                // calls use.
                if (st.ToCharArray().Length > 9)
                {
                    // Adjust Font size
                    lbi.FontSize = 10;
                    TextBlock lbc_text = (TextBlock)lbi.Template.FindName("ContentPresenterAlt", lbi);
                    // "...":limit 22 letters
                    if (lbc_text != null)
                    {
                        if (st.ToCharArray().Length > 22)
                        {
                            lbc_text.Text = st.Substring(0, 22) + "...";
                        }
                        else
                        {
                            lbc_text.Text = st;
                        }
                    }
                }
            }
            ls.Clear();
            ListBox.SelectionChanged += new SelectionChangedEventHandler(ListBox_SelectionChanged);
        }
        /// <summary>
        /// Fills the property area from the live settings (null or blank name) or from the named
        /// stored profile. Every control is first reset to unavailable status, On triggers and
        /// empty fields, so an early return leaves that reset state. For the live settings, read
        /// failures throw, and ndsShowSelectedProfile catches them; for a named profile, they
        /// return.
        /// </summary>
        private void ndsShowPropaties(string stProfilename)
        {
            // Set NoSelected Status
            using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
            {
                LAN_LabelStatus.Content = ms.LoadString("IDS_UNAVAILABLE");
                WLAN_LabelStatus.Content = ms.LoadString("IDS_UNAVAILABLE");
                WWAN_LabelStatus.Content = ms.LoadString("IDS_UNAVAILABLE");
                BT_LabelStatus.Content = ms.LoadString("IDS_UNAVAILABLE");
                Label LAN_Label = (Label)LAN_Image.Template.FindName("Trigger", LAN_Image);
                Label WLAN_Label = (Label)WLAN_Image.Template.FindName("Trigger", WLAN_Image);
                Label WWAN_Label = (Label)WWAN_Image.Template.FindName("Trigger", WWAN_Image);
                Label BT_Label = (Label)BT_Image.Template.FindName("Trigger", BT_Image);
                LAN_Label.Content = "On";
                WLAN_Label.Content = "On";
                WWAN_Label.Content = "On";
                BT_Label.Content = "On";
            }
            // Initialize the ComboBox
            ComboBox_WAN.Items.Clear();
            // Initialize Device
            PRO_TextBoxName.Text = null;
            PRO_TextBoxComment.Text = null;
            PRO_TextBoxProxy.Text = null;
            PRO_TextBoxHomepage.Text = null;
            PRO_Text_Date.Content = null;
            PRO_TextExec.Text = null;
            PRO_CheckBoxFirewall.IsChecked = false;
            PRO_CheckBoxSharing.IsChecked = false;
            PRO_CheckBoxUAC.IsChecked = false;
            // Get Profile
            int rc = 0;
            rc = CFWRP_NDS_GetProfileMemClear();
            if (rc != 0)
            {
                ndsDBGError(0, rc, "ndsShowPropaties", "CFWRP_NDS_GetProfileMemClear");
                return;
            }
            CFWRP_NDS_PF tmpNds_Pf = new CFWRP_NDS_PF();
            if (stProfilename == null || (stProfilename.Trim()) == "")
            {
                rc = CFWRP_NDS_GetCurrentProfile(tmpNds_Pf);
                if (rc != 0)
                {
                    ndsDBGError(0, rc, "ndsShowPropaties", "CFWRP_NDS_GetProfile");
                    throw new Exception("CFWRP_NDS_GetProfile");
                }
                tmpNds_Pf.InitPF(0);
                rc = CFWRP_NDS_GetMemCurrentProfile(tmpNds_Pf);
                if (rc != 0)
                {
                    ndsDBGError(0, rc, "ndsShowPropaties", "CFWRP_NDS_GetMemCurrentProfile");
                    throw new Exception("CFWRP_NDS_GetMemCurrentProfile");
                }
            }
            else
            {
                tmpNds_Pf.stPFname = stProfilename;
                rc = CFWRP_NDS_GetProfile(tmpNds_Pf);
                if (rc != 0)
                {
                    ndsDBGError(0, rc, "ndsShowPropaties", "CFWRP_NDS_GetProfile");
                    return;
                }
                tmpNds_Pf.InitPF(1);
                rc = CFWRP_NDS_GetMemProfile(tmpNds_Pf);
                if (rc != 0)
                {
                    ndsDBGError(0, rc, "ndsShowPropaties", "CFWRP_NDS_GetMemProfile");
                    return;
                }
            }
            // A profile with no devices keeps the reset state: unavailable status text, On
            // triggers and empty fields.
            if (tmpNds_Pf.DEV_dwDeviceSize < 1)
            {
                ndsDBGError(1, rc, "ndsShowPropaties", "No device:tmpNds_Pf.DEV_dwDeviceSize < 1");
                return;
            }
            else
            {
                bool IsLANExist = false;
                bool IsWLANExist = false;
                bool IsWWANExist = false;
                bool IsBTNExist = false;
                // Each device is read by index. A read failure does not skip the device; its
                // structure is still classified with the values it holds. When several devices
                // share a type, the last one read sets that type's labels.
                for (int i = 0; i < tmpNds_Pf.DEV_dwDeviceSize; i++)
                {
                    CFWRP_NDS_PF_DEV Nds_PF_DEV = new CFWRP_NDS_PF_DEV();
                    if (stProfilename == null || (stProfilename.Trim()) == "")
                    {
                        rc = CFWRP_NDS_GetCurrentProfileDevice(i, Nds_PF_DEV);
                        if (rc != 0)
                        {
                            ndsDBGError(1, rc, "ndsShowPropaties", "CFWRP_NDS_GetCurrentProfileDevice");
                        }
                        Nds_PF_DEV.InitPF_DEV(0);
                        rc = CFWRP_NDS_GetMemCurrentProfileDevice(i, Nds_PF_DEV);
                        if (rc != 0)
                        {
                            ndsDBGError(1, rc, "ndsShowPropaties", "CFWRP_NDS_GetMemCurrentProfileDevice");
                        }
                    }
                    else
                    {
                        rc = CFWRP_NDS_GetProfileDevice(stProfilename, i, Nds_PF_DEV);
                        if (rc != 0)
                        {
                            ndsDBGError(1, rc, "ndsShowPropaties", "CFWRP_NDS_GetProfileDevice");
                        }
                        Nds_PF_DEV.InitPF_DEV(1);
                        rc = CFWRP_NDS_GetMemProfileDevice(stProfilename, i, Nds_PF_DEV);
                        if (rc != 0)
                        {
                            ndsDBGError(1, rc, "ndsShowPropaties", "CFWRP_NDS_GetMemProfileDevice");
                        }
                    }
                    ComboBoxItem cbi = new ComboBoxItem();
                    cbi.Content = Nds_PF_DEV.stDesc;
                    cbi.IsSelected = true;
                    using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                    {
                        // Device types other than 0, 2, 5, 6 and 8 match no case and are not
                        // shown.
                        switch (Nds_PF_DEV.dwType)
                        {
                            // Type 0 is split by fWiFi: 0 goes to the LAN row and any other value
                            // to the wireless LAN row. Each row shows the device description and
                            // switches to the disabled text and Off when fEnable is 0.
                            case 0:     //Ethernet
                                if (Nds_PF_DEV.fWiFi == 0)
                                {
                                    Label LAN_Label = (Label)LAN_Image.Template.FindName("Trigger", LAN_Image);
                                    LAN_LabelName.Content = cbi.Content;
                                    IsLANExist = true;
                                    if (Nds_PF_DEV.fEnable == 0)
                                    {
                                        LAN_LabelStatus.Content = ms.LoadString("IDS_DISABLED");
                                        LAN_Label.Content = "Off";
                                    }
                                    else
                                    {
                                        LAN_LabelStatus.Content = ms.LoadString("IDS_AVAILABLE");
                                        LAN_Label.Content = "On";
                                    }
                                }
                                else
                                {
                                    Label WLAN_Label = (Label)WLAN_Image.Template.FindName("Trigger", WLAN_Image);
                                    WLAN_LabelName.Content = cbi.Content;
                                    IsWLANExist = true;
                                    if (Nds_PF_DEV.fEnable == 0)
                                    {
                                        WLAN_LabelStatus.Content = ms.LoadString("IDS_DISABLED");
                                        WLAN_Label.Content = "Off";
                                    }
                                    else
                                    {
                                        WLAN_LabelStatus.Content = ms.LoadString("IDS_AVAILABLE");
                                        WLAN_Label.Content = "On";
                                    }
                                }
                                break;
                            // These three types count as WWAN only when the device is enabled and
                            // at least one dial-up entry exists. ndsGetConnEntry also refills
                            // ComboBox_WAN and the dial-up fields for each such device.
                            case 2:      //Dial-up Modem
                            case 6:      //WWAN card
                            case 8:      //Embedded WWAN
                                {
                                    int NumOfConn = ndsGetConnEntry(tmpNds_Pf);
                                    if ((Nds_PF_DEV.fEnable != 0) && (NumOfConn != 0))
                                    {
                                        IsWWANExist = true;
                                    }
                                    break;
                                }
                            // Bluetooth is marked present whether enabled or not; only its status
                            // text and trigger depend on fEnable.
                            case 5:      //Bluetooth
                                {
                                    Label BT_Label = (Label)BT_Image.Template.FindName("Trigger", BT_Image);
                                    BT_LabelName.Content = cbi.Content;
                                    if (Nds_PF_DEV.fEnable == 0)
                                    {
                                        BT_LabelStatus.Content = ms.LoadString("IDS_DISABLED");
                                        BT_Label.Content = "Off";
                                    }
                                    else
                                    {
                                        BT_LabelStatus.Content = ms.LoadString("IDS_AVAILABLE");
                                        BT_Label.Content = "On";
                                    }
                                    IsBTNExist = true;
                                    break;
                                }
                        }
                    }
                }
                // Autoswitch settings
                int tmpFlag = 0;
                // Bit value 1 of dwAutoswitchFlag drives the first autoswitch option and bit value
                // 2 the second; for example, a flag of 3 checks both and 2 checks only the second.
                // An option is enabled only when both of its device kinds exist: LAN and wireless
                // LAN for the first, wireless LAN and WWAN for the second. So a checked option can
                // be shown disabled.
                tmpFlag = tmpNds_Pf.dwAutoswitchFlag;
                CheckBox_ASwitch1.IsChecked = AS_ImageArrow1.IsEnabled = ((tmpFlag & 1) == 1);
                CheckBox_ASwitch2.IsChecked = AS_ImageArrow2.IsEnabled = ((tmpFlag & 2) == 2);
                CheckBox_ASwitch1.IsEnabled = IsLANExist & IsWLANExist;
                CheckBox_ASwitch2.IsEnabled = IsWLANExist & IsWWANExist;
                // Missing device kinds get Off triggers. WWAN gets its status text and trigger
                // here from IsWWANExist, because its loop case sets neither.
                if (!IsLANExist)
                {
                    Label LAN_Label = (Label)LAN_Image.Template.FindName("Trigger", LAN_Image);
                    LAN_Label.Content = "Off";
                }
                if (!IsWLANExist)
                {
                    Label WLAN_Label = (Label)WLAN_Image.Template.FindName("Trigger", WLAN_Image);
                    WLAN_Label.Content = "Off";
                }
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    if (IsWWANExist)
                    {
                        WWAN_LabelStatus.Content = ms.LoadString("IDS_AVAILABLE");
                        Label WWAN_Label = (Label)WWAN_Image.Template.FindName("Trigger", WWAN_Image);
                        WWAN_Label.Content = "On";
                    }
                    else
                    {
                        WWAN_LabelStatus.Content = ms.LoadString("IDS_DISABLED");
                        Label WWAN_Label = (Label)WWAN_Image.Template.FindName("Trigger", WWAN_Image);
                        WWAN_Label.Content = "Off";
                    }
                }
                if (!IsBTNExist)
                {
                    Label BT_Label = (Label)BT_Image.Template.FindName("Trigger", BT_Image);
                    BT_Label.Content = "Off";
                }
                // For the live settings, the editable profile fields stay empty; only a named
                // profile fills them.
                if (stProfilename == null || (stProfilename.Trim()) == "")
                {
                    return;
                }
                PRO_Text_Date.Content = tmpNds_Pf.stCaptureDate.ToString();
                PRO_TextBoxName.Text = tmpNds_Pf.stPFname;
                PRO_TextBoxComment.Text = tmpNds_Pf.stComment;
                // The proxy text is shown only when ISINFO_dwEnableProxy is exactly 1.
                if (tmpNds_Pf.ISINFO_dwEnableProxy == 1)
                {
                    PRO_TextBoxProxy.Text = tmpNds_Pf.ISINFO_stProxyServer;
                }
                else
                {
                    PRO_TextBoxProxy.Text = null;
                }
                PRO_TextBoxHomepage.Text = tmpNds_Pf.ISINFO_stHomePage;
                // The secondary home pages are stored with &null; after each entry, and each
                // &null; becomes a line break. Example: a primary h with the secondary list
                // a&null;b&null;&null; shows as h, a and b on separate lines, with the text ending
                // in two line breaks after b. ApplyProfile reverses this.
                if (tmpNds_Pf.ISINFO_stSecondaryHomePage != null)
                {
                    PRO_TextBoxHomepage.Text += "\r\n" + tmpNds_Pf.ISINFO_stSecondaryHomePage.Replace("&null;", "\r\n");
                }
                PRO_TextExec.Text = tmpNds_Pf.stRunApp;
                PRO_CheckBoxFirewall.IsChecked = (tmpNds_Pf.SECURITY_dwFirewall == 1);
                PRO_CheckBoxSharing.IsChecked = (tmpNds_Pf.SECURITY_dwFileShare == 1);
                PRO_CheckBoxUAC.IsChecked = (tmpNds_Pf.SUINFO_bUseUacElevation == 1);
                // Called last so that ComboBox_WAN, the redial choice and DialupTextBox show this
                // profile's dial-up settings even when it has no WWAN-type device.
                ndsGetConnEntry(tmpNds_Pf);
            }
        }
        /// <summary>
        /// Lists the dial-up entries in ComboBox_WAN, selects the profile's default entry, and sets
        /// the redial choice and dial-up program from the profile. It returns the dial-up count
        /// reported by CFWRP_GetConnEntryNumber, which ndsShowPropaties uses to decide whether WWAN
        /// counts as present. When that call fails, it returns 0 and leaves the controls unchanged.
        /// </summary>
        private int ndsGetConnEntry(CFWRP_NDS_PF Nds_Pf)
        {
            IntPtr pDialupNumber;
            IntPtr pVpnNumber;
            IntPtr pPppoeNumber;
            int rc;       // Error Code
            int retcount; //Entry Number
            string stBuf;
            stBuf = new String('\0', 1024);
            IntPtr pBuf;
            // Each count block holds one int, since Marshal.SizeOf of an int value is 4 bytes. The
            // blocks are freed on both the failure path and the success path.
            pBuf = new IntPtr(stBuf.Length);
            pDialupNumber = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(
              System.Runtime.InteropServices.Marshal.SizeOf(int.MaxValue));
            pVpnNumber = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(
              System.Runtime.InteropServices.Marshal.SizeOf(int.MaxValue));
            pPppoeNumber = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(
              System.Runtime.InteropServices.Marshal.SizeOf(int.MaxValue));
            rc = CFWRP_GetConnEntryNumber(pDialupNumber, pVpnNumber, pPppoeNumber);
            if (rc != 0)
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pDialupNumber);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pVpnNumber);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pPppoeNumber);
                ndsDBGError(0, rc, "ndsGetConnEntry", "CFWRP_GetConnEntryNumber");
                return 0;
            }
            // Only the dial-up count is read from the three blocks.
            retcount = System.Runtime.InteropServices.Marshal.ReadInt32(pDialupNumber);
            ComboBox_WAN.Items.Clear();
            // The empty first item stays selected when no entry matches the profile's default;
            // ApplyProfile then stores an empty default entry.
            ComboBoxItem cb_item_null = new ComboBoxItem();
            cb_item_null.Content = "";
            cb_item_null.IsSelected = true;
            ComboBox_WAN.Items.Add(cb_item_null);
            string selectedWAN = null;
            for (int j = 0; j < retcount; j++)
            {
                int conntype = 0;    // Dial-up
                // A new 1024-byte buffer is allocated for each entry and freed as soon as its ANSI
                // text has been copied into stBuf.
                pBuf = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(1024);
                rc = CFWRP_GetConnEntryAt(j, conntype, pBuf, 1024);
                // A failing index ends the loop before its buffer, which holds no name, is read.
                if (rc != 0)
                {
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pBuf);
                    ndsDBGError(0, rc, "ndsGetConnEntry", "CFWRP_GetConnEntryAt");
                    break;
                }
                stBuf = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pBuf);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pBuf);
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = stBuf;
                // The default entry is matched by exact, case-sensitive equality. Its name also
                // goes to WWAN_LabelName; when nothing matches, the label shows the generic
                // dial-up text.
                if (Nds_Pf.DUINFO_stDefaultEntry == stBuf)
                {
                    cbi.IsSelected = true;
                    selectedWAN = (string)cbi.Content;
                }
                ComboBox_WAN.Items.Add(cbi);
            }
            if (selectedWAN != null)
            {
                WWAN_LabelName.Content = selectedWAN;
            }
            else
            {
                using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
                {
                    WWAN_LabelName.Content = ms.LoadString("IDS_ASDLG_DIALUP");
                }
            }
            selectedWAN = null;
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pDialupNumber);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pVpnNumber);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pPppoeNumber);
            // Retry times 15, 30 and 60 map to redial items 1, 2 and 3, matching the order
            // ndsInitNLS adds them and the reverse mapping in ApplyProfile. Any other value, such
            // as 45, selects item 0 and is saved back as 0.
            switch (Nds_Pf.DUINFO_dwRetryTime)
            {
                case 15:
                    ((ComboBoxItem)DialupComboBoxRedial.Items.GetItemAt(1)).IsSelected = true;
                    break;
                case 30:
                    ((ComboBoxItem)DialupComboBoxRedial.Items.GetItemAt(2)).IsSelected = true;
                    break;
                case 60:
                    ((ComboBoxItem)DialupComboBoxRedial.Items.GetItemAt(3)).IsSelected = true;
                    break;
                default:
                    ((ComboBoxItem)DialupComboBoxRedial.Items.GetItemAt(0)).IsSelected = true;
                    break;
            }
            DialupTextBox.Text = Nds_Pf.DUINFO_stRunApp;
            return retcount;
        }
        private void ndsAddProfile(object sender, RoutedEventArgs e)
        {
            // Prepares the name-entry dialog: blurs and disables the main area and clears the name
            // and its error. The paint request lets dt_Tick1 disable the command buttons while the
            // dialog is visible.
            drawBgEffect();
            myMain.IsEnabled = false;
            PRO_TextboxFillName.Text = null;
            PRO_LabelError.Content = "";
            cf.OnPaint(null);
        }
        private void ndsAddOK(Object sender, RoutedEventArgs e)
        {
            // The add is queued at Normal priority, so the click handler returns before the
            // profile is created.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                        new ndsAddOKThreadDelegate(ndsAddOKThread), sender, e);
        }
        private delegate void ndsAddOKThreadDelegate(object sender, RoutedEventArgs e);
        private void ndsAddOKThread(object sender, RoutedEventArgs e)
        {
            // A call that arrives off the dispatcher thread is posted back to it, because the
            // method reads and changes controls.
            if (!CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                        new ndsAddOKThreadDelegate(ndsAddOKThread), sender, e);
                return;
            }
            this.Cursor = Cursors.Wait;
            // SelectionChanged is detached so that list changes made during the add do not
            // schedule property loads.
            ListBox.SelectionChanged -= new SelectionChangedEventHandler(ListBox_SelectionChanged);
            // Close Profile Add windows
            string stTargetName = PRO_TextboxFillName.Text.Trim();
            // Rejects a blank name, a backslash after the first character, and the exact,
            // case-sensitive name Current; in these cases the dialog is not hidden. Example:
            // Current is refused, while current passes this test and goes on to the duplicate
            // check.
            if (stTargetName == "" || stTargetName.IndexOf('\\') > 0
                || stTargetName.CompareTo("Current") == 0)
            {
                ndsDBGError(1, 0, "ndsOK", "stPrfile = null");
                ListBox.SelectionChanged += new SelectionChangedEventHandler(ListBox_SelectionChanged);
                this.Cursor = Cursors.Arrow;
                cf.OnPaint(null);
                return;
            }
            using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
            {
                // Duplicates are found without regard to case. Example: adding HOME when Home
                // exists shows the same-name message in the dialog and returns.
                foreach (ListBoxItem lbi in ListBox.Items)
                {
                    if (((string)lbi.Content).ToLower() == stTargetName.ToLower())
                    {
                        PRO_LabelError.Content = ms.LoadString("IDS_PROPAGE_SAMENAME");
                        ListBox.SelectionChanged += new SelectionChangedEventHandler(ListBox_SelectionChanged);
                        this.Cursor = Cursors.Arrow;
                        cf.OnPaint(null);
                        return;
                    }
                }
            }
            // A failed create does not stop the add; the read of the new name that follows decides
            // whether the flags are written.
            if (CFWRP_NDS_AddProfile2(stTargetName) != 0)
            {
                ndsDBGError(0, 0, "ndsAddOK", "CFWRP_CS_NDSAddProfile2");
            }
            int rc = CFWRP_NDS_GetProfileMemClear();
            if (rc != 0)
            {
                ndsDBGError(0, rc, "ndsAddOK", "CFWRP_NDS_GetProfileMemClear");
                goto EndAdd;
            }
            // Profile Name Check
            CFWRP_NDS_PF nds_PF = new CFWRP_NDS_PF();
            nds_PF.stPFname = stTargetName;
            rc = CFWRP_NDS_GetProfile(nds_PF);
            if (rc != 0)
            {
                ndsDBGError(0, rc, "ndsAddOK", "CFWRP_NDS_GetProfile");
                goto EndAdd;
            }
            nds_PF.InitPF(1);
            rc = CFWRP_NDS_GetMemProfile(nds_PF);
            if (rc != 0)
            {
                ndsDBGError(0, rc, "ndsAddOK", "CFWRP_NDS_GetMemProfile");
                goto EndAdd;
            }
            // The new profile takes the autoswitch options currently shown, which belong to the
            // profile displayed before the dialog opened.
            int tmpFlag = 0;
            if (CheckBox_ASwitch1.IsChecked == true)
            {
                tmpFlag |= 1;
            }
            if (CheckBox_ASwitch2.IsChecked == true)
            {
                tmpFlag |= 2;
            }
            nds_PF.dwAutoswitchFlag = tmpFlag;
            rc = CFWRP_NDS_ModifyProfile(stTargetName, nds_PF);
            if (rc != 0)
            {
                ndsDBGError(1, 0, "ApplyProfile", "CFWRP_NDS_ModifyProfile");
                goto EndAdd;
            }
            // For Updating ListBox
            SelectedProfile = stTargetName;     // Focus after Refresh
        // A failed read or modify also closes the dialog and restores the window.
        EndAdd:
            Storyboard sb = (Storyboard)this.FindResource("MyDialogHide");
            // SelectedProfile changes only when the modify succeeded, so after a failed add the
            // rebuilt list reselects the earlier choice.
            sb.Begin(this);
            cf.OnSettingChange(null);
            ListBox.SelectionChanged += new SelectionChangedEventHandler(ListBox_SelectionChanged);
            this.Cursor = Cursors.Arrow;
            myMain.IsEnabled = true;
            clearBgEffect();
            cf.OnPaint(null);
        }
        private void lbi_KeyDown(Object sender, KeyEventArgs e)
        {
            // Delete shows the confirmation overlay only when it is not already visible, so
            // repeated key presses do not restart its animation.
            if (e.Key == Key.Delete)
            {
                if (PRO_Delete.IsVisible == false)
                {
                    drawBgEffect();
                    Storyboard sb = (Storyboard)this.FindResource("MyDelDialogShow");
                    sb.Begin(this);
                }
            }
        }
        private void ndsDeleteOK(object sender, RoutedEventArgs e)
        {
            // The item selected at click time is captured as the sender and queued with the call,
            // so the delete targets that item even if the selection changes before the call runs.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                        new ndsDeleteOKThreadDelegate(ndsDeleteOKThread), ListBox.SelectedItem, e);
        }
        private delegate void ndsDeleteOKThreadDelegate(object sender, RoutedEventArgs e);
        private void ndsDeleteOKThread(object sender, RoutedEventArgs e)
        {
            if (!CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                        new ndsDeleteOKThreadDelegate(ndsDeleteOKThread), sender, e);
                return;
            }
            this.Cursor = Cursors.Wait;
            // A null sender, meaning nothing was selected, skips the delete but still runs the
            // reselection and refresh below.
            if (sender != null)
            {
                // Get target profile
                ListBoxItem lbi = (ListBoxItem)sender;
                String stTarget = (String)lbi.Content;
                int rc = -1;
                try
                {
                    // A backup is taken before every delete attempt. An exception from either
                    // call, or a nonzero delete result, ends the method here.
                    ExpImpAPI_BackUp();
                    rc = CFWRP_NDS_DeleteProfile(stTarget);
                }
                catch (Exception err)
                {
                    ndsDBGError(0, rc, "ndsDeleteOKThread", err.Message);
                    return;
                }
                if (rc != 0)
                {
                    ndsDBGError(0, rc, "ndsDeleteOKThread", "CFWRP_NDS_DeleteProfile");
                    return;
                }
                try
                {
                    // If the current user's Select Profile value names the deleted profile, that
                    // value is removed. A registry error here does not undo the delete.
                    string key = "SOFTWARE\\SOLVIMEX\\ConfigFree\\Profiles";
                    using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(key))
                    {
                        string selectedProfile = (string)rk.GetValue("Select Profile", null);
                        if (stTarget == selectedProfile)
                        {
                            rk.DeleteValue("Select Profile");
                        }
                        rk.Close();
                    }
                    key = null;
                }
                catch (Exception err)
                {
                    ndsDBGError(1, 0, "ndsDeleteOKThread", err.Message);
                }
            }
            // The next selection is the item before the deleted one, or the item after it when the
            // first item was deleted. Example: deleting B from A, B, C selects A, and deleting A
            // selects B. With one item or none, nothing is reselected.
            if (ListBox.Items.Count > 1)
            {
                if (ListBox.SelectedIndex > 0)
                {
                    SelectedProfile = (string)((ListBoxItem)ListBox.Items.GetItemAt(ListBox.SelectedIndex - 1)).Content;
                }
                else
                {
                    SelectedProfile = (string)((ListBoxItem)ListBox.Items.GetItemAt(ListBox.SelectedIndex + 1)).Content;
                }
            }
            else
            {
                SelectedProfile = null;
            }
            this.Cursor = Cursors.Arrow;
            myMain.IsEnabled = true;
            cf.OnSettingChange(null);
            clearBgEffect();
            cf.OnPaint(null);
        }
        private void lbi_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click shows the switch dialog at once and raises ProfileChangeStart 1 s
            // later through dt_Tick4.
            dt_pool4.Start(); // ClickEvent wait 1 sec
            drawBgEffect();
            Storyboard sb = (Storyboard)this.FindResource("MySwDialogShow");
            sb.Begin(this);
            return;
        }
        private void ndsSwitchProfile(object sender, RoutedEventArgs e)
        {
            // The switch button blurs the main area and starts the same 1 s delay;
            // ProfileChangeStart then disables the buttons and queues the switch.
            drawBgEffect();
            dt_pool4.Start();
        }
        private void dt_Tick4(Object sender, EventArgs e)
        {
            dt_pool4.Stop();
            // Raising the event, rather than calling the switch directly, routes every start
            // through cf_ProfileChangeStart and its button handling.
            cf.OnProfileChangeStart(null);
        }
        // ndsSwichProfileThread Delegate Section
        private delegate void ndsSwitchProfileThreadDelegate(object sender);

        // ndsSwitchProfileThread
        private void ndsSwitchProfileThread(object sender)
        {
            // The name is the string captured when the switch was queued. A nonzero result only
            // reaches ndsDBGError; the switch dialog is hidden only by cf_ProfileChangeFinish.
            if (!CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                            new ndsSwitchProfileThreadDelegate(ndsSwitchProfileThread), sender);
                return;
            }
            // Switch selected profile
            string stPfname = (string)sender;
            int rc = CFWRP_NDS_SwitchProfile(stPfname, stWndHandle);
            if (rc != 0)
            {
                ndsDBGError(0, rc, "ndsSwitchProfileThread", "CFWRP_NDS_SwitchProfileThread");
            }
        }
        /// <summary>
        /// Reads the live settings with the clear, current read, InitPF(0) and memory read
        /// sequence, then writes their stCaptureDate to CurrentProfileCreated under the current
        /// user's key. A failed current read throws; a failed clear or memory read returns;
        /// registry errors are ignored.
        /// </summary>
        private void cfWriteCurrentProfile()
        {
            CFWRP_NDS_PF tmpNds_Pf = new CFWRP_NDS_PF();
            int rc = CFWRP_NDS_GetProfileMemClear();
            if (rc != 0)
            {
                ndsDBGError(0, rc, "ndsShowPropaties", "CFWRP_NDS_GetProfileMemClear");
                return;
            }
            rc = CFWRP_NDS_GetCurrentProfile(tmpNds_Pf);
            if (rc != 0)
            {
                ndsDBGError(0, rc, "ndsShowPropaties", "CFWRP_NDS_GetProfile");
                throw new Exception("CFWRP_NDS_GetProfile");
            }
            tmpNds_Pf.InitPF(0);
            rc = CFWRP_NDS_GetMemProfile(tmpNds_Pf);
            if (rc != 0)
            {
                ndsDBGError(0, rc, "ndsSwitchProfileThread", "CFWRP_NDS_GetMemProfile");
                return;
            }
            string stRegKey = "SOFTWARE\\SOLVIMEX\\ConfigFree\\";
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(stRegKey))
                {
                    rk.SetValue("CurrentProfileCreated", tmpNds_Pf.stCaptureDate);
                    rk.Close();
                }
            }
            catch (Exception)
            {
            }
            stRegKey = null;
        }
        /// <summary>
        /// Apply does not save anything itself: it blurs and disables the main area and requests a
        /// paint, and dt_Tick5 moves focus to the dialog's Cancel button a second later. Saving
        /// happens in ndsApplyOK.
        /// </summary>
        private void ButtonApply_Click(object sender, RoutedEventArgs e)
        {
            dt_pool5.Start();  // 作業中ダイアログ表示を1秒待たせる
            myMain.IsEnabled = false;
            drawBgEffect();
            cf.OnPaint(null);
        }
        /// <summary>
        /// Validates the edited home pages, proxy and name, then writes the profile through
        /// ApplyProfile. If the edited profile is the native selected one, it is switched to again.
        /// Every path ends at EndApply, which rebuilds the list and restores the window.
        /// </summary>
        private void ndsApplyOK(Object sender, RoutedEventArgs e)
        {
            ListBox.SelectionChanged -= new SelectionChangedEventHandler(ListBox_SelectionChanged);
            // Check HomePage and Start Page
            string SelectedTargetProfile = null;
            // Lines are split on \n and trimmed, so \r\n endings work. Blank lines and about:blank
            // skip validation. A blank line becomes about:blank only while nothing has been
            // collected yet; for example, text starting with an empty line gets about:blank as its
            // first line.
            String[] strHomepages = PRO_TextBoxHomepage.Text.Split("\n".ToCharArray());
            TextBox tbTmp_Homepage = new TextBox();
            foreach (string strHomepage in strHomepages)
            {
                String currentHomePage = strHomepage.Trim();
                if ((currentHomePage.CompareTo("") != 0)
                 && (currentHomePage.ToLower().CompareTo("about:blank") != 0)
                   )
                {
                    // IP address is accepted as it is
                    if (
                        Regex.IsMatch(currentHomePage,
                                      @"^([0-9]{1,3})\.([0-9]{1,3})\.([0-9]{1,3})\.([0-9]{1,3})$")
                       )
                    {

                    }
                    else
                    {
                        // Four dot-separated groups of 1 to 3 digits pass unchanged. Any other
                        // entry must start with one of the listed URI characters; otherwise the
                        // message is shown and the apply stops.
                        using (cfMuiString.MuiString ms =
                            new cfMuiString.MuiString())
                        {
                            if (Regex.IsMatch(currentHomePage, @"^[-_.!~*'()a-zA-Z0-9;/?:@&=+$,%#]+"))
                            {
                                // DNS name check
                                if (
                                    Regex.IsMatch(currentHomePage, @"([0-9]\.)+[0-9]") ||
                                    Regex.IsMatch(currentHomePage, @"^\.") ||
                                    Regex.IsMatch(currentHomePage, @"\.$") ||
                                    !Regex.IsMatch(currentHomePage, @"\.")
                                   )
                                {
                                    // The DNS checks only warn. An entry containing a digit, a dot
                                    // and a digit in a row (such as x1.2y), starting or ending
                                    // with a dot, or having no dot (such as intranet) shows the
                                    // message but is still kept and saved.
                                    MessageBox.Show(ms.LoadString("IDS_CFCHG_INVALID_PARAMETER") + " " + ms.LoadString("IDS_DOCTOR_IE_HOMEPAGE") + " : "
                                                    + currentHomePage);
                                }
                            }
                            else if (!currentHomePage.Equals(""))
                            {
                                MessageBox.Show(ms.LoadString("IDS_CFCHG_INVALID_PARAMETER") + " " + ms.LoadString("IDS_DOCTOR_IE_HOMEPAGE") + " : "
                                                + currentHomePage);
                                goto EndApply;
                            }
                        }
                    }
                    // Accepted lines are collected with \r\n endings and written back to the text
                    // box, so the box shows the normalized list even if a later check stops the
                    // apply.
                    tbTmp_Homepage.Text += currentHomePage + "\r\n";
                }
                else
                {
                    if ((currentHomePage.CompareTo("") == 0) && (tbTmp_Homepage.Text.Trim().CompareTo("") == 0))
                    {
                        tbTmp_Homepage.Text += "about:blank\r\n";
                    }
                    else
                    {
                        tbTmp_Homepage.Text += currentHomePage + "\r\n";
                    }
                }
            }
            PRO_TextBoxHomepage.Text = tbTmp_Homepage.Text;
            // Check Proxy server
            if (!Regex.IsMatch(PRO_TextBoxProxy.Text, @"^([0-9]{1,3})\.([0-9]{1,3})\.([0-9]{1,3})\.([0-9]{1,3}):?([0-9]{0,5})$"))
            {
                // A proxy of four digit groups, with an optional colon and up to 5 port digits,
                // passes. Other text that starts with a listed URI character must contain a dot,
                // must not start or end with one, and must have no digit-dot-digit run; otherwise
                // the apply stops. Example: proxy:8080 fails because it has no dot. An empty proxy
                // matches neither pattern and is accepted.
                using (cfMuiString.MuiString ms =
                    new cfMuiString.MuiString())
                {
                    if (Regex.IsMatch(PRO_TextBoxProxy.Text, @"^[-_.!~*'()a-zA-Z0-9;/?:@&=+$,%#]+"))
                    {
                        // DNS name check
                        if (
                            Regex.IsMatch(PRO_TextBoxProxy.Text, @"([0-9]\.)+[0-9]") ||
                            Regex.IsMatch(PRO_TextBoxProxy.Text, @"^\.") ||
                            Regex.IsMatch(PRO_TextBoxProxy.Text, @"\.$") ||
                            !Regex.IsMatch(PRO_TextBoxProxy.Text, @"\.") ||
                            PRO_TextBoxProxy.Text.Trim() == ""
                           )
                        {
                            MessageBox.Show(ms.LoadString("IDS_CFCHG_INVALID_PARAMETER") + " " + ms.LoadString("IDS_DOCTOR_PROXY_SETTINGS") + " : "
                                            + PRO_TextBoxProxy.Text);
                            goto EndApply;
                        }
                    }
                }
            }
            // Get the target Profile name
            ListBoxItem SelectedItem = (ListBoxItem)ListBox.SelectedItem;
            int idxSelectedItem = ListBox.Items.IndexOf(SelectedItem);
            string tmpStr = PRO_TextBoxName.Text.Trim();
            // Same name rules as for adding: a blank name, a backslash after the first character,
            // or the exact word Current stops the apply.
            if (tmpStr == "" || tmpStr.IndexOf('\\') > 0 || tmpStr.CompareTo("Current") == 0)
            {
                ndsDBGError(1, 0, "ndsApplyOK", "PRO_TextBoxName = null");
                goto EndApply;
            }
            if (SelectedItem != null)
            {
                // Unlike the add check, this duplicate test is case-sensitive and uses the
                // untrimmed text. It skips the edited item by its index. On a clash, the first
                // item is selected and the apply stops.
                foreach (ListBoxItem lbi in ListBox.Items)
                {
                    if ((String)lbi.Content == PRO_TextBoxName.Text && idxSelectedItem != ListBox.Items.IndexOf(lbi))
                    {
                        using (cfMuiString.MuiString ms =
                            new cfMuiString.MuiString())
                        {
                            MessageBox.Show(ms.LoadString("IDS_PROPAGE_SAMENAME"));
                        }
                        ListBox.SelectedIndex = 0;
                        goto EndApply;
                    }
                }
                String currentProfilename = (string)SelectedItem.Content;
                // SelectedTargetProfile holds the name from the text box, so EndApply can reselect
                // the profile under that name after the rebuild.
                SelectedTargetProfile = PRO_TextBoxName.Text;

                // Apply Profile
                ApplyProfile();
                // After the write, the native selected name is compared with the list item's text,
                // which still holds the name from before this apply. On a match, dt_pool4 starts a
                // switch to the selected item 1 s later.
                CFWRP_NDS_PF_SELECTED pf_SELECTED = new CFWRP_NDS_PF_SELECTED();
                int rc = CFWRP_NDS_GetSelectedProfileSZ(pf_SELECTED);
                if (rc != 0)
                {
                    ndsDBGError(1, rc, "ndsUpdateProfile", "CFWRP_NDS_GetSelectedProfileSZ");
                }
                else if (pf_SELECTED.stPFname == (string)((ListBoxItem)ListBox.SelectedItem).Content)
                {
                    dt_pool4.Start();
                }
            }
            else
            {
                ndsDBGError(1, 0, "ndsUpdateProfile", "Selected lbi = null");
            }
        EndApply:
            ndsShowProfiles();
            // After the rebuild, the item whose name equals SelectedTargetProfile is selected.
            // When the apply stopped early, SelectedTargetProfile is null and nothing is selected
            // here.
            for (int i = 0; i < ListBox.Items.Count; i++)
            {
                // Set SelectedProfilePos
                ListBoxItem lbiTmp = (ListBoxItem)ListBox.Items.GetItemAt(i);
                if ((SelectedTargetProfile != null) && (SelectedTargetProfile == (string)lbiTmp.Content))
                {
                    ((ListBoxItem)ListBox.Items.GetItemAt(i)).IsSelected = true;
                }
            }
            myMain.IsEnabled = true;
            clearBgEffect();
            cf.OnPaint(null);
            ListBox.SelectionChanged += new SelectionChangedEventHandler(ListBox_SelectionChanged);
            return;
        }
        /// <summary>
        /// Builds a new profile structure from the edit controls and writes it through
        /// CFWRP_NDS_ModifyProfile. The selected list item's name identifies the target, and
        /// PRO_TextBoxName supplies stPFname.
        /// </summary>
        private void ApplyProfile()
        {
            // Edit Edited_PF
            CFWRP_NDS_PF Nds_PF = new CFWRP_NDS_PF();
            Nds_PF.stPFname = PRO_TextBoxName.Text;
            Nds_PF.stComment = PRO_TextBoxComment.Text;
            Nds_PF.ISINFO_stProxyServer = PRO_TextBoxProxy.Text;
            // Trailing line breaks are dropped first: the text ends in one per line, and the
            // terminators of the stored secondary list come back as empty lines.
            string[] HomePageArray = PRO_TextBoxHomepage.Text.TrimEnd().Split("\n".ToCharArray());
            // The first line is the primary home page; the remaining lines form the secondary
            // list. Each entry there is followed by &null;, and a blank line is stored as a bare
            // &null;. One more &null; closes the list, and with no secondary lines the value is
            // &null;&null;. Example: the lines p and s give the primary p and the secondary
            // s&null;&null;.
            if (HomePageArray[0] != "" || HomePageArray[0] != null)
            {
                Nds_PF.ISINFO_stHomePage = HomePageArray[0].Trim();
            }
            string stSecondaryHomePage = null;
            for (int j = 1; j < HomePageArray.Length; j++)
            {
                string tmpStr = HomePageArray[j].Trim();
                if (tmpStr != "" && tmpStr != null && tmpStr != "about:blank")
                {
                    stSecondaryHomePage += HomePageArray[j].Trim() + "&null;";
                }
                else if (tmpStr == "about:blank")
                {
                    stSecondaryHomePage += "about:blank&null;";
                }
                else
                {
                    stSecondaryHomePage += "&null;";
                }
            }
            if (stSecondaryHomePage != null)
            {
                stSecondaryHomePage += "&null;";
            }
            else
            {
                stSecondaryHomePage = "&null;&null;";
            }
            Nds_PF.ISINFO_stSecondaryHomePage = stSecondaryHomePage;
            Nds_PF.stRunApp = PRO_TextExec.Text;
            int tmpFlag = 0;
            if (CheckBox_ASwitch1.IsChecked == true)
            {
                tmpFlag |= 1;
            }
            if (CheckBox_ASwitch2.IsChecked == true)
            {
                tmpFlag |= 2;
            }
            Nds_PF.dwAutoswitchFlag = tmpFlag;
            Nds_PF.SUINFO_bUseUacElevation = 0;
            if (PRO_CheckBoxUAC.IsChecked == true)
            {
                Nds_PF.SUINFO_bUseUacElevation = 1;
            }
            Nds_PF.SECURITY_dwFirewall = 0;
            if (PRO_CheckBoxFirewall.IsChecked == true)
            {
                Nds_PF.SECURITY_dwFirewall = 1;
            }
            Nds_PF.SECURITY_dwFileShare = 0;
            if (PRO_CheckBoxSharing.IsChecked == true)
            {
                Nds_PF.SECURITY_dwFileShare = 1;
            }
            // Set ConnectionEntry->Dialup
            // An empty WAN list (no devices, or the entry count query failed) stores no entry.
            string selectedWAN = (ComboBox_WAN.SelectedItem == null) ? null : (string)((ComboBoxItem)ComboBox_WAN.SelectedItem).Content;
            Nds_PF.DUINFO_stDefaultEntry = selectedWAN;

            // Redial items 1 to 3 store 15, 30 and 60; item 0, or no selection, stores 0.
            switch (DialupComboBoxRedial.SelectedIndex)
            {
                case 1:
                    Nds_PF.DUINFO_dwRetryTime = 15;
                    break;
                case 2:
                    Nds_PF.DUINFO_dwRetryTime = 30;
                    break;
                case 3:
                    Nds_PF.DUINFO_dwRetryTime = 60;
                    break;
                default:
                    Nds_PF.DUINFO_dwRetryTime = 0;
                    break;
            }
            Nds_PF.DUINFO_stRunApp = DialupTextBox.Text.Trim();
            // The target is read from the selected item, which the caller has already checked is
            // not null. A modify failure only reaches ndsDBGError, and the caller goes on to the
            // switch check either way.
            string stTarget = (string)((ListBoxItem)ListBox.SelectedItem).Content;

            if (stTarget == null)
            {
                ndsDBGError(1, 0, "ApplyProfile", "stTarget == null");
                return;
            }

            int rc;
            rc = CFWRP_NDS_ModifyProfile(stTarget, Nds_PF);
            if (rc != 0)
            {
                ndsDBGError(1, 0, "ApplyProfile", "CFWRP_NDS_ModifyProfile");
            }
        }
        private void ndsDBGError(int i, int err, string function, string error)
        {
        }
        /// <summary>
        /// Assigns localized strings to controls by resource key. The property to set is chosen
        /// from each control's exact runtime type name, so a control of an unlisted type, or of a
        /// subclass, gets no text. Hashtable.Add throws on a repeated key, so each key can label
        /// only one control here.
        /// </summary>
        private void ndsInitNLS()
        {
            Hashtable NLSList = new Hashtable();
            NLSList.Add("IDS_CFMAIN_PAGE_PROFILE_TITLE", Guide_Label1);
            NLSList.Add("IDS_USEGUIDE_DEVICE", Guide_Label2);
            NLSList.Add("IDS_PROPAGE_CAP_PROFILE_LIST", Guide_Label3);
            NLSList.Add("IDS_TRAY_PROPERTY", Guide_Label4);
            NLSList.Add("IDS_PROPAGE_ASWITCH", CheckBox_ASwitch1);
            NLSList.Add("IDS_MAIN_BT_DETAIL", PRO_Label2);
            NLSList.Add("IDS_ADDDLG_ICON", PRO_ButtonIcon);
            NLSList.Add("IDS_ADDDLG_PFNAME", PRO_LabelName);
            NLSList.Add("IDS_ADDDLG_COMMENT", PRO_LabelComment);
            NLSList.Add("IDS_DOCTOR_PROXY_SETTINGS", PRO_LabelProxy);
            NLSList.Add("IDS_DOCTOR_IE_HOMEPAGE", PRO_LabelHomepage);
            NLSList.Add("IDS_PROPAGE_FW", PRO_CheckBoxFirewall);
            NLSList.Add("IDS_PROPAGE_SHARE", PRO_CheckBoxSharing);
            NLSList.Add("IDS_AUTORUNDLG_SELITEM", PRO_LabelExec);
            NLSList.Add("IDS_AUTORUNDLG_BROWSE", PRO_ButtonBrowse);
            NLSList.Add("IDS_INSTALL5", PRO_CheckBoxUAC);
            NLSList.Add("IDS_ASDLG_LAN", LAN_LabelName);
            NLSList.Add("IDS_UNAVAILABLE", LAN_LabelStatus);
            NLSList.Add("IDS_ASDLG_WLAN", WLAN_LabelName);
            NLSList.Add("IDS_ASDLG_DIALUP", WWAN_LabelName);
            NLSList.Add("IDS_ASDLG_AUTORUN", DialupLabel);
            NLSList.Add("IDS_DIALUP_REDIAL", DialupRedial);
            NLSList.Add("IDS_BROWSER_CLASS_BLUETOOTH", BT_LabelName);
            NLSList.Add("IDS_OK", PRO_ButtonOK);
            NLSList.Add("IDS_CANCEL", PRO_ButtonCancel);
            NLSList.Add("IDS_MSG_DELETE_PROFILE", PRO_Del_LabelFillName);
            NLSList.Add("IDS_WARNING_CONTINUE", PRO_Up_LabelFillName);
            NLSList.Add("IDS_MAIN_BT_ADD", ButtonAdd);
            NLSList.Add("IDS_MAIN_BT_DELETE", ButtonDelete);
            NLSList.Add("IDS_MAIN_BT_SWITCH", ButtonSwitch);
            NLSList.Add("IDS_MSG_SWITCING", PRO_Sw_LabelFillName);
            NLSList.Add("IDS_PROPAGE_CAPTURE_DATE", PRO_Labal_Date);
            NLSList.Add("IDS_BROWSER_EXPORT", ButtonExport);
            NLSList.Add("IDS_BROWSER_IMPORT", ButtonImport);
            NLSList.Add("IDS_APPLY", ButtonApply);
            NLSList.Add("IDS_CLOSE", ButtonClose);
            NLSList.Add("IDS_TIPS_HELP", ButtonHelp);
            NLSList.Add("IDS_TRAY_DOCTOR", ButtonDoctor);
            NLSList.Add("IDS_PROFILE_TAB1", Header1);
            NLSList.Add("IDS_PROFILE_TAB2", Header2);
            NLSList.Add("IDS_PROFILE_TAB3", Header3);
            NLSList.Add("IDS_PROFILE_TAB4", Header4);
            NLSList.Add("IDS_BROWSER_RNAME_DIALUP", DialupModem);
            // The window itself is in the table so that its title is set in the same loop.
            NLSList.Add("IDS_NDS_MAINTITLE", this);
            using (cfMuiString.MuiString ms = new cfMuiString.MuiString())
            {
                foreach (DictionaryEntry DE in NLSList)
                {
                    String Control = DE.Value.GetType().ToString();
                    switch (Control)
                    {
                        case "System.Windows.Controls.Button":
                            Button bf = (Button)DE.Value;
                            bf.Content = ms.LoadString((string)DE.Key);
                            break;
                        case "System.Windows.Controls.CheckBox":
                            CheckBox cb = (CheckBox)DE.Value;
                            cb.Content = ms.LoadString((string)DE.Key);
                            break;
                        case "System.Windows.Controls.Label":
                            Label lb = (Label)DE.Value;
                            lb.Content = ms.LoadString((string)DE.Key);
                            break;
                        case "System.Windows.Controls.TextBlock":
                            TextBlock tb = (TextBlock)DE.Value;
                            tb.Text = ms.LoadString((string)DE.Key);
                            break;
                        case "System.Windows.Controls.TabItem":
                            TabItem tab = (TabItem)DE.Value;
                            tab.Header = ms.LoadString((string)DE.Key);
                            break;
                        // The title includes Guide_Label1's text, loaded here by its own key
                        // because the Hashtable's order is not the order of the entries.
                        case "cfmain.Window3":
                            Title = ms.LoadString((string)DE.Key)
                                + " (" + ms.LoadString("IDS_CFMAIN_PAGE_PROFILE_TITLE") + ")";
                            break;
                    }
                }
                NLSList.Clear();
                // The redial list is rebuilt with the disabled choice selected. Its items must
                // come out in the order added (0, 15, 30, 60), since ndsGetConnEntry and
                // ApplyProfile map items 0 to 3 to those seconds.
                DialupComboBoxRedial.Items.Clear();
                {
                    Dictionary<String, String> dict_Redial = new Dictionary<String, String>();
                    dict_Redial.Add("0", "IDS_DISABLE");
                    dict_Redial.Add("15", "IDS_DIALUP_REDIAL15");
                    dict_Redial.Add("30", "IDS_DIALUP_REDIAL30");
                    dict_Redial.Add("60", "IDS_DIALUP_REDIAL60");
                    foreach (string st in dict_Redial.Values)
                    {
                        ComboBoxItem item2 = new ComboBoxItem();
                        item2.Content = ms.LoadString(st);
                        if (st == "IDS_DISABLE")
                        {
                            item2.IsSelected = true;
                        }
                        DialupComboBoxRedial.Items.Add(item2);
                    }
                    dict_Redial.Clear();
                }
            }
        }
        /// <summary>
        /// Static because it is registered as an HwndSource hook and reaches the window only
        /// through the static cf. Setting handled to true stops WPF's further processing of that
        /// message; all other messages pass through with handled left false, and the result is
        /// always IntPtr.Zero.
        /// </summary>
        protected static IntPtr WndProc(
            IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case 0x007E:    // WM_DISPLAYCHANGE
                    // A display change raises DisplayChange, and cf_DisplayChange then chooses
                    // between the normal and the compact sizes.
                    cf.OnDisplayChange(null);
                    handled = true;
                    break;
                case 9024:      // Settings applied
                    // Message 9024 ends a profile switch: ProfileChangeFinish removes the blur,
                    // hides the switch dialog and requests a button refresh.
                    cf.OnProfileChangeFinish(null);
                    handled = true;
                    break;
            }

            return IntPtr.Zero;
        }
    }
}
