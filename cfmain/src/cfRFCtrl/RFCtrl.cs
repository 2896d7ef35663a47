/*
 * Switches the Wi-Fi, 3G and WiMAX radios on or off through a vendor library. Each call loads the
 * library and looks up one named export. It wraps the export in a delegate that takes an int and
 * returns bool, calls it, then unloads the library again, also when a step fails. No state is
 * kept between calls, so the methods can be called in any order.
 */
using System;
using System.Windows.Automation;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Forms;


namespace cfRFCtrl
{
	public class RFCtrl : IDisposable
	{
		/// <summary>
		/// One signature shared by all three exports.
		/// </summary>
		private delegate bool EnableWifiDelegate(int uType);

		[DllImport("kernel32.dll")]
		private static extern IntPtr LoadLibrary(string lpFileName);

		[DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
		private static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

		[return: MarshalAs(UnmanagedType.Bool)]
		[DllImport("kernel32.dll")]
		private static extern bool FreeLibrary(IntPtr hLibModule);

		/// <summary>
		/// Only 0 and 1 reach the export; any other value loads and frees the library without
		/// calling it. The export's result is discarded and every exception is swallowed, so the
		/// caller can't tell whether the radio changed.
		/// </summary>
		public void EnableWiFi(int arg)
		{
			IntPtr hModule = IntPtr.Zero;
			try
			{
				hModule = RFCtrl.LoadLibrary("FnF8Dll.dll");
				IntPtr procAddress = RFCtrl.GetProcAddress(hModule, "EnableWifi");
				RFCtrl.EnableWifiDelegate enableWifiDelegate = (RFCtrl.EnableWifiDelegate)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(RFCtrl.EnableWifiDelegate));
				if (arg == 0)
				{
					enableWifiDelegate(0);
				}
				if (arg == 1)
				{
					enableWifiDelegate(1);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				RFCtrl.FreeLibrary(hModule);
			}
		}

		/// <summary>
		/// Same steps as EnableWiFi, using the Enable3G export.
		/// </summary>
		public void Enable3G(int arg)
		{
			IntPtr hModule = IntPtr.Zero;
			try
			{
				hModule = RFCtrl.LoadLibrary("FnF8Dll.dll");
				IntPtr procAddress = RFCtrl.GetProcAddress(hModule, "Enable3G");
				RFCtrl.EnableWifiDelegate enableWifiDelegate = (RFCtrl.EnableWifiDelegate)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(RFCtrl.EnableWifiDelegate));
				if (arg == 0)
				{
					enableWifiDelegate(0);
				}
				if (arg == 1)
				{
					enableWifiDelegate(1);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				RFCtrl.FreeLibrary(hModule);
			}
		}

		/// <summary>
		/// Same steps as EnableWiFi, using the EnableWimax export.
		/// </summary>
		public void EnableWiMAX(int arg)
		{
			IntPtr hModule = IntPtr.Zero;
			try
			{
				hModule = RFCtrl.LoadLibrary("FnF8Dll.dll");
				IntPtr procAddress = RFCtrl.GetProcAddress(hModule, "EnableWimax");
				RFCtrl.EnableWifiDelegate enableWifiDelegate = (RFCtrl.EnableWifiDelegate)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(RFCtrl.EnableWifiDelegate));
				if (arg == 0)
				{
					enableWifiDelegate(0);
				}
				if (arg == 1)
				{
					enableWifiDelegate(1);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				RFCtrl.FreeLibrary(hModule);
			}
		}

		public void Dispose()
		{
		}
	}//end RFCtrl
}//end cfRFCtrl
