/*
 * Five polling workers each gather one kind of link or location data into a shared list on
 * cf_WiFiStar.WiFiStar and report progress through a status number. Each getDeviceInfo loops until
 * reqStop. On a pass that finds the status at 0, it clears its list and refills it from a
 * different source: native DLL calls for Wi-Fi, WiMAX and location, .NET NetworkInterface for LAN,
 * and the Mobile Broadband COM API for WWAN. After a successful pass it sets a worker-specific
 * nonzero status, then sleeps. No new refill happens until doNext puts the status back to 0. The
 * volatile fields let reqStop, getStatus and doNext act on a loop running on another thread.
 */
using System;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;

namespace cfmain
{
  /// <summary>
  /// Wifi機器情報取得クラス
  /// </summary>
  public class WorkerWifi
  {
    //-# 値バックアップ

    private volatile bool _shouldStop;
    /// <summary>
    /// A value of 0 asks the loop to scan. After a pass in which no native call returned nonzero,
    /// it becomes 2 and stays there until doNext.
    /// </summary>
    private volatile int _status;

    /// <summary>
    /// デバイス情報の取得
    /// </summary>
    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WI_GetDeviceInfo([In] string pstDeviceID, [In, Out] CFWRP_WI_DeviceInfo pWiFiDeviceInfo);

    /// <summary>
    /// スキャンテーブルの取得
    /// </summary>
    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WI_GetAvailableList([In] string pstDeviceID, [In, Out] CFWRP_AR_Size pWiFiAvailableListSize);

    /// <summary>
    /// 検出SSIDの取得
    /// </summary>
    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WI_GetAvailableListItem([In] int iIndex, [In] string pstDeviceID, [In, Out] CFWRP_WI_AvailableList pWiFiAvailableItem);

    /// <summary>
    /// Called for the same index after GetAvailableListItem and after InitAllocData(0) has run on
    /// the item. If this call fails, the item is freed and dropped.
    /// </summary>
    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WI_GetMemAvailableListItem([In] int iIndex, [In] string pstDeviceID, [In, Out] CFWRP_WI_AvailableList pWiFiAvailableItem);

    /// <summary>
    /// Called once after the item loop whenever GetAvailableList succeeded, including when a
    /// failing item call ended that loop early.
    /// </summary>
    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WI_FreeAvailableList([In] string pstDeviceID);

    /// <summary>
    /// 端末情報の取得
    /// </summary>
    public void getDeviceInfo()
    {
      int wretc = 0;
      int i;
      CFWRP_AR_Size pWiFiAvailableListSize = new CFWRP_AR_Size();
      // Single calls such as Add, Clear and Count on this wrapper lock the shared Wi-Fi list's
      // SyncRoot.
      ArrayList ArrayList = ArrayList.Synchronized(cf_WiFiStar.WiFiStar.pAvailableItem_array);

      _shouldStop = false;
      _status = 0;
      while (_shouldStop == false)
      {
        try
        {
          // Only a status of 0 triggers a scan; any other value makes the pass just sleep, so the
          // list stays as last built until doNext.
          if (_status == 0)
          {
            // Items kept from the previous scan had InitAllocData run on them, so each is released
            // with Free before Clear drops them from the list.
            for (i = 0; i < ArrayList.Count; i++)
            {
              ((CFWRP_WI_AvailableList)ArrayList[i]).Free();
            }
            ArrayList.Clear();

            // Device info is read into the shared ctrl.wifi.deviceInfo object, and the scan table
            // is requested only when that read returns 0.
            wretc = CFWRP_WI_GetDeviceInfo(cf_AerialStar.AerialStar.ctrl.wifi.deviceId, cf_AerialStar.AerialStar.ctrl.wifi.deviceInfo);
            if (wretc == 0)
            {
              wretc = CFWRP_WI_GetAvailableList(cf_AerialStar.AerialStar.ctrl.wifi.deviceId, pWiFiAvailableListSize);
              if (wretc == 0)
              {
                // dwSize, filled by GetAvailableList, bounds the index. With a size of 0 no item
                // is read and wretc stays 0, so the pass still succeeds with an empty list.
                for (i = 0; i < pWiFiAvailableListSize.dwSize; i++)
                {
                  CFWRP_WI_AvailableList pWiFiAvailableItem = new CFWRP_WI_AvailableList();
                  // A failed read ends the loop with a nonzero wretc, which keeps the status at 0,
                  // so the whole scan is retried after the sleep. Items added before the failure
                  // stay in the list until that retry clears them.
                  wretc = CFWRP_WI_GetAvailableListItem(i, cf_AerialStar.AerialStar.ctrl.wifi.deviceId, pWiFiAvailableItem);
                  if (wretc != 0)
                  {
                    pWiFiAvailableItem = null;
                    break;
                  }
                  pWiFiAvailableItem.InitAllocData(0);
                  wretc = CFWRP_WI_GetMemAvailableListItem(i, cf_AerialStar.AerialStar.ctrl.wifi.deviceId, pWiFiAvailableItem);
                  if (wretc != 0)
                  {
                    pWiFiAvailableItem.Free();
                    pWiFiAvailableItem = null;
                    break;
                  }

                  // A level of 0 is counted as 1, and only levels 1 to 5 are kept. For example, 0
                  // becomes 1 and is added, while 7 is freed and left out.
                  if (pWiFiAvailableItem.dwLEVEL == 0)
                  {
                    pWiFiAvailableItem.dwLEVEL = 1;
                  }
                  if ((pWiFiAvailableItem.dwLEVEL >= 1) && (pWiFiAvailableItem.dwLEVEL <= 5))
                  {
                    ArrayList.Add(pWiFiAvailableItem);
                  }
                  else
                  {
                    pWiFiAvailableItem.Free();
                    pWiFiAvailableItem = null;
                  }
                }
                CFWRP_WI_FreeAvailableList(cf_AerialStar.AerialStar.ctrl.wifi.deviceId);
              }
            }

            // wretc holds the code of the last native call made. A failure in device info, the
            // table or an item gives 0 and a rescan on the next pass; a complete pass gives 2.
            _status = ((wretc != 0) ? 0 : 2);
          }
        }
        catch (Exception)
        {
        }

        // The ten-second sleep runs on every pass, also while waiting for doNext, so a stop
        // request can take up to that long to end the loop.
        Thread.Sleep(10000);
      }
    }

    /// <summary>
    /// 停止要求
    /// </summary>
    public void reqStop()
    {
      // Only sets the flag; the loop exits at its next check, after the current sleep.
      _shouldStop = true;
    }

    /// <summary>
    /// ステータス値取得
    /// </summary>
    /// <returns>ステータス値</returns>
    public int getStatus()
    {
      // Returns 0 while a scan is due or has failed, and 2 after a successful one.
      return (_status);
    }

    /// <summary>
    /// 次スキャン実行要求
    /// </summary>
    public void doNext()
    {
      // Asks for a new scan on the next pass; the list is left untouched until that pass clears
      // it.
      _status = 0;
    }
  }

  /// <summary>
  /// Lan機器情報取得クラス
  /// </summary>
  public class WorkerLan
  {
    //-# 値バックアップ

    private volatile bool _shouldStop;
    /// <summary>
    /// A value of 0 asks for a new adapter list. After each pass that does not throw, it is set to
    /// 1.
    /// </summary>
    private volatile int _status;

    /// <summary>
    /// updateLanDevice reads the current profile and then each of its devices in the same three
    /// steps: a plain Get, an Init on the object, then a GetMem call for the same target.
    /// </summary>
    [DllImport("CFWRP_CS.dll")]
    private static extern int CFWRP_NDS_GetCurrentProfileDevice([In] int index, [In, Out] CFWRP_NDS_PF_DEV ndsPF_DEV);

    [DllImport("CFWRP_CS.dll")]
    private static extern int CFWRP_NDS_GetCurrentProfile([In, Out] CFWRP_NDS_PF ndsPF);

    [DllImport("CFWRP_CS.dll")]
    private static extern int CFWRP_NDS_GetMemCurrentProfile([In, Out] CFWRP_NDS_PF ndsPF);

    [DllImport("CFWRP_CS.dll")]
    private static extern int CFWRP_NDS_GetMemCurrentProfileDevice([In] int index, [In, Out] CFWRP_NDS_PF_DEV ndsPF_DEV);

    [DllImport("CFWRP_CS.dll")]
    private static extern int CFWRP_NDS_GetCurrentProfileMemClear();

    /// <summary>
    /// 端末情報の取得
    /// </summary>
    public void getDeviceInfo()
    {
      // All Add, Clear and Count calls on the LAN list go through this synchronized wrapper.
      ArrayList ArrayList = ArrayList.Synchronized(cf_WiFiStar.WiFiStar.pLanNetwork_array);

      _shouldStop = false;
      _status = 0;
      while (_shouldStop == false)
      {
        try
        {
          if (_status == 0)
          {
            int i;
            // Items from the previous scan are released with Free before Clear removes them.
            for (i = 0; i < ArrayList.Count; i++)
            {
              ((CFWRP_LN_NetworkList)ArrayList[i]).Free();
            }
            ArrayList.Clear();

            // All interfaces are enumerated on each scan, but only Ethernet and GigabitEthernet
            // types go on to the description check.
            System.Net.NetworkInformation.NetworkInterface[] adapters = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in adapters)
            {
              if ((adapter.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet) || (adapter.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.GigabitEthernet))
              {
                // An adapter is kept when either stored description contains its Description as a
                // substring. A null slot never matches, so with both slots null the list stays
                // empty. The descriptions are those set by the updateLanDevice call at the end of
                // the previous pass.
                if ((((cf_AerialStar.AerialStar.ctrl.lan.description[0] != null) && (cf_AerialStar.AerialStar.ctrl.lan.description[0].Contains(adapter.Description) == true))) ||
                    (((cf_AerialStar.AerialStar.ctrl.lan.description[1] != null) && (cf_AerialStar.AerialStar.ctrl.lan.description[1].Contains(adapter.Description) == true))))
                {
                  CFWRP_LN_NetworkList pLanItem = new CFWRP_LN_NetworkList();
                  pLanItem.stDesc = adapter.Description;
                  pLanItem.stId = adapter.Id;
                  pLanItem.stName = adapter.Name.ToString();

                  // The physical address text is reformatted by CnvMac into lower-case pairs
                  // joined by dashes.
                  pLanItem.stMacAddr = CnvMac(adapter.GetPhysicalAddress().ToString());
                  // Speed is recorded only for an adapter that is Up; otherwise dbSpeed keeps
                  // whatever a new CFWRP_LN_NetworkList starts with.
                  if (adapter.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                  {
                    pLanItem.dbSpeed = adapter.Speed;
                  }

                  // The same properties object feeds the unicast loop and the DNS, DHCP, gateway
                  // and WINS loops below.
                  System.Net.NetworkInformation.IPInterfaceProperties p0 = adapter.GetIPProperties();
                  if ((adapter.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up) && (p0 != null))
                  {
                    // Each address overwrites the one before it, so the item ends up with the last
                    // unicast address. isIpCon is set if any address is longer than 7 characters
                    // and is neither link-local 169.254.x.x nor IPv6 link-local.
                    foreach (System.Net.NetworkInformation.UnicastIPAddressInformation p1 in p0.UnicastAddresses)
                    {
                      pLanItem.stIpAddr = p1.Address.ToString();
                      pLanItem.stSubnet = p1.IPv4Mask.ToString();
                      if ((pLanItem.stIpAddr.Length > 7) && (false == pLanItem.stIpAddr.StartsWith("169.254.")) && (false == p1.Address.IsIPv6LinkLocal))
                      {
                        pLanItem.isIpCon = true;
                      }
                    }
                  }
                  // As with the unicast addresses, each of these loops overwrites its field, so
                  // the last DNS, DHCP, gateway and WINS entry listed is the one stored. An empty
                  // collection leaves the field unset.
                  foreach (System.Net.IPAddress p2 in p0.DnsAddresses)
                  {
                    pLanItem.stDns = p2.ToString();
                  }
                  foreach (System.Net.IPAddress p3 in p0.DhcpServerAddresses)
                  {
                    pLanItem.stDhcp = p3.ToString();
                  }
                  foreach (System.Net.NetworkInformation.GatewayIPAddressInformation p4 in p0.GatewayAddresses)
                  {
                    pLanItem.stGateway = p4.Address.ToString();
                  }
                  foreach (System.Net.IPAddress p5 in p0.WinsServersAddresses)
                  {
                    pLanItem.stWins = p5.ToString();
                  }

                  // isAutoIp is true only when IPv4 automatic private addressing is both enabled
                  // and active. It stays unset for adapters without IPv4 support or without IPv4
                  // properties.
                  if (adapter.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4))
                  {
                    System.Net.NetworkInformation.IPInterfaceProperties p6 = adapter.GetIPProperties();
                    System.Net.NetworkInformation.IPv4InterfaceProperties p7 = p6.GetIPv4Properties();
                    if (p7 != null)
                    {
                      pLanItem.isAutoIp = p7.IsAutomaticPrivateAddressingActive && p7.IsAutomaticPrivateAddressingEnabled;
                    }
                  }
                  ArrayList.Add(pLanItem);

                  p0 = null;
                }
              }
            }

            // The status becomes 1 even when no adapter matched, so an empty list counts as a
            // finished result. An exception skips this step and keeps the status at 0.
            _status = 1;
          }
        }
        catch (Exception)
        {
        }

        // Runs after every pass whatever the status, so the device IDs and descriptions that the
        // next scan filters on are refreshed every ten seconds. Its return value is not used here.
        updateLanDevice();
        Thread.Sleep(10000);
      }
    }

    /// <summary>
    /// 機器情報update
    /// </summary>
    public int updateLanDevice()
    {
      CFWRP_NDS_PF ndsPF = new CFWRP_NDS_PF();
      // All four slots are cleared first. If a profile call then fails, they stay null and the
      // next scan matches no adapter.
      cf_AerialStar.AerialStar.ctrl.lan.deviceId[0] = null;
      cf_AerialStar.AerialStar.ctrl.lan.deviceId[1] = null;
      cf_AerialStar.AerialStar.ctrl.lan.description[0] = null;
      cf_AerialStar.AerialStar.ctrl.lan.description[1] = null;

      int wretc = CFWRP_NDS_GetCurrentProfile(ndsPF);
      if (wretc != 0)
      {
        return (wretc);
      }

      // InitPF(0) runs on the object between the plain call and the GetMem call. DEV_dwDeviceSize
      // is read from the object after the second call.
      ndsPF.InitPF(0);
      wretc = CFWRP_NDS_GetMemCurrentProfile(ndsPF);
      if (wretc != 0)
      {
        return (wretc);
      }

      //-- lanのDeviceIDは、Type=Ethernet/WIRE_LESS性での非ワイヤレスローカル接続
      for (int i = 0; i < ndsPF.DEV_dwDeviceSize; i++)
      {
        CFWRP_NDS_PF_DEV ndsPF_DEV = new CFWRP_NDS_PF_DEV();
        wretc = CFWRP_NDS_GetCurrentProfileDevice(i, ndsPF_DEV);
        // A failure ends the search and keeps any slot already filled; its code becomes the return
        // value.
        if (wretc != 0)
        {
          break;
        }
        ndsPF_DEV.InitPF_DEV(0);

        wretc = CFWRP_NDS_GetMemCurrentProfileDevice(i, ndsPF_DEV);
        if (wretc != 0)
        {
          break;
        }

        // Devices with dwType 0 and fWiFi 0 fill the first free slot in order. The loop stops as
        // soon as the second slot is taken, so a third such device is ignored.
        if ((ndsPF_DEV.dwType == 0) && (ndsPF_DEV.fWiFi == 0))
        {
          if (cf_AerialStar.AerialStar.ctrl.lan.deviceId[0] == null)
          {
            cf_AerialStar.AerialStar.ctrl.lan.deviceId[0] = ndsPF_DEV.stDevID;
            cf_AerialStar.AerialStar.ctrl.lan.description[0] = ndsPF_DEV.stDesc;
          }
          else if (cf_AerialStar.AerialStar.ctrl.lan.deviceId[1] == null)
          {
            cf_AerialStar.AerialStar.ctrl.lan.deviceId[1] = ndsPF_DEV.stDevID;
            cf_AerialStar.AerialStar.ctrl.lan.description[1] = ndsPF_DEV.stDesc;
            break;
          }
        }
      }

      // Reached after the device loop, also when a device query failed and ended it, so the
      // native profile memory is released; the earlier error returns skip it.
      CFWRP_NDS_GetCurrentProfileMemClear();

      // Returns 0 unless the last device call made failed. A loop that ends by filling the second
      // slot or by running out of devices returns 0.
      return (wretc);
    }

    /// <summary>
    /// Mac
    /// </summary>
    public string CnvMac(string macAddress)
    {
      if (macAddress == null)
      {
        return (null);
      }

      // value starts as a single space, which the final Trim removes again.
      string value = new string(' ', 1);

      // A dash follows each odd index except the last. For 0A1B2C, indexes 1 and 3 get one, giving
      // 0A-1B-2C, which ToLower turns into 0a-1b-2c. An odd-length input such as ABC gives ab-c,
      // and an empty one gives an empty string.
      for (int i = 0; i < macAddress.Length; i++)
      {
        value += macAddress.Substring(i, 1);
        if (((i % 2) != 0) && (i != macAddress.Length - 1))
        {
          value += "-";
        }
      }
      return (value.ToLower().Trim());
    }

    /// <summary>
    /// 停止要求
    /// </summary>
    public void reqStop()
    {
      // The loop finishes its current pass, including updateLanDevice and the sleep, before it
      // ends.
      _shouldStop = true;
    }

    /// <summary>
    /// ステータス値取得
    /// </summary>
    /// <returns>ステータス値</returns>
    public int getStatus()
    {
      return (_status);
    }

    /// <summary>
    /// 次スキャン実行要求
    /// </summary>
    public void doNext()
    {
      _status = 0;
    }
  }

  /// <summary>
  /// Wimax機器情報取得クラス
  /// </summary>
  public class WorkerWimax
  {
    /// <summary>
    /// When the status is set, this code is treated like success, so a pass that ends with it still
    /// gives 4.
    /// </summary>
    private const int E_STOP_SERVICE = 2;
    /// <summary>
    /// Returned by GetScanList while the scan is not finished. It leaves _pending set, so the next
    /// pass, one second later, polls again without calling StartScan.
    /// </summary>
    private const int E_NOT_COMPLETE = 0x0000FF01;
    private const int E_NOT_WORKING = 0x0000FF02;

    //-# 値バックアップ

    private volatile bool _shouldStop;
    /// <summary>
    /// True between a successful StartScan and the first GetScanList that succeeds or fails with
    /// anything but E_NOT_COMPLETE; while it is set, the loop polls every second instead of every
    /// ten.
    /// </summary>
    private volatile bool _pending;
    /// <summary>
    /// A value of 0 asks for a pass, and it stays 0 while a scan is pending. It becomes 4 when the
    /// pass ends with code 0 or E_STOP_SERVICE.
    /// </summary>
    private volatile int _status;

    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WM_GetSystemStatus([In, Out] CFWRP_AR_Status pStatus);

    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WM_StartScan();

    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WM_GetScanList([In, Out] CFWRP_AR_Size pScanListSize);

    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WM_GetScanListItem([In] int iIndex, [In, Out] CFWRP_WM_ScanList pScanList);

    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WM_GetMemScanListItem([In] int iIndex, [In, Out] CFWRP_WM_ScanList pScanList);

    [DllImport("CFWRPAR_CS.dll")]
    private static extern int CFWRP_WM_FreeScanList();

    /// <summary>
    /// 端末情報の取得
    /// </summary>
    public void getDeviceInfo()
    {
      int wretc = 0;
      int i;
      CFWRP_AR_Status pStatus = new CFWRP_AR_Status();
      CFWRP_AR_Size pScanListSize = new CFWRP_AR_Size();
      ArrayList ArrayList = ArrayList.Synchronized(cf_WiFiStar.WiFiStar.pScanList_array);

      _shouldStop = false;
      _status = 0;
      _pending = false;
      while (_shouldStop == false)
      {
        try
        {
          if (_status == 0)
          {
            wretc = CFWRP_WM_GetSystemStatus(pStatus);
            // A scan runs only when the system status call succeeds and iStatus is none of 0, 4,
            // 12 and 13. In every other case the list is emptied and any pending scan is
            // abandoned.
            if ((wretc == 0) && (pStatus.iStatus != 0) && (pStatus.iStatus != 4) && (pStatus.iStatus != 12) && (pStatus.iStatus != 13))
            {
              // A new scan starts only when none is pending. The old items are freed and removed
              // first, so the list is empty while the scan runs.
              if (_pending == false)
              {
                for (i = 0; i < ArrayList.Count; i++)
                {
                  ((CFWRP_WM_ScanList)ArrayList[i]).Free();
                }
                ArrayList.Clear();

                wretc = CFWRP_WM_StartScan();
                if (wretc == 0)
                {
                  _pending = true;
                }
              }
              // Reached in the same pass right after a successful StartScan, so a scan that has
              // already finished is read at once.
              if (_pending == true)
              {
                wretc = CFWRP_WM_GetScanList(pScanListSize);
                if (wretc == 0)
                {
                  _pending = false;

                  for (i = 0; i < pScanListSize.dwSize; i++)
                  {
                    CFWRP_WM_ScanList pScanItem = new CFWRP_WM_ScanList();
                    wretc = CFWRP_WM_GetScanListItem(i, pScanItem);
                    if (wretc != 0)
                    {
                      pScanItem = null;
                      break;
                    }
                    pScanItem.InitAllocData(0);
                    wretc = CFWRP_WM_GetMemScanListItem(i, pScanItem);
                    if (wretc != 0)
                    {
                      pScanItem.Free();
                      pScanItem = null;
                      break;
                    }
                    // dwRssi is handled like the Wi-Fi level: 0 is raised to 1, values 1 to 5 are
                    // kept, and any other value is freed and left out.
                    if (pScanItem.dwRssi == 0)
                    {
                      pScanItem.dwRssi = 1;
                    }
                    if ((pScanItem.dwRssi >= 1) && (pScanItem.dwRssi <= 5))
                    {
                      ArrayList.Add(pScanItem);
                    }
                    else
                    {
                      pScanItem.Free();
                      pScanItem = null;
                    }
                  }
                  // Called after reading the items, also when a failing item call ended the loop.
                  CFWRP_WM_FreeScanList();
                }
                else if (wretc != E_NOT_COMPLETE)
                {
                  // Any other failure drops the pending scan. The status stays 0, and the next
                  // pass ten seconds later starts a fresh scan.
                  _pending = false;
                }
              }
            }
            else
            {
              _pending = false;
              for (i = 0; i < ArrayList.Count; i++)
              {
                ((CFWRP_WM_ScanList)ArrayList[i]).Free();
              }
              ArrayList.Clear();
            }

            // For example, GetScanList returning E_NOT_COMPLETE gives status 0 with _pending still
            // true, so the next pass polls again. When it later returns 0 and every item is read,
            // the status becomes 4. An excluded iStatus with a successful status call also gives
            // 4, with an empty list.
            _status = (((wretc == 0) || (wretc == E_STOP_SERVICE)) ? 4 : 0);
          }
        }
        catch (Exception)
        {
        }

        Thread.Sleep((_pending == true) ? 1000 : 10000);
      }
    }

    /// <summary>
    /// 停止要求
    /// </summary>
    public void reqStop()
    {
      _shouldStop = true;
    }

    /// <summary>
    /// ステータス値取得
    /// </summary>
    /// <returns>ステータス値</returns>
    public int getStatus()
    {
      return (_status);
    }

    /// <summary>
    /// 次スキャン実行要求
    /// </summary>
    public void doNext()
    {
      // If no scan is pending, the next pass starts a new scan, which first clears the list.
      _status = 0;
    }
  }

  /// <summary>
  /// WWAN機器情報取得クラス
  /// </summary>
  public class WorkerMbn
  {
    private const long E_LICENSE                 = -2147023834L;  // Windows 以外の OS インストール済みコンピュータ上の非互換または無効なソフトウェア。
    private const long E_AUTOMATION              = -2147024726L;  // モバイルブロードバンドマネージャー      サービスが利用不可。
    private const long E_PENDING                 = -2147483638L;  // 操作が保留中。
    private const long E_MBN_SIM_NOT_INSERTED    = -2141945334L;

    private volatile bool _shouldStop;
    /// <summary>
    /// Used as the retry flag of the GetVisibleProviders loop. It is set before that loop and
    /// cleared when providers were read or an error other than E_PENDING occurred.
    /// </summary>
    private volatile bool _pending;
    /// <summary>
    /// A value of 0 asks for a pass. It becomes 8 when the pass ends with hr at 0 or above.
    /// </summary>
    private volatile int _status;

    /// <summary>
    /// 端末情報の取得
    /// </summary>
    public void getDeviceInfo()
    {
      ArrayList ArrayList = ArrayList.Synchronized(cf_WiFiStar.WiFiStar.pProviderList_array);
      // One interface manager is created per getDeviceInfo call and reused on every pass.
      MbnApi.MbnInterfaceManager CoIntMgr = new MbnApi.MbnInterfaceManagerClass();
      MbnApi.IMbnInterfaceManager pMgr = CoIntMgr;
      MbnApi.IMbnInterface pIface;
      MbnApi.IMbnConnection pCon;
      MbnApi.IMbnSignal pSignal;
      MbnApi.IMbnRegistration pMbnRegistration;
      Array pInterfaces, pVisiblePds;
      // hr carries the last COM error code seen and decides the status at the end of a pass. It is
      // reset only before ScanNetwork and before each GetVisibleProviders attempt, so its final
      // value comes from the last interface handled.
      long hr = 0;
      int i, j, t;
      uint iScanLen, iVisiblePdsLen, strength;
      string sState = null;
      MbnApi.MBN_ACTIVATION_STATE MbActvState = 0;

      _shouldStop = false;
      _status = 0;
      while (_shouldStop == false)
      {
        if (_status == 0)
        {
          _pending = false;
          for (i = 0; i < ArrayList.Count; i++)
          {
            ((CFWRP_MB_ProviderList)ArrayList[i]).Free();
          }
          ArrayList.Clear();

          try
          {
            // Every interface the manager reports is handled in turn. A COMException from
            // GetInterfaces, or one not caught inside the loop, ends the pass in the outer catch.
            pInterfaces = pMgr.GetInterfaces();
            for (i = 0; i < pInterfaces.Length; i++)
            {
              pIface = (MbnApi.IMbnInterface)pInterfaces.GetValue(i);
              // Casting the COM object to IMbnSignal, and later to IMbnRegistration, queries it
              // for that interface.
              pSignal = (MbnApi.IMbnSignal)pIface;
              pCon = pIface.GetConnection();
              try
              {
                pIface.GetInterfaceCapability();
              }
              catch (System.NullReferenceException)
              {
              }
              catch (System.Runtime.InteropServices.COMException)
              {
              }

              try
              {
                hr = 0;
                // Providers are read only when ScanNetwork does not throw. A failure leaves its
                // error code in hr and moves on to the next interface.
                pIface.ScanNetwork(out iScanLen);
              }
              catch (System.Runtime.InteropServices.COMException e)
              {
                hr = e.ErrorCode;
              }
              if (hr == 0)
              {
                try
                {
                  // A failed read counts as strength 0, which strength2level maps to level 1.
                  strength = pSignal.GetSignalStrength();
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                  strength = 0;
                }
                try
                {
                  pCon.GetConnectionState(out MbActvState, out sState);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                  // Resetting to 0 on failure keeps the value from a previous interface or pass
                  // from being reused.
                  MbActvState = 0;
                }
                try
                {
                  pMbnRegistration = (MbnApi.IMbnRegistration)pIface;
                  pMbnRegistration.GetProviderName();
                  pMbnRegistration.GetRoamingText();
                  pMbnRegistration.GetRegisterState();
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
                t = 0;
                _pending = true;
                // At most five attempts are made, and E_PENDING waits one second before the next
                // one. For example, three pending results and then a success add the providers on
                // the fourth attempt. After five E_PENDING results, hr stays E_PENDING, which is
                // negative, so the status remains 0.
                while ((_pending == true) && (t < 5))
                {
                  try
                  {
                    hr = 0;
                    pVisiblePds = pIface.GetVisibleProviders(out iVisiblePdsLen);
                    for (j = 0; j < pVisiblePds.Length; j++)
                    {
                      CFWRP_MB_ProviderList pProviderItem = new CFWRP_MB_ProviderList();
                      MbnApi.MBN_PROVIDER mbnPD = (MbnApi.MBN_PROVIDER)pVisiblePds.GetValue(j);

                      pProviderItem.stInterfaceId = pIface.InterfaceID;
                      pProviderItem.stProviderName = mbnPD.providerName;
                      pProviderItem.dwProviderState = mbnPD.providerState;
                      // Every provider of one interface gets the same level, taken from that
                      // interface's signal strength.
                      pProviderItem.dwSignalStrength = strength2level(strength);

                      //-- MBN_PROVIDER.providerId
                      //-- MBN_PROVIDER.providerState
                      //--   MBN_PROVIDER_VISIBLE   = 1, // プロバイダーは検出可能な範囲内。 
                      //--   MBN_PROVIDER_DENIED    = 16 // プロバイダーの接続は、拒否リストに登録されたため拒否。
                      if (((mbnPD.providerState & 1) != 0 /*Visible*/) || (mbnPD.providerState & 16) != 0 /* Denied*/)
                      {
                        // A provider counts as connected when the interface is activated, or when
                        // a dial-up connection whose device name equals ctrl.mbn.description[1] is
                        // up.
                        if (MbActvState == MbnApi.MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_ACTIVATED)
                        {
                          pProviderItem.dwConnectionState = 1;
                        }
                        else if (isLinkup(cf_AerialStar.AerialStar.ctrl.mbn.description[1]) == true)
                        {
                          pProviderItem.dwConnectionState = 1;
                        }
                      }
                      if (pProviderItem.dwSignalStrength == 0)
                      {
                        pProviderItem.dwSignalStrength = 1;
                      }
                      if ((pProviderItem.dwSignalStrength >= 1) && (pProviderItem.dwSignalStrength <= 5))
                      {
                        ArrayList.Add(pProviderItem);
                      }
                      else
                      {
                        pProviderItem.Free();
                        pProviderItem = null;
                      }
                    }
                    // Success leaves the retry loop at once through break, before t is counted.
                    _pending = false;
                    break;
                  }
                  catch (System.Runtime.InteropServices.COMException e)
                  {
                    hr = e.ErrorCode;
                  }

                  if (hr == E_PENDING)
                  {
                    Thread.Sleep(1000);
                  }
                  else if (hr == E_AUTOMATION) /* モバイルブロードバンドマネージャー サービスが利用不可 */
                  {
                    // When the broadband service is unavailable, one entry named from
                    // ctrl.mbn.description[0] is added, and hr is reset to 0 so the pass still
                    // counts as successful.
                    CFWRP_MB_ProviderList pProviderItem = new CFWRP_MB_ProviderList();

                    pProviderItem.stInterfaceId = pIface.InterfaceID;
                    pProviderItem.stProviderName    = cf_AerialStar.AerialStar.ctrl.mbn.description[0];
                    pProviderItem.dwSignalStrength  = strength2level(strength);
                    if (MbActvState == MbnApi.MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_ACTIVATED)
                    {
                      pProviderItem.dwConnectionState = 1;
                    }
                    else if (isLinkup(cf_AerialStar.AerialStar.ctrl.mbn.description[1]) == true)
                    {
                      pProviderItem.dwConnectionState = 1;
                    }
                    ArrayList.Add(pProviderItem);

                    hr = 0;
                    _pending = false;
                  }
                  else if (hr != 0)
                  {
                    // Any other error ends the retries and stays in hr.
                    _pending = false;
                  }
                  t++;
                }
              }
            }
          }
          catch (System.Runtime.InteropServices.COMException e)
          {
            hr = e.ErrorCode;
          }

          // This also runs when the last interface ended with this code. The entry is built from
          // the stored deviceId[1] and description[1], with level strength2level(1), which is 1.
          if (hr == E_LICENSE) /* OS が MBN サビスをサポートしていない */
          {
            CFWRP_MB_ProviderList pProviderItem = new CFWRP_MB_ProviderList();

            pProviderItem.stInterfaceId    = cf_AerialStar.AerialStar.ctrl.mbn.deviceId[1];
            pProviderItem.stProviderName   = cf_AerialStar.AerialStar.ctrl.mbn.description[1];
            pProviderItem.dwSignalStrength = strength2level(1);
            if (isLinkup(cf_AerialStar.AerialStar.ctrl.mbn.description[1]) == true)
            {
              pProviderItem.dwConnectionState = 1;
            }

            ArrayList.Add(pProviderItem);
            hr = 0;
          }

          // An hr of 0 or above gives 8, including after the resets in the E_AUTOMATION and
          // E_LICENSE branches. A negative COM error keeps 0, and the pass runs again after the
          // sleep.
          _status = ((hr >= 0) ? 8 : 0);
        }

        Thread.Sleep(10000);
      }
    }

    /// <summary>
    /// RSSI信号強度→アンテナレベル(1～5)
    /// </summary>
    public uint strength2level(uint strength)
    {
      uint ret;

      // Levels step every 5 from 10: 9 gives 1, 12 gives 2, 24 gives 4, and 25 or more gives 5.
      if (strength < 10)
      {
        ret = 1;
      }
      else if (strength < 15)
      {
        ret = 2;
      }
      else if (strength < 20)
      {
        ret = 3;
      }
      else if (strength < 25)
      {
        ret = 4;
      }
      else
      {
        ret = 5;
      }

      return (ret);
    }

    /// <summary>
    /// ダイアルアップL3linkup確認
    /// </summary>
    public bool isLinkup(string description)
    {
      bool ret = false;

      int connected = 0;
      cfRAS.RAS.InternetGetConnectedState(ref connected, 0);

      int count = 0;
      // The array has room for 256 connections. Only the first element's dwSize is set, and size
      // is passed as the byte length of the whole array.
      cfRAS.RAS.RASCONN[] items = new cfRAS.RAS.RASCONN[256];
      items.Initialize();
      items[0].dwSize = Marshal.SizeOf(typeof(cfRAS.RAS.RASCONN));
      int size = items[0].dwSize * items.Length;

      System.Collections.Hashtable SourceHT = new System.Collections.Hashtable();
      try
      {
        // count receives the number of connections filled in. Entries with a zero handle are
        // skipped.
        cfRAS.RAS.RasEnumConnections(items, ref size, ref count);
        for (int i = 0; i < count; i++)
        {
          cfRAS.RAS.RASCONN item = items[i];

          if (item.hrasconn == System.IntPtr.Zero)
          {
            continue;
          }

          cfRAS.RAS.RASCONNSTATUS status = new cfRAS.RAS.RASCONNSTATUS();
          status.dwSize = Marshal.SizeOf(typeof(cfRAS.RAS.RASCONNSTATUS));
          cfRAS.RAS.RasGetConnectStatus(item.hrasconn, ref status);
          // The table maps each device name to its entry name. Hashtable.Add throws on a repeated
          // device name, and the catch then ends the enumeration, keeping the names collected so
          // far.
          SourceHT.Add(item.szDeviceName, item.szEntryName);
        }
      }
      catch (System.Exception)
      {
      }

      foreach (System.Collections.DictionaryEntry entry in SourceHT)
      {
        try
        {
          // A match needs description to equal a device name under string.CompareTo. A null
          // description throws inside the try, so the method returns false.
          if ((entry.Key != null) && (description.CompareTo(entry.Key.ToString()) == 0))
          {
            ret = true;
            break;
          }
        }
        catch (System.Exception)
        {
        }
      }
      return (ret);
    }

    /// <summary>
    /// 停止要求
    /// </summary>
    public void reqStop()
    {
      _shouldStop = true;
    }

    /// <summary>
    /// ステータス値取得
    /// </summary>
    /// <returns>ステータス値</returns>
    public int getStatus()
    {
      return (_status);
    }

    /// <summary>
    /// 次スキャン実行要求
    /// </summary>
    public void doNext()
    {
      _status = 0;
    }
  }

  /// <summary>
  /// Gps機器情報取得クラス
  /// </summary>
  public class WorkerGps
  {
    //-# 値バックアップ

    private volatile bool _shouldStop;
    /// <summary>
    /// Set to 16 once a report is read with code 0. Otherwise it stays 0, and the read is retried
    /// about ten seconds later.
    /// </summary>
    private volatile int _status;

    [DllImport("CFWRPAR_CS.dll")]
    private static extern long CFWRP_GPS_InitReport();

    [DllImport("CFWRPAR_CS.dll")]
    private static extern void CFWRP_GPS_UninitReport();

    [DllImport("CFWRPAR_CS.dll")]
    private static extern long CFWRP_GPS_LatLongReport([In, Out] CFWRP_GP_LocationReport pReport);

    /// <summary>
    /// 端末情報の取得
    /// </summary>
    public void getDeviceInfo()
    {
      ArrayList ArrayList = ArrayList.Synchronized(cf_WiFiStar.WiFiStar.pLocationReport_array);
      int wretc = 0;

      _shouldStop = false;
      _status = 0;
      // Paired with UninitReport after the loop; each runs once per getDeviceInfo call.
      CFWRP_GPS_InitReport();
      while (_shouldStop == false)
      {
        if (_status == 0)
        {
          // The list holds at most one report. It is cleared before each read and gets the new
          // report only when the call returns 0.
          ArrayList.Clear();

          CFWRP_GP_LocationReport pReport = new CFWRP_GP_LocationReport();
          // The long result is cast to int before it is compared with 0.
          wretc = (int)CFWRP_GPS_LatLongReport(pReport);
          if (wretc == 0)
          {
            ArrayList.Add(pReport);
          }

          _status = ((wretc == 0)? 16 : 0);
        }

        // Sleeping in one-second steps and checking _shouldStop after each lets reqStop end the
        // loop within about a second, instead of after a full ten-second sleep.
        for (int i = 0; (i < 10) && (_shouldStop == false); i++)
        {
          Thread.Sleep(1000);
        }
      }
      CFWRP_GPS_UninitReport();
    }

    /// <summary>
    /// 停止要求
    /// </summary>
    public void reqStop()
    {
      _shouldStop = true;
    }

    /// <summary>
    /// ステータス値取得
    /// </summary>
    /// <returns>ステータス値</returns>
    public int getStatus()
    {
      return (_status);
    }

    /// <summary>
    /// 次スキャン実行要求
    /// </summary>
    public void doNext()
    {
      // Asks for a new report on the next pass, which first clears the list.
      _status = 0;
    }
  }
}
