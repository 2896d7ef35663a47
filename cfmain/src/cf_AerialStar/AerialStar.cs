/*
 * Holds view state in static fields, so every instance shares it, and fills that state from the
 * current network profile. Init precomputes 1440 points, one per quarter degree, on each of five
 * circles around ctrl.center (radii 228, 192, 154, 118 and 80), plus the matching angles in
 * radians. setWindowSize must therefore run before Init for the points to use the window centre.
 * getDeviceInfoMyPC reads the current profile and each of its devices from native code and stores
 * device identifiers into ctrl by device type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace cf_AerialStar {
    /// <summary>
    /// AerialSTAR クラスの概要の説明です
    /// </summary>
    public class AerialStar {
        public AerialStar() {
        }

        [DllImport("CFWRP_CS.dll")]
        static private extern int CFWRP_NDS_GetCurrentProfileDevice([In] int index, [In, Out] CFWRP_NDS_PF_DEV ndsPF_DEV);

        [DllImport("CFWRP_CS.dll")]
        static private extern int CFWRP_NDS_GetCurrentProfile([In, Out] CFWRP_NDS_PF ndsPF);

        [DllImport("CFWRP_CS.dll")]
        static private extern int CFWRP_NDS_GetMemCurrentProfile([In, Out] CFWRP_NDS_PF ndsPF);

        [DllImport("CFWRP_CS.dll")]
        static private extern int CFWRP_NDS_GetMemCurrentProfileDevice([In] int index, [In, Out] CFWRP_NDS_PF_DEV ndsPF_DEV);

        [DllImport("CFWRP_CS.dll")]
        static private extern int CFWRP_NDS_GetCurrentProfileMemClear();

        /// <summary>
        /// Shared with other classes; WorkerBluetooth reads ctrl.bt.deviceId from it.
        /// </summary>
        public static CONTROL_INFO ctrl = new CONTROL_INFO();
        /// <summary>
        /// Indexed as [circle, step], where circle 0 is the largest radius and 4 the smallest, and
        /// step i lies at i / 4 degrees.
        /// </summary>
        public static Point[,] pos_array = new Point[5, 1440];
        public static WIFI_TBL wifi = new WIFI_TBL();
        public static BT_TBL bt = new BT_TBL();

        public static int moving = 0;
        /// <summary>
        /// rad_array[i] is i quarter degrees in radians, for example i = 360 gives 90 degrees,
        /// which is pi / 2.
        /// </summary>
        public static double[] rad_array = new double[1440];

        public void Init() {
            double divi = 4;
            double deg = 0;
            double rad = 0;
            // 360 / 360 is integer division giving 1, and 1 / divi gives 0.25 because divi is a
            // double. Starting at -0.25 makes the first increment land exactly on 0.
            deg = 0 - (360 / 360 / divi);
            double radius = 114 * 2;
            for (int i = 0; i < (360 * divi); i++) {
                deg += (360 / 360 / divi);
                // With 1440 steps, deg peaks at 359.75, so the modulo never changes a value in
                // this loop.
                deg = deg % 360.0;
                rad = (Math.PI * deg) / 180.0;
                // Sine on X and minus cosine on Y put 0 degrees straight above the centre and turn
                // clockwise on screen, where Y grows downward. At 90 degrees the point is one
                // radius to the right of the centre.
                pos_array[0, i].X = Math.Sin(rad) * radius + ctrl.center.X;
                pos_array[0, i].Y = ctrl.center.Y - Math.Cos(rad) * radius;
            }
            deg = 0 - (360 / 360 / divi);
            radius = 96 * 2;
            for (int i = 0; i < (360 * divi); i++) {
                deg += (360 / 360 / divi);
                deg = deg % 360.0;
                rad = (Math.PI * deg) / 180.0;
                pos_array[1, i].X = Math.Sin(rad) * radius + ctrl.center.X;
                pos_array[1, i].Y = ctrl.center.Y - Math.Cos(rad) * radius;
            }
            deg = 0 - (360 / 360 / divi);
            radius = 77 * 2;
            for (int i = 0; i < (360 * divi); i++) {
                deg += (360 / 360 / divi);
                deg = deg % 360.0;
                rad = (Math.PI * deg) / 180.0;
                pos_array[2, i].X = Math.Sin(rad) * radius + ctrl.center.X;
                pos_array[2, i].Y = ctrl.center.Y - Math.Cos(rad) * radius;
            }
            deg = 0 - (360 / 360 / divi);
            radius = 59 * 2;
            for (int i = 0; i < (360 * divi); i++) {
                deg += (360 / 360 / divi);
                deg = deg % 360.0;
                rad = (Math.PI * deg) / 180.0;
                pos_array[3, i].X = Math.Sin(rad) * radius + ctrl.center.X;
                pos_array[3, i].Y = ctrl.center.Y - Math.Cos(rad) * radius;
            }
            deg = 0 - (360 / 360 / divi);
            radius = 40 * 2;
            for (int i = 0; i < (360 * divi); i++) {
                deg += (360 / 360 / divi);
                deg = deg % 360.0;
                rad = (Math.PI * deg) / 180.0;
                pos_array[4, i].X = Math.Sin(rad) * radius + ctrl.center.X;
                pos_array[4, i].Y = ctrl.center.Y - Math.Cos(rad) * radius;
            }
            deg = 0 - (360 / 360 / divi);
            for (int i = 0; i < (360 * divi); i++) {
                deg += (360 / 360 / divi);
                deg = deg % 360.0;
                rad_array[i] = (Math.PI * deg) / 180.0;
            }
        }

        /// <summary>
        /// Only 0 and 1 are kept; any other value, such as 5 or -1, is stored as 0.
        /// </summary>
        public void setMode(int mode) {
            ctrl.mode = (mode == 0 || mode == 1) ? mode : 0;
        }

        /// <summary>
        /// Copies the window's Width and Height as set and halves them for the centre, which Init
        /// then reads.
        /// </summary>
        public void setWindowSize(Window wnd) {
            ctrl.width = wnd.Width;
            ctrl.height = wnd.Height;
            ctrl.center.X = wnd.Width / 2;
            ctrl.center.Y = wnd.Height / 2;
        }

        /// <summary>
        /// Returns 0 on success, or stops at the first nonzero native result and returns it. Both
        /// the profile and each device follow the same steps: a first call, then an Init call on
        /// the object, then the Mem variant that fills it.
        /// </summary>
        public int getDeviceInfoMyPC() {
            int ret;
            CFWRP_NDS_PF pInfo = new CFWRP_NDS_PF();

            ret = CFWRP_NDS_GetCurrentProfile(pInfo);
            if (ret != 0) {
                return ret;
            }
            else {
                pInfo.InitPF(0);
                ret = CFWRP_NDS_GetMemCurrentProfile(pInfo);
                if (ret != 0) {
                    return ret;
                }
                else {
                    // If the device count is 0, the loop does not run and ret stays 0 from the
                    // profile calls.
                    for (int i = 0; i < pInfo.DEV_dwDeviceSize; i++) {
                        CFWRP_NDS_PF_DEV info = new CFWRP_NDS_PF_DEV();
                        ret = CFWRP_NDS_GetCurrentProfileDevice(i, info);
                        // An early return here or below skips CFWRP_NDS_GetCurrentProfileMemClear
                        // at the end.
                        if (ret != 0) {
                            return ret;
                        }
                        else {
                            info.InitPF_DEV(0);
                            ret = CFWRP_NDS_GetMemCurrentProfileDevice(i, info);
                            if (ret != 0) {
                                return ret;
                            }
                            else {
                                // Type 0 devices are split by fWiFi: nonzero goes to ctrl.wifi,
                                // and zero fills a LAN slot. Types 6 and 8 each take a fixed
                                // mobile broadband slot, 0 and 1. For wifi, wimax, bt and each mbn
                                // slot, a later device of the same kind overwrites an earlier one.
                                if ((info.dwType == CFWRP_LN_NETWORK_TYPE.CFWRP_NETWORK_TYPE_ETHERNET) && (info.fWiFi != 0)) {
                                    ctrl.wifi.deviceId = info.stDevID;
                                }
                                else if ((info.dwType == CFWRP_LN_NETWORK_TYPE.CFWRP_NETWORK_TYPE_ETHERNET) && (info.fWiFi == 0)) {
                                    // LAN slots fill in order: the first wired device goes to slot
                                    // 0 and the second to slot 1, and any further ones are
                                    // dropped. This depends on both deviceId entries being null
                                    // before the call.
                                    if (ctrl.lan.deviceId[0] == null) {
                                        ctrl.lan.deviceId[0] = info.stDevID;
                                        ctrl.lan.description[0] = info.stDesc;
                                    }
                                    else if (ctrl.lan.deviceId[1] == null) {
                                        ctrl.lan.deviceId[1] = info.stDevID;
                                        ctrl.lan.description[1] = info.stDesc;
                                    }
                                }
                                else if (info.dwType == CFWRP_LN_NETWORK_TYPE.CFWRP_NETWORK_TYPE_MBN_E3372_ZTEDEVICE) {
                                    ctrl.mbn.deviceId[0] = info.stDevID;
                                    ctrl.mbn.description[0] = info.stDesc;
                                }
                                else if (info.dwType == CFWRP_LN_NETWORK_TYPE.CFWRP_NETWORK_TYPE_MBN_E372_UES11) {
                                    ctrl.mbn.deviceId[1] = info.stDevID;
                                    ctrl.mbn.description[1] = info.stDesc;
                                }
                                else if (info.dwType == CFWRP_LN_NETWORK_TYPE.CFWRP_NETWORK_TYPE_WIMAX_CNX_S240B15i) {
                                    ctrl.wimax.deviceId = info.stDevID;
                                }
                                else if (info.dwType == CFWRP_LN_NETWORK_TYPE.CFWRP_NETWORK_TYPE_BTH) {
                                    ctrl.bt.deviceId = info.stDevID;
                                }
                            }
                        }
                    }
                    // Reached only after every device was read with a 0 result.
                    CFWRP_NDS_GetCurrentProfileMemClear();
                }
            }
            return ret;
        }
    }
}
