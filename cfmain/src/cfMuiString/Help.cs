/*
 * Opens the local help index with the shell's open verb: NDSMUI.dll fills a CFWRP_NLS object with
 * a base path, and "\fug\index.htm" is appended to it before ShellExecute runs.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace cfMuiString
{
	public class Help
	{
		// API Functions.
		[DllImport("NDSMUI.dll")]
		private static extern bool CFWRP_NdsGetMUIPath([In, Out] CFWRP_NLS pndsNLS);
		[DllImport("shell32.dll")]
		private static extern IntPtr ShellExecute(IntPtr hWnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
		// Variables.
		private int err;
		
        ~Help()
        {
            err = 0;
        }

		public void Show()
		{
            using(CFWRP_NLS myNLS = new CFWRP_NLS())
            {
                CFWRP_NdsGetMUIPath(myNLS);
                // A window handle of zero means the call has no owner window; show command 1
                // (SW_SHOWNORMAL) opens the page in a visible window.
                ShellExecute(IntPtr.Zero, "open", myNLS.stBuff + "\\fug\\index.htm", "", "", 1);
            }
		}

		public int GetLastError()
		{
			return err;
		}
	}
}
