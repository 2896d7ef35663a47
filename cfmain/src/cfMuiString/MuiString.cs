/*
 * Fetches a localized string by identifier from NDSMUI.dll through a CFWRP_NLS object (stID in,
 * stBuff out), and also keeps it in the public buffer field, which is set to null on failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace cfMuiString
{

	public class MuiString:IDisposable
	{
        private CFWRP_NLS myNLS;

		public MuiString()
		{
            buffer = null;
            myNLS = null;
		}
        ~MuiString()
		{
            buffer = null;
            myNLS = null;
		}
        public void Dispose()
		{
            buffer = null;
            myNLS = null;
		}
		public string LoadString(string Id)
		{
            // Each call replaces the field with a fresh object that is disposed when the block
            // ends.
            using(myNLS = new CFWRP_NLS())
            {
                myNLS.stID = Id;
                if (CFWRP_NdsLoadString(myNLS))
                {	
                    buffer = myNLS.stBuff;
                    return myNLS.stBuff;
                }
                else
                {
                    buffer = null;
                    return null;
                }
            }
		}
		
		
		// API Functions.
		[DllImport("NDSMUI.dll")]
		private static extern bool CFWRP_NdsLoadString([In, Out] CFWRP_NLS pndsNLS);

        public string buffer;
	}
}
