/*
 * The Native Wifi API (wlanapi.dll) that the radar uses to scan and list the networks of the
 * first wireless interface, with its structures in the Windows SDK's layouts. The two list
 * structures are built from the list pointer the API returns; the caller frees that pointer with
 * WlanFreeMemory afterwards.
 */
using System;
using System.Runtime.InteropServices;

public static class dot11
{
	[DllImport("wlanapi.dll")]
	public static extern uint WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, ref uint pdwNegotiatedVersion, ref IntPtr phClientHandle);

	[DllImport("wlanapi.dll")]
	public static extern uint WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

	[DllImport("wlanapi.dll")]
	public static extern uint WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, ref IntPtr ppInterfaceList);

	[DllImport("wlanapi.dll")]
	public static extern uint WlanScan(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, IntPtr pIeData, IntPtr pReserved);

	[DllImport("wlanapi.dll")]
	public static extern uint WlanGetAvailableNetworkList(IntPtr hClientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid pInterfaceGuid, uint dwFlags, IntPtr pReserved, out IntPtr ppAvailableNetworkList);

	[DllImport("wlanapi.dll")]
	public static extern void WlanFreeMemory(IntPtr pMemory);

	public enum DOT11_PHY_TYPE : uint
	{
		dot11_phy_type_unknown = 0,
		dot11_phy_type_fhss = 1,
		dot11_phy_type_dsss = 2,
		dot11_phy_type_irbaseband = 3,
		dot11_phy_type_ofdm = 4,
		dot11_phy_type_hrdsss = 5,
		dot11_phy_type_erp = 6,
		dot11_phy_type_ht = 7,
	}

	public enum DOT11_AUTH_ALGORITHM : uint
	{
		DOT11_AUTH_ALGO_80211_OPEN = 1,
		DOT11_AUTH_ALGO_80211_SHARED_KEY = 2,
		DOT11_AUTH_ALGO_WPA = 3,
		DOT11_AUTH_ALGO_WPA_PSK = 4,
		DOT11_AUTH_ALGO_RSNA = 6,
		DOT11_AUTH_ALGO_RSNA_PSK = 7,
	}

	public enum DOT11_CIPHER_ALGORITHM : uint
	{
		DOT11_CIPHER_ALGO_WEP40 = 0x01,
		DOT11_CIPHER_ALGO_TKIP = 0x02,
		DOT11_CIPHER_ALGO_CCMP = 0x04,
		DOT11_CIPHER_ALGO_WEP104 = 0x05,
		DOT11_CIPHER_ALGO_WEP = 0x101,
	}

	/// <summary>
	/// DOT11_SSID: the first uSSIDLength of the 32 octets are the name.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct DOT11_SSID
	{
		public uint uSSIDLength;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public char[] ucSSID;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct WLAN_INTERFACE_INFO
	{
		public Guid InterfaceGuid;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string strInterfaceDescription;
		public uint isState;	// WLAN_INTERFACE_STATE
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct WLAN_AVAILABLE_NETWORK
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string strProfileName;
		public DOT11_SSID dot11Ssid;
		public uint dot11BssType;	// DOT11_BSS_TYPE
		public uint uNumberOfBssids;
		[MarshalAs(UnmanagedType.Bool)]
		public bool bNetworkConnectable;
		public uint wlanNotConnectableReason;
		public uint uNumberOfPhyTypes;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public DOT11_PHY_TYPE[] dot11PhyTypes;
		[MarshalAs(UnmanagedType.Bool)]
		public bool bMorePhyTypes;
		public uint wlanSignalQuality;
		[MarshalAs(UnmanagedType.Bool)]
		public bool bSecurityEnabled;
		public DOT11_AUTH_ALGORITHM dot11DefaultAuthAlgorithm;
		public DOT11_CIPHER_ALGORITHM dot11DefaultCipherAlgorithm;
		public uint dwFlags;
		public uint dwReserved;
	}

	/// <summary>
	/// WLAN_INTERFACE_INFO_LIST: two DWORDs, then dwNumberOfItems entries.
	/// </summary>
	public struct WLAN_INTERFACE_INFO_LIST
	{
		public uint dwNumberOfItems;
		public uint dwIndex;
		public WLAN_INTERFACE_INFO[] InterfaceInfo;

		public WLAN_INTERFACE_INFO_LIST(IntPtr pList)
		{
			dwNumberOfItems = (uint)Marshal.ReadInt32(pList, 0);
			dwIndex = (uint)Marshal.ReadInt32(pList, 4);
			InterfaceInfo = ReadItems<WLAN_INTERFACE_INFO>(pList, dwNumberOfItems);
		}
	}

	/// <summary>
	/// WLAN_AVAILABLE_NETWORK_LIST: two DWORDs, then dwNumberOfItems entries.
	/// </summary>
	public struct WLAN_AVAILABLE_NETWORK_LIST
	{
		public uint dwNumberOfItems;
		public uint dwIndex;
		public WLAN_AVAILABLE_NETWORK[] Networks;

		public WLAN_AVAILABLE_NETWORK_LIST(IntPtr pList)
		{
			dwNumberOfItems = (uint)Marshal.ReadInt32(pList, 0);
			dwIndex = (uint)Marshal.ReadInt32(pList, 4);
			Networks = ReadItems<WLAN_AVAILABLE_NETWORK>(pList, dwNumberOfItems);
		}
	}

	/// <summary>
	/// Both lists start their entries after the two DWORDs; neither entry type needs more than
	/// four-byte alignment.
	/// </summary>
	private static T[] ReadItems<T>(IntPtr pList, uint count)
	{
		T[] items = new T[count];
		int size = Marshal.SizeOf(typeof(T));
		for (int i = 0; i < count; i++)
			items[i] = (T)Marshal.PtrToStructure(new IntPtr(pList.ToInt64() + 8 + i * size), typeof(T));
		return items;
	}
}
