/*
 * Defines a profile record whose fields are marshalled in order, mostly as pairs of a string and
 * an int, plus integer constants for limits, filter bits and device types. The constructor starts
 * every string as null and every int as zero. InitPF then rebuilds each string field as a
 * NUL-filled string. Its length comes from the paired int field or from the string's current
 * length. The type argument changes only how stPFname and dwPFname are handled, and the enums hold
 * no code, only integer values.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout makes the interop marshaller place fields in declaration order, so inserting,
/// removing or reordering a field shifts every later field for any native code that reads this
/// record. Being a class, assignments share one instance rather than copying its fields.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CFWRP_NDS_PF
{
    /// <summary>
    /// Most text fields come as a pair: an st string followed by the dw int that InitPF reads as a
    /// size in characters when it allocates that string. Of these ints, InitPF writes only
    /// dwPFname.
    /// </summary>
    public String stPFname;
    public int dwPFname;
    public String stComment;
    public int dwComment;
    public String stCaptureDate;
    public int dwCaptureDate;
    public String stRunApp;
    public int dwRunApp;
    public String stIconPath;
    public int dwIconPath;
    public String stSwitchSound;
    public int dwSwitchSound;
    public String stBalloonSound;
    public int dwBalloonSound;
    public String stBalloonSkin;
    public int dwBalloonSkin;
    public String stHotspotText;
    public int dwHotspotText;
    public String stTempText;
    public int dwTempText;
    public String stFireImage;
    public int dwFireImage;
    public String stTagImage;
    public int dwTagImage;
    public String stPassword;
    public int dwPassword;
    /// <summary>
    /// These fields up to dwBtSecLevel are plain ints with no string partner; the constructor
    /// zeroes them and InitPF leaves them alone.
    /// </summary>
    public int dwProtect;
    public int dwFilter;
    public int dwIconID;
    public int dwDeviceNumber;
    public int dwConfigFree;
    public int dwProfileVersion;
    public int dwProfileType;
    public int dwAutoswitchFlag;
    public int dwBalloonAlpha;
    public int dwFileShare;
    public int dwBtSecLevel;

    /// <summary>
    /// A lone int with no paired string; neither method in this class reads it.
    /// </summary>
    public int DEV_dwDeviceSize;

    /// <summary>
    /// The prefixed groups (ISINFO_, DUINFO_, PRINFO_, SSORDER_, SUINFO_, SECURITY_) keep the same
    /// st/dw pairing. Their int-only members, such as ISINFO_fSetData, start at zero and are never
    /// read by InitPF.
    /// </summary>
    public int ISINFO_fSetData;
    public String ISINFO_stAutoConfigURL;
    public int ISINFO_dwAutoConfigURL;
    public String ISINFO_stProxyServer;
    public int ISINFO_dwProxyServer;
    public String ISINFO_stProxyHttp;
    public int ISINFO_dwProxyHttp;
    public String ISINFO_stProxySecure;
    public int ISINFO_dwProxySecure;
    public String ISINFO_stProxyFtp;
    public int ISINFO_dwProxyFtp;
    public String ISINFO_stProxyGopher;
    public int ISINFO_dwProxyGopher;
    public String ISINFO_stProxySocks;
    public int ISINFO_dwProxySocks;
    public String ISINFO_stProxyWais;
    public int ISINFO_dwProxyWais;
    public String ISINFO_stProxyExcept;
    public int ISINFO_dwProxyExcept;
    public String ISINFO_stHomePage;
    public int ISINFO_dwHomePage;
    public String ISINFO_stSecondaryHomePage;
    public int ISINFO_dwSecondaryHomePage;
    public int ISINFO_dwEnableProxy;
    public int ISINFO_dwUseAutoConfig;
    public int ISINFO_dwEnableAutoDial;
    public int ISINFO_dwNoNetAutodial;
    public int ISINFO_dwGlobalUserOffline;
    public int ISINFO_dwWPAD;

    public int DUINFO_bIsUserOnly;
    public int DUINFO_bLaunchON;
    public String DUINFO_stUserName;
    public int DUINFO_dwUserName;
    public String DUINFO_stDefaultEntry;
    public int DUINFO_dwDefaultEntry;
    public String DUINFO_stRunApp;
    public int DUINFO_dwRunApp;
    public String DUINFO_stModem;
    public int DUINFO_dwModem;
    public int DUINFO_dwRetryTime;
    public int DUINFO_dwSwitchOption;

    public String PRINFO_stUserName;
    public int PRINFO_dwUserName;
    public String PRINFO_stDefaultPrinter;
    public int PRINFO_dwDefaultPrinter;
    public int SSORDER_dwUseDomainNameDevolution;
    /// <summary>
    /// This and SUINFO_staShareUserGroup are single strings paired with a field ending in Length
    /// instead of a dw name. InitPF sizes them by the same rule as every other string.
    /// </summary>
    public String SSORDER_staSearchOrder;
    public int SSORDER_dwaSearchOrderLength;

    /// <summary>
    /// The constructor has no assignment for this field, but as an int field of a new object it
    /// still starts at zero.
    /// </summary>
    public int SUINFO_bUseUacElevation;
    public int SUINFO_bSharePermit;
    public String SUINFO_staShareUserGroup;
    public int SUINFO_dwaShareUserGroupLength;

    /// <summary>
    /// dwFileShare and dwBtSecLevel are also declared earlier as separate fields, and nothing in
    /// this class copies values between the two sets.
    /// </summary>
    public int SECURITY_dwFirewall;
    public int SECURITY_dwFileShare;
    public int SECURITY_dwBtSecLevel;
    public int SECURITY_bEnableVPN;
    public String SECURITY_stVPNApp;
    public int SECURITY_dwVPNApp;

    /// <summary>
    /// Gives the fields the same values the runtime already uses for new objects. If InitPF runs
    /// right after, every dw size is 0, so each string becomes a single NUL. The exception is a
    /// non-zero type, where stPFname becomes the empty string.
    /// </summary>
    public CFWRP_NDS_PF()
    {
        this.stPFname = null;  this.dwPFname = 0;
        this.stComment = null;  this.dwComment = 0;
        this.stCaptureDate = null;  this.dwCaptureDate = 0;
        this.stRunApp = null;  this.dwRunApp = 0;
        this.stIconPath = null;  this.dwIconPath = 0;
        this.stSwitchSound = null;  this.dwSwitchSound = 0;
        this.stBalloonSound = null;  this.dwBalloonSound = 0;
        this.stBalloonSkin = null;  this.dwBalloonSkin = 0;
        this.stHotspotText = null;  this.dwHotspotText = 0;
        this.stTempText = null;  this.dwTempText = 0;
        this.stFireImage = null;  this.dwFireImage = 0;
        this.stTagImage = null;  this.dwTagImage = 0;
        this.stPassword = null;  this.dwPassword = 0;
        this.dwProtect = 0;
        this.dwFilter = 0;
        this.dwIconID = 0;
        this.dwDeviceNumber = 0;
        this.dwConfigFree = 0;
        this.dwProfileVersion = 0;
        this.dwProfileType = 0;
        this.dwAutoswitchFlag = 0;
        this.dwBalloonAlpha = 0;
        this.dwFileShare = 0;
        this.dwBtSecLevel = 0;
        this.DEV_dwDeviceSize = 0;
        this.ISINFO_fSetData = 0;
        this.ISINFO_stAutoConfigURL = null;  this.ISINFO_dwAutoConfigURL = 0;
        this.ISINFO_stProxyServer = null;  this.ISINFO_dwProxyServer = 0;
        this.ISINFO_stProxyHttp = null;  this.ISINFO_dwProxyHttp = 0;
        this.ISINFO_stProxySecure = null;  this.ISINFO_dwProxySecure = 0;
        this.ISINFO_stProxyFtp = null;  this.ISINFO_dwProxyFtp = 0;
        this.ISINFO_stProxyGopher = null;  this.ISINFO_dwProxyGopher = 0;
        this.ISINFO_stProxySocks = null;  this.ISINFO_dwProxySocks = 0;
        this.ISINFO_stProxyWais = null;  this.ISINFO_dwProxyWais = 0;
        this.ISINFO_stProxyExcept = null;  this.ISINFO_dwProxyExcept = 0;
        this.ISINFO_stHomePage = null;  this.ISINFO_dwHomePage = 0;
        this.ISINFO_stSecondaryHomePage = null;  this.ISINFO_dwSecondaryHomePage = 0;
        this.ISINFO_dwEnableProxy = 0;
        this.ISINFO_dwUseAutoConfig = 0;
        this.ISINFO_dwEnableAutoDial = 0;
        this.ISINFO_dwNoNetAutodial = 0;
        this.ISINFO_dwGlobalUserOffline = 0;
        this.ISINFO_dwWPAD = 0;
        this.DUINFO_bIsUserOnly = 0;
        this.DUINFO_bLaunchON = 0;
        this.DUINFO_stUserName = null;  this.DUINFO_dwUserName = 0;
        this.DUINFO_stDefaultEntry = null;  this.DUINFO_dwDefaultEntry = 0;
        this.DUINFO_stRunApp = null;  this.DUINFO_dwRunApp = 0;
        this.DUINFO_stModem = null;  this.DUINFO_dwModem = 0;
        this.DUINFO_dwRetryTime = 0;
        this.DUINFO_dwSwitchOption = 0;
        this.PRINFO_stUserName = null;  this.PRINFO_dwUserName = 0;
        this.PRINFO_stDefaultPrinter = null;  this.PRINFO_dwDefaultPrinter = 0;
        this.SSORDER_dwUseDomainNameDevolution = 0;
        this.SSORDER_staSearchOrder = null;  this.SSORDER_dwaSearchOrderLength = 0;
        this.SUINFO_bSharePermit = 0;
        this.SUINFO_staShareUserGroup = null;  this.SUINFO_dwaShareUserGroupLength = 0;
        this.SECURITY_dwFirewall = 0;
        this.SECURITY_dwFileShare = 0;
        this.SECURITY_dwBtSecLevel = 0;
        this.SECURITY_bEnableVPN = 0;
        this.SECURITY_stVPNApp = null;  this.SECURITY_dwVPNApp = 0;
    }

    /// <summary>
    /// Replaces the string fields with NUL-filled strings sized from their dw partners or their
    /// current lengths. Text is discarded in every string except stPFname, and dw values are read
    /// but, apart from dwPFname, never written. Sizes should therefore be set before the call,
    /// because they drive every allocation. Type decides only how the name pair is treated; every
    /// other string is rebuilt the same way for any type, including negative ones.
    /// </summary>
    public void InitPF(int type)
    {
        // With type 0 the name keeps its text if it already has at least dwPFname characters.
        // Otherwise it becomes dwPFname + 1 NULs; for example, null with dwPFname 10 gives an
        // 11-character string.
        if (type == 0)
        {
            // Null is tested first, and the || short-circuits, so Length is never read on a null
            // reference.
            if (null == this.stPFname ||
                this.stPFname.Length < this.dwPFname)
            {
                // A dwPFname of -1 yields an empty string here, and anything lower makes the
                // String constructor throw ArgumentOutOfRangeException.
                this.stPFname = new String('\0', this.dwPFname + 1);
            }
        }
        else if(null != this.stPFname && 0 < this.stPFname.Length)
        {
            // For any non-zero type a non-empty name keeps its text and dwPFname is overwritten
            // with its length, so "Office" sets dwPFname to 6.
            this.dwPFname = this.stPFname.Length;
        }
        else
        {
            // A null or empty name under a non-zero type is set to the empty string with size 0,
            // so stPFname is never null after this branch.
            this.stPFname = "";
            this.dwPFname = 0;
        }

        // From here on, every string follows one rule whatever the type, and its content is always
        // NULs. The new length is one more than the larger of the dw size and the current length,
        // or dw + 1 when the string is null. For example, "abc" with dwComment 10 gives 11 NULs,
        // while "hello world" with dwComment 5 gives 12.
        if (null == this.stComment ||
            this.stComment.Length < this.dwComment)
        {
            this.stComment = new String('\0', this.dwComment + 1);
        }
        else
        {
            // A string that is already long enough is still replaced, not kept, so its text is
            // lost. If the dw size stays at or below its length, each further InitPF call makes it
            // one character longer.
            this.stComment = new String('\0', this.stComment.Length + 1);
        }

        // Each block below repeats this rule for its own st/dw pair, so a change to the sizing has
        // to be made in every block to keep the fields alike.
        if (null == this.stCaptureDate ||
            this.stCaptureDate.Length < this.dwCaptureDate)
        {
            this.stCaptureDate = new String('\0', this.dwCaptureDate + 1);
        }
        else
        {
            this.stCaptureDate = new String('\0', this.stCaptureDate.Length + 1);
        }

        if (null == this.stRunApp ||
            this.stRunApp.Length < this.dwRunApp)
        {
            this.stRunApp = new String('\0', this.dwRunApp + 1);
        }
        else
        {
            this.stRunApp = new String('\0', this.stRunApp.Length + 1);
        }

        if (null == this.stIconPath ||
            this.stIconPath.Length < this.dwIconPath)
        {
            this.stIconPath = new String('\0', this.dwIconPath + 1);
        }
        else
        {
            this.stIconPath = new String('\0', this.stIconPath.Length + 1);
        }

        if (null == this.stSwitchSound ||
            this.stSwitchSound.Length < this.dwSwitchSound)
        {
            this.stSwitchSound = new String('\0', this.dwSwitchSound + 1);
        }
        else
        {
            this.stSwitchSound = new String('\0', this.stSwitchSound.Length + 1);
        }

        if (null == this.stBalloonSound ||
            this.stBalloonSound.Length < this.dwBalloonSound)
        {
            this.stBalloonSound = new String('\0', this.dwBalloonSound + 1);
        }
        else
        {
            this.stBalloonSound = new String('\0', this.stBalloonSound.Length + 1);
        }

        if (null == this.stBalloonSkin ||
            this.stBalloonSkin.Length < this.dwBalloonSkin)
        {
            this.stBalloonSkin = new String('\0', this.dwBalloonSkin + 1);
        }
        else
        {
            this.stBalloonSkin = new String('\0', this.stBalloonSkin.Length + 1);
        }

        if (null == this.stHotspotText ||
            this.stHotspotText.Length < this.dwHotspotText)
        {
            this.stHotspotText = new String('\0', this.dwHotspotText + 1);
        }
        else
        {
            this.stHotspotText = new String('\0', this.stHotspotText.Length + 1);
        }

        if (null == this.stTempText ||
            this.stTempText.Length < this.dwTempText)
        {
            this.stTempText = new String('\0', this.dwTempText + 1);
        }
        else
        {
            this.stTempText = new String('\0', this.stTempText.Length + 1);
        }

        if (null == this.stFireImage ||
            this.stFireImage.Length < this.dwFireImage)
        {
            this.stFireImage = new String('\0', this.dwFireImage + 1);
        }
        else
        {
            this.stFireImage = new String('\0', this.stFireImage.Length + 1);
        }

        if (null == this.stTagImage ||
            this.stTagImage.Length < this.dwTagImage)
        {
            this.stTagImage = new String('\0', this.dwTagImage + 1);
        }
        else
        {
            this.stTagImage = new String('\0', this.stTagImage.Length + 1);
        }

        if (null == this.stPassword ||
            this.stPassword.Length < this.dwPassword)
        {
            this.stPassword = new String('\0', this.dwPassword + 1);
        }
        else
        {
            this.stPassword = new String('\0', this.stPassword.Length + 1);
        }

        // The ISINFO_ strings use the identical rule with their ISINFO_dw sizes; the ISINFO_
        // int-only settings are not touched.
        if (null == this.ISINFO_stAutoConfigURL ||
            this.ISINFO_stAutoConfigURL.Length < this.ISINFO_dwAutoConfigURL)
        {
            this.ISINFO_stAutoConfigURL = new String('\0', this.ISINFO_dwAutoConfigURL + 1);
        }
        else
        {
            this.ISINFO_stAutoConfigURL = new String('\0', this.ISINFO_stAutoConfigURL.Length + 1);
        }

        if (null == this.ISINFO_stProxyServer ||
            this.ISINFO_stProxyServer.Length < this.ISINFO_dwProxyServer)
        {
            this.ISINFO_stProxyServer = new String('\0', this.ISINFO_dwProxyServer + 1);
        }
        else
        {
            this.ISINFO_stProxyServer = new String('\0', this.ISINFO_stProxyServer.Length + 1);
        }

        if (null == this.ISINFO_stProxyHttp ||
            this.ISINFO_stProxyHttp.Length < this.ISINFO_dwProxyHttp)
        {
            this.ISINFO_stProxyHttp = new String('\0', this.ISINFO_dwProxyHttp + 1);
        }
        else
        {
            this.ISINFO_stProxyHttp = new String('\0', this.ISINFO_stProxyHttp.Length + 1);
        }

        if (null == this.ISINFO_stProxySecure ||
            this.ISINFO_stProxySecure.Length < this.ISINFO_dwProxySecure)
        {
            this.ISINFO_stProxySecure = new String('\0', this.ISINFO_dwProxySecure + 1);
        }
        else
        {
            this.ISINFO_stProxySecure = new String('\0', this.ISINFO_stProxySecure.Length + 1);
        }

        if (null == this.ISINFO_stProxyFtp ||
            this.ISINFO_stProxyFtp.Length < this.ISINFO_dwProxyFtp)
        {
            this.ISINFO_stProxyFtp = new String('\0', this.ISINFO_dwProxyFtp + 1);
        }
        else
        {
            this.ISINFO_stProxyFtp = new String('\0', this.ISINFO_stProxyFtp.Length + 1);
        }

        if (null == this.ISINFO_stProxyGopher ||
            this.ISINFO_stProxyGopher.Length < this.ISINFO_dwProxyGopher)
        {
            this.ISINFO_stProxyGopher = new String('\0', this.ISINFO_dwProxyGopher + 1);
        }
        else
        {
            this.ISINFO_stProxyGopher = new String('\0', this.ISINFO_stProxyGopher.Length + 1);
        }

        if (null == this.ISINFO_stProxySocks ||
            this.ISINFO_stProxySocks.Length < this.ISINFO_dwProxySocks)
        {
            this.ISINFO_stProxySocks = new String('\0', this.ISINFO_dwProxySocks + 1);
        }
        else
        {
            this.ISINFO_stProxySocks = new String('\0', this.ISINFO_stProxySocks.Length + 1);
        }

        if (null == this.ISINFO_stProxyWais ||
            this.ISINFO_stProxyWais.Length < this.ISINFO_dwProxyWais)
        {
            this.ISINFO_stProxyWais = new String('\0', this.ISINFO_dwProxyWais + 1);
        }
        else
        {
            this.ISINFO_stProxyWais = new String('\0', this.ISINFO_stProxyWais.Length + 1);
        }

        if (null == this.ISINFO_stProxyExcept ||
            this.ISINFO_stProxyExcept.Length < this.ISINFO_dwProxyExcept)
        {
            this.ISINFO_stProxyExcept = new String('\0', this.ISINFO_dwProxyExcept + 1);
        }
        else
        {
            this.ISINFO_stProxyExcept = new String('\0', this.ISINFO_stProxyExcept.Length + 1);
        }

        if (null == this.ISINFO_stHomePage ||
            this.ISINFO_stHomePage.Length < this.ISINFO_dwHomePage)
        {
            this.ISINFO_stHomePage = new String('\0', this.ISINFO_dwHomePage + 1);
        }
        else
        {
            this.ISINFO_stHomePage = new String('\0', this.ISINFO_stHomePage.Length + 1);
        }

        if (null == this.ISINFO_stSecondaryHomePage ||
            this.ISINFO_stSecondaryHomePage.Length < this.ISINFO_dwSecondaryHomePage)
        {
            this.ISINFO_stSecondaryHomePage = new String('\0', this.ISINFO_dwSecondaryHomePage + 1);
        }
        else
        {
            this.ISINFO_stSecondaryHomePage = new String('\0', this.ISINFO_stSecondaryHomePage.Length + 1);
        }

        // The dial-up strings are handled out of declaration order (stModem before stRunApp). This
        // has no effect, because each block reads and writes only its own pair.
        if (null == this.DUINFO_stUserName ||
            this.DUINFO_stUserName.Length < this.DUINFO_dwUserName)
        {
            this.DUINFO_stUserName = new String('\0', this.DUINFO_dwUserName + 1);
        }
        else
        {
            this.DUINFO_stUserName = new String('\0', this.DUINFO_stUserName.Length + 1);
        }

        if (null == this.DUINFO_stDefaultEntry ||
            this.DUINFO_stDefaultEntry.Length < this.DUINFO_dwDefaultEntry)
        {
            this.DUINFO_stDefaultEntry = new String('\0', this.DUINFO_dwDefaultEntry + 1);
        }
        else
        {
            this.DUINFO_stDefaultEntry = new String('\0', this.DUINFO_stDefaultEntry.Length + 1);
        }

        if (null == this.DUINFO_stModem ||
            this.DUINFO_stModem.Length < this.DUINFO_dwModem)
        {
            this.DUINFO_stModem = new String('\0', this.DUINFO_dwModem + 1);
        }
        else
        {
            this.DUINFO_stModem = new String('\0', this.DUINFO_stModem.Length + 1);
        }

        if (null == this.DUINFO_stRunApp ||
            this.DUINFO_stRunApp.Length < this.DUINFO_dwRunApp)
        {
            this.DUINFO_stRunApp = new String('\0', this.DUINFO_dwRunApp + 1);
        }
        else
        {
            this.DUINFO_stRunApp = new String('\0', this.DUINFO_stRunApp.Length + 1);
        }

        if (null == this.PRINFO_stUserName ||
            this.PRINFO_stUserName.Length < this.PRINFO_dwUserName)
        {
            this.PRINFO_stUserName = new String('\0', this.PRINFO_dwUserName + 1);
        }
        else
        {
            this.PRINFO_stUserName = new String('\0', this.PRINFO_stUserName.Length + 1);
        }

        if (null == this.PRINFO_stDefaultPrinter ||
            this.PRINFO_stDefaultPrinter.Length < this.PRINFO_dwDefaultPrinter)
        {
            this.PRINFO_stDefaultPrinter = new String('\0', this.PRINFO_dwDefaultPrinter + 1);
        }
        else
        {
            this.PRINFO_stDefaultPrinter = new String('\0', this.PRINFO_stDefaultPrinter.Length + 1);
        }

        // Sized from SSORDER_dwaSearchOrderLength, so the result is one flat string of at least
        // that many NULs plus one.
        if (null == this.SSORDER_staSearchOrder ||
            this.SSORDER_staSearchOrder.Length < this.SSORDER_dwaSearchOrderLength)
        {
            this.SSORDER_staSearchOrder = new String('\0', this.SSORDER_dwaSearchOrderLength + 1);
        }
        else
        {
            this.SSORDER_staSearchOrder = new String('\0', this.SSORDER_staSearchOrder.Length + 1);
        }

        if (null == this.SUINFO_staShareUserGroup ||
            this.SUINFO_staShareUserGroup.Length < this.SUINFO_dwaShareUserGroupLength)
        {
            this.SUINFO_staShareUserGroup = new String('\0', this.SUINFO_dwaShareUserGroupLength + 1);
        }
        else
        {
            this.SUINFO_staShareUserGroup = new String('\0', this.SUINFO_staShareUserGroup.Length + 1);
        }

        // After this block every string field of the class has been rebuilt, and no int field
        // other than dwPFname has changed.
        if (null == this.SECURITY_stVPNApp ||
            this.SECURITY_stVPNApp.Length < this.SECURITY_dwVPNApp)
        {
            this.SECURITY_stVPNApp = new String('\0', this.SECURITY_dwVPNApp + 1);
        }
        else
        {
            this.SECURITY_stVPNApp = new String('\0', this.SECURITY_stVPNApp.Length + 1);
        }
    }

}

/// <summary>
/// Limit values held as enum members; as C# enums they need an (int) cast before use as a count or
/// size.
/// </summary>
enum Max_Min_Num
{
    NDS_MAX_PFNUMBER		= 30,
	NDS_MAX_ADAPTER_NUM	= 32,
    NDS_MAX_PFNAMESIZE		= 65,
	NDS_MAX_PFCOMMENTSIZE	= 261,
}

/// <summary>
/// Single-bit masks to combine with bitwise OR and test with AND. The type has no [Flags]
/// attribute, so ToString of a combined value prints a number unless it equals a named member.
/// </summary>
enum CFWRP_NdsFilter
{
    NDS_FILTER_INTERNET	= 0x00000001,
	NDS_FILTER_NETDEV	= 0x00000002,
	NDS_FILTER_TCPIP	= 0x00000004,
	NDS_FILTER_WIFI		= 0x00000008,
	NDS_FILTER_DIALUP	= 0x00000010,
	NDS_FILTER_PRINTER	= 0x00000020,
	NDS_FILTER_DOCTOR	= 0x00000040,
	NDS_FILTER_NOT_FOUND_WLAN= 0x00000080,
	NDS_FILTER_NICSEC	= 0x00000100,
	NDS_FILTER_FILESHARE = 0x00000200,
	NDS_FILTER_INTERNET_NN = 0x00000400,
	NDS_FILTER_NO_SKIP_BTPAN = 0x00000800,
	NDS_FILTER_BTSEC = 0x00001000,
	/// <summary>
	/// Not a separate bit: 0x300 is NDS_FILTER_NICSEC (0x100) OR NDS_FILTER_FILESHARE (0x200). A
	/// test that only checks for a non-zero AND result therefore matches when either bit is set.
	/// </summary>
	NDS_FILTER_SECURITY = 0x00000300,
	/// <summary>
	/// 0x1FFF sets the low 13 bits, exactly the OR of the thirteen single-bit members from 0x1 to
	/// 0x1000.
	/// </summary>
	NDS_FILTER_ALL		= 0x00001FFF,
}

/// <summary>
/// MAX_PATH is the usual Windows path length limit of 260 characters.
/// </summary>
enum cf_define
{
    MAX_PATH		= 260,
    MAX_DEVICE      = 64,
    IAS_IPSIZE      = 25,
    IAS_MAC_STR_SIZE = 19,
    IAS_MAX_DNS_NUM	= 12,
	IAS_MAX_WINS_NUM= 12,
}
/// <summary>
/// Codes run 0 through 7 with no gaps, so a value can be range-checked between
/// NDS_DEVICE_TYPE_ETHER and NDS_DEVICE_TYPE_WIMAX.
/// </summary>
enum pf_dev_define
{
	NDS_DEVICE_TYPE_ETHER		= 0,
	NDS_DEVICE_TYPE_IR			= 1,
	NDS_DEVICE_TYPE_MODEM		= 2,
	NDS_DEVICE_TYPE_BRIDGE		= 3,
	NDS_DEVICE_TYPE_VIRTUAL_WLAN= 4,
	NDS_DEVICE_TYPE_BLUETOOTH   = 5,
	NDS_DEVICE_TYPE_WWAN        = 6,
    NDS_DEVICE_TYPE_WIMAX       = 7,
}
