/*
 * Runs a WPF radar window that shows nearby wireless networks and Bluetooth devices as star
 * buttons around a central ellipse. Background worker threads gather device data, and dispatcher
 * timers poll them and add, move or remove stars on AerialRoot. The two modes share one pair of
 * timers: staWiRadar and staBtRadar start threads and ticks, and stpWiRadar and stpBtRadar stop
 * them, so a mode change must stop and clear the old mode before cAerialStar.setMode changes
 * ctrl.mode. A three-second switch timer watches the radio switch and a registry command value,
 * and a kill timer closes the window after the configured idle minutes; dialog-open flags pause
 * that timer and block hover effects. Presses either drag the window, with a decaying glide that
 * bounces off the screen edges, or, from the PC icon, draw a line to a star that opens a connect
 * dialog, while WPS runs in a helper process that reports back through a posted window message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Threading;
using Microsoft.Win32;
using cf_gesture;
using cfMuiString;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Windows7.Sensors;
using System.Net.NetworkInformation;
using System.Net;
using System.Diagnostics;
using System.Windows.Interop;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.ServiceProcess;
using System.Management;
using System.Media;
using System.Windows.Resources;

namespace cfmain {
	public class Window2 : Window, IComponentConnector {
		/// <summary>
		/// The WPS helper process. ButtonWPS_Connect_Click fills its StartInfo and starts it,
		/// dt_pool1_Tick reads HasExited and ExitCode, and WPS_Interrupt_Click posts to its main
		/// window or kills it. The same Process object is reused for every run.
		/// </summary>
		private System.Diagnostics.Process prWps = new System.Diagnostics.Process();
		
		#region Public Variants
		/// <summary>
		/// Cursor position inside the window when a window drag starts. Window2_MouseMove moves the
		/// window by the offset of the current cursor position from this point, which keeps the
		/// grabbed point under the cursor.
		/// </summary>
		public static Point mouse_p;
		/// <summary>
		/// Set by whoever creates the window, before it loads; when true, dt_Tick3 opens the WPS
		/// dialog as soon as the splash ends.
		/// </summary>
		public bool bWPS = false;
		/// <summary>
		/// Exit code of the WPS helper, reset to 0 at each start and captured by dt_pool1_Tick once
		/// the process has exited; it is appended in hex to the error text only when negative.
		/// </summary>
		public int dwExitCode = 0;

		/// <summary>
		/// One-shot timer whose handler changes with the phase: dt_Tick3 after the splash, dt_Tick
		/// after a reform start, dt_Tick2 after the transform. dt_Tick3 and dt_Tick2 set it to
		/// null, and dt_anim1_Tick creates a new one.
		/// </summary>
		DispatcherTimer dt = new DispatcherTimer();
		/// <summary>
		/// Device poll timer shared by both modes. Its Tick is dtWiFi_Tick or dtBT_Tick depending
		/// on which sta*Radar attached it, at 250 ms normally and 5000 ms while the pointer is over
		/// the radar.
		/// </summary>
		DispatcherTimer dtNormal = new DispatcherTimer();
		/// <summary>
		/// Star animation timer at 100 ms, running dtWiMoving_Tick or dtBtMoving_Tick for the
		/// current mode.
		/// </summary>
		DispatcherTimer dtMoving = new DispatcherTimer();
		/// <summary>
		/// Delay timer for the connect dialog: dtConnectWindow_Show, dtAerialConnectOK or
		/// dtAerialConnectCancel runs one second after the triggering action, and each handler
		/// detaches itself when it has done its work.
		/// </summary>
		DispatcherTimer dtAnim = new DispatcherTimer();
		/// <summary>
		/// Polls for WPS completion every five seconds through dt_pool1_Tick.
		/// </summary>
		DispatcherTimer dtWPStimer = new DispatcherTimer();
		/// <summary>
		/// Fires once, 130 seconds after a WPS start, and marks the run finished with a timeout
		/// error when no result has arrived by then.
		/// </summary>
		DispatcherTimer dtWPStimeout = new DispatcherTimer();

		/// <summary>
		/// Single-purpose delay timers: 1 waits for the transform animation, 2 resets the WPS
		/// dialog, 3 clears bWPSConnected after ten seconds, and 4 and 5 move keyboard focus into
		/// the result and connect dialogs half a second after they appear.
		/// </summary>
		DispatcherTimer dt_anim1 = new DispatcherTimer();
		DispatcherTimer dt_anim2 = new DispatcherTimer();
		DispatcherTimer dt_anim3 = new DispatcherTimer();
		DispatcherTimer dt_anim4 = new DispatcherTimer();
		DispatcherTimer dt_anim5 = new DispatcherTimer();

		/// <summary>
		/// Holds the shared device state in its static ctrl (mode, per-device enabled flags, device
		/// ids, connected stars, styles), which this class reads and writes throughout.
		/// </summary>
		cf_AerialStar.AerialStar cAerialStar = new cf_AerialStar.AerialStar();
		/// <summary>
		/// Computes WiFi-mode star positions; its update methods return the stars whose position or
		/// status changed, and updateWifiStarPos applies those to the canvas.
		/// </summary>
		cf_WiFiStar.WiFiStar cWiFiStar = new cf_WiFiStar.WiFiStar();
		/// <summary>
		/// Bluetooth counterpart of cWiFiStar; updateBtStarPos applies the stars it returns.
		/// </summary>
		cf_BTStar.BTStar cBTStar = new cf_BTStar.BTStar();
		
		/// <summary>
		/// Per-device enable settings as RETURN values. WiFi and LAN keep these defaults; WiMAX, 3G
		/// and GPS are read from HKLM in Window2_Loaded. A device is polled only when it has a
		/// device id and its flag is not RETURN.FALSE.
		/// </summary>
		private int EnableWiFi = (int)RETURN.TRUE;
		private int EnableLAN = (int)RETURN.TRUE;
		private int EnableWiMAX = (int)RETURN.TRUE;
		private int Enable3G = (int)RETURN.TRUE;
		private int EnableGPS = (int)RETURN.TRUE;
		/// <summary>
		/// Selects the WPS helper ButtonWPS_Connect_Click starts: RETURN.TRUE, RETURN.WCN and a
		/// third value each name one executable, and any other value ends a connect attempt at once
		/// with NOT_SUPPORT. It also picks the WiFi-mode storyboard and gates enabling the WPS
		/// buttons.
		/// </summary>
		private int EnableWPS = (int)RETURN.NULL;
		private int EnableBluetooth = (int)RETURN.FALSE;
		/// <summary>
		/// Filled from the string resources in ndsInitNLS.
		/// </summary>
		private string stHttpQueryPage = null;
		/// <summary>
		/// Read from HKLM on Windows 6.1 or later; any value other than RETURN.FALSE switches
		/// EnableWPS to RETURN.WCN.
		/// </summary>
		private int EnableWCN = (int)RETURN.NULL;

		/// <summary>
		/// True while the window is in, or returning from, the Window1 view. A creator that sets it
		/// before Load gets the short reform start; while it is true, Window_MouseLeftButtonDown
		/// starts no window drag.
		/// </summary>
		public bool IsReformed;
		/// <summary>
		/// GoDoctor's transform leads dt_anim1_Tick to create or reuse this Window1, and dt_Tick2
		/// shows it and closes this window once its IsTransformedAD is true.
		/// </summary>
		public Window1 w1;

		/// <summary>
		/// Last cursor position read in Window2_MouseMove. It is static and keeps its value between
		/// moves, so the movement log uses the previous value when no drag is in progress.
		/// </summary>
		public static Point p;
		public static double px, py;
		#endregion

		#region Private Variants
		/// <summary>
		/// One thread per device worker, running that worker's getDeviceInfo. They are started by
		/// staWiRadar or staBtRadar and ended by stpWiRadar or stpBtRadar, which set a field to
		/// null only when its thread was alive.
		/// </summary>
		private Thread wlnThread = null;
		private Thread wmxThread = null;
		private Thread mbnThread = null;
		private Thread gpsThread = null;
		private Thread lanThread = null;
		private Thread btThread = null;
		private Thread rfThread = null;

		/// <summary>
		/// Device workers. The poll ticks call getStatus to collect a bit mask of new results and
		/// call doNext after those results have been applied to the canvas.
		/// </summary>
		WorkerWifi wlnWorker = new WorkerWifi();
		WorkerWimax wmxWorker = new WorkerWimax();
		WorkerMbn mbnWorker = new WorkerMbn();
		WorkerGps gpsWorker = new WorkerGps();
		WorkerLan lanWorker = new WorkerLan();
		WorkerBluetooth btWorker = new WorkerBluetooth();
		WokerRfCtrl rfWorker = new WokerRfCtrl();

		/// <summary>
		/// Last value read from the OpenCommand registry value by dtSWTimer_Tick; a positive value
		/// is acted on once and the registry value is reset to COMMAND.NULL first.
		/// </summary>
		private int nCommand;

		/// <summary>
		/// Native WLAN API state for the static dot11 helpers. Each helper opens and closes its own
		/// handle, so these only carry values between calls within one helper.
		/// </summary>
		private static IntPtr clientHandle;
		private static uint negotiatedVersion;
		private static Guid InterfaceGuid;

		/// <summary>
		/// Gesture API declarations; Window2_ContentRendered sets the gesture configuration and
		/// DecodeGesture reads and closes the gesture info handle of each WM_GESTURE message.
		/// </summary>
		[DllImport("user32", EntryPoint = "RegisterGestureHandlerWindow")]
		static extern public int RegisterGestureHandlerWindow(
			[In] IntPtr hWnd,
			[In] uint ulFlags
			);

		[DllImport("user32", EntryPoint = "GetGestureInfo", SetLastError = true)]
		public static extern bool GetGestureInfo(
			[In] IntPtr hGestureInfo,
			[In] ref GESTUREINFO pGestureInfo
		);

		[DllImport("user32", EntryPoint = "CloseGestureInfoHandle")]
		public static extern bool CloseGestureInfoHandle(
			[In] IntPtr hwnd
		);

		[DllImport("user32", EntryPoint = "SetGestureConfig", SetLastError = true)]
		public static extern bool SetGestureConfig(
			[In] IntPtr hwnd,
			[In] uint dwReserved,
			[In] uint cIDs, // count of GESTURECONFIG structures
			[In] ref GESTURECONFIG pGestureConfig,
			[In] uint cbSize); // size of individual GESTURECONFIG structures

		[DllImport("user32", EntryPoint = "GetGestureConfig", SetLastError = true)]
		public static extern bool GetGestureConfig(
			[In] IntPtr hwnd,
			[In] uint dwReserved,
			[In] uint dwFlags,
			[In] ref uint pcIDs, // count of GESTURECONFIG structures
			[In] ref GESTURECONFIG pGestureConfig,
			[In] uint cbSize);

		// Windows 7 supports API calls to set gesture configurations and process messages
		static uint gestureInfoSize;
		/// <summary>
		/// Marshal sizes filled by SetupStructSizes, which Window2_ContentRendered calls before
		/// SetGestureConfig; DecodeGesture puts gestureInfoSize into cbSize before reading.
		/// </summary>
		static uint gestureComInfoSize;
		static uint gestureConfigSize;

		[DllImport("kernel32", EntryPoint = "OutputDebugString")]
		static extern public void OutputDebugString(
			[In] string szDebugMsg
			);

		/// <summary>
		/// Sends message 3025 to this window and 3029 to the WPS helper; PostMessage queues the
		/// message and returns without waiting for it to be processed.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "PostMessage")]
		static extern public bool PostMessage(
			[In] IntPtr HWnd,
			[In] uint msg,
			[In] int wParam,
			[In] int lParam
			);

		[DllImport("shell32.dll", EntryPoint = "ShellExecuteA")]
		private static extern long ShellExecuteA(
			[In] int hWnd,
			[In] string lpOperation,
			[In] string lpFile,
			[In] string lpParameters,
			[In] string lpDirectory,
			[In] long nShowCmd
			);

		/// <summary>
		/// Native wireless helper library: connect by device id, SSID and key, disconnect, open and
		/// close the Bluetooth API, and read the switch and RF status into a CFWRP_AR_Status. A
		/// return equal to RETURN.SUCCESS means the call worked.
		/// </summary>
		[DllImport("CFWRPAR_CS.dll", EntryPoint = "CFWRP_WI_Connect")]
		private static extern int CFWRP_WI_Connect(
			[In] string pstDeviceID,
			[In] string pstSSID,
			[In] string pstKey
			);

		[DllImport("CFWRPAR_CS.dll", EntryPoint = "CFWRP_WI_Disconnect")]
		private static extern int CFWRP_WI_Disconnect();

		[DllImport("CFWRPAR_CS.dll", EntryPoint = "CFWRP_BT_OpenAPI")]
		private static extern int CFWRP_BT_OpenAPI();
		[DllImport("CFWRPAR_CS.dll", EntryPoint = "CFWRP_BT_CloseAPI")]
		private static extern int CFWRP_BT_CloseAPI();

		[DllImport("CFWRPAR_CS.dll", EntryPoint = "CFWRP_AR_GetWirelessCommunicationSwitchStatus")]
		private static extern int CFWRP_AR_GetWirelessCommunicationSwitchStatus(
			[In, Out] CFWRP_AR_Status pStatus
			);

		[DllImport("CFWRPAR_CS.dll", EntryPoint = "CFWRP_AR_GetRfStatus")]
		private static extern int CFWRP_AR_GetRfStatus(
			[In,Out] CFWRP_AR_Status pStatus
			);

		/// <summary>
		/// Plays a named sound; callers combine PlaySoundsFlag values, for example SND_ASYNC so the
		/// UI thread does not wait.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint = "PlaySound")]
		static extern private Boolean PlaySound(
			[In] string psSound,
			[In] IntPtr hmod,
			[In]PlaySoundsFlag fdwSound
			);

		/// <summary>
		/// Used by tosLoadString to copy a string resource from a loaded DLL into a StringBuilder
		/// of a given capacity.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "LoadString", CharSet = CharSet.Auto)]
		private static extern int LoadString(
			[In] IntPtr hInstance,
			[In] uint uID,
			[In,Out] StringBuilder lpBuffer,
			[In] int nBufferMax
			);

		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
		private static extern IntPtr LoadLibrary(
			[In] string lpFileName
			);

		[DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
		private static extern Boolean FreeLibrary(
			[In] IntPtr hLibModule
			);
		#endregion
		#region Private Constant values
		/// <summary>
		/// Window message values handled in WndProc; the GCI, GF and GID values below are compared
		/// against fields of the gesture structures.
		/// </summary>
		const int WM_GESTURE = 0x0119;
		const int WM_GESTURENOTIFY = 0x011A;
		const int WM_GESTURECOMMAND = 0x011D;
		const int WM_TOUCHDOWN = 0x0241;
		const int WM_TOUCHUP = 0x0242;
		const int WM_TABLET_QUERYSYSTEMGESTURESTATUS = 0x02CC;

		// Gesture Stuff
		const int GCI_COMMAND_ZOOM = 1;
		const int GCI_COMMAND_PAN = 2;
		const int GCI_COMMAND_ROTATE = 3;
		const int GCI_COMMAND_INERTIA = 4;
		const int GCI_COMMAND_TWOFINGERTAP = 5;
		const int GCI_COMMAND_ROLLOVER = 6;
		const int GCI_COMMAND_END = 255;

		const int TABLET_ENABLE_MULTITOUCHDATA = 0x01000000;
		const int GESTURE_STATUSF_ROTATE_ENABLE = 0x02000000;
		const int TABLET_DEFAULT_GESTURE_FORCE_ON = 0x08000000;

		const int TOUCHEVENTF_DOWN = 0x0002;
		const int TOUCHEVENTF_UP = 0x0004;
		const int TOUCHEVENTF_MOVE = 0x0001;

		const int GF_BEGIN = 0x00000001;
		const int GF_INERTIA = 0x00000002;
		const int GF_END = 0x00000004;

		const int GID_BEGIN = 1;
		const int GID_END = 2;
		const int GID_ZOOM = 3;
		const int GID_PAN = 4;
		const int GID_ROTATE = 5;
		const int GID_TWOFINGERTAP = 6;
		const int GID_ROLLOVER = 7;

		/// <summary>
		/// Signal quality thresholds on the 0–100 wlanSignalQuality scale. A value must exceed a
		/// threshold to enter the next band, so 10 still falls in the lowest band and 11 in the
		/// next.
		/// </summary>
		const uint SIGNAL_LOW = 10;
		const uint SIGNAL_POOR = 20;
		const uint SIGNAL_FAIR = 46;
		const uint SIGNAL_GOOD = 58;
		const uint SIGNAL_EXCELLENT = 78;
		const int ERROR_SUCCESS = 0;

		/// <summary>
		/// Last decoded gesture and its raw argument, recorded by DecodeGesture.
		/// </summary>
		static private int myCommand = (int)COMMAND.NULL;
		static private int myVelocity = 0;

		/// <summary>
		/// Which screen edge the glide last bounced off; dt_TickDrag records it in boundState.
		/// </summary>
		private enum BOUND_STATE
		{
			NONE = 0,
			UPPER = 1,
			LOWER = 2,
			LEFT = 3,
			RIGHT = 4,
		}

		/// <summary>
		/// True between a left press on the radar or a dialog root and its release, while
		/// Window2_MouseMove moves the window; leaving the radar or turning the wheel ends it
		/// early.
		/// </summary>
		static private bool bElipseDrag = false;

		/// <summary>
		/// WPS run state. bWPSfinished is set by WndProc on message 3025, by the timeout, or by a
		/// failed helper start, and dt_pool1_Tick acts on it; dwWPSstatus and dwWPSerror carry the
		/// result. bWPSConnected lasts ten seconds after a success and makes dtSWTimer_Tick skip
		/// the WiFi-mode radio checks.
		/// </summary>
		static private bool bWPSfinished = false;
		static private bool bWPSConnected = false;
		static public int dwWPSstatus = (int)COMTOOL.RETURN.FAIL;
		static public int dwWPSerror = (int)RETURN.NULL;
		/// <summary>
		/// bSWDiagClosed records that the user dismissed the switch warning so dtSWTimer_Tick stops
		/// showing it again; the *Opened flags mark open dialogs, which block hover effects and
		/// keep the kill timer from restarting.
		/// </summary>
		static private bool bSWDiagClosed = false;
		static private bool bSWDiagOpened = false;
		static private bool bWpsDiagOpened = false;
		static private bool bConDiagOpened = false;
		static private bool bTMShowOpened = false;
		/// <summary>
		/// Remember which timers WndProc paused for message 0x0218 with wParam 4 or 5, so wParam 7
		/// or 8 restarts only those.
		/// </summary>
		static private bool bResumeKT = false;
		static private bool bResumeSW = false;

		/// <summary>
		/// Idle time before the window closes itself; 0 minutes leaves the kill timer stopped.
		/// Loaded from HKCU RadarTimer in Window2_Loaded and saved by TM_Close_Click.
		/// </summary>
		static private TimeSpan tsKillTimer = TimeSpan.FromMinutes(5);
		/// <summary>
		/// Static timers outlive one window instance; Window2_ContentRendered recreates them if
		/// null and adds this instance's handlers, and Window2_Closing removes them.
		/// </summary>
		static private DispatcherTimer dtSWTimer = new DispatcherTimer();
		static private DispatcherTimer dtKillTimer = new DispatcherTimer();

		/// <summary>
		/// Connect-drag state: IsDrag is set by a press on the PC icon and cleared on release,
		/// IsConnected marks a release that landed on a star, and dragObj is the star button chosen
		/// for the connect dialog or star menu.
		/// </summary>
		static private bool IsDrag = false;
		static private bool IsConnected = false;
		static private Button dragObj = new Button();

		/// <summary>
		/// Latest switch and RF status words from the native helper; dwFnF8Status is tested against
		/// the per-radio ON bits of CFWRP_AR_STATUS. A failed read keeps the previous value.
		/// </summary>
		static private int dwSwitchStatus = 0;
		static private int dwFnF8Status = 0;
		#endregion

		#region Elements
		/// <summary>
		/// Named XAML elements, assigned by IComponentConnector.Connect while InitializeComponent
		/// loads the markup.
		/// </summary>
		internal cfmain.Window2 cfWindowRadar;
		internal System.Windows.Controls.Viewbox myViewBox;
		internal System.Windows.Controls.Canvas AerialRoot;
		internal System.Windows.Controls.Canvas Aerial;
		internal System.Windows.Controls.Label myPos;
		internal System.Windows.Shapes.Rectangle Rectangle1;
		internal System.Windows.Shapes.Ellipse Ellipse2;
		internal System.Windows.Media.GradientStop gradientE00;
		internal System.Windows.Media.GradientStop gradientE01;
		internal System.Windows.Media.GradientStop gradientE02;
		internal System.Windows.Media.GradientStop Line00;
		internal System.Windows.Media.GradientStop Line01;
		internal System.Windows.Media.GradientStop Line02;
		internal System.Windows.Media.GradientStop Line03;
		internal System.Windows.Media.GradientStop Line04;
		internal System.Windows.Media.GradientStop Line05;
		internal System.Windows.Media.GradientStop gradientE10;
		internal System.Windows.Media.GradientStop gradientE11;
		internal System.Windows.Media.GradientStop Line06;
		internal System.Windows.Media.GradientStop Line07;
		internal System.Windows.Media.GradientStop Line08;
		internal System.Windows.Media.GradientStop gradientE20;
		internal System.Windows.Media.GradientStop gradientE21;
		internal System.Windows.Media.GradientStop Line09;
		internal System.Windows.Media.GradientStop Line10;
		internal System.Windows.Media.GradientStop Line11;
		internal System.Windows.Media.GradientStop gradientE30;
		internal System.Windows.Media.GradientStop gradientE31;
		internal System.Windows.Media.GradientStop gradientE40;
		internal System.Windows.Media.GradientStop gradientE41;
		internal System.Windows.Media.GradientStop gradientE42;
		internal System.Windows.Media.GradientStop gradientE43;
		internal System.Windows.Media.ScaleTransform Ellipse2Scale;
		internal System.Windows.Media.RotateTransform EllipseAngle;
		internal System.Windows.Media.Effects.DropShadowBitmapEffect Ellipse2Shadow;
		internal System.Windows.Controls.Viewbox PC;
		internal System.Windows.Controls.Viewbox PC_ToolTip;
		internal System.Windows.Controls.TextBlock TipsPC;
		internal System.Windows.Controls.Button ButtonDoctor;
		internal System.Windows.Controls.TextBlock TipsDoctor;
		internal System.Windows.Controls.Button ButtonWiFi;
		internal System.Windows.Controls.TextBlock TipsWiFi;
		internal System.Windows.Controls.Button ButtonBT;
		internal System.Windows.Controls.TextBlock TipsBT;
		internal System.Windows.Controls.Button ButtonClose;
		internal System.Windows.Controls.TextBlock TipsClose;
		internal System.Windows.Controls.Button ButtonRefresh;
		internal System.Windows.Controls.TextBlock TipsRefresh;
		internal System.Windows.Controls.Button ButtonWPS;
		internal System.Windows.Controls.TextBlock TipsWPS;
		internal System.Windows.Controls.TextBlock LabelMode;
		internal System.Windows.Shapes.Ellipse Ellipse3;
		internal System.Windows.Media.ScaleTransform Ellipse3Scale;
		internal System.Windows.Shapes.Ellipse Ellipse4;
		internal System.Windows.Media.ScaleTransform Ellipse4Scale;
		internal System.Windows.Controls.Image Splash;
		internal System.Windows.Media.Effects.BlurBitmapEffect SplashBlur;
		internal System.Windows.Media.ScaleTransform SplashScale;
		internal System.Windows.Media.RotateTransform SplashAngle;
		internal System.Windows.Shapes.Path wlnMyConnection;
		internal System.Windows.Media.LineSegment wlnMyPoint;
		internal System.Windows.Media.ScaleTransform wlnMyLineScale;
		internal System.Windows.Media.RotateTransform wlnMyLineRotation;
		internal System.Windows.Shapes.Path ln1MyConnection;
		internal System.Windows.Media.LineSegment ln1MyPoint;
		internal System.Windows.Media.ScaleTransform ln1MyLineScale;
		internal System.Windows.Media.RotateTransform ln1MyLineRotation;
		internal System.Windows.Shapes.Path ln2MyConnection;
		internal System.Windows.Media.LineSegment ln2MyPoint;
		internal System.Windows.Media.ScaleTransform ln2MyLineScale;
		internal System.Windows.Media.RotateTransform ln2MyLineRotation;
		internal System.Windows.Shapes.Path wmxMyConnection;
		internal System.Windows.Media.LineSegment wmxMyPoint;
		internal System.Windows.Media.ScaleTransform wmxMyLineScale;
		internal System.Windows.Media.RotateTransform wmxMyLineRotation;
		internal System.Windows.Shapes.Path mbnMyConnection;
		internal System.Windows.Media.LineSegment mbnMyPoint;
		internal System.Windows.Media.ScaleTransform mbnMyLineScale;
		internal System.Windows.Media.RotateTransform mbnMyLineRotation;
		internal System.Windows.Shapes.Path gpsMyConnection;
		internal System.Windows.Media.LineSegment gpsMyPoint;
		internal System.Windows.Media.ScaleTransform gpsMyLineScale;
		internal System.Windows.Media.RotateTransform gpsMyLineRotation;
		internal System.Windows.Shapes.Path btMyConnection;
		internal System.Windows.Media.LineSegment btMyPoint;
		internal System.Windows.Media.ScaleTransform btMyLineScale;
		internal System.Windows.Media.RotateTransform btMyLineRotation;
		internal System.Windows.Controls.Canvas AerialConnect;
		internal System.Windows.Controls.Viewbox AerialConnectdialog;
		internal System.Windows.Controls.Viewbox WLAN_Image;
		internal System.Windows.Controls.Button AerialButton_Close;
		internal System.Windows.Controls.Label AerialLabel_SSID;
		internal System.Windows.Controls.TextBox AerialTextBox_SSID;
		internal System.Windows.Controls.Label AerialLabel_Encryption;
		internal System.Windows.Controls.PasswordBox AerialTextBox_Encryption;
		internal System.Windows.Controls.Button AerialButton_Connect;
		internal System.Windows.Controls.Button AerialButton_Cancel;
		internal System.Windows.Controls.Canvas WPSroot;
		internal System.Windows.Controls.Viewbox WPSdialog;
		internal System.Windows.Controls.Button WPS_Icon;
		internal System.Windows.Controls.Button WPS_Close;
		internal System.Windows.Controls.Button WPS_Connect;
		internal System.Windows.Controls.Button WPS_Retry;
		internal System.Windows.Controls.Button WPS_Cancel;
		internal System.Windows.Controls.Button WPS_Interrupt;
		internal System.Windows.Controls.Button WPS_Connect_OK;
		internal System.Windows.Controls.TextBlock WPS_TextBlock;
		internal System.Windows.Controls.TextBlock WPS_TextBlock2;
		internal System.Windows.Controls.TextBlock WPS_TextBlock3;
		internal System.Windows.Controls.ProgressBar WPS_ProgressBar;
		internal System.Windows.Shapes.Ellipse Ellipse5;
		internal System.Windows.Media.ScaleTransform Ellipse5Scale;
		internal System.Windows.Shapes.Ellipse Ellipse6;
		internal System.Windows.Media.ScaleTransform Ellipse6Scale;
		internal System.Windows.Controls.Canvas CONroot;
		internal System.Windows.Controls.Viewbox CONdialog;
		internal System.Windows.Controls.Button CON_Close;
		internal System.Windows.Controls.Button CON_Icon;
		internal System.Windows.Controls.Button CON_Close2;
		internal System.Windows.Controls.TextBlock CON_TextBlock;
		internal System.Windows.Controls.Canvas SWroot;
		internal System.Windows.Controls.Viewbox SWdialog;
		internal System.Windows.Controls.Button SW_Close;
		internal System.Windows.Controls.Button SW_Icon;
		internal System.Windows.Controls.Button SW_Close2;
		internal System.Windows.Controls.TextBlock SW_TextBlock;
		internal System.Windows.Controls.Canvas TMroot;
		internal System.Windows.Controls.Viewbox TMdialog;
		internal System.Windows.Controls.Button TM_Close;
		internal System.Windows.Controls.Button TM_Cancel;
		internal System.Windows.Controls.Button TM_OK;
		internal System.Windows.Controls.TextBlock TM_TextBlock;
		internal System.Windows.Controls.ComboBox TM_ComboBox;
		internal System.Windows.Media.ScaleTransform myScale;
		internal System.Windows.Media.RotateTransform myRotation;
		/// <summary>
		/// Makes InitializeComponent load the markup only once.
		/// </summary>
		private bool _contentLoaded;
		#endregion

		#region Constructor
		/// <summary>
		/// Loads the markup, puts the window at the top-left corner and centres the 640×480 Aerial
		/// canvas in it: with Width 1024 and Height 768 the canvas sits at (192, 144). The same
		/// offsets later convert star positions into connection-line points. Loading and
		/// handle-dependent setup wait for the Loaded and ContentRendered events.
		/// </summary>
		public Window2() {
			InitializeComponent();

			this.Left = 0;
			this.Top = 0;
			Canvas.SetLeft(Aerial, this.Width / 2 - 320);
			Canvas.SetTop(Aerial, this.Height / 2 - 240);

			// These fields are static, so a new window clears any drag state left by an earlier
			// instance.
			IsConnected = false;
			IsDrag = false;
			dragObj = null;

			this.Loaded += new RoutedEventHandler(Window2_Loaded);
			this.ContentRendered += new EventHandler(Window2_ContentRendered);
		}
		#endregion

		#region Window2_Loaded
		/// <summary>
		/// Reads settings, detects devices, decides which radios are polled, then takes either the
		/// reform path or the splash path. A missing registry key is tolerated: OpenSubKey returns
		/// null, the GetValue call throws NullReferenceException, and the catch blocks substitute
		/// the default.
		/// </summary>
		private void Window2_Loaded(object sender, RoutedEventArgs e) {
			string subkey = "SOFTWARE\\SOLVIMEX\\ConfigFree";
			string name = "RadarTimer";
			try {
				using (RegistryKey regkey = Registry.CurrentUser.OpenSubKey(subkey, false)) {
					try {
						// GetValue returns 5 when the value is missing; a value that is not an int
						// fails the cast and the catch keeps 5 minutes.
						int minutes = (int)regkey.GetValue(name, 5);
						tsKillTimer = TimeSpan.FromMinutes(minutes);
					} catch (Exception) {
						tsKillTimer = TimeSpan.FromMinutes(5);
					}
					// With a missing key regkey is null: the inner catch has already chosen 5
					// minutes, and this call throws into the outer catch, which sets the same
					// value.
					regkey.Close();
				}
			} catch (Exception) {
				tsKillTimer = TimeSpan.FromMinutes(5);
			}

			ndsInitNLS();
			cAerialStar.setWindowSize(this);
			cAerialStar.Init();

			// Device information is gathered only when both native status reads succeed; otherwise
			// getDeviceInfoMyPC is not called and the enable checks below see whatever ids
			// AerialStar already holds.
			using (CFWRP_AR_Status wrpStatus = new CFWRP_AR_Status()) {
				if (CFWRP_AR_GetWirelessCommunicationSwitchStatus(wrpStatus) == (int)RETURN.SUCCESS &&
					CFWRP_AR_GetRfStatus(wrpStatus) == (int)RETURN.SUCCESS) {
					cAerialStar.getDeviceInfoMyPC();
					try {
						// Takes the first sensor of the GPS location type; if the sensor API
						// throws, GPS gets no sensor id and stays disabled.
						foreach (Sensor sensor in SensorManager.GetAllSensors()) {
							if (sensor.TypeID == SensorTypes.LocationGps) {
								cf_AerialStar.AerialStar.ctrl.gps.sensorId = sensor.SensorID.ToString();
								break;
							}
						}
					} catch (Exception) {
						cf_AerialStar.AerialStar.ctrl.gps.sensorId = null;
					}
				}
			}

			using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(subkey)) {
				try {
					name = "EnableWiMAX";
					EnableWiMAX = (int)regkey.GetValue(name);
				} catch (NullReferenceException) {
					EnableWiMAX = (int)RETURN.TRUE;
				}
				try {
					name = "Enable3G";
					Enable3G = (int)regkey.GetValue(name);
				} catch (NullReferenceException) {
					Enable3G = (int)RETURN.TRUE;
				}
				try {
					name = "EnableGPS";
					EnableGPS = (int)regkey.GetValue(name);
				} catch (NullReferenceException) {
					EnableGPS = (int)RETURN.TRUE;
				}
				regkey.Close();
			}

			// A device is polled only if an id was found and its setting is not RETURN.FALSE; LAN
			// and 3G each have two slots and either one counts. Bluetooth needs only a device id,
			// and its button is enabled to match.
			if (cf_AerialStar.AerialStar.ctrl.wifi.deviceId != null && EnableWiFi != (int)RETURN.FALSE) {
				cf_AerialStar.AerialStar.ctrl.wifi.enabled = true;
			}
			if (cf_AerialStar.AerialStar.ctrl.lan.deviceId[0] != null || cf_AerialStar.AerialStar.ctrl.lan.deviceId[1] != null) {
				if (EnableLAN != (int)RETURN.FALSE) {
					cf_AerialStar.AerialStar.ctrl.lan.enabled = true;
				}
			}
			if (cf_AerialStar.AerialStar.ctrl.wimax.deviceId != null && EnableWiMAX != (int)RETURN.FALSE) {
				cf_AerialStar.AerialStar.ctrl.wimax.enabled = true;
			}
			if (cf_AerialStar.AerialStar.ctrl.mbn.deviceId[0] != null || cf_AerialStar.AerialStar.ctrl.mbn.deviceId[1] != null) {
				if (Enable3G != (int)RETURN.FALSE) {
					cf_AerialStar.AerialStar.ctrl.mbn.enabled = true;
				}
			}
			if (cf_AerialStar.AerialStar.ctrl.gps.sensorId != null && EnableGPS != (int)RETURN.FALSE) {
				cf_AerialStar.AerialStar.ctrl.gps.enabled = true;
			}
			if (cf_AerialStar.AerialStar.ctrl.bt.deviceId != null) {
				cf_AerialStar.AerialStar.ctrl.bt.enabled = true;
			}
			ButtonBT.IsEnabled = cf_AerialStar.AerialStar.ctrl.bt.enabled;

			// Each device type gets its own star style plus the shared label style, stored on ctrl
			// for the star classes.
			cf_AerialStar.AerialStar.ctrl.wifi.objStyle = this.FindResource("tosStars") as Style;
			cf_AerialStar.AerialStar.ctrl.wifi.subStyle = this.FindResource("tosStarItem") as Style;
			cf_AerialStar.AerialStar.ctrl.lan.objStyle = this.FindResource("tosStarsLAN") as Style;
			cf_AerialStar.AerialStar.ctrl.lan.subStyle = this.FindResource("tosStarItem") as Style;
			cf_AerialStar.AerialStar.ctrl.wimax.objStyle = this.FindResource("tosStarsWiMAX") as Style;
			cf_AerialStar.AerialStar.ctrl.wimax.subStyle = this.FindResource("tosStarItem") as Style;
			cf_AerialStar.AerialStar.ctrl.mbn.objStyle = this.FindResource("tosStarsWWAN") as Style;
			cf_AerialStar.AerialStar.ctrl.mbn.subStyle = this.FindResource("tosStarItem") as Style;
			cf_AerialStar.AerialStar.ctrl.gps.objStyle = this.FindResource("tosStarsGPS") as Style;
			cf_AerialStar.AerialStar.ctrl.gps.subStyle = this.FindResource("tosStarItem") as Style;
			cf_AerialStar.AerialStar.ctrl.bt.objStyle = this.FindResource("tosStarsBT") as Style;
			cf_AerialStar.AerialStar.ctrl.bt.subStyle = this.FindResource("tosStarItem") as Style;

			using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(subkey)) {
				// Windows 6.1 or later: major version 6 with minor at least 1, or any major
				// version above 6.
				if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor >= 1 || Environment.OSVersion.Version.Major > 6) {
					name = "EnableWCN";
					try {
						EnableWCN = (int)regkey.GetValue(name);
						if (EnableWCN != (int)RETURN.FALSE) {
							EnableWPS = (int)RETURN.WCN;
						}
					} catch (NullReferenceException) {
						OutputDebugString("EnableWCN Reg Not Found");
					}
					regkey.Close();
				}
			}

			// The per-user EnableWPS value is read only while EnableWPS still equals RETURN.FALSE.
			// A missing value hides the WPS button; a value of RETURN.FALSE disables the WPS
			// buttons and puts the not-supported text into the dialog.
			if (EnableWPS == (int)RETURN.FALSE) {
				name = "EnableWPS";
				using (RegistryKey regkey = Registry.CurrentUser.OpenSubKey(subkey)) {
					try {
						EnableWPS = (int)regkey.GetValue(name);
					} catch (NullReferenceException) {
						ButtonWPS.Visibility = Visibility.Hidden;
					}
					regkey.Close();
					if (EnableWPS == (int)RETURN.FALSE) {
						ButtonWPS.IsEnabled = false;
						WPS_Connect.IsEnabled = false;
						using (MuiString muistr = new MuiString()) {
							WPS_TextBlock.Text = muistr.LoadString("IDS_NOT_SUPPORT");
						}
					}
				}
			}

			// Bluetooth defaults to off here: a missing value leaves RETURN.FALSE and hides the
			// Bluetooth button.
			name = "EnableBluetooth";
			using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(subkey)) {
				try {
					EnableBluetooth = (int)regkey.GetValue(name);
				} catch (NullReferenceException) {
					EnableBluetooth = (int)RETURN.FALSE;
				}
				regkey.Close();
				if (EnableBluetooth == (int)RETURN.FALSE) {
					ButtonBT.Visibility = Visibility.Hidden;
				}
			}

			// Reform path: plays MyReform, hides the splash, closes the loaded Window1 in w1, and
			// after one second dt_Tick plays the expansion and starts the WiFi radar.
			if (IsReformed) {
				Storyboard reform = this.FindResource("MyReform") as Storyboard;
				reform.Begin(this);
				Splash.Visibility = Visibility.Hidden;
				if (w1 != null && w1.IsLoaded) {
					w1.Close();
					w1 = null;
				}
				IsReformed = false;
				dt.Tick += new EventHandler(dt_Tick);
				dt.Interval = TimeSpan.FromMilliseconds((int)TICK.RELOAD);
				dt.Start();
			} else {
				// On a small work area the window is offset so the 1024×768 layout is centred,
				// which can put part of it off screen: a work area 540 high gives Top = (540 −
				// 768) / 2 = −114.
				if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height < 600) {
					this.Top = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 768) / 2;
				}
				if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width < 1024) {
					this.Left = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 1024) / 2;
				}
				// Normal path: the splash starts now, the expansion two seconds later, and
				// dt_Tick3 fires after 2000 ms to hide the splash and start the WiFi radar.
				dt.Tick += new EventHandler(dt_Tick3);
				dt.Interval = TimeSpan.FromMilliseconds((int)TICK.LOAD);
				dt.Start();

				Storyboard splash = this.FindResource("MySplash") as Storyboard;
				splash.Begin(this);
				Storyboard expansion = this.FindResource("MyExpansion") as Storyboard;
				expansion.BeginTime = TimeSpan.Parse("00:00:02");
				expansion.Begin(this);
			}

			myPos.Visibility = Visibility.Hidden;
			subkey = null;
			name = null;
		}
		#endregion

		#region Window2_ContentRendered
		/// <summary>
		/// Runs after the first render, when the window handle exists: sets up gestures, hooks
		/// WndProc into the message loop, attaches the UI handlers, and starts the switch timer
		/// and, unless the setting is 0 minutes, the kill timer.
		/// </summary>
		private void Window2_ContentRendered(object sender, EventArgs e) {
			if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor >= 1 || Environment.OSVersion.Version.Major > 6) {
				SetupStructSizes();
				// One GESTURECONFIG entry with dwID 0 and dwWant 1; gestureConfigSize has just
				// been set by SetupStructSizes.
				GESTURECONFIG gc = new GESTURECONFIG();
				gc.dwID = 0;
				gc.dwWant = 1;
				OutputDebugString("SetGestureConfig CALL...");
				bool bResult = SetGestureConfig(new WindowInteropHelper(this).Handle, 0, 1, ref gc, gestureConfigSize);
				OutputDebugString("SetGestureConfig Res : " + bResult + " Err : " + Marshal.GetLastWin32Error());
			}

			HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
			// WndProc receives the gesture messages, the messages that pause and resume the
			// timers, and message 3025 with WPS results; without the hook a WPS run ends only
			// through the timeout or a failed start.
			source.AddHook(new HwndSourceHook(this.WndProc));

			// A press on the radar ellipse or any dialog root starts a window drag, and a release
			// on the same elements ends it and starts the glide.
			Ellipse2.MouseLeftButtonDown += new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			WPSroot.MouseLeftButtonDown += new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			CONroot.MouseLeftButtonDown += new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			SWroot.MouseLeftButtonDown += new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			TMroot.MouseLeftButtonDown += new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			AerialConnect.MouseLeftButtonDown += new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			Ellipse2.MouseLeftButtonUp += new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			WPSroot.MouseLeftButtonUp += new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			CONroot.MouseLeftButtonUp += new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			SWroot.MouseLeftButtonUp += new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			TMroot.MouseLeftButtonUp += new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			AerialConnect.MouseLeftButtonUp += new MouseButtonEventHandler(Window2_MouseLeftButtonUp);

			ButtonRefresh.Click += new RoutedEventHandler(ButtonRefresh_Click);
			ButtonDoctor.Click += new RoutedEventHandler(ButtonDoctor_Click);
			ButtonWiFi.Click += new RoutedEventHandler(ButtonWiFi_Click);
			ButtonBT.Click += new RoutedEventHandler(ButtonBT_Click);
			ButtonWPS.Click += new RoutedEventHandler(ButtonWPS_Click);
			WPS_Connect.Click += new RoutedEventHandler(ButtonWPS_Connect_Click);
			WPS_Retry.Click += new RoutedEventHandler(ButtonWPS_Connect_Click);
			WPS_Cancel.Click += new RoutedEventHandler(ButtonWPS_Close_Click);
			WPS_Close.Click += new RoutedEventHandler(ButtonWPS_Close_Click);

			PC.MouseLeftButtonDown += new MouseButtonEventHandler(PC_MouseLeftButtonDown);
			PC_ToolTip.MouseLeftButtonDown += new MouseButtonEventHandler(PC_MouseLeftButtonDown);
			Ellipse2.MouseEnter += new MouseEventHandler(Ellipse2_MouseEnter);
			Ellipse2.MouseLeave += new MouseEventHandler(Ellipse2_MouseLeave);
			Ellipse2.MouseWheel += new MouseWheelEventHandler(Ellipse2_MouseWheel);
			this.MouseMove += new MouseEventHandler(Window2_MouseMove);
			this.Closing += new System.ComponentModel.CancelEventHandler(Window2_Closing);

			CON_Close.Click += new RoutedEventHandler(CON_Close_Click);
			CON_Close2.Click += new RoutedEventHandler(CON_Close_Click);
			SW_Close.Click += new RoutedEventHandler(SW_Close_Click);
			SW_Close2.Click += new RoutedEventHandler(SW_Close_Click);
			TM_Close.Click += new RoutedEventHandler(TM_Close_Click);
			TM_Cancel.Click += new RoutedEventHandler(TM_Cancel_Click);
			AerialTextBox_Encryption.KeyUp += new KeyEventHandler(AerialTextBox_Encryption_KeyUp);

			// The radar's context menu has a single item; choosing it opens the kill-timer dialog
			// through Window_conMenu_MouseLeftButtonDown, and Window_conMenu_Opened disables it
			// while a dialog is open.
			ContextMenu menu = new ContextMenu();
			MenuItem item = new MenuItem();
			using (MuiString muistr = new MuiString()) {
				item.Header = muistr.LoadString("IDS_TRAY_OPTION");
			}
			menu.Items.Add(item);
			Ellipse2.ContextMenu = menu;
			Ellipse2.ContextMenu.Opened += new RoutedEventHandler(Window_conMenu_Opened);
			Ellipse2.ContextMenu.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Window_conMenu_MouseLeftButtonDown);

			dt_anim4.Tick += new EventHandler(dt_anim4_Tick);
			dt_anim4.Interval = TimeSpan.FromSeconds(0.5);
			dt_anim5.Tick += new EventHandler(dt_anim5_Tick);
			dt_anim5.Interval = TimeSpan.FromSeconds(0.5);

			// Only checks that the RF status can be read: the value is discarded and a failure
			// goes to ndsDBGError.
			CFWRP_AR_Status wrpStatus = new CFWRP_AR_Status();
			int ret;
			try
			{
				ret = CFWRP_AR_GetRfStatus(wrpStatus);
				if (ret != (int)RETURN.SUCCESS) {
					ndsDBGError((int)RETURN.FALSE, ret, "Window2_ContentRendered", "CFWRP_AR_FnF8Dll_GetStatus");
				}
			} finally
			{
				wrpStatus.Dispose();
			}

			// The timers are static and may already exist from an earlier window; this instance's
			// handlers are added here and removed in Window2_Closing.
			if (dtSWTimer == null) {
				dtSWTimer = new DispatcherTimer();
			}
			dtSWTimer.Tick += new EventHandler(dtSWTimer_Tick);
			dtSWTimer.Interval = TimeSpan.FromMilliseconds((int)TICK.SWITCH);
			dtSWTimer.Start();

			if (dtKillTimer == null) {
				dtKillTimer = new DispatcherTimer();
			}
			dtKillTimer.Tick += new EventHandler(dtKillTimer_Tick);
			dtKillTimer.Interval = tsKillTimer;
			// At 0 minutes the kill timer stays stopped, so the window never closes itself.
			if (tsKillTimer.TotalMinutes != 0) {
				dtKillTimer.Start();
			}
		}
		#endregion

		#region TM_Close_Click
		/// <summary>
		/// OK on the kill-timer dialog (also wired through TM_OK in Connect): maps the selection to
		/// minutes, saves it under HKCU RadarTimer, and restarts the timers that
		/// Window_conMenu_MouseLeftButtonDown paused.
		/// </summary>
		private void TM_Close_Click(object sender, RoutedEventArgs e) {
			// Indices follow the order in which ndsInitNLS adds the items, 1, 5, 15 and 0 minutes;
			// no selection (−1) also falls to 0.
			switch (TM_ComboBox.SelectedIndex) {
			case 0:
				tsKillTimer = TimeSpan.FromMinutes(1);
				break;
			case 1:
				tsKillTimer = TimeSpan.FromMinutes(5);
				break;
			case 2:
				tsKillTimer = TimeSpan.FromMinutes(15);
				break;
			default:
				tsKillTimer = TimeSpan.FromMinutes(0);
				break;
			}

			string subkey = "SOFTWARE\\SOLVIMEX\\ConfigFree";
			string name = "RadarTimer";
			// CreateSubKey opens the per-user key, creating it when absent.
			using (RegistryKey regkey = Registry.CurrentUser.CreateSubKey(subkey)) {
				try {
					regkey.SetValue(name, (int)tsKillTimer.TotalMinutes);
				} catch (NullReferenceException) {
					regkey.SetValue(name, 5);
				}
				regkey.Close();
			}

			// The new interval is applied with this restart; a 0-minute choice leaves the kill
			// timer stopped.
			if (tsKillTimer.TotalMinutes != 0) {
				dtKillTimer.Interval = tsKillTimer;
				dtKillTimer.Start();
			}
			dtSWTimer.Start();
			bTMShowOpened = false;
		}
		#endregion

		#region TM_Cancel_Click
		/// <summary>
		/// Cancel keeps the current setting and only restarts the paused timers.
		/// </summary>
		private void TM_Cancel_Click(object sender, RoutedEventArgs e) {
			if (tsKillTimer.TotalMinutes != 0) {
				dtKillTimer.Interval = tsKillTimer;
				dtKillTimer.Start();
			}
			dtSWTimer.Start();
			bTMShowOpened = false;
		}
		#endregion

		#region dtKillTimer_Tick
		/// <summary>
		/// Idle timeout: stops radar work and clears the stars, closes the radar menu, and plays
		/// myClosing; the window closes only when the storyboard completes.
		/// </summary>
		private void dtKillTimer_Tick(object sender, EventArgs e) {
			dtKillTimer.Stop();
			stpRadar((int)EXEC.STOP);
			removeAllStar();
			if (Ellipse2.ContextMenu.IsOpen) {
				Ellipse2.ContextMenu.IsOpen = false;
			}
			Storyboard storyboard = (Storyboard)this.FindResource("myClosing");
			storyboard.Completed += new EventHandler(Closing_Completed);
			storyboard.Begin(this);
		}

		private void Closing_Completed(object sender, EventArgs e) {
			CloseWindow(null, null);
		}
		#endregion

		#region SW_Close_Click
		/// <summary>
		/// Dismisses the switch warning. bSWDiagClosed keeps dtSWTimer_Tick from showing it again
		/// until a mode change or a closed dialog clears the flag, and the kill timer restarts only
		/// when no connect or WPS dialog is open.
		/// </summary>
		private void SW_Close_Click(object sender, RoutedEventArgs e) {
			bSWDiagClosed = true;
			if (!bConDiagOpened && !bWpsDiagOpened && tsKillTimer.TotalMinutes != 0) {
				dtKillTimer.Start();
			}
			bSWDiagOpened = false;
		}
		#endregion

		#region AerialTextBox_Encryption_KeyUp
		/// <summary>
		/// Enter in the key box moves focus to the Connect button; it does not press it.
		/// </summary>
		private void AerialTextBox_Encryption_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key == Key.Return && !AerialButton_Connect.Focus()) {
				ndsDBGError((int)RETURN.TRUE, (int)RETURN.NULL, "PRO_EnterName_KeyUp", "PRO_ButtonOK.Focus");
			}
		}
		#endregion

		#region Window2_Closing
		/// <summary>
		/// Tears down in order: worker threads and timers, stars, the Window1, the Bluetooth API,
		/// then every handler this class attached, so the static timers and the UI elements stop
		/// calling into this instance.
		/// </summary>
		private void Window2_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			stpRadar((int)EXEC.STOP);
			removeAllStar();
			if (w1 != null && w1.IsInitialized) {
				w1.Close();
			}
			try {
				CFWRP_BT_CloseAPI();
			} catch (Exception exc) {
				ndsDBGError((int)RETURN.FALSE, -1, "Window2_Closing", "CFWRP_BT_CloseAPI():" + exc.Message);
			}

			dtSWTimer.Stop();
			if (dtKillTimer.IsEnabled) {
				dtKillTimer.Stop();
			}
			dt_anim4.Stop();
			dt_anim5.Stop();

			dtSWTimer.Tick -= new EventHandler(dtSWTimer_Tick);
			dtKillTimer.Tick -= new EventHandler(dtKillTimer_Tick);
			dt_anim4.Tick -= new EventHandler(dt_anim4_Tick);
			dt_anim5.Tick -= new EventHandler(dt_anim5_Tick);
			AerialTextBox_Encryption.KeyUp -= new KeyEventHandler(AerialTextBox_Encryption_KeyUp);
			ButtonRefresh.Click -= new RoutedEventHandler(ButtonRefresh_Click);
			ButtonDoctor.Click -= new RoutedEventHandler(ButtonDoctor_Click);
			ButtonWiFi.Click -= new RoutedEventHandler(ButtonWiFi_Click);
			ButtonBT.Click -= new RoutedEventHandler(ButtonBT_Click);
			WPS_Connect.Click -= new RoutedEventHandler(ButtonWPS_Connect_Click);
			WPS_Retry.Click -= new RoutedEventHandler(ButtonWPS_Connect_Click);
			WPS_Cancel.Click -= new RoutedEventHandler(ButtonWPS_Close_Click);
			WPS_Close.Click -= new RoutedEventHandler(ButtonWPS_Close_Click);
			this.Loaded -= new RoutedEventHandler(Window2_Loaded);
			PC.MouseLeftButtonDown -= new MouseButtonEventHandler(PC_MouseLeftButtonDown);
			Ellipse2.MouseEnter -= new MouseEventHandler(Ellipse2_MouseEnter);
			Ellipse2.MouseLeave -= new MouseEventHandler(Ellipse2_MouseLeave);
			Ellipse2.MouseWheel -= new MouseWheelEventHandler(Ellipse2_MouseWheel);
			this.MouseMove -= new MouseEventHandler(Window2_MouseMove);
			this.Closing -= new System.ComponentModel.CancelEventHandler(Window2_Closing);
			Ellipse2.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			Ellipse2.MouseLeftButtonUp -= new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			WPSroot.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			WPSroot.MouseLeftButtonUp -= new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			CONroot.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			CONroot.MouseLeftButtonUp -= new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			SWroot.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			SWroot.MouseLeftButtonUp -= new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			TMroot.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			TMroot.MouseLeftButtonUp -= new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			AerialConnect.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);
			AerialConnect.MouseLeftButtonUp -= new MouseButtonEventHandler(Window2_MouseLeftButtonUp);
			Ellipse2.ContextMenu.Opened -= new RoutedEventHandler(Window_conMenu_Opened);
			Ellipse2.ContextMenu.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(Window_conMenu_MouseLeftButtonDown);

			// Clears OpenCommand so a leftover value is not acted on by the dtSWTimer_Tick of a
			// later window.
			string subkey = "SOFTWARE\\SOLVIMEX\\ConfigFree";
			try {
				using (RegistryKey regkey = Registry.CurrentUser.CreateSubKey(subkey)) {
					regkey.SetValue("OpenCommand", (int)COMMAND.NULL);
					regkey.Close();
				}
				subkey = null;
			} catch (NullReferenceException exc) {
				ndsDBGError((int)RETURN.FALSE, (int)RETURN.NULL, "Window2_Closing", exc.Message);
			}
		}
		#endregion

		#region Gesture Events
		/// <summary>
		/// Gesture events whose add and remove accessors are synchronized, so the handler lists
		/// change under a lock on this window.
		/// </summary>
		EventHandler<GestureEventArgs> zoomHandlers;
		public event EventHandler<GestureEventArgs> GestureZoom
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				zoomHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				zoomHandlers -= value;
			}
		}
		EventHandler<GestureEventArgs> panHandlers;
		public event EventHandler<GestureEventArgs> GesturePan
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				panHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				panHandlers -= value;
			}
		}
		EventHandler<GestureEventArgs> rotateHandlers;
		public event EventHandler<GestureEventArgs> GestureRotate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				rotateHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				rotateHandlers -= value;
			}
		}
		EventHandler<GestureEventArgs> inertiaHandlers;
		public event EventHandler<GestureEventArgs> GestureInertia
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				inertiaHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				inertiaHandlers -= value;
			}
		}
		EventHandler<GestureEventArgs> twoFingerTapHandlers;
		public event EventHandler<GestureEventArgs> GestureTwoFingerTap
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				twoFingerTapHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				twoFingerTapHandlers -= value;
			}
		}
		EventHandler<GestureEventArgs> rolloverHandlers;
		public event EventHandler<GestureEventArgs> GestureRollover
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				rolloverHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				rolloverHandlers -= value;
			}
		}
		EventHandler<GestureEventArgs> beginHandlers;
		public event EventHandler<GestureEventArgs> GestureBegin
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				beginHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				beginHandlers -= value;
			}
		}
		EventHandler<GestureEventArgs> endHandlers;
		public event EventHandler<GestureEventArgs> GestureEnd
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				endHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				endHandlers -= value;
			}
		}
		EventHandler<GestureEventArgs> genericBeginHandlers;
		public event EventHandler<GestureEventArgs> GestureGenericBegin
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				genericBeginHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				genericBeginHandlers -= value;
			}
		}
		EventHandler<GestureEventArgs> genericEndHandlers;
		public event EventHandler<GestureEventArgs> GestureGenericEnd
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				genericEndHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				genericEndHandlers -= value;
			}
		}
		#endregion

		#region WndProc
		/// <summary>
		/// Hook on the window's message loop. Returning IntPtr.Zero with handled left false lets
		/// WPF process the message normally; the gesture status query instead returns a flag value
		/// as the result.
		/// </summary>
		protected IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
			switch (msg)
			{
			// Message 0x0010 is passed on unchanged.
			case 0x0010:
				handled = false;
				break;
			// For message 0x0218, wParam 4 or 5 pauses whichever of the kill and switch timers are
			// running and remembers them; wParam 7 or 8 restarts those, with a 30-second first
			// interval for the switch timer that dtSWTimer_Tick resets to 3000 ms.
			case 0x0218:
				if ( (int)wParam == 4 || (int)wParam == 5 ) {
					if ( dtKillTimer.IsEnabled ){
						dtKillTimer.Stop();
						bResumeKT = true;
					}
					if ( dtSWTimer.IsEnabled ) {
						dtSWTimer.Stop();
						bResumeSW = true;
					}
				} else if ( (int)wParam == 7 || (int)wParam == 8 ) {
					if ( bResumeKT ) {
						dtKillTimer.Start();
						bResumeKT = false;
					}
					dtSWTimer.Interval = TimeSpan.FromSeconds( 30 );
					if ( bResumeSW ) {
						dtSWTimer.Start();
						bResumeSW = false;
					}
				}
				handled = false;
				break;
			case WM_GESTURECOMMAND:
				OutputDebugString("WM_GESTURECOMMAND.");
				break;
			case WM_GESTURENOTIFY:
				OutputDebugString("WM_GESTURENOTIFY. wParam:" + wParam.ToString("X") + " lParam:" + lParam.ToString("X"));
				break;
			case WM_GESTURE:
				// Decode the gesture (refer msdn documentation of WM_GESTURE for details)
				DecodeGesture((uint)msg, wParam, lParam, ref handled);
				break;
			case WM_TOUCHDOWN:
				OutputDebugString("WM_TOUCHDOWN.");
				break;
			case WM_TOUCHUP:
				OutputDebugString("WM_TOUCHUP.");
				break;
			// Answers with GESTURE_STATUSF_ROTATE_ENABLE as the message result.
			case WM_TABLET_QUERYSYSTEMGESTURESTATUS:
				OutputDebugString("WM_TABLET_QUERYSYSTEMGESTURESTATUS." );
				OutputDebugString(	"wParam:0x" + wParam.ToString("X")+
									" lParam:0x" + lParam.ToString("X"));
				IntPtr res;
				try {
					res = new IntPtr(GESTURE_STATUSF_ROTATE_ENABLE);
				}
				catch (Exception) {
					res = IntPtr.Zero;
					return res;
				}
				return res;
			// Message 3025 carries a WPS result: wParam becomes dwWPSstatus and lParam dwWPSerror.
			// It comes from the helper, whose command line holds this window's handle, or from
			// dt_pool1_Tick and WPS_Interrupt_Click, and the next five-second poll reports it.
			case 3025:
				bWPSfinished = true;
				dwWPSstatus = (int)wParam;
				dwWPSerror = (int)lParam;
				handled = true;
				break;
			}

			return IntPtr.Zero;
		}
		#endregion
		
		#region StrctSizes
		/// <summary>
		/// Records the marshalled sizes of the gesture structures for the native calls.
		/// </summary>
		private void SetupStructSizes() {
			gestureComInfoSize = (uint)Marshal.SizeOf(new GESTURECOMMANDINFO());
			gestureInfoSize = (uint)Marshal.SizeOf(new GESTUREINFO());
			gestureConfigSize = (uint)Marshal.SizeOf(new GESTURECONFIG());
		}
		#endregion

		#region DecodeGesture
		/// <summary>
		/// Reads the GESTUREINFO of a WM_GESTURE message and acts on its dwID. The return value
		/// reflects only CloseGestureInfoHandle, since the GetGestureInfo result is overwritten; a
		/// failed close returns false before any action.
		/// </summary>
		private bool DecodeGesture(uint uMsg, IntPtr wParam, IntPtr lParam, ref bool bHandled){
			IntPtr hGestureInfo = new IntPtr(0);
			bool bResult = true;

			OutputDebugString("DecodeGesture uMsg:" + uMsg + "  wParam:0x" + wParam.ToString("X") + " lParam:0x" + lParam.ToString("X") + " lExtraInfo:" + hGestureInfo);

			GESTUREINFO gestureinfo;
			try { 
				gestureinfo = new GESTUREINFO();
			}catch {
				return false;
			}
			bResult = true;
			gestureinfo.cbSize = gestureInfoSize;
			gestureinfo.dwID = 0;
			gestureinfo.dwFlags = 0;
			gestureinfo.dwInstanceID = 0;
			gestureinfo.dwSequenceID = 0;
			gestureinfo.hwndTarget = new IntPtr(0);
			gestureinfo.cbExtraArgs = 0;
			gestureinfo.dwArguments = 0;
			gestureinfo.ptsLocation.x = 0;
			gestureinfo.ptsLocation.y = 0;

			// The info handle is closed right after the read, so everything used below must
			// already be in gestureinfo.
			bResult = GetGestureInfo(lParam, ref gestureinfo);
			bResult = CloseGestureInfoHandle(lParam);

			// If there was an error, just stop
			if (bResult == false){
				return false;
			}

			switch (gestureinfo.dwID)
			{
			// Begin stops the WiFi worker threads and timers and end restarts them with RUN, so
			// polling pauses while fingers are on the screen.
			case GID_BEGIN:
				OutputDebugString("CF:Gesture: >>> BEGIN >>>");
				InvalidateAllGestures();
				myCommand = (int)COMMAND.GID_BEGIN;
				bHandled = true;
				stpWiRadar((int)EXEC.STOP);
				break;
			case GID_END:
				OutputDebugString("CF:Gesture: <<< END  <<<");
				InvalidateAllGestures();
				myCommand = (int)COMMAND.GID_END;
				bHandled = true;
				staWiRadar((int)EXEC.RUN);
				break;
			case GID_ZOOM:
				OutputDebugString("CF:Gesture: ZOOM");
				// Zoom keeps the previous finger distance: begin and end only record it, and each
				// message in between zooms by the change. Distances 200 then 246 call ZoomWnd(46).
				if ((gestureinfo.dwFlags & GF_BEGIN) != 0 || (gestureinfo.dwFlags & GF_END) != 0){
					lastDistance = (uint)gestureinfo.dwArguments;
				}
				else{
					ZoomWnd((int)gestureinfo.dwArguments - (int)lastDistance);
					lastDistance = (uint)gestureinfo.dwArguments;
				}
				myCommand = (int)COMMAND.ZOOM;
				myVelocity = (int)gestureinfo.dwArguments;
				bHandled = true;
				break;
			case GID_ROTATE:
				OutputDebugString("CF:Gesture: ROTATE");
				// Rotation moves stars only in WiFi mode, by the angle from
				// GID_ROTATE_ANGLE_FROM_ARGUMENT.
				if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
					RotateWiFi(GID_ROTATE_ANGLE_FROM_ARGUMENT(gestureinfo.dwArguments));
				}
				myCommand = (int)COMMAND.ROTATE;
				myVelocity = (int)gestureinfo.dwArguments;
				bHandled = true;
				break;
			case GID_PAN:
				OutputDebugString("CF:Gesture: PAN 0x" + gestureinfo.dwArguments.ToString("X"));
				int shHiWord;
				int shLoWord;
				// The high and low 32 bits of dwArguments are split only for the debug output.
				shHiWord = (int)(gestureinfo.dwArguments >> 32);
				shLoWord = (int)(gestureinfo.dwArguments & 0xffffffff);
				OutputDebugString(	" shHiWord : " + shHiWord +
									" shLoWord : " + shLoWord +
									" dwFlags : 0x" + gestureinfo.dwFlags.ToString("X") +
									" x : " + gestureinfo.ptsLocation.x +
									" y : " + gestureinfo.ptsLocation.y);
				// The first pan message converts its start point to window coordinates; later
				// messages keep the latest screen point.
				if ( (gestureinfo.dwFlags & GF_BEGIN) != 0 ) {
					Point position = this.PointFromScreen(new Point(gestureinfo.ptsLocation.x, gestureinfo.ptsLocation.y));
					firstX = (short)position.X;
					firstY = (short)position.Y;
					lastX = gestureinfo.ptsLocation.x;
					lastY = gestureinfo.ptsLocation.y;
				} else if ((gestureinfo.dwFlags & GF_END) != 0) {
					lastX = gestureinfo.ptsLocation.x;
					lastY = gestureinfo.ptsLocation.y;
				} else {
					lastX = gestureinfo.ptsLocation.x;
					lastY = gestureinfo.ptsLocation.y;
				}
				myCommand = (int)COMMAND.PAN;
				myVelocity = (int)gestureinfo.dwArguments;
				bHandled = true;
				break;
			default:
				OutputDebugString("CF:Gesture:Unknown:" + gestureinfo.dwID);
				myCommand = (int)COMMAND.NULL;
				myVelocity = 0;
				bHandled = true;
				break;
			}
			return true;
		}
		#endregion

		#region GID_ROTATE_ANGLE_FROM_ARGUMENT
		/// <summary>
		/// Maps the 0–65535 argument linearly onto +36 down to −36, truncated toward zero: 0 gives
		/// 36, 65535 gives −36 and 32768 gives 0.
		/// </summary>
		private int GID_ROTATE_ANGLE_FROM_ARGUMENT(ulong dwArguments){
			return (int)( -1.0 * ( dwArguments / 65535.0 * 2.0 * 36.0 - 36.0 ) );
		}
		#endregion

		#region ZoomWnd
		/// <summary>
		/// Adds delta / (ScaleX × 460) to ScaleX and clamps the result to 0.75–1.5, so larger
		/// scales change more slowly. At 1.0 a delta of 46 gives 1.1; at 1.5 any positive delta
		/// stays at 1.5. ScaleY is left as it is.
		/// </summary>
		private void ZoomWnd(int delta) {
			double maxSpection = ( myScale.ScaleX + delta / (myScale.ScaleX * 460) );
			myScale.ScaleX =  maxSpection;
			
			if (myScale.ScaleX < 0.75) {
				myScale.ScaleX =  0.75;
			}
			if (myScale.ScaleX > 1.5) {
				myScale.ScaleX = 1.5;
			}

			this.UpdateLayout();
		}
		#endregion

		#region RotateWiFi
		/// <summary>
		/// Rotates the WiFi stars; only when updateNormalStar reports moved stars are they
		/// repositioned and, with HKLM UseSound set to 1, a sound played asynchronously without
		/// cutting off one already playing.
		/// </summary>
		private void RotateWiFi(int angle) {
			OutputDebugString("CF:Gesture:RotateWiFi: " + angle);
			ArrayList dsp_array = cWiFiStar.updateNormalStar( 1, angle );
			if ( dsp_array.Count > 0 ) {
				updateWifiStarPos( dsp_array );
				dsp_array.Clear();
				dsp_array = null;

				int UseSound = 0;
				try{
					string subkey = "SOFTWARE\\SOLVIMEX\\ConfigFree";
					using( RegistryKey regkey = Registry.LocalMachine.OpenSubKey( subkey ) ) {
						UseSound = (int)regkey.GetValue( "UseSound", 0 );
						regkey.Close();
					}
					subkey = null;
				}catch( Exception exc ){
					ndsDBGError((int)RETURN.TRUE, (int)RETURN.NULL, "dt_pool1_Tick", exc.Message );
				}

				if ( UseSound == 1 ) {
					PlaySound("Discovered.wav", IntPtr.Zero, PlaySoundsFlag.SND_ASYNC | PlaySoundsFlag.SND_NODEFAULT | PlaySoundsFlag.SND_NOSTOP);
				}
			}
		}
		#endregion

		#region InvalidateAllGestures
		/// <summary>
		/// Forgets the active tracker, so the next UpdateTrackers call treats its tracker as new.
		/// </summary>
		private void InvalidateAllGestures() {
			currentTracker = null;
		}
		#endregion

		#region UpdateTrackers
		/// <summary>
		/// Feeds args to gt and copies its deltas into args. When gt is not the current tracker it
		/// becomes current and is invalidated after the update, so the first event after a switch
		/// carries no delta instead of a jump from stale positions. Returns whether gt was new.
		/// </summary>
		private bool UpdateTrackers(GestureTracker gt, GestureEventArgs args) {
			bool newTracker = false;
			if (gt != currentTracker)
			{
				currentTracker = gt;
				newTracker = true;
			}

			gt.Update(args);

			if (newTracker)
				gt.Invalidate();

			args.ValidDeltas = gt.ValidDeltas;

			if (args.ValidDeltas)
			{
				args.DeltaArgs = gt.DeltaWidth;
				args.DeltaLocation = gt.DeltaLocation;
			}

			return newTracker;
		}
		#endregion

		/// <summary>
		/// Rescans the current mode and stops the kill timer; a later release on a star or the
		/// window restarts it.
		/// </summary>
		private void ButtonRefresh_Click(object sender, RoutedEventArgs e) {
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				wiRefresh();
			} else {
				btRefresh();
			}

			if ( dtKillTimer.IsEnabled ) {
				dtKillTimer.Stop();
			}
		}

		#region wiRefresh
		/// <summary>
		/// SLEEP ends the worker threads but leaves the tick timers running; after stars, lines and
		/// connected ids are cleared, WAKE starts fresh threads without touching the timers.
		/// </summary>
		private void wiRefresh() {
			stpWiRadar((int)EXEC.SLEEP);
			wiRemoveAllStar();

			ln1MyConnection.Visibility = Visibility.Hidden;
			ln2MyConnection.Visibility = Visibility.Hidden;
			wlnMyConnection.Visibility = Visibility.Hidden;
			wmxMyConnection.Visibility = Visibility.Hidden;
			mbnMyConnection.Visibility = Visibility.Hidden;
			gpsMyConnection.Visibility = Visibility.Hidden;

			cf_AerialStar.AerialStar.ctrl.lan.connected[0] =
			cf_AerialStar.AerialStar.ctrl.lan.connected[1] = null;
			cf_AerialStar.AerialStar.ctrl.wifi.connected = null;
			cf_AerialStar.AerialStar.ctrl.wimax.connected = null;
			cf_AerialStar.AerialStar.ctrl.mbn.connected = null;
			cf_AerialStar.AerialStar.ctrl.gps.connected = null;

			staWiRadar((int)EXEC.WAKE);
		}
		#endregion
		
		#region btRefresh
		/// <summary>
		/// Bluetooth version of wiRefresh: the thread is ended, stars and the line cleared, and a
		/// new thread started while the timers keep running.
		/// </summary>
		private void btRefresh() {
			stpBtRadar((int)EXEC.SLEEP);
			btRemoveAllStar();

			btMyConnection.Visibility = Visibility.Hidden;
			cf_AerialStar.AerialStar.ctrl.bt.connected = null;

			staBtRadar((int)EXEC.WAKE);
		}
		#endregion
		#region ButtonWiFi_Click
		/// <summary>
		/// Switches to WiFi mode. stpRadar and removeAllStar run while ctrl.mode still names the
		/// old mode, so they stop and clear that mode; setMode then switches and staWiRadar starts
		/// polling. The storyboard depends on whether WPS is disabled.
		/// </summary>
		private void ButtonWiFi_Click(object sender, RoutedEventArgs e) {
			PC_ToolTip.Visibility = Visibility.Visible;
			PC.Visibility = Visibility.Hidden;

			Storyboard storyboard;
			if (EnableWPS == (int)RETURN.FALSE)
			{
				storyboard = this.FindResource("MyChangeWiFi2") as Storyboard;
			}
			else
			{
				storyboard = this.FindResource("MyChangeWiFi") as Storyboard;
			}
			storyboard.Begin(this);
			
			stpRadar((int)EXEC.STOP);

			using (MuiString muistr = new MuiString())
			{
				LabelMode.Text = muistr.LoadString("IDS_BROWSER_CLASS_WiFi");
			}

			removeAllStar();
			cAerialStar.setMode((int)CTRL.MODE.WIFI);
			staWiRadar((int)EXEC.RUN);

			// A mode change forgets a dismissed switch warning, so dtSWTimer_Tick may show it for
			// the new mode.
			bSWDiagClosed = false;
			if ( dtKillTimer.IsEnabled ) {
				dtKillTimer.Stop();
			}
		}
		#endregion

		#region ButtonBT_Click
		/// <summary>
		/// Switches to Bluetooth mode in the same order as ButtonWiFi_Click: stop and clear the old
		/// mode, setMode, then start the Bluetooth radar.
		/// </summary>
		private void ButtonBT_Click(object sender, RoutedEventArgs e) {
			PC_ToolTip.Visibility = Visibility.Hidden;
			PC.Visibility = Visibility.Visible;

			stpRadar((int)EXEC.STOP);

			using (MuiString muistr = new MuiString())
			{
				LabelMode.Text = muistr.LoadString("IDS_BROWSER_CLASS_BLUETOOTH");
			}

			removeAllStar();
			cAerialStar.setMode((int)CTRL.MODE.BLUETOOTH);
			staBtRadar((int)EXEC.RUN);

			bSWDiagClosed = false;
			if ( dtKillTimer.IsEnabled ) {
				dtKillTimer.Stop();
			}
		}
		#endregion
		#region dtSWTimer_Tick
		/// <summary>
		/// Every 3000 ms: handles a pending OpenCommand from the registry, or else reads the radio
		/// switch and per-radio RF state to show, hide or keep the switch warning, enabling the
		/// connect and WPS buttons only when no warning applies.
		/// </summary>
		private void dtSWTimer_Tick(object sender, EventArgs e) {
			// Restores the normal interval after WndProc set 30 seconds for the first tick after a
			// resume.
			if ( dtSWTimer.Interval.TotalMilliseconds != (double)TICK.SWITCH ) {
				dtSWTimer.Interval = TimeSpan.FromMilliseconds( (double)TICK.SWITCH );
			}

			string subkey = "SOFTWARE\\SOLVIMEX\\ConfigFree\\";
			try
			{
				using(RegistryKey regkey = Registry.CurrentUser.OpenSubKey(subkey, false)) {
					// A missing key goes to the catch and nCommand keeps its previous value.
					if ( regkey == null ) throw new Exception();
					nCommand = (int)regkey.GetValue( "OpenCommand", (int)COMMAND.NULL );
					regkey.Close();
				}
			} catch( Exception )
			{
				ndsDBGError((int)RETURN.FALSE, (int)RETURN.NULL, "dtSWTimer_Tick", "Registry.CurrentUser.OpenSubKey");
			}

			RegistryKey regkey2;
			Storyboard newBoard;
			// A pending command is cleared in the registry before it is acted on, so it runs once,
			// and the status check is skipped this tick. MINIMIZE and CLOSE are accepted without
			// action, DOCTOR starts the transform, and 4 shows the WPS dialog.
			if( nCommand > 0 ) {
				try{
					using (regkey2 = Registry.CurrentUser.CreateSubKey(subkey)) {
						regkey2.SetValue("OpenCommand", (int)COMMAND.NULL);
						regkey2.Close();
					}
				} catch( System.NullReferenceException ) {
					ndsDBGError((int)RETURN.FALSE, (int)RETURN.NULL, "dtSWTimer_Tick", "Registry.CurrentUser.CreateSubKey" );
				}
				switch( nCommand ) {
				case (int)COMMAND.MINIMIZE:
				case (int)COMMAND.CLOSE:
					break;
				case (int)COMMAND.DOCTOR:
					GoDoctor();
					break;
				case 4:
					newBoard = this.FindResource("myWPSShow") as Storyboard;
					newBoard.Begin(this);
					break;
				}
				return;
			}
			
			IPGlobalProperties.GetIPGlobalProperties();
			NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

			bool bWimax = false;
			bool bWWAN = false;
			bool bWLAN = false;
			bool bBluetooth = (cf_AerialStar.AerialStar.ctrl.bt.deviceId == null) ? false : true;

			// WLAN counts as present when any adapter reports 802.11, regardless of the device id
			// found at load; WiMAX and WWAN use the ids found at load.
			foreach( NetworkInterface adapter in adapters ) {
				if( adapter.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211)
				{
					bWLAN = true;
				}
			}

			if( cf_AerialStar.AerialStar.ctrl.wimax.deviceId != null) {
				bWimax = true;
			}

			if( cf_AerialStar.AerialStar.ctrl.mbn.deviceId[0] != null ||
				cf_AerialStar.AerialStar.ctrl.mbn.deviceId[1] != null )
			{
				bWWAN = true;
			}
			
			// The Trigger label in the switch dialog icon's template is set to Off on every status
			// tick.
			Label newLabel = (Label)SW_Icon.Template.FindName("Trigger", SW_Icon);
			newLabel.Content = "Off";

			// Each status object is disposed in finally; a failed read keeps the previous
			// dwSwitchStatus or dwFnF8Status.
			CFWRP_AR_Status wrpStatus = new CFWRP_AR_Status();
			int ret;
			try
			{
				ret = CFWRP_AR_GetWirelessCommunicationSwitchStatus(wrpStatus);
				if (ret != (int)RETURN.SUCCESS) {
					ndsDBGError((int)RETURN.FALSE, ret, "dtSWTimer_Tick", "CFWRP_AR_GetWirelessCommunicationSwitchStatus");
				} else {
					dwSwitchStatus = wrpStatus.iStatus;
				}
			} finally
			{
				wrpStatus.Dispose();
			}
			
			CFWRP_AR_Status wrpStatus2 = new CFWRP_AR_Status();
			try
			{
				ret = CFWRP_AR_GetRfStatus(wrpStatus2);
				if (ret != (int)RETURN.SUCCESS) {
					ndsDBGError((int)RETURN.FALSE, ret, "dtSWTimer_Tick", "CFWRP_AR_GetRfStatus");
				} else {
					dwFnF8Status = wrpStatus2.iStatus;
				}
			} finally
			{
				wrpStatus2.Dispose();
			}

			Storyboard storyboard = new Storyboard();
			string MsgText = null;

			// Chooses storyboard and message. Switch off: warn unless dismissed. Switch on in WiFi
			// mode, outside the ten seconds after a WPS success: the warning clears if any present
			// radio among WLAN, WiMAX and WWAN has its ON bit. Switch on in Bluetooth mode: the
			// BT_ON bit decides. Any other status: in WiFi mode an 802.11 adapter clears it, and
			// without one a Bluetooth device moves the radar to Bluetooth mode. DoNothing keeps a
			// dismissed warning hidden.
			switch (dwSwitchStatus) {
			case (int)CFWRP_AR_STATUS.SWITCH_OFF:
				if ( bSWDiagClosed ) {
					storyboard = (Storyboard)this.FindResource("DoNothing");
				} else {
					storyboard = (Storyboard)this.FindResource("mySWShow");
				}
				MsgText = "IDS_WARNING_WCS";
				break;
			case (int)CFWRP_AR_STATUS.SWITCH_ON:
				// Radios are checked in order and a later one is tested only while a warning is
				// still pending: WLAN present with its bit clear and WiMAX present with its bit
				// set first sets the warning, then the WiMAX check clears it and hides the dialog.
				if ( !bWPSConnected && cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
					if ( bWLAN ) {
						if ((dwFnF8Status & (int)CFWRP_AR_STATUS.WLAN_ON) > 0 ) {
							bSWDiagClosed = false;
							storyboard = (Storyboard)this.FindResource("mySWHide");
							MsgText = null;
						} else {
							if ( bSWDiagClosed ) {
								storyboard = (Storyboard)this.FindResource("DoNothing");
							} else {
								storyboard = (Storyboard)this.FindResource("mySWShow");
							}
							MsgText = "IDS_WARNING_QC_NOT_ENA_WIRELESS";
						}
					} else {
						if ( bSWDiagClosed ) {
							storyboard = (Storyboard)this.FindResource("DoNothing");
						} else {
							storyboard = (Storyboard)this.FindResource("mySWShow");
						}
						MsgText = "IDS_WARNING_QC_NOT_ENA_WIRELESS";
					}
					if ( bWimax && MsgText != null ) {
						if ((dwFnF8Status & (int)CFWRP_AR_STATUS.WIMAX_ON) > 0 ) {
							bSWDiagClosed = false;
							storyboard = (Storyboard)this.FindResource("mySWHide");
							MsgText = null;
						} else {
							if ( bSWDiagClosed ) {
								storyboard = (Storyboard)this.FindResource("DoNothing");
							} else {
								storyboard = (Storyboard)this.FindResource("mySWShow");
							}
							MsgText = "IDS_WARNING_QC_NOT_ENA_WIRELESS";
						}
					}
					if ( bWWAN && MsgText != null ) {
						if ((dwFnF8Status & (int)CFWRP_AR_STATUS.WWAN_ON) > 0 ) {
							bSWDiagClosed = false;
							storyboard = (Storyboard)this.FindResource("mySWHide");
							MsgText = null;
						} else {
							if ( bSWDiagClosed ) {
								storyboard = (Storyboard)this.FindResource("DoNothing");
							} else {
								storyboard = (Storyboard)this.FindResource("mySWShow");
							}
							MsgText = "IDS_WARNING_QC_NOT_ENA_WIRELESS";
						}
					}
				}
				if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.BLUETOOTH ) {
					if ((dwFnF8Status & (int)CFWRP_AR_STATUS.BT_ON ) > 0) {
						bSWDiagClosed = false;
						storyboard = (Storyboard)this.FindResource("mySWHide");
						MsgText = null;
					} else {
						if ( bSWDiagClosed ) {
							storyboard = (Storyboard)this.FindResource("DoNothing");
						} else {
							storyboard = (Storyboard)this.FindResource("mySWShow");
						}
						MsgText = "IDS_WARNING_QC_NOT_ENA_WIRELESS";
					}
				}
				break;
			default:
				if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
					if ( bWLAN ) {
						bSWDiagClosed = false;
						storyboard = (Storyboard)this.FindResource("mySWHide");
						MsgText = null;
					} else {
						// With no WLAN adapter but a Bluetooth device the radar switches modes
						// itself and returns before the button updates below.
						if ( bBluetooth ) {
							PC_ToolTip.Visibility = Visibility.Hidden;
							PC.Visibility = Visibility.Visible;

							stpWiRadar((int)EXEC.STOP);

							using (MuiString muistr = new MuiString())
							{
								LabelMode.Text = muistr.LoadString("IDS_BROWSER_CLASS_BLUETOOTH");
							}

							wiRemoveAllStar();
							cAerialStar.setMode((int)CTRL.MODE.BLUETOOTH);
							staBtRadar((int)EXEC.RUN);

							storyboard = (Storyboard) this.FindResource("MyChangeBT");
							storyboard.Begin(this);

							return;
						} else {
							if ( bSWDiagClosed ) {
								storyboard = (Storyboard)this.FindResource("DoNothing");
							} else {
								storyboard = (Storyboard)this.FindResource("mySWShow");
							}
							MsgText = "IDS_WARNING_QC_NOT_ENA_WIRELESS";
						}
					}
				}
				break;
			}

			// A pending warning disables the WPS and connect buttons and marks the dialog open
			// unless dismissed. The kill timer is stopped while the warning shows; after dismissal
			// it restarts only if no other dialog is open and the setting is not 0.
			if ( MsgText != null ) {
				using (MuiString muistr = new MuiString())
				{
					SW_TextBlock.Text = muistr.LoadString(MsgText);
				}

				ButtonWPS.IsEnabled = false;
				WPS_Connect.IsEnabled = false;
				AerialButton_Connect.IsEnabled = false;

				bSWDiagOpened = ( bSWDiagClosed ) ? false : true;
				if (dtKillTimer.IsEnabled){
					if ( !bSWDiagClosed ) {
						dtKillTimer.Stop();
					}
				} else {
					if ( !bSWDiagOpened &&
						 !bConDiagOpened && !bWpsDiagOpened &&
						 tsKillTimer.TotalMinutes != 0 ) {
						dtKillTimer.Start();
					}
				}
			} else {
				// WPS buttons are enabled only with WPS support and the WLAN ON bit set; the
				// connect-dialog button is enabled whenever no warning applies.
				if ( EnableWPS != (int)RETURN.FALSE && (dwFnF8Status & (int)CFWRP_AR_STATUS.WLAN_ON) > 0 ) {
					ButtonWPS.IsEnabled = true;
					WPS_Connect.IsEnabled = true;
				} else {
					ButtonWPS.IsEnabled = false;
					WPS_Connect.IsEnabled = false;
				}
				AerialButton_Connect.IsEnabled = true;

				bSWDiagOpened = false;
				if ( !dtKillTimer.IsEnabled &&
					 !bConDiagOpened && !bWpsDiagOpened &&
					 tsKillTimer.TotalMinutes != 0 ) {
					dtKillTimer.Start();
				}
			}

			// During the ten seconds after a WPS success in WiFi mode the storyboard is still the
			// empty one created above, so nothing animates.
			storyboard.Begin(this);
			storyboard = null;
		}
		#endregion

		#region dt_Tick
		/// <summary>
		/// Reform path, one second after load: plays the expansion, detaches itself, and starts the
		/// WiFi radar; dt remains with no handler.
		/// </summary>
		private void dt_Tick(object sender, EventArgs e) {
			Storyboard STB = this.FindResource("MyExpansion") as Storyboard;
			STB.Begin(this);

			dt.Stop();
			dt.Tick -= new EventHandler(dt_Tick);

			cAerialStar.setMode((int)CTRL.MODE.WIFI);
			staWiRadar((int)EXEC.RUN);
		}

		/// <summary>
		/// Runs every 1600 ms after the transform: shows the Window1 in w1 and, once its
		/// IsTransformedAD is true, stops and discards the timer and closes this window.
		/// </summary>
		private void dt_Tick2(object sender, EventArgs e) {
			IsReformed = false;
			if ( w1 != null && w1.IsInitialized ) {
				w1.Show();
			}
			if ( w1.IsTransformedAD ) {
				dt.Stop();
				dt.Tick -= new EventHandler(dt_Tick2);
				dt = null;

				w1 = null;
				Close();
			}
		}

		/// <summary>
		/// Splash end, 2000 ms after a normal load: discards dt, hides the splash, opens the WPS
		/// dialog when bWPS is set (pausing the kill timer), and starts the WiFi radar.
		/// </summary>
		private void dt_Tick3(object sender, EventArgs e) {
			dt.Stop();
			dt.Tick -= new EventHandler(dt_Tick3);
			dt = null;

			Splash.Visibility = System.Windows.Visibility.Hidden;
			if ( bWPS ) {
				Storyboard storyboard = (Storyboard)this.FindResource("myWPSShow");
				storyboard.Begin(this);

				bWpsDiagOpened = true;
				if ( dtKillTimer.IsEnabled ) {
					dtKillTimer.Stop();
				}
			}
			
			cAerialStar.setMode( (int)CTRL.MODE.WIFI );
			staWiRadar( (int)EXEC.RUN );
		}
		#endregion

		#region dtWiMoving_Tick
		/// <summary>
		/// Every 100 ms in WiFi mode: applies the positions updateMovingStar returns, then redraws
		/// the line to each connected star. The timer is stopped during the work and restarted at
		/// the end, so the next tick comes 100 ms after this one finishes.
		/// </summary>
		private void dtWiMoving_Tick(object sender, EventArgs e) {
			dtMoving.Stop();
			ArrayList dsp_array = cWiFiStar.updateMovingStar();
			if (dsp_array.Count > 0){
				updateWifiStarPos(dsp_array);
				dsp_array.Clear();
				dsp_array = null;
			}

			WIFI_INFO wi;
			// A connected id that no longer matches a star is skipped.
			if (cf_AerialStar.AerialStar.ctrl.wifi.connected != null){
				wi = cWiFiStar.searchStarObj(cf_AerialStar.AerialStar.ctrl.wifi.connected);
				if ( wi != null ) {
					updateWifiConnectedLine( wi );
				}
			}

			if (cf_AerialStar.AerialStar.ctrl.lan.connected[0] != null){
				wi = cWiFiStar.searchStarObj(cf_AerialStar.AerialStar.ctrl.lan.connected[0]);
				if ( wi != null ) {
					updateWifiConnectedLine( wi );
				}
			}

			if (cf_AerialStar.AerialStar.ctrl.lan.connected[1] != null) {
				wi = cWiFiStar.searchStarObj(cf_AerialStar.AerialStar.ctrl.lan.connected[1]);
				if ( wi != null ) {
					updateWifiConnectedLine( wi );
				}
			}

			if (cf_AerialStar.AerialStar.ctrl.wimax.connected != null){
				wi = cWiFiStar.searchStarObj(cf_AerialStar.AerialStar.ctrl.wimax.connected);
				if ( wi != null ) {
					updateWifiConnectedLine( wi );
				}
			}

			if (cf_AerialStar.AerialStar.ctrl.mbn.connected != null) {
				wi = cWiFiStar.searchStarObj(cf_AerialStar.AerialStar.ctrl.mbn.connected);
				if ( wi != null ) {
					updateWifiConnectedLine( wi );
				}
			}

			if (cf_AerialStar.AerialStar.ctrl.gps.connected != null) {
				wi = cWiFiStar.searchStarObj(cf_AerialStar.AerialStar.ctrl.gps.connected);
				if ( wi != null ) {
					updateWifiConnectedLine(wi);
				}
			}
			dtMoving.Start();
		}
		#endregion
		#region dtBtMoving_Tick
		/// <summary>
		/// Bluetooth version of dtWiMoving_Tick, without connection lines.
		/// </summary>
		private void dtBtMoving_Tick(object sender, EventArgs e) {
			dtMoving.Stop();
			ArrayList dsp_array = cBTStar.updateMovingStar();
			if (dsp_array.Count > 0) {
				updateBtStarPos(dsp_array);
				dsp_array.Clear();
				dsp_array = null;
			}
			dtMoving.Start();
		}
		#endregion
		#region dtWiFi_Tick
		/// <summary>
		/// Every 250 ms, or 5000 ms while hovering: collects new results from each enabled worker,
		/// lets cWiFiStar turn them into stars, adds new stars to the canvas, syncs the connection
		/// lines, and calls doNext on each worker that reported.
		/// </summary>
		private void dtWiFi_Tick(object sender, EventArgs e)
		{
			dtNormal.Stop();
			int searchResult = 0;
			// Each getStatus result is OR-ed in and disabled devices are not asked. If the WiFi
			// worker reports DEVICE_TYPE.WIFI and the LAN worker DEVICE_TYPE.LAN, only those two
			// get doNext below.
			searchResult |= cf_AerialStar.AerialStar.ctrl.wifi.enabled ? wlnWorker.getStatus() : 0;
			searchResult |= cf_AerialStar.AerialStar.ctrl.lan.enabled ? lanWorker.getStatus() : 0;
			searchResult |= cf_AerialStar.AerialStar.ctrl.wimax.enabled ? wmxWorker.getStatus() : 0;
			searchResult |= cf_AerialStar.AerialStar.ctrl.mbn.enabled ? mbnWorker.getStatus() : 0;
			searchResult |= cf_AerialStar.AerialStar.ctrl.gps.enabled ? gpsWorker.getStatus() : 0;
			// A result of RETURN.NULL means nothing new, and the tick only restarts the timer.
			if (searchResult != (int)RETURN.NULL) {
				cWiFiStar.analyzeDeviceInfo(searchResult);
				for (int i = 0; i < cf_AerialStar.AerialStar.wifi.create_array.Count; i++)
				{
					WIFI_INFO wi = (WIFI_INFO)cf_AerialStar.AerialStar.wifi.create_array[i];
					if (wi.status == (int)WiStatus.MAKE)
					{
						// Contains stops a star being added twice; every handler is removed before
						// it is added, so each stays attached once even if the star object comes
						// back.
						if ( !(AerialRoot.Children.Contains(wi.obj))) {
							AerialRoot.Children.Add(wi.obj);
							AerialRoot.Children.Add(wi.obj_sub);
							wi.obj_sub.MouseEnter -= new MouseEventHandler(obj_sub_MouseEnter);
							wi.obj_sub.MouseEnter += new MouseEventHandler(obj_sub_MouseEnter);
							wi.obj_sub.MouseLeave -= new MouseEventHandler(obj_sub_MouseLeave);
							wi.obj_sub.MouseLeave += new MouseEventHandler(obj_sub_MouseLeave);
							wi.obj_sub.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_sub_MouseLeftButtonUp);
							wi.obj_sub.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(obj_sub_MouseLeftButtonUp);
							wi.obj.MouseEnter -= new MouseEventHandler(obj_MouseEnter);
							wi.obj.MouseEnter += new MouseEventHandler(obj_MouseEnter);
							wi.obj.MouseLeave -= new MouseEventHandler(obj_MouseLeave);
							wi.obj.MouseLeave += new MouseEventHandler(obj_MouseLeave);
							wi.obj.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_MouseLeftButtonUp);
							wi.obj.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(obj_MouseLeftButtonUp);
							wi.obj.MouseDoubleClick -= new MouseButtonEventHandler(obj_MouseDoubleClick);
							wi.obj.MouseDoubleClick += new MouseButtonEventHandler(obj_MouseDoubleClick);
							// Only WiFi stars carry a context menu with connect and disconnect
							// items.
							if (wi.devType == (int)DEVICE_TYPE.WIFI)
							{
								wi.obj.ContextMenu.Opened -= new RoutedEventHandler(conMenu_Opened);
								wi.obj.ContextMenu.Opened += new RoutedEventHandler(conMenu_Opened);
								wi.obj.ContextMenu.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(conMenu_MouseLeftButtonDown);
								wi.obj.ContextMenu.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(conMenu_MouseLeftButtonDown);
							}
						}
						// While the pointer is over the radar a new star shows its label at once
						// and its Trigger is set to On.
						if (cf_AerialStar.AerialStar.ctrl.mouseOver)
						{
							Storyboard sb = wi.obj_sub.FindResource("MyStarShow") as Storyboard;
							wi.obj_sub.BeginStoryboard(sb);
							TextBox trigger = (TextBox)wi.obj.Template.FindName("Trigger", wi.obj);
							if (trigger != null) { trigger.Text = "On"; }
						}
					}
				}
				wlnMyConnection.Visibility = (cf_AerialStar.AerialStar.ctrl.wifi.connected != null) ? Visibility.Visible : Visibility.Hidden;
				wmxMyConnection.Visibility = (cf_AerialStar.AerialStar.ctrl.wimax.connected != null) ? Visibility.Visible : Visibility.Hidden;
				mbnMyConnection.Visibility = (cf_AerialStar.AerialStar.ctrl.mbn.connected != null) ? Visibility.Visible : Visibility.Hidden;
				gpsMyConnection.Visibility = (cf_AerialStar.AerialStar.ctrl.gps.connected != null) ? Visibility.Visible : Visibility.Hidden;
				ln1MyConnection.Visibility = (cf_AerialStar.AerialStar.ctrl.lan.connected[0] != null) ? Visibility.Visible : Visibility.Hidden;
				ln2MyConnection.Visibility = (cf_AerialStar.AerialStar.ctrl.lan.connected[1] != null) ? Visibility.Visible : Visibility.Hidden;

				// Removed first so PC keeps exactly one press handler.
				PC.MouseLeftButtonDown -= new MouseButtonEventHandler(PC_MouseLeftButtonDown);
				PC.MouseLeftButtonDown += new MouseButtonEventHandler(PC_MouseLeftButtonDown);

				if ( (searchResult & (int)DEVICE_TYPE.WIFI) != 0 ) {
					wlnWorker.doNext();
				}
				if ( (searchResult & (int)DEVICE_TYPE.WIMAX) != 0 ) {
					wmxWorker.doNext();
				}
				if ( (searchResult & (int)DEVICE_TYPE.MBN) != 0 ) {
					mbnWorker.doNext();
				}
				if ( (searchResult & (int)DEVICE_TYPE.GPS) != 0 ) {
					gpsWorker.doNext();
				}
				if ( (searchResult & (int)DEVICE_TYPE.LAN) != 0 ) {
					lanWorker.doNext();
				}
			}
			dtNormal.Start();
		}
		#endregion
		#region dtBT_Tick
		/// <summary>
		/// Bluetooth version of dtWiFi_Tick: one worker, no connection lines, and new stars get the
		/// same hover and click handlers without a context menu.
		/// </summary>
		private void dtBT_Tick(object sender, EventArgs e)
		{
			dtNormal.Stop();
			if (btWorker.getStatus() != (int)RETURN.NULL)
			{
				cBTStar.analyzeDeviceInfo();
				for (int i = 0; i < cf_AerialStar.AerialStar.bt.create_array.Count; i++)
				{
					BT_INFO bt = (BT_INFO)cf_AerialStar.AerialStar.bt.create_array[i];
					if (bt.status == (int)WiStatus.MAKE)
					{
						if (!(AerialRoot.Children.Contains(bt.obj))) {
							AerialRoot.Children.Add(bt.obj);
							AerialRoot.Children.Add(bt.obj_sub);
							bt.obj_sub.MouseEnter -= new MouseEventHandler(obj_sub_MouseEnter);
							bt.obj_sub.MouseEnter += new MouseEventHandler(obj_sub_MouseEnter);
							bt.obj_sub.MouseLeave -= new MouseEventHandler(obj_sub_MouseLeave);
							bt.obj_sub.MouseLeave += new MouseEventHandler(obj_sub_MouseLeave);
							bt.obj_sub.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_sub_MouseLeftButtonUp);
							bt.obj_sub.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(obj_sub_MouseLeftButtonUp);
							bt.obj.MouseLeave -= new MouseEventHandler(obj_MouseLeave);
							bt.obj.MouseLeave += new MouseEventHandler(obj_MouseLeave);
							bt.obj.MouseEnter -= new MouseEventHandler(obj_MouseEnter);
							bt.obj.MouseEnter += new MouseEventHandler(obj_MouseEnter);
							bt.obj.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_MouseLeftButtonUp);
							bt.obj.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(obj_MouseLeftButtonUp);
							bt.obj.MouseDoubleClick -= new MouseButtonEventHandler(obj_MouseDoubleClick);
							bt.obj.MouseDoubleClick += new MouseButtonEventHandler(obj_MouseDoubleClick);
						}
						if (cf_AerialStar.AerialStar.ctrl.mouseOver)
						{
							Storyboard sb = bt.obj_sub.FindResource("MyStarShow") as Storyboard;
							bt.obj_sub.BeginStoryboard(sb);
						}
					}
				}
				btWorker.doNext();
			}
			dtNormal.Start();
		}
		#endregion

		#region ButtonDoctor_Click
		private void ButtonDoctor_Click(object sender, RoutedEventArgs e) {
			GoDoctor();
		}

		/// <summary>
		/// Starts the transform to the Window1 view. The kill timer handler is detached so the idle
		/// close cannot fire meanwhile, and IsReformed is set so presses no longer drag the window;
		/// dt_anim1_Tick continues after 1600 ms.
		/// </summary>
		private void GoDoctor() {
			Storyboard storyboard = this.FindResource("MyTransform") as Storyboard;
			storyboard.Begin(this);

			ButtonDoctor.IsEnabled = false;
			stpRadar((int)EXEC.STOP);
			if ( dtKillTimer.IsEnabled ) {
				dtKillTimer.Stop();
			}
			dtKillTimer.Tick -= new EventHandler(dtKillTimer_Tick);
			IsReformed = true;
			removeAllStar();

			dt_anim1.Tick += new EventHandler(dt_anim1_Tick);
			dt_anim1.Interval = TimeSpan.FromMilliseconds( (int)TICK.CLOSE );
			dt_anim1.Start();
		}
		#endregion

		#region Window_MouseLeftButtonDown
		/// <summary>
		/// Starts a window drag unless reformed: records the grab point, stops a glide in progress
		/// and detaches its tick so the next release attaches it once, and clears the movement log
		/// so the release velocity uses this drag only.
		/// </summary>
		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			if (!IsReformed)
			{
				bElipseDrag = true;
				mouse_p = e.GetPosition(this);
				dtDragTimer.Stop();
				dtDragTimer.Tick -= new EventHandler(dt_TickDrag);

				MouseLog.Reset();
			}
		}

		#endregion

		#region CloseWindow
		/// <summary>
		/// Both the Close button and the end of the closing storyboard end here; Window2_Closing
		/// does the cleanup.
		/// </summary>
		private void CloseWindow(object sender, RoutedEventArgs e) {
			this.Close();
		}
		#endregion

		#region updateWifiStarPos
		/// <summary>
		/// Applies a list of changed stars. Live stars move, with obj_sub 20 px right of the star,
		/// and configured stars that are not ACTIVE or ACTIVE2 get their line redrawn. Stars marked
		/// REMOVE leave the canvas, lose every handler this class attached, and are dropped through
		/// removeRemoveArray.
		/// </summary>
		private void updateWifiStarPos(ArrayList dsp_array) {
			for (int i = 0; i < dsp_array.Count; i++) {
				WIFI_INFO wi = (WIFI_INFO)dsp_array[i];
				if ( wi.status != (int)WiStatus.REMOVE ) {
					Canvas.SetLeft(wi.obj, wi.pos.X);
					Canvas.SetTop(wi.obj, wi.pos.Y);
					Canvas.SetLeft(wi.obj_sub, wi.pos.X + 20 );
					Canvas.SetTop(wi.obj_sub, wi.pos.Y);

					if ( wi.IsConfig &&
						 wi.status != (int)WiStatus.ACTIVE &&
						 wi.status != (int)WiStatus.ACTIVE2 ) {
						updateWifiConnectedLine( wi );
					}
				} else {
					AerialRoot.Children.Remove(wi.obj);
					AerialRoot.Children.Remove(wi.obj_sub);
					wi.obj_sub.MouseEnter -= new MouseEventHandler(obj_sub_MouseEnter);
					wi.obj_sub.MouseLeave -= new MouseEventHandler(obj_sub_MouseLeave);
					wi.obj_sub.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_sub_MouseLeftButtonUp);
					wi.obj.MouseEnter -= new MouseEventHandler(obj_MouseEnter);
					wi.obj.MouseLeave -= new MouseEventHandler(obj_MouseLeave);
					wi.obj.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_MouseLeftButtonUp);
					wi.obj.MouseDoubleClick -= new MouseButtonEventHandler(obj_MouseDoubleClick);
					if ( wi.devType == (int)DEVICE_TYPE.WIFI ) {
						wi.obj.ContextMenu.Opened -= new RoutedEventHandler(conMenu_Opened);
						wi.obj.ContextMenu.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(conMenu_MouseLeftButtonDown);
					}
					cWiFiStar.removeRemoveArray(wi);
				}
			}
		}
		#endregion
		#region updateWifiConnectedLine
		/// <summary>
		/// Points the matching connection line at a star. Star positions are window coordinates,
		/// line points are in the centred 640×480 canvas plus 4: with Width 1024 a star at X 400
		/// gives 400 − 192 + 4 = 212. Skipped during a connect drag, when the WiFi line follows the
		/// cursor, and for NONE, ACTIVE and ACTIVE2 stars.
		/// </summary>
		private void updateWifiConnectedLine(WIFI_INFO star) {
			if ( IsDrag ) {
				return;
			}

			if ( star.status == (int)WiStatus.NONE	||
				 star.status == (int)WiStatus.ACTIVE||
				 star.status == (int)WiStatus.ACTIVE2) {
				return;
			}
			Point p = new Point();
			p.X = star.pos.X - ( this.Width - 640 ) / 2 + 4;
			p.Y = star.pos.Y - ( this.Height - 480 ) / 2 + 4;
			// LAN has two lines; the star's button is compared with the two connected slots to
			// pick one.
			if ( star.devType == (int)DEVICE_TYPE.LAN ) {
				if (cf_AerialStar.AerialStar.ctrl.lan.connected[0] == star.obj) {
					ln1MyConnection.Visibility = Visibility.Visible;
					ln1MyPoint.Point = p;
				} else if ( cf_AerialStar.AerialStar.ctrl.lan.connected[1] == star.obj) {
					ln2MyConnection.Visibility = Visibility.Visible;
					ln2MyPoint.Point = p;
				}
			} 
			if ( star.devType == (int)DEVICE_TYPE.WIFI ) {
				wlnMyConnection.Visibility = Visibility.Visible;
				wlnMyPoint.Point = p;
			}
			if ( star.devType == (int)DEVICE_TYPE.WIMAX ) {
				wmxMyConnection.Visibility = Visibility.Visible;
				wmxMyPoint.Point = p;
			}
			if ( star.devType == (int)DEVICE_TYPE.MBN ) {
				mbnMyConnection.Visibility = Visibility.Visible;
				mbnMyPoint.Point = p;
			}
			if ( star.devType == (int)DEVICE_TYPE.GPS ) {
				gpsMyConnection.Visibility = Visibility.Visible;
				gpsMyPoint.Point = p;
			}
		}
		#endregion
		#region updateBtStarPos
		/// <summary>
		/// Bluetooth version of updateWifiStarPos: obj_sub sits 40 px right of the star and no
		/// lines are drawn.
		/// </summary>
		private void updateBtStarPos(ArrayList dsp_array) {
			for (int i = 0; i < dsp_array.Count; i++) {
				BT_INFO bt = (BT_INFO)dsp_array[i];
				if ( bt.status != (int)WiStatus.REMOVE ) {
					Canvas.SetLeft(bt.obj, bt.pos.X);
					Canvas.SetTop(bt.obj, bt.pos.Y);
					Canvas.SetLeft(bt.obj_sub, bt.pos.X + 40 );
					Canvas.SetTop(bt.obj_sub, bt.pos.Y);
				} else {
					AerialRoot.Children.Remove(bt.obj);
					AerialRoot.Children.Remove(bt.obj_sub);
					bt.obj_sub.MouseEnter -= new MouseEventHandler(obj_sub_MouseEnter);
					bt.obj_sub.MouseLeave -= new MouseEventHandler(obj_sub_MouseLeave);
					bt.obj_sub.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_sub_MouseLeftButtonUp);
					bt.obj.MouseEnter -= new MouseEventHandler(obj_MouseEnter);
					bt.obj.MouseLeave -= new MouseEventHandler(obj_MouseLeave);
					bt.obj.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_MouseLeftButtonUp);
					bt.obj.MouseDoubleClick -= new MouseButtonEventHandler(obj_MouseDoubleClick);
					cBTStar.removeRemoveArray(bt);
				}
			}
		}
		#endregion
		#region removeAllStar
		/// <summary>
		/// Clears the stars of the current mode, so a caller changing modes must call it before
		/// setMode.
		/// </summary>
		private void removeAllStar(){
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				wiRemoveAllStar();
			} else {
				btRemoveAllStar();
			}
		}
		#endregion
		#region wiRemoveAllStar
		/// <summary>
		/// Detaches handlers and closes open star menus, removes every WiFi-mode star and obj_sub
		/// from the canvas, then clears the star lists and the static result arrays so the next
		/// poll starts empty, and hides all connection lines.
		/// </summary>
		private void wiRemoveAllStar() {
			ArrayList array = cWiFiStar.getAllStarArray();
			for (int i = 0; i < array.Count; i++) {
				WIFI_INFO wi = (WIFI_INFO)array[i];
				wi.obj_sub.MouseEnter -= new MouseEventHandler(obj_sub_MouseEnter);
				wi.obj_sub.MouseLeave -= new MouseEventHandler(obj_sub_MouseLeave);
				wi.obj_sub.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_sub_MouseLeftButtonUp);
				wi.obj.MouseEnter -= new MouseEventHandler(obj_MouseEnter);
				wi.obj.MouseLeave -= new MouseEventHandler(obj_MouseLeave);
				wi.obj.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler( obj_MouseLeftButtonUp);
				wi.obj.MouseDoubleClick -= new MouseButtonEventHandler(obj_MouseDoubleClick);
				if ( wi.devType == (int)DEVICE_TYPE.WIFI ) {
					wi.obj.ContextMenu.Opened -= new RoutedEventHandler(conMenu_Opened);
					wi.obj.ContextMenu.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(conMenu_MouseLeftButtonDown);
					if ( wi.obj.ContextMenu.IsOpen ) {
						wi.obj.ContextMenu.IsOpen = false;
					}
				}
				AerialRoot.Children.Remove(wi.obj);
				AerialRoot.Children.Remove(wi.obj_sub);
			}
			array.Clear();
			array = null;
			cWiFiStar.removeAllStarArray();
			cf_WiFiStar.WiFiStar.pAvailableItem_array.Clear();
			cf_WiFiStar.WiFiStar.pLanNetwork_array.Clear();
			cf_WiFiStar.WiFiStar.pScanList_array.Clear();
			cf_WiFiStar.WiFiStar.pProviderList_array.Clear();
			cf_WiFiStar.WiFiStar.pLocationReport_array.Clear();

			ln1MyConnection.Visibility = ln2MyConnection.Visibility = Visibility.Hidden;
			wlnMyConnection.Visibility = Visibility.Hidden;
			wmxMyConnection.Visibility = Visibility.Hidden;
			mbnMyConnection.Visibility = Visibility.Hidden;
			gpsMyConnection.Visibility = Visibility.Hidden;
		}
		#endregion
		#region btRemoveAllStar
		/// <summary>
		/// Bluetooth version of wiRemoveAllStar; it also clears the static remote device list and
		/// hides the Bluetooth line.
		/// </summary>
		private void btRemoveAllStar() {
			ArrayList array = cBTStar.getAllStarArray();
			for (int i = 0; i < array.Count; i++) {
				BT_INFO bt = (BT_INFO)array[i];
				bt.obj_sub.MouseEnter -= new MouseEventHandler(obj_sub_MouseEnter);
				bt.obj_sub.MouseLeave -= new MouseEventHandler(obj_sub_MouseLeave);
				bt.obj_sub.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_sub_MouseLeftButtonUp);
				bt.obj.MouseEnter -= new MouseEventHandler(obj_MouseEnter);
				bt.obj.MouseLeave -= new MouseEventHandler(obj_MouseLeave);
				bt.obj.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(obj_MouseLeftButtonUp);
				bt.obj.MouseDoubleClick -= new MouseButtonEventHandler(obj_MouseDoubleClick);
				AerialRoot.Children.Remove(bt.obj);
				AerialRoot.Children.Remove(bt.obj_sub);
			}
			array.Clear();
			array = null;
			cBTStar.removeAllStarArray();
			cf_BTStar.BTStar.pRemoteDeviceItem_array.Clear();
			btMyConnection.Visibility = Visibility.Hidden;
		}
		#endregion
		#region ndsInitNLS
		/// <summary>
		/// Loads localized text for controls keyed by resource id, setting Content or Text by the
		/// control's runtime type; an unexpected type shows its name in a message box. Then loads
		/// the HTTP page string and fills the kill-timer combo.
		/// </summary>
		private void ndsInitNLS() {
			Hashtable hashtable = new Hashtable();
			hashtable.Add("IDS_BROWSER_CLASS_WiFi", this.LabelMode);
			hashtable.Add("IDS_DOCTOR_SSID", this.AerialLabel_SSID);
			hashtable.Add("IDS_DEVPAGE_BN_CONNECT", this.AerialButton_Connect);
			hashtable.Add("IDS_CANCEL", this.AerialButton_Cancel);
			hashtable.Add("IDS_TIPS_PC", this.TipsPC);
			hashtable.Add("IDS_TIPS_DIAGNOSE", this.TipsDoctor);
			hashtable.Add("IDS_TIPS_CLOSE", this.TipsClose);
			hashtable.Add("IDS_TIPS_WIFI", this.TipsWiFi);
			hashtable.Add("IDS_TIPS_BLUETOOTH", this.TipsBT);
			hashtable.Add("IDS_TIPS_DOCTOR", this.TipsDoctor);
			hashtable.Add("IDS_TIPS_REFRESH", this.TipsRefresh);
			hashtable.Add("IDS_TIPS_WPS", this.TipsWPS);
			hashtable.Add("IDS_CONNECT", this.WPS_Connect);
			hashtable.Add("IDS_OK", this.WPS_Connect_OK);
			hashtable.Add("IDS_CFWAN_ERROR_RETRY", this.WPS_Retry);
			hashtable.Add("IDS_WPS_TEXT1", this.WPS_TextBlock);
			hashtable.Add("IDS_WPS_TEXT2", this.WPS_TextBlock2);
			hashtable.Add("IDS_WARNING_WCS", this.SW_TextBlock);
			hashtable.Add("IDS_CLOSE", this.CON_Close2);
			hashtable.Add("IDS_MSG_KILLTIMER", this.TM_TextBlock);
			hashtable.Add("IDS_BROWSER_RNAME_ENCKEY", this.AerialLabel_Encryption);
		
			foreach (DictionaryEntry de in hashtable)
			{
				using (MuiString muistr = new MuiString())
				{
					switch (de.Value.GetType().ToString())
					{
					// Entries of type cfmain.Window3 are skipped.
					case "cfmain.Window3":
						{
							break;
						}
					case "System.Windows.Controls.Label":
						{
							Label item = (Label)de.Value;
							item.Content = muistr.LoadString(de.Key.ToString());
							break;
						}
					case "System.Windows.Controls.Button":
						{
							Button item = (Button)de.Value;
							item.Content = muistr.LoadString(de.Key.ToString());
							break;
						}
					case "System.Windows.Controls.TextBlock":
						{
							TextBlock item = (TextBlock)de.Value;
							item.Text = muistr.LoadString(de.Key.ToString());
							break;
						}
					case "System.Windows.Controls.CheckBox":
						{
							CheckBox item = (CheckBox)de.Value;
							item.Content = muistr.LoadString(de.Key.ToString());
							break;
						}
					default:
						{
							MessageBox.Show(de.Value.GetType().ToString());
							break;
						}
					}
				}
			}

			using (MuiString muistr = new MuiString())
			{
				stHttpQueryPage = muistr.LoadString("IDS_HTTP_DEFAULT_PAGE");
			}

			// Items for 1, 5, 15 and 0 minutes are added, and TM_Close_Click maps indices back in
			// that order. The item whose id ends in the current minutes is selected: 15 minutes
			// selects IDS_MES_KILLTIMER_15, while a stored 10 selects none.
			TM_ComboBox.Items.Clear();
			Dictionary<string, string> tmlist = new Dictionary<string, string>();
			tmlist.Add("1", "IDS_MES_KILLTIMER_1");
			tmlist.Add("5", "IDS_MES_KILLTIMER_5");
			tmlist.Add("15", "IDS_MES_KILLTIMER_15");
			tmlist.Add("0", "IDS_MES_KILLTIMER_0");
			
			using (MuiString muistr = new MuiString())
			{
				foreach (string restime in tmlist.Values)
				{
					System.Windows.Controls.ComboBoxItem cbitem = new System.Windows.Controls.ComboBoxItem();
					cbitem.Content = muistr.LoadString(restime);
					if (restime == "IDS_MES_KILLTIMER_" + tsKillTimer.TotalMinutes.ToString().Trim())
					{
						cbitem.IsSelected = true;
					}
					TM_ComboBox.Items.Add(cbitem);
				}
			}
		}
		#endregion

		#region ndsDBGError
		/// <summary>
		/// Callers pass a flag, an error code, the calling method and a description; the body is
		/// empty, so nothing is recorded.
		/// </summary>
		private void ndsDBGError(int i, int err, string function, string error){
		}
		#endregion

		#region staRadar
		/// <summary>
		/// Starts the radar of the current mode.
		/// </summary>
		private void staRadar(int mode) {
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				staWiRadar(mode);
			} else {
				staBtRadar(mode);
			}
		}
		#endregion
		#region staWiRadar
		/// <summary>
		/// Starts WiFi-mode polling. EXEC modes split the work: RUN starts threads and timers, WAKE
		/// only threads, MOVE only timers; on the stop side STOP ends both and SLEEP only threads.
		/// Each enabled device gets a new thread running its worker's getDeviceInfo, and the empty
		/// loop after Start spins until the thread is alive.
		/// </summary>
		private void staWiRadar(int mode) {
			if ( ( mode == (int)EXEC.RUN ) || ( mode == (int)EXEC.WAKE ) ) {
				if (cf_AerialStar.AerialStar.ctrl.wifi.enabled){
					wlnThread = new Thread(new ThreadStart(wlnWorker.getDeviceInfo));
					wlnThread.Start();
					while( !wlnThread.IsAlive );
				}
				if (cf_AerialStar.AerialStar.ctrl.lan.enabled) {
					lanThread = new Thread(new ThreadStart(lanWorker.getDeviceInfo));
					lanThread.Start();
					while( !lanThread.IsAlive);
				}
				if (cf_AerialStar.AerialStar.ctrl.wimax.enabled) {
					wmxThread = new Thread(new ThreadStart(wmxWorker.getDeviceInfo));
					wmxThread.Start();
					while( !wmxThread.IsAlive );
				}
				if (cf_AerialStar.AerialStar.ctrl.mbn.enabled) {
					mbnThread = new Thread(new ThreadStart(mbnWorker.getDeviceInfo));
					mbnThread.Start();
					while( !mbnThread.IsAlive );
				}
				if (cf_AerialStar.AerialStar.ctrl.gps.enabled) {
					gpsThread = new Thread(new ThreadStart(gpsWorker.getDeviceInfo));
					gpsThread.Start();
					while( !gpsThread.IsAlive );
				}
			}
			if ( (mode == (int)EXEC.RUN) || (mode == (int)EXEC.MOVE) ) {
				// A timer is set up only if not running, and its handler is removed before being
				// added so a restart never doubles it: 100 ms for movement, 250 ms for polling.
				if (!dtMoving.IsEnabled) {
					dtMoving.Tick -= new EventHandler(dtWiMoving_Tick);
					dtMoving.Tick += new EventHandler(dtWiMoving_Tick);
					dtMoving.Interval = TimeSpan.FromMilliseconds ((int)TICK.MOVING);
					dtMoving.Start();
				}
				if (!dtNormal.IsEnabled) {
					dtNormal.Tick -= new EventHandler(dtWiFi_Tick);
					dtNormal.Tick += new EventHandler(dtWiFi_Tick);
					dtNormal.Interval = TimeSpan.FromMilliseconds ((int)TICK.WIFI);
					dtNormal.Start();
				}
			}
		}
		#endregion
		#region staBtRadar
		/// <summary>
		/// Bluetooth thread starts only when btThread is null and a device id exists, after the
		/// native Bluetooth API is opened; stpBtRadar sets btThread to null when it aborts a live
		/// thread.
		/// </summary>
		private void staBtRadar(int mode) {
			if ( ( mode == (int)EXEC.RUN ) || ( mode == (int)EXEC.WAKE ) ) {
				if ( btThread == null ) {
					if (cf_AerialStar.AerialStar.ctrl.bt.deviceId != null){
						CFWRP_BT_OpenAPI();
						btThread = new Thread(new ThreadStart(btWorker.getDeviceInfo));
						btThread.Start();
						while( !btThread.IsAlive );
					}
				}
			}
			if ( (mode == (int)EXEC.RUN) || (mode == (int)EXEC.MOVE) ) {
				if (!dtMoving.IsEnabled) {
					dtMoving.Tick -= new EventHandler(dtBtMoving_Tick);
					dtMoving.Tick += new EventHandler(dtBtMoving_Tick);
					dtMoving.Interval = TimeSpan.FromMilliseconds ((int)TICK.MOVING);
					dtMoving.Start();
				}
				if (!dtNormal.IsEnabled) {
					dtNormal.Tick -= new EventHandler(dtBT_Tick);
					dtNormal.Tick += new EventHandler(dtBT_Tick);
					dtNormal.Interval = TimeSpan.FromMilliseconds ((int)TICK.BLUETOOTH);
					dtNormal.Start();
				}
			}
		}
		#endregion
		#region stpRadar
		/// <summary>
		/// Stops the radar of the current mode with the given EXEC mode.
		/// </summary>
		private void stpRadar(int mode) {
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				stpWiRadar(mode);
			} else {
				stpBtRadar(mode);
			}
		}
		#endregion

		#region stpWiRadar
		/// <summary>
		/// Most WiFi-mode workers are aborted; GPS is asked to stop through reqStop and the loop
		/// spins until its thread ends. Each field is set to null only when its thread was alive.
		/// </summary>
		private void stpWiRadar(int mode) {
			if ( mode == (int)EXEC.STOP || mode == (int)EXEC.SLEEP ) {
				if (wlnThread != null && wlnThread.IsAlive) {
					wlnThread.Abort();
					wlnThread = null;
				}
				if (lanThread != null && lanThread.IsAlive) {
					lanThread.Abort();
					lanThread = null;
				}
				if (wmxThread != null && wmxThread.IsAlive) {
					wmxThread.Abort();
					wmxThread = null;
				}
				if (gpsThread != null && gpsThread.IsAlive) {
					gpsWorker.reqStop();
					while( gpsThread.IsAlive );
					gpsThread = null;
				}
				if (mbnThread != null && mbnThread.IsAlive) {
					mbnThread.Abort();
					mbnThread = null;
				}
			}
			// Detaching the tick handlers lets a later sta*Radar call for either mode attach its
			// own.
			if ( mode == (int)EXEC.STOP || mode == (int)EXEC.MOVE ) {
				if (dtMoving.IsEnabled){ 
					dtMoving.Stop();
				}
				dtMoving.Tick -= new EventHandler(dtWiMoving_Tick);
				if (dtNormal.IsEnabled) { 
					dtNormal.Stop();
				}
				dtNormal.Tick -= new EventHandler(dtWiFi_Tick);
			}
		}
		#endregion
		#region stpBtRadar
		private void stpBtRadar(int mode) {
			if ( mode == (int)EXEC.STOP || mode == (int)EXEC.SLEEP ) {
				if (btThread != null && btThread.IsAlive) {
					btThread.Abort();
					btThread = null;
				}
			}
			if ( mode == (int)EXEC.STOP || mode == (int)EXEC.MOVE ) {
				if (dtMoving.IsEnabled){
					dtMoving.Stop();
				}
				dtMoving.Tick -= new EventHandler(dtBtMoving_Tick);
				if (dtNormal.IsEnabled) { 
					dtNormal.Stop();
				}
				dtNormal.Tick -= new EventHandler(dtBT_Tick);
			}
		}
		#endregion

		#region PC_MouseLeftButtonDown
		/// <summary>
		/// Starts a connect drag from the PC icon: the window-drag handlers are detached so mouse
		/// movement draws the WiFi line in Window2_MouseMove instead of moving the window, and
		/// Window2_MouseLeftButtonUp puts them back.
		/// </summary>
		private void PC_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			if ( dtKillTimer.IsEnabled ) {
				dtKillTimer.Stop();
			}

			Ellipse2.MouseLeftButtonDown		-= Window_MouseLeftButtonDown;
			WPSroot.MouseLeftButtonDown			-= Window_MouseLeftButtonDown;
			CONroot.MouseLeftButtonDown			-= Window_MouseLeftButtonDown;
			SWroot.MouseLeftButtonDown			-= Window_MouseLeftButtonDown;
			TMroot.MouseLeftButtonDown			-= Window_MouseLeftButtonDown;
			AerialConnect.MouseLeftButtonDown	-= Window_MouseLeftButtonDown;

			IsConnected = false;
			IsDrag = true;
		}
		#endregion
		#region obj_MouseLeftButtonUp
		/// <summary>
		/// Release on a star restarts the kill timer (unless set to 0) and, during a connect drag,
		/// picks that star for the connect dialog.
		/// </summary>
		private void obj_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			if ( tsKillTimer.TotalMinutes != 0 ) {
				dtKillTimer.Start();
			}
			if (IsDrag) {
				IsConnected = true;
				obj_Connect(sender);
			}
		}
		#endregion
		#region Window2_MouseLeftButtonUp
		/// <summary>
		/// Release on the radar or a dialog root. After a window drag the velocity from the
		/// movement log seeds a glide at 50 ms steps. Window-drag handlers are put back, removed
		/// first so never twice, unless reformed, and a connect drag that did not end on a star is
		/// cancelled with its line hidden.
		/// </summary>
		private void Window2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			if ( tsKillTimer.TotalMinutes != 0 ) {
				dtKillTimer.Start();
			}

			if ( bElipseDrag ) {
				Point V = MouseLog.GetFirstVerocity(dragAnimationInterval);
				dragX = V.X;
				dragY = V.Y;
				appTrace.Flush();
				// Paired with the removal in Window_MouseLeftButtonDown, so each glide runs one
				// tick handler.
				dtDragTimer.Tick += new EventHandler(dt_TickDrag);
				dtDragTimer.Interval = TimeSpan.FromSeconds(dragAnimationInterval / 1000.0);
				dtDragTimer.Start();
			}
			bElipseDrag = false;

			if (!IsReformed){
				Ellipse2.MouseLeftButtonDown	-= Window_MouseLeftButtonDown;
				Ellipse2.MouseLeftButtonDown	+= Window_MouseLeftButtonDown;
				WPSroot.MouseLeftButtonDown		-= Window_MouseLeftButtonDown;
				WPSroot.MouseLeftButtonDown		+= Window_MouseLeftButtonDown;
				CONroot.MouseLeftButtonDown		-= Window_MouseLeftButtonDown;
				CONroot.MouseLeftButtonDown		+= Window_MouseLeftButtonDown;
				SWroot.MouseLeftButtonDown		-= Window_MouseLeftButtonDown;
				SWroot.MouseLeftButtonDown		+= Window_MouseLeftButtonDown;
				TMroot.MouseLeftButtonDown		-= Window_MouseLeftButtonDown;
				TMroot.MouseLeftButtonDown		+= Window_MouseLeftButtonDown;
				AerialConnect.MouseLeftButtonDown	-= Window_MouseLeftButtonDown;
				AerialConnect.MouseLeftButtonDown	+= Window_MouseLeftButtonDown;
			}
			if (IsDrag){
				IsDrag = false;
				IsConnected = false;
				wlnMyConnection.Visibility = Visibility.Hidden;
			}
		}
		#endregion
		#region obj_MouseEnter
		/// <summary>
		/// Hover on a star. In WiFi mode the z-order is rebuilt with star i at 2i and its obj_sub
		/// at 2i + 1, and the hovered pair raised by 100: i = 2 gets 104 and 105. The hovered
		/// obj_sub takes the detail style, the encrypted one when dwWEP is non-zero, and is shown.
		/// Ignored while a dialog is open.
		/// </summary>
		private void obj_MouseEnter(object sender, RoutedEventArgs e) {
			if ( bTMShowOpened ||
				 bWpsDiagOpened ||
				 bConDiagOpened ) {
				return;
			}
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				ArrayList array = cWiFiStar.getAllStarArray();
				for (int i = 0; i < array.Count; i++) {
					WIFI_INFO wi = (WIFI_INFO)array[i];
					Canvas.SetZIndex(wi.obj, i * 2);
					Canvas.SetZIndex(wi.obj_sub, i * 2 + 1);
					if ((Button)sender == wi.obj) {
						Canvas.SetZIndex(wi.obj, i * 2 + 100);
						Canvas.SetZIndex(wi.obj_sub, i * 2 + 1 + 100);

						if (wi.devType == (int)DEVICE_TYPE.WIFI){
							wi.obj_sub.Style = (wi.wifi.dwWEP == 0) ? this.FindResource("tosStarItemDetail") as Style : this.FindResource("tosStarItemDetailEncrypted") as Style;
						} else {
							wi.obj_sub.Style = this.FindResource("tosStarItemDetail") as Style;
						}
						Storyboard sb = wi.obj_sub.FindResource("MyStarShow") as Storyboard;
						wi.obj_sub.BeginStoryboard(sb);
					}
				}
			} else {
				for (int i = 0; i < cf_AerialStar.AerialStar.bt.star_array.Count; i++) {
					BT_INFO bt = (BT_INFO)cf_AerialStar.AerialStar.bt.star_array[i];
					if ((Button)sender == bt.obj) {
						bt.obj_sub.Style = this.FindResource("tosStarItemDetail") as Style;
						Storyboard sb = bt.obj_sub.FindResource("MyStarShow") as Storyboard;
						bt.obj_sub.BeginStoryboard(sb);
						break;
					}
				}
			}
		}
		#endregion
		#region obj_MouseLeave
		/// <summary>
		/// In WiFi mode only the star the pointer left returns its obj_sub to the plain style; in
		/// Bluetooth mode every obj_sub does.
		/// </summary>
		private void obj_MouseLeave(object sender, MouseEventArgs e) {
			if ( bTMShowOpened ||
				 bWpsDiagOpened ||
				 bConDiagOpened ) {
				return;
			}
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				ArrayList array = cWiFiStar.getAllStarArray();
				for (int i = 0; i < array.Count; i++) {
					WIFI_INFO wi = (WIFI_INFO)array[i];
					if ((Button)sender == wi.obj) {
						wi.obj_sub.Style = this.FindResource("tosStarItem") as Style;
					}
				}
			} else {
				for (int i = 0; i < cf_AerialStar.AerialStar.bt.star_array.Count; i++) {
					BT_INFO bt = (BT_INFO)cf_AerialStar.AerialStar.bt.star_array[i];
					bt.obj_sub.Style = this.FindResource("tosStarItem") as Style;
				}
			}
		}
		#endregion
		#region obj_sub_MouseLeftButtonUp
		/// <summary>
		/// A release on obj_sub cancels a connect drag instead of connecting.
		/// </summary>
		private void obj_sub_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			if (IsDrag){
				IsDrag = false;
				IsConnected = false;
				wlnMyConnection.Visibility = Visibility.Hidden;
			}
		}
		#endregion
		#region obj_sub_MouseEnter
		/// <summary>
		/// Hovering any obj_sub shows every obj_sub of the current mode.
		/// </summary>
		private void obj_sub_MouseEnter(object sender, MouseEventArgs e) {
			if ( bTMShowOpened ||
				 bWpsDiagOpened ||
				 bConDiagOpened ) {
				return;
			}
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				ArrayList array = cWiFiStar.getAllStarArray();
				for (int i = 0; i < array.Count; i++) {
					WIFI_INFO wi = (WIFI_INFO)array[i];
					Storyboard sb = wi.obj_sub.FindResource("MyStarShow") as Storyboard;
					wi.obj_sub.BeginStoryboard(sb);
				}
			} else {
				for (int i = 0; i < cf_AerialStar.AerialStar.bt.star_array.Count; i++) {
					BT_INFO bt = (BT_INFO)cf_AerialStar.AerialStar.bt.star_array[i];
					Storyboard sb = bt.obj_sub.FindResource("MyStarShow") as Storyboard;
					bt.obj_sub.BeginStoryboard(sb);
				}
			}
		}
		#endregion
		#region obj_sub_MouseLeave
		/// <summary>
		/// Hides every obj_sub unless the pointer is still over the radar, and restores the normal
		/// poll interval that Ellipse2_MouseEnter had slowed to 5000 ms.
		/// </summary>
		private void obj_sub_MouseLeave(object sender, MouseEventArgs e) {
			if ( bTMShowOpened ||
				 bWpsDiagOpened ||
				 bConDiagOpened ) {
				return;
			}
			if ( Ellipse2.IsMouseOver ) {
				return;
			}
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				ArrayList array = cWiFiStar.getAllStarArray();
				for (int i = 0; i < array.Count; i++) {
					WIFI_INFO wi = (WIFI_INFO)array[i];
					Storyboard sb = wi.obj_sub.FindResource("MyStarHide") as Storyboard;
					if ( sb != null ) {
						wi.obj_sub.BeginStoryboard(sb);
					}
				}
				dtNormal.Interval = TimeSpan.FromMilliseconds( (int)TICK.WIFI );
			} else {
				for (int i = 0; i < cf_AerialStar.AerialStar.bt.star_array.Count; i++) {
					BT_INFO bt = (BT_INFO)cf_AerialStar.AerialStar.bt.star_array[i];
					Storyboard sb = bt.obj_sub.FindResource("MyStarHide") as Storyboard;
					if ( sb != null ) {
						bt.obj_sub.BeginStoryboard(sb);
					}
				}
				dtNormal.Interval = TimeSpan.FromMilliseconds( (int)TICK.BLUETOOTH );
			}
		}
		#endregion

		#region obj_Connect
		/// <summary>
		/// Finds the star under the released button. No match cancels the drag and hides the line;
		/// a star with IsConfig set cancels without opening anything; otherwise
		/// dtConnectWindow_Show runs one second later.
		/// </summary>
		private void obj_Connect(object sender) {
			ArrayList array = cWiFiStar.getAllStarArray();
			WIFI_INFO wi = new WIFI_INFO();
			dragObj = null;
			for (int i = 0; i < array.Count; i++) {
				wi = (WIFI_INFO)array[i];
				if ((Button)sender == wi.obj) {
					dragObj = wi.obj;
					break;
				}
			}
			if ( dragObj == null ) {
				IsDrag = false;
				IsConnected = false;
				wlnMyConnection.Visibility = Visibility.Hidden;
				return;
			}
			if ( wi.IsConfig ) {
				dragObj = null;
				IsDrag = false;
				IsConnected = false;
				return;
			}
			IsDrag = false;
			IsConnected = false;

			dtAnim.Tick -= new EventHandler(dtConnectWindow_Show);
			dtAnim.Tick += new EventHandler(dtConnectWindow_Show);
			dtAnim.Interval = TimeSpan.FromMilliseconds( (int)TICK.ANIMATION );
			dtAnim.Start();
		}
		#endregion

		#region dtConnectWindow_Show
		/// <summary>
		/// Opens the connect dialog for dragObj, prefilled with its SSID and an empty key, and
		/// focuses the key box half a second later. If the star is gone or is not WiFi it returns
		/// with dtAnim still running, so the check repeats every second.
		/// </summary>
		private void dtConnectWindow_Show(object sender, EventArgs e) {
			WIFI_INFO wi = cWiFiStar.searchStarObj(dragObj);
			if ( wi == null || wi.devType != (int)DEVICE_TYPE.WIFI ) {
				return;
			}
			dtAnim.Stop();
			dtAnim.Tick -= new EventHandler(dtConnectWindow_Show);

			AerialTextBox_SSID.Text = wi.wifi.stSSID;
			AerialTextBox_Encryption.Password = "";
			wlnMyConnection.Visibility = Visibility.Hidden;
			AerialConnect.Visibility = Visibility.Visible;
			dt_anim5.Start();

			Storyboard storyboard = this.FindResource("AerialConnectShow") as Storyboard;
			storyboard.Begin(this);

			// Marks the dialog open and pauses the kill timer; dtAerialConnectOK or
			// dtAerialConnectCancel clears the flag.
			bConDiagOpened = true;
			if ( dtKillTimer.IsEnabled ) {
				dtKillTimer.Stop();
			}
		}
		#endregion

		#region AerialConnectOK
		/// <summary>
		/// Connect defers the attempt by one second through dtAnim.
		/// </summary>
		private void AerialConnectOK(object sender, EventArgs e) {
			dtAnim.Tick -= new EventHandler(dtAerialConnectOK);
			dtAnim.Tick += new EventHandler(dtAerialConnectOK);
			dtAnim.Interval = TimeSpan.FromMilliseconds( (int)TICK.ANIMATION );
			dtAnim.Start();
		}

		/// <summary>
		/// Validates the key, reconnects and shows the result dialog. Any existing WiFi connection
		/// is dropped first, then CFWRP_WI_Connect runs on the UI thread under a wait cursor. ret
		/// stays −1 when the star is gone, which shows the connect error.
		/// </summary>
		private void dtAerialConnectOK(object sender, EventArgs e) {
			dtAnim.Tick -= new EventHandler(dtAerialConnectOK);
			dtAnim.Stop();

			string key = AerialTextBox_Encryption.Password;
			Encoding sjis = Encoding.GetEncoding("Shift_JIS");
			// Equal byte count and length means every character is single-byte in Shift_JIS: "abc"
			// gives 3 and 3, while a double-byte character raises the byte count. The pattern is
			// unanchored, so a non-empty key passes when it contains at least one character of the
			// class.
			bool bSingleByte = sjis.GetByteCount(key) == key.Length;

			if ( bSingleByte &&
				 ( key == "" || Regex.IsMatch(key, "[-_.!^*'()a-zA-Z0-9;/|?:@&=+$,%#!<>\"]{1,63}") ) ) {
				int ret = -1;
				WIFI_INFO wi = cWiFiStar.searchStarObj(dragObj);
				if ( wi != null ) {
					if ( cf_AerialStar.AerialStar.ctrl.wifi.connected != null ) {
						CFWRP_WI_Disconnect();
					}
					this.Cursor = Cursors.Wait;
					ret = CFWRP_WI_Connect(cf_AerialStar.AerialStar.ctrl.wifi.deviceId, wi.wifi.stSSID, key);
					this.Cursor = Cursors.Arrow;
				}

				if ( ret == (int)RETURN.SUCCESS ) {
					Label trigger = (Label)CON_Icon.Template.FindName("Trigger", CON_Icon);
					trigger.Content = "On";
					using (MuiString muistr = new MuiString())
					{
						CON_TextBlock.Text = muistr.LoadString("IDS_DIALUP_DEVICE_CONNECTED");
					}
					dt_anim4.Start();
					Storyboard storyboard = (Storyboard)this.FindResource("myCONShow");
					storyboard.Begin(this);
				} else {
					using (new CFWRP_NLS())
					{
						Label trigger = (Label)CON_Icon.Template.FindName("Trigger", CON_Icon);
						trigger.Content = "Off";
						using (MuiString muistr = new MuiString())
						{
							CON_TextBlock.Text = muistr.LoadString("IDS_CFX_MSG_CONNECT_ERROR");
						}
						dt_anim4.Start();
						Storyboard storyboard = (Storyboard)this.FindResource("myCONShow");
						storyboard.Begin(this);
					}
				}
			} else {
				using (MuiString muistr = new MuiString())
				{
					Label trigger = (Label)CON_Icon.Template.FindName("Trigger", CON_Icon);
					trigger.Content = "Off";
					CON_TextBlock.Text = muistr.LoadString("IDS_CFCHG_INVALID_PARAMETER") + "\r\n" +
										 muistr.LoadString("IDS_BROWSER_RNAME_ENCKEY") + " : " + key;
					dt_anim4.Start();
					Storyboard storyboard = (Storyboard)this.FindResource("myCONShow");
					storyboard.Begin(this);
				}
			}

			// Whatever the outcome the dialog closes and drag state resets; bSWDiagClosed is
			// cleared so the switch warning may reappear.
			IsConnected = false;
			IsDrag = false;
			dragObj = null;
			AerialConnect.Visibility = Visibility.Hidden;
			bSWDiagClosed = false;
			bConDiagOpened = false;
		}
		#endregion

		#region AerialConnectCancel
		/// <summary>
		/// Cancel closes the dialog one second later through dtAerialConnectCancel.
		/// </summary>
		private void AerialConnectCancel(object sender, RoutedEventArgs e) {
			dtAnim.Tick += new EventHandler(dtAerialConnectCancel);
			dtAnim.Interval = TimeSpan.FromMilliseconds( (int)TICK.ANIMATION );
			dtAnim.Start();
		}

		private void dtAerialConnectCancel(object sender, EventArgs e) {
			dtAnim.Tick -= new EventHandler(dtAerialConnectCancel);
			dtAnim.Stop();

			IsConnected = false;
			IsDrag = false;
			dragObj = null;
			AerialConnect.Visibility = Visibility.Hidden;
			bSWDiagClosed = false;
			bConDiagOpened = false;
		}
		#endregion

		#region Ellipse2_MouseLeave
		/// <summary>
		/// Leaving the radar hides every obj_sub and sets each Trigger to Off, unless the pointer
		/// moved onto a star or a dialog or the radar menu is open. It also ends a window drag,
		/// stops the kill timer, restores the normal poll interval and clears ctrl.mouseOver.
		/// </summary>
		private void Ellipse2_MouseLeave(object sender, MouseEventArgs e) {
			if ( bTMShowOpened ||
				 bWpsDiagOpened ||
				 bConDiagOpened ||
				 Ellipse2.ContextMenu.IsOpen ) {
				return;
			}
			if ( bElipseDrag ) {
				bElipseDrag = false;
			}
			if ( dtKillTimer.IsEnabled ){
				dtKillTimer.Stop();
			}
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				if ( cWiFiStar.searchMouseOverObj() != null ) {
					return;
				}
				ArrayList array = cWiFiStar.getAllStarArray();
				for (int i = 0; i < array.Count; i++) {
					WIFI_INFO wi = (WIFI_INFO)array[i];
					Storyboard sb = wi.obj_sub.FindResource("MyStarHide") as Storyboard;
					wi.obj_sub.BeginStoryboard(sb);
					TextBox trigger = (TextBox)wi.obj.Template.FindName("Trigger", wi.obj);
					trigger.Text = "Off";
				}
				array.Clear();
				dtNormal.Interval = TimeSpan.FromMilliseconds( (int)TICK.WIFI );
			} else if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.BLUETOOTH ) {
				if ( cBTStar.searchMouseOverObj() != null ) {
					return;
				}
				for (int i = 0; i < cf_AerialStar.AerialStar.bt.star_array.Count; i++) {
					BT_INFO bt = (BT_INFO)cf_AerialStar.AerialStar.bt.star_array[i];
					Storyboard sb = bt.obj_sub.FindResource("MyStarHide") as Storyboard;
					bt.obj_sub.BeginStoryboard(sb);
				}
				dtNormal.Interval = TimeSpan.FromMilliseconds( (int)TICK.BLUETOOTH );
			}
			cf_AerialStar.AerialStar.ctrl.mouseOver = false;
		}
		#endregion
		#region Ellipse2_MouseEnter
		/// <summary>
		/// Entering the radar shows every obj_sub, slows polling to 5000 ms, and sets
		/// ctrl.mouseOver so stars added meanwhile show their obj_sub at once.
		/// </summary>
		private void Ellipse2_MouseEnter(object sender, MouseEventArgs e) {
			if ( bTMShowOpened ||
				 bWpsDiagOpened ||
				 bConDiagOpened ) {
				return;
			}
			if ( dtKillTimer.IsEnabled ){
				dtKillTimer.Stop();
			}
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				ArrayList array = cWiFiStar.getAllStarArray();
				for (int i = 0; i < array.Count; i++) {
					WIFI_INFO wi = (WIFI_INFO)array[i];
					
					Storyboard sb = wi.obj_sub.FindResource("MyStarShow") as Storyboard;
					wi.obj_sub.BeginStoryboard(sb);
					TextBox trigger = (TextBox)wi.obj.Template.FindName("Trigger", wi.obj);
					trigger.Text = "On";
				}
				array.Clear();
				array = null;
				dtNormal.Interval = TimeSpan.FromMilliseconds( (int)TICK.MOUSE );
			} else if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.BLUETOOTH ) {
				ArrayList array = cBTStar.getAllStarArray();
				for (int i = 0; i < array.Count; i++) {
					BT_INFO bt = (BT_INFO)array[i];
					Storyboard sb = bt.obj_sub.FindResource("MyStarShow") as Storyboard;
					bt.obj_sub.BeginStoryboard(sb);
				}
				array.Clear();
				array = null;
				dtNormal.Interval = TimeSpan.FromMilliseconds( (int)TICK.MOUSE );
			}
			cf_AerialStar.AerialStar.ctrl.mouseOver = true;
		}
		#endregion
		#region Ellipse2_MouseWheel
		/// <summary>
		/// In WiFi mode the wheel rotates the stars by −Delta / 3, using integer division: one
		/// forward notch of 120 rotates by −40.
		/// </summary>
		private void Ellipse2_MouseWheel(object sender, MouseWheelEventArgs e) {
			if ( bTMShowOpened ||
				 bWpsDiagOpened ||
				 bConDiagOpened ||
				 Ellipse2.ContextMenu.IsOpen ) {
				return;
			}
			if ( bElipseDrag ) {
				bElipseDrag = false;
			}
			if ( dtKillTimer.IsEnabled ){
				dtKillTimer.Stop();
			}
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				RotateWiFi(-e.Delta / 3);
			}
		}
		#endregion
		#region ButtonWPS_Click
		/// <summary>
		/// Resets the WPS dialog to its first state with only Connect visible, marks it open, and
		/// pauses the kill timer.
		/// </summary>
		private void ButtonWPS_Click(object sender, RoutedEventArgs e) {
			WPS_Connect_OK.Visibility = System.Windows.Visibility.Hidden;
			WPS_Interrupt.Visibility = System.Windows.Visibility.Hidden;
			WPS_Connect.Visibility = System.Windows.Visibility.Visible;
			WPS_Cancel.Visibility = System.Windows.Visibility.Hidden;
			WPS_Retry.Visibility = System.Windows.Visibility.Hidden;

			bWpsDiagOpened = true;
			if ( dtKillTimer.IsEnabled ) {
				dtKillTimer.Stop();
			}
		}
		#endregion
		#region ButtonWPS_Connect_Click
		/// <summary>
		/// Starts a WPS run: shows Interrupt, launches the helper chosen by EnableWPS with this
		/// window's handle as its only argument, and starts five-second polling and the 130-second
		/// timeout. A helper that fails to start, or an unsupported EnableWPS, marks the run
		/// finished right away, and the first poll shows the error.
		/// </summary>
		private void ButtonWPS_Connect_Click(object sender, RoutedEventArgs e)
		{
			bWPSfinished = false;

			WPS_Interrupt.Visibility = System.Windows.Visibility.Visible;
			WPS_Connect.Visibility = System.Windows.Visibility.Hidden;
			WPS_Cancel.Visibility = System.Windows.Visibility.Hidden;
			WPS_Retry.Visibility = System.Windows.Visibility.Hidden;

			HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
			// Removed first so each press leaves WndProc hooked once.
			source.RemoveHook(new HwndSourceHook(this.WndProc));
			source.AddHook(new HwndSourceHook(this.WndProc));

			string fullPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\SOLVIMEX\\ConfigFree";
			dwExitCode = 0;
			if (EnableWPS == (int)RETURN.TRUE)
			{
				try
				{
					prWps.StartInfo.FileName = fullPath + @"\cfwps\atheros\AtherosWps.exe";
					prWps.StartInfo.Arguments = source.Handle.ToString();
					prWps.StartInfo.WorkingDirectory = fullPath;
					prWps.Start();
				}
				catch (Exception)
				{
					bWPSfinished = true;
					dwWPSstatus = (int)COMTOOL.RETURN.FAIL;
					dwWPSerror = (int)COMTOOL.WPS_ERROR.NOT_FOUND2;
				}
			}
			else if (EnableWPS == (int)RETURN.WCN)
			{
				try
				{
					prWps.StartInfo.FileName = fullPath + @"\cfwps\WCN\WCNWps.exe";
					prWps.StartInfo.Arguments = source.Handle.ToString();
					prWps.StartInfo.WorkingDirectory = fullPath;
					prWps.Start();
				}
				catch (Exception)
				{
					bWPSfinished = true;
					dwWPSstatus = (int)COMTOOL.RETURN.FAIL;
					dwWPSerror = (int)COMTOOL.WPS_ERROR.NOT_FOUND2;
				}
			}
			else if (EnableWPS == (int)RETURN.BROADCOM)
			{
				try
				{
					prWps.StartInfo.FileName = fullPath + @"\cfwps\realtek\realtekwps.exe";
					prWps.StartInfo.Arguments = source.Handle.ToString();
					prWps.StartInfo.WorkingDirectory = fullPath;
					prWps.Start();
				}
				catch (Exception)
				{
					bWPSfinished = true;
					dwWPSstatus = (int)COMTOOL.RETURN.FAIL;
					dwWPSerror = (int)COMTOOL.WPS_ERROR.NOT_FOUND2;
				}
			}
			else
			{
				bWPSfinished = true;
				dwWPSstatus = (int)COMTOOL.RETURN.FAIL;
				dwWPSerror = (int)COMTOOL.WPS_ERROR.NOT_SUPPORT;
			}

			Label trigger = (Label)WPS_Icon.Template.FindName("Trigger", WPS_Icon);
			trigger.Content = "On";

			Storyboard storyboard = (Storyboard)this.FindResource("MyScan2");
			storyboard.Begin(this);

			Storyboard storyboard_bar = (Storyboard)WPS_ProgressBar.FindResource("progress");
			storyboard_bar.Begin(this);

			// Undone by dt_pool1_Tick and dtWPStimeout_Tick when the run ends, keeping one handler
			// per run.
			dtWPStimer.Tick += new EventHandler(dt_pool1_Tick);
			dtWPStimer.Interval = TimeSpan.FromSeconds(5);
			dtWPStimer.Start();
			dtWPStimeout.Tick += new EventHandler(dtWPStimeout_Tick);
			dtWPStimeout.Interval = TimeSpan.FromSeconds(130);
			dtWPStimeout.Start();
		}
		#endregion
		#region dtWPStimeout_Tick
		/// <summary>
		/// Ends a run with no result within 130 seconds; the next poll reports TIMEOUT.
		/// </summary>
		private void dtWPStimeout_Tick(object sender, EventArgs e){
			dtWPStimeout.Stop();
			dtWPStimeout.Tick -= new EventHandler(dtWPStimeout_Tick);

			bWPSfinished = true;
			dwWPSstatus = (int)COMTOOL.RETURN.FAIL;
			dwWPSerror = (int)COMTOOL.WPS_ERROR.TIMEOUT;
		}
		#endregion

		#region dt_pool1_Tick
		/// <summary>
		/// Five-second WPS poll. A finished run stops both timers and shows success or the mapped
		/// error; an unfinished run checks whether the helper has exited and, if so, posts message
		/// 3025 so a later poll sees the run finished.
		/// </summary>
		private void dt_pool1_Tick(object sender, EventArgs e)
		{
			if (bWPSfinished)
			{
				Storyboard storyboard = (Storyboard)this.FindResource("MyScanEnd2");
				storyboard.Begin(this);

				dtWPStimer.Stop();
				dtWPStimer.Tick -= new EventHandler(dt_pool1_Tick);
				dtWPStimeout.Stop();
				dtWPStimeout.Tick -= new EventHandler(dtWPStimeout_Tick);

				// On success the progress bar goes to 100, the optional sound plays synchronously
				// on the UI thread, and rfWorker.resetRF runs on its own thread. bWPSConnected
				// then lasts ten seconds, while dtSWTimer_Tick skips its WiFi-mode radio checks.
				if (dwWPSstatus == (int)COMTOOL.State.CONNECTED)
				{
					Storyboard storyboard_bar = (Storyboard)WPS_ProgressBar.FindResource("100");
					storyboard_bar.Begin(this);

					int UseSound = 0;
					try
					{
						string subkey = "SOFTWARE\\SOLVIMEX\\ConfigFree";
						using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(subkey))
						{
							UseSound = (int)regkey.GetValue("UseSound", (int)RETURN.NO);
							regkey.Close();
						}
						subkey = null;
					}
					catch (Exception exc)
					{
						ndsDBGError((int)RETURN.TRUE, (int)RETURN.NULL, "dt_pool1_Tick", exc.Message);
					}

					if (UseSound == (int)RETURN.YES)
					{
						string fullPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\SOLVIMEX\\ConfigFree";
						string sound = fullPath + @"\CFSOLVE.wav";
						try
						{
							SoundPlayer player = new SoundPlayer(sound);
							player.PlaySync();
						}
						catch (Exception exc)
						{
							ndsDBGError((int)RETURN.FALSE, -1, "dt_pool1_Tick", exc.Message);
						}
					}
					
					using (MuiString muistr = new MuiString())
					{
						WPS_TextBlock3.Text = muistr.LoadString("IDS_WPS_SUCCESS");
					}
					WPS_Connect_OK.Visibility = System.Windows.Visibility.Visible;
					WPS_Interrupt.Visibility = System.Windows.Visibility.Hidden;
					WPS_Connect.Visibility = System.Windows.Visibility.Hidden;

					try
					{
						bWPSConnected = true;

						rfThread = new Thread(new ThreadStart(rfWorker.resetRF));
						rfThread.Start();

						while (!rfThread.IsAlive);

						dt_anim3.Tick += new EventHandler(dt_anim3_Tick);
						dt_anim3.Interval = TimeSpan.FromSeconds(10);
						dt_anim3.Start();
					}
					catch (Exception exc)
					{
						ndsDBGError((int)RETURN.TRUE, (int)RETURN.NULL, "dt_pool1_Tick", exc.Message);
					}
				}
				else
				{
					Label trigger = (Label)WPS_Icon.Template.FindName("Trigger", WPS_Icon);
					trigger.Content = "Off";

					Storyboard storyboard_bar = (Storyboard)WPS_ProgressBar.FindResource("0");
					storyboard_bar.Begin(this);

					using (MuiString muistr = new MuiString())
					{
						WPS_TextBlock3.Text = muistr.LoadString("IDS_WPS_ERROR");
						string msg;
						// Maps the error code to a resource id; NOT_FOUND2, set for a helper that
						// could not start and for interrupting the third helper type, shows the
						// same cancel text as CANCEL, and unknown codes a generic message.
						switch (dwWPSerror)
						{
						case (int)COMTOOL.WPS_ERROR.START:      msg = "IDS_WPS_ERROR_101"; break;
						case (int)COMTOOL.WPS_ERROR.CONNECT:    msg = "IDS_WPS_ERROR_102"; break;
						case (int)COMTOOL.WPS_ERROR.WPS:        msg = "IDS_WPS_ERROR_103"; break;
						case (int)COMTOOL.WPS_ERROR.BUSY:       msg = "IDS_WPS_ERROR_104"; break;
						case (int)COMTOOL.WPS_ERROR.TIMEOUT:    msg = "IDS_WPS_ERROR_105"; break;
						case (int)COMTOOL.WPS_ERROR.PIN:        msg = "IDS_WPS_ERROR_106"; break;
						case (int)COMTOOL.WPS_ERROR.SECURITY:   msg = "IDS_WPS_ERROR_107"; break;
						case (int)COMTOOL.WPS_ERROR.OPTIONS:    msg = "IDS_WPS_ERROR_108"; break;
						case (int)COMTOOL.WPS_ERROR.CANCEL:     msg = "IDS_CONNECT_CANCEL"; break;
						case (int)COMTOOL.WPS_ERROR.START_161:  msg = "IDS_WPS_ERROR_161"; break;
						case (int)COMTOOL.WPS_ERROR.NOT_FOUND:  msg = "IDS_WPS_ERROR_162"; break;
						case (int)COMTOOL.WPS_ERROR.START_201:  msg = "IDS_WPS_ERROR_201"; break;
						case (int)COMTOOL.WPS_ERROR.PIN_202:    msg = "IDS_WPS_ERROR_202"; break;
						case (int)COMTOOL.WPS_ERROR.WPS_203:    msg = "IDS_WPS_ERROR_203"; break;
						case (int)COMTOOL.WPS_ERROR.OVERLAP:    msg = "IDS_WPS_ERROR_204"; break;
						case (int)COMTOOL.WPS_ERROR.NOT_AUTH:   msg = "IDS_WPS_ERROR_205"; break;
						case (int)COMTOOL.WPS_ERROR.CONNECT_206:msg = "IDS_WPS_ERROR_206"; break;
						case (int)COMTOOL.WPS_ERROR.SSID:       msg = "IDS_WPS_ERROR_207"; break;
						case (int)COMTOOL.WPS_ERROR.DEVICE:     msg = "IDS_WPS_ERROR_208"; break;
						case (int)COMTOOL.WPS_ERROR.NOT_FOUND2: msg = "IDS_CONNECT_CANCEL"; break;
						case (int)COMTOOL.WPS_ERROR.BUSY_261:   msg = "IDS_WPS_ERROR_261"; break;
						case (int)COMTOOL.WPS_ERROR.ABSENT_262: msg = "IDS_WPS_ERROR_262"; break;
						default:                                msg = "IDS_WPS_ERROR_UNKNOWN"; break;
						}
						WPS_TextBlock3.Text = WPS_TextBlock3.Text + "\n" + muistr.LoadString(msg);
						// A negative exit code is appended as eight hex digits: −1 shows "
						// 0xffffffff".
						if(dwExitCode < 0)
						{
							WPS_TextBlock3.Text += ( " 0x"+dwExitCode.ToString("x8") );
						}
					}
					WPS_Interrupt.Visibility = System.Windows.Visibility.Hidden;
					WPS_Connect.Visibility = System.Windows.Visibility.Hidden;
					WPS_Cancel.Visibility = System.Windows.Visibility.Visible;
					WPS_Retry.Visibility = System.Windows.Visibility.Visible;
				}
				Storyboard storyboard2 = (Storyboard)this.FindResource("myWPSConnected");
				storyboard2.Begin(this);
			}
			else
			{
				try
				{
					// A helper that exited without posting gets a result posted for it: status
					// FINISHED with a fixed error value, 111 for the first two helper types and
					// 211 for the third. dwExitCode is captured for the message, and exceptions,
					// for example when no process was started, are ignored.
					if (prWps.HasExited)
					{
						dwExitCode = prWps.ExitCode;
						HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
						source.RemoveHook(new HwndSourceHook(this.WndProc));
						source.AddHook(new HwndSourceHook(this.WndProc));
						if (EnableWPS == (int)RETURN.TRUE || EnableWPS == (int)RETURN.WCN)
						{
							PostMessage(source.Handle, 3025, (int)COMTOOL.State.FINISHED, 111);
						}
						else if (EnableWPS == (int)RETURN.BROADCOM)
						{
							PostMessage(source.Handle, 3025, (int)COMTOOL.State.FINISHED, 211);
						}
					}
				}
				catch
				{
				}
			}
		}
		#endregion
		#region WPS_Connect_OK_Click
		/// <summary>
		/// OK on the success screen resets the dialog one second later and clears the open flags.
		/// </summary>
		private void WPS_Connect_OK_Click(object sender, RoutedEventArgs e) {
			dt_anim2.Tick += new EventHandler(dt_anim2_Tick);
			dt_anim2.Interval = TimeSpan.FromMilliseconds ((int)TICK.ANIMATION );
			dt_anim2.Start();
			bSWDiagClosed = false;
			bWpsDiagOpened = false;
		}
		#endregion

		#region dt_anim1_Tick
		/// <summary>
		/// 1600 ms into the transform: clears the stars and prepares the Window1 in w1, reusing a
		/// loaded one or creating one, placed at the radar centre (Left + Width / 2 − 320, which is
		/// 192 for Left 0 and Width 1024) and hidden; dt_Tick2 then shows it.
		/// </summary>
		private void dt_anim1_Tick(object sender, EventArgs e) {
			dt_anim1.Stop();
			removeAllStar();

			if ( w1 != null && w1.IsLoaded ) {
				w1.Hide();
				w1.Activate();
			} else {
				w1 = new Window1();
			}
			
			w1.Left = this.Left + this.Width / 2 - 320;
			w1.Top = this.Top + this.Height / 2 - 240;
			w1.Hide();

			dt = new DispatcherTimer();
			dt.Tick += new EventHandler(dt_Tick2);
			dt.Interval = TimeSpan.FromMilliseconds((int)TICK.CLOSE );
			dt.Start();
		}
		#endregion
		#region dt_anim2_Tick
		/// <summary>
		/// Returns the WPS dialog to its first state after a success.
		/// </summary>
		private void dt_anim2_Tick(object sender, EventArgs e) {
			dt_anim2.Stop();
			dt_anim2.Tick -= new EventHandler(dt_anim2_Tick);

			Storyboard storyboard_bar = (Storyboard)WPS_ProgressBar.FindResource("0");
			storyboard_bar.Begin(this);

			WPS_Connect_OK.Visibility = System.Windows.Visibility.Hidden;
			WPS_Interrupt.Visibility = System.Windows.Visibility.Hidden;
			WPS_Connect.Visibility = System.Windows.Visibility.Visible;
			WPS_Cancel.Visibility = System.Windows.Visibility.Hidden;
		}
		#endregion
		#region dt_anim3_Tick
		/// <summary>
		/// Ends the ten seconds after a WPS success in which the switch warning is held back.
		/// </summary>
		private void dt_anim3_Tick(object sender, EventArgs e) {
			dt_anim3.Stop();
			dt_anim3.Tick -= new EventHandler(dt_anim3_Tick);

			bWPSConnected = false;
		}
		#endregion
		#region dt_anim4_Tick
		/// <summary>
		/// Focuses the close button of the result dialog half a second after it is shown.
		/// </summary>
		private void dt_anim4_Tick(object sender, EventArgs e) {
			dt_anim4.Stop();

			CON_Close2.Focus();
			CON_Close2.TabIndex = 0;
		}
		#endregion
		#region dt_anim5_Tick
		/// <summary>
		/// Focuses the key box half a second after the connect dialog is shown.
		/// </summary>
		private void dt_anim5_Tick(object sender, EventArgs e) {
			dt_anim5.Stop();

			AerialTextBox_Encryption.Focus();
			AerialTextBox_Encryption.TabIndex = 0;
		}
		#endregion

		#region ButtonWPS_Close_Click
		/// <summary>
		/// Closing the WPS dialog clears its open flag and any dismissed switch warning.
		/// </summary>
		private void ButtonWPS_Close_Click(object sender, RoutedEventArgs e) {
			bSWDiagClosed = false;
			bWpsDiagOpened = false;
		}
		#endregion

		#region Window2_MouseMove
		/// <summary>
		/// During a window drag the window moves by the cursor's offset from the grab point,
		/// keeping that point under the cursor. In WiFi mode during a connect drag the WiFi line's
		/// end follows the cursor, converted to canvas coordinates as in updateWifiConnectedLine;
		/// in Bluetooth mode the Bluetooth line is kept hidden.
		/// </summary>
		private void Window2_MouseMove(object sender, MouseEventArgs e) {
			if (bElipseDrag){
				p = e.GetPosition(this);
				this.Left += p.X - mouse_p.X;
				this.Top += p.Y - mouse_p.Y;
			}

			// Every move is logged with its time for the release velocity; outside a drag p keeps
			// its last value, and each press clears the log.
			MouseLog.Add(DateTime.Now, p.X - mouse_p.X, p.Y - mouse_p.Y);

			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				if (IsDrag && !IsConnected){
					wlnMyConnection.Visibility = Visibility.Visible;
					p = e.GetPosition(this);
					px = p.X;
					py = p.Y;
					Point point = new Point();
					point.X = px - (this.Width - 640) / 2 + 4;
					point.Y = py - (this.Height - 480) / 2 + 4;
					wlnMyPoint.Point = point;
				}
			} else {
				btMyConnection.Visibility = Visibility.Hidden;
			}
		}
		#endregion

		#region obj_MouseDoubleClick
		/// <summary>
		/// A left double-click on a WiFi star opens the connect dialog unless it is configured, as
		/// obj_Connect does; in Bluetooth mode it starts a program under the Program Files folder
		/// and ignores a failed start.
		/// </summary>
		private void obj_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
			if ( bTMShowOpened ||
				 bWpsDiagOpened ||
				 bConDiagOpened ) {
				return;
			}
			if ( e.ChangedButton.ToString() != "Left" ) {
				return;
			}
			if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.WIFI ) {
				ArrayList array = cWiFiStar.getAllStarArray();
				WIFI_INFO wi = new WIFI_INFO();
				dragObj = null;
				for (int i = 0; i < array.Count; i++) {
					wi = (WIFI_INFO)array[i];
					if (wi.devType == (int)DEVICE_TYPE.WIFI && (Button)sender == wi.obj) {
						dragObj = wi.obj;
						break;
					}
				}
				if ( dragObj == null ) {
					return;
				}
				if ( wi.IsConfig ) {
					dragObj = null;
					IsDrag = false;
					IsConnected = false;
					return ;
				}

				dtAnim.Tick -= new EventHandler(dtConnectWindow_Show);
				dtAnim.Tick += new EventHandler(dtConnectWindow_Show);
				dtAnim.Interval = TimeSpan.FromMilliseconds ((int)TICK.ANIMATION );
				dtAnim.Start();

			} else if ( cf_AerialStar.AerialStar.ctrl.mode == (int)CTRL.MODE.BLUETOOTH ) {
				string programfiles = Environment.GetEnvironmentVariable("PROGRAMFILES");
				try{
					System.Diagnostics.Process.Start( programfiles + @"\Toshiba\Bluetooth Solvimex Stack\ECCenter1.exe", null );
				}catch( Exception exc ) {
					ndsDBGError((int)RETURN.FALSE, (int)RETURN.NULL, "obj_MouseDoubleClick", exc.Message);
				}
			}

		}

		#endregion

		#region WPS_Interrupt_Click
		/// <summary>
		/// Stops a WPS run. For the first two helper types it waits one second on the UI thread,
		/// then posts message 3029 to the helper's main window if it has one and leaves the helper
		/// to report; without a window the helper is killed and a CANCEL result posted. For the
		/// third type the helper is killed and NOT_FOUND2 posted.
		/// </summary>
		private void WPS_Interrupt_Click(object sender, RoutedEventArgs e) {
			if (EnableWPS == (int)RETURN.TRUE || EnableWPS == (int)RETURN.WCN)
			{
				System.Threading.Thread.Sleep(1000);
				IntPtr handle = new IntPtr();
				try
				{
					handle = prWps.MainWindowHandle;
				}
				catch (Exception)
				{
				}
				if (handle != new IntPtr(0))
				{
					PostMessage(handle, 3029, 0, 0);
				}
				else
				{
					try
					{
						if (!prWps.HasExited)
						{
							prWps.Kill();
						}
					}
					catch (Exception)
					{
					}
					HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
					source.RemoveHook(new HwndSourceHook(this.WndProc));
					source.AddHook(new HwndSourceHook(this.WndProc));
					PostMessage(source.Handle, 3025, (int)COMTOOL.State.FINISHED, (int)COMTOOL.WPS_ERROR.CANCEL);
				}
			}
			else if (EnableWPS == (int)RETURN.BROADCOM)
			{
				try
				{
					if (!prWps.HasExited)
					{
						prWps.Kill();
					}
				}
				catch (Exception)
				{
				}
				HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
				source.RemoveHook(new HwndSourceHook(this.WndProc));
				source.AddHook(new HwndSourceHook(this.WndProc));
				PostMessage(source.Handle, 3025, (int)COMTOOL.State.FINISHED, (int)COMTOOL.WPS_ERROR.NOT_FOUND2);
			}
		}
		#endregion
		#region IsConnectedInternet
		/// <summary>
		/// With a network available, requests the page named by a string resource with a 100 ms
		/// timeout and returns true when the response carries a non-empty Content-Type; any
		/// exception gives false.
		/// </summary>
		private bool IsConnectedInternet() {
			if( NetworkInterface.GetIsNetworkAvailable() ){
				using (MuiString muistr = new MuiString())
				{
					HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create("http://" + muistr.LoadString("IDS_HTTP_DEFAULT_QUERYPAGE"));
					httpRequest.Timeout = 100;
					try
					{
						HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
						if (httpResponse.GetResponseHeader("Content-Type").Length > 0)
						{
							return true;
						}
						else { return false; }
					}
					catch
					{
						return false;
					}
				}
			}
			return false;
		}
		#endregion
		#region conMenu_Opened
		/// <summary>
		/// Sets the star menu: item 0 (connect) is enabled for stars not yet configured and item 1
		/// (disconnect) for configured ones, both disabled while a dialog is open. The loop leaves
		/// i at Count when no star owns the menu, and the method then returns.
		/// </summary>
		private void conMenu_Opened(object sender, RoutedEventArgs e) {
			ArrayList array = cWiFiStar.getAllStarArray();
			WIFI_INFO wi = new WIFI_INFO();
			int i;

			for (i = 0; i < array.Count; i++) {
				wi = (WIFI_INFO)array[i];
				if ((ContextMenu)sender == wi.obj.ContextMenu) {
					break;
				}
			}
			if (i >= array.Count) {
				return;
			}
			if(!bTMShowOpened && !bWpsDiagOpened && !bConDiagOpened){
				if ( !wi.IsConfig ) {
					((MenuItem)wi.obj.ContextMenu.Items.GetItemAt(0)).IsEnabled = true;
					((MenuItem)wi.obj.ContextMenu.Items.GetItemAt(1)).IsEnabled = false;
				} else {
					((MenuItem)wi.obj.ContextMenu.Items.GetItemAt(0)).IsEnabled = false;
					((MenuItem)wi.obj.ContextMenu.Items.GetItemAt(1)).IsEnabled = true;
				}
			}else{
				((MenuItem)wi.obj.ContextMenu.Items.GetItemAt(0)).IsEnabled = false;
				((MenuItem)wi.obj.ContextMenu.Items.GetItemAt(1)).IsEnabled = false;
			}

			if ( dtKillTimer.IsEnabled ){
				dtKillTimer.Stop();
			}
		}
		#endregion
		#region conMenu_MouseLeftButtonDown
		/// <summary>
		/// Acts on whichever item has focus at the press: item 0 opens the connect dialog after one
		/// second, item 1 disconnects WiFi and pauses the kill timer. dragObj is set to the menu's
		/// star even when neither item is focused.
		/// </summary>
		private void conMenu_MouseLeftButtonDown(object sender, RoutedEventArgs e) {
			ArrayList array = cWiFiStar.getAllStarArray();
			WIFI_INFO wi = new WIFI_INFO();
			int i;

			for (i = 0; i < array.Count; i++) {
				wi = (WIFI_INFO)array[i];
				if ((ContextMenu)sender == wi.obj.ContextMenu) {
					dragObj = wi.obj;
					break;
				}
			}
			if (i >= array.Count) {
				return;
			}

			if( ((MenuItem)wi.obj.ContextMenu.Items.GetItemAt(0)).IsFocused ) {
				dtAnim.Tick -= new EventHandler(dtConnectWindow_Show);
				dtAnim.Tick += new EventHandler(dtConnectWindow_Show);
				dtAnim.Interval = TimeSpan.FromMilliseconds ((int)TICK.ANIMATION );
				dtAnim.Start();
			} else if ( ((MenuItem)wi.obj.ContextMenu.Items.GetItemAt(1)).IsFocused ) {
				CFWRP_WI_Disconnect();

				if ( dtKillTimer.IsEnabled ){
					dtKillTimer.Stop();
				}
			}
		}
		#endregion
		#region Window_conMenu_Opened
		/// <summary>
		/// The radar menu item is disabled while any dialog is open, and opening the menu pauses
		/// the kill timer.
		/// </summary>
		private void Window_conMenu_Opened(object sender, RoutedEventArgs e) {
			MenuItem item = (MenuItem)Ellipse2.ContextMenu.Items.GetItemAt(0);
			item.IsEnabled = (bSWDiagOpened ||
							  bTMShowOpened ||
							  bWpsDiagOpened ||
							  bConDiagOpened ) ? false : true;

			if ( dtKillTimer.IsEnabled ){
				dtKillTimer.Stop();
			}
		}
		#endregion
		#region Window_conMenu_MouseLeftButtonDown
		/// <summary>
		/// Opens the kill-timer dialog and pauses both timers; TM_Close_Click or TM_Cancel_Click
		/// restarts them.
		/// </summary>
		private void Window_conMenu_MouseLeftButtonDown(object sender, RoutedEventArgs e) {
			if ( ((MenuItem)Ellipse2.ContextMenu.Items.GetItemAt(0)).IsFocused ) {
				if ( dtKillTimer.IsEnabled ){
					dtKillTimer.Stop();
				}
				dtSWTimer.Stop();
				Storyboard storyboard = (Storyboard)this.FindResource("myTMShow");
				storyboard.Begin(this);
				bTMShowOpened = true;
			}
		}
		#endregion

		#region CON_Close_Click
		/// <summary>
		/// Both close buttons of the result dialog set the icon's Trigger back to On.
		/// </summary>
		private void CON_Close_Click(object sender, RoutedEventArgs e) {
			Label trigger = (Label)CON_Icon.Template.FindName("Trigger", CON_Icon);
			trigger.Content = "On";
		}
		#endregion

		#region OnLocationChanged
		protected override void OnLocationChanged(EventArgs e) {
			base.OnLocationChanged(e);
		}
		#endregion

		#region dt_TickDrag
		/// <summary>
		/// Keeps the window gliding after a drag and bounces it off the screen edges.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dt_TickDrag(object sender, EventArgs e) {
			bool bBound = false;

			// Each 50 ms step scales the velocity by 0.92 and the glide stops below 10 px per
			// step: from 100 it lasts about 28 steps, roughly 1.4 seconds.
			dragX *= deceleration;
			dragY *= deceleration;
			if (Math.Sqrt(Math.Pow(dragX, 2) + Math.Pow(dragY, 2)) < 10)
			{
				dtDragTimer.Stop();
				return;
			}
			try
			{
				this.Left += dragX;
				this.Top += dragY;
			}
			catch (Exception)
			{
				dragX = 0;
				dragY = 0;
			}
			// Edges are tested against the radar's extent taken as 512 ± 230 × ScaleX from the
			// window's left and 382 ± 230 × ScaleX from its top, and the matching component
			// reverses. At ScaleX 1 on a work area 1280 wide the right bounce starts once Left
			// exceeds 538.
			if (dragX > 0)
			{
				// 右端
				if (this.Left + (512 + 230 * myScale.ScaleX) > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width)
				{
					dragX *= -1;
					bBound = true;
					boundState = (int)BOUND_STATE.RIGHT;
					ScaleBak = myScale.ScaleX;
					bBounding = true;
				}
			}
			else
			{
				// 左端
				if (this.Left + (512 - 230 * myScale.ScaleX) < 0)
				{
					dragX *= -1;
					bBound = true;
					boundState = (int)BOUND_STATE.LEFT;
					ScaleBak = myScale.ScaleX;
					bBounding = true;
				}
			}
			if (dragY > 0)
			{
				// 下端
				if (this.Top + (382 + 230 * myScale.ScaleX) > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
				{
					dragY *= -1;
					bBound = true;
					boundState = (int)BOUND_STATE.LOWER;
					ScaleBak = myScale.ScaleY;
					bBounding = true;
				}
			}
			else
			{
				// 上端
				if (this.Top + (382 - 230 * myScale.ScaleX) < 0)
				{
					dragY *= -1;
					bBound = true;
					boundState = (int)BOUND_STATE.UPPER;
					ScaleBak = myScale.ScaleY;
					bBounding = true;
				}
			}

			// UseSound is read from HKLM on every step; the bounce sound plays only on a step that
			// reversed direction.
			int UseSound = 0;
			try
			{
				string subkey = "SOFTWARE\\SOLVIMEX\\ConfigFree";
				using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(subkey))
				{
					UseSound = (int)regkey.GetValue("UseSound", 0);
					regkey.Close();
				}
				subkey = null;
			}
			catch (Exception exc)
			{
				ndsDBGError((int)RETURN.TRUE, (int)RETURN.NULL, "dt_pool1_Tick", exc.Message);
			}

			if (bBound)
			{
				if( UseSound == (int)RETURN.YES ) {
					bBound = PlaySound("Bound.wav", IntPtr.Zero, PlaySoundsFlag.SND_ASYNC | PlaySoundsFlag.SND_NODEFAULT);
				}
			}
		}

		#endregion
		
		#region dot11ScanNetworkList
		/// <summary>
		/// Asks for a scan on the first wireless interface only, with client version 1; errors are
		/// ignored. WlanScan returns before results exist, which dot11GetAvailableNetworkList reads
		/// later.
		/// </summary>
		public static void dot11ScanNetworkList()
		{
			try
			{
				uint result = dot11.WlanOpenHandle(1, IntPtr.Zero, ref negotiatedVersion, ref clientHandle);
				if (result == ERROR_SUCCESS)
				{
					IntPtr pInterfaceList = IntPtr.Zero;
					if (dot11.WlanEnumInterfaces(clientHandle, IntPtr.Zero, ref pInterfaceList) == ERROR_SUCCESS)
					{
						dot11.WLAN_INTERFACE_INFO_LIST interfacesList = new dot11.WLAN_INTERFACE_INFO_LIST(pInterfaceList);
						// With no wireless interface nothing is scanned, and the list and handle
						// are still freed.
						if (interfacesList.dwNumberOfItems > 0)
						{
							InterfaceGuid = interfacesList.InterfaceInfo[0].InterfaceGuid;
							dot11.WlanScan(clientHandle, ref InterfaceGuid, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
						}

						if (pInterfaceList != IntPtr.Zero)
						{
							dot11.WlanFreeMemory(pInterfaceList);
						}
					}
					dot11.WlanCloseHandle(clientHandle, IntPtr.Zero);
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion
		#region dot11GetAvailableNetworkList
		/// <summary>
		/// Returns the available networks of the first wireless interface, or an empty list when
		/// the handle, interface list or query fails. The native network list is freed right after
		/// the managed structure is built from it.
		/// </summary>
		public static dot11.WLAN_AVAILABLE_NETWORK_LIST dot11GetAvailableNetworkList()
		{
			dot11.WLAN_AVAILABLE_NETWORK_LIST availNetworkDotNetStruct = new dot11.WLAN_AVAILABLE_NETWORK_LIST();
			try{
				uint result = dot11.WlanOpenHandle(1, IntPtr.Zero, ref negotiatedVersion, ref clientHandle);
				if( result == ERROR_SUCCESS ) {
					IntPtr pInterfaceList = IntPtr.Zero;
					if( dot11.WlanEnumInterfaces(clientHandle, IntPtr.Zero, ref pInterfaceList) == ERROR_SUCCESS ) {
						dot11.WLAN_INTERFACE_INFO_LIST interfacesList = new dot11.WLAN_INTERFACE_INFO_LIST(pInterfaceList);
						IntPtr pAvailableNetworkList = IntPtr.Zero;
						// With no wireless interface the list stays empty, and the interface list
						// and handle are still freed.
						if( interfacesList.dwNumberOfItems > 0 ) {
							InterfaceGuid = interfacesList.InterfaceInfo[0].InterfaceGuid;
							if( dot11.WlanGetAvailableNetworkList(clientHandle, InterfaceGuid, 0, IntPtr.Zero, out pAvailableNetworkList) == ERROR_SUCCESS ) {
								dot11.WLAN_AVAILABLE_NETWORK_LIST availableNetworkList = new dot11.WLAN_AVAILABLE_NETWORK_LIST(pAvailableNetworkList);
								availNetworkDotNetStruct = availableNetworkList;

								dot11.WlanFreeMemory(pAvailableNetworkList);
							}
						}
						if( pInterfaceList != IntPtr.Zero ) {
							dot11.WlanFreeMemory(pInterfaceList);
						}

					}
					dot11.WlanCloseHandle(clientHandle, IntPtr.Zero);
				}
			} catch( Exception ) {
			}
			return availNetworkDotNetStruct;
		}
		#endregion
		#region dot11GenerateSSID
		/// <summary>
		/// Joins the first uSSIDLength elements of ucSSID; an exception ends the loop and the text
		/// built so far is returned.
		/// </summary>
		public static string dot11GenerateSSID(dot11.DOT11_SSID ssid)
		{
			string newSSID = "";
			try
			{
				for (int i = 0; i < ssid.uSSIDLength; i++)
				{
					newSSID += ssid.ucSSID[i];
				}
			}
			catch (Exception)
			{
			}
			return newSSID;
		}
		#endregion
		#region dot11Type
		/// <summary>
		/// Names the standard from the first PHY type: ofdm gives 802.11a, hrdsss 802.11b, erp
		/// 802.11g, ht 802.11n; fhss, dsss and irbaseband give plain 802.11, and anything else "?".
		/// </summary>
		private static string dot11Type(dot11.WLAN_AVAILABLE_NETWORK network)
		{
			string type = null;
			switch (network.dot11PhyTypes[0])
			{
				case dot11.DOT11_PHY_TYPE.dot11_phy_type_fhss:
				case dot11.DOT11_PHY_TYPE.dot11_phy_type_dsss:
				case dot11.DOT11_PHY_TYPE.dot11_phy_type_irbaseband:
					type = "802.11";
					break;
				case dot11.DOT11_PHY_TYPE.dot11_phy_type_ofdm:
					type = "802.11a";
					break;
				case dot11.DOT11_PHY_TYPE.dot11_phy_type_hrdsss:
					type = "802.11b";
					break;
				case dot11.DOT11_PHY_TYPE.dot11_phy_type_erp:
					type = "802.11g";
					break;
				case dot11.DOT11_PHY_TYPE.dot11_phy_type_ht:
					type = "802.11n";
					break;
				case dot11.DOT11_PHY_TYPE.dot11_phy_type_unknown:
				default:
					type = "?";
					break;
			}
			return type;
		}
		#endregion
		#region dot11Security
		/// <summary>
		/// Builds a label from authentication, then cipher. The base is string 5001 from
		/// wlanmm.dll, kept for open authentication and unlisted algorithms. RSNA_PSK with CCMP
		/// gives "WPA2-PSK (AES)", shared key with WEP104 gives "WEP (128(104)bit)", and the WEP
		/// cipher replaces the whole label with "WEP".
		/// </summary>
		private string dot11Security(dot11.WLAN_AVAILABLE_NETWORK network)
		{
			string security = tosLoadString("wlanmm.dll", 5001);
			switch (network.dot11DefaultAuthAlgorithm)
			{
				case dot11.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_SHARED_KEY:
					security = "WEP";
					break;
				case dot11.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_WPA:
					security = "WPA";
					break;
				case dot11.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_WPA_PSK:
					security = "WPA-PSK";
					break;
				case dot11.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA:
					security = "WPA2";
					break;
				case dot11.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA_PSK:
					security = "WPA2-PSK";
					break;
				case dot11.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_OPEN:
					break;
			}

			switch (network.dot11DefaultCipherAlgorithm)
			{
				case dot11.DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_CCMP:
					security += " (AES)";
					break;
				case dot11.DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_WEP104:
					security += " (128(104)bit)";
					break;
				case dot11.DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_WEP40:
					security += " (64(40)bit)";
					break;
				case dot11.DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_WEP:
					security = "WEP";
					break;
				case dot11.DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_TKIP:
					security += " (TKIP)";
					break;
				default:
					break;
			}
			return security;
		}
		#endregion
		#region dot11SignalStrength
		/// <summary>
		/// Picks a string from van.dll by quality band: up to 10 gives 2200, 11–20 gives 2201,
		/// 21–46 gives 2202, 47–58 gives 2203, 59–78 gives 2204, above 78 gives 2205. Quality 50
		/// gives 2203.
		/// </summary>
		private string dot11SignalStrength(dot11.WLAN_AVAILABLE_NETWORK network)
		{
			string signalStrength = tosLoadString("van.dll", 2200);
			if (network.wlanSignalQuality > SIGNAL_LOW)
			{
				signalStrength = tosLoadString("van.dll", 2201);
			}
			if (network.wlanSignalQuality > SIGNAL_POOR)
			{
				signalStrength = tosLoadString("van.dll", 2202);
			}
			if (network.wlanSignalQuality > SIGNAL_FAIR)
			{
				signalStrength = tosLoadString("van.dll", 2203);
			}
			if (network.wlanSignalQuality > SIGNAL_GOOD)
			{
				signalStrength = tosLoadString("van.dll", 2204);
			}
			if (network.wlanSignalQuality > SIGNAL_EXCELLENT)
			{
				signalStrength = tosLoadString("van.dll", 2205);
			}
			return signalStrength;
		}
		#endregion
		#region dot11GenerateSignalStrengthBitmapSource
		/// <summary>
		/// Picks an icon from wlanmm.dll by the same bands: secured networks use indices 4–9 and
		/// unsecured ones 10–15, so quality 50 gives 7 when secured and 13 when not. The icon
		/// collection is built again on every call.
		/// </summary>
		public BitmapSource dot11GenerateSignalStrengthBitmapSource(dot11.WLAN_AVAILABLE_NETWORK network)
		{
			BitmapSource icon = null;
			tosIconCollection IconCollection = new tosIconCollection("wlanmm.dll");
			int index = 0;
			if (network.bSecurityEnabled == false)
			{
				index = 6;
			}
			icon = IconCollection[0 + 4 + index];
			if (network.wlanSignalQuality > SIGNAL_LOW)
			{
				icon = IconCollection[0 + 5 + index];
			}
			if (network.wlanSignalQuality > SIGNAL_POOR)
			{
				icon = IconCollection[0 + 6 + index];
			}
			if (network.wlanSignalQuality > SIGNAL_FAIR)
			{
				icon = IconCollection[0 + 7 + index];
			}
			if (network.wlanSignalQuality > SIGNAL_GOOD)
			{
				icon = IconCollection[0 + 8 + index];
			}
			if (network.wlanSignalQuality > SIGNAL_EXCELLENT)
			{
				icon = IconCollection[0 + 9 + index];
			}

			return icon;
		}
		#endregion
		#region dot11IsConnected
		/// <summary>
		/// True when any listed network has bit value 1 set in dwFlags; an exception while
		/// iterating gives false.
		/// </summary>
		public static bool dot11IsConnected(dot11.WLAN_AVAILABLE_NETWORK_LIST list)
		{
			try
			{
				foreach (dot11.WLAN_AVAILABLE_NETWORK network in list.Networks)
				{
					if ((network.dwFlags & 1u) == 1u)
					{
						return true;
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}
		#endregion
		#region dot11IsAvailable
		/// <summary>
		/// Queries a fresh list and returns true for a network with bit value 1 in dwFlags or with
		/// a non-empty profile name.
		/// </summary>
		public static bool dot11IsAvailable()
		{
			dot11.WLAN_AVAILABLE_NETWORK_LIST list;
			try
			{
				list = dot11GetAvailableNetworkList();
				foreach (dot11.WLAN_AVAILABLE_NETWORK network in list.Networks)
				{
					if ((network.dwFlags & 1u) == 1u)
					{
						return true;
					}
					if (network.strProfileName.Trim() != "")
					{
						return true;
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}
		#endregion
		#region dot11IsAvailable
		/// <summary>
		/// Same test as the parameterless overload on a list the caller already holds.
		/// </summary>
		public static bool dot11IsAvailable(dot11.WLAN_AVAILABLE_NETWORK_LIST list)
		{
			try
			{
				foreach (dot11.WLAN_AVAILABLE_NETWORK network in list.Networks)
				{
					if ((network.dwFlags & 1u) == 1u)
					{
						return true;
					}
					if (network.strProfileName.Trim() != "")
					{
						return true;
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}
		#endregion
		#region tosLoadString
		/// <summary>
		/// Reads string id from a resource DLL in the directory given by the HKLM InstallDir value,
		/// or in the system32 path when the DLL is not found there. The library is loaded, read
		/// into a 255-character buffer and freed on each call.
		/// </summary>
		private string tosLoadString(string dll, uint id)
		{
			string subkey = "SOFTWARE\\SOLVIMEX\\Wireless LAN Indicator\\";
			StringBuilder lpBuffer = new StringBuilder(255);

			string InstallDir = null;
			try
			{
				RegistryKey regkey2 = Registry.LocalMachine.OpenSubKey(subkey, false);
				InstallDir = (string)regkey2.GetValue("InstallDir");
				regkey2.Close();
				regkey2 = null;
			}
			catch
			{
			}
			if (!File.Exists(InstallDir + dll))
			{
				InstallDir = "c:\\Windows\\system32\\";
			}

			IntPtr pDll;
			try
			{
				pDll = LoadLibrary(InstallDir + dll);
				LoadString(pDll, id, lpBuffer, lpBuffer.Capacity);
				FreeLibrary(pDll);
				pDll = IntPtr.Zero;
			}
			catch
			{
				lpBuffer = null;
			}
			return lpBuffer.ToString();
		}
		#endregion

		public enum PlaySoundsFlag
		{
			SND_SYNC = 0x0000,  /* play synchronously (default) */
			SND_ASYNC = 0x0001,  /* play asynchronously */
			SND_NODEFAULT = 0x0002,  /* silence (!default) if sound not found */
			SND_MEMORY = 0x0004,  /* pszSound points to a memory file */
			SND_LOOP = 0x0008,  /* loop the sound until next sndPlaySound */
			SND_NOSTOP = 0x0010,  /* don't stop any currently playing sound */
			SND_NOWAIT = 0x00002000, /* don't wait if the driver is busy */
			SND_ALIAS = 0x00010000, /* name is a registry alias */
			SND_ALIAS_ID = 0x00110000, /* alias is a predefined ID */
			SND_FILENAME = 0x00020000, /* name is file name */
			SND_RESOURCE = 0x00040004, /* name is resource name or atom */
			SND_PURGE = 0x40,      /* purge non-static events for task */
			SND_APPLICATION = 0x80,      /* look for application specific association */
		}

		// Timer intervals in milliseconds
		private enum TICK
		{
			/// <summary>
			/// Used as follows: LOAD and RELOAD for the start paths, CLOSE for the transform steps,
			/// MOVING for star animation, WIFI and BLUETOOTH for polling, MOUSE for polling while
			/// hovering, ANIMATION for dialog delays, SWITCH for the switch and command checks.
			/// </summary>
			LOAD = 2000,
			RELOAD = 1000,
			CLOSE = 1600,
			MOVING = 100,
			WIFI = 250,
			BLUETOOTH = 250,
			WIMAX = 250,
			MBN = 250,
			GPS = 250,
			DEVICE = 10000,
			REDRAW = 400,
			MOUSE = 5000,
			ANIMATION = 1000,
			SWITCH = 3000,
		}

		#region Member : void InitializeComponent()
		/// <summary>
		///     InitializeComponent
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			System.Uri resourceLocater = new System.Uri("/cfmain;component/radar/window2.xaml", System.UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocater);
		}
		#endregion
		#region Member : void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		/// <summary>
		///     Connect
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			// Called once per named XAML element while the markup loads, assigning it to its field
			// by connection id and attaching Click handlers to Close, WPS, the connect dialog's
			// close, connect and cancel buttons, Interrupt, the WPS OK button and TM_OK.
			switch (connectionId)
			{
			case 1:
				this.cfWindowRadar = ((cfmain.Window2)(target));
				return;
			case 2:
				this.myViewBox = ((System.Windows.Controls.Viewbox)(target));
				return;
			case 3:
				this.AerialRoot = ((System.Windows.Controls.Canvas)(target));
				return;
			case 4:
				this.Aerial = ((System.Windows.Controls.Canvas)(target));
				return;
			case 5:
				this.myPos = ((System.Windows.Controls.Label)(target));
				return;
			case 6:
				this.Rectangle1 = ((System.Windows.Shapes.Rectangle)(target));
				return;
			case 7:
				this.Ellipse2 = ((System.Windows.Shapes.Ellipse)(target));
				return;
			case 8:
				this.gradientE00 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 9:
				this.gradientE01 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 10:
				this.gradientE02 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 11:
				this.Line00 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 12:
				this.Line01 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 13:
				this.Line02 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 14:
				this.Line03 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 15:
				this.Line04 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 16:
				this.Line05 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 17:
				this.gradientE10 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 18:
				this.gradientE11 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 19:
				this.Line06 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 20:
				this.Line07 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 21:
				this.Line08 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 22:
				this.gradientE20 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 23:
				this.gradientE21 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 24:
				this.Line09 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 25:
				this.Line10 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 26:
				this.Line11 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 27:
				this.gradientE30 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 28:
				this.gradientE31 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 29:
				this.gradientE40 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 30:
				this.gradientE41 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 31:
				this.gradientE42 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 32:
				this.gradientE43 = ((System.Windows.Media.GradientStop)(target));
				return;
			case 33:
				this.Ellipse2Scale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 34:
				this.EllipseAngle = ((System.Windows.Media.RotateTransform)(target));
				return;
			case 35:
				this.Ellipse2Shadow = ((System.Windows.Media.Effects.DropShadowBitmapEffect)(target));
				return;
			case 36:
				this.PC = ((System.Windows.Controls.Viewbox)(target));
				return;
			case 37:
				this.PC_ToolTip = ((System.Windows.Controls.Viewbox)(target));
				return;
			case 38:
				this.TipsPC = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 39:
				this.ButtonDoctor = ((System.Windows.Controls.Button)(target));
				return;
			case 40:
				this.TipsDoctor = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 41:
				this.ButtonWiFi = ((System.Windows.Controls.Button)(target));
				return;
			case 42:
				this.TipsWiFi = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 43:
				this.ButtonBT = ((System.Windows.Controls.Button)(target));
				return;
			case 44:
				this.TipsBT = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 45:
				this.ButtonClose = ((System.Windows.Controls.Button)(target));
				this.ButtonClose.Click += new System.Windows.RoutedEventHandler(this.CloseWindow);
				return;
			case 46:
				this.TipsClose = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 47:
				this.ButtonRefresh = ((System.Windows.Controls.Button)(target));
				return;
			case 48:
				this.TipsRefresh = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 49:
				this.ButtonWPS = ((System.Windows.Controls.Button)(target));
				this.ButtonWPS.Click += new System.Windows.RoutedEventHandler(this.ButtonWPS_Click);
				return;
			case 50:
				this.TipsWPS = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 51:
				this.LabelMode = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 52:
				this.Ellipse3 = ((System.Windows.Shapes.Ellipse)(target));
				return;
			case 53:
				this.Ellipse3Scale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 54:
				this.Ellipse4 = ((System.Windows.Shapes.Ellipse)(target));
				return;
			case 55:
				this.Ellipse4Scale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 56:
				this.Splash = ((System.Windows.Controls.Image)(target));
				return;
			case 57:
				this.SplashBlur = ((System.Windows.Media.Effects.BlurBitmapEffect)(target));
				return;
			case 58:
				this.SplashScale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 59:
				this.SplashAngle = ((System.Windows.Media.RotateTransform)(target));
				return;
			case 60:
				this.wlnMyConnection = ((System.Windows.Shapes.Path)(target));
				return;
			case 61:
				this.wlnMyPoint = ((System.Windows.Media.LineSegment)(target));
				return;
			case 62:
				this.wlnMyLineScale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 63:
				this.wlnMyLineRotation = ((System.Windows.Media.RotateTransform)(target));
				return;
			case 64:
				this.ln1MyConnection = ((System.Windows.Shapes.Path)(target));
				return;
			case 65:
				this.ln1MyPoint = ((System.Windows.Media.LineSegment)(target));
				return;
			case 66:
				this.ln1MyLineScale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 67:
				this.ln1MyLineRotation = ((System.Windows.Media.RotateTransform)(target));
				return;
			case 68:
				this.ln2MyConnection = ((System.Windows.Shapes.Path)(target));
				return;
			case 69:
				this.ln2MyPoint = ((System.Windows.Media.LineSegment)(target));
				return;
			case 70:
				this.ln2MyLineScale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 71:
				this.ln2MyLineRotation = ((System.Windows.Media.RotateTransform)(target));
				return;
			case 72:
				this.wmxMyConnection = ((System.Windows.Shapes.Path)(target));
				return;
			case 73:
				this.wmxMyPoint = ((System.Windows.Media.LineSegment)(target));
				return;
			case 74:
				this.wmxMyLineScale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 75:
				this.wmxMyLineRotation = ((System.Windows.Media.RotateTransform)(target));
				return;
			case 76:
				this.mbnMyConnection = ((System.Windows.Shapes.Path)(target));
				return;
			case 77:
				this.mbnMyPoint = ((System.Windows.Media.LineSegment)(target));
				return;
			case 78:
				this.mbnMyLineScale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 79:
				this.mbnMyLineRotation = ((System.Windows.Media.RotateTransform)(target));
				return;
			case 80:
				this.gpsMyConnection = ((System.Windows.Shapes.Path)(target));
				return;
			case 81:
				this.gpsMyPoint = ((System.Windows.Media.LineSegment)(target));
				return;
			case 82:
				this.gpsMyLineScale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 83:
				this.gpsMyLineRotation = ((System.Windows.Media.RotateTransform)(target));
				return;
			case 84:
				this.btMyConnection = ((System.Windows.Shapes.Path)(target));
				return;
			case 85:
				this.btMyPoint = ((System.Windows.Media.LineSegment)(target));
				return;
			case 86:
				this.btMyLineScale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 87:
				this.btMyLineRotation = ((System.Windows.Media.RotateTransform)(target));
				return;
			case 88:
				this.AerialConnect = ((System.Windows.Controls.Canvas)(target));
				return;
			case 89:
				this.AerialConnectdialog = ((System.Windows.Controls.Viewbox)(target));
				return;
			case 90:
				this.WLAN_Image = ((System.Windows.Controls.Viewbox)(target));
				return;
			case 91:
				this.AerialButton_Close = ((System.Windows.Controls.Button)(target));
				this.AerialButton_Close.Click += new System.Windows.RoutedEventHandler(this.AerialConnectCancel);
				return;
			case 92:
				this.AerialLabel_SSID = ((System.Windows.Controls.Label)(target));
				return;
			case 93:
				this.AerialTextBox_SSID = ((System.Windows.Controls.TextBox)(target));
				return;
			case 94:
				this.AerialLabel_Encryption = ((System.Windows.Controls.Label)(target));
				return;
			case 95:
				this.AerialTextBox_Encryption = ((System.Windows.Controls.PasswordBox)(target));
				return;
			case 96:
				this.AerialButton_Connect = ((System.Windows.Controls.Button)(target));
				this.AerialButton_Connect.Click += new System.Windows.RoutedEventHandler(this.AerialConnectOK);
				return;
			case 97:
				this.AerialButton_Cancel = ((System.Windows.Controls.Button)(target));
				this.AerialButton_Cancel.Click += new System.Windows.RoutedEventHandler(this.AerialConnectCancel);
				return;
			case 98:
				this.WPSroot = ((System.Windows.Controls.Canvas)(target));
				return;
			case 99:
				this.WPSdialog = ((System.Windows.Controls.Viewbox)(target));
				return;
			case 100:
				this.WPS_Icon = ((System.Windows.Controls.Button)(target));
				return;
			case 101:
				this.WPS_Close = ((System.Windows.Controls.Button)(target));
				return;
			case 102:
				this.WPS_Connect = ((System.Windows.Controls.Button)(target));
				return;
			case 103:
				this.WPS_Retry = ((System.Windows.Controls.Button)(target));
				return;
			case 104:
				this.WPS_Cancel = ((System.Windows.Controls.Button)(target));
				return;
			case 105:
				this.WPS_Interrupt = ((System.Windows.Controls.Button)(target));
				this.WPS_Interrupt.Click += new System.Windows.RoutedEventHandler(this.WPS_Interrupt_Click);
				return;
			case 106:
				this.WPS_Connect_OK = ((System.Windows.Controls.Button)(target));
				this.WPS_Connect_OK.Click += new System.Windows.RoutedEventHandler(this.WPS_Connect_OK_Click);
				return;
			case 107:
				this.WPS_TextBlock = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 108:
				this.WPS_TextBlock2 = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 109:
				this.WPS_TextBlock3 = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 110:
				this.WPS_ProgressBar = ((System.Windows.Controls.ProgressBar)(target));
				return;
			case 111:
				this.Ellipse5 = ((System.Windows.Shapes.Ellipse)(target));
				return;
			case 112:
				this.Ellipse5Scale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 113:
				this.Ellipse6 = ((System.Windows.Shapes.Ellipse)(target));
				return;
			case 114:
				this.Ellipse6Scale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 115:
				this.CONroot = ((System.Windows.Controls.Canvas)(target));
				return;
			case 116:
				this.CONdialog = ((System.Windows.Controls.Viewbox)(target));
				return;
			case 117:
				this.CON_Close = ((System.Windows.Controls.Button)(target));
				return;
			case 118:
				this.CON_Icon = ((System.Windows.Controls.Button)(target));
				return;
			case 119:
				this.CON_Close2 = ((System.Windows.Controls.Button)(target));
				return;
			case 120:
				this.CON_TextBlock = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 121:
				this.SWroot = ((System.Windows.Controls.Canvas)(target));
				return;
			case 122:
				this.SWdialog = ((System.Windows.Controls.Viewbox)(target));
				return;
			case 123:
				this.SW_Close = ((System.Windows.Controls.Button)(target));
				return;
			case 124:
				this.SW_Icon = ((System.Windows.Controls.Button)(target));
				return;
			case 125:
				this.SW_Close2 = ((System.Windows.Controls.Button)(target));
				return;
			case 126:
				this.SW_TextBlock = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 127:
				this.TMroot = ((System.Windows.Controls.Canvas)(target));
				return;
			case 128:
				this.TMdialog = ((System.Windows.Controls.Viewbox)(target));
				return;
			case 129:
				this.TM_Close = ((System.Windows.Controls.Button)(target));
				return;
			case 130:
				this.TM_Cancel = ((System.Windows.Controls.Button)(target));
				return;
			case 131:
				this.TM_OK = ((System.Windows.Controls.Button)(target));
				this.TM_OK.Click += new System.Windows.RoutedEventHandler(this.TM_Close_Click);
				return;
			case 132:
				this.TM_TextBlock = ((System.Windows.Controls.TextBlock)(target));
				return;
			case 133:
				this.TM_ComboBox = ((System.Windows.Controls.ComboBox)(target));
				return;
			case 134:
				this.myScale = ((System.Windows.Media.ScaleTransform)(target));
				return;
			case 135:
				this.myRotation = ((System.Windows.Media.RotateTransform)(target));
				return;
			}
			// Reached only for an id not listed above.
			this._contentLoaded = true;
		}
		#endregion

		#region Private Variants
		/// <summary>
		/// Gesture state: the trackers feed UpdateTrackers, lastDistance is the previous zoom
		/// distance, firstX and firstY the pan start in window coordinates, lastX and lastY the
		/// latest pan point in screen coordinates.
		/// </summary>
		GestureTracker zoomTracker = new GestureTracker();
		GestureTracker rotateTracker = new GestureTracker();
		GestureTracker panTracker = new GestureTracker();
		GestureTracker currentTracker = null;
		uint lastDistance;
		bool rotateDirection;
		short firstX;
		short firstY;
		short lastX;
		short lastY;
		bool moving;

		/// <summary>
		/// Glide state: dtDragTimer runs dt_TickDrag every dragAnimationInterval ms, and dragX and
		/// dragY are the current step in pixels, scaled by deceleration on every step.
		/// </summary>
		DispatcherTimer dtDragTimer = new DispatcherTimer();
		double dragAnimationInterval = 50;			// [ms]
		double dragX, dragY;
		double deceleration = 0.92;
		double ScaleBak = 1;
		bool bBounding;

		private int boundState = (int)BOUND_STATE.NONE;

		/// <summary>
		/// Movement log read on release for the glide velocity.
		/// </summary>
		private MouseMoveLog MouseLog = new MouseMoveLog();
		private TraceSource appTrace = new TraceSource("MainTraceSource", SourceLevels.All);
		#endregion

		#region MouseMoveLog
		/// <summary>
		/// One logged move: its time and its X and Y offset.
		/// </summary>
		private struct MouseMoveLogRecord
		{
			public DateTime dateTime;
			public double X;
			public double Y;
		}

		/// <summary>
		/// Ring buffer of the last 20 moves. Now is the index of the newest record, −1 when empty;
		/// looped turns true once writing wraps, after which the slots after Now hold the older
		/// records.
		/// </summary>
		private class MouseMoveLog
		{
			private static int MOVE_LOG_RECORDS = 20;

			public bool looped;
			public int Now;
			public MouseMoveLogRecord[] Record = new MouseMoveLogRecord[MOVE_LOG_RECORDS];

			public MouseMoveLog()
			{
				Reset();
			}

			public void Reset()
			{
				Now = -1;
				looped = false;
			}

			/// <summary>
			/// The 21st Add wraps Now to 0 and overwrites the oldest slot.
			/// </summary>
			public void Add(DateTime dateTime, double X, double Y)
			{
				Now++;
				if (Now >= MOVE_LOG_RECORDS)
				{
					Now = 0;
					looped = true;
				}
				Record[Now].dateTime = dateTime;
				Record[Now].X = X;
				Record[Now].Y = Y;
			}

			/// <summary>
			/// Average velocity in pixels per AnimationInterval. No records, or a newest record
			/// older than 100 ms because the pointer stopped before release, give zero. Moves from
			/// the last second are summed oldest to newest around the ring, first ends on the
			/// earliest of them, and the sum is divided by the time from that record to the newest.
			/// </summary>
			public Point GetFirstVerocity(double AnimationInterval)
			{
				double sumX = 0;
				double sumY = 0;
				if (Now < 0)
				{
					return new Point(0, 0);
				}

				DateTime current = DateTime.Now;
				TimeSpan range = TimeSpan.FromMilliseconds(1000);
				if (current - Record[Now].dateTime > TimeSpan.FromMilliseconds(100))
				{
					return new Point(0, 0);
				}

				// With a wrapped log the scan starts at the slot after Now, which holds the oldest
				// record.
				int first = 0;
				if (looped)
				{
					first = Now + 1;
					if (first >= MOVE_LOG_RECORDS)
					{
						first = 0;
					}
					else
					{
						for (int i = first; i < MOVE_LOG_RECORDS; i++)
						{
							if (current - Record[i].dateTime <= range)
							{
								sumX += Record[i].X;
								sumY += Record[i].Y;
							}
							else
							{
								first = i + 1;
							}
						}
						if (first >= MOVE_LOG_RECORDS)
						{
							first = 0;
						}
					}
				}
				// A record older than a second moves first past it; if even the newest is too old
				// the result is zero.
				for (int i = 0; i <= Now; i++)
				{
					if (current - Record[i].dateTime <= range)
					{
						sumX += Record[i].X;
						sumY += Record[i].Y;
					}
					else
					{
						if (i == Now)
						{
							return new Point(0, 0);
						}
						first = i + 1;
					}
				}
				// With one record left there is no time span, so the result is zero.
				if (first == Now)
				{
					return new Point(0, 0);
				}

				TimeSpan span = Record[Now].dateTime - Record[first].dateTime;
				// Moves summing to 300 px across 150 ms with a 50 ms interval give 300 × 50 / 150
				// = 100 px per step.
				Point velocity = new Point(sumX * AnimationInterval / span.TotalMilliseconds, sumY * AnimationInterval / span.TotalMilliseconds);

				// Speeds above 4 × interval (200 at 50 ms) are scaled onto that limit, keeping
				// direction through atan of y / x and the component signs; speeds below interval /
				// 10 (5 at 50 ms) become zero so a slow release does not glide.
				double limit = 4 * AnimationInterval;
				if (Math.Pow(velocity.X, 2) + Math.Pow(velocity.Y, 2) > Math.Pow(limit, 2))
				{
					double x = velocity.X;
					double y = velocity.Y;
					double signX = (velocity.X < 0) ? -1 : 1;
					double signY = (velocity.Y < 0) ? -1 : 1;
					velocity.X = signX * Math.Abs(limit * Math.Cos(Math.Atan(y / x)));
					velocity.Y = signY * Math.Abs(limit * Math.Sin(Math.Atan(y / x)));
				}
				if (Math.Pow(velocity.X, 2) + Math.Pow(velocity.Y, 2) < Math.Pow(AnimationInterval / 10, 2))
				{
					velocity.X = 0;
					velocity.Y = 0;
				}
				return velocity;
			}
		}
		#endregion

		#region GestureTracker
		/// <summary>
		/// Tracks one gesture's argument and location and reports the change since its previous
		/// update. lastLoc starts at (−100, −100), so a first update at (30, 40) gives (130, 140)
		/// unless UpdateTrackers invalidates it.
		/// </summary>
		private class GestureTracker
		{
			private bool validDeltas;
			private int deltaWidth;
			private int lastWidth;
			private Point deltaLocation = new Point(0, 0);
			private Point lastLoc = new Point(-100, -100);

			public bool ValidDeltas
			{
				get { return validDeltas; }
			}

			public Point DeltaLocation
			{
				get { return deltaLocation; }
			}

			public int DeltaWidth
			{
				get { return deltaWidth; }
			}

			public void Update(GestureEventArgs args)
			{
				deltaWidth = (int)args.Arguments - lastWidth;
				deltaLocation.X = args.LocationX - lastLoc.X;
				deltaLocation.Y = args.LocationY - lastLoc.Y;
				validDeltas = true;
				lastLoc.X = args.LocationX;
				lastLoc.Y = args.LocationY;
				lastWidth = (int)args.Arguments;
			}

			public void Invalidate()
			{
				validDeltas = false;
			}
		}
		#endregion

		#region tosIconCollection
		public class tosIconCollection : System.Collections.ObjectModel.ObservableCollection<BitmapSource>
		{
			/// <summary>
			/// Loads every icon in a file: ExtractIconEx with index −1 returns the count, then each
			/// index is extracted alone, its large icon converted to a BitmapSource, and both
			/// native icon handles destroyed. A file without icons gives an empty collection.
			/// </summary>
			public tosIconCollection(string path)
			{
				IntPtr largeIcon;
				IntPtr smallIcon;
				int count = tosIcons.WinApi.ExtractIconEx(path, -1, out largeIcon, out smallIcon, 0);
				if (count > 0)
				{
					for (int i = 0; i < count; i++)
					{
						tosIcons.WinApi.ExtractIconEx(path, i, out largeIcon, out smallIcon, 1);
						BitmapSource icon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(largeIcon, Int32Rect.Empty, null);
						this.Add(icon);
						tosIcons.WinApi.DestroyIcon(largeIcon);
						tosIcons.WinApi.DestroyIcon(smallIcon);
					}
				}
			}
		}
		#endregion
	}
}
