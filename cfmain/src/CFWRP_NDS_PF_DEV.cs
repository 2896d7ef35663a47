/*
 * Holds the data for one network device as a flat, sequentially laid-out record with ANSI strings,
 * so that one instance can be marshalled to or from native code as a single block. The fields fall
 * into groups: device identity; Wi-Fi settings with two 16-bit date-time blocks; IPv4 and IPv6
 * settings with twelve WINS slots; the M3G/EVDO address set; and NIC security values. Each string
 * field sits next to an int giving its size, and InitPF_DEV reads those sizes to make each string
 * at least that long plus one character of NULs. The constructor zeroes every size and nulls every
 * string, so a caller sets the sizes it needs and then calls InitPF_DEV before the strings are
 * used as buffers.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout marshals the fields in declaration order, so the order, count and type of
/// every field below make up the native layout. Inserting, removing or reordering a field shifts
/// the offset of every field after it. CharSet.Ansi makes each String field marshal as a pointer to
/// a NUL-terminated single-byte string.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public class CFWRP_NDS_PF_DEV
{
    /// <summary>
    /// Plain ints that the constructor sets to 0; InitPF_DEV neither reads nor changes them.
    /// </summary>
    public int dwIndex;
    public int dwDeviceMax;

    public int dwType; //NDS_DT_LAN, NDS_DT_WLAN, NDS_DT_M3G, NDS_DT_EVDO
    /// <summary>
    /// This and the other fields with an f prefix are ints rather than bools, so each keeps a fixed
    /// four-byte slot in the layout; InitPF_DEV leaves all of them alone.
    /// </summary>
    public int fEnable;//enable

    public int fWiFi; // Ndis51 for WiFi
    public int fAgere;//LAN

    public int fASSWired;//WLAN

    /// <summary>
    /// Each st string is paired with the dw int that follows it, and InitPF_DEV uses that int as
    /// the string's size. For example, with dwDesc = 63 and stDesc null, InitPF_DEV sets stDesc to
    /// 64 NUL characters. If stDesc already has 64 or more characters, it is kept with its
    /// contents.
    /// </summary>
    public String stDesc;
    public int dwDesc;
    public String stDevID;
    public int dwDevID;
    public String stHWID;
    public int dwHWID;
    public String stDriverKey;
    public int dwDriverKey;
    public String stInstanceID;//DrvKey, i.e, NdisGuid
    public int dwInstanceID;


    /// <summary>
    /// Numeric Wi-Fi values with no string partner. InitPF_DEV does not touch them and sizes only
    /// the four Wi-Fi strings below.
    /// </summary>
    public int WIFI_dwNdis51;
    public String WIFI_stSSID;
    public int WIFI_dwSSID;
    public String WIFI_stWlanProfileName;
    public int WIFI_dwWlanProfileName;
    public String WIFI_stBSSID;
    public int WIFI_dwBSSID;
    /// <summary>
    /// WIFI_dwEncKey sizes only WIFI_stEncKey; the level, type and index fields after it are plain
    /// values with no buffer behind them.
    /// </summary>
    public String WIFI_stEncKey;
    public int WIFI_dwEncKey;
    public int WIFI_dwEncLevel;
    public int WIFI_dwEncKeyType;//(AGERE_ENCRYPTION_NONE, AGERE_ENCRYPTION_WEP), (eap_type_none,eap_type_gen_token_card,eap_type_md5_challenge)
    public int WIFI_dwEncKeyIndex;
    public int WIFI_dwInfraMode;//NDIS network infrastructure type: NDIS_NETWORK_INFRASTRUCTURE
    public int WIFI_dwAuthenMode;//NDIS_AUTHENTICATION_MODE,DOT11_AUTH_ALGORITHM,KNOWN_AUTH_ALGOS,(eap_type_md5_challenge)
    public int WIFI_dw1xAuthenMode;
    public int WIFI_dwChannel;
    public int WIFI_dwStrength;
    public int WIFI_dwCount;//strength counter
    public int WIFI_dwWzcEnabled;//WZC enabled
    public int WIFI_dwHideSSID;
    public int WIFI_dwStealthMode;


    /// <summary>
    /// Eight Int16 fields in the order year, month, day of week, day, hour, minute, second,
    /// milliseconds: the same order and widths as a Win32 SYSTEMTIME. They are laid inline as 16
    /// bytes rather than as a nested struct. Being signed 16-bit values, they cannot hold anything
    /// above 32767.
    /// </summary>
    public Int16 WIFI_FT_wYear;
    public Int16 WIFI_FT_wMonth;//[0-12]
    public Int16 WIFI_FT_wDayOfWeek;//[0-6]
    public Int16 WIFI_FT_wDay;//[0-31]
    public Int16 WIFI_FT_wHour;
    public Int16 WIFI_FT_wMinute;
    public Int16 WIFI_FT_wSecond;
    public Int16 WIFI_FT_wMilliseconds;

    /// <summary>
    /// A second block with the identical eight-field layout; the constructor zeroes both blocks,
    /// and InitPF_DEV changes neither.
    /// </summary>
    public Int16 WIFI_LT_wYear;
    public Int16 WIFI_LT_wMonth;
    public Int16 WIFI_LT_wDayOfWeek;
    public Int16 WIFI_LT_wDay;
    public Int16 WIFI_LT_wHour;
    public Int16 WIFI_LT_wMinute;
    public Int16 WIFI_LT_wSecond;
    public Int16 WIFI_LT_wMilliseconds;


    /// <summary>
    /// IPv4 adapter data is kept as text strings with size partners rather than as numeric
    /// addresses. For example, IPINFO_dwIPaddr = 15 makes InitPF_DEV give IPINFO_stIPaddr 16
    /// characters.
    /// </summary>
    public String IPINFO_stDescription;
    public int IPINFO_dwDescription;
    public String IPINFO_stAdapterName;
    public int IPINFO_dwAdapterName;

    public String IPINFO_stNetworkName;
    public int IPINFO_dwNetworkName;

    public String IPINFO_stDeviceID;
    public int IPINFO_dwDeviceID;

    public String IPINFO_stMac;
    public int IPINFO_dwMac;

    /// <summary>
    /// DHCP flags such as this one, IPINFO_fDnsDHCP and IPINFO_fWinsDHCP have no string partner.
    /// The constructor zeroes them, and InitPF_DEV does not touch them.
    /// </summary>
    public int IPINFO_fIpDHCP;

    public String IPINFO_stIPaddr;
    public int IPINFO_dwIPaddr;
    public String IPINFO_stSubnet;
    public int IPINFO_dwSubnet;
    public String IPINFO_stGateway;
    public int IPINFO_dwGateway;

    /// <summary>
    /// The gateway metric is stored as a string with its own size rather than as a number, so it
    /// goes through the same buffer sizing as the addresses.
    /// </summary>
    public String IPINFO_stGWMetric;
    public int IPINFO_dwGWMetric;

    public String IPINFO_stDhcpServer;
    public int IPINFO_dwDhcpServer;

    public int IPINFO_fDnsDHCP;
    public String IPINFO_stDNS1;
    public int IPINFO_dwDNS1;
    public String IPINFO_stDNS2;
    public int IPINFO_dwDNS2;

    public int IPINFO_fWinsDHCP;
    /// <summary>
    /// The twelve WINS slots, numbered 0 to 11, are separate field pairs rather than an array, so
    /// each slot is its own pointer and size in the layout. Adding or removing a slot moves every
    /// field after it and needs a matching branch in InitPF_DEV.
    /// </summary>
    public String IPINFO_stWINS0;
    public int IPINFO_dwWINS0;
    public String IPINFO_stWINS1;
    public int IPINFO_dwWINS1;
    public String IPINFO_stWINS2;
    public int IPINFO_dwWINS2;
    public String IPINFO_stWINS3;
    public int IPINFO_dwWINS3;
    public String IPINFO_stWINS4;
    public int IPINFO_dwWINS4;
    public String IPINFO_stWINS5;
    public int IPINFO_dwWINS5;
    public String IPINFO_stWINS6;
    public int IPINFO_dwWINS6;
    public String IPINFO_stWINS7;
    public int IPINFO_dwWINS7;
    public String IPINFO_stWINS8;
    public int IPINFO_dwWINS8;
    public String IPINFO_stWINS9;
    public int IPINFO_dwWINS9;
    public String IPINFO_stWINS10;
    public int IPINFO_dwWINS10;
    public String IPINFO_stWINS11;
    public int IPINFO_dwWINS11;

    //IPv6 - for adapter only
    public int IPINFO_fIpv6DHCP;

    /// <summary>
    /// The IPv6 strings mirror the IPv4 set above, again with a size field after each string, and
    /// InitPF_DEV sizes them by the same rule.
    /// </summary>
    public String IPINFO_stIpv6addr;
    public int IPINFO_dwIpv6addr;
    public String IPINFO_stIpv6Subnet;
    public int IPINFO_dwIpv6Subnet;
    public String IPINFO_stIpv6Gateway;
    public int IPINFO_dwIpv6Gateway;

    public String IPINFO_stIpv6GWMetric;
    public int IPINFO_dwIpv6GWMetric;

    public String IPINFO_stIpv6DhcpServer;
    public int IPINFO_dwIpv6DhcpServer;

    public int IPINFO_fIpv6DnsDHCP;
    public String IPINFO_stIpv6DNS1;
    public int IPINFO_dwIpv6DNS1;
    public String IPINFO_stIpv6DNS2;
    public int IPINFO_dwIpv6DNS2;

    //DNS suffix
    public int IPINFO_flag;

    /// <summary>
    /// Four registration flags, two for IPv4 and two for IPv6, with no strings attached; they sit
    /// between IPINFO_flag and the two suffix pairs in the layout.
    /// </summary>
    public int IPINFO_fRegistrationEnabled;
    public int IPINFO_fRegisterAdapterName;

    public int IPINFO_fIpv6DnsRegistrationEnabled;
    public int IPINFO_fIpv6DnsRegisterAdapterName;

    /// <summary>
    /// DNS suffix strings for IPv4 and IPv6, each with its own size field.
    /// </summary>
    public String IPINFO_stDnsSuffix;
    public int IPINFO_dwDnsSuffix;

    public String IPINFO_stIpv6DnsSuffix;
    public int IPINFO_dwIpv6DnsSuffix;

    //M3G/EVDO
    public String IPINFO_staDNS;
    /// <summary>
    /// The sta/dwa pairs repeat address fields under a separate set of names for M3G/EVDO. They are
    /// independent of the IPINFO_st fields on the same subject and are sized separately.
    /// </summary>
    public int IPINFO_dwaDNS;
    public String IPINFO_staIPaddr;
    public int IPINFO_dwaIPaddr;
    public String IPINFO_staSubnet;
    public int IPINFO_dwaSubnet;
    public String IPINFO_staGateway;
    public int IPINFO_dwaGateway;

    public String IPINFO_staGWMetric;
    public int IPINFO_dwaGWMetric;

    public String IPINFO_staIpv6DNS;
    public int IPINFO_dwaIpv6DNS;
    public String IPINFO_staIpv6addr;
    public int IPINFO_dwaIpv6addr;
    public String IPINFO_staIpv6Subnet;
    public int IPINFO_dwaIpv6Subnet;
    public String IPINFO_staIpv6Gateway;
    public int IPINFO_dwaIpv6Gateway;

    public String IPINFO_staIpv6GWMetric;
    public int IPINFO_dwaIpv6GWMetric;

    //NIC security
    public int NICSEC_dwICF;
    /// <summary>
    /// These security values are plain ints with no strings, and InitPF_DEV does not touch them.
    /// </summary>
    public int NICSEC_dwICS;
    public int NICSEC_dwICStype;

    /// <summary>
    /// Sets every field to the same 0 or null the runtime would already give it, so a new instance
    /// has all sizes at 0 and all strings null. Passing such an instance on before InitPF_DEV gives
    /// null string pointers. Calling InitPF_DEV with all sizes still 0 instead gives each string
    /// one NUL character.
    /// </summary>
    public CFWRP_NDS_PF_DEV()
    {
        dwIndex = 0;
        dwDeviceMax = 0;

        dwType = 0;
        fEnable = 0;

        fWiFi = 0;
        fAgere = 0;

        fASSWired = 0;

        stDesc = null;
        dwDesc = 0;
        stDevID = null;
        dwDevID = 0;
        stHWID = null;
        dwHWID = 0;
        stDriverKey = null;
        dwDriverKey = 0;
        stInstanceID = null;
        dwInstanceID = 0;

        WIFI_dwNdis51 = 0;

        WIFI_stSSID = null;
        WIFI_dwSSID = 0;
        WIFI_stWlanProfileName = null;
        WIFI_dwWlanProfileName = 0;
        WIFI_stBSSID = null;
        WIFI_dwBSSID = 0;

        WIFI_stEncKey = null;
        WIFI_dwEncKey = 0;
        WIFI_dwEncLevel = 0;
        WIFI_dwEncKeyType = 0;
        WIFI_dwEncKeyIndex = 0;
        WIFI_dwInfraMode = 0;

        WIFI_dwAuthenMode = 0;
        WIFI_dw1xAuthenMode = 0;

        WIFI_dwChannel = 0;
        WIFI_dwStrength = 0;
        WIFI_dwCount = 0;

        WIFI_dwWzcEnabled = 0;

        WIFI_dwHideSSID = 0;
        WIFI_dwStealthMode = 0;

        WIFI_FT_wYear = 0;
        WIFI_FT_wMonth = 0;//[0-12]
        WIFI_FT_wDayOfWeek = 0;//[0-6]
        WIFI_FT_wDay = 0;//[0-31]
        WIFI_FT_wHour = 0;
        WIFI_FT_wMinute = 0;
        WIFI_FT_wSecond = 0;
        WIFI_FT_wMilliseconds = 0;

        WIFI_LT_wYear = 0;
        WIFI_LT_wMonth = 0;
        WIFI_LT_wDayOfWeek = 0;
        WIFI_LT_wDay = 0;
        WIFI_LT_wHour = 0;
        WIFI_LT_wMinute = 0;
        WIFI_LT_wSecond = 0;
        WIFI_LT_wMilliseconds = 0;

        IPINFO_stDescription = null;
        IPINFO_dwDescription = 0;
        IPINFO_stAdapterName = null;
        IPINFO_dwAdapterName = 0;

        IPINFO_stNetworkName = null;
        IPINFO_dwNetworkName = 0;

        IPINFO_stDeviceID = null;
        IPINFO_dwDeviceID = 0;

        IPINFO_stMac = null;
        IPINFO_dwMac = 0;

        IPINFO_fIpDHCP = 0;

        IPINFO_stIPaddr = null;
        IPINFO_dwIPaddr = 0;
        IPINFO_stSubnet = null;
        IPINFO_dwSubnet = 0;
        IPINFO_stGateway = null;
        IPINFO_dwGateway = 0;

        IPINFO_stGWMetric = null;
        IPINFO_dwGWMetric = 0;

        IPINFO_stDhcpServer = null;
        IPINFO_dwDhcpServer = 0;

        IPINFO_fDnsDHCP = 0;
        IPINFO_stDNS1 = null;
        IPINFO_dwDNS1 = 0;
        IPINFO_stDNS2 = null;
        IPINFO_dwDNS2 = 0;

        IPINFO_fWinsDHCP = 0;
        IPINFO_stWINS0 = null;
        IPINFO_dwWINS0 = 0;
        IPINFO_stWINS1 = null;
        IPINFO_dwWINS1 = 0;
        IPINFO_stWINS2 = null;
        IPINFO_dwWINS2 = 0;
        IPINFO_stWINS3 = null;
        IPINFO_dwWINS3 = 0;
        IPINFO_stWINS4 = null;
        IPINFO_dwWINS4 = 0;
        IPINFO_stWINS5 = null;
        IPINFO_dwWINS5 = 0;
        IPINFO_stWINS6 = null;
        IPINFO_dwWINS6 = 0;
        IPINFO_stWINS7 = null;
        IPINFO_dwWINS7 = 0;
        IPINFO_stWINS8 = null;
        IPINFO_dwWINS8 = 0;
        IPINFO_stWINS9 = null;
        IPINFO_dwWINS9 = 0;
        IPINFO_stWINS10 = null;
        IPINFO_dwWINS10 = 0;
        IPINFO_stWINS11 = null;
        IPINFO_dwWINS11 = 0;

        //IPv6 - for adapter only
        IPINFO_fIpv6DHCP = 0;

        IPINFO_stIpv6addr = null;
        IPINFO_dwIpv6addr = 0;
        IPINFO_stIpv6Subnet = null;
        IPINFO_dwIpv6Subnet = 0;
        IPINFO_stIpv6Gateway = null;
        IPINFO_dwIpv6Gateway = 0;

        IPINFO_stIpv6GWMetric = null;
        IPINFO_dwIpv6GWMetric = 0;

        IPINFO_stIpv6DhcpServer = null;
        IPINFO_dwIpv6DhcpServer = 0;

        IPINFO_fIpv6DnsDHCP = 0;
        IPINFO_stIpv6DNS1 = null;
        IPINFO_dwIpv6DNS1 = 0;
        IPINFO_stIpv6DNS2 = null;
        IPINFO_dwIpv6DNS2 = 0;

        IPINFO_flag = 0;

        IPINFO_fRegistrationEnabled = 0;
        IPINFO_fRegisterAdapterName = 0;

        IPINFO_fIpv6DnsRegistrationEnabled = 0;
        IPINFO_fIpv6DnsRegisterAdapterName = 0;

        IPINFO_stDnsSuffix = null;
        IPINFO_dwDnsSuffix = 0;

        IPINFO_stIpv6DnsSuffix = null;
        IPINFO_dwIpv6DnsSuffix = 0;

        //M3G/EVDO
        IPINFO_staDNS = null;
        IPINFO_dwaDNS = 0;
        IPINFO_staIPaddr = null;
        IPINFO_dwaIPaddr = 0;
        IPINFO_staSubnet = null;
        IPINFO_dwaSubnet = 0;
        IPINFO_staGateway = null;
        IPINFO_dwaGateway = 0;

        IPINFO_staGWMetric = null;
        IPINFO_dwaGWMetric = 0;

        IPINFO_staIpv6DNS = null;
        IPINFO_dwaIpv6DNS = 0;
        IPINFO_staIpv6addr = null;
        IPINFO_dwaIpv6addr = 0;
        IPINFO_staIpv6Subnet = null;
        IPINFO_dwaIpv6Subnet = 0;
        IPINFO_staIpv6Gateway = null;
        IPINFO_dwaIpv6Gateway = 0;

        IPINFO_staIpv6GWMetric = null;
        IPINFO_dwaIpv6GWMetric = 0;

        //NIC security
        NICSEC_dwICF = 0;
        NICSEC_dwICS = 0;
        NICSEC_dwICStype = 0;
    }

    /// <summary>
    /// Makes every String field in the class at least as long as its paired size plus one, filling
    /// each new string with NUL characters; the extra character leaves room for a terminator. It
    /// only grows strings: one already at or above its size is kept with its contents. So a second
    /// call with unchanged sizes allocates nothing, because the first call made each string size +
    /// 1 long. Numeric, flag and time fields are left as they are.
    /// </summary>
    public void InitPF_DEV(int type)//NDS_DEV_TYPE
    {
        // A null string and a too-short string both lead to a fresh string, so a caller that
        // raises dwDesc after an earlier call gets a new NUL-filled buffer and loses the old text.
        // With dwDesc = 10 and stDesc of length 5, stDesc becomes 11 NULs. When stDesc is null, a
        // dwDesc below -1 gives a negative count, and new String throws
        // ArgumentOutOfRangeException. The same happens with dwDesc = int.MaxValue, where adding
        // one wraps to a negative count in unchecked arithmetic.
        if (stDesc == null || stDesc.Length < dwDesc)
        {
            stDesc = new String('\0', dwDesc + 1);
        }
        if (stDevID == null || stDevID.Length < dwDevID)
        {
            stDevID = new String('\0', dwDevID + 1);
        }
        if (stHWID == null || stHWID.Length < dwHWID)
        {
            stHWID = new String('\0', dwHWID + 1);
        }
        if (stDriverKey == null || stDriverKey.Length < dwDriverKey)
        {
            stDriverKey = new String('\0', dwDriverKey + 1);
        }
        if (stInstanceID == null || stInstanceID.Length < dwInstanceID)
        {
            stInstanceID = new String('\0', dwInstanceID + 1);
        }

        // The four Wi-Fi strings follow; the numeric Wi-Fi fields declared between them have no
        // buffer and are skipped.
        if (WIFI_stSSID == null || WIFI_stSSID.Length < WIFI_dwSSID)
        {
            WIFI_stSSID = new String('\0', WIFI_dwSSID + 1);
        }
        if (WIFI_stWlanProfileName == null || WIFI_stWlanProfileName.Length < WIFI_dwWlanProfileName)
        {
            WIFI_stWlanProfileName = new String('\0', WIFI_dwWlanProfileName + 1);
        }
        if (WIFI_stBSSID == null || WIFI_stBSSID.Length < WIFI_dwBSSID)
        {
            WIFI_stBSSID = new String('\0', WIFI_dwBSSID + 1);
        }
        if (WIFI_stEncKey == null || WIFI_stEncKey.Length < WIFI_dwEncKey)
        {
            WIFI_stEncKey = new String('\0', WIFI_dwEncKey + 1);
        }

        // The IPv4 strings are checked in declaration order. The order has no effect on the
        // result, since each check touches only its own pair.
        if (IPINFO_stDescription == null || IPINFO_stDescription.Length < IPINFO_dwDescription)
        {
            IPINFO_stDescription = new String('\0', IPINFO_dwDescription + 1);
        }
        if (IPINFO_stAdapterName == null || IPINFO_stAdapterName.Length < IPINFO_dwAdapterName)
        {
            IPINFO_stAdapterName = new String('\0', IPINFO_dwAdapterName + 1);
        }
        if (IPINFO_stNetworkName == null || IPINFO_stNetworkName.Length < IPINFO_dwNetworkName)
        {
            IPINFO_stNetworkName = new String('\0', IPINFO_dwNetworkName + 1);
        }
        if (IPINFO_stDeviceID == null || IPINFO_stDeviceID.Length < IPINFO_dwDeviceID)
        {
            IPINFO_stDeviceID = new String('\0', IPINFO_dwDeviceID + 1);
        }
        if (IPINFO_stMac == null || IPINFO_stMac.Length < IPINFO_dwMac)
        {
            IPINFO_stMac = new String('\0', IPINFO_dwMac + 1);
        }
        if (IPINFO_stIPaddr == null || IPINFO_stIPaddr.Length < IPINFO_dwIPaddr)
        {
            IPINFO_stIPaddr = new String('\0', IPINFO_dwIPaddr + 1);
        }
        if (IPINFO_stSubnet == null || IPINFO_stSubnet.Length < IPINFO_dwSubnet)
        {
            IPINFO_stSubnet = new String('\0', IPINFO_dwSubnet + 1);
        }
        if (IPINFO_stGateway == null || IPINFO_stGateway.Length < IPINFO_dwGateway)
        {
            IPINFO_stGateway = new String('\0', IPINFO_dwGateway + 1);
        }
        if (IPINFO_stGWMetric == null || IPINFO_stGWMetric.Length < IPINFO_dwGWMetric)
        {
            IPINFO_stGWMetric = new String('\0', IPINFO_dwGWMetric + 1);
        }
        if (IPINFO_stDhcpServer == null || IPINFO_stDhcpServer.Length < IPINFO_dwDhcpServer)
        {
            IPINFO_stDhcpServer = new String('\0', IPINFO_dwDhcpServer + 1);
        }
        if (IPINFO_stDNS1 == null || IPINFO_stDNS1.Length < IPINFO_dwDNS1)
        {
            IPINFO_stDNS1 = new String('\0', IPINFO_dwDNS1 + 1);
        }
        if (IPINFO_stDNS2 == null || IPINFO_stDNS2.Length < IPINFO_dwDNS2)
        {
            IPINFO_stDNS2 = new String('\0', IPINFO_dwDNS2 + 1);
        }
        // One check per WINS slot, 0 to 11, each using only that slot's own size.
        if (IPINFO_stWINS0 == null || IPINFO_stWINS0.Length < IPINFO_dwWINS0)
        {
            IPINFO_stWINS0 = new String('\0', IPINFO_dwWINS0 + 1);
        }
        if (IPINFO_stWINS1 == null || IPINFO_stWINS1.Length < IPINFO_dwWINS1)
        {
            IPINFO_stWINS1 = new String('\0', IPINFO_dwWINS1 + 1);
        }
        if (IPINFO_stWINS2 == null || IPINFO_stWINS2.Length < IPINFO_dwWINS2)
        {
            IPINFO_stWINS2 = new String('\0', IPINFO_dwWINS2 + 1);
        }
        if (IPINFO_stWINS3 == null || IPINFO_stWINS3.Length < IPINFO_dwWINS3)
        {
            IPINFO_stWINS3 = new String('\0', IPINFO_dwWINS3 + 1);
        }
        if (IPINFO_stWINS4 == null || IPINFO_stWINS4.Length < IPINFO_dwWINS4)
        {
            IPINFO_stWINS4 = new String('\0', IPINFO_dwWINS4 + 1);
        }
        if (IPINFO_stWINS5 == null || IPINFO_stWINS5.Length < IPINFO_dwWINS5)
        {
            IPINFO_stWINS5 = new String('\0', IPINFO_dwWINS5 + 1);
        }
        if (IPINFO_stWINS6 == null || IPINFO_stWINS6.Length < IPINFO_dwWINS6)
        {
            IPINFO_stWINS6 = new String('\0', IPINFO_dwWINS6 + 1);
        }
        if (IPINFO_stWINS7 == null || IPINFO_stWINS7.Length < IPINFO_dwWINS7)
        {
            IPINFO_stWINS7 = new String('\0', IPINFO_dwWINS7 + 1);
        }
        if (IPINFO_stWINS8 == null || IPINFO_stWINS8.Length < IPINFO_dwWINS8)
        {
            IPINFO_stWINS8 = new String('\0', IPINFO_dwWINS8 + 1);
        }
        if (IPINFO_stWINS9 == null || IPINFO_stWINS9.Length < IPINFO_dwWINS9)
        {
            IPINFO_stWINS9 = new String('\0', IPINFO_dwWINS9 + 1);
        }
        if (IPINFO_stWINS10 == null || IPINFO_stWINS10.Length < IPINFO_dwWINS10)
        {
            IPINFO_stWINS10 = new String('\0', IPINFO_dwWINS10 + 1);
        }
        if (IPINFO_stWINS11 == null || IPINFO_stWINS11.Length < IPINFO_dwWINS11)
        {
            IPINFO_stWINS11 = new String('\0', IPINFO_dwWINS11 + 1);
        }

        // The IPv6 strings follow; the IPv6 DHCP flags are skipped because they are ints.
        if (IPINFO_stIpv6addr == null || IPINFO_stIpv6addr.Length < IPINFO_dwIpv6addr)
        {
            IPINFO_stIpv6addr = new String('\0', IPINFO_dwIpv6addr + 1);
        }
        if (IPINFO_stIpv6Subnet == null || IPINFO_stIpv6Subnet.Length < IPINFO_dwIpv6Subnet)
        {
            IPINFO_stIpv6Subnet = new String('\0', IPINFO_dwIpv6Subnet + 1);
        }
        if (IPINFO_stIpv6Gateway == null || IPINFO_stIpv6Gateway.Length < IPINFO_dwIpv6Gateway)
        {
            IPINFO_stIpv6Gateway = new String('\0', IPINFO_dwIpv6Gateway + 1);
        }
        if (IPINFO_stIpv6GWMetric == null || IPINFO_stIpv6GWMetric.Length < IPINFO_dwIpv6GWMetric)
        {
            IPINFO_stIpv6GWMetric = new String('\0', IPINFO_dwIpv6GWMetric + 1);
        }
        if (IPINFO_stIpv6DhcpServer == null || IPINFO_stIpv6DhcpServer.Length < IPINFO_dwIpv6DhcpServer)
        {
            IPINFO_stIpv6DhcpServer = new String('\0', IPINFO_dwIpv6DhcpServer + 1);
        }
        if (IPINFO_stIpv6DNS1 == null || IPINFO_stIpv6DNS1.Length < IPINFO_dwIpv6DNS1)
        {
            IPINFO_stIpv6DNS1 = new String('\0', IPINFO_dwIpv6DNS1 + 1);
        }
        if (IPINFO_stIpv6DNS2 == null || IPINFO_stIpv6DNS2.Length < IPINFO_dwIpv6DNS2)
        {
            IPINFO_stIpv6DNS2 = new String('\0', IPINFO_dwIpv6DNS2 + 1);
        }

        // The two DNS suffix strings are sized the same way.
        if (IPINFO_stDnsSuffix == null || IPINFO_stDnsSuffix.Length < IPINFO_dwDnsSuffix)
        {
            IPINFO_stDnsSuffix = new String('\0', IPINFO_dwDnsSuffix + 1);
        }
        if (IPINFO_stIpv6DnsSuffix == null || IPINFO_stIpv6DnsSuffix.Length < IPINFO_dwIpv6DnsSuffix)
        {
            IPINFO_stIpv6DnsSuffix = new String('\0', IPINFO_dwIpv6DnsSuffix + 1);
        }

        //M3G/EVDO
        if (IPINFO_staDNS == null || IPINFO_staDNS.Length < IPINFO_dwaDNS)
        {
            IPINFO_staDNS = new String('\0', IPINFO_dwaDNS + 1);
        }
        // The M3G/EVDO set is sized from its own dwa fields, so setting IPINFO_dwIPaddr has no
        // effect on IPINFO_staIPaddr, or the reverse.
        if (IPINFO_staIPaddr == null || IPINFO_staIPaddr.Length < IPINFO_dwaIPaddr)
        {
            IPINFO_staIPaddr = new String('\0', IPINFO_dwaIPaddr + 1);
        }
        if (IPINFO_staSubnet == null || IPINFO_staSubnet.Length < IPINFO_dwaSubnet)
        {
            IPINFO_staSubnet = new String('\0', IPINFO_dwaSubnet + 1);
        }
        if (IPINFO_staGateway == null || IPINFO_staGateway.Length < IPINFO_dwaGateway)
        {
            IPINFO_staGateway = new String('\0', IPINFO_dwaGateway + 1);
        }
        if (IPINFO_staGWMetric == null || IPINFO_staGWMetric.Length < IPINFO_dwaGWMetric)
        {
            IPINFO_staGWMetric = new String('\0', IPINFO_dwaGWMetric + 1);
        }
        if (IPINFO_staIpv6DNS == null || IPINFO_staIpv6DNS.Length < IPINFO_dwaIpv6DNS)
        {
            IPINFO_staIpv6DNS = new String('\0', IPINFO_dwaIpv6DNS + 1);
        }
        if (IPINFO_staIpv6addr == null || IPINFO_staIpv6addr.Length < IPINFO_dwaIpv6addr)
        {
            IPINFO_staIpv6addr = new String('\0', IPINFO_dwaIpv6addr + 1);
        }
        if (IPINFO_staIpv6Subnet == null || IPINFO_staIpv6Subnet.Length < IPINFO_dwaIpv6Subnet)
        {
            IPINFO_staIpv6Subnet = new String('\0', IPINFO_dwaIpv6Subnet + 1);
        }
        if (IPINFO_staIpv6Gateway == null || IPINFO_staIpv6Gateway.Length < IPINFO_dwaIpv6Gateway)
        {
            IPINFO_staIpv6Gateway = new String('\0', IPINFO_dwaIpv6Gateway + 1);
        }
        // The last pair in the class. Every String field declared above has a matching check in
        // this method, so a new string pair added to the class needs its own check here too.
        if (IPINFO_staIpv6GWMetric == null || IPINFO_staIpv6GWMetric.Length < IPINFO_dwaIpv6GWMetric)
        {
            IPINFO_staIpv6GWMetric = new String('\0', IPINFO_dwaIpv6GWMetric + 1);
        }
    }
}
