/*
 * Plain data holders with sequential layout for network and location details, plus per-item
 * records and two tables that group items into ArrayLists. WIFI_INFO and BT_INFO pair those
 * details with two Button references, a screen Point, and angle, radius, count and status fields.
 * WIFI_TBL keeps five lists in star_array plus create, remove and change lists, while BT_TBL keeps
 * one star list plus create and remove lists. Each Free method only nulls references or clears
 * lists, and each Dispose only suppresses finalization without releasing anything.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// A null string here means no value has been set, and both ints start at 0.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class WIFI_DATA
{
    public string stSSID;
    public string stCOMM1;
    public int dwWEP;
    public int dw802_11TYPE;

    public WIFI_DATA()
    {
        stSSID = null;
        stCOMM1 = null;
        dwWEP = 0;
        dw802_11TYPE = 0;
    }
}

[StructLayout(LayoutKind.Sequential)]
public class LAN_DATA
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
    public bool isAutoIp;
    public double dbSpeed;

    public LAN_DATA()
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
        stWins = null;
        isAutoIp = false;
        dbSpeed = 0;
    }
}

[StructLayout(LayoutKind.Sequential)]
public class WIMAX_DATA
{
    public string stNspName;
    public string stNspRealm;

    public WIMAX_DATA()
    {
        stNspName = null;
        stNspRealm = null;
    }
}

[StructLayout(LayoutKind.Sequential)]
public class MBN_DATA
{
    public string stProviderName;

    public MBN_DATA()
    {
        stProviderName = null;
    }
}

[StructLayout(LayoutKind.Sequential)]
public class GPS_DATA
{
    public double dbLatitude;
    public double dbLongitude;
    public double dbAltitude;

    public GPS_DATA()
    {
        dbLatitude = 0;
        dbLongitude = 0;
        dbAltitude = 0;
    }
}

/// <summary>
/// All five payload references start null, and nothing in this class allocates them, so a caller
/// must assign the one it needs before reading it.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class WIFI_INFO : IDisposable
{
    public int devType;
    public Button obj;
    public Button obj_sub;
    public int level;
    public Point pos;
    public int angle;
    public int status;
    public int count;
    public int move_angle;
    public double move_radius;
    public int move_level;
    public bool IsConfig;
    public LAN_DATA lan;
    public WIFI_DATA wifi;
    public WIMAX_DATA wimax;
    public MBN_DATA mbn;
    public GPS_DATA gps;

    public WIFI_INFO()
    {
        devType = 0;
        obj = null;
        obj_sub = null;
        level = 0;
        pos = new Point(0, 0);
        angle = 0;
        status = 0;
        count = 0;
        move_angle = 0;
        move_radius = 0;
        move_level = 0;
        IsConfig = false;
        lan = null;
        wifi = null;
        wimax = null;
        mbn = null;
        gps = null;
    }
    /// <summary>
    /// Drops references only. Value fields such as pos, level, status and count keep their values,
    /// so a reused instance still carries its old position and state.
    /// </summary>
    public void Free()
    {
        obj = null;
        obj_sub = null;
        lan = null;
        wifi = null;
        wimax = null;
        mbn = null;
        gps = null;
    }
    /// <summary>
    /// The class declares no finalizer, and this method releases nothing, so Free is the call that
    /// actually drops references.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}

[StructLayout(LayoutKind.Sequential)]
public class BT_DATA
{
    public string stCOMM1;

    public BT_DATA()
    {
        stCOMM1 = null;
    }
}

[StructLayout(LayoutKind.Sequential)]
public class BT_INFO : IDisposable
{
    public Button obj;
    public Button obj_sub;
    public Point pos;
    public int angle;
    public int status;
    public int count;
    public int move_angle;
    public double move_radius;
    public BT_DATA info;

    public BT_INFO()
    {
        obj = null;
        obj_sub = null;
        pos = new Point(0, 0);
        angle = 0;
        status = 0;
        count = 0;
        move_angle = 0;
        move_radius = 0;
        // Unlike WIFI_INFO, the payload is allocated here, so info is non-null from construction
        // until Free sets it to null.
        info = new BT_DATA();
    }
    /// <summary>
    /// After this call info is null, so an instance that is reused needs a new BT_DATA before its
    /// fields are written.
    /// </summary>
    public void Free()
    {
        obj = null;
        obj_sub = null;
        info = null;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}

[StructLayout(LayoutKind.Sequential)]
public class WIFI_TBL : IDisposable
{
    /// <summary>
    /// Five lists at indexes 0 to 4. The constructor creates every one, so none is null, and Free
    /// empties them but keeps the list objects.
    /// </summary>
    public ArrayList[] star_array;
    public ArrayList create_array;
    public ArrayList remove_array;
    public ArrayList change_array;

    public WIFI_TBL()
    {
        star_array = new ArrayList[5];
        star_array[0] = new ArrayList();
        star_array[1] = new ArrayList();
        star_array[2] = new ArrayList();
        star_array[3] = new ArrayList();
        star_array[4] = new ArrayList();
        create_array = new ArrayList();
        remove_array = new ArrayList();
        change_array = new ArrayList();
    }
    /// <summary>
    /// Empties the lists without calling Free on their elements, so any element still referenced
    /// elsewhere keeps its data.
    /// </summary>
    public void Free()
    {
        star_array[0].Clear();
        star_array[1].Clear();
        star_array[2].Clear();
        star_array[3].Clear();
        star_array[4].Clear();
        create_array.Clear();
        remove_array.Clear();
        change_array.Clear();
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// Same pattern as WIFI_TBL, but with a single star list and no change list.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class BT_TBL : IDisposable
{
    public ArrayList star_array;
    public ArrayList create_array;
    public ArrayList remove_array;

    public BT_TBL()
    {
        star_array = new ArrayList();
        create_array = new ArrayList();
        remove_array = new ArrayList();
    }
    public void Free()
    {
        star_array.Clear();
        create_array.Clear();
        remove_array.Clear();
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
