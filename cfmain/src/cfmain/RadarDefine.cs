/*
 * The codes the radar window (Window2) works with.
 */
namespace cfmain
{
	/// <summary>
	/// Results and switches. Native calls return SUCCESS (0); the EnableWPS values follow
	/// Diagnose.GetWPSCapability (FALSE none, TRUE the Atheros helper, BROADCOM the Realtek
	/// helper, WCN Windows 7's own); NULL is "no value", such as a sum of worker statuses with
	/// nothing found.
	/// </summary>
	internal enum RETURN
	{
		SUCCESS = 0,
		FALSE = 0,
		NULL = 0,
		NO = 0,
		TRUE = 1,
		YES = 1,
		BROADCOM = 3,
		WCN = 4,
	}

	/// <summary>
	/// The push-button helpers' protocol: with message 3025 they post a State in wParam and a
	/// WPS_ERROR in lParam. Codes 1xx come from the Atheros and WCN helpers, 2xx from the Realtek
	/// one; 111 and 211 are what the radar posts for a helper that ended without a result.
	/// </summary>
	internal static class COMTOOL
	{
		internal enum RETURN
		{
			FAIL = -1,
		}

		internal enum State
		{
			CONNECTED = 1,
			FINISHED = 2,
		}

		internal enum WPS_ERROR
		{
			START = 101,
			CONNECT = 102,
			WPS = 103,
			BUSY = 104,
			TIMEOUT = 105,
			PIN = 106,
			SECURITY = 107,
			OPTIONS = 108,
			CANCEL = 111,
			START_161 = 161,
			NOT_FOUND = 162,
			START_201 = 201,
			PIN_202 = 202,
			WPS_203 = 203,
			OVERLAP = 204,
			NOT_AUTH = 205,
			CONNECT_206 = 206,
			SSID = 207,
			DEVICE = 208,
			NOT_FOUND2 = 211,
			BUSY_261 = 261,
			ABSENT_262 = 262,
			// Set by the radar when no helper fits EnableWPS; shown as an unknown error.
			NOT_SUPPORT = 999,
		}
	}

	/// <summary>
	/// How the radar's workers and timers are started or stopped.
	/// </summary>
	internal enum EXEC
	{
		RUN = 0,
		WAKE = 1,
		MOVE = 2,
		SLEEP = 3,
		STOP = 4,
	}

	internal static class CTRL
	{
		/// <summary>
		/// AerialStar.ctrl.mode: the radar starts in Wi-Fi (0).
		/// </summary>
		internal enum MODE
		{
			WIFI = 0,
			BLUETOOTH = 1,
		}
	}

	/// <summary>
	/// A star's device kind, and the status bit its worker reports (WiFiStar.analyzeDeviceInfo).
	/// </summary>
	internal enum DEVICE_TYPE
	{
		LAN = 1,
		WIFI = 2,
		WIMAX = 4,
		MBN = 8,
		GPS = 16,
	}

	/// <summary>
	/// OpenCommand codes left by a second start (Root: 1 /profile, 2 /doctor, 3 /radar, 4 /wps),
	/// and the last gesture command.
	/// </summary>
	internal enum COMMAND
	{
		NULL = 0,
		DOCTOR = 2,
		MINIMIZE = 5,
		CLOSE = 6,
		GID_BEGIN = 11,
		GID_END = 12,
		ZOOM = 13,
		PAN = 14,
		ROTATE = 15,
	}

	/// <summary>
	/// Star status (WiFiStar, BTStar): 0 new, 1 flying in, 2 resting on its ring, 3 changing
	/// ring, 4 waiting to rotate, 5 flying out, 6 off screen. The radar adds a star to its
	/// canvas while it is new, and draws a connected star's line only once it has settled.
	/// </summary>
	internal enum WiStatus
	{
		/// <summary>No place yet: the star has just been made.</summary>
		NONE = 0,
		/// <summary>Made by analyzeDeviceInfo on this tick, not yet on the canvas.</summary>
		MAKE = 0,
		/// <summary>Flying in towards its ring.</summary>
		ACTIVE = 1,
		/// <summary>Changing to another ring.</summary>
		ACTIVE2 = 3,
		/// <summary>Flown off the screen, to be taken off the canvas.</summary>
		REMOVE = 6,
	}

	/// <summary>
	/// The wireless switch (1 off, 2 on) and the radio bits of CFWRP_AR_GetRfStatus.
	/// </summary>
	internal enum CFWRP_AR_STATUS
	{
		SWITCH_OFF = 1,
		SWITCH_ON = 2,
		WLAN_ON = 2,
		BT_ON = 8,
		WIMAX_ON = 32,
		WWAN_ON = 128,
	}
}
