/*
 * Record types passed by reference to native calls: a volatile status word, an item count, Wi-Fi
 * device and list entries, WiMAX scan entries, mobile broadband provider entries, a location
 * report, LAN entries, and integer constants for device kinds. The Wi-Fi and WiMAX records pair
 * each string with a length field. Their InitAllocData supports the two-step pattern
 * WorkerBluetooth uses for Bluetooth records: a first call, then '\0'-filled strings sized to
 * length plus one, then a second call for the text. Free nulls strings only, and each Dispose only
 * suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 無線エアリアルSTAR用構造体：機器情報取得ステータス
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_AR_Status : IDisposable
{
    /// <summary>
    /// Volatile so each read sees the latest write. WorkerBluetooth treats 1 as the positive answer
    /// from its power and readiness checks.
    /// </summary>
    public volatile int iStatus;

    public CFWRP_AR_Status()
    {
        iStatus = 0;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
/// <summary>
/// 無線エアリアルSTAR用構造体：機器一覧サイズ
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_AR_Size : IDisposable
{
    /// <summary>
    /// Item count from a list call. WorkerBluetooth loops from 0 to dwSize - 1, so 0 means no items
    /// are fetched.
    /// </summary>
    public int dwSize;

    public CFWRP_AR_Size()
    {
        dwSize = 0;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

}

/// <summary>
/// 無線エアリアルSTAR用構造体：WIFI
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_WI_DeviceInfo : IDisposable
{
    public string stSSID;	// SSID
    public int dwSSID;		// SSID Length with UNICODE
    public string stCOMM1;	// 機器名
    public int dwCOMM1;		// 機器名 Length with UNICODE
    public string stCOMM2;	// BSSID
    public int dwCOMM2;		// BSSID Length with UNICODE
    public string stCOMM3;	// Mac Address
    public int dwCOMM3;		// Mac Address Length with UNICODE
    public int dwLEVEL;		// 信号強度
    public int dwCON;		// 接続状態
    public int dwWEP;		// セキュリティの有無
    public int dwADHOC;		// ADHOCの有無
    public int dwICON;		// 表示アイコン
    public int dwTAGICON;	//表示アイコン(AP特定用)
    public int dw802_11TYPE;	// 802.11a,b,gの判別
    public int dwSID;		//表示範囲を特定するためのユニークなID(未使用から0がセットされる)

    public CFWRP_WI_DeviceInfo()
    {
        stSSID = null;
        dwSSID = 0;
        stCOMM1 = null;
        dwCOMM1 = 0;
        stCOMM2 = null;
        dwCOMM2 = 0;
        stCOMM3 = null;
        dwCOMM3 = 0;
        dwLEVEL = 0;
        dwCON = 0;
        dwWEP = 0;
        dwADHOC = 0;
        dwICON = 0;
        dwTAGICON = 0;
        dw802_11TYPE = 0;
        dwSID = 0;
    }
    /// <summary>
    /// The type argument is not read. For example, with dwSSID = 32 and stSSID null, stSSID becomes
    /// 33 '\0' characters. A string of 32 characters or more is left in place, and the numeric
    /// fields are untouched.
    /// </summary>
    public void InitAllocData(int type)
    {
        if (stSSID == null || stSSID.Length < dwSSID)
        {
                stSSID = new string('\0', dwSSID + 1);
        }
        if (stCOMM1 == null || stCOMM1.Length < dwCOMM1)
        {
                stCOMM1 = new string('\0', dwCOMM1 + 1);
        }
        if (stCOMM2 == null || stCOMM2.Length < dwCOMM2)
        {
                stCOMM2 = new string('\0', dwCOMM2 + 1);
        }
        if (stCOMM3 == null || stCOMM3.Length < dwCOMM3)
        {
                stCOMM3 = new string('\0', dwCOMM3 + 1);
        }
    }
    /// <summary>
    /// Length fields stay set, so a following InitAllocData rebuilds each buffer at the same sizes.
    /// </summary>
    public void Free()
    {
        stSSID = null;
        stCOMM1 = null;
        stCOMM2 = null;
        stCOMM3 = null;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
/// <summary>
/// Has the same fields in the same order as CFWRP_WI_DeviceInfo, and its InitAllocData and Free
/// behave identically.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_WI_AvailableList : IDisposable
{
    public string stSSID;	// SSID
    public int dwSSID;		// SSID Length with UNICODE
    public string stCOMM1;	// 機器名
    public int dwCOMM1;		// 機器名 Length with UNICODE
    public string stCOMM2;	// BSSID
    public int dwCOMM2;		// BSSID Length with UNICODE
    public string stCOMM3;	// Mac Address
    public int dwCOMM3;		// Mac Address Length with UNICODE
    public int dwLEVEL;		// 信号強度
    public int dwCON;		// 接続状態
    public int dwWEP;		// セキュリティの有無
    public int dwADHOC;		// ADHOCの有無
    public int dwICON;		// 表示アイコン
    public int dwTAGICON;	//表示アイコン(AP特定用)
    public int dw802_11TYPE;	// 802.11a,b,gの判別
    public int dwSID;

    public CFWRP_WI_AvailableList()
    {
        stSSID = null;
        dwSSID = 0;
        stCOMM1 = null;
        dwCOMM1 = 0;
        stCOMM2 = null;
        dwCOMM2 = 0;
        stCOMM3 = null;
        dwCOMM3 = 0;
        dwLEVEL = 0;
        dwCON = 0;
        dwWEP = 0;
        dwADHOC = 0;
        dwICON = 0;
        dwTAGICON = 0;
        dw802_11TYPE = 0;
        dwSID = 0;
    }
    public void InitAllocData(int type)
    {
        if (stSSID == null || stSSID.Length < dwSSID)
        {
                stSSID = new string('\0', dwSSID + 1);
        }
        if (stCOMM1 == null || stCOMM1.Length < dwCOMM1)
        {
                stCOMM1 = new string('\0', dwCOMM1 + 1);
        }
        if (stCOMM2 == null || stCOMM2.Length < dwCOMM2)
        {
                stCOMM2 = new string('\0', dwCOMM2 + 1);
        }
        if (stCOMM3 == null || stCOMM3.Length < dwCOMM3)
        {
                stCOMM3 = new string('\0', dwCOMM3 + 1);
        }
    }
    public void Free()
    {
        stSSID = null;
        stCOMM1 = null;
        stCOMM2 = null;
        stCOMM3 = null;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// 無線エアリアルSTAR用構造体：WIMAX
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_WM_ScanList : IDisposable
{
    public string stNspName;	// NSP名称
    public int dwNspName;       // NSP名称Length
    public string stNspRealm;	// NSP領域名
    public int dwNspRealm;      // NSP領域名Length
    public uint dwRssi;			// 信号強度
    public int dwCon;			// 接続ステータス

    public CFWRP_WM_ScanList()
    {
        stNspName = null;
        dwNspName = 0;
        stNspRealm = null;
        dwNspRealm = 0;
        dwRssi = 0;
        dwCon = 0;
    }
    /// <summary>
    /// The type argument is not read. A length of 0 with a null string gives a single '\0'
    /// character, so both names are non-null after this call.
    /// </summary>
    public void InitAllocData(int type)
    {
        if (stNspName == null || stNspName.Length < dwNspName)
        {
                stNspName = new string('\0', dwNspName + 1);
        }
        if (stNspRealm == null || stNspRealm.Length < dwNspRealm)
        {
                stNspRealm = new string('\0', dwNspRealm + 1);
        }
    }
    public void Free()
    {
        stNspName = null;
        stNspRealm = null;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// 無線エアリアルSTAR用構造体：モバイルブロードバンド
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_MB_ProviderList : IDisposable
{
    public string stInterfaceId;        // モバイルブロードバンドデバイスインターフェースID
    public string stProviderName;       // 通信業者名
    public string stRoamingText;        // ローミング状態
    public uint dwProviderState;        // 通信業での認証状態
    public uint dwRegisterState;        // 申請状態
    public uint dwSignalStrength;       // 信号強度
    public uint dwConnectionState;      // モバイルブロードバンドデバイス接続状態

    public CFWRP_MB_ProviderList()
    {
        stInterfaceId = null;
        stProviderName = null;
        stRoamingText = null;
        dwProviderState = 0;
        dwRegisterState = 0;
        dwSignalStrength = 0;
        dwConnectionState = 0;
    }
    /// <summary>
    /// Nulls the three strings while the four uint states keep their values. This record has no
    /// length fields or InitAllocData, so its strings are never presized here.
    /// </summary>
    public void Free()
    {
        stInterfaceId = null;
        stProviderName = null;
        stRoamingText = null;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// 無線エアリアルSTAR用構造体：位置情報
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_GP_LocationReport : IDisposable
{
    public double dbLatitude;	// 緯度
    public double dbLongitude;	// 経度
    public double dbAltitude;	// 高度

    public CFWRP_GP_LocationReport()
    {
        dbLatitude = 0;
        dbLongitude = 0;
        dbAltitude = 0;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}


/// <summary>
/// 無線エアリアルSTAR用定義：デバイス種別 (CFWRP_NDS_PF_DEV.dwType)
/// </summary>
public static class CFWRP_LN_NETWORK_TYPE
{
    /// <summary>
    /// Compared with the device type in AerialStar.getDeviceInfoMyPC. Value 0 covers both wired and
    /// Wi-Fi adapters, which that method tells apart by a separate flag; values 1 to 4 are not
    /// defined here.
    /// </summary>
    public const int CFWRP_NETWORK_TYPE_ETHERNET = 0;
    public const int CFWRP_NETWORK_TYPE_BTH = 5;
    public const int CFWRP_NETWORK_TYPE_MBN_E3372_ZTEDEVICE = 6;
    public const int CFWRP_NETWORK_TYPE_WIMAX_CNX_S240B15i = 7;
    public const int CFWRP_NETWORK_TYPE_MBN_E372_UES11 = 8;
}

/// <summary>
/// 無線エアリアルSTAR用構造体：LAN
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_LN_NetworkList : IDisposable
{
    public string stDesc;
    public string stId;
    public string stName;
    public string stMacAddr;
    public string stIpAddr;
    public string stSubnet;
    public string stDns;
    public string stDhcp;
    public string stGateway;
    public string stWins;
    public bool isIpCon;
    public bool isAutoIp;
    public double dbSpeed;

    /// <summary>
    /// stWins is not assigned here but starts null as a field default, like the other strings.
    /// </summary>
    public CFWRP_LN_NetworkList()
    {
        stDesc = null;
        stId = null;
        stName = null;
        stMacAddr = null;
        stIpAddr = null;
        stSubnet = null;
        stDns = null;
        stDhcp = null;
        stGateway = null;
        isIpCon = false;
        isAutoIp = false;
        dbSpeed = 0;
    }
    /// <summary>
    /// Nulls six of the ten strings; stDesc, stId, stMacAddr and stWins keep their values, as do
    /// the two flags and dbSpeed.
    /// </summary>
    public void Free()
    {
        stName = null;
        stIpAddr = null;
        stSubnet = null;
        stDns = null;
        stDhcp = null;
        stGateway = null;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
