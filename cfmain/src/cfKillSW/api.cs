/*
 * Queries wireless switch states through three native calls in CFWRPAR_CS.dll and keeps the latest
 * result. Each Get method creates a disposable CFWRP_AR_Status and passes it to its native
 * function. On a zero return it copies iStatus into the shared status field. Any nonzero return
 * sets status to -1 instead. Dispose and the finalizer only reset status to 0. ProGrabal holds
 * static profile selection values that the whole process shares.
 */
using System;
using System.Runtime.InteropServices;

namespace cfKillSW
{
    /// <summary>
    /// Wireless communication switch status as GetWirelessSWStatus reports it.
    /// </summary>
    public enum wireless_statInfo
    {
        UNAVAILABLE = 0,
        OFF = 1,
        ON = 2,
    }

    public class KillSW: IDisposable
    {
        /// <summary>
        /// All three Get methods share this field, so it holds whichever query ran last. It is -1
        /// after a failed native call.
        /// </summary>
        public int status;//enabled or disabled
        /// <summary>
        /// The In and Out marshaling passes the status object to the native function and copies its
        /// fields back, so the caller can read iStatus after the call.
        /// </summary>
        [DllImport("CFWRPAR_CS.dll")]
        private static extern Int32 CFWRP_AR_GetWirelessCommunicationSwitchStatus([In, Out] CFWRP_AR_Status pStatus);
        [DllImport("CFWRPAR_CS.dll")]
        private static extern Int32 CFWRP_AR_GetFnF8Status([In, Out] CFWRP_AR_Status pStatus);
        [DllImport("CFWRPAR_CS.dll")]
        private static extern Int32 CFWRP_AR_GetRfStatus([In, Out] CFWRP_AR_Status pStatus);
        public KillSW()
        {
            status = 0;
        }
        ~KillSW()
        {
            status = 0;
        }
        public void Dispose()
        {
            status = 0;
        }
        public int GetWirelessSWStatus()
        {

            // The using block disposes the status object on both the failure return and the
            // success return.
            using (CFWRP_AR_Status pStatus = new CFWRP_AR_Status())
            {

                int ret = CFWRP_AR_GetWirelessCommunicationSwitchStatus(pStatus);
                if(ret != 0)
                {
                    status = -1;
                    return -1;
                }
                status = pStatus.iStatus;
                return status;        //0 : OFF  1 : ON (nomal)
            }
        }
        public int GetRFStatus()
        {

            using (CFWRP_AR_Status pStatus = new CFWRP_AR_Status())
            {
                int ret = CFWRP_AR_GetRfStatus(pStatus);
                if(ret != 0)
                {
                    status = -1;
                    return -1;
                }
                
                status = pStatus.iStatus;
                return status;        //0 : OFF  1 : ON (nomal)
            }
        }
        public int GetFnF8Status()
        {
            using (CFWRP_AR_Status pStatus = new CFWRP_AR_Status())
            {
                int ret = CFWRP_AR_GetFnF8Status(pStatus);
                if(ret != 0)
                {
                    status = -1;
                    return -1;
                }
                status = pStatus.iStatus;
                return status;        //0 : OFF  1 : ON (nomal)
            }
        }
      
    }
}

/// <summary>
/// These fields are static, so every reader and writer in the process shares one copy of each
/// value.
/// </summary>
public class ProGrabal
{
    public static string SelectedProfileName = "";
    public static string AddNewName = "";
    public static string IconName = "";
    public static string stWndHandle = "";
    public static int NumDBProfile = 0;
    public static int ProfileIndex = 0;
    public static int SlectedProfileDevIndex = 0;
    public static int SlectedLANIndex = 0;
    public static int SlectedWANIndex = 0;
    public static int SlectedDIALIndex = 0;
    public static int SlectedBLUEIndex = 0;
    public static int SlectedUWBIndex = 0;
    public static int LastW = 0;
}
