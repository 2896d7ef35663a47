/*
 * Polling loop, meant to run on its own thread, that refreshes the Bluetooth remote-device list
 * shared through BTStar.pRemoteDeviceItem_array. A pass with _status 0 clears the list, checks
 * power and inquiry readiness, runs an inquiry, and reads the local device info. It then fetches
 * each remote device in two calls and keeps only those with a nonzero dwCOMM1 length. Success sets
 * _status to 32, which pauses fetching until doNext resets it. reqStop ends the loop after the
 * current pass and its ten-second sleep.
 */
using System.Collections;
using System.Runtime.InteropServices;
using cf_BTStar;
using System.Threading;
using cf_AerialStar;

namespace cfmain
{
    /// <summary>
    /// WorkerBluetooth クラスの概要の説明です
    /// </summary>
    public class WorkerBluetooth
    {
        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_BT_IsPowerON([In, Out] CFWRP_AR_Status pStatus);

        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_BT_IsInquiryReady([In, Out] CFWRP_AR_Status pStatus);

        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_BT_Inquiry();

        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_BT_GetLocalDeviceInfo([In] string pstDeviceID, [In, Out] CFWRP_BT_LocalDeviceInfo pBtLocalDeviceInfo);

        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_BT_GetRemoteDeviceList([In] string pstDeviceID, [In, Out] CFWRP_AR_Size pBtRemoteDeviceListSize);

        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_BT_GetRemoteDeviceListItem([In] int iIndex, [In] string pstDeviceID, [In, Out] CFWRP_BT_RemoteDeviceList pBtRemoteDeviceItem);

        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_BT_GetMemRemoteDeviceListItem([In] int iIndex, [In] string pstDeviceID, [In, Out] CFWRP_BT_RemoteDeviceList pBtRemoteDeviceItem);

        [DllImport("CFWRPAR_CS.dll")]
        private static extern int CFWRP_BT_FreeRemoteDeviceList([In] string pstDeviceID);

        /// <summary>
        /// マルチスレッド用
        /// </summary>
        volatile bool _shouldStop;
        /// <summary>
        /// 0 means fetch on the next pass, and 32 means the last pass succeeded. It is volatile
        /// because getStatus and doNext run on other threads.
        /// </summary>
        volatile int _status;

        /// <summary>
        /// データ取得
        /// </summary>
        public void getDeviceInfo()
        {
            int ret;
            CFWRP_AR_Status pStatus = new CFWRP_AR_Status();
            CFWRP_AR_Size pSize = new CFWRP_AR_Size();
            // The wrapper locks each single call such as Count, indexing, Add and Clear, and
            // shares its contents with the BTStar list.
            ArrayList pRemoteDeviceItem_array = ArrayList.Synchronized(cf_BTStar.BTStar.pRemoteDeviceItem_array);

            _shouldStop = false;
            _status = 0;

            while (!_shouldStop)
            {   
                if(_status == 0 )
                {
                    // Nulls the strings of every previous record before dropping them, so any
                    // other holder of those objects sees null strings afterwards.
                    for (int i = 0; i < pRemoteDeviceItem_array.Count; i++)
                    {
                        ((CFWRP_BT_RemoteDeviceList)(pRemoteDeviceItem_array[i])).Free();
                    }
                    pRemoteDeviceItem_array.Clear();

                    ret = CFWRP_BT_IsPowerON(pStatus);
                    // Each step runs only while all earlier calls returned 0 and iStatus is 1.
                    // Only the first two calls rewrite pStatus, so later steps keep acting on the
                    // readiness answer.
                    if ((ret == 0) && (pStatus.iStatus == 1))
                    {
                        ret = CFWRP_BT_IsInquiryReady(pStatus);
                    }
                    if ((ret == 0) && (pStatus.iStatus == 1))
                    {
                        ret = CFWRP_BT_Inquiry();
                    }
                    if ((ret == 0) && (pStatus.iStatus == 1))
                    {
                        ret = CFWRP_BT_GetLocalDeviceInfo(AerialStar.ctrl.bt.deviceId, cf_BTStar.BTStar.pLocalDeviceInfo);
                    }
                    if ((ret == 0) && (pStatus.iStatus == 1))
                    {
                        ret = CFWRP_BT_GetRemoteDeviceList(AerialStar.ctrl.bt.deviceId, pSize);
                    }
                    if ((ret == 0) && (pStatus.iStatus == 1))
                    {
                        for (int i = 0; i < pSize.dwSize; i++)
                        {
                            CFWRP_BT_RemoteDeviceList pInfo = new CFWRP_BT_RemoteDeviceList();
                            ret = CFWRP_BT_GetRemoteDeviceListItem(i, AerialStar.ctrl.bt.deviceId, pInfo);
                            // A failed first call stops the loop with ret nonzero. The free call
                            // after the loop still runs, and _status stays 0, so the next pass
                            // retries.
                            if (ret != 0)
                            {
                                pInfo = null;
                                break;
                            }

                            // Sizes the strings from the length fields as they stand after the
                            // first call; for example, dwCOMM1 = 10 gives an 11-character buffer
                            // for the second call.
                            pInfo.InitAllocData(0);
                            try
                            {
                                ret = CFWRP_BT_GetMemRemoteDeviceListItem(i, AerialStar.ctrl.bt.deviceId, pInfo);
                            }
                            catch
                            {
                                ret = -1;
                            }	// 一覧内容の取得エラーは例外のため

                            if (ret != 0)
                            {
                                pInfo.Free();
                                pInfo = null;
                                break;
                            }

                            if (pInfo.dwCOMM1 > 0)
                            {
                                // 機器情報を取得できた場合に登録する
                                // 本アプリでは通信レベルが0以上で表示する機器を絞り込む
                                // (機器情報を取得できなかった機器は通信レベル0として返却される)
                                // 通信レベルが0以上で機器を絞り込むのはアプリの使い方による
                                // SDK-BT仕様上は通信レベル=0の機器も取得している。
                                // そのため本アプリではnetsh bluetooth show device でAruba_Pのアドレスが登録されていないなど
                                // 機器情報を取得できなかった機器は表示対象から除外する。
                                pRemoteDeviceItem_array.Add(pInfo);
                            }
                            else
                            {
                                pInfo.Free();
                                pInfo = null;
                            }
                        }
                        // Runs after the loop whether it finished or broke on an error.
                        CFWRP_BT_FreeRemoteDeviceList(AerialStar.ctrl.bt.deviceId);
                    }
                    // Any failure in the chain leaves 0, so the next pass, ten seconds later,
                    // retries from the start.
                    _status = (ret == 0) ? 32 : 0;
                }
                // Sleeps after every pass, including idle ones while _status is 32, so _shouldStop
                // and _status are checked every ten seconds.
                Thread.Sleep(10000);
            }
        }

        public void reqStop()
        {
            _shouldStop = true;
        }

        public int getStatus()
        {
            return _status;
        }

        /// <summary>
        /// Requests another fetch, which the loop starts after its current sleep ends.
        /// </summary>
        public void doNext()
        {
            _status = 0;
        }
    }
}
