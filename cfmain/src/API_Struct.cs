/*
 * Declares sequential-layout classes for the NLS and network discovery service groups. Each pairs
 * a preallocated string buffer with its capacity and a length count, all set by the constructor.
 */
using System;
using System.Runtime.InteropServices;


#region NLS


[StructLayout( LayoutKind.Sequential )]
public class CFWRP_NLS : IDisposable
{
    public int Size;
    public int Length;
    public string stID;
    public string stBuff;

    public CFWRP_NLS()
    {
        // Size is 520, while the buffer below holds 521 NUL characters, one more than the recorded
        // capacity.
        this.Size = 520;
        this.Length = 0;
        this.stID = null;
        this.stBuff = new string( '\x0', 521 );      
    }

    public void Dispose()
    {
        // This only suppresses finalization; no field is cleared or released.
        System.GC.SuppressFinalize( this );
    }
}

#endregion



#region Network Discovery Service


[StructLayout( LayoutKind.Sequential )]
public class CFWRP_NDS_PF_NAME
{
    public int index;
    public int dwNumber;
    public int dwDataSize;
    public int dwDataLength;
    public string stPFname;

    public CFWRP_NDS_PF_NAME()
    {
        this.index = 0;
        this.dwNumber = 0;
        // dwDataSize matches the 385 NUL characters preallocated in stPFname, and
        // CFWRP_NDS_PF_SELECTED uses the same pair.
        this.dwDataSize = 385;
        this.dwDataLength = 0;
        this.stPFname = new string( '\0', 385 );
    }
}

[StructLayout( LayoutKind.Sequential )]
public class CFWRP_NDS_PF_SELECTED
{
    public int iSize;
    public int dwComp;
    public int dwDataSize;
    public int dwDataLength;
    public string stPFname;

    public CFWRP_NDS_PF_SELECTED()
    {
        this.iSize = 0;
        this.dwComp = 0;
        this.dwDataSize = 385;
        this.dwDataLength = 0;
        this.stPFname = new string( '\0', 385 );
    }
}

#endregion
