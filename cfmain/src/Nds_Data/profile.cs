using System;
using System.Runtime.InteropServices;

namespace Nds_Data
{
    public class Profile_nds
    {
        /// <summary>
        /// Shared static profile data, null until some other code assigns it. Readers must check
        /// for null before use.
        /// </summary>
        public static CFWRP_NDS_PF_NAME Nds_Pf_Name = null;
        public static CFWRP_NDS_PF_SELECTED Nds_Pf_Selected = null;
        public static CFWRP_NDS_PF_DEV Nds_Pf_Dev = null;
        public static CFWRP_NDS_PF Nds_Pf = null;
    }
}

namespace Profile_Setting
{
    class ProfileInfo
    {

    }
}

/// <summary>
/// The field order and types form the sequential layout. Reordering, adding or removing fields
/// changes what the native side sees.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_NDS_PF
{
    public string stPFname;             // pF name
    /// <summary>
    /// Each string field is paired with an int length field. InitPF relies on these pairs to size
    /// its buffers.
    /// </summary>
    public int dwPFname = 0;            // PF name length

    public string stComment;            // comments;
    public int dwComment = 0;           // comments length

    public string stCaptureDate;        // Date and Time      when a PF was created
    public int dwCaptureDate = 0;       // Date and Time length

    public string stRunApp;             // Option automatically run
    public int dwRunApp = 0;            // Path to Program automatically run on switching to this PF length

    public string stIconPath;           // Path of icon that was selected for the PF
    public int dwIconPath = 0;          // Path of icon that was selected for the PF length

    public string stSwitchSound;        // Path of sound to play on switching to this PF
    public int dwSwitchSound = 0;       // Path of sound to play on switching to this PF length

    public string stBalloonSound;       // Path of sound to play on balloon
    public int dwBalloonSound = 0;      // Path of sound to play on balloon length

    public string stBalloonSkin;        // Path of Skin to use for balloon
    public int dwBalloonSkin = 0;       // Path of Skin to use for balloon length

    public string stHotspotText;        // Hotspot text
    public int dwHotspotText = 0;       // Hotspot text length

    public string stTempText;           // Template displayed when notifying about open Wi-Fi APs.
    public int dwTempText = 0;          // Template displayed when notifying about open Wi-Fi APs. length

    public string stFireImage;          // Fire Image Path
    public int dwFireImage = 0;         // Fire Image Path length

    public string stTagImage;           // Image for tag
    public int dwTagImage = 0;          // Image for tag length

    public string stPassword;           // Password for password protected profile
    public int dwPassword = 0;          // Password for password protected profile length

    public int dwProtect = 0;           // Profile protected state

    public int dwFilter = 0;            // Notification Area Filter flags

    public int dwIconID = 0;            // Selected Iconid
    public int dwDeviceNumber = 0;      // Connection Number
    public int dwConfigFree = 0;        // Visible flag of connection
    public int dwProfileVersion = 0;    // Profile Version
    public int dwProfileType = 0;       // Profile Type

    public int dwAutoswitchFlag = 0;    // Autoswitching setting flag
    public int dwBalloonAlpha = 0;      // Balloon opacity
    public int dwFileShare = 0;         // File share mode
    public int dwBtSecLevel = 0;        // bluetooth security

    /// <summary>
    /// DEV_dwDeviceSize is not reset by InitPF.
    /// </summary>
    public int DEV_dwDeviceSize;        // connection size

    public int ISINFO_fSetData = 0;                 //set setting status of IE 0:NOT set, 1: PF set it

    public string ISINFO_stAutoConfigURL;           // autoconfig script location
    public int ISINFO_dwAutoConfigURL = 0;
    public string ISINFO_stProxyServer;             // address of proxy server
    public int ISINFO_dwProxyServer = 0;
    public string ISINFO_stProxyHttp;               // Http Proxy Address
    public int ISINFO_dwProxyHttp = 0;
    public string ISINFO_stProxySecure;             // Security Proxy Address
    public int ISINFO_dwProxySecure = 0;
    public string ISINFO_stProxyFtp;                // Ftp Proxy Address
    public int ISINFO_dwProxyFtp = 0;
    public string ISINFO_stProxyGopher;             // Gopher Proxy Address
    public int ISINFO_dwProxyGopher = 0;
    public string ISINFO_stProxySocks;              // Socks Proxy Address
    public int ISINFO_dwProxySocks = 0;
    public string ISINFO_stProxyWais;               // WAIS Proxy Address
    public int ISINFO_dwProxyWais = 0;
    public string ISINFO_stProxyExcept;             // exceptions to proxy server
    public int ISINFO_dwProxyExcept = 0;
    public string ISINFO_stHomePage;                // default home page
    public int ISINFO_dwHomePage = 0;
    public string ISINFO_stSecondaryHomePage;
    public int ISINFO_dwSecondaryHomePage = 0;
    public int ISINFO_dwEnableProxy = 0;            // proxy server on/off
    public int ISINFO_dwUseAutoConfig = 0;          // dhcp and dns for proxy config on/off
    public int ISINFO_dwEnableAutoDial = 0;         // autodial on/off
    public int ISINFO_dwNoNetAutodial = 0;          // autodial for network connections
    public int ISINFO_dwGlobalUserOffline = 0;      // global offline mode for all connections
    public int ISINFO_dwWPAD = 0; 

    public int DUINFO_bIsUserOnly = 0;              // You can log on if a user is logged *
    public int DUINFO_bLaunchON = 0;                // if use dialup, Launch the connection

    public string DUINFO_stUserName;                // username to use for autodial connection
    public int DUINFO_dwUserName = 0;
    public string DUINFO_stDefaultEntry;            // autodial connection name
    public int DUINFO_dwDefaultEntry = 0;
    public string DUINFO_stRunApp;                  // if use dialup, Run app
    public int DUINFO_dwRunApp = 0;
    public string DUINFO_stModem;                   // Modem
    public int DUINFO_dwModem = 0;
    public int DUINFO_dwRetryTime = 0;
    public int DUINFO_dwSwitchOption = 0;

    public string PRINFO_stUserName;                // username to use for autoprint
    public int PRINFO_dwUserName = 0;
    public string PRINFO_stDefaultPrinter;          // default printer
    public int PRINFO_dwDefaultPrinter = 0;

    public int SSORDER_dwUseDomainNameDevolution = 0;  // Use Domain Name Devolution
    public string SSORDER_staSearchOrder;           // Search Order
    public int SSORDER_dwaSearchOrderLength = 0;

    public int SUINFO_bUseUacElevation = 0;         // Use UAC Elevation
    public int SUINFO_bSharePermit = 0;             // Share user/group Use
    public string SUINFO_staShareUserGroup;         // Share user/group Name
    public int SUINFO_dwaShareUserGroupLength = 0;

    public int SECURITY_dwFirewall = 0;             // Firewall
    public int SECURITY_dwFileShare = 0;            // File and Printer Sharing
    public int SECURITY_dwBtSecLevel = 0;           // Bluetooth Security Level
    public int SECURITY_bEnableVPN = 0;             // VPN
    public string SECURITY_stVPNApp;                // VPN
    public int SECURITY_dwVPNApp = 0;               // VPN

    /// <summary>
    /// Every string starts as null and every number starts at 0. This equals the field initializers
    /// and leaves SUINFO_bUseUacElevation at its default of 0.
    /// </summary>
    public CFWRP_NDS_PF()
    {
        stPFname = null;
        dwPFname = 0;

        stComment = null;
        dwComment = 0;

        stCaptureDate = null;
        dwCaptureDate = 0;

        stRunApp = null;
        dwRunApp = 0;

        stIconPath = null;
        dwIconPath = 0;

        stSwitchSound = null;
        dwSwitchSound = 0;

        stBalloonSound = null;
        dwBalloonSound = 0;

        stBalloonSkin = null;
        dwBalloonSkin = 0;

        stHotspotText = null;
        dwHotspotText = 0;

        stTempText = null;
        dwTempText = 0;

        stFireImage = null;
        dwFireImage = 0;

        stTagImage = null;
        dwTagImage = 0;

        stPassword = null;
        dwPassword = 0;

        dwProtect = 0;
        dwFilter = 0;
        dwIconID = 0;
        dwDeviceNumber = 0;
        dwConfigFree = 0;
        dwProfileVersion = 0;
        dwProfileType = 0;
        dwAutoswitchFlag = 0;
        dwBalloonAlpha = 0;
        dwFileShare = 0;
        dwBtSecLevel = 0;
        DEV_dwDeviceSize = 0;
        ISINFO_fSetData = 0;

        ISINFO_stAutoConfigURL = null;
        ISINFO_dwAutoConfigURL = 0;

        ISINFO_stProxyServer = null;
        ISINFO_dwProxyServer = 0;

        ISINFO_stProxyHttp = null;
        ISINFO_dwProxyHttp = 0;

        ISINFO_stProxySecure = null;
        ISINFO_dwProxySecure = 0;

        ISINFO_stProxyFtp = null;
        ISINFO_dwProxyFtp = 0;

        ISINFO_stProxyGopher = null;
        ISINFO_dwProxyGopher = 0;

        ISINFO_stProxySocks = null;
        ISINFO_dwProxySocks = 0;

        ISINFO_stProxyWais = null;
        ISINFO_dwProxyWais = 0;

        ISINFO_stProxyExcept = null;
        ISINFO_dwProxyExcept = 0;

        ISINFO_stHomePage = null;
        ISINFO_dwHomePage = 0;

        ISINFO_stSecondaryHomePage = null;
        ISINFO_dwSecondaryHomePage = 0;

        ISINFO_dwEnableProxy = 0;
        ISINFO_dwUseAutoConfig = 0;
        ISINFO_dwEnableAutoDial = 0;
        ISINFO_dwNoNetAutodial = 0;
        ISINFO_dwGlobalUserOffline = 0;
        ISINFO_dwWPAD = 0;

        DUINFO_bIsUserOnly = 0;
        DUINFO_bLaunchON = 0;

        DUINFO_stUserName = null;
        DUINFO_dwUserName = 0;

        DUINFO_stDefaultEntry = null;
        DUINFO_dwDefaultEntry = 0;

        DUINFO_stRunApp = null;
        DUINFO_dwRunApp = 0;

        DUINFO_stModem = null;
        DUINFO_dwModem = 0;

        DUINFO_dwRetryTime = 0;
        DUINFO_dwSwitchOption = 0;

        PRINFO_stUserName = null;
        PRINFO_dwUserName = 0;

        PRINFO_stDefaultPrinter = null;
        PRINFO_dwDefaultPrinter = 0;

        SSORDER_dwUseDomainNameDevolution = 0;

        SSORDER_staSearchOrder = null;
        SSORDER_dwaSearchOrderLength = 0;

        SUINFO_bSharePermit = 0;

        SUINFO_staShareUserGroup = null;
        SUINFO_dwaShareUserGroupLength = 0;

        SECURITY_dwFirewall = 0;
        SECURITY_dwFileShare = 0;
        SECURITY_dwBtSecLevel = 0;
        SECURITY_bEnableVPN = 0;

        SECURITY_stVPNApp = null;
        SECURITY_dwVPNApp = 0;
    }

    /// <summary>
    /// Fills the string fields with runs of '\0' sized from the paired length fields, so each can
    /// serve as a buffer that the callee writes into. When type is 0, dwPFname is taken as given
    /// and the name becomes a blank buffer. Any other type keeps the name text and sets dwPFname
    /// from its length.
    /// </summary>
    public void InitPF(int type)
    {

        // With type 0, an existing name that is already at least dwPFname characters long is left
        // as it is. Only a null or shorter name is replaced.
        if(type == 0)
        {
            if (stPFname == null || stPFname.Length < dwPFname)
            {
                // The extra character leaves room for a terminator. For example, dwPFname = 10
                // gives a string of 11 '\0' characters.
                stPFname = new string('\0', dwPFname + 1);
            }
        }
        else
        {
            // Here the name text is kept, and its length becomes the authority. "Office" sets
            // dwPFname to 6.
            if (stPFname != null && stPFname.Length > 0)
            {
                dwPFname = stPFname.Length;
            }
            else
            {
                // A null or empty name ends up as an empty string with length 0, never null.
                stPFname = "";
                dwPFname = 0;
            }
        }

        // From here on, every string field follows one rule regardless of type: its old text is
        // always discarded. The new buffer is one character longer than the larger of the current
        // length and the stored length, so it never shrinks below either. With dwComment = 20 and
        // a 5-character comment, the result is 21 characters. With dwComment = 0 and a
        // 30-character comment, it is 31.
        if (stComment == null || stComment.Length < dwComment)
        {
            stComment = new string('\0', dwComment + 1);
        }
        else
        {
            // The old text is discarded even when it already fits. Only its length carries over,
            // plus one.
            stComment = new string('\0', stComment.Length + 1);
        }

        if (stCaptureDate == null || stCaptureDate.Length < dwCaptureDate)
        {
            stCaptureDate = new string('\0', dwCaptureDate+1);
        }
        else
        {
            stCaptureDate = new string('\0', stCaptureDate.Length+1);
        }

        if (stRunApp == null || stRunApp.Length < dwRunApp)
        {
            stRunApp = new string('\0', dwRunApp+1);
        }
        else
        {
            stRunApp = new string('\0', stRunApp.Length+1);
        }

        if (stIconPath == null || stIconPath.Length < dwIconPath)
        {
            stIconPath = new string('\0', dwIconPath+1);
        }
        else
        {
            stIconPath = new string('\0', stIconPath.Length+1);
        }

        if (stSwitchSound == null || stSwitchSound.Length < dwSwitchSound)
        {
            stSwitchSound = new string('\0', dwSwitchSound+1);
        }
        else
        {
            stSwitchSound = new string('\0', stSwitchSound.Length+1);
        }

        if (stBalloonSound == null || stBalloonSound.Length < dwBalloonSound)
        {
            stBalloonSound = new string('\0', dwBalloonSound+1);
        }
        else
        {
            stBalloonSound = new string('\0', stBalloonSound.Length+1);
        }

        if (stBalloonSkin == null || stBalloonSkin.Length < dwBalloonSkin)
        {
            stBalloonSkin = new string('\0', dwBalloonSkin+1);
        }
        else
        {
            stBalloonSkin = new string('\0', stBalloonSkin.Length+1);
        }

        if (stHotspotText == null || stHotspotText.Length < dwHotspotText)
        {
            stHotspotText = new string('\0', dwHotspotText+1);
        }
        else
        {
            stHotspotText = new string('\0', stHotspotText.Length+1);
        }

        if (stTempText == null || stTempText.Length < dwTempText)
        {
            stTempText = new string('\0', dwTempText+1);
        }
        else
        {
            stTempText = new string('\0', stTempText.Length+1);
        }

        if (stFireImage == null || stFireImage.Length < dwFireImage)
        {
            stFireImage = new string('\0', dwFireImage+1);
        }
        else
        {
            stFireImage = new string('\0', stFireImage.Length+1);
        }

        if (stTagImage == null || stTagImage.Length < dwTagImage)
        {
            stTagImage = new string('\0', dwTagImage+1);
        }
        else
        {
            stTagImage = new string('\0', stTagImage.Length+1);
        }

        // The password follows the same rule, so any password text held here is cleared by InitPF.
        if (stPassword == null || stPassword.Length < dwPassword)
        {
            stPassword = new string('\0', dwPassword + 1);
        }
        else
        {
            stPassword = new string('\0', stPassword.Length + 1);
        }

        //----------------------------------------------------------

        if (ISINFO_stAutoConfigURL == null || ISINFO_stAutoConfigURL.Length < ISINFO_dwAutoConfigURL)
        {
            ISINFO_stAutoConfigURL = new string('\0', ISINFO_dwAutoConfigURL + 1);
        }
        else
        {
            ISINFO_stAutoConfigURL = new string('\0', ISINFO_stAutoConfigURL.Length + 1);
        }

        if (ISINFO_stProxyServer == null || ISINFO_stProxyServer.Length < ISINFO_dwProxyServer)
        {
            ISINFO_stProxyServer = new string('\0', ISINFO_dwProxyServer + 1);
        }
        else
        {
            ISINFO_stProxyServer = new string('\0', ISINFO_stProxyServer.Length + 1);
        }

        if (ISINFO_stProxyHttp == null || ISINFO_stProxyHttp.Length < ISINFO_dwProxyHttp)
        {
            ISINFO_stProxyHttp = new string('\0', ISINFO_dwProxyHttp + 1);
        }
        else
        {
            ISINFO_stProxyHttp = new string('\0', ISINFO_stProxyHttp.Length + 1);
        }

        if (ISINFO_stProxySecure == null || ISINFO_stProxySecure.Length < ISINFO_dwProxySecure)
        {
            ISINFO_stProxySecure = new string('\0', ISINFO_dwProxySecure + 1);
        }
        else
        {
            ISINFO_stProxySecure = new string('\0', ISINFO_stProxySecure.Length + 1);
        }

        if (ISINFO_stProxyFtp == null || ISINFO_stProxyFtp.Length < ISINFO_dwProxyFtp)
        {
            ISINFO_stProxyFtp = new string('\0', ISINFO_dwProxyFtp + 1);
        }
        else
        {
            ISINFO_stProxyFtp = new string('\0', ISINFO_stProxyFtp.Length + 1);
        }

        if (ISINFO_stProxyGopher == null || ISINFO_stProxyGopher.Length < ISINFO_dwProxyGopher)
        {
            ISINFO_stProxyGopher = new string('\0', ISINFO_dwProxyGopher + 1);
        }
        else
        {
            ISINFO_stProxyGopher = new string('\0', ISINFO_stProxyGopher.Length + 1);
        }

        if (ISINFO_stProxySocks == null || ISINFO_stProxySocks.Length < ISINFO_dwProxySocks)
        {
            ISINFO_stProxySocks = new string('\0', ISINFO_dwProxySocks + 1);
        }
        else
        {
            ISINFO_stProxySocks = new string('\0', ISINFO_stProxySocks.Length + 1);
        }

        if (ISINFO_stProxyWais == null || ISINFO_stProxyWais.Length < ISINFO_dwProxyWais)
        {
            ISINFO_stProxyWais = new string('\0', ISINFO_dwProxyWais + 1);
        }
        else
        {
            ISINFO_stProxyWais = new string('\0', ISINFO_stProxyWais.Length + 1);
        }

        if (ISINFO_stProxyExcept == null || ISINFO_stProxyExcept.Length < ISINFO_dwProxyExcept)
        {
            ISINFO_stProxyExcept = new string('\0', ISINFO_dwProxyExcept + 1);
        }
        else
        {
            ISINFO_stProxyExcept = new string('\0', ISINFO_stProxyExcept.Length + 1);
        }

        if (ISINFO_stHomePage == null || ISINFO_stHomePage.Length < ISINFO_dwHomePage)
        {
            ISINFO_stHomePage = new string('\0', ISINFO_dwHomePage + 1);
        }
        else
        {
            ISINFO_stHomePage = new string('\0', ISINFO_stHomePage.Length + 1);
        }

        if (ISINFO_stSecondaryHomePage == null || ISINFO_stSecondaryHomePage.Length < ISINFO_dwSecondaryHomePage)
        {
            ISINFO_stSecondaryHomePage = new string('\0', ISINFO_dwSecondaryHomePage + 1);
        }
        else
        {
            ISINFO_stSecondaryHomePage = new string('\0', ISINFO_stSecondaryHomePage.Length + 1);
        }

        //----------------------------------------------------------

        if (DUINFO_stUserName == null || DUINFO_stUserName.Length < DUINFO_dwUserName)
        {
            DUINFO_stUserName = new string('\0', DUINFO_dwUserName + 1);
        }
        else
        {
            DUINFO_stUserName = new string('\0', DUINFO_stUserName.Length + 1);
        }

        if (DUINFO_stDefaultEntry == null || DUINFO_stDefaultEntry.Length < DUINFO_dwDefaultEntry)
        {
            DUINFO_stDefaultEntry = new string('\0', DUINFO_dwDefaultEntry + 1);
        }
        else
        {
            DUINFO_stDefaultEntry = new string('\0', DUINFO_stDefaultEntry.Length + 1);
        }

        if (DUINFO_stModem == null || DUINFO_stModem.Length < DUINFO_dwModem)
        {
            DUINFO_stModem = new string('\0', DUINFO_dwModem + 1);
        }
        else
        {
            DUINFO_stModem = new string('\0', DUINFO_stModem.Length + 1);
        }

        if (DUINFO_stRunApp == null || DUINFO_stRunApp.Length < DUINFO_dwRunApp)
        {
            DUINFO_stRunApp = new string('\0', DUINFO_dwRunApp + 1);
        }
        else
        {
            DUINFO_stRunApp = new string('\0', DUINFO_stRunApp.Length + 1);
        }

        //------------------------------------------------------------

        if (PRINFO_stUserName == null || PRINFO_stUserName.Length < PRINFO_dwUserName)
        {
            PRINFO_stUserName = new string('\0', PRINFO_dwUserName + 1);
        }
        else
        {
            PRINFO_stUserName = new string('\0', PRINFO_stUserName.Length + 1);
        }

        if (PRINFO_stDefaultPrinter == null || PRINFO_stDefaultPrinter.Length < PRINFO_dwDefaultPrinter)
        {
            PRINFO_stDefaultPrinter = new string('\0', PRINFO_dwDefaultPrinter + 1);
        }
        else
        {
            PRINFO_stDefaultPrinter = new string('\0', PRINFO_stDefaultPrinter.Length + 1);
        }

        //----------------------------------------------------------

        if (SSORDER_staSearchOrder == null || SSORDER_staSearchOrder.Length < SSORDER_dwaSearchOrderLength)
        {
            SSORDER_staSearchOrder = new string('\0', SSORDER_dwaSearchOrderLength + 1);
        }
        else
        {
            SSORDER_staSearchOrder = new string('\0', SSORDER_staSearchOrder.Length + 1);
        }

        //----------------------------------------------------------

        if (SUINFO_staShareUserGroup == null || SUINFO_staShareUserGroup.Length < SUINFO_dwaShareUserGroupLength)
        {
            SUINFO_staShareUserGroup = new string('\0', SUINFO_dwaShareUserGroupLength + 1);
        }
        else
        {
            SUINFO_staShareUserGroup = new string('\0', SUINFO_staShareUserGroup.Length + 1);
        }

        //----------------------------------------------------------

        if (SECURITY_stVPNApp == null || SECURITY_stVPNApp.Length < SECURITY_dwVPNApp)
        {
            SECURITY_stVPNApp = new string('\0', SECURITY_dwVPNApp + 1);
        }
        else
        {
            SECURITY_stVPNApp = new string('\0', SECURITY_stVPNApp.Length + 1);
        }
    }
}
