/*
 * Declares the CFWRPAR_CS.dll entry points for Bluetooth: opening and closing the interface, power
 * and inquiry-readiness checks, reading local device settings, and device search, each returning
 * an int status code.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace cfBluetooth
{
public class Bluetooth
{
	[DllImport("CFWRPAR_CS.dll")]
	public static extern int CFWRP_BT_OpenAPI();

	[DllImport("CFWRPAR_CS.dll")]
	public static extern int CFWRP_BT_CloseAPI();
	/// <summary>
	/// The status object is marshaled both ways so the native side can fill it in.
	/// </summary>
	[DllImport("CFWRPAR_CS.dll")]
	public static extern int CFWRP_BT_IsPowerON([In, Out] CFWRP_AR_Status pStatus);
	[DllImport("CFWRPAR_CS.dll")]
	public static extern int CFWRP_BT_IsInquiryReady([In, Out] CFWRP_AR_Status pStatus);
	// 获取本地蓝牙配置
	[DllImport("CFWRPAR_CS.dll")]
	public static extern int CFWRP_BT_GetLocalDeviceInfo([In] string pstDeviceID, [In, Out] CFWRP_BT_LocalDeviceInfo pBtLocalDeviceInfo);
	[DllImport("CFWRPAR_CS.dll")]
	public static extern int CFWRP_BT_GetMemLocalDeviceInfo([In] string pstDeviceID, [In, Out] CFWRP_BT_LocalDeviceInfo pBtLocalDeviceInfo);

	//// 搜索蓝牙设备
	[DllImport("CFWRPAR_CS.dll")]
	public static extern int CFWRP_BT_Inquiry();
}
}
