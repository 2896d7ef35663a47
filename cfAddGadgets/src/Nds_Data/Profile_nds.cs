/*
 * Exposes four static fields, each one record shared by any code in the process; there are no
 * methods.
 */
namespace Nds_Data
{
    public class Profile_nds
    {
        public static CFWRP_NDS_PF_NAME Nds_Pf_Name;

        public static CFWRP_NDS_PF_SELECTED  Nds_Pf_Selected;

        public static CFWRP_NDS_PF_DEV Nds_Pf_Dev;

        public static CFWRP_NDS_PF Nds_Pf;

    }
}
