/*
 * Holds UI control state for each connection type (LAN, Wi-Fi, WiMAX, MBN, GPS and Bluetooth) as
 * records with an enabled flag, device or sensor IDs, a connected Button and two Style objects.
 * CONTROL_INFO gathers one record of each type together with the window size, center point, mode
 * and hover flag, and creates all of them in its constructor. Free drops these records and Dispose
 * only suppresses finalization, so the two are separate steps. MyRECT is a plain record of four
 * integers, a string and one more integer.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;


/// <struct>
/// wifi 제어 구조체
/// </struct>
[StructLayout(LayoutKind.Sequential)]
public class CONTROL_DATA_WIFI
{
    public bool enabled;
    public bool enabledWps;
    public string deviceId;
    public CFWRP_WI_DeviceInfo deviceInfo;    
    public Button connected;
    public Style objStyle;
    public Style subStyle;

    public CONTROL_DATA_WIFI()
    {
        this.enabled = false;
        this.enabledWps = false;
        this.deviceId = null;
        // deviceInfo is created up front, so it is non-null even before any device ID is set;
        // CONTROL_DATA_BT does the same.
        this.deviceInfo = new CFWRP_WI_DeviceInfo();        
        this.connected = null;
        // Each record gets its own empty Style pair rather than sharing one instance.
        this.objStyle = new Style();
        this.subStyle = new Style();
    }
}

/// <struct>
/// lan 제어 구조체
/// </struct>
[StructLayout(LayoutKind.Sequential)]
public class CONTROL_DATA_LAN
{
    public bool enabled;
    public string[] deviceId;
    public string[] description;
    public Button[] connected;
    public Style objStyle;
    public Style subStyle;

    public CONTROL_DATA_LAN()
    {
        this.enabled = false;
        // deviceId, description and connected are parallel two-slot arrays whose entries start
        // null, and an index past 1 throws.
        this.deviceId = new string[2];
        this.description = new string[2];
        this.connected = new Button[2];
        this.objStyle = new Style();
        this.subStyle = new Style();
    }
}

/// <struct>
/// wimax 제어 구조체
/// </struct>
[StructLayout(LayoutKind.Sequential)]
public class CONTROL_DATA_WIMAX
{
    public bool enabled;
    public string deviceId;
    public Button connected;
    public Style objStyle;
    public Style subStyle;

    public CONTROL_DATA_WIMAX()
    {
        this.enabled = false;
        this.deviceId = null;
        this.connected = null;
        this.objStyle = new Style();
        this.subStyle = new Style();
    }
}

/// <struct>
/// mbn 제어 구조체
/// </struct>
[StructLayout(LayoutKind.Sequential)]
public class CONTROL_DATA_MBN
{
    public bool enabled;
    public string[] deviceId;
    public string[] description;
    public Button connected;
    public Style objStyle;
    public Style subStyle;

    public CONTROL_DATA_MBN()
    {
        this.enabled = false;
        this.deviceId = new string[2];
        this.description = new string[2];
        // Unlike LAN, MBN keeps two ID and description slots but only one connected Button.
        this.connected = null;
        this.objStyle = new Style();
        this.subStyle = new Style();
    }
}

/// <struct>
/// gps 제어 구조체
/// </struct>
[StructLayout(LayoutKind.Sequential)]
public class CONTROL_DATA_GPS
{
    public bool enabled;
    public string sensorId;
    public Button connected;
    public Style objStyle;
    public Style subStyle;

    public CONTROL_DATA_GPS()
    {
        this.enabled = false;
        this.sensorId = null;
        this.connected = null;
        this.objStyle = new Style();
        this.subStyle = new Style();
    }
}

/// <struct>
/// bt 제어 구조체
/// </struct>
[StructLayout( LayoutKind.Sequential )]
public class CONTROL_DATA_BT
{
    public bool enabled;
    public string deviceId;
    public CFWRP_BT_LocalDeviceInfo deviceInfo;    
    public Button connected;
    public Style objStyle;
    public Style subStyle;

    public CONTROL_DATA_BT()
    {
        this.enabled = false;
        this.deviceId = null;
        this.deviceInfo = new CFWRP_BT_LocalDeviceInfo();        
        this.connected = null;
        this.objStyle = new Style();
        this.subStyle = new Style();
    }
}

/// <classInformation>
/// 제어 정보 구조체
/// </classInformation>
[StructLayout( LayoutKind.Sequential )]
public class CONTROL_INFO : IDisposable
{    
    public int mode;
    public double height;
    public double width;
    public Point center;
    public bool mouseOver;
    
    public CONTROL_DATA_LAN lan;
    public CONTROL_DATA_WIFI wifi;
    public CONTROL_DATA_WIMAX wimax;
    public CONTROL_DATA_MBN mbn;
    public CONTROL_DATA_GPS gps;
    public CONTROL_DATA_BT bt;

    public CONTROL_INFO()
    {        
        this.mode = 0;
        this.height = 480;
        this.width = 640;
        // center is computed once from the defaults, giving (320, 240); later changes to width or
        // height do not move it.
        this.center = new Point( this.width / 2, this.height / 2 );
        this.mouseOver = false;

        this.lan = new CONTROL_DATA_LAN();
        this.wifi = new CONTROL_DATA_WIFI();
        this.wimax = new CONTROL_DATA_WIMAX();
        this.mbn = new CONTROL_DATA_MBN();
        this.gps = new CONTROL_DATA_GPS();
        this.bt = new CONTROL_DATA_BT();
    }

    public void Free()
    {
        // After Free every sub-record is null, so code that then reads, for example, lan.enabled
        // throws NullReferenceException.
        this.lan = null;
        this.wifi = null;
        this.wimax = null;
        this.mbn = null;
        this.gps = null;
        this.bt = null;
    }

    public void Dispose()
    {
        // This does not call Free, so the sub-records stay referenced.
        System.GC.SuppressFinalize( this );
    }
}

/// <classInformation>
/// 사각형 정보
/// </classInformation>
[StructLayout( LayoutKind.Sequential )]
public class MyRECT
{
    public int a;
    public int b;
    public int c;
    public int d;
    public string buff;
    public int s;

    /// <summary>
    /// Parameters map to the same-named fields; buff, declared between d and s in the layout, is
    /// not a parameter and starts null.
    /// </summary>
    public MyRECT( int a, int b, int c, int d, int s )
    {
        this.a = a;
        this.b = b;
        this.c = c;
        this.d = d;
        this.s = s;
        this.buff = null;
    }
}
