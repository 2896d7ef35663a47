/*
 * Two records with identical fields, passed in and out of native calls in WorkerBluetooth, where
 * each string has a matching length field. InitAllocData makes each string a '\0'-filled buffer of
 * that length plus one before a second call fills the text. Free nulls the strings, so the next
 * InitAllocData reallocates them. Dispose only suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class CFWRP_BT_LocalDeviceInfo : IDisposable
{
    public string stFNAME;
    public int dwFNAME;
    public string stCOMM1;
    public int dwCOMM1;
    public string stCOMM2;
    public int dwCOMM2;
    public string stCOMM3;
    public int dwCOMM3;
    public int dwLEVEL;
    public int dwCON;
    public int dwICON;
    public int dwTAGICON;
    public int dwCLASSOFDEV;
    public string stFNBALLOON;
    public int dwFNBALLOON;
    public int dwSID;

    public CFWRP_BT_LocalDeviceInfo()
    {
        stFNAME = null;
        dwFNAME = 0;
        stCOMM1 = null;
        dwCOMM1 = 0;
        stCOMM2 = null;
        dwCOMM2 = 0;
        stCOMM3 = null;
        dwCOMM3 = 0;
        dwLEVEL = 0;
        dwCON = 0;
        dwICON = 0;
        dwTAGICON = 0;
        dwCLASSOFDEV = 0;
        stFNBALLOON = null;
        dwFNBALLOON = 0;
        dwSID = 0;
    }
    /// <summary>
    /// The type argument is not read. For example, with dwFNAME = 12 and stFNAME null, stFNAME
    /// becomes 13 '\0' characters. A string whose length is already 12 or more is kept unchanged,
    /// and a length of 0 still yields a one-character buffer.
    /// </summary>
    public void InitAllocData(int type) {
        if (stFNAME == null || stFNAME.Length < dwFNAME)
            stFNAME = new string('\0', dwFNAME + 1);
        if (stCOMM1 == null || stCOMM1.Length < dwCOMM1)
            stCOMM1 = new string('\0', dwCOMM1 + 1);
        if (stCOMM2 == null || stCOMM2.Length < dwCOMM2)
            stCOMM2 = new string('\0', dwCOMM2 + 1);
        if (stCOMM3 == null || stCOMM3.Length < dwCOMM3)
            stCOMM3 = new string('\0', dwCOMM3 + 1);
        if (stFNBALLOON == null || stFNBALLOON.Length < dwFNBALLOON)
            stFNBALLOON = new string('\0', dwFNBALLOON + 1);
    }
    /// <summary>
    /// Only the five strings are nulled. The length fields keep their values, so a later
    /// InitAllocData rebuilds buffers of the same sizes.
    /// </summary>
    public void Free() {
        stFNAME = null;
        stCOMM1 = null;
        stCOMM2 = null;
        stCOMM3 = null;
        stFNBALLOON = null;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}


[StructLayout(LayoutKind.Sequential)]
public class CFWRP_BT_RemoteDeviceList : IDisposable
{
    public string stFNAME;
    public int dwFNAME;
    public string stCOMM1;
    public int dwCOMM1;
    public string stCOMM2;
    public int dwCOMM2;
    public string stCOMM3;
    public int dwCOMM3;
    public int dwLEVEL;
    public int dwCON;
    public int dwICON;
    public int dwTAGICON;
    public int dwCLASSOFDEV;
    public string stFNBALLOON;
    public int dwFNBALLOON;
    public int dwSID;

    public CFWRP_BT_RemoteDeviceList() {
        stFNAME = null;
        dwFNAME = 0;
        stCOMM1 = null;
        dwCOMM1 = 0;
        stCOMM2 = null;
        dwCOMM2 = 0;
        stCOMM3 = null;
        dwCOMM3 = 0;
        dwLEVEL = 0;
        dwCON = 0;
        dwICON = 0;
        dwTAGICON = 0;
        dwCLASSOFDEV = 0;
        stFNBALLOON = null;
        dwFNBALLOON = 0;
        dwSID = 0;
    }
    /// <summary>
    /// Same sizing rule as the local record: each string is rebuilt as length plus one '\0'
    /// characters only when it is null or shorter than its length field; type is ignored.
    /// </summary>
    public void InitAllocData(int type) {
        if (stFNAME == null || stFNAME.Length < dwFNAME)
            stFNAME = new string('\0', dwFNAME + 1);
        if (stCOMM1 == null || stCOMM1.Length < dwCOMM1)
            stCOMM1 = new string('\0', dwCOMM1 + 1);
        if (stCOMM2 == null || stCOMM2.Length < dwCOMM2)
            stCOMM2 = new string('\0', dwCOMM2 + 1);
        if (stCOMM3 == null || stCOMM3.Length < dwCOMM3)
            stCOMM3 = new string('\0', dwCOMM3 + 1);
        if (stFNBALLOON == null || stFNBALLOON.Length < dwFNBALLOON)
            stFNBALLOON = new string('\0', dwFNBALLOON + 1);
    }
    /// <summary>
    /// Numeric fields, including dwCOMM1, survive this call. WorkerBluetooth calls it on items it
    /// discards and on every stored item before clearing its list.
    /// </summary>
    public void Free() {
        stFNAME = null;
        stCOMM1 = null;
        stCOMM2 = null;
        stCOMM3 = null;
        stFNBALLOON = null;
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
