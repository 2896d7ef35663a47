/*
 * Extends a window's glass frame into its client area through the Desktop Window Manager.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace cfGlassHelper
{
	public static class GlassHelper
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct MARGINS
		{
			public int cxLeftWidth;
			public int cxRightWidth;
			public int cyTopHeight;
			public int cyBottomHeight;
		}

		[DllImport("dwmapi.dll", PreserveSig = false)]
		private static extern void DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);

		[DllImport("dwmapi.dll", PreserveSig = false)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool DwmIsCompositionEnabled();

		/// <summary>
		/// Extends the glass by the given margins (-1 on every side covers the whole client area)
		/// when desktop composition is on, making the window's background transparent so the glass
		/// shows. Returns whether it did. The window must already have its handle.
		/// </summary>
		public static bool ExtendGlassFrame(Window window, Thickness margin)
		{
			if (!DwmIsCompositionEnabled())
				return false;

			IntPtr hwnd = new WindowInteropHelper(window).Handle;
			if (hwnd == IntPtr.Zero)
				throw new InvalidOperationException("The window has no handle yet.");

			window.Background = Brushes.Transparent;
			HwndSource.FromHwnd(hwnd).CompositionTarget.BackgroundColor = Colors.Transparent;

			MARGINS margins = new MARGINS();
			margins.cxLeftWidth = (int)margin.Left;
			margins.cxRightWidth = (int)margin.Right;
			margins.cyTopHeight = (int)margin.Top;
			margins.cyBottomHeight = (int)margin.Bottom;
			DwmExtendFrameIntoClientArea(hwnd, ref margins);
			return true;
		}
	}
}
