/*
 * The shell and user32 calls that read the icons of a module.
 */
using System;
using System.Runtime.InteropServices;

namespace tosIcons
{
	public static class WinApi
	{
		/// <summary>
		/// With nIconIndex -1 and nIcons 0 it returns the number of icons in the file; otherwise the
		/// number of icons extracted. The caller destroys each handle with DestroyIcon.
		/// </summary>
		[DllImport("shell32.dll", CharSet = CharSet.Auto)]
		public static extern int ExtractIconEx(string lpszFile, int nIconIndex, out IntPtr phiconLarge, out IntPtr phiconSmall, int nIcons);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DestroyIcon(IntPtr hIcon);
	}
}
