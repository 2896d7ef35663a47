/*
 * Windows 7 touch gestures (user32): the structures that GetGestureInfo and SetGestureConfig
 * exchange, in the Windows SDK's layouts, and the arguments a radar gesture event carries.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace cf_gesture
{
	/// <summary>
	/// One gesture step as the radar's trackers read it: the 64-bit argument and location of the
	/// step, and the deltas from the step before it, which are valid only when ValidDeltas is set.
	/// </summary>
	public class GestureEventArgs : EventArgs
	{
		public ulong Arguments { get; set; }
		public int LocationX { get; set; }
		public int LocationY { get; set; }
		public bool ValidDeltas { get; set; }
		public int DeltaArgs { get; set; }
		public Point DeltaLocation { get; set; }
	}

	/// <summary>
	/// POINTS: a point in screen coordinates as two 16-bit values.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINTS
	{
		public short x;
		public short y;
	}

	/// <summary>
	/// GESTUREINFO, filled by GetGestureInfo; cbSize must hold its marshalled size.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GESTUREINFO
	{
		public uint cbSize;
		public uint dwFlags;
		public uint dwID;
		public IntPtr hwndTarget;
		public POINTS ptsLocation;
		public uint dwInstanceID;
		public uint dwSequenceID;
		public ulong dwArguments;	// ullArguments
		public uint cbExtraArgs;
	}

	/// <summary>
	/// GESTURECONFIG, one entry for SetGestureConfig and GetGestureConfig.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GESTURECONFIG
	{
		public uint dwID;
		public uint dwWant;
		public uint dwBlock;
	}

	/// <summary>
	/// GESTURECOMMANDINFO, which WM_GESTURECOMMAND carried in the Windows 7 pre-release SDK.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GESTURECOMMANDINFO
	{
		public uint cbSize;
		public uint dwFlags;
		public uint dwCommand;
		public uint dwArguments;
		public POINTS ptsLocation;
	}
}
