/*
 * Keeps a set of animated network and GPS "stars" in step with the device lists held in the static
 * arrays at the end of the class, and works out where each star sits on five concentric rings.
 * analyzeDeviceInfo uses bit flags to choose which per-type passes to run. Each pass drops
 * duplicate entries, updates matching stars, queues new stars in create_array and sends vanished
 * ones to remove_array. Shared state lives in AerialStar.wifi: star_array holds one list per ring
 * for stars that are resting or sliding, and create_array, change_array and remove_array hold
 * stars flying in, between rings or out. updateMovingStar and updateNormalStar each advance the
 * animation one tick and return the stars they moved; angles index a 1440-step circle and levels 1
 * to 5 index ring arrays as level - 1.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

using cfTcpip;
using cfMuiString;
using cf_AerialStar;

namespace cf_WiFiStar
{
	/// <summary>
	/// WiFiStarクラス。
	/// </summary>
	public class WiFiStar
	{
		/// <summary>
		/// Ring radius in pixels for levels 1 to 5, indexed by level - 1, so a higher level sits
		/// nearer the centre: level 1 is 228 and level 5 is 80. Flying stars move move_radius
		/// toward these values, and removal starts from them.
		/// </summary>
		private double[] level_radius = new double[] { 228, 192, 154, 118, 80 };

		/// <summary>
		/// 装置情報を分析します。
		/// </summary>
		/// <param name="status">0x01=有線、0x02=無線、0x04=WiMAX、0x08=3G、0x10=GPS</param>
		public void analyzeDeviceInfo(int status)
		{
			// Each set bit runs its own pass, in this order with wireless before wired, and a
			// status of zero does nothing. Each pass clears and refills only its own connected
			// slot.
			if ((status & 0x00002) != 0x00000) { wlnAnalyzeDeviceInfo(); }
			if ((status & 0x00001) != 0x00000) { lanAnalyzeDeviceInfo(); }
			if ((status & 0x00004) != 0x00000) { wmxAnalyzeDeviceInfo(); }
			if ((status & 0x00008) != 0x00000) { mbnAnalyzeDeviceInfo(); }
			if ((status & 0x00010) != 0x00000) { gpsAnalyzeDeviceInfo(); }
		}
		/// <summary>
		/// Matches the wireless list against devType 2 stars using SSID, COMM1 and 802.11 type
		/// together as the key. The first entry with a given key wins, so one SSID seen on two
		/// types gives two stars. The star snapshot holds the same objects as the shared lists, so
		/// changes made to a star here are seen there too.
		/// </summary>
		public void wlnAnalyzeDeviceInfo()
		{
			// 表示対象データを取得
			ArrayList availables = new ArrayList();
			ArrayList stars = getAllStarArray();
			// Only the input list is locked here; the star lists in AerialStar.wifi are read and
			// changed without this lock.
			lock (pAvailableItem_array.SyncRoot)
			{
				// 戻り値分のデータを取得
				for (int p = 0; p < pAvailableItem_array.Count; p++)
				{
					CFWRP_WI_AvailableList info = (CFWRP_WI_AvailableList)pAvailableItem_array[p];

					// 重複チェック
					int k;
					for (k = 0; k < availables.Count; k++)
					{
						CFWRP_WI_AvailableList info1 = (CFWRP_WI_AvailableList)availables[k];
						if (info.stSSID.CompareTo(info1.stSSID) == 0
							&& info.stCOMM1.CompareTo(info1.stCOMM1) == 0
							&& info.dw802_11TYPE == info1.dw802_11TYPE)
						{
							break;
						}
					}
					// k reaching the count means no earlier entry has this key, so this is its
					// first occurrence.
					if (k >= availables.Count) {
						availables.Add(info);
					}
				}

				// 情報を取り出した時点で未接続におく
				AerialStar.ctrl.wifi.connected = null;

				// connected was cleared just above, so the first entry with dwCON equal to 1 whose
				// star is at rest claims it; if there is no such entry, it stays null.
				for (int p = 0; p < availables.Count; p++)
				{
					CFWRP_WI_AvailableList info = (CFWRP_WI_AvailableList)availables[p];

					// 現在使われている空きWLAN情報一覧のうち、無線接続情報と合致するものを探す
					int o;
					for (o = 0; o < stars.Count; o++)
					{
						WIFI_INFO star = (WIFI_INFO)stars[o];
						// Stars of other types are skipped, so a wireless entry can only match a
						// devType 2 star.
						if (star.devType != 2) { continue; }
						if (info.stSSID.CompareTo(star.wifi.stSSID) != 0
							|| info.stCOMM1.CompareTo(star.wifi.stCOMM1) != 0
							|| info.dw802_11TYPE != star.wifi.dw802_11TYPE) { continue; }

						// HACK: ステータスが正常値でなければ、そのまま終了
						if (star.status != 2
							&& star.status != 4)
						{
							// A matched star that is being created, changing rings or leaving is
							// left alone this pass. Because the loop breaks instead of running
							// out, o stays below the count and no second star is made for the
							// entry.
							break;
						}

						// 接続情報
						bool bConfig = (info.dwCON == 1);
						if (bConfig) {
							if (AerialStar.ctrl.wifi.connected == null) {
								AerialStar.ctrl.wifi.connected = star.obj;
							}
						}

						// setStarArray writes the star back into its ring by index; only status 2
						// and 4 stars get here, and those are the ones in star_array.
						if (star.IsConfig != bConfig)
						{
							star.IsConfig = bConfig;
							setStarArray(star);
						}

						// レベルが同じであれば変更なし
						if (info.dwLEVEL == star.level)
						{
							break;
						}

						// 感度に変化があった
						changeAerialStar(star.level, getStarIndex(star), info.dwLEVEL);
						// changeAerialStar has taken the star off its ring and queued it in
						// change_array with dwLEVEL as the target ring, so dwLEVEL has to be a
						// level from 1 to 5.
						break;
					}
					// o reaching the count means no devType 2 star in any list has this key,
					// including leaving stars, so a new star is queued in create_array.
					if (o >= stars.Count)
					{
						// 現在表示なし、新規に作成する
						createAerialStar(2, info);
					}
				}
				// New stars from this pass, together with any still flying in, are spread evenly
				// around the circle before the removal check.
				sortCreStar();

				// いなくなった空きWLAN情報一覧があるか
				for (int o = 0; o < stars.Count; o++)
				{
					// Every devType 2 star in the snapshot whose key is missing from the
					// deduplicated list goes to removeAerialStar, whichever list holds it.
					WIFI_INFO star = (WIFI_INFO)stars[o];

					// 無線のみを対象
					if (star.devType != 2) { continue; }

					int p;
					for (p = 0; p < availables.Count; p++)
					{
						CFWRP_WI_AvailableList info = (CFWRP_WI_AvailableList)availables[p];
						if (info.stSSID.CompareTo(star.wifi.stSSID) == 0
							&& info.stCOMM1.CompareTo(star.wifi.stCOMM1) == 0
							&& info.dw802_11TYPE == star.wifi.dw802_11TYPE)
						{
							break;
						}
					}
					if (p >= availables.Count)
					{
						removeAerialStar(star);
					}
				}

				// Only the temporary lists are emptied; the star objects stay in AerialStar.wifi.
				availables.Clear();
				stars.Clear();
				availables = null;
				stars = null;
			}
		}
		/// <summary>
		/// Same shape as the wireless pass, for devType 1 and keyed on name plus MAC address.
		/// Differences: isIpCon sets the configured flag, up to two connected stars are remembered,
		/// and the label is rebuilt when the flag, speed or IP changes. A new star is made only
		/// while fewer than two LAN stars exist.
		/// </summary>
		public void lanAnalyzeDeviceInfo()
		{
			// 表示対象データを取得
			ArrayList networks = new ArrayList();
			ArrayList stars = getAllStarArray();
			lock (pLanNetwork_array.SyncRoot)
			{
				// 戻り値分のデータを取得
				for (int p = 0; p < pLanNetwork_array.Count; p++)
				{
					CFWRP_LN_NetworkList info = (CFWRP_LN_NetworkList)pLanNetwork_array[p];

					// 重複チェック
					int k;
					for (k = 0; k < networks.Count; k++)
					{
						CFWRP_LN_NetworkList info1 = (CFWRP_LN_NetworkList)networks[k];
						if (info.stName.CompareTo(info1.stName) == 0
							&& info.stMacAddr.CompareTo(info1.stMacAddr) == 0)
						{
							break;
						}
					}
					if (k >= networks.Count)
					{
						networks.Add(info);
					}
				}

				// 情報を取り出した時点で未接続におく
				AerialStar.ctrl.lan.connected[0] = AerialStar.ctrl.lan.connected[1] = null;

				for (int p = 0; p < networks.Count; p++)
				{
					CFWRP_LN_NetworkList info = (CFWRP_LN_NetworkList)networks[p];

					// 現在使われているネットワーク情報一覧のうち、有線接続情報と合致するものを探す
					int o;
					for (o = 0; o < stars.Count; o++)
					{
						WIFI_INFO star = (WIFI_INFO)stars[o];
						if (star.devType != 1) { continue; }
						if (info.stName.CompareTo(star.lan.stName) != 0
							|| info.stMacAddr.CompareTo(star.lan.stMacAddr) != 0) { continue; }

						// HACK: ステータスが正常値でなければ、そのまま終了
						if (star.status != 2
							&& star.status != 4)
						{
							break;
						}

						// IPアドレスを持っているかどうか
						// ３G、WiMAX がありうるため、２つは覚えておくこと
						bool bConfig = info.isIpCon;
						// The first two at-rest LAN stars with an IP connection fill connected[0]
						// and then connected[1]; a third one is not recorded.
						if (bConfig) {
							if (AerialStar.ctrl.lan.connected[0] == null) {
								AerialStar.ctrl.lan.connected[0] = star.obj;
							} else if (AerialStar.ctrl.lan.connected[1] == null) {
								AerialStar.ctrl.lan.connected[1] = star.obj;
							}
						}

						// 変更チェック
						if (star.IsConfig == bConfig
							&& star.lan.dbSpeed == info.dbSpeed
							&& star.lan.stIpAddr == info.stIpAddr)
						{
							// Nothing is rewritten when the flag, speed and IP address all match.
							// The IP check is string equality, so two nulls count as equal.
							break;
						}
						star.IsConfig = bConfig;
						star.lan.dbSpeed = info.dbSpeed;

						if (info.stIpAddr != null)
						{
							// The padded string is replaced by the next assignment, so the field
							// ends up holding info.stIpAddr itself; a null address clears the
							// stored one.
							star.lan.stIpAddr
								= new string('\0', info.stIpAddr.Length + 1);
							star.lan.stIpAddr
								= info.stIpAddr;
						}
						else
						{
							star.lan.stIpAddr = null;
						}

						// 速度、MAC、IPの情報を登録
						using (Tcpip cf_tcp = new Tcpip())
						{
							// The label is the speed formatted by Tcpip.ToKMGT plus "bps", then
							// the MAC and the IP on their own lines. A null IP adds nothing after
							// the last newline.
							star.obj_sub.Content
								= cf_tcp.ToKMGT((long)info.dbSpeed)
								+ "bps\n" + info.stMacAddr + "\n" + info.stIpAddr;
						}

						setStarArray(star);

						break;
					}
					// getStarCount(1) counts LAN stars in every list, including ones flying out,
					// so while two exist an unmatched adapter gets no star.
					if (o >= stars.Count
						&& getStarCount(1) < 2)
					{
						// 現在表示なし、新規に作成する
						createAerialStar(1, info);
					}
				}
				sortCreStar();

				// いなくなったネットワーク情報一覧があるか
				for (int o = 0; o < stars.Count; o++)
				{
					// The removal check uses the same name-and-MAC key, so a LAN star leaves as
					// soon as its adapter drops out of the list, connected or not.
					WIFI_INFO star = (WIFI_INFO)stars[o];

					// 有線のみを対象
					if (star.devType != 1) { continue; }

					int p;
					for (p = 0; p < networks.Count; p++)
					{
						CFWRP_LN_NetworkList info = (CFWRP_LN_NetworkList)networks[p];
						if (info.stName.CompareTo(star.lan.stName) == 0
							&& info.stMacAddr.CompareTo(star.lan.stMacAddr) == 0)
						{
							break;
						}
					}
					if (p >= networks.Count)
					{
						removeAerialStar(star);
					}
				}

				networks.Clear();
				stars.Clear();
				networks = null;
				stars = null;
			}
		}
		/// <summary>
		/// WiMAX pass for devType 4, keyed on the NSP name alone. dwCon equal to 1 marks a star as
		/// configured, and dwRssi cast to int is its ring level, so a change in dwRssi moves the
		/// star to another ring.
		/// </summary>
		public void wmxAnalyzeDeviceInfo()
		{
			// 表示対象データを取得
			ArrayList lists = new ArrayList();
			ArrayList stars = getAllStarArray();
			lock (pScanList_array.SyncRoot)
			{
				// 戻り値分のデータを取得
				for (int p = 0; p < pScanList_array.Count; p++)
				{
					CFWRP_WM_ScanList info = (CFWRP_WM_ScanList)pScanList_array[p];

					// 重複チェック
					int k;
					for (k = 0; k < lists.Count; k++)
					{
						CFWRP_WM_ScanList info1 = (CFWRP_WM_ScanList)lists[k];
						// Only the NSP name is compared, so two entries with the same name but
						// different realms give one star, which shows the first entry's realm.
						if (info.stNspName.CompareTo(info1.stNspName) == 0)
						{
							break;
						}
					}
					if (k >= lists.Count)
					{
						lists.Add(info);
					}
				}

				// 情報を取り出した時点で未接続におく
				AerialStar.ctrl.wimax.connected = null;

				for (int p = 0; p < lists.Count; p++)
				{
					CFWRP_WM_ScanList info = (CFWRP_WM_ScanList)lists[p];

					// 現在使われているネットワーク情報一覧のうち、WiMAX情報と合致するものを探す
					int o;
					for (o = 0; o < stars.Count; o++)
					{
						WIFI_INFO star = (WIFI_INFO)stars[o];
						if (star.devType != 4) { continue; }
						if (info.stNspName.CompareTo(star.wimax.stNspName) != 0) { continue; }

						// HACK: ステータスが正常値でなければ、そのまま終了
						if (star.status != 2
							&& star.status != 4)
						{
							break;
						}

						// 接続情報
						bool bConfig = (info.dwCon == 1);
						if (bConfig) {
							if (AerialStar.ctrl.wimax.connected == null) {
								AerialStar.ctrl.wimax.connected = star.obj;
							}
						}

						if (star.IsConfig != bConfig)
						{
							star.IsConfig = bConfig;
							setStarArray(star);
						}

						// 感度チェック
						if ((int)info.dwRssi == star.level)
						{
							break;
						}

						// 感度に変化があった
						changeAerialStar(star.level, getStarIndex(star), (int)info.dwRssi);
						// dwRssi is used directly as the target ring, so it has to lie between 1
						// and 5 for the ring and level_radius indexes.
						break;
					}
					if (o >= stars.Count)
					{
						// 現在表示なし、新規に作成する
						createAerialStar(4, info);
					}
				}
				sortCreStar();

				// いなくなった空きネーム情報一覧があるか
				for (int o = 0; o < stars.Count; o++)
				{
					WIFI_INFO star = (WIFI_INFO)stars[o];

					// WiMAXのみを対象
					if (star.devType != 4) { continue; }

					int p;
					for (p = 0; p < lists.Count; p++)
					{
						CFWRP_WM_ScanList info = (CFWRP_WM_ScanList)lists[p];
						if (info.stNspName.CompareTo(star.wimax.stNspName) == 0)
						{
							break;
						}
					}
					if (p >= lists.Count)
					{
						removeAerialStar(star);
					}
				}

				lists.Clear();
				stars.Clear();
				lists = null;
				stars = null;
			}
		}
		/// <summary>
		/// 3G pass for devType 8, keyed on the provider name. dwConnectionState equal to 1 marks a
		/// star as configured, and dwSignalStrength cast to int is its ring level, as with WiMAX.
		/// </summary>
		public void mbnAnalyzeDeviceInfo()
		{
			// 表示対象データを取得
			ArrayList provs = new ArrayList();
			ArrayList stars = getAllStarArray();
			lock (pProviderList_array.SyncRoot)
			{
				// 戻り値分のデータを取得
				for (int p = 0; p < pProviderList_array.Count; p++)
				{
					CFWRP_MB_ProviderList info = (CFWRP_MB_ProviderList)pProviderList_array[p];

					// 重複チェック
					int k;
					for (k = 0; k < provs.Count; k++)
					{
						CFWRP_MB_ProviderList info1 = (CFWRP_MB_ProviderList)provs[k];
						if (info.stProviderName.CompareTo(info1.stProviderName) == 0)
						{
							break;
						}
					}
					if (k >= provs.Count)
					{
						provs.Add(info);
					}
				}

				// 情報を取り出した時点で未接続におく
				AerialStar.ctrl.mbn.connected = null;

				for (int p = 0; p < provs.Count; p++)
				{
					CFWRP_MB_ProviderList info = (CFWRP_MB_ProviderList)provs[p];

					// 現在使われているプロバイダ一覧のうち、3G情報と合致するものを探す
					int o;
					for (o = 0; o < stars.Count; o++)
					{
						WIFI_INFO star = (WIFI_INFO)stars[o];
						if (star.devType != 8) { continue; }
						if (info.stProviderName.CompareTo(star.mbn.stProviderName) != 0) { continue; }

						// HACK: ステータスが正常値でなければ、そのまま終了
						if (star.status != 2
							&& star.status != 4)
						{
							break;
						}

						// 接続情報
						bool bConfig = (info.dwConnectionState == 1);
						if (bConfig) {
							if (AerialStar.ctrl.mbn.connected == null) {
								AerialStar.ctrl.mbn.connected = star.obj;
							}
						}
						if (star.IsConfig != bConfig)
						{
							star.IsConfig = bConfig;
							setStarArray(star);
						}

						// 感度チェック
						if ((int)info.dwSignalStrength == star.level)
						{
							break;
						}

						// 感度に変化があった
						changeAerialStar(star.level, getStarIndex(star), (int)info.dwSignalStrength);
						// As in the other passes, this break stops the search after the star has
						// been queued to move to the ring given by dwSignalStrength.
						break;
					}
					if (o >= stars.Count)
					{
						// 現在表示なし、新規に作成する
						createAerialStar(8, info);
					}
				}
				sortCreStar();

				// いなくなったプロバイダ情報一覧があるか
				for (int o = 0; o < stars.Count; o++)
				{
					WIFI_INFO star = (WIFI_INFO)stars[o];

					// 3Gのみを対象
					if (star.devType != 8) { continue; }

					int p;
					for (p = 0; p < provs.Count; p++)
					{
						CFWRP_MB_ProviderList info = (CFWRP_MB_ProviderList)provs[p];
						if (info.stProviderName.CompareTo(star.mbn.stProviderName) == 0)
						{
							break;
						}
					}
					if (p >= provs.Count)
					{
						removeAerialStar(star);
					}
				}

				provs.Clear();
				stars.Clear();
				provs = null;
				stars = null;
			}
		}

		//-------------------------------------------
		// GPS 用
		//-------------------------------------------
		public void gpsAnalyzeDeviceInfo()
		{
			// 表示対象データを取得
			ArrayList stars = getAllStarArray();
			// Only the first location report is used. A GPS star is created when none exists in
			// any list and a report is present. It is updated in place while it is not leaving,
			// and removed when the list is empty.
			lock (pLocationReport_array.SyncRoot)
			{
				// 情報を取り出した時点で未接続におく
				AerialStar.ctrl.gps.connected = null;
				WIFI_INFO star = null;

				// GPS スターがあるか。
				for (int i = 0; i < stars.Count; i++)
				{
					// The first devType 16 star found is the one handled, searching rings 1 to 5
					// first and then the create, remove and change lists.
					if (((WIFI_INFO)stars[i]).devType == 16)
					{
						star = (WIFI_INFO)stars[i];
						break;
					}
				}

				// GPS スター位置情報がなくて、データがありゃ作る
				if (star == null
					&& pLocationReport_array.Count > 0)
				{
					star = createAerialStar(
						16,
						(CFWRP_GP_LocationReport)pLocationReport_array[0]);
					// connected is set only when the star is created or updated; while a report
					// exists but the star is leaving, connected stays null.
					AerialStar.ctrl.gps.connected = star.obj;
				}
				// GPS スター位置情報があって、データがありゃ変更
				// A star that is leaving (5) or gone (6) is left to finish its exit.
				else if (star != null
					&& pLocationReport_array.Count > 0
					&& star.status != 5 && star.status != 6)
				{
					CFWRP_GP_LocationReport info
						= (CFWRP_GP_LocationReport)pLocationReport_array[0];
					star.IsConfig = true;
					star.gps.dbLatitude = info.dbLatitude;
					star.gps.dbLongitude = info.dbLongitude;
					star.gps.dbAltitude = info.dbAltitude;
					star.obj_sub.Content
						= "E " + info.dbLongitude.ToString("0.000")
						+ "  N " + info.dbLatitude.ToString("0.000")
						+ "\n" + info.dbAltitude.ToString("0.0") + " M";

					// Only a star resting on its ring (2 or 4) is in the ring list.
					if (star.status == 2 || star.status == 4)
					{
						setStarArray(star);
					}
					AerialStar.ctrl.gps.connected = star.obj;
				}

				// GPS スター位置情報があって、データがなければ削除
				else if (star != null
					&& pLocationReport_array.Count == 0)
				{
					removeAerialStar(star);
				}

				sortCreStar();

				stars.Clear();
				stars = null;
			}
		}

		//
		private WIFI_INFO createAerialStar(int devType, object info)
		{
			// obj is the star button and obj_sub its detail button, and status 0 marks a star that
			// has just been created. Only devTypes 1, 2, 4, 8 and 16 get a position and content,
			// but the star is added to create_array in every case and returned so the GPS pass can
			// read obj.
			Button star = new Button();
			Button ctrl = new Button();
			WIFI_INFO starctrl = new WIFI_INFO();

			// 装置種別を保存
			starctrl.devType = devType;
			starctrl.status = 0;
			starctrl.obj = star;
			starctrl.obj_sub = ctrl;

			if (devType == 2) {
				wlnCreateAerialStar(starctrl, (CFWRP_WI_AvailableList)info);
			} else if (devType == 1) {
				lanCreateAerialStar(starctrl, (CFWRP_LN_NetworkList)info);
			} else if (devType == 4) {
				wmxCreateAerialStar(starctrl, (CFWRP_WM_ScanList)info);
			} else if (devType == 8) {
				mbnCreateAerialStar(starctrl, (CFWRP_MB_ProviderList)info);
			} else if (devType == 16) {
				gpsCreateAerialStar(starctrl, (CFWRP_GP_LocationReport)info);
			}

			AerialStar.wifi.create_array.Add(starctrl);

			return starctrl;
		}

		//
		private void wlnCreateAerialStar(WIFI_INFO star, CFWRP_WI_AvailableList info)
		{
			// 表示位置(メインを追加する
			star.level = info.dwLEVEL;
			// calcNearSource picks the start angle from the target ring's current stars. The start
			// radius is half the control width, so the star flies in from the edge toward
			// level_radius[level - 1].
			star.angle = calcNearSource(star.level);
			star.move_radius = AerialStar.ctrl.width / 2;
			star.pos = calcMovingPos(star.move_radius, star.angle);

			// 接続情報
			star.IsConfig = (info.dwCON == 1);

			// スタイルを登録
			star.obj.Style = AerialStar.ctrl.wifi.objStyle;
			star.obj_sub.Style = AerialStar.ctrl.wifi.subStyle;

			// タイトルを登録
			star.obj.Content = "WLAN";

			// コンテキストメニュー
			ContextMenu cm = new ContextMenu();
			MenuItem mi1 = new MenuItem();
			MenuItem mi2 = new MenuItem();
			using (MuiString cfm = new MuiString())
			{
				mi1.Header = cfm.LoadString("IDS_CONNECT");
				mi2.Header = cfm.LoadString("IDS_TRAY_QC_DISCONNECT");
			}
			cm.Items.Add(mi1);
			cm.Items.Add(mi2);
			star.obj.ContextMenu = cm;

			// Only codes 1, 4, 2 or 5, 6, and 7 or 12 get a label; any other code leaves opt1
			// empty, so no bracketed suffix is added.
			String opt1 = "";
			switch (info.dw802_11TYPE)
			{
				case 1: opt1 = "802.11"; break;
				case 4: opt1 = "802.11a"; break;
				case 2: case 5: opt1 = "802.11b"; break;
				case 6: opt1 = "802.11g"; break;
				case 7: case 12: opt1 = "802.11n"; break;
			}
			// With a label, opt1 becomes, for code 6, " (802.11g)". The detail text starts with
			// whatever Content the sub button already has after its style is applied, followed by
			// the SSID with this suffix, then COMM1 and COMM2 on separate lines.
			if (opt1 != "") { opt1 = " (" + opt1 + ")"; }

			// 表示文字列を作成
			star.obj_sub.Content
				= star.obj_sub.Content + info.stSSID
				+ opt1 + "\n"
				+ info.stCOMM1 + "\n"
				+ info.stCOMM2;

			// 次回の比較用に情報を錬成する
			star.wifi = new WIFI_DATA();
			// These fields keep the key the wireless pass matches on (SSID, COMM1 and 802.11 type)
			// plus dwWEP. Each padded string is replaced at once, so the fields end up holding
			// info's strings.
			star.wifi.stSSID = new string('\0', info.dwSSID + 1);
			star.wifi.stSSID = info.stSSID;
			star.wifi.stCOMM1 = new string('\0', info.dwCOMM1 + 1);
			star.wifi.stCOMM1 = info.stCOMM1;
			star.wifi.dwWEP = info.dwWEP;
			star.wifi.dw802_11TYPE = info.dw802_11TYPE;
		}

		//
		private void lanCreateAerialStar(WIFI_INFO star, CFWRP_LN_NetworkList info)
		{
			// 表示位置(IPアドレスで変更する)
			star.level = 5;
			// LAN stars always start on level 5, the innermost ring at radius 80, and the LAN pass
			// never moves them to another ring.
			star.angle = calcNearSource(star.level);
			star.move_radius = AerialStar.ctrl.width / 2;
			star.pos = calcMovingPos(star.move_radius, star.angle);

			// 接続情報
			star.IsConfig = info.isIpCon;

			// スタイルを登録
			star.obj.Style = AerialStar.ctrl.lan.objStyle;
			star.obj_sub.Style = AerialStar.ctrl.lan.subStyle;

			// タイトルを登録
			star.obj.Content = "LAN";

			// 速度、MAC、IPの情報を登録
			using (Tcpip cf_tcp = new Tcpip())
			{
				star.obj_sub.Content
					= cf_tcp.ToKMGT((long)info.dbSpeed)
					+ "bps\n" + info.stMacAddr + "\n" + info.stIpAddr;
			}

			// 次回の比較用に情報を錬成する
			star.lan = new LAN_DATA();
			// stName and stMacAddr are the matching key, and stIpAddr and dbSpeed feed the change
			// check. Optional fields that are null in info are left unset.
			star.lan.stDesc = new string('\0', info.stDesc.Length + 1);
			star.lan.stDesc = info.stDesc;
			star.lan.stId = new string('\0', info.stId.Length + 1);
			star.lan.stId = info.stId;
			star.lan.stName = new string('\0', info.stName.Length + 1);
			star.lan.stName = info.stName;
			star.lan.stMacAddr = new string('\0', info.stMacAddr.Length + 1);
			star.lan.stMacAddr = info.stMacAddr;
			if (info.stIpAddr != null)
			{
				star.lan.stIpAddr = new string('\0', info.stIpAddr.Length + 1);
				star.lan.stIpAddr = info.stIpAddr;
			}
			if (info.stSubnet != null)
			{
				star.lan.stSubnet = new string('\0', info.stSubnet.Length + 1);
				star.lan.stSubnet = info.stSubnet;
			}
			if (info.stDns != null)
			{
				star.lan.stDns = new string('\0', info.stDns.Length + 1);
				star.lan.stDns = info.stDns;
			}
			if (info.stDhcp != null)
			{
				star.lan.stDhcp = new string('\0', info.stDhcp.Length + 1);
				star.lan.stDhcp = info.stDhcp;
			}
			if (info.stGateway != null)
			{
				star.lan.stGateway = new string('\0', info.stGateway.Length + 1);
				star.lan.stGateway = info.stGateway;
			}
			if (info.stWins != null)
			{
				star.lan.stWins = new string('\0', info.stWins.Length + 1);
				star.lan.stWins = info.stWins;
			}
			star.lan.isAutoIp = info.isAutoIp;
			star.lan.dbSpeed = info.dbSpeed;
		}

		//
		private void wmxCreateAerialStar(WIFI_INFO star, CFWRP_WM_ScanList info)
		{
			// 表示位置(メインを追加する
			star.level = (int)info.dwRssi;
			// The ring level comes from dwRssi, just as the WiMAX pass later compares it.
			star.angle = calcNearSource(star.level);
			star.move_radius = AerialStar.ctrl.width / 2;
			star.pos = calcMovingPos(star.move_radius, star.angle);

			// 接続情報
			star.IsConfig = (info.dwCon == 1);

			// スタイルを登録
			star.obj.Style = AerialStar.ctrl.wimax.objStyle;
			star.obj_sub.Style = AerialStar.ctrl.wimax.subStyle;

			// タイトルを登録
			star.obj.Content = "WIMAX";

			// NSP 情報を登録
			star.obj_sub.Content = info.stNspName + "\n" + info.stNspRealm;

			// 次回の比較用に情報を錬成する
			star.wimax = new WIMAX_DATA();
			// Only stNspName takes part in matching; the realm is kept alongside it.
			star.wimax.stNspName = new string('\0', info.dwNspName + 1);
			star.wimax.stNspName = info.stNspName;
			star.wimax.stNspRealm = new string('\0', info.dwNspRealm + 1);
			star.wimax.stNspRealm = info.stNspRealm;
		}

		//
		private void mbnCreateAerialStar(WIFI_INFO star, CFWRP_MB_ProviderList info)
		{
			// 表示位置(メインを追加する
			star.level = (int)info.dwSignalStrength;
			// The ring level comes from dwSignalStrength, which the 3G pass later compares against
			// star.level.
			star.angle = calcNearSource(star.level);
			star.move_radius = AerialStar.ctrl.width / 2;
			star.pos = calcMovingPos(star.move_radius, star.angle);

			// 接続情報
			star.IsConfig = (info.dwConnectionState == 1);

			// スタイルを登録
			star.obj.Style = AerialStar.ctrl.mbn.objStyle;
			star.obj_sub.Style = AerialStar.ctrl.mbn.subStyle;

			// タイトルを登録
			star.obj.Content = "WWAN";

			// プロバイダ情報を登録
			star.obj_sub.Content = info.stProviderName;

			// 次回の比較用に情報を錬成する
			star.mbn = new MBN_DATA();
			star.mbn.stProviderName = new string('\0', info.stProviderName.Length + 1);
			star.mbn.stProviderName = info.stProviderName;
		}

		//-------------------------------------------
		// GPS 用
		//-------------------------------------------
		private void gpsCreateAerialStar(WIFI_INFO star, CFWRP_GP_LocationReport info)
		{
			// 表示位置(メインを追加する
			star.level = 1;
			// GPS stars always start on level 1, the outermost ring at radius 228.
			star.angle = calcNearSource(star.level);
			star.move_radius = AerialStar.ctrl.width / 2;
			star.pos = calcMovingPos(star.move_radius, star.angle);

			// 有効？
			star.IsConfig = true;

			// スタイルを登録
			star.obj.Style = AerialStar.ctrl.gps.objStyle;
			star.obj_sub.Style = AerialStar.ctrl.gps.subStyle;

			// タイトルを登録
			star.obj.Content = "GPS";

			// 緯度、経度の情報を登録
			star.obj_sub.Content
				= "E " + info.dbLongitude.ToString("0.000")
				+ "  N " + info.dbLatitude.ToString("0.000")
				+ "\n" + info.dbAltitude.ToString("0.0") + " M";

			// 次回の比較用に情報を錬成する
			star.gps = new GPS_DATA();
			star.gps.dbLatitude = info.dbLatitude;
			star.gps.dbLongitude = info.dbLongitude;
			star.gps.dbAltitude = info.dbAltitude;
		}

		//
		private void removeAerialStar(WIFI_INFO star)
		{
			// Takes the star out of whichever list its status points to: 0 and 1 from
			// create_array, 2 and 4 from its ring, 3 from change_array. Status 6 means it has
			// already flown off screen, so it is dropped from remove_array and freed. Status 5
			// (already leaving) and any other value return unchanged, so a repeated call does not
			// queue the star twice.
			switch (star.status)
			{
				case 0:
				case 1:
					removeCreateArray(star); break;
				case 2:
				case 4:
					removeStarArray(star.level, star); break;
				case 3:
					removeChangeArray(star); break;
				case 6:
					removeRemoveArray(star); return;
				default:
					return;
			}

			// 削除するために必要
			star.status = 5;
			// The outward flight starts from the ring radius of the star's current level, even for
			// a star still flying in or between rings. updateMovingStar then adds 16 per tick
			// until the star leaves the control.
			star.move_radius = level_radius[star.level - 1];
			star.IsConfig = false;
			AerialStar.wifi.remove_array.Add(star);
		}

		//
		private void changeAerialStar(int level, int index, int move_level)
		{
			// The caller passes the star's current level and its index in that ring. The star
			// keeps its old level while it flies, and move_level names the ring it will join.
			WIFI_INFO star = (WIFI_INFO)AerialStar.wifi.star_array[level - 1][index];

			// 変化が必要なので、状態を切り替え
			star.status = 3;
			star.move_level = move_level;
			star.move_radius = level_radius[level - 1];

			removeStarArray(level, star);
			AerialStar.wifi.change_array.Add(star);

			sortStarArray(level, null);
		}


		//
		public ArrayList updateMovingStar()
		{
			return updateMovingStar(1);
		}
		/// <summary>
		/// Advances every animation by one tick and returns each star whose position changed. Stars
		/// in create_array step inward, stars in remove_array step outward, stars in change_array
		/// turn and move toward their new ring, and waiting ring stars count down or slide. Stars
		/// that arrive are moved into star_array only after the loop over their source list, so
		/// that list is not changed while it is being walked.
		/// </summary>
		public ArrayList updateMovingStar(int angle)
		{
			WIFI_INFO star = new WIFI_INFO();
			ArrayList ret_array = new ArrayList();
			ArrayList mv_array = new ArrayList();

			// 表示更新する装置があるか
			if (AerialStar.wifi.create_array.Count == 0
				&& AerialStar.wifi.remove_array.Count == 0
				&& AerialStar.wifi.change_array.Count == 0
				&& AerialStar.moving == 0)
			{
				// With nothing flying and AerialStar.moving at zero, an empty list is returned and
				// no state is touched.
				return ret_array;
			}

			mv_array.Clear();

			// 作成中
			double dst;
			for (int p = 0; p < AerialStar.wifi.create_array.Count; p++)
			{
				star = (WIFI_INFO)AerialStar.wifi.create_array[p];

				// angle
				star.angle = star.angle % 1440;

				// 目的位置まで動かす。
				dst = level_radius[star.level - 1] + 30 < star.move_radius
					? 16 : 2;
				// The step is 16 pixels while the star is more than 30 beyond its ring, and 2
				// after that. For example, a width of 500 gives a start radius of 250; toward
				// level 1 at 228, 258 is not below 250, so the star moves 2 per tick and arrives
				// after 11 ticks.
				star.move_radius = star.move_radius - dst;
				star.pos = calcMovingPos(star.move_radius, star.angle);
				if (level_radius[star.level - 1] >= star.move_radius)
				{
					// Once the radius reaches the ring, the position snaps to the ring point
					// stored for this angle, with 4 subtracted from each coordinate as
					// calcMovingPos also does.
					star.pos.X = AerialStar.pos_array[star.level - 1, star.angle].X
						- 4;
					star.pos.Y = AerialStar.pos_array[star.level - 1, star.angle].Y
						- 4;

					// in array
					mv_array.Add(star);
				}

				ret_array.Add(star);
				AerialStar.wifi.create_array[p] = star;


			}
			for (int p = 0; p < mv_array.Count; p++)
			{
				star = (WIFI_INFO)mv_array[p];
				removeCreateArray(star);
				// addStarArray sets status 2, takes one step off the angle and re-spaces the ring
				// around this star.
				addStarArray(star.level, star);
			}

			// 消去中
			for (int p = 0; p < AerialStar.wifi.remove_array.Count; p++)
			{
				star = (WIFI_INFO)AerialStar.wifi.remove_array[p];

				// angle
				star.angle = star.angle % 1440;

				// 外側に動かして消す。
				star.move_radius = star.move_radius + 16;
				star.pos = calcMovingPos(star.move_radius, star.angle);

				// A star is marked 6 once its top-left point leaves the control's width or height.
				// It stays in remove_array until removeRemoveArray, or removeAerialStar on a later
				// pass, takes it out.
				if (star.pos.X < 0
					|| star.pos.X >= AerialStar.ctrl.width
					|| star.pos.Y < 0
					|| star.pos.Y >= AerialStar.ctrl.height)
				{
					star.status = 6;
				}

				AerialStar.wifi.remove_array[p] = star;
				ret_array.Add(star);
			}

			// 変更中
			mv_array.Clear();
			for (int p = 0; p < AerialStar.wifi.change_array.Count; p++)
			{
				star = (WIFI_INFO)AerialStar.wifi.change_array[p];

				// angle
				star.angle = star.angle + 1;
				star.angle = star.angle % 1440;

				// 端から中に動く
				if (star.level < star.move_level)
				{
					// A higher target level means a smaller radius, so the star moves inward: 8
					// pixels while more than 30 outside the target ring, then 2, and it snaps to
					// the ring when the next step would reach it. From 228 toward level 2 at 192,
					// it goes to 220, then down by 2s to 194, where it snaps.
					dst = level_radius[star.move_level - 1] + 30 < star.move_radius
						? 8 : 2;
					if (level_radius[star.move_level - 1]
						< star.move_radius - dst)
					{
						star.move_radius = star.move_radius - dst;
						star.pos = calcMovingPos(star.move_radius, star.angle);
					}
					else
					{
						star.pos.X = AerialStar.pos_array[star.move_level - 1, star.angle].X
							- 4;
						star.pos.Y = AerialStar.pos_array[star.move_level - 1, star.angle].Y
							- 4;

						// in array
						mv_array.Add(star);
					}
				}
				// 中から端に動く
				else
				{
					// Outward move, mirrored: 8 pixels while more than 30 inside the target ring,
					// then 2.
					dst = level_radius[star.move_level - 1] - 30 > star.move_radius
						? 8 : 2;
					if (level_radius[star.move_level - 1]
						> star.move_radius + dst)
					{
						star.move_radius = star.move_radius + dst;
						star.pos = calcMovingPos(star.move_radius, star.angle);
					}
					else
					{
						star.pos.X = AerialStar.pos_array[star.move_level - 1, star.angle].X
							- 4;
						star.pos.Y = AerialStar.pos_array[star.move_level - 1, star.angle].Y
							- 4;

						// in array
						mv_array.Add(star);
					}
				}

				AerialStar.wifi.change_array[p] = star;
				ret_array.Add(star);
			}
			for (int p = 0; p < mv_array.Count; p++)
			{
				star = (WIFI_INFO)mv_array[p];
				removeChangeArray(star);
				// The star joins the ring of move_level, and addStarArray overwrites its level
				// with that value.
				addStarArray(star.move_level, star);
			}

			// 移動中状態にあるものを動かす
			for (int level = 1; level <= 5; level++)
			{
				for (int p = 0; p < AerialStar.wifi.star_array[level - 1].Count; p++)
				{
					star = (WIFI_INFO)AerialStar.wifi.star_array[level - 1][p];
					// Ring stars with status 4 wait while count runs down, then turn 4 steps per
					// tick toward move_angle. The last step adds move_angle minus 1 (or plus 1
					// when moving backward), returns the star to status 2 and lowers
					// AerialStar.moving. For example, a move_angle of 10 turns by 4, 4 and then 1,
					// which is 9 steps in all.
					if (star.status == 4
						&& star.count == 0)
					{
						// 移動まち状態なので、移動を開始する
						if (star.move_angle > 0)
						{
							if (star.move_angle > 4)
							{
								star.angle = star.angle + 4;
								star.move_angle = star.move_angle - 4;
							}
							else
							{
								star.angle = star.angle + star.move_angle - 1;

								star.status = 2;
								AerialStar.moving--;
							}
						}
						else
						{
							if (star.move_angle * (-1) > 4)
							{
								star.angle = star.angle - 4;
								star.move_angle = star.move_angle + 4;
							}
							else
							{
								star.angle = star.angle + star.move_angle + 1;
								star.status = 2;
								AerialStar.moving--;
							}

							// Only the backward branch can take the angle below zero, so only it
							// wraps by 1440 before the modulo.
							while (star.angle < 0)
							{
								star.angle += 1440;
							}
						}

						star.angle = star.angle % 1440;

						star.pos.X = AerialStar.pos_array[star.level - 1, star.angle].X
							- 4;
						star.pos.Y = AerialStar.pos_array[star.level - 1, star.angle].Y
							- 4;
						AerialStar.wifi.star_array[level - 1][p] = star;
						ret_array.Add(star);
					}
					else if (star.status == 4
						&& star.count > 0)
					{
						// count is lowered only here, so a star set to 4 by sortStarArray starts
						// sliding on the fifth tick.
						star.count--;
					}
				}
			}

			return ret_array;
		}
		//
		public ArrayList updateNormalStar(int mode, int angle)
		{
			WIFI_INFO star = new WIFI_INFO();
			ArrayList ret_array = new ArrayList();
			// Stars still in create_array move from status 0 to 1 here; removeAerialStar treats
			// both values the same.
			for (int p = 0; p < AerialStar.wifi.create_array.Count; p++)
			{
				if (((WIFI_INFO)AerialStar.wifi.create_array[p]).status
					== 0)
				{
					((WIFI_INFO)AerialStar.wifi.create_array[p]).status
						= 1;
				}
			}

			// Turns each resting ring star by angle and wraps the result into 0 to 1439, for
			// example 1439 + 3 gives 2 and 1 - 3 gives 1438. In mode 1, status 3 stars and waiting
			// stars whose count is 0 turn as well. In mode 0 those waiting stars stay put and
			// angle is added to their move_angle instead, so their target keeps up with the
			// turning ring. Waiting stars whose count is above 0 are not changed here.
			for (int level = 1; level <= 5; level++)
			{
				for (int p = 0; p < AerialStar.wifi.star_array[level - 1].Count; p++)
				{
					star = (WIFI_INFO)AerialStar.wifi.star_array[level - 1][p];
					if (star.status == 2
						|| (mode == 1 && (star.status == 3
						|| (star.status == 4 && star.count == 0))))
					{
						star.angle = star.angle + angle;
						star.angle = star.angle % 1440;
						if (star.angle < 0)
						{
							star.angle = 1440 + star.angle;
						}

						star.pos.X = AerialStar.pos_array[level - 1, star.angle].X
							- 4;
						star.pos.Y = AerialStar.pos_array[level - 1, star.angle].Y
							- 4;
						ret_array.Add(star);
					}

					if (mode == 0
						&& star.status == 4
						&& star.count == 0)
					{
						star.move_angle = star.move_angle + angle;
					}

					AerialStar.wifi.star_array[level - 1][p] = star;
				}
			}
			return ret_array;
		}
		public ArrayList updateNormalStar()
		{
			// Default turn: mode 0, one step forward.
			return updateNormalStar(0, 1);
		}

		//
		private void addStarArray(int level, WIFI_INFO star)
		{
			// The one-step decrement wraps 0 to 1439. Sorting with this star as the anchor keeps
			// it where it arrived and sets the other stars sliding into even spacing around it.
			star.status = 2;
			star.level = level;
			star.angle--;
			if (star.angle < 0)
			{
				star.angle = 1440 + star.angle;
			}

			AerialStar.wifi.star_array[level - 1].Add(star);

			sortStarArray(level, star);
		}
		private void removeStarArray(int level, WIFI_INFO star)
		{
			// Stars are found by their button. After the removal the ring is re-spaced with its
			// lowest-angle star as the anchor, which also happens when no entry matched.
			for (int i = 0; i < AerialStar.wifi.star_array[level - 1].Count; i++)
			{
				if (((WIFI_INFO)AerialStar.wifi.star_array[level - 1][i]).obj == star.obj)
				{
					AerialStar.wifi.star_array[level - 1].RemoveAt(i);
					break;
				}
			}
			sortStarArray(level, null);
		}
		public void setStarArray(WIFI_INFO star)
		{
			// getStarIndex looks for the button in the ring given by star.level, so the star has
			// to be in that ring.
			int o = getStarIndex(star);
			AerialStar.wifi.star_array[star.level - 1][o] = star;
		}
		private int getStarIndex(WIFI_INFO star)
		{
			ArrayList stars = AerialStar.wifi.star_array[star.level - 1];
			int o;
			// The loop returns the list count when no entry holds the button.
			for (o = 0; o < stars.Count; o++)
			{
				if (star.obj == ((WIFI_INFO)stars[o]).obj)
				{
					break;
				}
			}
			return o;
		}
		public ArrayList getAllStarArray()
		{
			ArrayList array;
			array = new ArrayList();
			// Returns a new list of the same star references in a fixed order: rings 1 to 5, then
			// create, remove and change. Searches over it, such as searchMouseOverObj, get the
			// first match in that order.
			array.AddRange(AerialStar.wifi.star_array[0]);
			array.AddRange(AerialStar.wifi.star_array[1]);
			array.AddRange(AerialStar.wifi.star_array[2]);
			array.AddRange(AerialStar.wifi.star_array[3]);
			array.AddRange(AerialStar.wifi.star_array[4]);
			array.AddRange(AerialStar.wifi.create_array);
			array.AddRange(AerialStar.wifi.remove_array);
			array.AddRange(AerialStar.wifi.change_array);
			return array;
		}
		public void removeAllStarArray()
		{
			AerialStar.wifi.star_array[0].Clear();
			AerialStar.wifi.star_array[1].Clear();
			AerialStar.wifi.star_array[2].Clear();
			AerialStar.wifi.star_array[3].Clear();
			AerialStar.wifi.star_array[4].Clear();
			AerialStar.wifi.create_array.Clear();
			AerialStar.wifi.remove_array.Clear();
			AerialStar.wifi.change_array.Clear();
			// Also resets the moving counter and every connected slot, so the next pass starts
			// from nothing; the buttons are not freed here.
			AerialStar.moving = 0;
			AerialStar.ctrl.wifi.connected = null;
			AerialStar.ctrl.lan.connected[0] = AerialStar.ctrl.lan.connected[1] = null;
			AerialStar.ctrl.wimax.connected = null;
			AerialStar.ctrl.mbn.connected = null;
			AerialStar.ctrl.gps.connected = null;
		}

		//
		private void sortCreStar()
		{
			// Spreads the stars in create_array evenly, keeping the last star's angle and stepping
			// backward by 1440 / count. For example, three stars with the last at 100 give mrg
			// 480, so the others become 1060 and 580.
			int c = AerialStar.wifi.create_array.Count;
			if (c < 2) { return; }

			WIFI_INFO star = new WIFI_INFO();

			// 最終装置の位置を再計算
			int angle = ((WIFI_INFO)AerialStar.wifi.create_array[c - 1]).angle;
			int mrg = 1440 / c;
			for (int p = c - 2; p >= 0; p--)
			{
				star = (WIFI_INFO)AerialStar.wifi.create_array[p];

				star.angle = angle - mrg;

				while (star.angle < 0)
				{
					star.angle += 1440;
				}

				angle = angle - mrg;
				AerialStar.wifi.create_array[p] = star;
			}
		}
		/// <summary>
		/// Sorts one ring by angle and spaces its stars 1440 / count steps apart around an anchor,
		/// which is src when given and otherwise the first star after sorting. The anchor is set to
		/// rest; stars before it aim at anchor - mrg, anchor - 2 mrg and so on, and stars after it
		/// at anchor + mrg and so on. Any star with a nonzero difference is put into the waiting
		/// state. For example, four stars with the anchor at index 1 and angle 500 give targets of
		/// 140 before it and 860 and 1220 after it.
		/// </summary>
		private void sortStarArray(int level, WIFI_INFO src)
		{
			if (AerialStar.wifi.star_array[level - 1].Count < 2)
			{
				return;
			}

			WIFI_INFO star = new WIFI_INFO();

			int mrg = 1440 / AerialStar.wifi.star_array[level - 1].Count;
			int angle = 0;
			int org = 0;

			// 角度でバブルソート
			for (int i = 0; i < AerialStar.wifi.star_array[level - 1].Count - 1; i++)
			{
				for (int j = i + 1; j < AerialStar.wifi.star_array[level - 1].Count; j++)
				{
					if (((WIFI_INFO)AerialStar.wifi.star_array[level - 1][i]).angle
						> ((WIFI_INFO)AerialStar.wifi.star_array[level - 1][j]).angle)
					{
						star = (WIFI_INFO)AerialStar.wifi.star_array[level - 1][i];
						AerialStar.wifi.star_array[level - 1][i]
							= AerialStar.wifi.star_array[level - 1][j];
						AerialStar.wifi.star_array[level - 1][j] = star;
					}
				}
			}

			// 基準となる対象位置を見つける
			if (src != null)
			{
				org = 0;
				for (; org < AerialStar.wifi.star_array[level - 1].Count; org++)
				{
					if (((WIFI_INFO)AerialStar.wifi.star_array[level - 1][org]).obj
						== src.obj)
					{
						break;
					}
				}
			}

			// 対象位置より上部を追加された瞬間の位置に移動させる
			if (org > 0)
			{
				// 基準となる位置を算出
				angle = ((WIFI_INFO)AerialStar.wifi.star_array[level - 1][org]).angle;

				for (int i = org - 1; i >= 0; i--)
				{
					star = (WIFI_INFO)AerialStar.wifi.star_array[level - 1][i];
					// The modulo keeps the sign, so a star before the anchor can get a negative
					// move_angle and slide backward.
					star.move_angle = angle - mrg - star.angle;
					star.move_angle = star.move_angle % 1440;

					// 移動量がない場合は、無視する。
					if (star.move_angle != 0)
					{
						// Waits four ticks before starting to move. updateMovingStar counts this
						// down and only then turns the star 4 steps per tick. Each star set moving
						// increments AerialStar.moving once, even when sorted again while still
						// waiting or moving, and each one that finishes decrements it.
						if (star.status != 4)
						{
							AerialStar.moving++;				// 移動中の装置を一つ増やす
						}
						star.status = 4;
						star.count = 4;
					}

					// ずらす
					angle = angle - mrg;
					AerialStar.wifi.star_array[level - 1][i] = star;
				}
			}

			// 対象位置を移動なしの状態に戻す
			star = (WIFI_INFO)AerialStar.wifi.star_array[level - 1][org];
			star.move_angle = 0;
			star.count = 0;
			star.status = 2;
			angle = star.angle;
			AerialStar.wifi.star_array[level - 1][org] = star;

			// 対象位置より下部を次回ソートで行う位置に移動させる
			for (int i = org + 1; i < AerialStar.wifi.star_array[level - 1].Count; i++)
			{
				star = (WIFI_INFO)AerialStar.wifi.star_array[level - 1][i];
				// Targets after the anchor are not reduced, so they can pass 1439;
				// updateMovingStar's modulo wraps the final angle.
				star.move_angle = angle + mrg - star.angle;
				if (star.move_angle != 0)
				{
					if (star.status != 4)
					{
						AerialStar.moving++;				// 移動中の装置を一つ増やす
					}
					star.status = 4;
					star.count = 4;
				}

				angle = angle + mrg;
				AerialStar.wifi.star_array[level - 1][i] = star;
			}
		}

		//
		private int calcNearSource(int level)
		{
			// 作成予定がない場合は、自動で配置する
			int cnt = AerialStar.wifi.star_array[level - 1].Count;
			// 360 - 360 / (count + 1) degrees, multiplied by 4 for the 1440-step circle, is the
			// offset from the ring's first star. For example, one star at angle 100 gives 180
			// degrees, then 720 steps, then 820; an empty ring gives 0.
			int angle = 360 - (360 / (cnt + 1));

			angle = 4 * angle;

			// NEARSOURCE の場合は、いずれかの装置に隣接して作成する
			if (AerialStar.wifi.star_array[level - 1].Count > 0)
			{
				angle = angle + ((WIFI_INFO)AerialStar.wifi.star_array[level - 1][0]).angle;
			}

			angle = angle % 1440;

			while (angle < 0) { angle = angle + 1440; }

			return angle;
		}
		private Point calcMovingPos(double radius, int angle)
		{
			Point pos = new Point(0, 0);

			// Sin drives X and minus cos drives Y, so with WPF's downward Y axis a larger radian
			// value turns clockwise. rad_array is indexed by the step angle, and 4 is subtracted
			// from both coordinates.
			pos.X = AerialStar.ctrl.center.X
				+ (Math.Sin(AerialStar.rad_array[angle]) * radius)
				- 4;
			pos.Y = AerialStar.ctrl.center.Y
				- (Math.Cos(AerialStar.rad_array[angle]) * radius)
				- 4;

			return pos;
		}
		private double calcLength(Point from, Point to)
		{
			// Euclidean distance between the two points.
			double y = Math.Pow(Math.Abs(from.Y - to.Y), 2);
			double x = Math.Pow(Math.Abs(from.X - to.X), 2);
			double len = Math.Sqrt(y + x);
			return len;
		}

		//
		public Button searchMouseOverObj()
		{
			// Returns the first star button under the mouse in getAllStarArray order, or null when
			// there is none.
			ArrayList objs = getAllStarArray();
			Button obj = new Button();
			obj = null;

			for (int i = 0; i < objs.Count; i++)
			{
				if (((WIFI_INFO)objs[i]).obj.IsMouseOver)
				{
					obj = ((WIFI_INFO)objs[i]).obj;
					break;
				}
			}

			return obj;
		}
		public WIFI_INFO searchStarObj(Button obj)
		{
			// Returns the star whose button is obj, or null if no list holds it.
			ArrayList objs = getAllStarArray();
			int i = 0;
			for (; i < objs.Count; i++)
			{
				if (((WIFI_INFO)objs[i]).obj == obj) { break; }
			}
			if (i >= objs.Count) { return null; }
			return (WIFI_INFO)objs[i];
		}

		//
		private void removeCreateArray(WIFI_INFO star)
		{
			// Removes only the first entry with the same button; when nothing matches it does
			// nothing.
			for (int i = 0; i < AerialStar.wifi.create_array.Count; i++)
			{
				if (((WIFI_INFO)AerialStar.wifi.create_array[i]).obj == star.obj)
				{
					AerialStar.wifi.create_array.RemoveAt(i);
					return;
				}
			}
		}
		private void removeChangeArray(WIFI_INFO star)
		{
			for (int i = 0; i < AerialStar.wifi.change_array.Count; i++)
			{
				if (((WIFI_INFO)AerialStar.wifi.change_array[i]).obj == star.obj)
				{
					AerialStar.wifi.change_array.RemoveAt(i);
					return;
				}
			}
		}
		public void removeRemoveArray(WIFI_INFO star)
		{
			for (int i = 0; i < AerialStar.wifi.remove_array.Count; i++)
			{
				if (((WIFI_INFO)AerialStar.wifi.remove_array[i]).obj == star.obj)
				{
					AerialStar.wifi.remove_array.RemoveAt(i);

					// Free runs on the star passed in, only after an entry with its button has
					// been found and removed.
					star.Free();

					return;
				}
			}
		}

		//
		public static CFWRP_WI_DeviceInfo pDeviceInfo = new CFWRP_WI_DeviceInfo();
		/// <summary>
		/// Static input lists, one per device type and shared by all instances. Each pass casts the
		/// entries to its own type and locks SyncRoot while it reads them.
		/// </summary>
		public static ArrayList pLanNetwork_array = new ArrayList();													// LAN
		public static ArrayList pAvailableItem_array = new ArrayList();													// WiFi
		public static ArrayList pScanList_array = new ArrayList();														// WiMAX
		public static ArrayList pProviderList_array = new ArrayList();													// 3G
		public static ArrayList pLocationReport_array = new ArrayList();												// GPS
		/// <summary>
		/// Counts stars of one devType in every list, including stars flying in, between rings or
		/// out; the LAN pass uses it to keep LAN stars to two.
		/// </summary>
		public int getStarCount(int devType) {
			int o, i;
			int ret = 0;
			for (o = 0; o < 5; o++) {
				for (i = 0; i < AerialStar.wifi.star_array[o].Count; i++) {
					if (((WIFI_INFO)AerialStar.wifi.star_array[o][i]).devType == devType) { ret++; }
				}
			}
			for (o = 0; o < AerialStar.wifi.create_array.Count; o++) {
				if (((WIFI_INFO)AerialStar.wifi.create_array[o]).devType == devType) { ret++; }
			}
			for (o = 0; o < AerialStar.wifi.remove_array.Count; o++) {
				if (((WIFI_INFO)AerialStar.wifi.remove_array[o]).devType == devType) { ret++; }
			}
			for (o = 0; o < AerialStar.wifi.change_array.Count; o++) {
				if (((WIFI_INFO)AerialStar.wifi.change_array[o]).devType == devType) { ret++; }
			}
			return ret;
		}
	}
}
