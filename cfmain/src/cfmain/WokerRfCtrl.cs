/*
 * Turns the Wi-Fi radio off, then up to four times waits five seconds, turns it on and reads the
 * radio status. It stops as soon as bit 0x02 is set, after at most twenty seconds, and returns
 * nothing.
 */
using cfRFCtrl;

namespace cfmain
{
	/// <summary>
	/// WokerRfCtrl クラスの概要の説明です
	/// </summary>
	public class WokerRfCtrl
	{
        /// <summary>
		/// WiFiのリセット
		/// </summary>
		public void resetRF()
		{
            int ret;
            using (cfRFCtrl.RFCtrl RF = new cfRFCtrl.RFCtrl())
            {
                // WiFiをOFFにする(WXに対してCloseで反応が無い末ならここはいらない)
                RF.EnableWiFi(0);

                // WiFiがONになるまで、５秒ごとに最大４回待つ
                for (int waitcount = 0; waitcount < 4; waitcount++)
                {
                    System.Threading.Thread.Sleep(5000);

                    // WiFiをONにする
                    RF.EnableWiFi(1);
                    //各デバイスがON状態か調べる
                    using (cfKillSW.KillSW kill = new cfKillSW.KillSW())
                    {
                        ret = kill.GetRFStatus();
                        if ((ret & 0x02) != 0)
                            break;
                    }
                }
            }
        }

    }
}
