/*
 * The Internet connection state (wininet) and the dial-up connections (rasapi32) that the mobile
 * broadband worker checks. RASCONN and RASCONNSTATUS have the Windows SDK's WINVER 0x501 layouts,
 * which later Windows accept by their dwSize.
 */
using System;
using System.Runtime.InteropServices;

namespace cfRAS
{
	public static class RAS
	{
		private const int RAS_MaxEntryName = 256;
		private const int RAS_MaxDeviceType = 16;
		private const int RAS_MaxDeviceName = 128;
		private const int RAS_MaxPhoneNumber = 128;
		private const int MAX_PATH = 260;

		[DllImport("wininet.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool InternetGetConnectedState(ref int lpdwFlags, int dwReserved);

		/// <summary>
		/// The array is copied back after the call, so the caller reads the lpcConnections entries
		/// the function filled; lpcb is the size of the whole array in bytes, and the first
		/// entry's dwSize the size of one.
		/// </summary>
		[DllImport("rasapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RasEnumConnectionsW")]
		public static extern int RasEnumConnections([In, Out] RASCONN[] lprasconn, ref int lpcb, ref int lpcConnections);

		[DllImport("rasapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RasGetConnectStatusW")]
		public static extern int RasGetConnectStatus(IntPtr hrasconn, ref RASCONNSTATUS lprasconnstatus);

		[StructLayout(LayoutKind.Sequential)]
		public struct LUID
		{
			public uint LowPart;
			public int HighPart;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct RASCONN
		{
			public int dwSize;
			public IntPtr hrasconn;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxEntryName + 1)]
			public string szEntryName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceType + 1)]
			public string szDeviceType;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceName + 1)]
			public string szDeviceName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
			public string szPhonebook;
			public int dwSubEntry;
			public Guid guidEntry;
			public int dwFlags;
			public LUID luid;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct RASCONNSTATUS
		{
			public int dwSize;
			public int rasconnstate;	// RASCONNSTATE
			public int dwError;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceType + 1)]
			public string szDeviceType;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceName + 1)]
			public string szDeviceName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxPhoneNumber + 1)]
			public string szPhoneNumber;
		}
	}
}
